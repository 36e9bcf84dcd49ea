/*
 * xUnit tests that drive the CourseWare wizard form page by page and check the course folder,
 * imsmanifest.xml and the zip it produces, plus direct tests of ImsmanifestXmlClass,
 * ZipCourse.ZipClass and CourseManagement. Open shows a WizardFrm and picks a layout by its image
 * button; Create then makes a course folder, and that must come before GoTo or Press move to pages
 * that work on the course. The helpers Item, Node and Lessons read or seed the manifest and tree,
 * so each test builds its own course and checks both the controls and the files on disk. Tests
 * that call Program.Elsewhere return without checking anything when it is true.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using CourseWare;
using CourseWare.Control;
using CourseWare.Control.Wizard;
using CourseWare.Struct;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Tests
{
	public class CourseWareTests
	{
		/// <summary>
		/// Indices into the wizard's Pages. Not every layout visits every page: the walks below
		/// show that layout 0 skips 1 and 3, layout 1 skips 3, and layout 2 skips 1.
		/// </summary>
		const int ADD_VIDEO = 1, ORGANIZE = 2, CAPTURE = 3, SET_VIDEO = 4, ZIP = 5, FINISH = 6;
		// The layouts' image buttons: no media, import, capture, both.
		static readonly string[] Layouts = { "toolBarButton1", "toolBarButton2", "toolBarButton4", "toolBarButton3" };

		/// <summary>Shows the wizard with a layout chosen by its image button.</summary>
		static WizardFrm Open(int layout)
		{
			// The form is shown before the layout button is clicked.
			WizardFrm form = new WizardFrm();
			form.Show();
			Ui.Call(Ui.Get<System.Windows.Forms.Control>(form, Layouts[layout]), "OnClick", EventArgs.Empty);
			return form;
		}

		/// <summary>Creates a course with 新建.. in the folder the folder dialog starts in.</summary>
		static string Create(WizardFrm form, string name, params Action<Form>[] answers)
		{
			// The course is made under the configured CourseWare folder, and the returned path is
			// built from that folder and the name whether or not the dialogs created it.
			string parent = ConfigUtils.Values["CourseWare"];
			Assert.True(Directory.Exists(parent));
			if (answers.Length == 0)
				answers = new Action<Form>[] { f => { Ui.Get<TextBox>(f, "courseNameTB").Text = name; Ui.Click(f, "确定"); }, f => Ui.Click(f, "OK") };
			using (new Ui.Dialogs(answers))
				Ui.Call(form, "addNewCourseBtn_Click", null, EventArgs.Empty);
			return Path.Combine(parent, name);
		}

		static Wizard Wizard(WizardFrm form)
		{
			return Ui.Get<Wizard>(form, "wizard1");
		}

		static int Page(WizardFrm form)
		{
			return Wizard(form).Pages.IndexOf(Wizard(form).SelectedPage);
		}

		static void Press(WizardFrm form, string button)
		{
			Ui.Get<Button>(Wizard(form), button).PerformClick();
		}

		static void GoTo(WizardFrm form, int page)
		{
			// Stops at the first page whose index is at least page. With a layout that skips the
			// target it lands past it: under layout 0, GoTo(form, CAPTURE) stops on 4.
			while (Page(form) < page)
				Wizard(form).Next();
		}

		static TreeNode Node(TreeView tree, string text)
		{
			// Breadth-first search under the first root only, returning the first node whose text
			// matches exactly, or null. Bound leaves can be found by their decorated text, as in
			// "two  [?video=a.wmv&start=40]".
			List<TreeNode> nodes = new List<TreeNode>();
			nodes.Add(tree.Nodes[0]);
			for (int i = 0; i < nodes.Count; i++)
			{
				if (nodes[i].Text == text)
					return nodes[i];
				foreach (TreeNode child in nodes[i].Nodes)
					nodes.Add(child);
			}
			return null;
		}

		static string Media(string name)
		{
			string file = Path.Combine(Temp.Folder(), name);
			// The file's content is its own name, which is enough for the import and copy checks.
			File.WriteAllText(file, name);
			return file;
		}

		static XmlElement Item(string course, string title)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(Path.Combine(course, "imsmanifest.xml"));
			// Returns the first item element whose title text matches, or null.
			foreach (XmlElement item in doc.GetElementsByTagName("item"))
				if (item["title"].InnerText == title)
					return item;
			return null;
		}

		/// <summary>Adds a folder with two leaf lessons, "one" and "two", to the course.</summary>
		static void Lessons(string course)
		{
			// Seeds the manifest directly, without the wizard: a "folder" item under ORG-1 holding
			// the leaves "one" and "two", each pointing at an .htm file whose text is its name.
			ImsmanifestXmlClass manifest = new ImsmanifestXmlClass(Path.Combine(course, "imsmanifest.xml"));
			string folder = manifest.AddFolder("ORG-1", "folder");
			foreach (string lesson in new[] { "one", "two" })
			{
				File.WriteAllText(Path.Combine(course, lesson + ".htm"), lesson);
				manifest.AddLeaf(folder, lesson, lesson + ".htm");
			}
		}

		[Fact]
		public void NewCourse_CopiesTheTemplatesAndTitlesTheManifest_CancelCreatesNothing()
		{
			if (Program.Elsewhere(GetType()))
				return;
			using (WizardFrm form = Open(0))
			{
				Assert.Equal(0, Page(form));
				Assert.False(Ui.Get<Button>(Wizard(form), "btnNext").Enabled);
				// The first attempt is cancelled on the name form; the second is cancelled on the
				// following form after a name is typed. Neither may leave anything in the
				// CourseWare folder or enable Next.
				Create(form, "x", f => Ui.Click(f, "取消"));
				Create(form, "x", f => { Ui.Get<TextBox>(f, "courseNameTB").Text = "x"; Ui.Click(f, "确定"); }, f => Ui.Click(f, "Cancel"));
				Assert.Empty(Directory.GetFileSystemEntries(ConfigUtils.Values["CourseWare"]));
				Assert.False(Ui.Get<Button>(Wizard(form), "btnNext").Enabled);

				string course = Create(form, "Math");
				Assert.True(Ui.Get<Button>(Wizard(form), "btnNext").Enabled);
				Assert.True(File.Exists(Path.Combine(course, "index.htm")));
				Assert.True(File.Exists(Path.Combine(course, "layout_source", "treeimg", "leaf.gif")));
				XmlDocument manifest = new XmlDocument();
				manifest.Load(Path.Combine(course, "imsmanifest.xml"));
				Assert.Equal("Math", manifest.GetElementsByTagName("organization")[0]["title"].InnerText);
			}
		}

		[Fact]
		public void Layouts_WalkTheirPagesForwardAndBack()
		{
			if (Program.Elsewhere(GetType()))
				return;
			// Expected page indices per layout, from the first page to FINISH.
			int[][] walks = { new[] { 0, 2, 4, 5, 6 }, new[] { 0, 1, 2, 4, 5, 6 }, new[] { 0, 2, 3, 4, 5, 6 }, new[] { 0, 1, 2, 3, 4, 5, 6 } };
			for (int layout = 0; layout < 4; layout++)
			{
				using (WizardFrm form = Open(layout))
				{
					Create(form, "walk" + layout);
					List<int> seen = new List<int> { Page(form) };
					while (Page(form) < FINISH)
					{
						Press(form, "btnNext");
						seen.Add(Page(form));
					}
					Assert.Equal(walks[layout], seen);
					while (Page(form) > 0)
					{
						Press(form, "btnBack");
						seen.Add(Page(form));
					}
					// seen holds the forward walk and then the backward one, which starts by
					// repeating FINISH. For layout 0, seen is [0,2,4,5,6,5,4,2,0] and GetRange(4,
					// 5) gives [6,5,4,2,0], the reversed walk.
					Array.Reverse(walks[layout]);
					Assert.Equal(walks[layout], seen.GetRange(walks[layout].Length - 1, walks[layout].Length));
				}
			}
		}

		[Fact]
		public void Help_OpensHelpChm_CancelAndFinishCloseTheWizard()
		{
			// A shell script stands in for the help viewer and writes its first argument to the
			// file "opened", so the test can see which file the Help button asked for.
			string opened = Path.Combine(Temp.Folder(), "opened");
			string viewer = opened + ".sh";
			File.WriteAllText(viewer, "#!/bin/sh\necho \"$1\" > " + opened + "\n");
			Process.Start("chmod", "+x " + viewer).WaitForExit();
			Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
			WizardFrm form = Open(0);
			Press(form, "btnHelp");
			// Waits until the script has run before reading what it wrote.
			Ui.PumpUntil(() => File.Exists(opened));
			Assert.Equal("help.chm", File.ReadAllText(opened).Trim());
			Assert.True(File.Exists("help.chm"));
			Press(form, "btnCancel");
			Assert.True(form.IsDisposed);

			form = Open(0);
			// Jumps straight to the last page without walking there, so Finish can be pressed.
			Wizard(form).SelectedPage = Wizard(form).Pages[FINISH];
			Press(form, "btnFinish");
			Assert.True(form.IsDisposed);
		}

		[Fact]
		public void Organize_AddImportRetitleAndDrag_AreSavedAndReloaded()
		{
			if (Program.Elsewhere(GetType()))
				return;
			using (WizardFrm form = Open(0))
			{
				string course = Create(form, "Org");
				GoTo(form, ORGANIZE);
				CoureseView view = Ui.Get<CoureseView>(form, "coureseViewOrganize");
				TreeView tree = Ui.Get<TreeView>(view, "treeView1");
				string manifest = Path.Combine(course, "imsmanifest.xml");

				// With no node selected, the context menu must disable adding a folder.
				tree.SelectedNode = null;
				Ui.Call(view, "contextMenu1_Popup", null, EventArgs.Empty);
				Assert.False(Ui.Get<MenuItem>(view, "miAddFolder").Enabled);
				for (int i = 0; i < 2; i++)
				{
					// Both folders are added under the root, so the root ends with two children,
					// each titled 新建目录 until one is renamed.
					tree.SelectedNode = tree.Nodes[0];
					Ui.Call(view, "miAddFolder_Click", null, EventArgs.Empty);
				}
				tree.SelectedNode = tree.Nodes[0].Nodes[0];
				// A cancelled import must leave the manifest text exactly as it was.
				string before = File.ReadAllText(manifest);
				using (new Ui.Dialogs(f => Ui.Click(f, "Cancel")))
					Ui.Call(view, "miImport_Click", null, EventArgs.Empty);
				Assert.Equal(before, File.ReadAllText(manifest));
				foreach (int folder in new[] { 0, 1 })
				{
					tree.SelectedNode = tree.Nodes[0].Nodes[folder];
					using (new Ui.Dialogs(Ui.Pick(Media("page" + folder + ".htm"))))
						Ui.Call(view, "miImport_Click", null, EventArgs.Empty);
				}
				Ui.Call(view, "treeView1_AfterLabelEdit", tree, new NodeLabelEditEventArgs(tree.Nodes[0].Nodes[0], "Chapter 1"));
				TreeNode target = tree.Nodes[0].Nodes[1];
				// DragEventArgs takes screen coordinates, so a point 2 pixels inside the target
				// folder's bounds is converted from tree coordinates before the drop.
				Point drop = tree.PointToScreen(new Point(target.Bounds.X + 2, target.Bounds.Y + 2));
				Ui.Call(view, "treeView1_DragDrop", tree, new DragEventArgs(new DataObject(Node(tree, "page0")), 0, drop.X, drop.Y, DragDropEffects.Move, DragDropEffects.Move));

				XmlElement chapter = Item(course, "Chapter 1");
				XmlElement other = Item(course, "新建目录");
				Assert.Empty(chapter.GetElementsByTagName("item"));
				// ChildNodes[0] of an item is its title element, so [1] and [2] are its first two
				// child items: page1, imported there, followed by page0, dropped in after it.
				Assert.Equal(new[] { "page1", "page0" }, new[] { other.ChildNodes[1]["title"].InnerText, other.ChildNodes[2]["title"].InnerText });
				Assert.True(File.Exists(Path.Combine(course, "page0.htm")));
				Assert.Contains("href=\"page0.htm\"", File.ReadAllText(manifest));

				// Two Backs go from page 2 to 0, since layout 0 skips page 1. After clearing the
				// tree, walking forward again must rebuild it from the saved manifest, proving the
				// retitle and the move were written.
				Press(form, "btnBack");
				Press(form, "btnBack");
				tree.Nodes.Clear();
				GoTo(form, ORGANIZE);
				Assert.Equal("page0", tree.Nodes[0].Nodes[1].Nodes[1].Text);
				Assert.Equal("Chapter 1", tree.Nodes[0].Nodes[0].Text);
			}
		}

		[Fact]
		public void Manifest_NestsMovesRetitlesAndBindsOnlyLeaves()
		{
			string file = Path.Combine(Temp.Folder(), "imsmanifest.xml");
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ManifestFiles", "imsmanifest.xml"), file);
			ImsmanifestXmlClass manifest = new ImsmanifestXmlClass(file);
			string outer = manifest.AddFolder("ORG-1", "outer");
			string inner = manifest.AddFolder(outer, "inner");
			string leaf = manifest.AddLeaf(inner, "leaf", "l.htm");
			// Moving outer into inner must fail because inner lies inside outer; moving inner up
			// to the root then succeeds.
			Assert.False(manifest.MoveItem(outer, inner));
			Assert.True(manifest.MoveItem(inner, "ORG-1"));
			manifest.SetTitle("ORG-1", "Course");
			manifest.SetTitle(leaf, "Lesson");
			// Parameters are accepted only for a leaf, so the folder's call returns false.
			Assert.False(manifest.SetParameters(outer, "?video=a.wmv&start=1"));
			Assert.True(manifest.SetParameters(leaf, "?video=a.wmv&start=1"));

			TreeNode root = manifest.LoadXmlTreeStructure(false);
			Assert.Equal("Course", root.Text);
			// After the move the root holds the now empty outer at Nodes[0] and inner, with its
			// leaf, at Nodes[1]. Each node's Tag carries the item identifier.
			Assert.Equal(0, root.Nodes[0].Nodes.Count);
			Assert.Equal("Lesson", root.Nodes[1].Nodes[0].Text);
			Assert.Equal(leaf, root.Nodes[1].Nodes[0].Tag);
			// Passing true appends the parameters to the title after two spaces and in brackets.
			// LaunchHref joins the leaf's href and its parameters and gives null for a folder.
			Assert.Equal("Lesson  [?video=a.wmv&start=1]", manifest.LoadXmlTreeStructure(true).Nodes[1].Nodes[0].Text);
			Assert.Equal("l.htm?video=a.wmv&start=1", manifest.LaunchHref(leaf));
			Assert.Null(manifest.LaunchHref(outer));
			Assert.Null(new ImsmanifestXmlClass(file + ".missing").LoadXmlTreeStructure(false));
		}

		[Fact]
		public void ImportMedia_CopiesAndListsEachFileOnce_AndPreviewsIt()
		{
			if (Program.Elsewhere(GetType()))
				return;
			using (WizardFrm form = Open(1))
			{
				string course = Create(form, "Media");
				GoTo(form, ADD_VIDEO);
				string wmv = Media("lesson.wmv");
				// lesson.wmv is picked twice; the list must hold it once, in the order the files
				// were first added.
				foreach (string file in new[] { wmv, Media("talk.mp3"), wmv })
					using (new Ui.Dialogs(Ui.Pick(file)))
						Ui.Call(form, "addVideoBtn_Click", null, EventArgs.Empty);
				ComboBox list = Ui.Get<ComboBox>(form, "addVieoListCB");
				object[] listed = new object[list.Items.Count];
				list.Items.CopyTo(listed, 0);
				Assert.Equal(new object[] { "lesson.wmv", "talk.mp3" }, listed);
				Assert.True(File.Exists(Path.Combine(course, "talk.mp3")));

				VideoPlay preview = Ui.Get<VideoPlay>(form, "videoPlayAdd");
				list.SelectedIndex = 0;
				Assert.True(preview.Playing);
				// After about 1.1 seconds of playing, the preview's position must have reached at
				// least one second. Moving to the next page must stop it.
				Ui.Pump(1100);
				Assert.True(preview.Position >= 1);
				Press(form, "btnNext");
				Assert.False(preview.Playing);
			}
		}

		static void Choose(WizardFrm form, string list, string text)
		{
			ComboBox combo = Ui.Get<ComboBox>(form, list);
			// A text that is not in the list gives index -1 and leaves Text empty, so the
			// assertion fails rather than passing on a wrong item.
			combo.SelectedIndex = combo.Items.IndexOf(text);
			Assert.Equal(text, Ui.Get<ComboBox>(form, list).Text);
		}

		[Fact]
		public void CaptureSettings_ShowTheStandInDeviceAndKeepEachChoice()
		{
			using (WizardFrm form = Open(2))
			{
				GoTo(form, CAPTURE);
				MainPlatForm platform = Ui.Get<MainPlatForm>(form, "mainPlatForm1");
				Assert.Equal("Stand-in Video Device", Ui.Get<ComboBox>(form, "mnuVideoDevices").Text);
				// 320 x 240 is the Capture's starting FrameSize. The channel and input type lists
				// stay disabled because the device has no tuner.
				Assert.Equal("320 x 240", Ui.Get<ComboBox>(form, "mnuFrameSizes").Text);
				Assert.False(Ui.Get<ComboBox>(form, "mnuChannel").Enabled);
				Assert.False(Ui.Get<ComboBox>(form, "mnuInputType").Enabled);
				Choose(form, "mnuFrameSizes", "640 x 480");
				Choose(form, "mnuFrameRates", "15 fps");
				Choose(form, "mnuAudioChannels", "Stereo");
				Choose(form, "mnuAudioSamplingRate", "8 kHz");
				Choose(form, "mnuAudioSampleSizes", "8 bit");
				Assert.Equal(new Size(640, 480), platform.CaptureRef.FrameSize);
				Assert.Equal(8000, platform.CaptureRef.AudioSamplingRate);

				// Choosing None for video leaves the audio device in place and disables the lists
				// that need a video device.
				Choose(form, "mnuVideoDevices", "None");
				Assert.Null(platform.CaptureRef.VideoDevice);
				Assert.NotNull(platform.CaptureRef.AudioDevice);
				Assert.False(Ui.Get<ComboBox>(form, "mnuVideoCompressors").Enabled);
				Assert.False(Ui.Get<ComboBox>(form, "mnuVideoSources").Enabled);
			}
		}

		[Fact]
		public void CaptureHandlers_MapEachListsWording()
		{
			using (WizardFrm form = Open(2))
			{
				GoTo(form, CAPTURE);
				MainPlatForm platform = Ui.Get<MainPlatForm>(form, "mainPlatForm1");
				Choose(form, "mnuFrameRates", "29.997 fps (NTSC)");
				Choose(form, "mnuAudioSamplingRate", "11.025 kHz");
				Choose(form, "mnuAudioSources", "Microphone");
				Choose(form, "mnuVideoCompressors", "Stand-in Video Codec");
				// Each list's wording maps to a value: "29.997 fps (NTSC)" becomes 29.997, "11.025
				// kHz" becomes 11025, and "(None)" becomes a null compressor.
				Assert.Equal(29.997, platform.CaptureRef.FrameRate);
				Assert.Equal(11025, platform.CaptureRef.AudioSamplingRate);
				Assert.Equal("Microphone", platform.CaptureRef.AudioSource.Name);
				Assert.Equal("Stand-in Video Codec", platform.CaptureRef.VideoCompressor.Name);
				Choose(form, "mnuVideoCompressors", "(None)");
				Assert.Null(platform.CaptureRef.VideoCompressor);

				Choose(form, "mnuVideoDevices", "None");
				Choose(form, "mnuAudioDevices", "None");
				// With neither device chosen there is no Capture at all. Choosing an audio device
				// again builds one that has audio only.
				Assert.Null(platform.CaptureRef);
				Choose(form, "mnuAudioDevices", "Stand-in Audio Device");
				Assert.Null(platform.CaptureRef.VideoDevice);
				Assert.Equal("Stand-in Audio Device", platform.CaptureRef.AudioDevice.Name);
			}
		}

		[Fact]
		public void Binding_SetVideoBindsTheSelectedLeafAtThePlayersPosition()
		{
			if (Program.Elsewhere(GetType()))
				return;
			using (WizardFrm form = Open(1))
			{
				string course = Create(form, "Bind");
				Lessons(course);
				GoTo(form, ADD_VIDEO);
				using (new Ui.Dialogs(Ui.Pick(Media("a.wmv"))))
					Ui.Call(form, "addVideoBtn_Click", null, EventArgs.Empty);
				GoTo(form, SET_VIDEO);
				MainPlatForm platform = Ui.Get<MainPlatForm>(form, "mainPlatForm1");
				TreeView tree = Ui.Get<TreeView>(platform, "treeView1");
				Button setVideo = Ui.Get<Button>(platform, "setVideoBtn");
				Ui.Get<ComboBox>(platform, "mediaCB").SelectedIndex = 0;
				Assert.Equal("a.wmv", platform.CurrentFile);
				WMPLib.IWMPControls player = Ui.Get<AxWMPLib.AxWindowsMediaPlayer>(Ui.Get<VideoPlay>(platform, "videoPlay1"), "player").Ctlcontrols;

				// Clicking with nothing selected, and then with the folder selected, must bind
				// nothing. The folder's parameters attribute is therefore absent, which
				// GetAttribute reports as "".
				tree.SelectedNode = null;
				setVideo.PerformClick();
				tree.SelectedNode = Node(tree, "folder");
				setVideo.PerformClick();
				foreach (string lesson in new[] { "one", "two" })
				{
					// The player's position in seconds becomes the start value: 12 for "one" and
					// 40 for "two".
					player.currentPosition = lesson == "one" ? 12 : 40;
					tree.SelectedNode = Node(tree, lesson);
					setVideo.PerformClick();
				}
				Assert.Equal("", Item(course, "folder").GetAttribute("parameters"));
				Assert.Equal("?video=a.wmv&start=12", Item(course, "one").GetAttribute("parameters"));
				Assert.Equal("?video=a.wmv&start=40", Item(course, "two").GetAttribute("parameters"));
				Assert.NotNull(Node(tree, "two  [?video=a.wmv&start=40]"));
			}
		}

		[Fact]
		public void Binding_WhileRecordingAClickBindsALeafToTheRecording()
		{
			if (Program.Elsewhere(GetType()))
				return;
			using (WizardFrm form = Open(2))
			{
				string course = Create(form, "Record");
				Lessons(course);
				GoTo(form, SET_VIDEO);
				MainPlatForm platform = Ui.Get<MainPlatForm>(form, "mainPlatForm1");
				TreeView tree = Ui.Get<TreeView>(platform, "treeView1");
				Ui.Get<Button>(platform, "startRecordBtn").PerformClick();
				// About 1.1 seconds pass before the clicks, so the start recorded for "two" is at
				// least 1. The click on the folder must bind nothing.
				Ui.Pump(1100);
				foreach (string node in new[] { "folder", "two" })
					Ui.Call(platform, "treeView1_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(Node(tree, node), MouseButtons.Left, 1, 0, 0));
				Ui.Get<Button>(platform, "stopRecordBtn").PerformClick();
				// Exactly one recording must appear in the course folder, and the leaf is bound to
				// that file by name.
				string[] recordings = Directory.GetFiles(course, "record*.avi");
				Assert.Single(recordings);
				Assert.Equal("", Item(course, "folder").GetAttribute("parameters"));
				string binding = Item(course, "two").GetAttribute("parameters");
				Assert.StartsWith("?video=" + Path.GetFileName(recordings[0]) + "&start=", binding);
				// The start value is read from after the last '='.
				Assert.True(int.Parse(binding.Substring(binding.LastIndexOf('=') + 1)) >= 1);

				// Cancelling the wizard must release the capture device.
				Press(form, "btnCancel");
				Assert.Null(platform.CaptureRef);
			}
		}

		[Fact]
		public void Package_ZipsTheCourseWithItsNavigationPage_CancelWritesNothing()
		{
			if (Program.Elsewhere(GetType()))
				return;
			using (WizardFrm form = Open(0))
			{
				string course = Create(form, "Zip");
				Lessons(course);
				new ImsmanifestXmlClass(Path.Combine(course, "imsmanifest.xml")).SetParameters(Item(course, "one").GetAttribute("identifier"), "?video=a.wmv&start=3");
				GoTo(form, ZIP);
				string zip = Path.Combine(Temp.Folder(), "course.zip");
				using (new Ui.Dialogs(f => Ui.Click(f, "Cancel")))
					Ui.Call(form, "zipCourseBtn_Click", null, EventArgs.Empty);
				// A cancelled save dialog must leave the temporary folder empty.
				Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(zip)));

				using (new Ui.Dialogs(Ui.Pick(zip, "Save"), f => Ui.Click(f, "OK")))
					Ui.Call(form, "zipCourseBtn_Click", null, EventArgs.Empty);
				List<string> entries = new List<string>();
				// Retries until the zip opens and its entries can be listed.
				Ui.PumpUntil(() =>
				{
					try
					{
						using (ZipFile read = new ZipFile(zip))
							foreach (ZipEntry entry in read)
								entries.Add(entry.Name);
						return true;
					}
					catch (Exception)
					{
						return false;
					}
				});
				foreach (string name in new[] { "imsmanifest.xml", "index.htm", "layout_source/treeimg/leaf.gif", "one.htm", "tree.htm" })
					Assert.Contains(name, entries);
				string tree = File.ReadAllText(Path.Combine(course, "tree.htm"));
				// tree.htm links each leaf with its parameters, HTML-escaped so that & becomes
				// &amp;, into the "content" frame, and marks folders with folder.gif.
				Assert.Contains("<a href=\"one.htm?video=a.wmv&amp;start=3\" target=\"content\">one</a>", tree);
				Assert.Contains("<img src=\"layout_source/treeimg/folder.gif\"> folder<ul>", tree);

				// A target that can't be written is reported, and the program goes on.
				string folder = Path.Combine(Temp.Folder(), "folder.zip");
				Directory.CreateDirectory(folder);
				// Three forms are answered: the save dialog with the directory as its target, then
				// two OK presses. The test waits until d.Seen holds three entries and then looks
				// among them for the error text.
				Ui.Dialogs d = new Ui.Dialogs(Ui.Pick(folder, "Save"), f => Ui.Click(f, "OK"), f => Ui.Click(f, "OK"));
				using (d)
				{
					Ui.Call(form, "zipCourseBtn_Click", null, EventArgs.Empty);
					Ui.PumpUntil(() => d.Seen.Count == 3);
				}
				Assert.Contains(d.Seen, t => t.StartsWith("打包时遇到以下错误:"));
			}
		}

		[Fact]
		public void ZipClass_FlagsLeaveOutSubfoldersAndPutTheFolderOnTop()
		{
			string folder = Path.Combine(Temp.Folder(), "course");
			Directory.CreateDirectory(Path.Combine(folder, "sub"));
			File.WriteAllText(Path.Combine(folder, "top.htm"), "t");
			File.WriteAllText(Path.Combine(folder, "sub", "s.htm"), "s");
			string zip = Path.Combine(folder, "in.zip");
			// With these arguments the zip holds only top.htm under a "course/" prefix: sub/s.htm
			// is left out. The zip itself, although written inside the folder, is not among the
			// entries.
			new ZipCourse.ZipClass(folder, zip).Zip(false, true);
			using (ZipFile read = new ZipFile(zip))
			{
				Assert.Equal(1, read.Count);
				Assert.Equal("course/top.htm", read[0].Name);
			}
		}

		[Fact]
		public void OpenCourse_RewritesTheManifestsOpeningTag()
		{
			string file = Path.Combine(Temp.Folder(), "imsmanifest.xml");
			File.WriteAllText(file, "<manifest identifier=\"old\" version=\"1.1\">\n<organizations />\n</manifest>");
			new CourseManagement(Path.GetDirectoryName(file)).OpenCourse(file);
			string text = File.ReadAllText(file);
			// A byte order mark may precede the rewritten text, so it is trimmed before comparing
			// the opening tag. The rest of the file must come through unchanged.
			Assert.StartsWith("<manifest identifier=\"photo-MANIFEST-competency\" version=\"1.3\" xmlns=\"http://www.imsglobal.org/xsd/imscp_v1p1\"", text.TrimStart('\uFEFF'));
			Assert.EndsWith(">\n<organizations />\n</manifest>", text);
		}
	}
}
