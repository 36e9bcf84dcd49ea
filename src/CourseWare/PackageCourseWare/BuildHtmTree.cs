using System;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using CourseWare.Struct;

namespace PackageCourseWare
{
	/// <summary>
	/// Writes a course's navigation page, tree.htm, from its imsmanifest.xml: the organization's
	/// items as a nested list with the tree images of layout_source/treeimg, each leaf a link to
	/// its resource's href with the item's parameters (its media binding) appended. The course's
	/// start page, index.htm, shows it beside the lessons.
	/// </summary>
	public class BuildHtmTree
	{
		private string courseDirectory;
		private ImsmanifestXmlClass manifest;

		public BuildHtmTree(string courseDirectory)
		{
			this.courseDirectory = courseDirectory;
			manifest = new ImsmanifestXmlClass(Path.Combine(courseDirectory, "imsmanifest.xml"));
		}

		public void CreateCourseHtm()
		{
			TreeNode root = manifest.LoadXmlTreeStructure(false);
			string title = WebUtility.HtmlEncode(root.Text);
			StringBuilder html = new StringBuilder("<html>\n<head>\n<meta charset=\"utf-8\">\n<title>" + title + "</title>\n</head>\n<body>\n");
			html.Append("<p><img src=\"layout_source/treeimg/folder.gif\"> " + title + "</p>\n");
			AppendNodes(html, root);
			html.Append("</body>\n</html>\n");
			File.WriteAllText(Path.Combine(courseDirectory, "tree.htm"), html.ToString(), Encoding.UTF8);
		}

		private void AppendNodes(StringBuilder html, TreeNode parent)
		{
			if (parent.Nodes.Count == 0)
				return;
			html.Append("<ul>\n");
			foreach (TreeNode node in parent.Nodes)
			{
				string title = WebUtility.HtmlEncode(node.Text);
				string href = manifest.LaunchHref((string)node.Tag);
				if (href != null)
					html.Append("<li><img src=\"layout_source/treeimg/leaf.gif\"> <a href=\"" + WebUtility.HtmlEncode(href) + "\" target=\"content\">" + title + "</a>");
				else
					html.Append("<li><img src=\"layout_source/treeimg/folder.gif\"> " + title);
				AppendNodes(html, node);
				html.Append("</li>\n");
			}
			html.Append("</ul>\n");
		}
	}
}
