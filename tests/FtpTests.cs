/*
 * Drives the FTP.NET main form, FTPNET, against a live pyftpdlib server, with its handlers and
 * fields named as strings such as "Connect", "lvRemote" and "queue". The helpers open a connected
 * form on a chosen local folder, answer the modal dialogs that appear with scripted actions in
 * order, build drag payloads from the form's cached directory lists, and wait for the transfer
 * queue to empty. Each test owns its server and temporary folders through using blocks, so the
 * server process is killed when the test ends, even when an assertion fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using FTP.NET;
using Xunit;

namespace Tests
{
	public class FtpTests
	{
		/// <summary>
		/// The cast fails with InvalidCastException when the dialog answered at this position is
		/// not the connect dialog, so a dialog arriving out of the expected order fails the test.
		/// </summary>
		static Action<Form> Login(int port, string password)
		{
			return f =>
			{
				FTPConnProps p = (FTPConnProps)f;
				p.txtHost.Text = "127.0.0.1";
				p.txtPort.Text = port.ToString();
				p.txtUsername.Text = "user";
				p.txtPassword.Text = password;
				p.OK.PerformClick();
			};
		}

		static ListView Pane(FTPNET form, string name)
		{
			return Ui.Get<ListView>(form, name);
		}

		/// <summary>
		/// Texts are collected in display order, and tests compare whole arrays, so the order of
		/// rows, including "..", matters.
		/// </summary>
		static string[] Names(ListView lv)
		{
			ArrayList names = new ArrayList();
			foreach (ListViewItem i in lv.Items)
				names.Add(i.Text);
			return (string[])names.ToArray(typeof(string));
		}

		/// <summary>
		/// Only Focused is set, never Selected; if no row has that text, no row is focused here
		/// before the handler named pane + "_DoubleClick" is invoked.
		/// </summary>
		static void DoubleClick(FTPNET form, string pane, string name)
		{
			ListView lv = Pane(form, pane);
			foreach (ListViewItem i in lv.Items)
				if (i.Text == name)
					i.Focused = true;
			Ui.Call(form, pane + "_DoubleClick", lv, EventArgs.Empty);
		}

		/// <summary>Connects through the connect dialog, then shows the given local folder.</summary>
		static FTPNET Open(FtpServer server, string local)
		{
			// Shown before connecting, because the connect dialogs and the pane updates come from
			// this form.
			FTPNET form = new FTPNET();
			form.Show();
			using (new Ui.Dialogs(Login(server.Port, "pass")))
				Ui.Call(form, "Connect");
			// A non-null Tag on the remote pane is the point at which the first remote folder
			// counts as listed.
			Ui.PumpUntil(() => Pane(form, "lvRemote").Tag != null);
			// The local pane is pointed at the test's own folder and relisted, so the test starts
			// from a known folder.
			Pane(form, "lvLocal").Tag = local;
			form.UpdateLocalList();
			return form;
		}

		/// <summary>The payload the source pane's ItemDrag builds for these rows.</summary>
		static DragEventArgs Drag(FTPNET form, string pane, FTPDirection direction, params string[] names)
		{
			// The cache is looked up by the pane's current path in Tag; the non-generic SortedList
			// yields null for a missing name, and setting direction on it then throws
			// NullReferenceException.
			string cache = pane == "lvRemote" ? "remoteDirs" : "localDirs";
			SortedList list = (SortedList)Ui.Get<Hashtable>(form, cache)[Pane(form, pane).Tag.ToString()];
			FTPItem[] items = new FTPItem[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				items[i] = (FTPItem)list[names[i]];
				items[i].direction = direction;
			}
			// Move is passed both as the allowed effects and as the chosen effect.
			return new DragEventArgs(new DataObject(items), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move);
		}

		static void WaitForQueue(FTPNET form)
		{
			FTPQueue queue = Ui.Get<FTPQueue>(form, "queue");
			// Empty lists alone do not mean the work is over: a retried item is briefly in neither
			// list, so a fixed further pause follows.
			Ui.PumpUntil(() => queue.queuedItems.Count == 0 && queue.transferringItems.Count == 0);
			Ui.Pump(1200);
		}

		/// <summary>Runs a context-menu item on a pane; returns the texts of the dialogs it showed.</summary>
		static List<string> Menu(FTPNET form, string pane, string item, params Action<Form>[] answers)
		{
			// Both panes share the menu; src_control is set to the chosen pane before the item's
			// "_Click" handler runs, so the same helper serves either pane.
			ContextMenu menu = Ui.Get<ContextMenu>(form, "ctmFiles");
			Ui.Set(menu, "src_control", Pane(form, pane));
			Ui.Dialogs d = new Ui.Dialogs(answers);
			using (d)
				Ui.Call(form, item + "_Click", Ui.Get<MenuItem>(form, item), EventArgs.Empty);
			// Seen is read after the using block has ended.
			return d.Seen;
		}

		/// <summary>
		/// Types a label into the pane's open label editor and ends the edit (a null label presses
		/// Escape); returns the texts of the dialogs, as many as the answers given.
		/// </summary>
		static List<string> Type(FTPNET form, string pane, string label, params Action<Form>[] answers)
		{
			// The edit box is reached through the pane's item_control, so a label editor must
			// already be open from a create or rename menu action.
			TextBox box = Ui.Get<TextBox>(Ui.Get<Control>(Pane(form, pane), "item_control"), "edit_text_box");
			box.Text = label ?? "";
			using (Ui.Dialogs d = new Ui.Dialogs(answers))
			{
				Ui.Call(box, label == null ? "OnEditingCancelled" : "OnEditingFinished", EventArgs.Empty);
				// A dialog too many or too few fails the test here.
				Assert.Equal(answers.Length, d.Seen.Count);
				return d.Seen;
			}
		}

		/// <summary>
		/// Answers the path dialog with the given path and presses OK, then pauses for the remote
		/// listing.
		/// </summary>
		static void ChangeRemoteDir(FTPNET form, string path)
		{
			using (new Ui.Dialogs(f => { ((FTPDirProps)f).txtPath.Text = path; ((FTPDirProps)f).OK.PerformClick(); }))
				Ui.Call(form, "ChangeRemoteDir");
			Ui.Pump(500);
		}

		/// <summary>
		/// Every other row is deselected, so the named row is the only selection as well as the
		/// focused row.
		/// </summary>
		static void Select(FTPNET form, string pane, string name)
		{
			foreach (ListViewItem i in Pane(form, pane).Items)
			{
				i.Selected = i.Text == name;
				if (i.Selected)
					i.Focused = true;
			}
		}

		[Fact]
		public void Connect_ShowsTheErrorThenTheDialogAgain()
		{
			using (FtpServer server = new FtpServer())
			using (FTPNET form = new FTPNET())
			{
				server.File("a.txt", "a");
				form.Show();
				// Five dialogs in order: a login with the wrong password, OK on its error, the
				// port "21x1", OK on that error, then a correct login.
				Ui.Dialogs d = new Ui.Dialogs(Login(server.Port, "wrong"), f => Ui.Click(f, "OK"),
					f => { ((FTPConnProps)f).txtPort.Text = "21x1"; ((FTPConnProps)f).OK.PerformClick(); },
					f => Ui.Click(f, "OK"), Login(server.Port, "pass"));
				using (d)
					Ui.Call(form, "Connect");
				Assert.Equal(5, d.Seen.Count);
				// 530 is the FTP reply code for a login that is not accepted.
				Assert.Contains("530", d.Seen[1]);
				Assert.Equal("The port must be a number", d.Seen[3]);
				Ui.PumpUntil(() => Pane(form, "lvRemote").Items.Count > 0);
				Assert.Equal(new[] { "a.txt" }, Names(Pane(form, "lvRemote")));

				// Connecting again closes the connection that was open.
				FTPItem old = Ui.Get<FTPItem>(form, "ftp");
				using (new Ui.Dialogs(Login(server.Port, "pass")))
					Ui.Call(form, "Connect");
				// The earlier FTPItem must have its control set to null by the second connect, and
				// a new one takes its place.
				Assert.Null(Ui.Get<object>(old, "control"));
				Assert.NotSame(old, Ui.Get<FTPItem>(form, "ftp"));
			}
		}

		[Fact]
		public void Browse_BothPanesDownAndUp()
		{
			using (FtpServer server = new FtpServer())
			{
				server.File("pub/sub/s.txt", "s");
				string local = Temp.Folder();
				Directory.CreateDirectory(Path.Combine(local, "inner"));
				using (FTPNET form = Open(server, local))
				{
					// Remote changes are awaited through the pane's Tag, while the local pane is
					// checked right after each double-click.
					DoubleClick(form, "lvRemote", "pub");
					Ui.PumpUntil(() => Pane(form, "lvRemote").Tag.ToString() == "/pub");
					Assert.Equal(new[] { "..", "sub" }, Names(Pane(form, "lvRemote")));
					DoubleClick(form, "lvRemote", "..");
					Ui.PumpUntil(() => Pane(form, "lvRemote").Tag.ToString() == "/");

					DoubleClick(form, "lvLocal", "inner");
					Assert.Equal(Path.Combine(local, "inner"), Pane(form, "lvLocal").Tag);
					DoubleClick(form, "lvLocal", "..");
					Assert.Equal(local, Pane(form, "lvLocal").Tag);
				}
			}
		}

		[Fact]
		public void ChangeRemoteDir_ListsTheFolderTheServerIsIn_AndKeepsThePaneAfterAnInvalidOne()
		{
			using (FtpServer server = new FtpServer())
			{
				server.File("pub/sub/s.txt", "s");
				using (FTPNET form = Open(server, Temp.Folder()))
				{
					// "nope" names no folder on the server, so a second dialog follows and is
					// answered with Cancel; the pane stays at "/".
					Action<Form> path = f => { ((FTPDirProps)f).txtPath.Text = "nope"; ((FTPDirProps)f).OK.PerformClick(); };
					Ui.Dialogs d = new Ui.Dialogs(path, f => Ui.Click(f, "Cancel"));
					using (d)
						Ui.Call(form, "ChangeRemoteDir");
					Ui.Pump(500);
					Assert.Equal(2, d.Seen.Count);
					Assert.Equal("/", Pane(form, "lvRemote").Tag);

					// A relative path with a trailing slash goes two levels down; ".." then leads
					// from /pub/sub back to /pub.
					ChangeRemoteDir(form, "pub/sub/");
					Ui.PumpUntil(() => Names(Pane(form, "lvRemote")).Length == 2);
					Assert.Equal(new[] { "..", "s.txt" }, Names(Pane(form, "lvRemote")));
					ChangeRemoteDir(form, "..");
					Assert.Equal("/pub", Pane(form, "lvRemote").Tag);
					ChangeRemoteDir(form, "/");
					Assert.Equal("/", Pane(form, "lvRemote").Tag);
					// The root listing has no ".." row.
					Assert.Equal(new[] { "pub" }, Names(Pane(form, "lvRemote")));
				}
			}
		}

		[Fact]
		public void Refresh_ShowsNewEntriesOnBothPanesAndSizesOver2GB()
		{
			using (FtpServer server = new FtpServer())
			{
				string local = Temp.Folder();
				using (FTPNET form = Open(server, local))
				{
					// SetLength makes a 3 GiB file (3L << 30 = 3221225472), above int.MaxValue
					// (2147483647), so the size column must come from a 64-bit value; with no ".."
					// row at the root, this file is row 0.
					using (FileStream big = File.Create(Path.Combine(server.Root, "big.iso")))
						big.SetLength(3L << 30);
					File.WriteAllText(Path.Combine(local, "l.txt"), "l");
					Menu(form, "lvRemote", "miRefresh");
					Menu(form, "lvLocal", "miRefresh");
					Assert.Equal("3221225472", Pane(form, "lvRemote").Items[0].SubItems[1].Text);
					Assert.Equal(new[] { "..", "l.txt" }, Names(Pane(form, "lvLocal")));

					// A folder that can no longer be listed keeps its rows, and they still open.
					server.File("pub/p.txt", "p");
					Menu(form, "lvRemote", "miRefresh");
					DoubleClick(form, "lvRemote", "pub");
					Ui.PumpUntil(() => Pane(form, "lvRemote").Tag.ToString() == "/pub");
					Directory.Delete(Path.Combine(server.Root, "pub"), true);
					// After the folder is deleted on the server, refreshing /pub shows this error,
					// and the rows listed before stay in the pane.
					Assert.Equal("Error while trying to read directory 'pub'.", Menu(form, "lvRemote", "miRefresh", f => Ui.Click(f, "OK"))[0]);
					Assert.Equal(new[] { "..", "p.txt" }, Names(Pane(form, "lvRemote")));
					DoubleClick(form, "lvRemote", "..");
					Ui.PumpUntil(() => Pane(form, "lvRemote").Tag.ToString() == "/");
				}
			}
		}

		[Fact]
		public void MaxThreads_IsKeptInTheRegistryAcrossStarts()
		{
			try
			{
				using (FTPNET form = new FTPNET())
				{
					form.Show();
					// The form is disposed at the end of this block before a second form reads the
					// value.
					Ui.Get<NumericUpDown>(form, "nudThreads").Value = 7;
				}
				using (FTPNET form = new FTPNET())
				{
					form.Show();
					Assert.Equal(7, Ui.Get<NumericUpDown>(form, "nudThreads").Value);
				}
			}
			finally
			{
				// Puts MaxThreads back to 3 under this key, whatever the assertion's outcome, so
				// later runs start from the same value.
				Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software/FTP.NET").SetValue("MaxThreads", 3);
			}
		}

		[Fact]
		public void Disconnect_FromTheMenuAndTheToolbar_ThenExit()
		{
			using (FtpServer server = new FtpServer())
			{
				server.File("a.txt", "a");
				// Not in a using block, because miExit at the end must dispose the form itself.
				FTPNET form = Open(server, Temp.Folder());
				// The menu disconnects a connection that the server has closed already.
				using (FtpServer gone = new FtpServer())
				{
					gone.File("g.txt", "g");
					using (new Ui.Dialogs(Login(gone.Port, "pass")))
						Ui.Call(form, "Connect");
					Ui.Pump(500);
				}
				Ui.Get<MenuItem>(form, "miDisconnect").PerformClick();
				Assert.Null(Ui.Get<FTPItem>(form, "ftp"));
				Assert.Empty(Pane(form, "lvRemote").Items);
				Assert.False(Ui.Get<MenuItem>(form, "miDisconnect").Enabled);

				using (new Ui.Dialogs(Login(server.Port, "pass")))
					Ui.Call(form, "Connect");
				ToolBar bar = Ui.Get<ToolBar>(form, "tbCommands");
				// Button 3 is the one this test expects to disconnect; it must be disabled
				// afterwards.
				Ui.Call(form, "tbCommands_ButtonClick", bar, new ToolBarButtonClickEventArgs(bar.Buttons[3]));
				Assert.Null(Ui.Get<FTPItem>(form, "ftp"));
				Assert.False(bar.Buttons[3].Enabled);

				Ui.Get<MenuItem>(form, "miExit").PerformClick();
				Assert.True(form.IsDisposed);
			}
		}

		[Fact]
		public void DoubleClick_DownloadsAndUploadsAFile_AndRefreshesThePanes()
		{
			using (FtpServer server = new FtpServer())
			{
				server.File("a.txt", "remote a");
				string local = Temp.Folder();
				File.WriteAllText(Path.Combine(local, "b.txt"), "local b");
				using (FTPNET form = Open(server, local))
				{
					// A remote file is downloaded into the local folder and a local file is
					// uploaded to the server root, both through the queue.
					DoubleClick(form, "lvRemote", "a.txt");
					DoubleClick(form, "lvLocal", "b.txt");
					WaitForQueue(form);
					Assert.Equal("remote a", File.ReadAllText(Path.Combine(local, "a.txt")));
					Assert.Equal("local b", File.ReadAllText(Path.Combine(server.Root, "b.txt")));
					Assert.Contains("a.txt", Names(Pane(form, "lvLocal")));
					Assert.Contains("b.txt", Names(Pane(form, "lvRemote")));

					// The local pane starts at the drive root, and a download is queued for it there
					// too; it is taken off the queue again before it starts.
					server.File("r.txt", "r");
					Menu(form, "lvRemote", "miRefresh");
					// The local pane's Tag is set to the root of the temp folder's path, such as
					// "/".
					Pane(form, "lvLocal").Tag = Path.GetPathRoot(local);
					DoubleClick(form, "lvRemote", "r.txt");
					Assert.Empty(Ui.Get<ListView>(form, "lvFailures").Items);
					FTPQueue queue = Ui.Get<FTPQueue>(form, "queue");
					// The item sits first in queuedItems, its localPath built from that root, and
					// nothing has been added to the failure list.
					Assert.Equal(Path.Combine(Path.GetPathRoot(local), "r.txt"), ((FTPItem)queue.queuedItems[0]).localPath);
					queue.KillAll();
				}
			}
		}

		[Fact]
		public void Drag_MovesSeveralFilesAndFolderTreesEitherWay()
		{
			using (FtpServer server = new FtpServer())
			{
				server.File("r1.txt", "1");
				server.File("r2.txt", "2");
				server.File("rdir/sub/r3.txt", "3");
				string local = Temp.Folder();
				File.WriteAllText(Path.Combine(local, "l1.txt"), "4");
				File.WriteAllText(Path.Combine(local, "l2.txt"), "5");
				Directory.CreateDirectory(Path.Combine(local, "ldir", "sub"));
				File.WriteAllText(Path.Combine(local, "ldir", "sub", "l3.txt"), "6");
				using (FTPNET form = Open(server, local))
				{
					// Each batch mixes two files and one folder; the folders' nested sub/ files
					// must arrive too, so whole trees are copied.
					Ui.Call(form, "lvLocal_DragDrop", Pane(form, "lvLocal"), Drag(form, "lvRemote", FTPDirection.Down, "r1.txt", "r2.txt", "rdir"));
					Ui.Call(form, "lvRemote_DragDrop", Pane(form, "lvRemote"), Drag(form, "lvLocal", FTPDirection.Up, "l1.txt", "l2.txt", "ldir"));
					WaitForQueue(form);
					Assert.Equal("2", File.ReadAllText(Path.Combine(local, "r2.txt")));
					Assert.Equal("3", File.ReadAllText(Path.Combine(local, "rdir", "sub", "r3.txt")));
					Assert.Equal("5", File.ReadAllText(Path.Combine(server.Root, "l2.txt")));
					Assert.Equal("6", File.ReadAllText(Path.Combine(server.Root, "ldir", "sub", "l3.txt")));
				}
			}
		}

		[Fact]
		public void Drag_WithinTheLocalPaneQueuesNothing()
		{
			using (FtpServer server = new FtpServer())
			{
				string local = Temp.Folder();
				Directory.CreateDirectory(Path.Combine(local, "ldir"));
				File.WriteAllText(Path.Combine(local, "l.txt"), "l");
				using (FTPNET form = Open(server, local))
				{
					// Rows from the local pane are dropped onto the local pane itself.
					Ui.Call(form, "lvLocal_DragDrop", Pane(form, "lvLocal"), Drag(form, "lvLocal", FTPDirection.Up, "ldir", "l.txt"));
					Assert.Empty(Ui.Get<ListView>(form, "lvQueue").Items);
					Assert.Empty(Ui.Get<FTPQueue>(form, "queue").queuedItems);
				}
			}
		}

		[Fact]
		public void RefusedUpload_EndsInTheFailureListAfterFiveTries_AndTheNextItemStillTransfers()
		{
			using (FtpServer server = new FtpServer(readOnly: true))
			{
				server.File("r.txt", "r");
				string local = Temp.Folder();
				for (int i = 0; i < 4; i++)
					File.WriteAllText(Path.Combine(local, "l" + i + ".txt"), "l");
				using (FTPNET form = Open(server, local))
				{
					// Three threads for four refused uploads plus one download.
					Ui.Get<NumericUpDown>(form, "nudThreads").Value = 3;
					Ui.Call(form, "lvRemote_DragDrop", Pane(form, "lvRemote"), Drag(form, "lvLocal", FTPDirection.Up, "l0.txt", "l1.txt", "l2.txt", "l3.txt"));
					DoubleClick(form, "lvRemote", "r.txt");
					// A retried item is out of both lists for a moment, so the queue alone does not
					// tell when this batch is over.
					ListView failures = Ui.Get<ListView>(form, "lvFailures");
					Ui.PumpUntil(() => failures.Items.Count == 4 && File.Exists(Path.Combine(local, "r.txt")));
					WaitForQueue(form);
					Assert.Equal(4, failures.Items.Count);
					Assert.Equal("r", File.ReadAllText(Path.Combine(local, "r.txt")));
					// Every transfer slot must be left with an empty string as its Tag.
					foreach (Control slot in Ui.Get<Panel>(form, "pnlTransferringItems").Controls)
						Assert.Equal("", slot.Tag);
				}
			}
		}

		[Fact]
		public void UpdateStatus_RequeuesAnErrorUnderFiveRetries()
		{
			using (FTPNET form = new FTPNET())
			{
				form.Show();
				// One panel and a totalThreads of 1 match the single item placed in
				// transferringItems.
				form.SetupPanels(1);
				FTPQueue queue = new FTPQueue("127.0.0.1", "user", "pass", form);
				FTPItem item = new FTPItem("127.0.0.1", 1);
				item.name = "x";
				item.localPath = "/x";
				// Retries is 4, one below the five tries after which the upload test sees failure
				// rows, so this error puts the item back on the queue.
				item.Retries = 4;
				queue.transferringItems.Add(item);
				Ui.Set(queue, "totalThreads", 1);
				queue.UpdateStatus(item, 0, FTPStatus.ERROR);
				// The requeued item leaves transferringItems, totalThreads drops from 1 to 0, and
				// no failure row appears.
				Assert.Equal(new object[] { item }, queue.queuedItems.ToArray());
				Assert.Empty(queue.transferringItems);
				Assert.Equal(0, Ui.Get<int>(queue, "totalThreads"));
				Assert.Empty(Ui.Get<ListView>(form, "lvFailures").Items);
			}
		}

		[Fact]
		public void FileManagement_CreateRenameDeleteOnBothPanes()
		{
			using (FtpServer server = new FtpServer())
			{
				server.File("full/f.txt", "f");
				server.File("r.txt", "r");
				string local = Temp.Folder();
				File.WriteAllText(Path.Combine(local, "l.txt"), "l");
				using (FTPNET form = Open(server, local))
				{
					foreach (string pane in new[] { "lvRemote", "lvLocal" })
					{
						string root = pane == "lvRemote" ? server.Root : local;
						Menu(form, pane, "miCreateDir");
						Type(form, pane, "made");
						Assert.True(Directory.Exists(Path.Combine(root, "made")));
						// Renaming puts "re" before each name; each renamed entry is then deleted
						// after a Yes confirmation, so no entry starting with "re" may remain.
						foreach (string name in new[] { "made", pane == "lvRemote" ? "r.txt" : "l.txt" })
						{
							Select(form, pane, name);
							Menu(form, pane, "miRenameFile");
							Type(form, pane, "re" + name);
							Assert.True(File.Exists(Path.Combine(root, "re" + name)) || Directory.Exists(Path.Combine(root, "re" + name)));
							Select(form, pane, "re" + name);
							Menu(form, pane, "miDeleteFile", f => Ui.Click(f, "Yes"));
						}
						Assert.Empty(Directory.GetFileSystemEntries(root, "re*"));
					}

					Select(form, "lvRemote", "full");
					// The first dialog is the delete confirmation and the second is the error for
					// the non-empty folder.
					List<string> seen = Menu(form, "lvRemote", "miDeleteFile", f => Ui.Click(f, "Yes"), f => Ui.Click(f, "OK"));
					Assert.Equal("The directory is not empty. Could not delete.", seen[1]);
					Assert.True(File.Exists(Path.Combine(server.Root, "full", "f.txt")));
				}
			}
		}

		[Fact]
		public void FileManagement_EscapeChangesNothing_AndExistingNamesKeepOneUsableRow()
		{
			using (FtpServer server = new FtpServer())
			{
				server.File("a.txt", "a");
				server.File("pub/b.txt", "b");
				string local = Temp.Folder();
				Directory.CreateDirectory(Path.Combine(local, "d"));
				Directory.CreateDirectory(Path.Combine(local, "e"));
				using (FTPNET form = Open(server, local))
				{
					foreach (string pane in new[] { "lvRemote", "lvLocal" })
					{
						string[] before = Names(Pane(form, pane));
						Menu(form, pane, "miCreateDir");
						// A null label cancels the edit, both for the new folder and for the
						// rename of the last row.
						Type(form, pane, null);
						Select(form, pane, before[before.Length - 1]);
						Menu(form, pane, "miRenameFile");
						Type(form, pane, null);
						Assert.Equal(before, Names(Pane(form, pane)));
					}
					// The server still has only a.txt and pub, and the local folder only d and e.
					Assert.Equal(2, Directory.GetFileSystemEntries(server.Root).Length);
					Assert.Equal(2, Directory.GetFileSystemEntries(local).Length);

					Menu(form, "lvLocal", "miCreateDir");
					// Creating a folder named after the existing "d" must leave a single "d" row.
					Type(form, "lvLocal", "d");
					Assert.Equal(new[] { "..", "d", "e" }, Names(Pane(form, "lvLocal")));
					Select(form, "lvLocal", "d");
					Menu(form, "lvLocal", "miRenameFile");
					// Renaming d to e shows this error; both folders must still open afterwards.
					Assert.Equal("A directory with that name already exists.", Type(form, "lvLocal", "e", f => Ui.Click(f, "OK"))[0]);
					DoubleClick(form, "lvLocal", "d");
					Assert.Equal(Path.Combine(local, "d"), Pane(form, "lvLocal").Tag);
					DoubleClick(form, "lvLocal", "..");
					DoubleClick(form, "lvLocal", "e");
					Assert.Equal(Path.Combine(local, "e"), Pane(form, "lvLocal").Tag);

					server.File("c.txt", "c");
					Menu(form, "lvRemote", "miRefresh");
					Select(form, "lvRemote", "a.txt");
					Menu(form, "lvRemote", "miRenameFile");
					// Renaming a.txt onto the existing c.txt must leave one c.txt row next to pub.
					Type(form, "lvRemote", "c.txt");
					Assert.Equal(new[] { "pub", "c.txt" }, Names(Pane(form, "lvRemote")));
				}
			}
		}
	}
}
