/*
 * Runs a two-pane FTP client window, with the remote folder on the left, the local folder on the
 * right, and a transfer queue, progress slots and failure list in tabs. Connect logs in through an
 * FTPItem control connection, reads the server's system type and lists the current remote folder.
 * It then creates an FTPQueue, which a one-second timer polls, while a five-second timer sends
 * NOOP on the control connection. Both panes draw from caches keyed by folder path, each holding a
 * SortedList of FTPItem keyed by name, so a folder must be cached before PopulateList can show it.
 * Double-clicks and drag-drops turn cached items into queue rows. The public progress, queue-row,
 * failure and list-update methods can be called from any thread; each one re-invokes itself on the
 * UI thread when InvokeRequired is true.
 */
using System;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Timers;
using System.Data;
using System.Windows.Forms;
using System.Threading;

namespace FTP.NET
{
	/// <summary>
	/// Holds all browsing state as fields. The ListView Tag of each pane stores the folder it
	/// shows, and the rest of the form reads that Tag as the current local or remote folder.
	/// </summary>
	public class FTPNET : System.Windows.Forms.Form
	{
		#region Delegates
		/// <summary>
		/// These signatures match the public update methods, so each method can pass itself to
		/// Invoke or BeginInvoke when it is called off the UI thread.
		/// </summary>
		delegate void AddFailureDelegate(string FileName, string FullPath);
		delegate void AddProgressBarDelegate(string FileName, string FullPath, int Index);
		delegate void PopulateRemotesDelegate();
		delegate void RemoveProgressBarDelegate(string FullPath);
		delegate void RemoveQueuedItemDelegate(string FullPath);
		delegate void UpdateLocalListDelegate();
		delegate void UpdateProgressDelegate(string FullPath, long BytesTransferred, long FileSize, TimeSpan ElapsedTime);
		delegate void UpdateRemoteListDelegate();
		#endregion
		#region Constants
		/// <summary>
		/// Vertical pitch of one progress slot. SetupPanels places slot i at 70*i and makes it 68
		/// high, and the 2-pixel gap holds the separator lines that pnlQueue_Paint draws.
		/// </summary>
		private const int PROGRESS_PANEL_HEIGHT = 70;
		/// <summary>
		/// Width shared by each slot panel and the label and bar inside it; pnlQueue_Paint's lines
		/// run from x 5 to 185 within it.
		/// </summary>
		private const int PROGRESS_PANEL_WIDTH = 190;
		#endregion
		#region Variables
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Control connection used for browsing and for remote mkdir, rename, delete and NOOP. It
		/// is null while disconnected, and the drop, popup, close and NOOP handlers test for that.
		/// </summary>
		FTPItem				ftp;
		System.Windows.Forms.ColumnHeader columnHeader1;
		System.Windows.Forms.ColumnHeader columnHeader2;
		System.Windows.Forms.ColumnHeader columnHeader3;
		/// <summary>
		/// Maps a local folder path to a SortedList of FTPItem keyed by name, including a ".."
		/// entry unless the folder is a drive root. It is created in Form1_Load.
		/// </summary>
		Hashtable			localDirs;
		/// <summary>
		/// Maps a remote folder path to its parsed listing, in the same shape as localDirs.
		/// Disconnect clears it, so a new connection lists folders afresh.
		/// </summary>
		Hashtable			remoteDirs;
		Hashtable			bookmarks;
		/// <summary>
		/// Created fresh by each successful ConnectToServer. The queue and Connect/Disconnect both
		/// write to the same list and progress slots on this form.
		/// </summary>
		FTPQueue			queue;
		/// <summary>
		/// The server's reply to the system query. PopulateRemoteDirs looks for "Windows" in it to
		/// choose DOS-style parsing.
		/// </summary>
		string				sysType;
		string				host;
		string				user;
		string				password;
		/// <summary>
		/// The remote folder to list next. When it is empty, ConnectToServer stays in the login
		/// folder and then stores what Pwd reports.
		/// </summary>
		string				remotePath = "";
		int					port;
		System.Windows.Forms.TabPage tabPage1;
		System.Windows.Forms.ColumnHeader columnHeader5;
		System.Windows.Forms.ColumnHeader columnHeader6;
		System.Windows.Forms.ColumnHeader columnHeader7;
		System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.ListView lvRemote;
		private System.Windows.Forms.ListView lvLocal;
		private System.Windows.Forms.ListView lvQueue;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.Label lblRemote;
		private System.Windows.Forms.Label lblLocal;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem miConnect;
		private System.Windows.Forms.MenuItem miDisconnect;
		private System.Windows.Forms.MenuItem miExit;
		private System.Windows.Forms.ContextMenu ctmFiles;
		private System.Windows.Forms.MenuItem miCreateDir;
		private System.Windows.Forms.MenuItem miDeleteFile;
		private System.Windows.Forms.MenuItem miRenameFile;
		private System.Windows.Forms.MenuItem miRefresh;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private System.Windows.Forms.ImageList ilDirectoryListings;
		private System.Windows.Forms.ImageList ilToolbar;
		private System.Windows.Forms.Timer tmrQueueCheck;
		private System.Windows.Forms.MainMenu mnuMain;
		private System.Windows.Forms.TabControl tabQueueTrans;
		private System.Windows.Forms.ToolBar tbCommands;
		private System.Windows.Forms.NumericUpDown nudThreads;
		private System.Windows.Forms.Label lblMaxThreads;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem miChangeRemoteDir;
		private System.Windows.Forms.MenuItem miChangeLocalDir;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.MenuItem miChangeDirectory;
		private System.Data.DataSet dataSet1;
		private System.Data.DataTable dataTable1;
		private System.Data.DataColumn dataColumn1;
		private System.Data.DataColumn dataColumn2;
		private System.Data.DataColumn dataColumn3;
		private System.Data.DataColumn dataColumn4;
		private System.Data.DataColumn dataColumn5;
		private System.Data.DataColumn dataColumn6;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.MenuItem miBookmarks;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.ListView lvFailures;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		/// <summary>
		/// Its SynchronizingObject is the form, so Elapsed runs on the UI thread and may use ftp
		/// without marshalling.
		/// </summary>
		private System.Timers.Timer tmrNoOp;
		private System.Windows.Forms.Panel pnlTransferringItems;
		private System.Windows.Forms.ToolBarButton toolBarButton5;
		private System.Windows.Forms.ToolBarButton toolBarButton6;
		private System.Windows.Forms.ToolBarButton toolBarButton7;
		#endregion		
		#region Constructor
		/// <summary>
		/// Starts with blank credentials so the first connection dialog is empty. The port and both
		/// caches are set in Form1_Load, which runs before any handler can use them.
		/// </summary>
		public FTPNET()
		{
			InitializeComponent();
			host = "";
			user = "";
			password = "";
			bookmarks = new Hashtable();	
		}
		#endregion
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FTPNET));
            this.ilDirectoryListings = new System.Windows.Forms.ImageList(this.components);
            this.lvRemote = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.ctmFiles = new System.Windows.Forms.ContextMenu();
            this.miCreateDir = new System.Windows.Forms.MenuItem();
            this.miDeleteFile = new System.Windows.Forms.MenuItem();
            this.miRenameFile = new System.Windows.Forms.MenuItem();
            this.miRefresh = new System.Windows.Forms.MenuItem();
            this.miChangeDirectory = new System.Windows.Forms.MenuItem();
            this.tmrQueueCheck = new System.Windows.Forms.Timer(this.components);
            this.tabQueueTrans = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.lvQueue = new System.Windows.Forms.ListView();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.nudThreads = new System.Windows.Forms.NumericUpDown();
            this.lblMaxThreads = new System.Windows.Forms.Label();
            this.pnlTransferringItems = new System.Windows.Forms.Panel();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.lvFailures = new System.Windows.Forms.ListView();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.lvLocal = new System.Windows.Forms.ListView();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.lblRemote = new System.Windows.Forms.Label();
            this.lblLocal = new System.Windows.Forms.Label();
            this.tbCommands = new System.Windows.Forms.ToolBar();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton6 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton7 = new System.Windows.Forms.ToolBarButton();
            this.ilToolbar = new System.Windows.Forms.ImageList(this.components);
            this.mnuMain = new System.Windows.Forms.MainMenu(this.components);
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.miConnect = new System.Windows.Forms.MenuItem();
            this.miBookmarks = new System.Windows.Forms.MenuItem();
            this.miDisconnect = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.miExit = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.miChangeRemoteDir = new System.Windows.Forms.MenuItem();
            this.miChangeLocalDir = new System.Windows.Forms.MenuItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.dataSet1 = new System.Data.DataSet();
            this.dataTable1 = new System.Data.DataTable();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.dataColumn3 = new System.Data.DataColumn();
            this.dataColumn4 = new System.Data.DataColumn();
            this.dataColumn5 = new System.Data.DataColumn();
            this.dataColumn6 = new System.Data.DataColumn();
            this.tmrNoOp = new System.Timers.Timer();
            this.tabQueueTrans.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudThreads)).BeginInit();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTable1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tmrNoOp)).BeginInit();
            this.SuspendLayout();
            // 
            // ilDirectoryListings
            // 
            this.ilDirectoryListings.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilDirectoryListings.ImageStream")));
            this.ilDirectoryListings.TransparentColor = System.Drawing.Color.Transparent;
            this.ilDirectoryListings.Images.SetKeyName(0, "");
            this.ilDirectoryListings.Images.SetKeyName(1, "");
            this.ilDirectoryListings.Images.SetKeyName(2, "");
            this.ilDirectoryListings.Images.SetKeyName(3, "");
            // 
            // lvRemote
            // 
            this.lvRemote.AllowDrop = true;
            this.lvRemote.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lvRemote.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.lvRemote.ContextMenu = this.ctmFiles;
            this.lvRemote.Location = new System.Drawing.Point(240, 78);
            this.lvRemote.Name = "lvRemote";
            this.lvRemote.Size = new System.Drawing.Size(365, 448);
            this.lvRemote.SmallImageList = this.ilDirectoryListings;
            this.lvRemote.TabIndex = 2;
            this.lvRemote.UseCompatibleStateImageBehavior = false;
            this.lvRemote.View = System.Windows.Forms.View.Details;
            this.lvRemote.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lvRemote_AfterLabelEdit);
            this.lvRemote.DoubleClick += new System.EventHandler(this.lvRemote_DoubleClick);
            this.lvRemote.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvRemote_DragDrop);
            this.lvRemote.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvRemote_DragEnter);
            this.lvRemote.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lvRemote_ItemDrag);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "名称";
            this.columnHeader1.Width = 140;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "大小";
            this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "时间";
            this.columnHeader3.Width = 80;
            // 
            // ctmFiles
            // 
            this.ctmFiles.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miCreateDir,
            this.miDeleteFile,
            this.miRenameFile,
            this.miRefresh,
            this.miChangeDirectory});
            this.ctmFiles.Popup += new System.EventHandler(this.ctmFiles_Popup);
            // 
            // miCreateDir
            // 
            this.miCreateDir.Index = 0;
            this.miCreateDir.Text = "创建目录";
            this.miCreateDir.Click += new System.EventHandler(this.miCreateDir_Click);
            // 
            // miDeleteFile
            // 
            this.miDeleteFile.Index = 1;
            this.miDeleteFile.Text = "删除";
            this.miDeleteFile.Click += new System.EventHandler(this.miDeleteFile_Click);
            // 
            // miRenameFile
            // 
            this.miRenameFile.Index = 2;
            this.miRenameFile.Text = "重命名";
            this.miRenameFile.Click += new System.EventHandler(this.miRenameFile_Click);
            // 
            // miRefresh
            // 
            this.miRefresh.Index = 3;
            this.miRefresh.Text = "刷新";
            this.miRefresh.Click += new System.EventHandler(this.miRefresh_Click);
            // 
            // miChangeDirectory
            // 
            this.miChangeDirectory.Index = 4;
            this.miChangeDirectory.Text = "修改目录";
            this.miChangeDirectory.Click += new System.EventHandler(this.miChangeDirectory_Click);
            // 
            // tmrQueueCheck
            // 
            this.tmrQueueCheck.Interval = 1000;
            this.tmrQueueCheck.Tick += new System.EventHandler(this.tmrQueueCheck_Tick);
            // 
            // tabQueueTrans
            // 
            this.tabQueueTrans.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.tabQueueTrans.Controls.Add(this.tabPage1);
            this.tabQueueTrans.Controls.Add(this.tabPage2);
            this.tabQueueTrans.Controls.Add(this.tabPage3);
            this.tabQueueTrans.Location = new System.Drawing.Point(0, 52);
            this.tabQueueTrans.Name = "tabQueueTrans";
            this.tabQueueTrans.SelectedIndex = 0;
            this.tabQueueTrans.Size = new System.Drawing.Size(240, 474);
            this.tabQueueTrans.TabIndex = 3;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.lvQueue);
            this.tabPage1.Location = new System.Drawing.Point(4, 21);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(232, 449);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "队列";
            // 
            // lvQueue
            // 
            this.lvQueue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lvQueue.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader8});
            this.lvQueue.LabelWrap = false;
            this.lvQueue.Location = new System.Drawing.Point(0, 0);
            this.lvQueue.Name = "lvQueue";
            this.lvQueue.Size = new System.Drawing.Size(230, 498);
            this.lvQueue.TabIndex = 1;
            this.lvQueue.UseCompatibleStateImageBehavior = false;
            this.lvQueue.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "名称";
            this.columnHeader4.Width = 120;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "路径";
            this.columnHeader8.Width = 65;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.nudThreads);
            this.tabPage2.Controls.Add(this.lblMaxThreads);
            this.tabPage2.Controls.Add(this.pnlTransferringItems);
            this.tabPage2.Location = new System.Drawing.Point(4, 21);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(232, 449);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "传输";
            // 
            // nudThreads
            // 
            this.nudThreads.Location = new System.Drawing.Point(115, 2);
            this.nudThreads.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudThreads.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudThreads.Name = "nudThreads";
            this.nudThreads.Size = new System.Drawing.Size(58, 21);
            this.nudThreads.TabIndex = 7;
            this.nudThreads.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nudThreads.ValueChanged += new System.EventHandler(this.nudThreads_ValueChanged);
            // 
            // lblMaxThreads
            // 
            this.lblMaxThreads.Location = new System.Drawing.Point(5, 6);
            this.lblMaxThreads.Name = "lblMaxThreads";
            this.lblMaxThreads.Size = new System.Drawing.Size(110, 18);
            this.lblMaxThreads.TabIndex = 8;
            this.lblMaxThreads.Text = "Max # of threads:";
            // 
            // pnlTransferringItems
            // 
            this.pnlTransferringItems.AutoScroll = true;
            this.pnlTransferringItems.Location = new System.Drawing.Point(0, 34);
            this.pnlTransferringItems.Name = "pnlTransferringItems";
            this.pnlTransferringItems.Size = new System.Drawing.Size(230, 414);
            this.pnlTransferringItems.TabIndex = 6;
            this.pnlTransferringItems.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlQueue_Paint);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.lvFailures);
            this.tabPage3.Location = new System.Drawing.Point(4, 21);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(232, 449);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "失败";
            // 
            // lvFailures
            // 
            this.lvFailures.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lvFailures.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader9,
            this.columnHeader10});
            this.lvFailures.LabelWrap = false;
            this.lvFailures.Location = new System.Drawing.Point(0, 0);
            this.lvFailures.Name = "lvFailures";
            this.lvFailures.Size = new System.Drawing.Size(230, 461);
            this.lvFailures.TabIndex = 2;
            this.lvFailures.UseCompatibleStateImageBehavior = false;
            this.lvFailures.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Name";
            this.columnHeader9.Width = 120;
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "Path";
            this.columnHeader10.Width = 65;
            // 
            // lvLocal
            // 
            this.lvLocal.AllowDrop = true;
            this.lvLocal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvLocal.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader6,
            this.columnHeader7});
            this.lvLocal.ContextMenu = this.ctmFiles;
            this.lvLocal.Location = new System.Drawing.Point(610, 78);
            this.lvLocal.Name = "lvLocal";
            this.lvLocal.Size = new System.Drawing.Size(364, 448);
            this.lvLocal.SmallImageList = this.ilDirectoryListings;
            this.lvLocal.TabIndex = 3;
            this.lvLocal.UseCompatibleStateImageBehavior = false;
            this.lvLocal.View = System.Windows.Forms.View.Details;
            this.lvLocal.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lvLocal_AfterLabelEdit);
            this.lvLocal.DoubleClick += new System.EventHandler(this.lvLocal_DoubleClick);
            this.lvLocal.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvLocal_DragDrop);
            this.lvLocal.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvLocal_DragEnter);
            this.lvLocal.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lvLocal_ItemDrag);
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "名称";
            this.columnHeader5.Width = 140;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "大小";
            this.columnHeader6.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "时间";
            this.columnHeader7.Width = 80;
            // 
            // lblRemote
            // 
            this.lblRemote.Location = new System.Drawing.Point(238, 60);
            this.lblRemote.Name = "lblRemote";
            this.lblRemote.Size = new System.Drawing.Size(120, 18);
            this.lblRemote.TabIndex = 4;
            this.lblRemote.Text = "远程文件列表";
            // 
            // lblLocal
            // 
            this.lblLocal.Location = new System.Drawing.Point(607, 60);
            this.lblLocal.Name = "lblLocal";
            this.lblLocal.Size = new System.Drawing.Size(120, 18);
            this.lblLocal.TabIndex = 5;
            this.lblLocal.Text = "本地文件列表";
            // 
            // tbCommands
            // 
            this.tbCommands.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.tbCommands.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButton1,
            this.toolBarButton3,
            this.toolBarButton4,
            this.toolBarButton2,
            this.toolBarButton6,
            this.toolBarButton5,
            this.toolBarButton7});
            this.tbCommands.ButtonSize = new System.Drawing.Size(32, 32);
            this.tbCommands.Divider = false;
            this.tbCommands.DropDownArrows = true;
            this.tbCommands.ImageList = this.ilToolbar;
            this.tbCommands.Location = new System.Drawing.Point(0, 0);
            this.tbCommands.Name = "tbCommands";
            this.tbCommands.ShowToolTips = true;
            this.tbCommands.Size = new System.Drawing.Size(979, 55);
            this.tbCommands.TabIndex = 6;
            this.tbCommands.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tbCommands_ButtonClick);
            // 
            // toolBarButton1
            // 
            this.toolBarButton1.ImageIndex = 0;
            this.toolBarButton1.Name = "toolBarButton1";
            this.toolBarButton1.Text = "连接服务器";
            this.toolBarButton1.ToolTipText = "Connect";
            // 
            // toolBarButton3
            // 
            this.toolBarButton3.ImageIndex = 2;
            this.toolBarButton3.Name = "toolBarButton3";
            this.toolBarButton3.ToolTipText = "Bookmarks";
            this.toolBarButton3.Visible = false;
            // 
            // toolBarButton4
            // 
            this.toolBarButton4.Name = "toolBarButton4";
            this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButton2
            // 
            this.toolBarButton2.Enabled = false;
            this.toolBarButton2.ImageIndex = 1;
            this.toolBarButton2.Name = "toolBarButton2";
            this.toolBarButton2.Text = "断开连接";
            this.toolBarButton2.ToolTipText = "Disconnect";
            // 
            // toolBarButton6
            // 
            this.toolBarButton6.Name = "toolBarButton6";
            this.toolBarButton6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButton5
            // 
            this.toolBarButton5.ImageIndex = 2;
            this.toolBarButton5.Name = "toolBarButton5";
            this.toolBarButton5.Text = "选择本地路径";
            // 
            // toolBarButton7
            // 
            this.toolBarButton7.Name = "toolBarButton7";
            this.toolBarButton7.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // ilToolbar
            // 
            this.ilToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilToolbar.ImageStream")));
            this.ilToolbar.TransparentColor = System.Drawing.Color.Transparent;
            this.ilToolbar.Images.SetKeyName(0, "");
            this.ilToolbar.Images.SetKeyName(1, "");
            this.ilToolbar.Images.SetKeyName(2, "");
            // 
            // mnuMain
            // 
            this.mnuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem2});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miConnect,
            this.miBookmarks,
            this.miDisconnect,
            this.menuItem4,
            this.miExit});
            this.menuItem1.Text = "文件";
            // 
            // miConnect
            // 
            this.miConnect.Index = 0;
            this.miConnect.Text = "连接";
            this.miConnect.Click += new System.EventHandler(this.miConnect_Click);
            // 
            // miBookmarks
            // 
            this.miBookmarks.Index = 1;
            this.miBookmarks.Text = "书签";
            // 
            // miDisconnect
            // 
            this.miDisconnect.Enabled = false;
            this.miDisconnect.Index = 2;
            this.miDisconnect.Text = "关闭";
            this.miDisconnect.Click += new System.EventHandler(this.miDisconnect_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 3;
            this.menuItem4.Text = "-";
            // 
            // miExit
            // 
            this.miExit.Index = 4;
            this.miExit.Text = "退出";
            this.miExit.Click += new System.EventHandler(this.miExit_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 1;
            this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miChangeRemoteDir,
            this.miChangeLocalDir});
            this.menuItem2.Text = "操作";
            // 
            // miChangeRemoteDir
            // 
            this.miChangeRemoteDir.Enabled = false;
            this.miChangeRemoteDir.Index = 0;
            this.miChangeRemoteDir.Text = "选择远程路径";
            this.miChangeRemoteDir.Click += new System.EventHandler(this.miChangeRemoteDir_Click);
            // 
            // miChangeLocalDir
            // 
            this.miChangeLocalDir.Index = 1;
            this.miChangeLocalDir.Text = "选择本地目录";
            this.miChangeLocalDir.Click += new System.EventHandler(this.miChangeLocalDir_Click);
            // 
            // dataSet1
            // 
            this.dataSet1.DataSetName = "NewDataSet";
            this.dataSet1.Locale = new System.Globalization.CultureInfo("en-US");
            this.dataSet1.Tables.AddRange(new System.Data.DataTable[] {
            this.dataTable1});
            // 
            // dataTable1
            // 
            this.dataTable1.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn1,
            this.dataColumn2,
            this.dataColumn3,
            this.dataColumn4,
            this.dataColumn5,
            this.dataColumn6});
            this.dataTable1.Constraints.AddRange(new System.Data.Constraint[] {
            new System.Data.UniqueConstraint("Constraint1", new string[] {
                        "ID"}, false),
            new System.Data.UniqueConstraint("Constraint2", new string[] {
                        "BookmarkName"}, false)});
            this.dataTable1.TableName = "Bookmarks";
            // 
            // dataColumn1
            // 
            this.dataColumn1.AutoIncrement = true;
            this.dataColumn1.ColumnName = "ID";
            this.dataColumn1.DataType = typeof(int);
            // 
            // dataColumn2
            // 
            this.dataColumn2.AllowDBNull = false;
            this.dataColumn2.ColumnName = "BookmarkName";
            // 
            // dataColumn3
            // 
            this.dataColumn3.AllowDBNull = false;
            this.dataColumn3.ColumnName = "Host";
            // 
            // dataColumn4
            // 
            this.dataColumn4.AllowDBNull = false;
            this.dataColumn4.Caption = "Username";
            this.dataColumn4.ColumnName = "Username";
            // 
            // dataColumn5
            // 
            this.dataColumn5.ColumnName = "Password";
            // 
            // dataColumn6
            // 
            this.dataColumn6.ColumnName = "RemoteDir";
            // 
            // tmrNoOp
            // 
            this.tmrNoOp.Interval = 5000;
            this.tmrNoOp.SynchronizingObject = this;
            this.tmrNoOp.Elapsed += new System.Timers.ElapsedEventHandler(this.tmrNoOp_Elapsed);
            // 
            // FTPNET
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(979, 526);
            this.Controls.Add(this.tbCommands);
            this.Controls.Add(this.lblLocal);
            this.Controls.Add(this.lblRemote);
            this.Controls.Add(this.tabQueueTrans);
            this.Controls.Add(this.lvRemote);
            this.Controls.Add(this.lvLocal);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mnuMain;
            this.Name = "FTPNET";
            this.Text = "FTP.NET";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Closed += new System.EventHandler(this.Form1_Closed);
            this.Resize += new System.EventHandler(this.FTPNET_Resize);
            this.tabQueueTrans.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudThreads)).EndInit();
            this.tabPage3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTable1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tmrNoOp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		#endregion
		#region Main
		/// <summary>
		/// Windows Forms needs a single-threaded apartment for the OLE drag-and-drop and the common
		/// dialogs that this form uses.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new FTPNET());
		}
		#endregion
		#region Methods		
		#region Connect
		/// <summary>
		/// Shows the connection dialog in a loop until a login succeeds or the user cancels. A
		/// non-numeric port or a failed connection reopens the dialog, which is still filled with
		/// the last entries. A new connection replaces any open one and starts in the login folder.
		/// </summary>
		private void Connect()
		{
			FTPConnProps prop = new FTPConnProps();
			prop.txtUsername.Text = user;
			prop.txtPassword.Text = password;
			prop.txtHost.Text = host;
			prop.txtPort.Text = port.ToString();

			bool retry = true;
			while(retry)
			{		
				if(prop.ShowDialog() == DialogResult.OK)
				{
					user = prop.txtUsername.Text;
					password = prop.txtPassword.Text;
					host = prop.txtHost.Text;
					// A port that is not a number goes back to the dialog, like a failed connection.
					if(!Int32.TryParse(prop.txtPort.Text, out port))
					{
						MessageBox.Show("The port must be a number", "Connection error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
						continue;
					}
					// A connection already open is closed, and its queue's transfers stopped,
					// before the new one replaces them.
					if(ftp != null)
						Disconnect();
					remotePath = "";			
				
					// ConnectToServer reports its own errors, so a false result only reopens the
					// dialog.
					if(ConnectToServer())
						retry = false;
					else
						retry = true;
				}
				else
					retry = false;
			}
			
			// Runs after the loop even when the dialog was cancelled, so the local pane goes back
			// to the drive root of the startup folder after every Connect.
			lvLocal.Tag = Path.GetPathRoot(Application.StartupPath);
			UpdateLocalList();
		}

		/// <summary>
		/// The steps run in this order: log in, enable the disconnect controls, read the system
		/// type, move to remotePath, record the real folder from Pwd, post the listing, then build
		/// the queue and its slots and start both timers. If the login fails, it returns false
		/// before anything is enabled or started.
		/// </summary>
		private bool ConnectToServer()
		{
			this.Cursor = Cursors.WaitCursor;
			// Lets the wait cursor paint before the blocking network calls begin.
			Application.DoEvents();

			// Cleared so that a failed login does not leave the previous server's system type for
			// the parser.
			sysType = "";
			
			if(!CreateFTPItem())
				return false;
			else
			{
				// Toolbar index 3 is the Disconnect button, because the buttons were added in the
				// order connect, bookmarks, separator, disconnect, separator, local folder,
				// separator.
				tbCommands.Buttons[3].Enabled = miChangeRemoteDir.Enabled = miDisconnect.Enabled = true;

				// This must be set before the listing is posted, because PopulateRemoteDirs
				// chooses its parser from it.
				sysType = ftp.System();

				if(remotePath != "")
				{
					try
					{
						// If the change of folder fails, the user is told but stays connected. The
						// Pwd below then records the login folder.
						ftp.Chdir(remotePath);
					}
					catch(Exception ex)
					{
						MessageBox.Show("Could not change to specified remote path", "Error!", 
							MessageBoxButtons.OK, MessageBoxIcon.Error);
						Console.WriteLine("Error changing to remote path: " + ex.Message);
					}
				}
				
				remotePath = ftp.Pwd();

				PopulateRemotesDelegate p = new PopulateRemotesDelegate(this.PopulateRemotes);
				// BeginInvoke queues the listing to run on the UI thread after this handler
				// returns, once the queue and timers are in place.
				this.BeginInvoke(p);
			
				queue = new FTPQueue(host, user, password, this);
				// The thread limit is copied here and again by nudThreads_ValueChanged on every
				// change, and the number of progress slots follows the same value.
				queue.maxThreads = (int)this.nudThreads.Value;
				this.SetupPanels((int)this.nudThreads.Value);

				tmrQueueCheck.Start();
				tmrNoOp.Start();
			
				this.Cursor = Cursors.Default;
				return true;
			}
		}
		#endregion
		#region Create FTP Item
		/// <summary>
		/// Opens and logs in a new control connection with the current host, port and credentials.
		/// On any exception it matches the message text for "resolve" or "refused" to choose a
		/// shorter message, resets the cursor, sets ftp to null so other code sees a disconnected
		/// state, and returns false.
		/// </summary>
		private bool CreateFTPItem()
		{
			try
			{
				ftp = new FTPItem(host, port);
				ftp.Login(user, password);
			}
			catch(Exception exc)
			{
				string msg = "";
				if(exc.Message.IndexOf("resolve")>-1)
					msg = "Could not resolve hostname";
				else if(exc.Message.IndexOf("refused")>-1)
					msg = "Connection refused by remote host";
				else
					msg = exc.Message;

				MessageBox.Show(msg, "Connection error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.Cursor = Cursors.Default;
				ftp = null;
				return false;
			}
			return true;
		}
		#endregion
		#region Disconnect
		/// <summary>
		/// Stops both timers first, so no NOOP or queue poll runs against the closing connection.
		/// It then quits, tells the queue to kill its transfers, and clears the remote pane and
		/// cache, the queue and failure lists, and every progress slot, while the local pane keeps
		/// its listing. It needs ftp and queue to be set: the callers either check ftp or go
		/// through controls that are enabled only after a connection.
		/// </summary>
		private void Disconnect()
		{
			tmrQueueCheck.Stop();
			
			tmrNoOp.Enabled = false;

			tmrQueueCheck.Enabled = false;
			
			ftp.Quit();
			ftp = null;		
			queue.KillAll();
			
			tbCommands.Buttons[3].Enabled = false;
			
			remoteDirs.Clear();
			lvRemote.Items.Clear();

			miChangeRemoteDir.Enabled = false;
			miDisconnect.Enabled = false;
			
			lvFailures.Items.Clear();
			lvQueue.Items.Clear();
			ClearAllProgessBars();
		}
		#endregion
		#region Populate Remotes
		/// <summary>
		/// Runs through BeginInvoke and lists remotePath. If the listing fails, the message has
		/// already been shown and the pane keeps its old rows.
		/// </summary>
		private void PopulateRemotes()
		{
			if(PopulateRemoteDirs(remotePath))	
				PopulateList(remotePath, lvRemote);

			lvRemote.Enabled = true;
		}
		#endregion
		#region Popuplate Remote Dirs
		/// <summary>
		/// Fetches the listing of path from the server and parses each line into an FTPItem, adding
		/// a ".." entry for any folder other than "/". It stores the result in remoteDirs only when
		/// path is not already there, so a caller that wants fresh data must remove the key first.
		/// On a listing error it shows a message and returns false without touching the cache.
		/// </summary>
		private bool PopulateRemoteDirs(string path)
		{
			bool isSymLink;
			string[] items;
			SortedList updatedList = new SortedList();
			
			try
			{
				items = ftp.Dir(path, true);
			}
			catch(Exception exc)
			{
				string remoteDir = "";
				string msg = "";
				// The message names only the last path segment, for example "docs" for
				// "/pub/docs". For "/" or a path with no slash, the whole path is used.
				if(path != "/" && path.LastIndexOf("/")>-1)
					remoteDir = path.Substring(path.LastIndexOf("/")+1);
				else
					remoteDir = path;

				if(exc.Message.IndexOf("denied")>-1)
					msg = "Error while trying to read directory '" + remoteDir + "'.\nAccess Denied.";
				else
					msg = "Error while trying to read directory '" + remoteDir + "'.";
				
				MessageBox.Show(this, msg, "Error!", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			if(path != "/")
			{
				FTPItem prevDir = new FTPItem(host, port);
				prevDir.name = "..";
        
			
				// The parent is everything before the last slash, so "/pub/docs" gives "/pub". A
				// slash at index 0 or 1 gives "/", so "/pub" also gives "/".
				if(path.LastIndexOf("/")>1)
					prevDir.remotePath = path.Substring(0, path.LastIndexOf("/"));
				else
					prevDir.remotePath = "/";
				
				prevDir.dir = true;
				updatedList.Add("..", prevDir);
			}

			string line;
			FTPItem item;
			string tempVal;
			int x;
			int i;
			string currentDir;

			for(int j=0; j<items.Length; j++)
			{
				line = items[j];
				item = new FTPItem(host, port);

				// DOS-style lines are used only when the system reply mentions Windows and the
				// line does not begin with a Unix type character 'd' or '-'. Their fields are
				// date, time, "<DIR>" or a byte count, and name, with runs of spaces between them.
				if(sysType.IndexOf("Windows") >=0 && line.Substring(0,1) != "d" && line.Substring(0,1) != "-")
				{
					//windowsy file listings
					x=0;
					item.date = (line.Substring(x, line.IndexOf(" ", x)-x)).Trim();
					
					x = line.IndexOf(" ", x);
					while(line.Substring(x,1)==" ")
						x++;

					item.time = (line.Substring(x, line.IndexOf(" ", x)-x)).Trim();
					
					x = line.IndexOf(" ", x);
					while(line.Substring(x,1)==" ")
						x++;

					// The third field is "<DIR>" for a folder and a byte count for a file, which
					// Int64.Parse reads.
					tempVal = (line.Substring(x, line.IndexOf(" ", x)-x)).Trim();
					
					if(tempVal == "<DIR>")
						item.dir = true;
					else
					{
						item.dir = false;
						item.size = Int64.Parse(tempVal);
					}

					x = line.IndexOf(" ", x);
					while(line.Substring(x,1)==" ")
						x++;

					// The name is the rest of the line, so names that contain spaces stay whole.
					item.name = (line.Substring(x)).Trim();
					item.remotePath = path + "/" + item.name;
				}
				else
				{
					//unixy file listings
					//read first char - "d", "-", or "l"
					//ditch everything after "->" for sym links 
					isSymLink = false;
				
					// Lines beginning with "total" or "ftpd", and character or block device lines,
					// are left unparsed.
					if(line.IndexOf("total")==0 || line.IndexOf("ftpd")==0 || line.Substring(0,1)=="c" || line.Substring(0,1)=="b")
					{
					}
					else
					{
						if(line.Substring(0, 1)=="d")
							item.dir = true;							

						if(line.Substring(0, 1)=="l")
							isSymLink = true; 

						// Skips the permission field and then three more fields: link count, owner
						// and group. For a line shaped like "drwxr-xr-x  2 owner group 4096 ...",
						// x ends on "4096", which is read as the size.
						x = 1;

						x = line.IndexOf(" ", x);
						while(line.Substring(x,1)==" ")
							x++;

						for(i=0; i<3; i++)
						{
							x = line.IndexOf(" ", x);
							while(line.Substring(x,1)==" ")
								x++;
						}

						tempVal = (line.Substring(x, line.IndexOf(" ", x)-x)).Trim();						
						item.size = Int64.Parse(tempVal);
						
						x = line.IndexOf(" ", x);
						while(line.Substring(x,1)==" ")
							x++;

						// The timestamp is read as a fixed 12 characters (month, day, and time or
						// year). Adding 13 then skips it and the single space that follows.
						item.date = (line.Substring(x,12)).Trim();
						x += 13;

						while(line.Substring(x,1)==" ")
							x++;

						// For a symbolic link, the name is the text before "->" and the remote
						// path is the link target. The link counts as a folder only if the server
						// lets the client change into the target. The client then returns to the
						// folder it was in, so the listing's working folder is unchanged.
						if(isSymLink)
						{
							item.name = (line.Substring(x, line.IndexOf("->") - x)).Trim();
							item.remotePath = (line.Substring(line.IndexOf("->", x)+2)).Trim();

							item.dir = true;

							try
							{
								currentDir = ftp.Pwd();
								ftp.Chdir(item.remotePath);
								ftp.Chdir(currentDir);
							}
							catch(Exception)
							{
								item.dir = false;
							}
						}
						else
						{
							item.name = (line.Substring(x)).Trim();

							// An empty path gives a bare name as the remote path, with no leading
							// slash.
							if(path != "")
								item.remotePath = path + "/" + item.name;
							else
								item.remotePath = item.name;
						}
					}
				}

				if(item.name!="")
					updatedList.Add(item.name, item);
			}
			if(!remoteDirs.ContainsKey(path))
				remoteDirs.Add(path, updatedList);
			return true;
		}
		#endregion
		#region Populate Local Dirs
		/// <summary>
		/// Builds the local counterpart of a remote listing from the file system: folders and files
		/// with their size, and creation time as the date. The ".." entry points at the parent
		/// folder. Like the remote version, it stores the result only when path is not cached yet.
		/// </summary>
		private void populateLocalDirs(string path)
		{
			SortedList updatedList = new SortedList();
			DirectoryInfo di = new DirectoryInfo(path);
			FileSystemInfo[] diInfo = di.GetFileSystemInfos();
			int numDirs = 0;

			// A drive root has no parent, so it gets no ".." entry.
			if(Path.GetDirectoryName(path) != null)
			{
				FTPItem prevDir = new FTPItem(host, port);
				prevDir.name = "..";
				prevDir.localPath = Path.GetDirectoryName(path);
				prevDir.dir = true;
				updatedList.Add("..", prevDir);
			}

			foreach(FileSystemInfo info in diInfo)
			{
				FTPItem item = new FTPItem(host, port);

				if((File.GetAttributes(info.FullName) & FileAttributes.Directory) == FileAttributes.Directory)
				{
					item.dir = true;
					numDirs++;
				}
				else
				{
					item.dir = false;
					FileInfo f = new FileInfo(info.FullName);
					item.size = f.Length;
				}

				item.name = info.Name;
				item.localPath = info.FullName;
				// The date and time go into date together, and time is left empty, so
				// PopulateList's "date time" join still shows both.
				item.date = info.CreationTime.ToShortDateString() + " " + info.CreationTime.ToShortTimeString();
				item.time = "";

				if(item.name != "")
					updatedList.Add(item.name, item);
			}
			if(!localDirs.ContainsKey(path))
				localDirs.Add(path, updatedList);
		}
		#endregion
		#region Populate List
		/// <summary>
		/// Redraws a pane from the cache, showing all folders first and then files, each group in
		/// the SortedList's name order. Image 3 marks "..", 0 marks folders and 2 marks files. The
		/// folder must already be cached. Setting lv.Tag to path is what makes this folder the
		/// pane's current folder for every other handler.
		/// </summary>
		private void PopulateList(string path, ListView lv)
		{			
			lv.Items.Clear();
			lv.BeginUpdate();
			ListViewItem item;
			SortedList curList;

			if(lv==lvRemote)
				curList = (SortedList)remoteDirs[path];
			else
				curList = (SortedList)localDirs[path];

			lv.Tag = path;

			item = null;
			for(int z=0; z<curList.Count; z++)
			{
				FTPItem tmp = (FTPItem)curList.GetByIndex(z);
				if(tmp.dir)
				{
					if(tmp.name == "..")
						item = new ListViewItem(tmp.name, 3);
					else
						item = new ListViewItem(tmp.name, 0);
					
					item.SubItems.Add("");
					item.SubItems.Add(tmp.date + " " + tmp.time);
					lv.Items.Add(item);
				}
			}

			for(int z=0; z<curList.Count; z++)
			{
				FTPItem tmp = (FTPItem)curList.GetByIndex(z);
				if(!tmp.dir)
				{
					item = new ListViewItem(tmp.name, 2);
					item.SubItems.Add(tmp.size.ToString());
					item.SubItems.Add(tmp.date + " " + tmp.time);
					lv.Items.Add(item);
				}
			}

			lv.EndUpdate();
		}
		#endregion
		#region lvRemote_DoubleClick
		/// <summary>
		/// Finds the clicked row in the cached listing by its first column text. A folder,
		/// including "..", is entered on the server, and the listing is posted; a folder listed
		/// before is shown from the cache. A file is queued for download into the folder the local
		/// pane shows.
		/// </summary>
		private void lvRemote_DoubleClick(object sender, System.EventArgs e)
		{
			ListViewItem item = lvRemote.FocusedItem;
			SortedList curList = (SortedList)remoteDirs[lvRemote.Tag.ToString()];
			FTPItem ftpItem = (FTPItem)curList[item.SubItems[0].Text];

			if(ftpItem.dir)
			{
				ftp.Chdir(ftpItem.remotePath);
				remotePath = ftp.Pwd();

				PopulateRemotesDelegate p = new PopulateRemotesDelegate(this.PopulateRemotes);
				this.BeginInvoke(p);
			}
			else
				AddItemToQueue(ftpItem, FTPDirection.Down);
		}
		#endregion
		#region Form_Closed/Quit
		/// <summary>
		/// Stops the timers before disconnecting, so neither one fires against a connection that is
		/// being torn down during close.
		/// </summary>
		private void Form1_Closed(object sender, System.EventArgs e)
		{
			tmrQueueCheck.Stop();
			tmrNoOp.Stop();
			if(ftp != null)
				Disconnect();
		}
		#endregion
		#region Queue Timer
		/// <summary>
		/// This timer is started only after ConnectToServer has created the queue, and Disconnect
		/// stops it, so queue is set whenever a tick arrives.
		/// </summary>
		private void tmrQueueCheck_Tick(object sender, System.EventArgs e)
		{
			queue.CheckQueue();
			Console.WriteLine("Checking the queue");
		}
		#endregion
		#region AddProgressBar
		/// <summary>
		/// Claims the first free progress slot, meaning the first one whose Tag is "". It shows the
		/// file name and bar and tags the slot with FullPath, which UpdateProgress and
		/// RemoveProgressBar later use to find it. If every slot is busy, nothing is shown. The
		/// off-thread call uses Invoke, so the caller waits until the slot is claimed.
		/// </summary>
		public void AddProgressBar(string FileName, string FullPath, int Index)
		{
			if(!InvokeRequired)
			{
				for(int i=0; i<this.pnlTransferringItems.Controls.Count;i++)
				{
					if(pnlTransferringItems.Controls[i].Tag.ToString() == "")
					{
						Panel p = (Panel)pnlTransferringItems.Controls[i];
						((Label)p.Controls[0]).Text = FileName;
						((ProgressBar)p.Controls[1]).Visible = true;
						p.Tag = FullPath;
						break;
					}
				}
				Application.DoEvents();
			}
			else
			{
				AddProgressBarDelegate d = new AddProgressBarDelegate(this.AddProgressBar);
				this.Invoke(d, new object[]{FileName, FullPath, Index});
			}
		}
		#endregion
		#region RemoveProgressBar
		/// <summary>
		/// Frees the slot tagged with FullPath by blanking its labels, resetting and hiding its
		/// bar, and setting Tag back to "", which makes AddProgressBar see the slot as free again.
		/// </summary>
		public void RemoveProgressBar(string FullPath)
		{
			if(!this.InvokeRequired)
			{
				Panel p = FindPanelByTag(FullPath);
				if(p != null)
				{
					((Label)p.Controls[0]).Text = "";
					((ProgressBar)p.Controls[1]).Value = 0;
					((ProgressBar)p.Controls[1]).Visible = false;
					((Label)p.Controls[2]).Text = "";
					((Label)p.Controls[3]).Text = "";
					p.Tag = "";
				}
			}
			else
			{
				RemoveProgressBarDelegate d = new RemoveProgressBarDelegate(this.RemoveProgressBar);
				this.Invoke(d, new object[]{FullPath});
			}
		}
		#endregion
		#region RemoveQueuedItem
		/// <summary>
		/// Removes the first queue row whose Tag equals FullPath. AddItemToQueue sets that Tag to
		/// the source path: the remote path for downloads and the local path for uploads.
		/// </summary>
		public void RemoveQueuedItem(string FullPath)
		{
			if(!InvokeRequired)
			{			
				foreach (ListViewItem item in lvQueue.Items)
				{
					if(item != null)
					{
						if (item.Tag.ToString() == FullPath)
						{
							lvQueue.Items.Remove(item);
							break;
						}
					}
				}
				Application.DoEvents();
			}
			else
			{
				RemoveQueuedItemDelegate d = new RemoveQueuedItemDelegate(this.RemoveQueuedItem);
				this.Invoke(d, new object[]{FullPath});
			}
		}
		#endregion
		#region FindPanelByTag
		/// <summary>
		/// Returns the first slot panel whose Tag text matches, or null. Callers skip their update
		/// on null.
		/// </summary>
		public Panel FindPanelByTag(string tagText)
		{
			foreach (Control c in pnlTransferringItems.Controls)
			{
				if(c.Tag != null)
				{
					if (c.Tag.ToString() == tagText) 
						return (Panel)c;
				}
			}
			return null;
		}
		#endregion
		#region ClearAllBars
		/// <summary>
		/// Frees every slot in the same way as RemoveProgressBar. Disconnect calls it on the UI
		/// thread after the queue's transfers are killed.
		/// </summary>
		public void ClearAllProgessBars()
		{
			foreach (Control c in pnlTransferringItems.Controls)
			{
				if(c.Tag != null)
				{
					((Label)c.Controls[0]).Text = "";
					((ProgressBar)c.Controls[1]).Value = 0;
					((ProgressBar)c.Controls[1]).Visible = false;
					((Label)c.Controls[2]).Text = "";
					((Label)c.Controls[3]).Text = "";
					c.Tag = "";
				}
			}
		}
		#endregion
		#region UpdateProgress
		/// <summary>
		/// Percent is bytes over size times 100. Rate is whole KB per whole elapsed second, and the
		/// time left is the remaining KB divided by that rate. For example, 512000 of 2048000 bytes
		/// after 4 s gives 25%, 512000/4/1024 = 125 kb/s, and 1500/125 = 12 s, shown as "00:00:12
		/// remaining.". The rate line changes only after the first full second and when the rate is
		/// at least 1 KB/s.
		/// </summary>
		public void UpdateProgress(string FullPath, long BytesTransferred, long FileSize, TimeSpan ElapsedTime)
		{
			if(!this.InvokeRequired)
			{
				Panel p = FindPanelByTag(FullPath);
				if(p != null)
				{
					ProgressBar pb = (ProgressBar)p.Controls[1];
					if(!pb.InvokeRequired)
					{
						System.Diagnostics.Debug.Assert(!pb.InvokeRequired);
						pb.Value = (int)((float)BytesTransferred / (float)FileSize * 100);
	
						Label l = ((Label)p.Controls[2]);
						l.Text = BytesTransferred.ToString() + " bytes received";

						l = ((Label)p.Controls[3]);
						if(ElapsedTime.TotalSeconds >= 1)
						{
						long kbpsec = BytesTransferred / (long)ElapsedTime.TotalSeconds / 1024;

						if(kbpsec > 0)
						{
							long seconds = ((FileSize - BytesTransferred) / 1024) / kbpsec;
							TimeSpan ts = TimeSpan.FromSeconds(seconds);
							l.Text = kbpsec.ToString() + " kb/s, " + 
								ts.Hours.ToString("D2") + ":" + 
								ts.Minutes.ToString("D2") + ":" + 
								ts.Seconds.ToString("D2") + " remaining.";
						}
						}
						l=null;
					}
					else
					{
						UpdateProgressDelegate d = new UpdateProgressDelegate(this.UpdateProgress);
						this.BeginInvoke(d, new object[]{FullPath, BytesTransferred, FileSize, ElapsedTime});
					}
				}
			}
			else
			{
				// Invoke makes the transferring thread wait until the slot is redrawn.
				UpdateProgressDelegate d = new UpdateProgressDelegate(this.UpdateProgress);
				this.Invoke(d, new object[]{FullPath, BytesTransferred, FileSize, ElapsedTime});
			}
		}
		#endregion
		#region AddFailure
		/// <summary>
		/// Adds a row with the item's name and the path that failed. AddItemToQueue and
		/// AddDirectoryToQueue also use it for targets that would land outside the chosen folder.
		/// </summary>
		public void AddFailure (string Name, string FullPath)
		{
			if(!this.InvokeRequired)
			{
				ListViewItem item = new ListViewItem();
				item.Text = Name;
				item.SubItems.Add(FullPath);
				lvFailures.Items.Add(item);
			}
			else
			{
				AddFailureDelegate d = new AddFailureDelegate(this.AddFailure);
				this.Invoke(d, new object[]{Name, FullPath});
			}
		}
		#endregion
		#region Form_Load
		/// <summary>
		/// Creates both caches before anything reads them and lists the drive root of the startup
		/// folder. It then restores the thread limit from the current user's registry, using 3 when
		/// no value is stored. CreateSubKey opens the key or creates it. Setting the value fires
		/// ValueChanged, which builds the slots and writes the value back. A stored number outside
		/// 1 to 10 is rejected by NumericUpDown with an exception.
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			localDirs = new Hashtable();
			remoteDirs = new Hashtable();
			populateLocalDirs(Path.GetPathRoot(Application.StartupPath));
			PopulateList(Path.GetPathRoot(Application.StartupPath), lvLocal);
			port = 21;
			string sKey = "Software/FTP.NET";
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(sKey);

			nudThreads.Value = (int)key.GetValue("MaxThreads", 3);
			key.Close();

		}
		#endregion
		#region lvLocal_DoubleClick
		/// <summary>
		/// A folder is cached if needed and then drawn; a folder that is already cached is shown
		/// from the cache. A file is queued for upload into the folder the remote pane shows.
		/// </summary>
		private void lvLocal_DoubleClick(object sender, System.EventArgs e)
		{
			ListViewItem item = lvLocal.FocusedItem;
			SortedList curList = (SortedList)localDirs[lvLocal.Tag.ToString()];
			FTPItem ftpItem = (FTPItem)curList[item.SubItems[0].Text];

			if(ftpItem.dir)
			{
				populateLocalDirs(ftpItem.localPath);				
				PopulateList(ftpItem.localPath, lvLocal);
			}
			else
				AddItemToQueue(ftpItem, FTPDirection.Up);
		}
		#endregion
		#region UpdateLocalList
		/// <summary>
		/// Drops the current folder's cache entry first, because populateLocalDirs does not replace
		/// an existing entry and would otherwise show stale data.
		/// </summary>
		public void UpdateLocalList()
		{
			if(!this.InvokeRequired)
			{
				localDirs.Remove(lvLocal.Tag);
				populateLocalDirs(lvLocal.Tag.ToString());
				PopulateList(lvLocal.Tag.ToString(), lvLocal);
			}
			else
			{
				UpdateLocalListDelegate d = new UpdateLocalListDelegate(this.UpdateLocalList);
				this.Invoke(d);
			}
		}
		#endregion
		#region UpdateRemoteList
		public void UpdateRemoteList()
		{
			if(!this.InvokeRequired)
			{
				// A listing that fails keeps the cached one, so the pane and its rows stay usable.
				object oldList = remoteDirs[lvRemote.Tag];
				remoteDirs.Remove(lvRemote.Tag);
				if(PopulateRemoteDirs(lvRemote.Tag.ToString()))
					PopulateList(lvRemote.Tag.ToString(), lvRemote);
				else
					remoteDirs[lvRemote.Tag] = oldList;
			}
			else
			{
				UpdateRemoteListDelegate d = new UpdateRemoteListDelegate(this.UpdateRemoteList);
				this.Invoke(d);
			}
		}
		#endregion
		#region AddItemToQueue
		/// <summary>
		/// Queues a single file. A download goes to the local pane's folder plus the name, and an
		/// upload goes to the remote pane's folder plus "/" and the name. The row shows the source
		/// path and is tagged with it, so RemoveQueuedItem can find it later. The FTPItem is the
		/// cached object itself, so direction and paths are set on the shared entry.
		/// </summary>
		private void AddItemToQueue(FTPItem item, FTPDirection direction)
		{
			item.direction = direction;

			ListViewItem listViewItem = new ListViewItem();
			listViewItem.Text = item.name;

			if(direction == FTPDirection.Down)
			{
				listViewItem.SubItems.Add(item.remotePath);
				// A download always lands in the folder the local pane is showing, the drive root
				// included.
				item.localPath = Path.Combine(lvLocal.Tag.ToString(), item.name);		
				// A name such as "..\x" or a rooted name would resolve outside the local folder.
				// It is listed as a failure and is not queued.
				if(!IsInsideFolder(lvLocal.Tag.ToString(), item.localPath))
				{
					AddFailure(item.name, item.remotePath);
					return;
				}
				listViewItem.Tag = item.remotePath;
			}
			else
			{
				listViewItem.SubItems.Add(item.localPath);
				item.remotePath = lvRemote.Tag + "/" + item.name;
				listViewItem.Tag = item.localPath;
			}
			
			lvQueue.Items.Add(listViewItem);				
			queue.queuedItems.Add(item);
		}

		/// <summary>
		/// Both paths are made absolute, and the base gets a trailing separator so that "C:\dl"
		/// does not match "C:\dl2\f". The path must then start with the base, ignoring case, and be
		/// longer than it, so the base itself is rejected. Any exception while resolving the paths
		/// counts as outside.
		/// </summary>
		private static bool IsInsideFolder(string baseDir, string path)
		{
			try
			{
				string root = Path.GetFullPath(baseDir);
				if(!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
					root += Path.DirectorySeparatorChar;
				string full = Path.GetFullPath(path);
				return full.StartsWith(root, StringComparison.OrdinalIgnoreCase) && full.Length > root.Length;
			}
			catch(Exception)
			{
				return false;
			}
		}
		#endregion
		#region AddDirectoryToQueue
		/// <summary>
		/// Queues a folder recursively. For a download, it creates the local folder under dirPath
		/// and walks the remote listing; for an upload, it creates the remote folder and walks the
		/// local listing. Files are queued, and subfolders other than ".." recurse with the new
		/// folder as their parent. An error while creating a folder is shown, but the walk goes on.
		/// </summary>
		private void AddDirectoryToQueue(FTPItem dirItem, FTPDirection direction, string dirPath)
		{
			SortedList curList = null;
			
			if(direction == FTPDirection.Down)
			{
				string parentPath = dirPath;
				dirPath = Path.Combine(dirPath, dirItem.name);
				if(!IsInsideFolder(parentPath, dirPath))
				{
					AddFailure(dirItem.name, dirItem.remotePath);
					return;
				}
				try
				{
					Directory.CreateDirectory(dirPath);
				}
				catch(Exception exc)
				{
					if(exc.Message.ToLower().IndexOf("already")>-1)
						MessageBox.Show(this, "A directory with that name already exists.", "Error!", 
							MessageBoxButtons.OK, MessageBoxIcon.Error);
					else if(exc.Message.ToLower().IndexOf("denied")>-1)
						MessageBox.Show(this, "Could not create directory. Access denied.", "Error!", 
							MessageBoxButtons.OK, MessageBoxIcon.Error);
					else 
						MessageBox.Show(this, "There was an error while creating the directory", "Error!", 
							MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				// A folder that was listed earlier is walked from its cached listing, because
				// PopulateRemoteDirs does not replace an existing entry. If the listing fails,
				// curList stays null and nothing inside the folder is queued.
				if(PopulateRemoteDirs(dirItem.remotePath))
					curList = (SortedList)remoteDirs[dirItem.remotePath];
			}
			else
			{
				dirPath = dirPath + "/" + dirItem.name;
				try
				{
					ftp.Mkdir(dirPath);
				}
				catch(Exception exc)
				{
					if(exc.Message.ToLower().IndexOf("already")>-1)
						MessageBox.Show(this, "A directory with that name already exists.", "Error!", 
							MessageBoxButtons.OK, MessageBoxIcon.Error);
					else if(exc.Message.ToLower().IndexOf("denied")>-1)
						MessageBox.Show(this, "Could not create directory. Access denied.", "Error!", 
							MessageBoxButtons.OK, MessageBoxIcon.Error);
					else 
						MessageBox.Show(this, "There was an error while creating the directory", "Error!", 
							MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				populateLocalDirs(dirItem.localPath);
				curList = (SortedList)localDirs[dirItem.localPath];
			}
			
			if(curList != null)
			{
				for(int z=0; z<curList.Count; z++)
				{
					FTPItem ftpItem = (FTPItem)curList.GetByIndex(z);
					
					if(ftpItem.dir)
					{
						if(ftpItem.name != "..")
						{						
							AddDirectoryToQueue(ftpItem, direction, dirPath);
						}
					}
					else
					{                    
						ftpItem.direction = direction;
	
						ListViewItem listViewItem = new ListViewItem();
						listViewItem.Text = ftpItem.name;
	
						if(direction == FTPDirection.Down)
						{
							// The target must resolve inside the folder just created. Otherwise
							// the file goes to the failure list and the loop moves on to the next
							// item.
							ftpItem.localPath = dirPath + Path.DirectorySeparatorChar + ftpItem.name;
							if(!IsInsideFolder(dirPath, ftpItem.localPath))
							{
								AddFailure(ftpItem.name, ftpItem.remotePath);
								continue;
							}
							listViewItem.Tag = ftpItem.remotePath;
						}
						else
						{
							ftpItem.remotePath = dirPath + "/" + ftpItem.name;
							listViewItem.Tag = ftpItem.localPath;
						}
				
						lvQueue.Items.Add(listViewItem);				
						queue.queuedItems.Add(ftpItem);
					}
				}
			}
		}
		#endregion
		#region lvLocal_ItemDrag
		/// <summary>
		/// Collects the cached FTPItem of each selected row, marks it Up to record that it came
		/// from the local pane, and starts a drag carrying the FTPItem array that both DragEnter
		/// handlers accept.
		/// </summary>
		private void lvLocal_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			ListViewItem item;
			SortedList curList;
			FTPItem ftpItem;
			FTPItem[] ftpItems = new FTPItem[lvLocal.SelectedItems.Count];
		
			for(int z=0; z < lvLocal.SelectedItems.Count; z++)
			{
				item = lvLocal.SelectedItems[z];
				curList = (SortedList)localDirs[lvLocal.Tag.ToString()];
				ftpItem = (FTPItem)curList[item.SubItems[0].Text];
				ftpItem.direction = FTPDirection.Up;		
				ftpItems[z] = ftpItem;
			}

			lvLocal.DoDragDrop(ftpItems, DragDropEffects.Move);		
		}
		#endregion
		#region lvRemote_ItemDrag
		/// <summary>
		/// This mirrors the local drag but marks items Down. The drop handlers check direction, so
		/// dropping items back onto the pane they came from does nothing.
		/// </summary>
		private void lvRemote_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			ListViewItem item;
			SortedList curList;
			FTPItem ftpItem;
			FTPItem[] ftpItems = new FTPItem[lvRemote.SelectedItems.Count];
		
			for(int z=0; z < lvRemote.SelectedItems.Count; z++)
			{
				item = lvRemote.SelectedItems[z];
				curList = (SortedList)remoteDirs[lvRemote.Tag.ToString()];
				ftpItem = (FTPItem)curList[item.SubItems[0].Text];
				ftpItem.direction = FTPDirection.Down;		
				ftpItems[z] = ftpItem;
			}

			lvRemote.DoDragDrop(ftpItems, DragDropEffects.Move);		
		}
		#endregion
		#region lvLocal_DragEnter
		/// <summary>
		/// Only an FTPItem array from the panes is accepted, so files dragged in from other
		/// programs show no drop effect.
		/// </summary>
		private void lvLocal_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if(e.Data.GetDataPresent(typeof(FTPItem[])))
				e.Effect = DragDropEffects.Move;
			else
				e.Effect = DragDropEffects.None;
		}
		#endregion
		#region lvRemote_DragEnter
		private void lvRemote_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if(e.Data.GetDataPresent(typeof(FTPItem[])))
				e.Effect = DragDropEffects.Move;
			else
				e.Effect = DragDropEffects.None;
		}
		#endregion
		#region lvLocal_DragDrop
		private void lvLocal_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			FTPItem ftpItem;
			FTPItem[] ftpItems = (FTPItem[])e.Data.GetData(typeof(FTPItem[]));			

			for(int z=0; z < ftpItems.Length; z++)
			{
				ftpItem = ftpItems[z];
				if(ftpItem.dir)
				{
					// Folders, like files, are taken only when they come from the remote pane.
					if(ftpItem.direction == FTPDirection.Down)
						AddDirectoryToQueue(ftpItem, FTPDirection.Down, lvLocal.Tag.ToString());
				}
				else
				{
					if(ftpItem != null)
						if(ftpItem.direction == FTPDirection.Down)
							AddItemToQueue(ftpItem, FTPDirection.Down);
				}
			}
		}
		#endregion
		#region lvRemote_DragDrop
		/// <summary>
		/// Uploads are queued only while connected. Items marked Down came from this pane and are
		/// skipped.
		/// </summary>
		private void lvRemote_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			FTPItem ftpItem;
			FTPItem[] ftpItems = (FTPItem[])e.Data.GetData(typeof(FTPItem[]));			
			if(ftp != null)
			{
				for(int z=0; z < ftpItems.Length; z++)
				{
					ftpItem = ftpItems[z];
					if(ftpItem != null)
					{
						if(ftpItem.direction == FTPDirection.Up)
						{		
							if(ftpItem.dir)
								AddDirectoryToQueue(ftpItem, FTPDirection.Up, lvRemote.Tag.ToString());				
							else
								AddItemToQueue(ftpItem, FTPDirection.Up);
						}
					}
				}
			}
		}
		#endregion
		#region tbCommands_ButtonClick
		private void tbCommands_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			switch(tbCommands.Buttons.IndexOf(e.Button))
			{
				case 0:		// connect
					Connect();					
					break;
				case 3:		// disconnect
					Disconnect();
					break;
				case 5:		// change local dir
					ChangeLocalDir();
					break;
				default:
					break;
			}						
		}
		#endregion		
		#region miCreateDir_Click
		/// <summary>
		/// Adds a placeholder row and starts editing its label. The context menu's SourceControl
		/// tells which pane was clicked, so one handler serves both.
		/// </summary>
		private void miCreateDir_Click(object sender, System.EventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			ContextMenu cm = item.GetContextMenu();
			ListView src = (ListView)cm.SourceControl;
			src.LabelEdit = true;
			ListViewItem i = src.Items.Add("New Directory", 0);
			// Marks the placeholder row so AfterLabelEdit creates a directory instead of renaming;
			// AfterLabelEdit reads the mark from the focused row.
			i.Tag = "FTPNET_CreateDir";
			i.Focused = true;
			i.BeginEdit();	
		}
		#endregion
		#region lvLocal_AfterLabelEdit
		/// <summary>
		/// Sets CancelEdit so the ListView never keeps the typed text; the pane is redrawn from
		/// disk through UpdateLocalList. A focused row tagged with the create mark makes a folder
		/// in the current folder. An untagged row is renamed with Directory.Move, and its cache
		/// entry is re-keyed.
		/// </summary>
		private void lvLocal_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			lvLocal.LabelEdit = false;
			ListViewItem item = lvLocal.Items[e.Item];
			e.CancelEdit = true;			

			// Escape gives no label: nothing is created or renamed, and a new folder's placeholder
			// row goes away.
			if(e.Label == null)
			{
				if(item.Tag != null)
					item.Remove();
				return;
			}

			if(lvLocal.FocusedItem.Tag != null)
			{
				if(lvLocal.FocusedItem.Tag.ToString() == "FTPNET_CreateDir")
				{
					try
					{
						Directory.CreateDirectory(lvLocal.Tag.ToString() + Path.DirectorySeparatorChar + e.Label);
					}
					catch(Exception exc)
					{
						if(exc.Message.ToLower().IndexOf("already")>-1)
							MessageBox.Show(this, "A directory with that name already exists.", "Error!", 
								MessageBoxButtons.OK, MessageBoxIcon.Error);
						else if(exc.Message.ToLower().IndexOf("denied")>-1)
							MessageBox.Show(this, "Could not create directory. Access denied.", "Error!", 
								MessageBoxButtons.OK, MessageBoxIcon.Error);
						else 
							MessageBox.Show(this, "There was an error while creating the directory", "Error!", 
								MessageBoxButtons.OK, MessageBoxIcon.Error);

						item.Remove();
						return;
					}	
					
					lvLocal.LabelEdit = false;
					item.Tag = null;

					SortedList curList = (SortedList)localDirs[lvLocal.Tag.ToString()];
					FTPItem ftpItem = new FTPItem(host, port);
					ftpItem.name = e.Label;
					ftpItem.localPath = lvLocal.Tag.ToString() + Path.DirectorySeparatorChar + e.Label;
					ftpItem.dir = true;
					// UpdateLocalList then reloads this folder's cache from disk, which replaces
					// the entry written here.
					curList[e.Label] = ftpItem;

					UpdateLocalList();
				}
			}
			else
			{
				SortedList curList = (SortedList)localDirs[lvLocal.Tag.ToString()];
				FTPItem ftpItem = (FTPItem)curList[item.SubItems[0].Text];

				try
				{
					Directory.Move(lvLocal.Tag.ToString() + Path.DirectorySeparatorChar + item.SubItems[0].Text, lvLocal.Tag.ToString() + Path.DirectorySeparatorChar + e.Label);
				}
				catch(Exception exc)
				{
					if(exc.Message.ToLower().IndexOf("already")>-1)
						MessageBox.Show(this, "A directory with that name already exists.", "Error!", 
							MessageBoxButtons.OK, MessageBoxIcon.Error);
					else if(exc.Message.ToLower().IndexOf("denied")>-1)
						MessageBox.Show(this, "Could not rename. Access denied.", "Error!", 
							MessageBoxButtons.OK, MessageBoxIcon.Error);
					else 
						MessageBox.Show(this, "There was an error while renaming the directory", "Error!", 
							MessageBoxButtons.OK, MessageBoxIcon.Error);

					return;
				}

				// The cache entry is re-keyed only once the move succeeded.
				ftpItem.name = e.Label;
				ftpItem.localPath = lvLocal.Tag.ToString() + Path.DirectorySeparatorChar + e.Label;				
				curList.Remove(item.SubItems[0].Text);
				curList.Add(e.Label, ftpItem);

				UpdateLocalList();
			}
		}
		#endregion
		#region lvRemote_AfterLabelEdit
		/// <summary>
		/// The remote version of the local handler: the create mark leads to a server mkdir and an
		/// untagged row to a server rename, both under the pane's folder. After either,
		/// UpdateRemoteList relists the folder from the server.
		/// </summary>
		private void lvRemote_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			ListViewItem item = lvRemote.Items[e.Item];
			e.CancelEdit = true;
			lvRemote.LabelEdit = false;

			// Escape gives no label: nothing is created or renamed, and a new folder's placeholder
			// row goes away.
			if(e.Label == null)
			{
				if(item.Tag != null)
					item.Remove();
				return;
			}

			if(lvRemote.FocusedItem.Tag != null)
			{
				if(lvRemote.FocusedItem.Tag.ToString() == "FTPNET_CreateDir")
				{
					try
					{
						ftp.Mkdir(lvRemote.Tag.ToString() + "/" + e.Label);
					}
					catch(Exception exc)
					{
						if(exc.Message.ToLower().IndexOf("already")>-1)
							MessageBox.Show(this, "A directory with that name already exists.", "Error!", 
								MessageBoxButtons.OK, MessageBoxIcon.Error);
						else if(exc.Message.ToLower().IndexOf("denied")>-1)
							MessageBox.Show(this, "Could not create directory. Access denied.", "Error!", 
								MessageBoxButtons.OK, MessageBoxIcon.Error);
						else 
							MessageBox.Show(this, "There was an error while creating the directory", "Error!", 
								MessageBoxButtons.OK, MessageBoxIcon.Error);

						item.Remove();
						return;
					}	
					
					item.Tag = null;

					SortedList curList = (SortedList)remoteDirs[lvRemote.Tag.ToString()];
					FTPItem ftpItem = new FTPItem(host, port);
					ftpItem.name = e.Label;
					ftpItem.remotePath = lvRemote.Tag.ToString() + "/" + e.Label;
					ftpItem.dir = true;
					curList.Add(e.Label, ftpItem);
				
					UpdateRemoteList();
				}
			}
			else
			{			
				try
				{
					ftp.Rename(lvRemote.Tag.ToString() + "/" + item.SubItems[0].Text, lvRemote.Tag.ToString() + "/" + e.Label);
				}
				catch(Exception exc)
				{
					if(exc.Message.ToLower().IndexOf("already")>-1)
						MessageBox.Show(this, "A directory with that name already exists.", "Error!", 
							MessageBoxButtons.OK, MessageBoxIcon.Error);
					else if(exc.Message.ToLower().IndexOf("denied")>-1)
						MessageBox.Show(this, "Could not rename. Access denied.", "Error!", 
							MessageBoxButtons.OK, MessageBoxIcon.Error);
					else 
						MessageBox.Show(this, "There was an error while renaming the directory", "Error!", 
							MessageBoxButtons.OK, MessageBoxIcon.Error);

					return;
				}

				SortedList curList = (SortedList)remoteDirs[lvRemote.Tag.ToString()];
				FTPItem ftpItem = (FTPItem)curList[item.SubItems[0].Text];
				ftpItem.name = e.Label;
				ftpItem.remotePath = lvRemote.Tag.ToString() + "/" + e.Label;
			
				curList.Remove(item.SubItems[0].Text);
				curList[e.Label] = ftpItem;
				
				UpdateRemoteList();
			}
		}
		#endregion
		#region SetupPanels
		/// <summary>
		/// Only adds slots, one for each index at or above the current count; lowering the limit
		/// leaves the extra slots in place. Each slot holds four controls in a fixed order that
		/// other methods cast by index: name label (y 0), bar (y 18), bytes label (y 35) and rate
		/// label (y 50). With 3 slots, their tops are 0, 70 and 140.
		/// </summary>
		public void SetupPanels(int numPanels)
		{
			int y = 0;			

			if(pnlTransferringItems.Controls.Count < numPanels) 
			{
				for(int i=0; i<numPanels; i++)
				{
					if(pnlTransferringItems.Controls.Count < i+1)
					{
						y = 0;
						Panel p = new Panel();
						p.Width = PROGRESS_PANEL_WIDTH;
						p.Height = PROGRESS_PANEL_HEIGHT - 2;
						p.Top = PROGRESS_PANEL_HEIGHT * i;
						p.Tag = "";

						Label l = new Label();
						l.Top = y;
						l.Width = PROGRESS_PANEL_WIDTH;
						l.Height = 16;
						l.Left = -2;
						p.Controls.Add(l);
						y += 18;

						ProgressBar pb = new ProgressBar();
						pb.Top = y;
						pb.Width = PROGRESS_PANEL_WIDTH;
						pb.Height = 16;
						pb.Visible = false;
						p.Controls.Add(pb);
						y += 17;

						l = new Label();
						l.Top = y;
						l.Width = PROGRESS_PANEL_WIDTH;
						l.Height = 14;
						l.Left = -2;	
						p.Controls.Add(l);
						y += 13;

						l = new Label();
						l.Top = 50;
						l.Width = PROGRESS_PANEL_WIDTH;
						l.Height = 14;
						l.Left = -2;	
						p.Controls.Add(l);
						
						pnlTransferringItems.Controls.Add(p);
					}
				}
			}
		}
		#endregion
		#region FTPNET_Resize
		/// <summary>
		/// Splits the space to the right of the queue tabs between the two panes. For example,
		/// Width 1000 and lvRemote.Left 240 give 380, so lvRemote becomes 372 wide and lvLocal
		/// starts at 616 with the same width.
		/// </summary>
		private void FTPNET_Resize(object sender, System.EventArgs e)
		{
			int width = (this.Width - lvRemote.Left) / 2;
			
			lvRemote.Width = width - 8;

			lvLocal.Left = lvRemote.Right + 4;
			lvLocal.Width = lvRemote.Width;

			lblLocal.Left = lvLocal.Left - 2;
		}
		#endregion	
		#region nudThreads_ValueChanged
		/// <summary>
		/// Passes the new limit to a live queue, adds slots if needed, saves the limit under the
		/// current user's registry key, and repaints so the separator lines match the new count.
		/// </summary>
		private void nudThreads_ValueChanged(object sender, System.EventArgs e)
		{
			if(queue != null)
				queue.maxThreads = (int)this.nudThreads.Value;

			this.SetupPanels((int)this.nudThreads.Value);
			string sKey = "Software/FTP.NET";
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(sKey);

			key.SetValue("MaxThreads", (int)this.nudThreads.Value);
			key.Close();

			this.pnlTransferringItems.Invalidate();
		}
		#endregion
		#region miDeleteFile_Click
		/// <summary>
		/// After one confirmation, it deletes each selected item in turn. Local folders are removed
		/// with their contents, and remote folders through Rmdir. An error is shown for that item,
		/// and the loop continues with the next. The pane is then reloaded once, so rows that were
		/// not deleted stay visible.
		/// </summary>
		private void miDeleteFile_Click(object sender, System.EventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			ContextMenu cm = item.GetContextMenu();
			ListView src = (ListView)cm.SourceControl;

			if(src.SelectedItems.Count > 0)
			{
				string msg;

				if(src.SelectedItems.Count > 1)
					msg = "Are you sure you want to delete these items?";
				else
					msg = "Are you sure you want to delete this item?";

				if(MessageBox.Show(this, msg, "Item Delete",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					for(int i=0; i<src.SelectedItems.Count; i++)
					{
						ListViewItem lvi;
						SortedList curList;
						if(src == lvLocal)
						{
							lvi = lvLocal.SelectedItems[i];
							curList = (SortedList)localDirs[lvLocal.Tag.ToString()];
						}
						else
						{
							lvi = lvRemote.SelectedItems[i];
							curList = (SortedList)remoteDirs[lvRemote.Tag.ToString()];
						}

						FTPItem ftpItem = (FTPItem)curList[lvi.SubItems[0].Text];
				
						try
						{
							if(ftpItem.dir)
							{
								if(src == lvLocal)
									Directory.Delete(ftpItem.localPath, true);
								else
									ftp.Rmdir(ftpItem.remotePath);							
							}
							else
							{
								if(src == lvLocal)
									File.Delete(ftpItem.localPath);
								else
									ftp.Delete(ftpItem.remotePath);
							}
						}
						catch(Exception exc)
						{
							if(exc.Message.ToLower().IndexOf("denied")>-1)
								MessageBox.Show(this, "Could not delete. Access denied.", "Error!", 
									MessageBoxButtons.OK, MessageBoxIcon.Error);
							else if(exc.Message.ToLower().IndexOf("empty")>-1)
								MessageBox.Show(this, "The directory is not empty. Could not delete.", "Error!", 
									MessageBoxButtons.OK, MessageBoxIcon.Error);
							else 
								MessageBox.Show(this, "There was an error while deleting the directory", "Error!", 
									MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				
					if(src == lvLocal)
						UpdateLocalList();
					else
						UpdateRemoteList();
				}
			}
		}
		#endregion
		#region ctmFiles_Popup
		/// <summary>
		/// With the remote pane disconnected, every item is disabled. Otherwise no selection allows
		/// create, refresh and change folder; one selection also allows delete and rename; and
		/// several selections allow only delete.
		/// </summary>
		private void ctmFiles_Popup(object sender, System.EventArgs e)
		{
			ContextMenu cm = (ContextMenu)sender;
			ListView src = (ListView)cm.SourceControl;

			if(src == lvRemote && ftp == null)
			{
				this.miDeleteFile.Enabled = false;
				this.miRenameFile.Enabled = false;			
				this.miCreateDir.Enabled = false;					
				this.miRefresh.Enabled = false;
				this.miChangeDirectory.Enabled = false;
			}
			else
			{
				switch(src.SelectedItems.Count)
				{
					case 0:
					{
						this.miDeleteFile.Enabled = false;
						this.miRenameFile.Enabled = false;
						this.miCreateDir.Enabled = true;					
						this.miRefresh.Enabled = true;
						this.miChangeDirectory.Enabled = true;
						break;
					}
					case 1:
					{
						this.miDeleteFile.Enabled = true;
						this.miRenameFile.Enabled = true;
						this.miCreateDir.Enabled = true;					
						this.miRefresh.Enabled = true;
						this.miChangeDirectory.Enabled = true;
						break;
					}
					default:
					{
						this.miDeleteFile.Enabled = true;
						this.miRenameFile.Enabled = false;
						this.miCreateDir.Enabled = false;					
						this.miRefresh.Enabled = false;
						this.miChangeDirectory.Enabled = false;
						break;
					}
				}			
			}
		}
		#endregion
		#region miConnect_Click
		private void miConnect_Click(object sender, System.EventArgs e)
		{
			Connect();
		}
		#endregion
		#region miDisconnect_Click
		private void miDisconnect_Click(object sender, System.EventArgs e)
		{
			Disconnect();
		}
		#endregion
		#region Panel Queue _Paint
		/// <summary>
		/// Draws a dark line and a light line in the 2-pixel gap under each slot except the last.
		/// With a limit of 3, they fall at y 68 and 69, and at y 138 and 139.
		/// </summary>
		private void pnlQueue_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			for(int i=1; i<(int)this.nudThreads.Value; i++)
			{
				e.Graphics.DrawLine(SystemPens.ControlDarkDark, 
					5, (i*PROGRESS_PANEL_HEIGHT)-2, 185, (i*PROGRESS_PANEL_HEIGHT)-2);
				e.Graphics.DrawLine(SystemPens.ControlLightLight, 
					5, (i*PROGRESS_PANEL_HEIGHT)-1, 185, (i*PROGRESS_PANEL_HEIGHT)-1);
			}
		}
		#endregion
		#region miRenameFile_Click
		/// <summary>
		/// Edits the focused row. Its Tag is null, so AfterLabelEdit treats the new text as a
		/// rename rather than a create.
		/// </summary>
		private void miRenameFile_Click(object sender, System.EventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			ContextMenu cm = item.GetContextMenu();
			ListView src = (ListView)cm.SourceControl;
			src.LabelEdit = true;
			ListViewItem i = src.FocusedItem;
			i.BeginEdit();
		}
		#endregion
		#region miRefresh_Click
		private void miRefresh_Click(object sender, System.EventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			ContextMenu cm = item.GetContextMenu();
			ListView src = (ListView)cm.SourceControl;

			if(src == lvRemote)
				UpdateRemoteList();
			else
				UpdateLocalList();
		}
		#endregion
		#region miChangeRemoteDir_Click
		private void miChangeRemoteDir_Click(object sender, System.EventArgs e)
		{
			ChangeRemoteDir();
		}
		#endregion
		#region miChangeLocalDir_Click
		private void miChangeLocalDir_Click(object sender, System.EventArgs e)
		{
			ChangeLocalDir();
		}
		#endregion
		#region ChangeLocalDir
		private void ChangeLocalDir()
		{
			FolderBrowserDialog curdir = new FolderBrowserDialog();
			
			if(curdir.ShowDialog(this) == DialogResult.OK)
			{
				lvLocal.Tag = curdir.SelectedPath;
				UpdateLocalList();
			}
		}
		#endregion
		#region ChangeRemoteDir
		/// <summary>
		/// Asks for a remote folder until the server accepts one or the user cancels. A path
		/// without a leading slash is joined to the pane's folder, and a trailing slash is dropped,
		/// so "docs/" typed in "/pub" becomes "/pub/docs". An empty path or "~" is sent to the
		/// server unchanged.
		/// </summary>
		private void ChangeRemoteDir()
		{
			bool retry = true;
			FTPDirProps prop = new FTPDirProps();
			string pathtxt = "";

			while(retry)
			{
				if(prop.ShowDialog(this) == DialogResult.OK)
				{				
					try
					{
						pathtxt = prop.txtPath.Text.Trim();
						if(pathtxt != "" && pathtxt != "~")
						{
							if(pathtxt.Substring(0, 1) != "/") 
								pathtxt = lvRemote.Tag.ToString() + "/" + pathtxt;
						
							if(pathtxt.Substring(pathtxt.Length-1) == "/")
								pathtxt = pathtxt.Substring(0, pathtxt.Length-1);
						}
						
						ftp.Chdir(pathtxt);
						// The pane lists the folder the server reports, e.g. "/" for "/" or "/pub/..".
						pathtxt = ftp.Pwd();
						retry = false;
					}
					catch(Exception)
					{
						pathtxt = "";
						if(MessageBox.Show(this, "Invalid directory. Please check your\ndirectory name and try again.", 
							"Invalid directory", MessageBoxButtons.OKCancel, MessageBoxIcon.Error)==DialogResult.Cancel)
							retry = false;
					}
				}
				else
					retry = false;
			}

			// pathtxt is left set only by a path the server accepted.
			if(pathtxt != "")
			{
				remotePath = pathtxt;
				
				PopulateRemotesDelegate p = new PopulateRemotesDelegate(this.PopulateRemotes);
				this.BeginInvoke(p);	
			}
		}
		#endregion
		#region miExit_Click
		private void miExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion
		#region miAbout_Click
		private void miAbout_Click(object sender, System.EventArgs e)
		{
		
		}
		#endregion
		#region NoOp Timer Event
		/// <summary>
		/// Runs on the UI thread through SynchronizingObject every 5 seconds while connected,
		/// keeping an idle control connection in use between commands.
		/// </summary>
		private void tmrNoOp_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			Console.WriteLine("NoOp timer event");
			if(ftp != null)
			{			
				ftp.NoOp();				
			}
		}
		#endregion
		#region miChangeDirectory_Click
		/// <summary>
		/// Dispatches by the pane the context menu was opened on: the remote pane gets the path
		/// dialog, and the local pane gets the folder browser.
		/// </summary>
		private void miChangeDirectory_Click(object sender, System.EventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			ContextMenu cm = item.GetContextMenu();
			ListView src = (ListView)cm.SourceControl;

			if(src == lvRemote)
				ChangeRemoteDir();
			else
				ChangeLocalDir();
		}		
		#endregion
		#endregion
	}
}
