/*
 * Hosts a sequence of WizardPage controls and shows one at a time. Next and Back take the index of
 * the selected page plus or minus one and go through SwitchTo. SwitchTo ignores moves out of
 * range, lets BeforeSwitchPages handlers cancel, then selects the page and raises
 * AfterSwitchPages. Selecting a page hides the others, sizes every page to the area above the
 * button bar, and recomputes which buttons are usable. Cancel closes the hosting form unless a
 * handler vetoes it, and Finish always closes it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CourseWare.Control.Wizard
{
	/// <summary>
	/// Shows one page at a time above a button bar (Back, Next, Finish, Cancel, Help). Next and
	/// Back move one page, raising BeforeSwitchPages and then AfterSwitchPages with the old and
	/// the new index.
	/// </summary>
	public class Wizard : UserControl
	{
		public delegate void BeforeSwitchPagesEventHandler(object sender, BeforeSwitchPagesEventArgs e);
		public delegate void AfterSwitchPagesEventHandler(object sender, AfterSwitchPagesEventArgs e);

		public class AfterSwitchPagesEventArgs : EventArgs
		{
			private int oldIndex;
			private int newIndex;

			public AfterSwitchPagesEventArgs(int oldIndex, int newIndex)
			{
				this.oldIndex = oldIndex;
				this.newIndex = newIndex;
			}

			public int OldIndex { get { return oldIndex; } }

			public int NewIndex { get { return newIndex; } }
		}

		/// <summary>
		/// Derives from the after-switch args so handlers see the same indices, and adds the Cancel
		/// flag that SwitchTo checks.
		/// </summary>
		public class BeforeSwitchPagesEventArgs : AfterSwitchPagesEventArgs
		{
			public BeforeSwitchPagesEventArgs(int oldIndex, int newIndex) : base(oldIndex, newIndex)
			{
			}

			/// <summary>Set to stay on the current page.</summary>
			public bool Cancel;
		}

		public event BeforeSwitchPagesEventHandler BeforeSwitchPages;
		public event AfterSwitchPagesEventHandler AfterSwitchPages;
		public event CancelEventHandler Cancel;
		public event EventHandler Finish;
		public event EventHandler Help;

		private const int BUTTON_BAR_HEIGHT = 48;
		private WizardPageCollection pages = new WizardPageCollection();
		/// <summary>
		/// Null until a page is selected; IndexOf then gives -1.
		/// </summary>
		private WizardPage selectedPage;
		private Image headerImage;
		private Image welcomeImage;
		/// <summary>
		/// Lets the host block Next regardless of page position; Next is enabled only when both
		/// this and the position allow it.
		/// </summary>
		private bool nextEnabled = true;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnFinish;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnHelp;

		public Wizard()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnBack = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnFinish = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.btnHelp);
			this.pnlButtons.Controls.Add(this.btnBack);
			this.pnlButtons.Controls.Add(this.btnNext);
			this.pnlButtons.Controls.Add(this.btnFinish);
			this.pnlButtons.Controls.Add(this.btnCancel);
			this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlButtons.Height = BUTTON_BAR_HEIGHT;
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlButtons_Paint);
			this.pnlButtons.Resize += new System.EventHandler(this.pnlButtons_Resize);
			// 
			// btnHelp
			// 
			this.btnHelp.Location = new System.Drawing.Point(8, 12);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(75, 23);
			this.btnHelp.Text = "帮助";
			this.btnHelp.Visible = false;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// btnBack
			// 
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size(75, 23);
			this.btnBack.Text = "< 上一步";
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// 
			// btnNext
			// 
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(75, 23);
			this.btnNext.Text = "下一步 >";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnFinish
			// 
			this.btnFinish.Name = "btnFinish";
			this.btnFinish.Size = new System.Drawing.Size(75, 23);
			this.btnFinish.Text = "完成";
			this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.Text = "取消";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// Wizard
			// 
			this.Controls.Add(this.pnlButtons);
			this.Name = "Wizard";
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Properties
		public WizardPageCollection Pages
		{
			get { return pages; }
		}

		public WizardPage SelectedPage
		{
			get { return selectedPage; }
			set
			{
				selectedPage = value;
				// Only the chosen page stays visible; a value that is not in pages hides all of
				// them.
				foreach (WizardPage page in pages)
					page.Visible = page == value;
				LayoutPages();
				UpdateButtons();
			}
		}

		/// <summary>Drawn at the right of the top band of standard pages.</summary>
		public Image HeaderImage
		{
			get { return headerImage; }
			set { headerImage = value; }
		}

		/// <summary>Drawn at the left of Welcome and Finish pages.</summary>
		public Image WelcomeImage
		{
			get { return welcomeImage; }
			set { welcomeImage = value; }
		}

		public bool HelpVisible
		{
			get { return btnHelp.Visible; }
			set { btnHelp.Visible = value; }
		}

		public bool NextEnabled
		{
			get { return nextEnabled; }
			set
			{
				nextEnabled = value;
				UpdateButtons();
			}
		}
		#endregion

		#region Methods
		public void Next()
		{
			// With no page selected, IndexOf gives -1, so Next goes to page 0, while Back asks for
			// -2, which SwitchTo ignores.
			SwitchTo(pages.IndexOf(selectedPage) + 1);
		}

		public void Back()
		{
			SwitchTo(pages.IndexOf(selectedPage) - 1);
		}

		private void SwitchTo(int newIndex)
		{
			int oldIndex = pages.IndexOf(selectedPage);
			// A move out of range does nothing and raises no events.
			if (newIndex < 0 || newIndex >= pages.Count)
				return;
			BeforeSwitchPagesEventArgs before = new BeforeSwitchPagesEventArgs(oldIndex, newIndex);
			if (BeforeSwitchPages != null)
				BeforeSwitchPages(this, before);
			// All handlers share one args object, so the last one to set Cancel decides.
			if (before.Cancel)
				return;
			// Goes through the property so that visibility, layout and buttons are updated before
			// AfterSwitchPages handlers run.
			SelectedPage = pages[newIndex];
			if (AfterSwitchPages != null)
				AfterSwitchPages(this, new AfterSwitchPagesEventArgs(oldIndex, newIndex));
		}

		private void UpdateButtons()
		{
			int index = pages.IndexOf(selectedPage);
			// Back is disabled on the first page and when no page is selected (index -1). With no
			// page selected and pages present, Next stays enabled, since -1 is below the last
			// index.
			btnBack.Enabled = index > 0;
			btnNext.Enabled = nextEnabled && index < pages.Count - 1;
			// Finish is shown only on Finish-style pages; elsewhere it is hidden rather than
			// disabled.
			btnFinish.Visible = selectedPage != null && selectedPage.Style == WizardPageStyle.Finish;
		}

		/// <summary>Every page fills the space above the button bar.</summary>
		private void LayoutPages()
		{
			foreach (WizardPage page in pages)
				page.SetBounds(0, 0, Width, Height - BUTTON_BAR_HEIGHT);
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			// Runs after the base layout so that resizing the wizard resizes its pages.
			LayoutPages();
		}
		#endregion

		#region Events
		private void btnBack_Click(object sender, System.EventArgs e)
		{
			Back();
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			Next();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			CancelEventArgs args = new CancelEventArgs();
			if (Cancel != null)
				Cancel(this, args);
			// A Cancel handler vetoes closing by setting args.Cancel.
			if (!args.Cancel)
				FindForm().Close();
		}

		private void btnFinish_Click(object sender, System.EventArgs e)
		{
			if (Finish != null)
				Finish(this, EventArgs.Empty);
			// Handlers cannot stop Finish; the form closes after they run.
			FindForm().Close();
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			if (Help != null)
				Help(this, EventArgs.Empty);
		}

		/// <summary>Back, Next, Finish and Cancel sit at the right, Help at the left.</summary>
		private void pnlButtons_Resize(object sender, System.EventArgs e)
		{
			int x = pnlButtons.Width - 8;
			// Buttons are placed right to left, starting 8 pixels from the right edge and 6 pixels
			// apart. In a 400-wide bar with 75-wide buttons, Cancel sits at 311, Finish at 230,
			// Next at 149 and Back at 68. A hidden Finish still keeps its slot.
			foreach (System.Windows.Forms.Button b in new System.Windows.Forms.Button[] { btnCancel, btnFinish, btnNext, btnBack })
			{
				x -= b.Width + 6;
				b.Location = new Point(x, 12);
			}
		}

		private void pnlButtons_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// A dark line over a light one draws an etched separator along the top of the bar.
			e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, pnlButtons.Width, 0);
			e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, 1, pnlButtons.Width, 1);
		}
		#endregion
	}

	/// <summary>The wizard's pages, in the order Next walks them.</summary>
	public class WizardPageCollection : CollectionBase
	{
		public WizardPage this[int index]
		{
			// Typed read over CollectionBase's list; an index out of range throws.
			get { return (WizardPage)List[index]; }
		}

		public void AddRange(WizardPage[] pages)
		{
			foreach (WizardPage page in pages)
				List.Add(page);
		}

		public int IndexOf(WizardPage page)
		{
			// Returns -1 for null or for a page that is not in the collection; Wizard relies on
			// this when nothing is selected.
			return List.IndexOf(page);
		}
	}
}
