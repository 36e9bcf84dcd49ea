/*
 * Paints one wizard page as a Panel. Setting Title, Description or Style repaints it. OnPaint
 * picks a layout by Style and takes its images from the parent Wizard, drawing none when the
 * parent is not a Wizard.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CourseWare.Control.Wizard
{
	public enum WizardPageStyle
	{
		Standard,
		Welcome,
		Finish
	}

	/// <summary>
	/// One page of a Wizard. A standard page draws its Title and Description in a white band at
	/// its top with the wizard's HeaderImage; Welcome and Finish pages draw the WelcomeImage at
	/// their left instead.
	/// </summary>
	public class WizardPage : Panel
	{
		/// <summary>
		/// Height of the Standard page's white band; the header image is drawn square at this
		/// height minus 8.
		/// </summary>
		public const int HEADER_HEIGHT = 64;
		private string title = "";
		private string description = "";
		private WizardPageStyle style = WizardPageStyle.Standard;

		public WizardPage()
		{
			// ResizeRedraw repaints the whole page on resize, because the layout depends on Width
			// and Height.
			this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
		}

		public string Title
		{
			get { return title; }
			set { title = value; Invalidate(); }
		}

		public string Description
		{
			get { return description; }
			set { description = value; Invalidate(); }
		}

		public WizardPageStyle Style
		{
			get { return style; }
			set { style = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Wizard wizard = Parent as Wizard;
			Rectangle text = new Rectangle(12, 8, Width - 24, HEADER_HEIGHT - 8);
			if (style == WizardPageStyle.Standard)
			{
				e.Graphics.FillRectangle(Brushes.White, 0, 0, Width, HEADER_HEIGHT);
				e.Graphics.DrawLine(SystemPens.ControlDark, 0, HEADER_HEIGHT, Width, HEADER_HEIGHT);
				if (wizard != null && wizard.HeaderImage != null)
				{
					// Example: at Width 500 the image is 56 by 56 at (440, 4), and the text width
					// drops from 476 to 412.
					e.Graphics.DrawImage(wizard.HeaderImage, Width - HEADER_HEIGHT + 4, 4, HEADER_HEIGHT - 8, HEADER_HEIGHT - 8);
					text.Width -= HEADER_HEIGHT;
				}
			}
			else
			{
				e.Graphics.FillRectangle(Brushes.White, 0, 0, Width, Height);
				if (wizard != null && wizard.WelcomeImage != null)
					e.Graphics.DrawImage(wizard.WelcomeImage, 0, 0, 164, Height);
				// Text starts 12 pixels right of the 164-pixel image, with a 12-pixel right
				// margin.
				text = new Rectangle(176, 16, Width - 188, Height - 32);
			}
			using (Font bold = new Font(Font, FontStyle.Bold))
			{
				e.Graphics.DrawString(title, bold, Brushes.Black, text.Location);
				// The description starts one bold line plus 4 pixels below the title, and its box
				// shrinks to match.
				text.Y += bold.Height + 4;
				text.Height -= bold.Height + 4;
				e.Graphics.DrawString(description, Font, Brushes.Black, text);
			}
		}
	}
}
