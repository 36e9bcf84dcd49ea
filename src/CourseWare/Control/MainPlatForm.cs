/*
 * Backs the wizard's media steps: importing files into the course folder, choosing and configuring
 * a capture device, and binding leaf lessons to a media file and start time. Imported and recorded
 * names collect in media, which LoadOrganization copies into the combo box. Picking a name there
 * plays it and makes it currentFile. A binding is written as the item's parameters in the
 * manifest, after which the tree is rebuilt from the file. Recording stores its start time, so a
 * click on a leaf binds that leaf to the seconds elapsed. The mnu handlers change captureRef from
 * the settings lists and raise UpdateMenuEvent; a device change goes through NewCapture, which
 * replaces the whole Capture object.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using CourseWare.Control.DirectX.Capture;
using CourseWare.Library;
using CourseWare.Struct;

namespace CourseWare.Control
{
	/// <summary>
	/// The media platform of the wizard. It imports the course's media files (page 2), keeps the
	/// capture device and its settings (page 4), and binds media to leaf lessons (page 5): a
	/// leaf's binding is its IMS parameters, "?video=file&amp;start=seconds", in imsmanifest.xml.
	/// </summary>
	public class MainPlatForm : UserControl
	{
		public delegate void AddVieoHandler(object sender, EventArgs e);
		public delegate void UpdateMenuHandler(object sender, EventArgs e);

		/// <summary>Raised for each imported file, with its name in the course folder as sender.</summary>
		public event AddVieoHandler AddVieoEvent;
		/// <summary>Raised when the capture or its settings change.</summary>
		public event UpdateMenuHandler UpdateMenuEvent;

		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.ComboBox mediaCB;
		private CourseWare.Control.VideoPlay videoPlay1;
		private System.Windows.Forms.Panel previewPanel;
		private System.Windows.Forms.Button setVideoBtn;
		private System.Windows.Forms.Button startRecordBtn;
		private System.Windows.Forms.Button stopRecordBtn;
		private string courseDirectory = "";
		private string currentFile;
		private string manifestFile;
		/// <summary>
		/// Bare file names, relative to courseDirectory, of imported and recorded files. Imports
		/// are checked for duplicates; recordings are appended directly.
		/// </summary>
		private ArrayList media = new ArrayList();
		private CourseWare.Control.DirectX.Capture.Capture captureRef;
		private Filters filters;
		/// <summary>
		/// Name of the file being recorded, or null when not recording. The record buttons and tree
		/// clicks test it.
		/// </summary>
		private string recordFile;
		/// <summary>
		/// Clock time at which recording started; the offsets of bindings made during recording are
		/// measured from it.
		/// </summary>
		private DateTime recordingSince;

		public MainPlatForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.mediaCB = new System.Windows.Forms.ComboBox();
			this.videoPlay1 = new CourseWare.Control.VideoPlay();
			this.previewPanel = new System.Windows.Forms.Panel();
			this.setVideoBtn = new System.Windows.Forms.Button();
			this.startRecordBtn = new System.Windows.Forms.Button();
			this.stopRecordBtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// treeView1
			// 
			this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)));
			this.treeView1.HideSelection = false;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.Size = new System.Drawing.Size(150, 139);
			this.treeView1.TabIndex = 0;
			this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
			// 
			// mediaCB
			// 
			this.mediaCB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.mediaCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mediaCB.Location = new System.Drawing.Point(156, 0);
			this.mediaCB.Name = "mediaCB";
			this.mediaCB.Size = new System.Drawing.Size(146, 20);
			this.mediaCB.TabIndex = 1;
			this.mediaCB.SelectedIndexChanged += new System.EventHandler(this.mediaCB_SelectedIndexChanged);
			// 
			// videoPlay1
			// 
			this.videoPlay1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.videoPlay1.Location = new System.Drawing.Point(156, 24);
			this.videoPlay1.Name = "videoPlay1";
			this.videoPlay1.Size = new System.Drawing.Size(146, 86);
			this.videoPlay1.TabIndex = 2;
			// 
			// previewPanel
			// 
			this.previewPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.previewPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.previewPanel.Location = new System.Drawing.Point(308, 0);
			this.previewPanel.Name = "previewPanel";
			this.previewPanel.Size = new System.Drawing.Size(120, 110);
			this.previewPanel.TabIndex = 3;
			// 
			// setVideoBtn
			// 
			this.setVideoBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.setVideoBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.setVideoBtn.Location = new System.Drawing.Point(156, 116);
			this.setVideoBtn.Name = "setVideoBtn";
			this.setVideoBtn.Size = new System.Drawing.Size(75, 23);
			this.setVideoBtn.TabIndex = 4;
			this.setVideoBtn.Text = "设置视频";
			this.setVideoBtn.Click += new System.EventHandler(this.setVideoBtn_Click);
			// 
			// startRecordBtn
			// 
			this.startRecordBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.startRecordBtn.Enabled = false;
			this.startRecordBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.startRecordBtn.Location = new System.Drawing.Point(237, 116);
			this.startRecordBtn.Name = "startRecordBtn";
			this.startRecordBtn.Size = new System.Drawing.Size(75, 23);
			this.startRecordBtn.TabIndex = 5;
			this.startRecordBtn.Text = "开始录制";
			this.startRecordBtn.Click += new System.EventHandler(this.startRecordBtn_Click);
			// 
			// stopRecordBtn
			// 
			this.stopRecordBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.stopRecordBtn.Enabled = false;
			this.stopRecordBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.stopRecordBtn.Location = new System.Drawing.Point(318, 116);
			this.stopRecordBtn.Name = "stopRecordBtn";
			this.stopRecordBtn.Size = new System.Drawing.Size(75, 23);
			this.stopRecordBtn.TabIndex = 6;
			this.stopRecordBtn.Text = "停止录制";
			this.stopRecordBtn.Click += new System.EventHandler(this.stopRecordBtn_Click);
			// 
			// MainPlatForm
			// 
			this.Controls.Add(this.treeView1);
			this.Controls.Add(this.mediaCB);
			this.Controls.Add(this.videoPlay1);
			this.Controls.Add(this.previewPanel);
			this.Controls.Add(this.setVideoBtn);
			this.Controls.Add(this.startRecordBtn);
			this.Controls.Add(this.stopRecordBtn);
			this.Name = "MainPlatForm";
			this.Size = new System.Drawing.Size(428, 139);
			this.ResumeLayout(false);
		}

		#region Properties
		public string CourseDirectory
		{
			get { return courseDirectory; }
			set { courseDirectory = value; }
		}

		/// <summary>The media file, in the course folder, that plays and that set-video binds.</summary>
		public string CurrentFile
		{
			get { return currentFile; }
			set { currentFile = value; }
		}

		public CourseWare.Control.DirectX.Capture.Capture CaptureRef
		{
			get { return captureRef; }
			set { captureRef = value; }
		}

		public Filters Filterss
		{
			get { return filters; }
		}
		#endregion

		#region 导入媒体
		/// <summary>
		/// Copies the audio and video files the user picks into the course folder; numOfVideo is
		/// set to how many media files the course then holds.
		/// </summary>
		public void OpenVideo(ref int numOfVideo)
		{
			OpenFileDialog open = new OpenFileDialog();
			open.Multiselect = true;
			open.Filter = "音像媒体文件|*.wmv;*.wma;*.asf;*.avi;*.mpg;*.mpeg;*.mp3;*.wav;*.rm;*.rmvb|所有文件(*.*)|*.*";
			if (open.ShowDialog() == DialogResult.OK)
			{
				foreach (string file in open.FileNames)
				{
					string name = Path.GetFileName(file);
					string copy = Path.Combine(courseDirectory, name);
					// The copy is skipped when the chosen file already is the course folder's
					// copy. A failed copy drops the file: it is not listed and no event is raised.
					if (Path.GetFullPath(file) != Path.GetFullPath(copy) && !new FileProcess().Copy(file, copy))
						continue;
					// Re-importing a listed name does not duplicate it, but AddVieoEvent is still
					// raised for it.
					if (!media.Contains(name))
						media.Add(name);
					if (AddVieoEvent != null)
						AddVieoEvent(name, EventArgs.Empty);
				}
			}
			// Set even when the dialog is cancelled, so the caller receives the current count
			// either way.
			numOfVideo = media.Count;
		}
		#endregion

		#region 视频绑定
		/// <summary>Shows the course tree with each leaf's binding, and the imported media.</summary>
		public void LoadOrganization(string file)
		{
			manifestFile = file;
			Reload();
			mediaCB.Items.Clear();
			// The combo box is refilled from media on each load, so imports made since the last
			// load appear.
			mediaCB.Items.AddRange(media.ToArray());
			UpdateButtons();
		}

		private void Reload()
		{
			TreeNode root = new ImsmanifestXmlClass(manifestFile).LoadXmlTreeStructure(true);
			treeView1.Nodes.Clear();
			if (root != null)
				treeView1.Nodes.Add(root);
			treeView1.ExpandAll();
		}

		private void UpdateButtons()
		{
			// Start needs a capture object and no recording in progress; Stop is enabled only
			// while recording.
			startRecordBtn.Enabled = captureRef != null && recordFile == null;
			stopRecordBtn.Enabled = recordFile != null;
		}

		/// <summary>Binds a leaf lesson to a media file from a position; folders are not bound.</summary>
		private void Bind(TreeNode node, string file, int seconds)
		{
			// The file name is URI-escaped so that spaces or an ampersand cannot break the query:
			// "my talk.avi" at 75 s gives "?video=my%20talk.avi&start=75". The tree reloads only
			// when SetParameters reports success.
			if (new ImsmanifestXmlClass(manifestFile).SetParameters((string)node.Tag, "?video=" + Uri.EscapeDataString(file) + "&start=" + seconds))
				Reload();
		}

		private void mediaCB_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// In a DropDownList, Text is the selected name; the full path is built from
			// courseDirectory.
			currentFile = mediaCB.Text;
			videoPlay1.LoadVideo(Path.Combine(courseDirectory, currentFile));
		}

		private void setVideoBtn_Click(object sender, System.EventArgs e)
		{
			if (treeView1.SelectedNode != null && currentFile != null)
				Bind(treeView1.SelectedNode, currentFile, (int)videoPlay1.Position);
		}

		/// <summary>Records into a new file of the course folder.</summary>
		private void startRecordBtn_Click(object sender, System.EventArgs e)
		{
			// The name comes from the current local time to the second; the file goes into the
			// course folder.
			recordFile = "record" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".avi";
			captureRef.Filename = Path.Combine(courseDirectory, recordFile);
			captureRef.Start();
			// Read after Start returns, so bound offsets are measured from then.
			recordingSince = DateTime.Now;
			UpdateButtons();
		}

		private void stopRecordBtn_Click(object sender, System.EventArgs e)
		{
			captureRef.Stop();
			// The recording becomes selectable media at once, in both the list and the combo box.
			// Clearing recordFile re-enables Start.
			media.Add(recordFile);
			mediaCB.Items.Add(recordFile);
			recordFile = null;
			UpdateButtons();
		}

		/// <summary>While recording, a click on a leaf binds it to the recording at that moment.</summary>
		private void treeView1_NodeMouseClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
		{
			if (recordFile != null)
				Bind(e.Node, recordFile, (int)(DateTime.Now - recordingSince).TotalSeconds);
		}

		/// <summary>Stops playing and recording, and lets the capture device go.</summary>
		public void Clear()
		{
			videoPlay1.DoStop();
			// A running recording is stopped through the normal stop handler, so its file is still
			// listed.
			if (recordFile != null)
				stopRecordBtn_Click(this, EventArgs.Empty);
			if (captureRef != null)
				captureRef.Dispose();
			captureRef = null;
		}
		#endregion

		#region 视频音频捕捉参数
		/// <summary>Looks for capture devices; false when there is none.</summary>
		public bool SerchFilters()
		{
			filters = new Filters();
			// A system with only audio devices, or only video devices, still counts as having
			// capture devices.
			return filters.VideoInputDevices.Count > 0 || filters.AudioInputDevices.Count > 0;
		}

		/// <summary>Captures from the first video and audio devices, previewed here.</summary>
		public void PrepareCapture()
		{
			// Uses the first device of each kind, or null when there is none.
			NewCapture(filters.VideoInputDevices.Count > 0 ? filters.VideoInputDevices[0] : null,
				filters.AudioInputDevices.Count > 0 ? filters.AudioInputDevices[0] : null);
		}

		private void NewCapture(Filter videoDevice, Filter audioDevice)
		{
			// The previous capture is disposed before a new one is built, possibly on the same
			// devices.
			if (captureRef != null)
				captureRef.Dispose();
			captureRef = null;
			// When both devices are null, captureRef stays null; UpdateMenuEvent is still raised.
			if (videoDevice != null || audioDevice != null)
			{
				captureRef = new CourseWare.Control.DirectX.Capture.Capture(videoDevice, audioDevice);
				captureRef.PreviewWindow = previewPanel;
			}
			UpdateMenu();
		}

		private void UpdateMenu()
		{
			if (UpdateMenuEvent != null)
				UpdateMenuEvent(this, EventArgs.Empty);
		}

		/// <summary>The index chosen in a list; -1 while WizardFrm refills it.</summary>
		private static int Chosen(object sender)
		{
			// -1 means nothing is selected, and every handler then returns without change.
			return ((ComboBox)sender).SelectedIndex;
		}

		/// <summary>The number a choice begins with: "25 fps (PAL)" gives 25, "44.1 kHz" 44.1.</summary>
		private static double Number(object sender)
		{
			// The invariant culture makes "44.1" parse with a dot whatever the user's locale.
			return double.Parse(((ComboBox)sender).Text.Split(' ')[0], CultureInfo.InvariantCulture);
		}

		// The device lists start with "None", the compressor lists with "(None)"; the others hold
		// only the choices, in the order WizardFrm fills them.
		public void mnuVideoDevices_Click(object sender, System.EventArgs e)
		{
			if (Chosen(sender) >= 0)
				NewCapture(Chosen(sender) == 0 ? null : filters.VideoInputDevices[Chosen(sender) - 1], captureRef == null ? null : captureRef.AudioDevice);
		}

		public void mnuAudioDevices_Click(object sender, System.EventArgs e)
		{
			if (Chosen(sender) >= 0)
				NewCapture(captureRef == null ? null : captureRef.VideoDevice, Chosen(sender) == 0 ? null : filters.AudioInputDevices[Chosen(sender) - 1]);
		}

		public void mnuVideoCompressors_Click(object sender, System.EventArgs e)
		{
			if (Chosen(sender) < 0)
				return;
			// The compressor lists use the same offset, with "(None)" at index 0 mapping to null.
			captureRef.VideoCompressor = Chosen(sender) == 0 ? null : filters.VideoCompressors[Chosen(sender) - 1];
			UpdateMenu();
		}

		public void mnuAudioCompressors_Click(object sender, System.EventArgs e)
		{
			if (Chosen(sender) < 0)
				return;
			captureRef.AudioCompressor = Chosen(sender) == 0 ? null : filters.AudioCompressors[Chosen(sender) - 1];
			UpdateMenu();
		}

		public void mnuVideoSources_Click(object sender, System.EventArgs e)
		{
			if (Chosen(sender) < 0)
				return;
			// The source lists have no "None" entry, so the list index is used directly.
			captureRef.VideoSource = captureRef.VideoSources[Chosen(sender)];
			UpdateMenu();
		}

		public void mnuAudioSources_Click(object sender, System.EventArgs e)
		{
			if (Chosen(sender) < 0)
				return;
			captureRef.AudioSource = captureRef.AudioSources[Chosen(sender)];
			UpdateMenu();
		}

		/// <summary>"640 x 480"</summary>
		public void mnuFrameSizes_Click(object sender, System.EventArgs e)
		{
			if (Chosen(sender) < 0)
				return;
			string[] size = ((ComboBox)sender).Text.Split(' ');
			// Splitting "640 x 480" on spaces gives the width at [0], "x" at [1] and the height at
			// [2].
			captureRef.FrameSize = new Size(Int32.Parse(size[0]), Int32.Parse(size[2]));
			UpdateMenu();
		}

		public void mnuFrameRates_Click(object sender, System.EventArgs e)
		{
			if (Chosen(sender) < 0)
				return;
			captureRef.FrameRate = Number(sender);
			UpdateMenu();
		}

		/// <summary>"Mono" is one channel, "Stereo" two.</summary>
		public void mnuAudioChannels_Click(object sender, System.EventArgs e)
		{
			if (Chosen(sender) < 0)
				return;
			// Index 0 (Mono) gives 1 channel and index 1 (Stereo) gives 2.
			captureRef.AudioChannels = (short)(Chosen(sender) + 1);
			UpdateMenu();
		}

		public void mnuAudioSamplingRate_Click(object sender, System.EventArgs e)
		{
			if (Chosen(sender) < 0)
				return;
			// Kilohertz to hertz: 44.1 becomes 44100. The product is rounded rather than
			// truncated, so floating-point error cannot cost a hertz.
			captureRef.AudioSamplingRate = (int)Math.Round(Number(sender) * 1000);
			UpdateMenu();
		}

		public void mnuAudioSampleSizes_Click(object sender, System.EventArgs e)
		{
			if (Chosen(sender) < 0)
				return;
			// "16 bit" gives 16.
			captureRef.AudioSampleSize = (short)Number(sender);
			UpdateMenu();
		}

		public void mnuChannel_Click(object sender, System.EventArgs e)
		{
			if (Chosen(sender) < 0)
				return;
			captureRef.Tuner.Channel = (int)Number(sender);
			UpdateMenu();
		}

		/// <summary>Cable, then Antenna.</summary>
		public void mnuInputType_Click(object sender, System.EventArgs e)
		{
			if (Chosen(sender) < 0)
				return;
			// The list index is cast straight to TunerInputType, so the list's order must match
			// the enum's values.
			captureRef.Tuner.InputType = (CourseWare.Control.DirectX.Capture.DShowNET.TunerInputType)Chosen(sender);
			UpdateMenu();
		}

		/// <summary>The check box turns the preview on or off.</summary>
		public void mnuPreview_Click(object sender, System.EventArgs e)
		{
			if (captureRef != null)
				captureRef.PreviewWindow = ((CheckBox)sender).Checked ? previewPanel : null;
		}

		/// <summary>The sender is the index of the property page to show.</summary>
		public void mnuPropertyPages_Click(object sender, System.EventArgs e)
		{
			// The sender here is a boxed int, not a control; a negative value means no page was
			// chosen.
			if ((int)sender >= 0)
				captureRef.PropertyPages[(int)sender].Show(this);
		}

		public void mnuVideoCaps_Click(object sender, System.EventArgs e)
		{
			VideoCapabilities caps = captureRef.VideoCaps;
			// Shows the device's reported minimum and maximum frame sizes and frame rates.
			MessageBox.Show(this, "帧大小: " + caps.MinFrameSize.Width + " x " + caps.MinFrameSize.Height + " - " + caps.MaxFrameSize.Width + " x " + caps.MaxFrameSize.Height
				+ "\n帧频率: " + caps.MinFrameRate + " - " + caps.MaxFrameRate + " fps", "视频设备能力");
		}

		public void mnuAudioCaps_Click(object sender, System.EventArgs e)
		{
			AudioCapabilities caps = captureRef.AudioCaps;
			MessageBox.Show(this, "声道: " + caps.MinimumChannels + " - " + caps.MaximumChannels
				+ "\n采样频率: " + caps.MinimumSamplingRate + " - " + caps.MaximumSamplingRate + " Hz"
				+ "\n采样位数: " + caps.MinimumSampleSize + " - " + caps.MaximumSampleSize + " bit", "音频设备能力");
		}
		#endregion
	}
}
