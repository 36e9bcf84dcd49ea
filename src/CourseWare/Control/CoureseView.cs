/*
 * Shows a course tree loaded from an IMS manifest and turns the user's edits into changes to that
 * file. Each menu command, and each drop, calls an ImsmanifestXmlClass method on XmlFile. Reload
 * then rebuilds the whole tree from the saved file and reselects the affected node by the
 * identifier held in each node's Tag. Node Tags must therefore hold item identifiers as strings. A
 * right click first selects the node under the mouse, so the menu acts on that node and is
 * disabled over empty space.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CourseWare.Library;
using CourseWare.Struct;

namespace CourseWare.Control
{
	/// <summary>
	/// The course tree of the organize page. Its right-click menu adds a folder under the selected
	/// node, imports files as leaf lessons (copied into the course folder) and retitles the
	/// selected node; a node dragged onto another moves there. Every change is saved to XmlFile
	/// and the tree is reloaded from it.
	/// </summary>
	public class CoureseView : UserControl
	{
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem miAddFolder;
		private System.Windows.Forms.MenuItem miImport;
		private System.Windows.Forms.MenuItem miSettings;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		/// <summary>
		/// Every command opens the manifest from this path, and imports are copied into its folder,
		/// so it has to be set before the menu is used.
		/// </summary>
		private string xmlFile = "";

		public CoureseView()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.miAddFolder = new System.Windows.Forms.MenuItem();
			this.miImport = new System.Windows.Forms.MenuItem();
			this.miSettings = new System.Windows.Forms.MenuItem();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// treeView1
			// 
			this.treeView1.AllowDrop = true;
			this.treeView1.ContextMenu = this.contextMenu1;
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView1.HideSelection = false;
			this.treeView1.Name = "treeView1";
			this.treeView1.TabIndex = 0;
			this.treeView1.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView1_AfterLabelEdit);
			this.treeView1.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView1_ItemDrag);
			this.treeView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView1_DragDrop);
			this.treeView1.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView1_DragEnter);
			this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.miAddFolder,
			this.miImport,
			this.miSettings});
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// miAddFolder
			// 
			this.miAddFolder.Index = 0;
			this.miAddFolder.Text = "增加目录";
			this.miAddFolder.Click += new System.EventHandler(this.miAddFolder_Click);
			// 
			// miImport
			// 
			this.miImport.Index = 1;
			this.miImport.Text = "导入文件";
			this.miImport.Click += new System.EventHandler(this.miImport_Click);
			// 
			// miSettings
			// 
			this.miSettings.Index = 2;
			this.miSettings.Text = "设置";
			this.miSettings.Click += new System.EventHandler(this.miSettings_Click);
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "网页文件(*.htm;*.html)|*.htm;*.html|所有文件(*.*)|*.*";
			this.openFileDialog1.Multiselect = true;
			// 
			// CoureseView
			// 
			this.Controls.Add(this.treeView1);
			this.Name = "CoureseView";
			this.Size = new System.Drawing.Size(420, 137);
			this.ResumeLayout(false);
		}

		#region Properties
		/// <summary>The imsmanifest.xml that the tree's edits are saved to.</summary>
		public string XmlFile
		{
			get { return xmlFile; }
			set { xmlFile = value; }
		}

		/// <summary>The selected node's text; setting it selects the first node with that text.</summary>
		public string SelectNodeName
		{
			get { return treeView1.SelectedNode == null ? "" : treeView1.SelectedNode.Text; }
			// When no node has that text, Find returns null, which clears the selection.
			set { treeView1.SelectedNode = Find(treeView1.Nodes, value, true); }
		}

		public bool TreeViewEnabled
		{
			get { return treeView1.Enabled; }
			set { treeView1.Enabled = value; }
		}
		#endregion

		public void LoadCourseStructure(TreeNode root)
		{
			treeView1.Nodes.Clear();
			treeView1.Nodes.Add(root);
			treeView1.ExpandAll();
		}

		/// <summary>Reloads the tree from XmlFile and selects the node of this identifier.</summary>
		private void Reload(string id)
		{
			// The tree is rebuilt rather than patched, so it mirrors the saved file. The old node
			// objects are gone afterwards, which is why the node is found again by identifier.
			LoadCourseStructure(new ImsmanifestXmlClass(xmlFile).LoadXmlTreeStructure(false));
			treeView1.SelectedNode = Find(treeView1.Nodes, id, false);
		}

		private static TreeNode Find(TreeNodeCollection nodes, string key, bool byText)
		{
			foreach (TreeNode node in nodes)
			{
				// Tag is read with as string, so a node whose Tag is not a string never matches by
				// identifier. The search is depth first, so the first match in pre-order wins: a
				// parent is found before its children.
				if ((byText ? node.Text : node.Tag) as string == key)
					return node;
				TreeNode found = Find(node.Nodes, key, byText);
				if (found != null)
					return found;
			}
			return null;
		}

		#region Events
		/// <summary>A right click selects the node under the mouse, or none over empty space.</summary>
		private void treeView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
				treeView1.SelectedNode = treeView1.GetNodeAt(e.X, e.Y);
		}

		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
			miAddFolder.Enabled = miImport.Enabled = miSettings.Enabled = treeView1.SelectedNode != null;
		}

		private void miAddFolder_Click(object sender, System.EventArgs e)
		{
			// The string AddFolder returns is handed to Reload as the identifier to select, so the
			// new folder ends up selected.
			Reload(new ImsmanifestXmlClass(xmlFile).AddFolder((string)treeView1.SelectedNode.Tag, "新建目录"));
		}

		private void miImport_Click(object sender, System.EventArgs e)
		{
			if (openFileDialog1.ShowDialog() != DialogResult.OK)
				return;
			string parent = (string)treeView1.SelectedNode.Tag;
			ImsmanifestXmlClass manifest = new ImsmanifestXmlClass(xmlFile);
			foreach (string file in openFileDialog1.FileNames)
			{
				string name = Path.GetFileName(file);
				string copy = Path.Combine(Path.GetDirectoryName(xmlFile), name);
				// A file already in the course folder is not copied onto itself but is still
				// added. A failed copy skips that lesson. The title is the name without its
				// extension: intro.htm becomes lesson "intro", with intro.htm as its file.
				if (Path.GetFullPath(file) == Path.GetFullPath(copy) || new FileProcess().Copy(file, copy))
					manifest.AddLeaf(parent, Path.GetFileNameWithoutExtension(name), name);
			}
			// The parent is reselected, since several leaves may have been added under it.
			Reload(parent);
		}

		private void miSettings_Click(object sender, System.EventArgs e)
		{
			// Label editing is switched on only for this edit and off again in AfterLabelEdit, so
			// labels change only through this menu item.
			treeView1.LabelEdit = true;
			treeView1.SelectedNode.BeginEdit();
		}

		private void treeView1_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			treeView1.LabelEdit = false;
			// e.Label is null when the edit was cancelled. Null, empty and whitespace-only labels
			// keep the old text, and nothing is saved.
			if (e.Label == null || e.Label.Trim() == "")
				e.CancelEdit = true;
			else
				new ImsmanifestXmlClass(xmlFile).SetTitle((string)e.Node.Tag, e.Label.Trim());
		}

		private void treeView1_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// The root has no parent and cannot be dragged.
			if (((TreeNode)e.Item).Parent != null)
				treeView1.DoDragDrop(e.Item, DragDropEffects.Move);
		}

		private void treeView1_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only tree nodes can be dropped; files or text from elsewhere show the no-drop
			// cursor.
			e.Effect = e.Data.GetDataPresent(typeof(TreeNode)) ? DragDropEffects.Move : DragDropEffects.None;
		}

		private void treeView1_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			TreeNode node = (TreeNode)e.Data.GetData(typeof(TreeNode));
			// e.X and e.Y are screen coordinates and must be converted to client coordinates
			// before GetNodeAt.
			TreeNode target = treeView1.GetNodeAt(treeView1.PointToClient(new Point(e.X, e.Y)));
			// MoveItem reports whether the move happened. The tree is reloaded only then, with the
			// moved node selected; a drop on empty space does nothing.
			if (target != null && new ImsmanifestXmlClass(xmlFile).MoveItem((string)node.Tag, (string)target.Tag))
				Reload((string)node.Tag);
		}
		#endregion
	}
}
