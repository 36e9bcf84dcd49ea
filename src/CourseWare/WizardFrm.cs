/*
 * Drives a seven-page wizard that creates a course folder, optionally imports media, lets the user
 * arrange the course tree, sets capture parameters, binds video to leaf nodes and zips the result.
 * The course folder path in courseDirectory is the shared state: it is set when a course is
 * created, and almost every later step builds the path of its imsmanifest.xml from it. Page
 * switches are handled centrally in wizard1_AfterSwitchPages, which skips pages that do not fit
 * the chosen media mode and loads page contents on arrival. Capture settings live in
 * mainPlatForm1; this form only mirrors them into drop-down lists through
 * mainPlatForm1_UpdateMenuEvent and forwards the user's picks back through the mnu*_Click
 * handlers. Zipping runs on a separate thread after the target file is chosen.
 */
namespace CourseWare
{
	using System;
	using System.Diagnostics;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using ZipCourse;
	using CourseWare.Struct;
	using CourseWare.Control;
	using CourseWare.Control.DirectX.Capture;
	using CourseWare.Control.DirectX.Capture.DShowNET;
    using System.Management;
	using System.Text.RegularExpressions;


	public class WizardFrm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Target .zip path chosen in zipCourseBtn_Click; it is written on the UI thread before the
        /// zip thread starts, which then reads it.
        /// </summary>
        private string zipFile;
        private ProgressForm progress;

		private CourseWare.Control.Wizard.Wizard wizard1;
		private CourseWare.Control.Wizard.WizardPage pageSetCourseName;
		private CourseWare.Control.Wizard.WizardPage pageOragnize;
		private CourseWare.Control.Wizard.WizardPage pageAddVideo;
		private System.Windows.Forms.Button addVideoBtn;
		private CourseWare.Control.Wizard.WizardPage pageSetVideo;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button addNewCourseBtn;
		private System.Windows.Forms.TextBox courseSavePathLab;
		private System.Windows.Forms.RadioButton videoTypeNone;
		private System.Windows.Forms.RadioButton videoTypeMore;
		private System.Windows.Forms.RadioButton videoTypeCapture;
		private System.Windows.Forms.RadioButton videoTypeMultiple;
		private System.Windows.Forms.ComboBox addVieoListCB;
		/// <summary>
		/// Folder of the current course; it stays empty until addNewCourseBtn_Click succeeds, and
		/// the first page keeps Next disabled while it is empty.
		/// </summary>
		private string courseDirectory="";
		private CourseWare.Control.CoureseView coureseViewOrganize;
		private CourseWare.Control.VideoPlay videoPlayAdd;
		private CourseWare.Control.Wizard.WizardPage setCaptureParam;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.ComboBox mnuVideoDevices;
		private System.Windows.Forms.ComboBox mnuAudioDevices;
		private System.Windows.Forms.ComboBox mnuVideoCompressors;
		private System.Windows.Forms.ComboBox mnuAudioCompressors;
		private System.Windows.Forms.ComboBox mnuVideoSources;
		private System.Windows.Forms.ComboBox mnuFrameSizes;
		private System.Windows.Forms.ComboBox mnuFrameRates;
		private System.Windows.Forms.ComboBox mnuAudioSources;
		private System.Windows.Forms.ComboBox mnuAudioChannels;
		private System.Windows.Forms.ComboBox mnuAudioSamplingRate;
		private System.Windows.Forms.ComboBox mnuAudioSampleSizes;
		private System.Windows.Forms.ComboBox mnuChannel;
		private System.Windows.Forms.ComboBox mnuInputType;
		private System.Windows.Forms.ComboBox mnuPropertyPages;
		private System.Windows.Forms.CheckBox mnuPreview;
		private CourseWare.Control.Wizard.WizardPage pageZipCourse;
		private CourseWare.Control.Wizard.WizardPage pageFinish;
		private System.Windows.Forms.TextBox zipCourseTB;
		private System.Windows.Forms.Button zipCourseBtn;
		private System.Windows.Forms.Label labelVideoCompress;
		private System.Windows.Forms.Label labelAudio;
        /// <summary>
        /// Set once capture has been prepared, so later visits to the capture-parameter page only
        /// re-enable Next instead of searching and preparing again.
        /// </summary>
        private bool hasPrepareCapture = false;
        private CourseWare.Components.IconPanel iconPanel1;
        private CourseWare.Components.ToolBarButton toolBarButton1;
        private CourseWare.Components.ToolBarButton toolBarButton2;
        private CourseWare.Components.ToolBarButton toolBarButton3;
        private CourseWare.Components.ToolBarButton toolBarButton4;
        private CourseWare.Control.MainPlatForm mainPlatForm1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox4;
		private System.ComponentModel.Container components = null;

		public WizardFrm()
		{
			// The event subscriptions below must come after this call, because mainPlatForm1 is
			// created inside it.
			InitializeComponent();
            // UpdateMenuEvent refills the capture drop-downs from mainPlatForm1's current capture
            // state, and AddVieoEvent reports each imported media file name.
            mainPlatForm1.UpdateMenuEvent += new CourseWare.Control.MainPlatForm.UpdateMenuHandler(mainPlatForm1_UpdateMenuEvent);
            mainPlatForm1.AddVieoEvent += new CourseWare.Control.MainPlatForm.AddVieoHandler(mainPlatForm1_AddVieoEvent);
		}
		/// <summary>
		/// Disposes the designer component container when disposing is true, then lets the base
		/// form release its controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		[STAThread]
		static void Main() 
		{
			// Visual styles are enabled before any form is created, so the wizard's controls use
			// them.
			Application.EnableVisualStyles();
			Application.DoEvents();
			// Any exception that escapes the message loop is caught here, and the user sees a
			// warning about missing required runtime components instead of an unhandled-exception
			// crash.
			try
			{
				Application.Run(new WizardFrm());
			}
			catch
			{
				MessageBox.Show("请安装RealPlayer 9.0或更高版本和Windows Media Player 9.0或更高版本！","缺少系统必要运行库",MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
			
		}

		/// <summary>
		/// The order given to wizard1.Pages.AddRange fixes the page indices that
		/// wizard1_AfterSwitchPages compares: 0 course name, 1 add video, 2 organize, 3 capture
		/// parameters, 4 set video, 5 zip, 6 finish. Changing that order changes which direction
		/// the skip logic moves in.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardFrm));
            this.wizard1 = new CourseWare.Control.Wizard.Wizard();
            this.pageSetCourseName = new CourseWare.Control.Wizard.WizardPage();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.iconPanel1 = new CourseWare.Components.IconPanel();
            this.videoTypeNone = new System.Windows.Forms.RadioButton();
            this.toolBarButton1 = new CourseWare.Components.ToolBarButton();
            this.videoTypeMore = new System.Windows.Forms.RadioButton();
            this.toolBarButton2 = new CourseWare.Components.ToolBarButton();
            this.videoTypeCapture = new System.Windows.Forms.RadioButton();
            this.toolBarButton4 = new CourseWare.Components.ToolBarButton();
            this.videoTypeMultiple = new System.Windows.Forms.RadioButton();
            this.toolBarButton3 = new CourseWare.Components.ToolBarButton();
            this.addNewCourseBtn = new System.Windows.Forms.Button();
            this.courseSavePathLab = new System.Windows.Forms.TextBox();
            this.pageAddVideo = new CourseWare.Control.Wizard.WizardPage();
            this.label3 = new System.Windows.Forms.Label();
            this.addVideoBtn = new System.Windows.Forms.Button();
            this.addVieoListCB = new System.Windows.Forms.ComboBox();
            this.videoPlayAdd = new CourseWare.Control.VideoPlay();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.pageOragnize = new CourseWare.Control.Wizard.WizardPage();
            this.coureseViewOrganize = new CourseWare.Control.CoureseView();
            this.pageFinish = new CourseWare.Control.Wizard.WizardPage();
            this.pageZipCourse = new CourseWare.Control.Wizard.WizardPage();
            this.zipCourseBtn = new System.Windows.Forms.Button();
            this.zipCourseTB = new System.Windows.Forms.TextBox();
            this.pageSetVideo = new CourseWare.Control.Wizard.WizardPage();
            this.mainPlatForm1 = new CourseWare.Control.MainPlatForm();
            this.setCaptureParam = new CourseWare.Control.Wizard.WizardPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.mnuPreview = new System.Windows.Forms.CheckBox();
            this.mnuPropertyPages = new System.Windows.Forms.ComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.mnuInputType = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.mnuChannel = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.mnuAudioSampleSizes = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.mnuAudioSamplingRate = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.mnuAudioChannels = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.mnuAudioSources = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.mnuFrameRates = new System.Windows.Forms.ComboBox();
            this.mnuFrameSizes = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.mnuVideoSources = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.mnuAudioCompressors = new System.Windows.Forms.ComboBox();
            this.mnuVideoCompressors = new System.Windows.Forms.ComboBox();
            this.mnuAudioDevices = new System.Windows.Forms.ComboBox();
            this.mnuVideoDevices = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.labelVideoCompress = new System.Windows.Forms.Label();
            this.labelAudio = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.wizard1.SuspendLayout();
            this.pageSetCourseName.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.iconPanel1.SuspendLayout();
            this.pageAddVideo.SuspendLayout();
            this.pageOragnize.SuspendLayout();
            this.pageZipCourse.SuspendLayout();
            this.pageSetVideo.SuspendLayout();
            this.setCaptureParam.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizard1
            // 
            this.wizard1.Controls.Add(this.pageSetCourseName);
            this.wizard1.Controls.Add(this.pageFinish);
            this.wizard1.Controls.Add(this.pageZipCourse);
            this.wizard1.Controls.Add(this.pageSetVideo);
            this.wizard1.Controls.Add(this.setCaptureParam);
            this.wizard1.Controls.Add(this.pageOragnize);
            this.wizard1.Controls.Add(this.pageAddVideo);
            this.wizard1.HeaderImage = ((System.Drawing.Image)(resources.GetObject("wizard1.HeaderImage")));
            this.wizard1.HelpVisible = true;
            this.wizard1.Location = new System.Drawing.Point(0, 0);
            this.wizard1.Name = "wizard1";
            this.wizard1.Pages.AddRange(new CourseWare.Control.Wizard.WizardPage[] {
            this.pageSetCourseName,
            this.pageAddVideo,
            this.pageOragnize,
            this.setCaptureParam,
            this.pageSetVideo,
            this.pageZipCourse,
            this.pageFinish});
            this.wizard1.SelectedPage = this.pageSetCourseName;
            this.wizard1.Size = new System.Drawing.Size(760, 573);
            this.wizard1.TabIndex = 0;
            this.wizard1.WelcomeImage = ((System.Drawing.Image)(resources.GetObject("wizard1.WelcomeImage")));
            this.wizard1.Finish += new System.EventHandler(this.wizard1_Finish);
            this.wizard1.Help += new System.EventHandler(this.wizard1_Help);
            this.wizard1.AfterSwitchPages += new CourseWare.Control.Wizard.Wizard.AfterSwitchPagesEventHandler(this.wizard1_AfterSwitchPages);
            this.wizard1.BeforeSwitchPages += new CourseWare.Control.Wizard.Wizard.BeforeSwitchPagesEventHandler(this.wizard1_BeforeSwitchPages);
            this.wizard1.Cancel += new System.ComponentModel.CancelEventHandler(this.wizard1_Cancel);
            // 
            // pageSetCourseName
            // 
            this.pageSetCourseName.Controls.Add(this.label1);
            this.pageSetCourseName.Controls.Add(this.groupBox1);
            this.pageSetCourseName.Controls.Add(this.addNewCourseBtn);
            this.pageSetCourseName.Controls.Add(this.courseSavePathLab);
            this.pageSetCourseName.Description = "在这一步，你需要新建一个课件并设置是否采用音像媒体文件与课件同步。";
            this.pageSetCourseName.Location = new System.Drawing.Point(0, 0);
            this.pageSetCourseName.Name = "pageSetCourseName";
            this.pageSetCourseName.Size = new System.Drawing.Size(760, 525);
            this.pageSetCourseName.TabIndex = 11;
            this.pageSetCourseName.Title = "请选择课件版式";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 73);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 16);
            this.label1.TabIndex = 3;
            this.label1.Text = "课件名称及目录";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.iconPanel1);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(8, 104);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(744, 416);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "请选择您要制作的课件版式";
            // 
            // iconPanel1
            // 
            this.iconPanel1.AutoScroll = true;
            this.iconPanel1.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.iconPanel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.iconPanel1.Controls.Add(this.videoTypeNone);
            this.iconPanel1.Controls.Add(this.toolBarButton1);
            this.iconPanel1.Controls.Add(this.videoTypeMore);
            this.iconPanel1.Controls.Add(this.toolBarButton2);
            this.iconPanel1.Controls.Add(this.videoTypeCapture);
            this.iconPanel1.Controls.Add(this.toolBarButton4);
            this.iconPanel1.Controls.Add(this.videoTypeMultiple);
            this.iconPanel1.Controls.Add(this.toolBarButton3);
            this.iconPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.iconPanel1.Location = new System.Drawing.Point(3, 17);
            this.iconPanel1.Name = "iconPanel1";
            this.iconPanel1.Size = new System.Drawing.Size(738, 396);
            this.iconPanel1.TabIndex = 5;
            // 
            // videoTypeNone
            // 
            this.videoTypeNone.Checked = true;
            this.videoTypeNone.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.videoTypeNone.Location = new System.Drawing.Point(40, 128);
            this.videoTypeNone.Name = "videoTypeNone";
            this.videoTypeNone.Size = new System.Drawing.Size(128, 32);
            this.videoTypeNone.TabIndex = 0;
            this.videoTypeNone.TabStop = true;
            this.videoTypeNone.Text = "不导入音像媒体文件";
            this.videoTypeNone.CheckedChanged += new System.EventHandler(this.videoType_CheckedChanged);
            // 
            // toolBarButton1
            // 
            this.toolBarButton1.ButtonForm = CourseWare.Components.eButtonForm.Rectangle;
            this.toolBarButton1.HighlightColor = System.Drawing.Color.AliceBlue;
            this.toolBarButton1.HottrackImage = null;
            this.toolBarButton1.Location = new System.Drawing.Point(32, 16);
            this.toolBarButton1.Name = "toolBarButton1";
            this.toolBarButton1.NormalImage = ((System.Drawing.Image)(resources.GetObject("toolBarButton1.NormalImage")));
            this.toolBarButton1.OnlyShowBitmap = false;
            this.toolBarButton1.PressedImage = null;
            this.toolBarButton1.Size = new System.Drawing.Size(160, 144);
            this.toolBarButton1.TextAlign = CourseWare.Components.eTextAlign.Bottom;
            this.toolBarButton1.ToolTip = null;
            this.toolBarButton1.Click += new System.EventHandler(this.toolBarButton1_Click);
            // 
            // videoTypeMore
            // 
            this.videoTypeMore.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.videoTypeMore.Location = new System.Drawing.Point(248, 120);
            this.videoTypeMore.Name = "videoTypeMore";
            this.videoTypeMore.Size = new System.Drawing.Size(144, 48);
            this.videoTypeMore.TabIndex = 2;
            this.videoTypeMore.Text = "导入音像媒体文件来绑定课件与课件同步";
            this.videoTypeMore.CheckedChanged += new System.EventHandler(this.videoType_CheckedChanged);
            // 
            // toolBarButton2
            // 
            this.toolBarButton2.ButtonForm = CourseWare.Components.eButtonForm.Rectangle;
            this.toolBarButton2.HighlightColor = System.Drawing.Color.AliceBlue;
            this.toolBarButton2.HottrackImage = null;
            this.toolBarButton2.Location = new System.Drawing.Point(240, 16);
            this.toolBarButton2.Name = "toolBarButton2";
            this.toolBarButton2.NormalImage = ((System.Drawing.Image)(resources.GetObject("toolBarButton2.NormalImage")));
            this.toolBarButton2.OnlyShowBitmap = false;
            this.toolBarButton2.PressedImage = null;
            this.toolBarButton2.Size = new System.Drawing.Size(160, 144);
            this.toolBarButton2.TextAlign = CourseWare.Components.eTextAlign.Bottom;
            this.toolBarButton2.ToolTip = null;
            this.toolBarButton2.Click += new System.EventHandler(this.toolBarButton2_Click);
            // 
            // videoTypeCapture
            // 
            this.videoTypeCapture.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.videoTypeCapture.Location = new System.Drawing.Point(40, 304);
            this.videoTypeCapture.Name = "videoTypeCapture";
            this.videoTypeCapture.Size = new System.Drawing.Size(144, 56);
            this.videoTypeCapture.TabIndex = 3;
            this.videoTypeCapture.Text = "只采用系统提供的视频音频捕捉与课件同步";
            this.videoTypeCapture.CheckedChanged += new System.EventHandler(this.videoType_CheckedChanged);
            // 
            // toolBarButton4
            // 
            this.toolBarButton4.ButtonForm = CourseWare.Components.eButtonForm.Rectangle;
            this.toolBarButton4.HighlightColor = System.Drawing.Color.AliceBlue;
            this.toolBarButton4.HottrackImage = null;
            this.toolBarButton4.Location = new System.Drawing.Point(32, 200);
            this.toolBarButton4.Name = "toolBarButton4";
            this.toolBarButton4.NormalImage = ((System.Drawing.Image)(resources.GetObject("toolBarButton4.NormalImage")));
            this.toolBarButton4.OnlyShowBitmap = false;
            this.toolBarButton4.PressedImage = null;
            this.toolBarButton4.Size = new System.Drawing.Size(160, 168);
            this.toolBarButton4.TextAlign = CourseWare.Components.eTextAlign.Bottom;
            this.toolBarButton4.ToolTip = null;
            this.toolBarButton4.Click += new System.EventHandler(this.toolBarButton4_Click);
            // 
            // videoTypeMultiple
            // 
            this.videoTypeMultiple.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.videoTypeMultiple.Location = new System.Drawing.Point(248, 312);
            this.videoTypeMultiple.Name = "videoTypeMultiple";
            this.videoTypeMultiple.Size = new System.Drawing.Size(144, 48);
            this.videoTypeMultiple.TabIndex = 4;
            this.videoTypeMultiple.Text = "导入音像媒体文件并采用系统提供的视频音频捕捉与课件同步";
            this.videoTypeMultiple.CheckedChanged += new System.EventHandler(this.videoType_CheckedChanged);
            // 
            // toolBarButton3
            // 
            this.toolBarButton3.ButtonForm = CourseWare.Components.eButtonForm.Rectangle;
            this.toolBarButton3.HighlightColor = System.Drawing.Color.AliceBlue;
            this.toolBarButton3.HottrackImage = null;
            this.toolBarButton3.Location = new System.Drawing.Point(240, 200);
            this.toolBarButton3.Name = "toolBarButton3";
            this.toolBarButton3.NormalImage = ((System.Drawing.Image)(resources.GetObject("toolBarButton3.NormalImage")));
            this.toolBarButton3.OnlyShowBitmap = false;
            this.toolBarButton3.PressedImage = null;
            this.toolBarButton3.Size = new System.Drawing.Size(160, 152);
            this.toolBarButton3.TextAlign = CourseWare.Components.eTextAlign.Bottom;
            this.toolBarButton3.ToolTip = null;
            this.toolBarButton3.Click += new System.EventHandler(this.toolBarButton3_Click);
            // 
            // addNewCourseBtn
            // 
            this.addNewCourseBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.addNewCourseBtn.Location = new System.Drawing.Point(440, 72);
            this.addNewCourseBtn.Name = "addNewCourseBtn";
            this.addNewCourseBtn.Size = new System.Drawing.Size(75, 23);
            this.addNewCourseBtn.TabIndex = 1;
            this.addNewCourseBtn.Text = "新建..";
            this.addNewCourseBtn.Click += new System.EventHandler(this.addNewCourseBtn_Click);
            // 
            // courseSavePathLab
            // 
            this.courseSavePathLab.Location = new System.Drawing.Point(112, 72);
            this.courseSavePathLab.Name = "courseSavePathLab";
            this.courseSavePathLab.ReadOnly = true;
            this.courseSavePathLab.Size = new System.Drawing.Size(312, 21);
            this.courseSavePathLab.TabIndex = 0;
            // 
            // pageAddVideo
            // 
            this.pageAddVideo.Controls.Add(this.label3);
            this.pageAddVideo.Controls.Add(this.addVideoBtn);
            this.pageAddVideo.Controls.Add(this.addVieoListCB);
            this.pageAddVideo.Controls.Add(this.videoPlayAdd);
            this.pageAddVideo.Controls.Add(this.groupBox4);
            this.pageAddVideo.Description = "这一步你可以为你的课件附加相关的视频音频文件，在下一步中你可以为你课程绑定相关视频段。你可以省略这一步进入下一步来录制一个视频或者不附加任何视频";
            this.pageAddVideo.Location = new System.Drawing.Point(0, 0);
            this.pageAddVideo.Name = "pageAddVideo";
            this.pageAddVideo.Size = new System.Drawing.Size(428, 208);
            this.pageAddVideo.TabIndex = 13;
            this.pageAddVideo.Title = "增加课件相关视频文件";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 75);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(112, 23);
            this.label3.TabIndex = 4;
            this.label3.Text = "选择或者导入媒体";
            // 
            // addVideoBtn
            // 
            this.addVideoBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.addVideoBtn.Location = new System.Drawing.Point(456, 69);
            this.addVideoBtn.Name = "addVideoBtn";
            this.addVideoBtn.Size = new System.Drawing.Size(75, 23);
            this.addVideoBtn.TabIndex = 3;
            this.addVideoBtn.Text = "导入媒体";
            this.addVideoBtn.Click += new System.EventHandler(this.addVideoBtn_Click);
            // 
            // addVieoListCB
            // 
            this.addVieoListCB.Location = new System.Drawing.Point(128, 72);
            this.addVieoListCB.Name = "addVieoListCB";
            this.addVieoListCB.Size = new System.Drawing.Size(304, 20);
            this.addVieoListCB.TabIndex = 2;
            this.addVieoListCB.SelectedIndexChanged += new System.EventHandler(this.addVieoListCB_SelectedIndexChanged);
            // 
            // videoPlayAdd
            // 
            this.videoPlayAdd.Location = new System.Drawing.Point(144, 120);
            this.videoPlayAdd.Name = "videoPlayAdd";
            this.videoPlayAdd.Size = new System.Drawing.Size(336, 328);
            this.videoPlayAdd.TabIndex = 1;
            // 
            // groupBox4
            // 
            this.groupBox4.Location = new System.Drawing.Point(128, 104);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(368, 360);
            this.groupBox4.TabIndex = 5;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "视频预览窗口";
            // 
            // pageOragnize
            // 
            this.pageOragnize.Controls.Add(this.coureseViewOrganize);
            this.pageOragnize.Description = "在这一步，你可以单击鼠标右键进行增加目录，导入文件，设置目录或是叶子课节的设置等操作，你也可以利用鼠标左键按住课程某结点进行随意拖动来组织课件";
            this.pageOragnize.Location = new System.Drawing.Point(0, 0);
            this.pageOragnize.Name = "pageOragnize";
            this.pageOragnize.Size = new System.Drawing.Size(428, 208);
            this.pageOragnize.TabIndex = 12;
            this.pageOragnize.Title = "课件内容组织";
            // 
            // coureseViewOrganize
            // 
            this.coureseViewOrganize.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.coureseViewOrganize.Location = new System.Drawing.Point(4, 67);
            this.coureseViewOrganize.Name = "coureseViewOrganize";
            this.coureseViewOrganize.SelectNodeName = "";
            this.coureseViewOrganize.Size = new System.Drawing.Size(420, 137);
            this.coureseViewOrganize.TabIndex = 1;
            this.coureseViewOrganize.TreeViewEnabled = true;
            // 
            // pageFinish
            // 
            this.pageFinish.Description = "你已经完成了一个标准课件的制作。";
            this.pageFinish.Location = new System.Drawing.Point(0, 0);
            this.pageFinish.Name = "pageFinish";
            this.pageFinish.Size = new System.Drawing.Size(428, 208);
            this.pageFinish.Style = CourseWare.Control.Wizard.WizardPageStyle.Finish;
            this.pageFinish.TabIndex = 17;
            this.pageFinish.Title = "课件制作完成";
            // 
            // pageZipCourse
            // 
            this.pageZipCourse.Controls.Add(this.zipCourseBtn);
            this.pageZipCourse.Controls.Add(this.zipCourseTB);
            this.pageZipCourse.Description = "在这一步，你可以装上几步所做的标准课件进行打包，然后发布到标准课件平台进行学习体验。";
            this.pageZipCourse.Location = new System.Drawing.Point(0, 0);
            this.pageZipCourse.Name = "pageZipCourse";
            this.pageZipCourse.Size = new System.Drawing.Size(428, 208);
            this.pageZipCourse.TabIndex = 16;
            this.pageZipCourse.Title = "课件打包";
            // 
            // zipCourseBtn
            // 
            this.zipCourseBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.zipCourseBtn.Location = new System.Drawing.Point(320, 136);
            this.zipCourseBtn.Name = "zipCourseBtn";
            this.zipCourseBtn.Size = new System.Drawing.Size(75, 23);
            this.zipCourseBtn.TabIndex = 1;
            this.zipCourseBtn.Text = "打包..";
            this.zipCourseBtn.Click += new System.EventHandler(this.zipCourseBtn_Click);
            // 
            // zipCourseTB
            // 
            this.zipCourseTB.Location = new System.Drawing.Point(24, 136);
            this.zipCourseTB.Name = "zipCourseTB";
            this.zipCourseTB.ReadOnly = true;
            this.zipCourseTB.Size = new System.Drawing.Size(272, 21);
            this.zipCourseTB.TabIndex = 0;
            // 
            // pageSetVideo
            // 
            this.pageSetVideo.Controls.Add(this.mainPlatForm1);
            this.pageSetVideo.Description = "在这一步，你可以为在上步导入的视频文件通过单击设置视频按键为叶子课节绑定一个" +
                "视频段，也可以进行边进行视频录制边进行视频绑定，录制时你只须单击相应的叶子课子即可。";
            this.pageSetVideo.Location = new System.Drawing.Point(0, 0);
            this.pageSetVideo.Name = "pageSetVideo";
            this.pageSetVideo.Size = new System.Drawing.Size(428, 208);
            this.pageSetVideo.TabIndex = 14;
            this.pageSetVideo.Title = "课件视频设置";
            // 
            // mainPlatForm1
            // 
            this.mainPlatForm1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mainPlatForm1.CaptureRef = null;
            this.mainPlatForm1.CurrentFile = null;
            this.mainPlatForm1.Location = new System.Drawing.Point(0, 64);
            this.mainPlatForm1.Name = "mainPlatForm1";
            this.mainPlatForm1.Size = new System.Drawing.Size(428, 139);
            this.mainPlatForm1.TabIndex = 0;
            // 
            // setCaptureParam
            // 
            this.setCaptureParam.Controls.Add(this.groupBox3);
            this.setCaptureParam.Controls.Add(this.groupBox2);
            this.setCaptureParam.Description = "在这一步，系统已为你设置了可用的参数，若你熟悉视频音频的参数，请自行设置";
            this.setCaptureParam.Location = new System.Drawing.Point(0, 0);
            this.setCaptureParam.Name = "setCaptureParam";
            this.setCaptureParam.Size = new System.Drawing.Size(428, 208);
            this.setCaptureParam.TabIndex = 15;
            this.setCaptureParam.Title = "设置视频音频捕捉的参数";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.mnuPreview);
            this.groupBox3.Controls.Add(this.mnuPropertyPages);
            this.groupBox3.Controls.Add(this.label19);
            this.groupBox3.Controls.Add(this.label18);
            this.groupBox3.Controls.Add(this.label17);
            this.groupBox3.Controls.Add(this.mnuInputType);
            this.groupBox3.Controls.Add(this.label16);
            this.groupBox3.Controls.Add(this.mnuChannel);
            this.groupBox3.Controls.Add(this.label15);
            this.groupBox3.Controls.Add(this.label14);
            this.groupBox3.Controls.Add(this.mnuAudioSampleSizes);
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.Controls.Add(this.mnuAudioSamplingRate);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.mnuAudioChannels);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.mnuAudioSources);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.mnuFrameRates);
            this.groupBox3.Controls.Add(this.mnuFrameSizes);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.mnuVideoSources);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox3.Location = new System.Drawing.Point(24, 160);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(528, 344);
            this.groupBox3.TabIndex = 1;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "选项";
            // 
            // mnuPreview
            // 
            this.mnuPreview.Location = new System.Drawing.Point(16, 280);
            this.mnuPreview.Name = "mnuPreview";
            this.mnuPreview.Size = new System.Drawing.Size(296, 24);
            this.mnuPreview.TabIndex = 27;
            this.mnuPreview.Text = "录制时预览";
            this.mnuPreview.CheckStateChanged += new System.EventHandler(this.mnuPreview_Click);
            // 
            // mnuPropertyPages
            // 
            this.mnuPropertyPages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mnuPropertyPages.Location = new System.Drawing.Point(96, 232);
            this.mnuPropertyPages.Name = "mnuPropertyPages";
            this.mnuPropertyPages.Size = new System.Drawing.Size(160, 20);
            this.mnuPropertyPages.TabIndex = 26;
            this.mnuPropertyPages.SelectedIndexChanged += new System.EventHandler(this.mnuPropertyPages_Click);
            // 
            // label19
            // 
            this.label19.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label19.Location = new System.Drawing.Point(8, 232);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(72, 23);
            this.label19.TabIndex = 25;
            this.label19.Text = "查看属性页:";
            // 
            // label18
            // 
            this.label18.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label18.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label18.Location = new System.Drawing.Point(8, 264);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(504, 2);
            this.label18.TabIndex = 24;
            // 
            // label17
            // 
            this.label17.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label17.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label17.Location = new System.Drawing.Point(8, 216);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(504, 2);
            this.label17.TabIndex = 23;
            this.label17.Click += new System.EventHandler(this.label17_Click);
            // 
            // mnuInputType
            // 
            this.mnuInputType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mnuInputType.Location = new System.Drawing.Point(352, 184);
            this.mnuInputType.Name = "mnuInputType";
            this.mnuInputType.Size = new System.Drawing.Size(160, 20);
            this.mnuInputType.TabIndex = 22;
            this.mnuInputType.SelectedIndexChanged += new System.EventHandler(this.mnuInputType_Click);
            // 
            // label16
            // 
            this.label16.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label16.Location = new System.Drawing.Point(264, 184);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(80, 23);
            this.label16.TabIndex = 21;
            this.label16.Text = "电视调音输入类型:";
            // 
            // mnuChannel
            // 
            this.mnuChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mnuChannel.Location = new System.Drawing.Point(96, 184);
            this.mnuChannel.Name = "mnuChannel";
            this.mnuChannel.Size = new System.Drawing.Size(160, 20);
            this.mnuChannel.TabIndex = 20;
            this.mnuChannel.SelectedIndexChanged += new System.EventHandler(this.mnuChannel_Click);
            // 
            // label15
            // 
            this.label15.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label15.Location = new System.Drawing.Point(8, 184);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(80, 23);
            this.label15.TabIndex = 19;
            this.label15.Text = "电视调音频道:";
            // 
            // label14
            // 
            this.label14.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label14.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label14.Location = new System.Drawing.Point(8, 160);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(504, 2);
            this.label14.TabIndex = 18;
            // 
            // mnuAudioSampleSizes
            // 
            this.mnuAudioSampleSizes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mnuAudioSampleSizes.Location = new System.Drawing.Point(352, 128);
            this.mnuAudioSampleSizes.Name = "mnuAudioSampleSizes";
            this.mnuAudioSampleSizes.Size = new System.Drawing.Size(160, 20);
            this.mnuAudioSampleSizes.TabIndex = 17;
            this.mnuAudioSampleSizes.SelectedIndexChanged += new System.EventHandler(this.mnuAudioSampleSizes_Click);
            // 
            // label13
            // 
            this.label13.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label13.Location = new System.Drawing.Point(264, 120);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(80, 23);
            this.label13.TabIndex = 16;
            this.label13.Text = "音频抽样大小:";
            // 
            // mnuAudioSamplingRate
            // 
            this.mnuAudioSamplingRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mnuAudioSamplingRate.Location = new System.Drawing.Point(352, 96);
            this.mnuAudioSamplingRate.Name = "mnuAudioSamplingRate";
            this.mnuAudioSamplingRate.Size = new System.Drawing.Size(160, 20);
            this.mnuAudioSamplingRate.TabIndex = 15;
            this.mnuAudioSamplingRate.SelectedIndexChanged += new System.EventHandler(this.mnuAudioSamplingRate_Click);
            // 
            // label12
            // 
            this.label12.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label12.Location = new System.Drawing.Point(264, 96);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(80, 23);
            this.label12.TabIndex = 14;
            this.label12.Text = "音频抽样频率:";
            // 
            // mnuAudioChannels
            // 
            this.mnuAudioChannels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mnuAudioChannels.Location = new System.Drawing.Point(96, 128);
            this.mnuAudioChannels.Name = "mnuAudioChannels";
            this.mnuAudioChannels.Size = new System.Drawing.Size(160, 20);
            this.mnuAudioChannels.TabIndex = 13;
            this.mnuAudioChannels.SelectedIndexChanged += new System.EventHandler(this.mnuAudioChannels_Click);
            // 
            // label11
            // 
            this.label11.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label11.Location = new System.Drawing.Point(8, 128);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(56, 23);
            this.label11.TabIndex = 12;
            this.label11.Text = "音频频道:";
            // 
            // mnuAudioSources
            // 
            this.mnuAudioSources.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mnuAudioSources.Location = new System.Drawing.Point(96, 96);
            this.mnuAudioSources.Name = "mnuAudioSources";
            this.mnuAudioSources.Size = new System.Drawing.Size(160, 20);
            this.mnuAudioSources.TabIndex = 11;
            this.mnuAudioSources.SelectedIndexChanged += new System.EventHandler(this.mnuAudioSources_Click);
            // 
            // label10
            // 
            this.label10.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label10.Location = new System.Drawing.Point(8, 96);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(56, 23);
            this.label10.TabIndex = 10;
            this.label10.Text = "音频来源:";
            // 
            // mnuFrameRates
            // 
            this.mnuFrameRates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mnuFrameRates.Location = new System.Drawing.Point(352, 20);
            this.mnuFrameRates.Name = "mnuFrameRates";
            this.mnuFrameRates.Size = new System.Drawing.Size(160, 20);
            this.mnuFrameRates.TabIndex = 9;
            this.mnuFrameRates.SelectedIndexChanged += new System.EventHandler(this.mnuFrameRates_Click);
            // 
            // mnuFrameSizes
            // 
            this.mnuFrameSizes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mnuFrameSizes.Location = new System.Drawing.Point(96, 48);
            this.mnuFrameSizes.Name = "mnuFrameSizes";
            this.mnuFrameSizes.Size = new System.Drawing.Size(160, 20);
            this.mnuFrameSizes.TabIndex = 8;
            this.mnuFrameSizes.SelectedIndexChanged += new System.EventHandler(this.mnuFrameSizes_Click);
            // 
            // label9
            // 
            this.label9.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label9.Location = new System.Drawing.Point(280, 24);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(72, 23);
            this.label9.TabIndex = 7;
            this.label9.Text = "视频帧频率:";
            // 
            // label8
            // 
            this.label8.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label8.Location = new System.Drawing.Point(8, 48);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(68, 23);
            this.label8.TabIndex = 6;
            this.label8.Text = "视频帧大小:";
            // 
            // mnuVideoSources
            // 
            this.mnuVideoSources.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mnuVideoSources.Location = new System.Drawing.Point(96, 20);
            this.mnuVideoSources.Name = "mnuVideoSources";
            this.mnuVideoSources.Size = new System.Drawing.Size(160, 20);
            this.mnuVideoSources.TabIndex = 5;
            this.mnuVideoSources.SelectedIndexChanged += new System.EventHandler(this.mnuVideoSources_Click);
            // 
            // label7
            // 
            this.label7.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label7.Location = new System.Drawing.Point(8, 24);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(56, 23);
            this.label7.TabIndex = 1;
            this.label7.Text = "视频来源:";
            // 
            // label6
            // 
            this.label6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label6.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label6.Location = new System.Drawing.Point(8, 80);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(504, 2);
            this.label6.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.mnuAudioCompressors);
            this.groupBox2.Controls.Add(this.mnuVideoCompressors);
            this.groupBox2.Controls.Add(this.mnuAudioDevices);
            this.groupBox2.Controls.Add(this.mnuVideoDevices);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.labelVideoCompress);
            this.groupBox2.Controls.Add(this.labelAudio);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox2.Location = new System.Drawing.Point(24, 72);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(528, 80);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "设备";
            // 
            // mnuAudioCompressors
            // 
            this.mnuAudioCompressors.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mnuAudioCompressors.Location = new System.Drawing.Point(352, 48);
            this.mnuAudioCompressors.Name = "mnuAudioCompressors";
            this.mnuAudioCompressors.Size = new System.Drawing.Size(160, 20);
            this.mnuAudioCompressors.TabIndex = 7;
            this.mnuAudioCompressors.SelectedIndexChanged += new System.EventHandler(this.mnuAudioCompressors_Click);
            // 
            // mnuVideoCompressors
            // 
            this.mnuVideoCompressors.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mnuVideoCompressors.Location = new System.Drawing.Point(352, 16);
            this.mnuVideoCompressors.Name = "mnuVideoCompressors";
            this.mnuVideoCompressors.Size = new System.Drawing.Size(160, 20);
            this.mnuVideoCompressors.TabIndex = 6;
            this.mnuVideoCompressors.SelectedIndexChanged += new System.EventHandler(this.mnuVideoCompressors_Click);
            // 
            // mnuAudioDevices
            // 
            this.mnuAudioDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mnuAudioDevices.Location = new System.Drawing.Point(96, 48);
            this.mnuAudioDevices.Name = "mnuAudioDevices";
            this.mnuAudioDevices.Size = new System.Drawing.Size(160, 20);
            this.mnuAudioDevices.TabIndex = 5;
            this.mnuAudioDevices.SelectedIndexChanged += new System.EventHandler(this.mnuAudioDevices_Click);
            // 
            // mnuVideoDevices
            // 
            this.mnuVideoDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mnuVideoDevices.Location = new System.Drawing.Point(96, 16);
            this.mnuVideoDevices.Name = "mnuVideoDevices";
            this.mnuVideoDevices.Size = new System.Drawing.Size(160, 20);
            this.mnuVideoDevices.TabIndex = 4;
            this.mnuVideoDevices.SelectedIndexChanged += new System.EventHandler(this.mnuVideoDevices_Click);
            // 
            // label5
            // 
            this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label5.Location = new System.Drawing.Point(264, 52);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(80, 23);
            this.label5.TabIndex = 3;
            this.label5.Text = "音频压缩类型:";
            // 
            // labelVideoCompress
            // 
            this.labelVideoCompress.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelVideoCompress.Location = new System.Drawing.Point(264, 20);
            this.labelVideoCompress.Name = "labelVideoCompress";
            this.labelVideoCompress.Size = new System.Drawing.Size(80, 23);
            this.labelVideoCompress.TabIndex = 2;
            this.labelVideoCompress.Text = "视频压缩类型:";
            // 
            // labelAudio
            // 
            this.labelAudio.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelAudio.Location = new System.Drawing.Point(8, 52);
            this.labelAudio.Name = "labelAudio";
            this.labelAudio.Size = new System.Drawing.Size(56, 23);
            this.labelAudio.TabIndex = 1;
            this.labelAudio.Text = "音频设备:";
            // 
            // label2
            // 
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label2.Location = new System.Drawing.Point(8, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 23);
            this.label2.TabIndex = 0;
            this.label2.Text = "视频设备:";
            // 
            // WizardFrm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(760, 573);
            this.Controls.Add(this.wizard1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "WizardFrm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Contoso课件制作工具向导";
            this.Load += new System.EventHandler(this.WizardFrm_Load);
            this.wizard1.ResumeLayout(false);
            this.pageSetCourseName.ResumeLayout(false);
            this.pageSetCourseName.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.iconPanel1.ResumeLayout(false);
            this.pageAddVideo.ResumeLayout(false);
            this.pageOragnize.ResumeLayout(false);
            this.pageZipCourse.ResumeLayout(false);
            this.pageZipCourse.PerformLayout();
            this.pageSetVideo.ResumeLayout(false);
            this.setCaptureParam.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#region windows 默认添加内容
		private void WizardFrm_Load(object sender, System.EventArgs e)
		{
			// No course exists when the form opens, so Next stays off until addNewCourseBtn_Click
			// creates one.
			wizard1.NextEnabled=false;
		}
		#endregion 
		#region GUI控制

		#region 控制换屏事件
		/// <summary>
		/// Runs after each page change. It stops preview playback, then works out what to do from
		/// the page being entered and, for skipped pages, from the direction of travel. A page is
		/// skipped by calling Next or Back again and returning at once, so none of the later page
		/// checks run for it.
		/// </summary>
		private void wizard1_AfterSwitchPages(object sender, CourseWare.Control.Wizard.Wizard.AfterSwitchPagesEventArgs e)
		{//AfterSwitchPagesEventArgs是两个Int类型，分别是new 与 old
			CourseWare.Control.Wizard.WizardPage page=wizard1.Pages[e.NewIndex];//根据indexNew找到换往的页面
			// Playback in the import preview is stopped on every switch, so media does not keep
			// playing once the user leaves the import page.
			videoPlayAdd.DoStop();
			if (page==pageSetCourseName)
			{
				// Returning to the first page enables Next only when a course folder exists, and
				// it passes that folder to mainPlatForm1 again.
				if(courseDirectory=="")
				{
					wizard1.NextEnabled=false;
				}
				else
				{
					wizard1.NextEnabled=true;
					mainPlatForm1.CourseDirectory=courseDirectory;
				}
			}
			if(page==pageAddVideo)
			{
				// The import page only matters for the two modes that bring in media files.
				// Example: with "none" checked, Next from page 0 lands on index 1; OldIndex 0 <
				// NewIndex 1, so Next moves on to the organize page. Back from page 2 lands on 1;
				// 2 > 1, so Back returns to page 0.
				if(videoTypeNone.Checked||videoTypeCapture.Checked)
				{
					if(e.OldIndex<e.NewIndex)
					{
						wizard1.Next();
					}
					else
					{
						wizard1.Back();
					}
					return;
				}
			}
			
			if (page==pageOragnize)
			{
				// The course tree is reloaded from the manifest on each visit, so edits made
				// elsewhere show up; if LoadXmlTreeStructure returns null, the view keeps whatever
				// it showed before.
				CourseWare.Struct.ImsmanifestXmlClass imsmanifestXml=new ImsmanifestXmlClass(courseDirectory+System.IO.Path.DirectorySeparatorChar+"imsmanifest.xml");
                System.Windows.Forms.TreeNode tvNode = imsmanifestXml.LoadXmlTreeStructure(false);
				if(tvNode!=null)
				{
					this.coureseViewOrganize.LoadCourseStructure(tvNode);
					this.coureseViewOrganize.XmlFile=courseDirectory+System.IO.Path.DirectorySeparatorChar+"imsmanifest.xml";
				}
			}
			if (page==setCaptureParam)
			{
				// The capture-parameter page is skipped for the two modes without capture, in the
				// same way as the import page above.
				if(videoTypeNone.Checked||videoTypeMore.Checked)
				{
					
					if(e.OldIndex<e.NewIndex)
					{
						wizard1.Next();
					}
					else
					{
						wizard1.Back();
					}
					return;
				}
				if(!hasPrepareCapture)
				{
					if(videoTypeCapture.Checked||videoTypeMultiple.Checked)
					{
                        // If the filter search fails, Next is enabled and capture is not prepared,
                        // so the user can still move past this page; hasPrepareCapture stays false
                        // and the search is tried again on the next visit.
                        if (!mainPlatForm1.SerchFilters())
                        {
                            wizard1.NextEnabled = true;
                            return;
                        }
						// PrepareCapture runs only once per form, and the flag records that it has
						// run.
						mainPlatForm1.PrepareCapture();
                        hasPrepareCapture = true;

					}
				}
				else
				{
					wizard1.NextEnabled=true;
				}
			}
			if(page==pageSetVideo)
			{
                // The set-video page is loaded with the course organization from the manifest each
                // time it is entered.
                mainPlatForm1.LoadOrganization(courseDirectory + System.IO.Path.DirectorySeparatorChar + "imsmanifest.xml");
			}
		}
        
		private void wizard1_BeforeSwitchPages(object sender, CourseWare.Control.Wizard.Wizard.BeforeSwitchPagesEventArgs e)
		{
			
		}
		#endregion
		#region 点击取消按钮事件
		
		/// <summary>
		/// Cancel clears mainPlatForm1's state and reports DialogResult.OK, the same as Finish, so
		/// a caller cannot tell the two apart by the result.
		/// </summary>
		private void wizard1_Cancel(object sender, System.ComponentModel.CancelEventArgs e)
		{
			mainPlatForm1.Clear();
			this.DialogResult=DialogResult.OK;
		}
		#endregion
		#region 点击完成按钮事件
		
		private void wizard1_Finish(object sender, System.EventArgs e)
		{
			mainPlatForm1.Clear();
			this.DialogResult=DialogResult.OK;
		}
		#endregion
		#region 点击帮助按钮事件
		
		private void wizard1_Help(object sender, System.EventArgs e)
		{
			// Opens help.chm, which is resolved against the working directory because no folder is
			// given.
			Help.ShowHelp(this,"help.chm");
		}
		#endregion
		#region 新建一个课程名称
		/// <summary>
		/// Asks for a course name, then a parent folder, creates the course there and renames the
		/// manifest's organization title to the folder name. If either dialog is cancelled,
		/// courseDirectory keeps its old value and the text box below shows that old value again.
		/// </summary>
		private void addNewCourseBtn_Click(object sender, System.EventArgs e)
		{
			SetCourseName setName=new SetCourseName();
			setName.ShowDialog();
			if(setName.DialogResult==DialogResult.OK)
			{
				// The name is trimmed, so surrounding spaces never reach the folder name or the
				// manifest title.
				string courseName=setName.CourseName.Trim();
				System.Windows.Forms.FolderBrowserDialog saveDialog=new FolderBrowserDialog();
				// A stored "CourseWare" setting is used as the browser's starting folder when it
				// is not empty.
				if(CourseWare.Struct.ConfigUtils.Values["CourseWare"]!="")
				{
					saveDialog.SelectedPath=CourseWare.Struct.ConfigUtils.Values["CourseWare"];
				}
				saveDialog.Description="请选择课程的存放路径";
				if(saveDialog.ShowDialog()==DialogResult.OK)
				{					
					// Example: folder C:\c and name " Math " give courseDirectory C:\c\Math.
					courseDirectory = saveDialog.SelectedPath + System.IO.Path.DirectorySeparatorChar + courseName;
					mainPlatForm1.CourseDirectory=courseDirectory;
					CourseWare.Struct.CourseManagement courseManagement=new CourseManagement(courseDirectory);
					courseManagement.CreateNewCourse(saveDialog.SelectedPath,courseName);
					//因为新建课程时，同时课程的index标题名称出现同名，保持与文件夹同名
					CourseWare.Struct.ImsmanifestXmlClass imsmanifestXml=new ImsmanifestXmlClass(courseDirectory+System.IO.Path.DirectorySeparatorChar+"imsmanifest.xml");
					string xPath="//def:organizations/child::def:organization/child::def:title";
					// The first organization's title element in imsmanifest.xml gets the course
					// name, so the title matches the folder name.
					imsmanifestXml.ChangeNodeInnerText(xPath,courseName);

					wizard1.NextEnabled=true;
				}
			}
			// setName is disposed on both the OK and the cancel path, because ShowDialog does not
			// dispose the dialog.
			setName.Dispose();
			courseSavePathLab.Text=courseDirectory;

		}
		/// <summary>
		/// Each of the four image buttons only checks its matching radio button;
		/// videoType_CheckedChanged then reacts to that change.
		/// </summary>
		private void toolBarButton1_Click(object sender, System.EventArgs e)
		{
			videoTypeNone.Checked=true;
		}

		private void toolBarButton2_Click(object sender, System.EventArgs e)
		{
			videoTypeMore.Checked=true;
		}

		private void toolBarButton4_Click(object sender, System.EventArgs e)
		{
			videoTypeCapture.Checked=true;
		}

		private void toolBarButton3_Click(object sender, System.EventArgs e)
		{
			videoTypeMultiple.Checked=true;
		}
		#endregion
		#region 增加视频文件
		/// <summary>
		/// OpenVideo reports a count through numOfVideo; when that count equals 9, the import
		/// button is disabled.
		/// </summary>
		private void addVideoBtn_Click(object sender, System.EventArgs e)
		{
			int numOfVideo=0;
			this.mainPlatForm1.OpenVideo(ref numOfVideo);
			if(numOfVideo==9)
			{
				addVideoBtn.Enabled=false;
			}
		}
		/// <summary>
		/// The sender is the imported file name as a string. It is added only if no existing item
		/// matches it by case-sensitive comparison, so the same name is never listed twice.
		/// </summary>
		private void mainPlatForm1_AddVieoEvent(object sender, System.EventArgs e)
		{
			string tempfile=(string)sender;
			for(int i=0;i<addVieoListCB.Items.Count;i++)
			{
				if(tempfile==addVieoListCB.Items[i].ToString())
				{
					return;
				}
			}
			addVieoListCB.Items.Add(tempfile);

		}
		private void addVieoListCB_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The list holds names relative to the course folder, so the full path is rebuilt here
			// before the file is loaded into the preview player.
			this.videoPlayAdd.LoadVideo(courseDirectory+System.IO.Path.DirectorySeparatorChar+addVieoListCB.Text);
		}
		#endregion
		#region 设置视频
		/// <summary>
		/// Rebuilds every capture drop-down to match mainPlatForm1's capture object. Each list is
		/// cleared, filled, and has its current value selected while its SelectedIndexChanged
		/// handler is detached. Without that detach, filling a list would call the forwarder and
		/// push the same value back into the capture object. A list whose data cannot be read is
		/// disabled by its catch block.
		/// </summary>
		private void mainPlatForm1_UpdateMenuEvent(object sender, System.EventArgs e)
		{
			CourseWare.Control.DirectX.Capture.Filter device;
			CourseWare.Control.DirectX.Capture.Source source, videoSource, audioSource;
			CourseWare.Control.DirectX.Capture.PropertyPage propertyPage;
			CourseWare.Control.DirectX.Capture.Capture capture = mainPlatForm1.CaptureRef;
			CourseWare.Control.DirectX.Capture.Filters filters = mainPlatForm1.Filterss;
			System.Windows.Forms.Control preview = null;
			// The preview window is detached for the duration of the rebuild and put back at the
			// end of this method. Whether one existed also decides the preview check box.
			if (capture != null)
			{
				preview = this.mainPlatForm1.CaptureRef.PreviewWindow;
				mainPlatForm1.CaptureRef.PreviewWindow = null;
			}

			CourseWare.Control.DirectX.Capture.Filter curVideoDevice = null;
			if (capture != null) curVideoDevice = capture.VideoDevice;
			this.mnuVideoDevices.Items.Clear();
			// "None" always sits at index 0, so device i in filters.VideoInputDevices appears at
			// list index i + 1. The same offset applies to the audio devices and to both
			// compressor lists.
			this.mnuVideoDevices.Items.Add("None");
			if (curVideoDevice == null) 
			{
				this.mnuVideoDevices.SelectedIndexChanged -= new System.EventHandler(this.mnuVideoDevices_Click);
				this.mnuVideoDevices.Text = "None";
				this.mnuVideoDevices.SelectedIndexChanged += new System.EventHandler(this.mnuVideoDevices_Click);
			}
			for (int i = 0; i < filters.VideoInputDevices.Count; i++) 
			{
				device = filters.VideoInputDevices[i];
				this.mnuVideoDevices.Items.Add(device.Name);
				// Devices are matched by reference equality against the capture's current device,
				// so only that exact Filter instance is selected.
				if (curVideoDevice == device) 
				{
					this.mnuVideoDevices.SelectedIndexChanged -= new System.EventHandler(this.mnuVideoDevices_Click);
					this.mnuVideoDevices.Text = device.Name;
					this.mnuVideoDevices.SelectedIndexChanged += new System.EventHandler(this.mnuVideoDevices_Click);
				}
			}
			// The list is enabled whenever any video input device exists, even with no capture
			// object.
			this.mnuVideoDevices.Enabled = filters.VideoInputDevices.Count > 0;

			// Get the audio device for the drop-down list.

            CourseWare.Control.DirectX.Capture.Filter curAudioDevice = null;
            if (capture != null)
            {
                curAudioDevice = capture.AudioDevice;
            }
            
			this.mnuAudioDevices.Items.Clear();
			this.mnuAudioDevices.Items.Add("None");
			if (curAudioDevice == null) 
			{
				this.mnuAudioDevices.SelectedIndexChanged -= new System.EventHandler(this.mnuAudioDevices_Click);
				this.mnuAudioDevices.Text = "None";
				this.mnuAudioDevices.SelectedIndexChanged += new System.EventHandler(this.mnuAudioDevices_Click);
			}
			for (int i = 0; i < filters.AudioInputDevices.Count; i++) 
			{
				device = filters.AudioInputDevices[i];
				this.mnuAudioDevices.Items.Add(device.Name);
				if (curAudioDevice == device) 
				{
					this.mnuAudioDevices.SelectedIndexChanged -= new System.EventHandler(this.mnuAudioDevices_Click);
					this.mnuAudioDevices.Text = device.Name;
					this.mnuAudioDevices.SelectedIndexChanged += new System.EventHandler(this.mnuAudioDevices_Click);
				}
			}
			this.mnuAudioDevices.Enabled = filters.AudioInputDevices.Count > 0;
			//
			// Get the VideoCompressors for the drop-down list.
			//

  
			try 
			{
				this.mnuVideoCompressors.Items.Clear();
				this.mnuVideoCompressors.Items.Add("(None)");
				// When capture is null this access throws, and the catch disables the list. The
				// same happens in every try block below that reads capture.
				if (capture.VideoCompressor == null) 
				{
					this.mnuVideoCompressors.SelectedIndexChanged -= new System.EventHandler(this.mnuVideoCompressors_Click);
					this.mnuVideoCompressors.Text = "(None)";
					this.mnuVideoCompressors.SelectedIndexChanged += new System.EventHandler(this.mnuVideoCompressors_Click);
				}
				for (int i = 0; i < filters.VideoCompressors.Count; i++) 
				{
					device = filters.VideoCompressors[i];
					this.mnuVideoCompressors.Items.Add(device.Name);
					if (capture.VideoCompressor == device) 
					{
						this.mnuVideoCompressors.SelectedIndexChanged -= new System.EventHandler(this.mnuVideoCompressors_Click);
						this.mnuVideoCompressors.Text = device.Name;
						this.mnuVideoCompressors.SelectedIndexChanged += new System.EventHandler(this.mnuVideoCompressors_Click);
					}
				}
				// A compressor can only be picked once a video device is set and at least one
				// compressor exists.
				this.mnuVideoCompressors.Enabled = capture.VideoDevice != null && filters.VideoCompressors.Count > 0;
			}
			catch 
			{
				this.mnuVideoCompressors.Enabled = false;
			}

			try 
			{
				this.mnuAudioCompressors.Items.Clear();
				this.mnuAudioCompressors.Items.Add("(None)");
				if (capture.AudioCompressor == null) 
				{
					this.mnuAudioCompressors.SelectedIndexChanged -= new System.EventHandler(this.mnuAudioCompressors_Click);
					this.mnuAudioCompressors.Text = "(None)";
					this.mnuAudioCompressors.SelectedIndexChanged += new System.EventHandler(this.mnuAudioCompressors_Click);
				}
				for (int i = 0; i < filters.AudioCompressors.Count; i++) 
				{
					device = filters.AudioCompressors[i];
					this.mnuAudioCompressors.Items.Add(device.Name);
					if (capture.AudioCompressor == device) 
					{
						this.mnuAudioCompressors.SelectedIndexChanged -= new System.EventHandler(this.mnuAudioCompressors_Click);
						this.mnuAudioCompressors.Text = device.Name;
						this.mnuAudioCompressors.SelectedIndexChanged += new System.EventHandler(this.mnuAudioCompressors_Click);
					}
				}
				// Same rule as the video compressor list: an audio device must be set and at least
				// one audio compressor must exist.
				this.mnuAudioCompressors.Enabled = capture.AudioDevice != null && filters.AudioCompressors.Count > 0;
			}
			catch 
			{
				this.mnuAudioCompressors.Enabled = false;
			}

			//
			// Get the video sources for the drop-down list.
			//

			try 
			{
				this.mnuVideoSources.Items.Clear();
				videoSource = capture.VideoSource;
				// Unlike the device lists, the source lists have no "None" entry, so list index i
				// is source index i.
				for (int i = 0; i < capture.VideoSources.Count; i++) 
				{
					source = capture.VideoSources[i];
					this.mnuVideoSources.Items.Add(source.Name);
					if (videoSource == source) 
					{
						this.mnuVideoSources.SelectedIndexChanged -= new System.EventHandler(this.mnuVideoSources_Click);
						this.mnuVideoSources.Text = source.Name;
						this.mnuVideoSources.SelectedIndexChanged += new System.EventHandler(this.mnuVideoSources_Click);
					}
				}
				this.mnuVideoSources.Enabled = (capture.VideoSources.Count > 0);
			}
			catch 
			{
				this.mnuVideoSources.Enabled = false;
			}

			try 
			{
				this.mnuAudioSources.Items.Clear();
				audioSource = capture.AudioSource;
				for (int i = 0; i < capture.AudioSources.Count; i++) 
				{
					source = capture.AudioSources[i];
					this.mnuAudioSources.Items.Add(source.Name);
					if (audioSource == source) 
					{
						this.mnuAudioSources.SelectedIndexChanged -= new System.EventHandler(this.mnuAudioSources_Click);
						this.mnuAudioSources.Text = source.Name;
						this.mnuAudioSources.SelectedIndexChanged += new System.EventHandler(this.mnuAudioSources_Click);
					}
				}
				this.mnuAudioSources.Enabled = (capture.AudioSources.Count > 0);	
			}
			catch 
			{
				this.mnuAudioSources.Enabled = false;
			}

			//
			// Get the frame rates for the drop-down list.
			//

			try 
			{
				this.mnuFrameRates.Items.Clear();
				// The rate is scaled to thousandths and truncated to an int, so the comparisons
				// below are exact integer checks. Example: 29.997 becomes 29997 and selects the
				// NTSC entry; a rate such as 29.9969 truncates to 29996, and then no entry is
				// selected.
				int frameRate = (int) (capture.FrameRate * 1000);
				this.mnuFrameRates.Items.Add("15 fps");
				if (frameRate == 15000) 
				{
					this.mnuFrameRates.SelectedIndexChanged -= new System.EventHandler(this.mnuFrameRates_Click);
					this.mnuFrameRates.Text = "15 fps";
					this.mnuFrameRates.SelectedIndexChanged += new System.EventHandler(this.mnuFrameRates_Click);
				}
				this.mnuFrameRates.Items.Add("24 fps (Film)");
				if (frameRate == 24000) 
				{
					this.mnuFrameRates.SelectedIndexChanged -= new System.EventHandler(this.mnuFrameRates_Click);
					this.mnuFrameRates.Text = "24 fps (Film)";
					this.mnuFrameRates.SelectedIndexChanged += new System.EventHandler(this.mnuFrameRates_Click);
				}
				this.mnuFrameRates.Items.Add("25 fps (PAL)");
				if (frameRate == 25000) 
				{
					this.mnuFrameRates.SelectedIndexChanged -= new System.EventHandler(this.mnuFrameRates_Click);
					this.mnuFrameRates.Text = "25 fps (PAL)";
					this.mnuFrameRates.SelectedIndexChanged += new System.EventHandler(this.mnuFrameRates_Click);
				}
				this.mnuFrameRates.Items.Add("29.997 fps (NTSC)");
				if (frameRate == 29997) 
				{
					this.mnuFrameRates.SelectedIndexChanged -= new System.EventHandler(this.mnuFrameRates_Click);
					this.mnuFrameRates.Text = "29.997 fps (NTSC)";
					this.mnuFrameRates.SelectedIndexChanged += new System.EventHandler(this.mnuFrameRates_Click);
				}
				this.mnuFrameRates.Items.Add("30 fps (~NTSC)");
				if (frameRate == 30000) 
				{
					this.mnuFrameRates.SelectedIndexChanged -= new System.EventHandler(this.mnuFrameRates_Click);
					this.mnuFrameRates.Text = "30 fps (~NTSC)";
					this.mnuFrameRates.SelectedIndexChanged += new System.EventHandler(this.mnuFrameRates_Click);
				}
				this.mnuFrameRates.Items.Add("59.994 fps (2xNTSC)");
				if (frameRate == 59994) 
				{
					this.mnuFrameRates.SelectedIndexChanged -= new System.EventHandler(this.mnuFrameRates_Click);
					this.mnuFrameRates.Text = "59.994 fps (2xNTSC)";
					this.mnuFrameRates.SelectedIndexChanged += new System.EventHandler(this.mnuFrameRates_Click);
				}
				// The six entries are fixed and do not depend on what the device reports; a rate
				// not in the list leaves nothing selected.
				this.mnuFrameRates.Enabled = true;
			}
			catch 
			{
				this.mnuFrameRates.Enabled = false;
			}

			//
			// Get the video formats for the drop-down list.
			//

			try 
			{
				this.mnuFrameSizes.Items.Clear();
				Size frameSize = capture.FrameSize;
				this.mnuFrameSizes.Items.Add("160 x 120");
				// Size equality compares width and height; a frame size outside these four fixed
				// entries leaves the list with no selection.
				if (frameSize == new Size(160, 120)) 
				{
					this.mnuFrameSizes.SelectedIndexChanged -= new System.EventHandler(this.mnuFrameSizes_Click);
					this.mnuFrameSizes.Text = "160 x 120";
					this.mnuFrameSizes.SelectedIndexChanged += new System.EventHandler(this.mnuFrameSizes_Click);
				}
				this.mnuFrameSizes.Items.Add("320 x 240");
				if (frameSize == new Size(320, 240)) 
				{
					this.mnuFrameSizes.SelectedIndexChanged -= new System.EventHandler(this.mnuFrameSizes_Click);
					this.mnuFrameSizes.Text = "320 x 240";
					this.mnuFrameSizes.SelectedIndexChanged += new System.EventHandler(this.mnuFrameSizes_Click);
				}
				this.mnuFrameSizes.Items.Add("640 x 480");
				if (frameSize == new Size(640, 480)) 
				{
					this.mnuFrameSizes.SelectedIndexChanged -= new System.EventHandler(this.mnuFrameSizes_Click);
					this.mnuFrameSizes.Text = "640 x 480";
					this.mnuFrameSizes.SelectedIndexChanged += new System.EventHandler(this.mnuFrameSizes_Click);
				}
				this.mnuFrameSizes.Items.Add("1024 x 768");
				if (frameSize == new Size(1024, 768)) 
				{
					this.mnuFrameSizes.SelectedIndexChanged -= new System.EventHandler(this.mnuFrameSizes_Click);
					this.mnuFrameSizes.Text = "1024 x 768";
					this.mnuFrameSizes.SelectedIndexChanged += new System.EventHandler(this.mnuFrameSizes_Click);
				}
				this.mnuFrameSizes.Enabled = true;
			}
			catch 
			{
				this.mnuFrameSizes.Enabled = false;
			}

			//
			// Get the audio channels for the drop-down list.
			//

			try 
			{
				this.mnuAudioChannels.Items.Clear();
				// Only 1 (Mono) and 2 (Stereo) are offered; any other channel count leaves nothing
				// selected.
				short audioChannels = capture.AudioChannels;
				this.mnuAudioChannels.Items.Add("Mono");
				if (audioChannels == 1) 
				{
					this.mnuAudioChannels.SelectedIndexChanged -= new System.EventHandler(this.mnuAudioChannels_Click);
					this.mnuAudioChannels.Text = "Mono";
					this.mnuAudioChannels.SelectedIndexChanged += new System.EventHandler(this.mnuAudioChannels_Click);
				}
				this.mnuAudioChannels.Items.Add("Stereo");
				if (audioChannels == 2) 
				{
					this.mnuAudioChannels.SelectedIndexChanged -= new System.EventHandler(this.mnuAudioChannels_Click);
					this.mnuAudioChannels.Text = "Stereo";
					this.mnuAudioChannels.SelectedIndexChanged += new System.EventHandler(this.mnuAudioChannels_Click);
				}
				this.mnuAudioChannels.Enabled = true;
			}
			catch 
			{
				this.mnuAudioChannels.Enabled = false;
			}

			//
			// Get the audio sampling rates for the drop-down list.
			//

			try 
			{
				this.mnuAudioSamplingRate.Items.Clear();
				// The rate is compared in Hz against four fixed entries, for example 44100
				// selecting "44.1 kHz".
				int audioSamplingRate = capture.AudioSamplingRate;
				this.mnuAudioSamplingRate.Items.Add("8 kHz");
				if (audioSamplingRate == 8000) 
				{
					this.mnuAudioSamplingRate.SelectedIndexChanged -= new System.EventHandler(this.mnuAudioSamplingRate_Click);
					this.mnuAudioSamplingRate.Text = "8 kHz";
					this.mnuAudioSamplingRate.SelectedIndexChanged += new System.EventHandler(this.mnuAudioSamplingRate_Click);
				}
				this.mnuAudioSamplingRate.Items.Add("11.025 kHz");
				if (audioSamplingRate == 11025) 
				{
					this.mnuAudioSamplingRate.SelectedIndexChanged -= new System.EventHandler(this.mnuAudioSamplingRate_Click);
					this.mnuAudioSamplingRate.Text = "11.025 kHz";
					this.mnuAudioSamplingRate.SelectedIndexChanged += new System.EventHandler(this.mnuAudioSamplingRate_Click);
				}
				this.mnuAudioSamplingRate.Items.Add("22.05 kHz");
				if (audioSamplingRate == 22050) 
				{
					this.mnuAudioSamplingRate.SelectedIndexChanged -= new System.EventHandler(this.mnuAudioSamplingRate_Click);
					this.mnuAudioSamplingRate.Text = "22.05 kHz";
					this.mnuAudioSamplingRate.SelectedIndexChanged += new System.EventHandler(this.mnuAudioSamplingRate_Click);
				}
				this.mnuAudioSamplingRate.Items.Add("44.1 kHz");
				if (audioSamplingRate == 44100) 
				{
					this.mnuAudioSamplingRate.SelectedIndexChanged -= new System.EventHandler(this.mnuAudioSamplingRate_Click);
					this.mnuAudioSamplingRate.Text = "44.1 kHz";
					this.mnuAudioSamplingRate.SelectedIndexChanged += new System.EventHandler(this.mnuAudioSamplingRate_Click);
				}
				this.mnuAudioSamplingRate.Enabled = true;
			}
			catch 
			{
				this.mnuAudioSamplingRate.Enabled = false;
			}

			//
			// Get the audio sample sizes for the drop-down list.
			//

			try 
			{
				this.mnuAudioSampleSizes.Items.Clear();
				// Only 8-bit and 16-bit sample sizes are listed and matched.
				short audioSampleSize = capture.AudioSampleSize;
				this.mnuAudioSampleSizes.Items.Add("8 bit");
				if (audioSampleSize == 8) 
				{
					this.mnuAudioSampleSizes.SelectedIndexChanged -= new System.EventHandler(this.mnuAudioSampleSizes_Click);
					this.mnuAudioSampleSizes.Text = "8 bit";
					this.mnuAudioSampleSizes.SelectedIndexChanged += new System.EventHandler(this.mnuAudioSampleSizes_Click);
				}
				this.mnuAudioSampleSizes.Items.Add("16 bit");
				if (audioSampleSize == 16) 
				{
					this.mnuAudioSampleSizes.SelectedIndexChanged -= new System.EventHandler(this.mnuAudioSampleSizes_Click);
					this.mnuAudioSampleSizes.Text = "16 bit";
					this.mnuAudioSampleSizes.SelectedIndexChanged += new System.EventHandler(this.mnuAudioSampleSizes_Click);
				}
				this.mnuAudioSampleSizes.Enabled = true;
			}
			catch 
			{
				this.mnuAudioSampleSizes.Enabled = false;
			}

			//
			// Get the property pages for the drop-down list.
			//

			try 
			{
				this.mnuPropertyPages.Items.Clear();
				// Each property page name gets "..." appended; mnuPropertyPages_Click relies on
				// the list index, not on this text.
				for (int i = 0; i < capture.PropertyPages.Count; i++) 
				{
					propertyPage = capture.PropertyPages[i];
					mnuPropertyPages.Items.Add(propertyPage.Name + "...");
				}
				mnuPropertyPages.Enabled = capture.PropertyPages.Count > 0;
			}
			catch 
			{
				mnuPropertyPages.Enabled = false;
			}

			//
			// Get the tuner channels for the drop-down list.
			//

			try 
			{
				mnuChannel.Items.Clear();
				// A missing tuner makes this access throw, so the channel list ends up disabled.
				// Channels 1 to 25 are always listed, and the current one is selected only if it
				// is in that range.
				int channelCurrent = capture.Tuner.Channel;
				for (int channel = 1; channel <= 25; channel++) 
				{
					mnuChannel.Items.Add(channel.ToString());
					if (channelCurrent == channel) 
					{
						this.mnuChannel.SelectedIndexChanged -= new System.EventHandler(this.mnuChannel_Click);
						this.mnuChannel.Text = channel.ToString();
						this.mnuChannel.SelectedIndexChanged += new System.EventHandler(this.mnuChannel_Click);
					}
				}
				mnuChannel.Enabled = true;
			}
			catch 
			{
				mnuChannel.Enabled = false;
			}

			//
			// Get the TV tuner for the drop-down list.
			//

			try 
			{
				mnuInputType.Items.Clear();
				// Cable and Antenna are listed under their enum names; the current input type is
				// selected while the handler is detached.
				mnuInputType.Items.Add(CourseWare.Control.DirectX.Capture.DShowNET.TunerInputType.Cable.ToString());
				if (capture.Tuner.InputType == CourseWare.Control.DirectX.Capture.DShowNET.TunerInputType.Cable) 
				{
					mnuInputType.SelectedIndexChanged -= new System.EventHandler(mnuInputType_Click);
					mnuInputType.Text = CourseWare.Control.DirectX.Capture.DShowNET.TunerInputType.Cable.ToString();
					mnuInputType.SelectedIndexChanged += new System.EventHandler(mnuInputType_Click);
				}
				mnuInputType.Items.Add(CourseWare.Control.DirectX.Capture.DShowNET.TunerInputType.Antenna.ToString());
				if (capture.Tuner.InputType == CourseWare.Control.DirectX.Capture.DShowNET.TunerInputType.Antenna)
				{
					mnuInputType.SelectedIndexChanged -= new System.EventHandler(mnuInputType_Click);
					mnuInputType.Text = CourseWare.Control.DirectX.Capture.DShowNET.TunerInputType.Antenna.ToString();
					mnuInputType.SelectedIndexChanged += new System.EventHandler(mnuInputType_Click);
				}
				mnuInputType.Enabled = true;
			}
			catch 
			{
				mnuInputType.Enabled = false;
			}

			// The check box is set while its handler is detached, so showing the current preview
			// state does not toggle the preview.
			mnuPreview.CheckStateChanged -= new System.EventHandler(mnuPreview_Click);
			mnuPreview.Checked = (preview != null);
			mnuPreview.CheckStateChanged += new System.EventHandler(mnuPreview_Click);
			mnuPreview.Enabled = (capture != null);

			// Restores the preview window detached at the start of the method.
			if (capture != null) capture.PreviewWindow = preview;
		}
		/// <summary>
		/// Each handler from here on forwards the user's choice to the same-named method on
		/// mainPlatForm1, which owns the capture object.
		/// </summary>
		private void mnuVideoDevices_Click(object sender, System.EventArgs e)
		{
			mainPlatForm1.mnuVideoDevices_Click(sender, e);
		}

		private void mnuAudioDevices_Click(object sender, System.EventArgs e)
		{
			mainPlatForm1.mnuAudioDevices_Click(sender, e);
		}

		private void mnuVideoCompressors_Click(object sender, System.EventArgs e)
		{
			mainPlatForm1.mnuVideoCompressors_Click(sender, e);
		}

		private void mnuAudioCompressors_Click(object sender, System.EventArgs e)
		{
			mainPlatForm1.mnuAudioCompressors_Click(sender, e);
		}

		private void mnuVideoSources_Click(object sender, System.EventArgs e)
		{
			mainPlatForm1.mnuVideoSources_Click(sender, e);
		}

		private void mnuAudioSources_Click(object sender, System.EventArgs e)
		{
			mainPlatForm1.mnuAudioSources_Click(sender, e);
		}

		private void mnuFrameSizes_Click(object sender, System.EventArgs e)
		{
			mainPlatForm1.mnuFrameSizes_Click(sender, e);
		}

		private void mnuFrameRates_Click(object sender, System.EventArgs e)
		{
			mainPlatForm1.mnuFrameRates_Click(sender, e);
		}

		private void mnuAudioChannels_Click(object sender, System.EventArgs e)
		{
			mainPlatForm1.mnuAudioChannels_Click(sender, e);
		}

		private void mnuAudioSamplingRate_Click(object sender, System.EventArgs e)
		{
			mainPlatForm1.mnuAudioSamplingRate_Click(sender, e);
		}

		private void mnuAudioSampleSizes_Click(object sender, System.EventArgs e)
		{
			mainPlatForm1.mnuAudioSampleSizes_Click(sender, e);
		}

		private void mnuPreview_Click(object sender, System.EventArgs e)
		{
			mainPlatForm1.mnuPreview_Click(sender, e);
		}

		private void mnuPropertyPages_Click(object sender, System.EventArgs e)
		{
			// This one passes the selected index, boxed as the sender, instead of the combo box,
			// so the receiver gets the position of the chosen property page.
			mainPlatForm1.mnuPropertyPages_Click(mnuPropertyPages.SelectedIndex, e);
		}

		private void mnuChannel_Click(object sender, System.EventArgs e)
		{
			mainPlatForm1.mnuChannel_Click(sender, e);
		}

		private void mnuInputType_Click(object sender, System.EventArgs e)
		{
			mainPlatForm1.mnuInputType_Click(sender, e);
		}

		private void mnuVideoCaps_Click(object sender, System.EventArgs e)
		{
			mainPlatForm1.mnuVideoCaps_Click(sender, e);
		}

		private void mnuAudioCaps_Click(object sender, System.EventArgs e)
		{
			mainPlatForm1.mnuAudioCaps_Click(sender, e);
		}

		private void OnCaptureComplete(object sender, System.EventArgs e)
		{
			// Writes a line to debug output only.
			Debug.WriteLine("Capture complete.");
		}
		/// <summary>
		/// Asks for a target .zip file and then zips on a separate thread. A cancelled dialog
		/// returns before any thread starts. The message box appears right after Start and does not
		/// wait for the zip to finish.
		/// </summary>
		private void zipCourseBtn_Click(object sender, System.EventArgs e)
		{
						SaveFileDialog saveFile=new SaveFileDialog();
						saveFile.Filter="压缩文件类型(*.zip)|*.zip";
			if(CourseWare.Struct.ConfigUtils.Values["CourseWareZip"] != "")
			{
                // A stored "CourseWareZip" setting is used as the dialog's starting folder when it
                // is not empty.
                saveFile.InitialDirectory=CourseWare.Struct.ConfigUtils.Values["CourseWareZip"];
			}
			if(saveFile.ShowDialog()==DialogResult.OK)
			{
				zipFile=saveFile.FileName;
				this.zipCourseTB.Text=saveFile.FileName;
			}
			else
				return ;
            System.Threading.Thread ZipThread = new System.Threading.Thread(new System.Threading.ThreadStart(ZipCourse));
            ZipThread.Start();
            System.Windows.Forms.MessageBox.Show("操作在后台进行", "系统消息", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
           
		}
        /// <summary>
        /// Runs on the worker thread started by zipCourseBtn_Click. It reads courseDirectory and
        /// zipFile, which were set before the thread started.
        /// </summary>
        private void ZipCourse()
        {
            try
            {
                //zip 之前要先生成一个课程的html课程页面出来
                CourseWare.Struct.CourseManagement courseManagement = new CourseManagement(courseDirectory);
                // The course HTML page is generated before zipping, so it is included in the
                // archive.
                courseManagement.CreateCourseHtm();

                ZipClass zip = new ZipClass(courseDirectory, zipFile);
                zip.Zip(true, false);
            }
            catch (Exception ex)
            {
                // A failure on this thread is shown to the user instead of ending the program.
                System.Windows.Forms.MessageBox.Show("打包时遇到以下错误:\n" + ex.Message, "系统消息", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        private void ShowProgress()
        {
            // Shows the progress form modally; progress must be assigned before this is called.
            progress.ShowDialog();
        }
		#endregion
		#region 视频文件的类型选择
		/// <summary>
		/// The import button is only ever enabled here, never disabled; that happens only when the
		/// modes that import media are chosen.
		/// </summary>
		private void videoType_CheckedChanged(object sender, System.EventArgs e)
		{
			if(videoTypeMore.Checked || videoTypeMultiple.Checked)
			{
				addVideoBtn.Enabled=true;
			}
		}


		#endregion

		#endregion
		#region 课程配置文件路径

		/// <summary>
		/// Full path of the current course's manifest, for example C:\c\Math\imsmanifest.xml when
		/// courseDirectory is C:\c\Math.
		/// </summary>
		public string ManifestFile
		{
			get
			{
				return courseDirectory+System.IO.Path.DirectorySeparatorChar+"imsmanifest.xml";
			}
		}

		#endregion

        private void label17_Click(object sender, System.EventArgs e)
        {
        
        }

	}
}
