using System;
using System.Windows.Forms;
using System.Xml;

namespace CourseWare.Struct
{
	/// <summary>
	/// Reads and edits a course's imsmanifest.xml, an IMS content package manifest whose default
	/// namespace takes the prefix "def" in XPath. A folder is an item without a resource, a leaf
	/// lesson an item whose identifierref names the resource of its file. Every edit saves the file.
	/// </summary>
	public class ImsmanifestXmlClass
	{
		public const string IMSCP = "http://www.imsglobal.org/xsd/imscp_v1p1";
		private string file;
		private XmlDocument doc = new XmlDocument();
		private XmlNamespaceManager ns;

		public ImsmanifestXmlClass(string file)
		{
			this.file = file;
			ns = new XmlNamespaceManager(doc.NameTable);
			ns.AddNamespace("def", IMSCP);
		}

		public void ChangeNodeInnerText(string xPath, string text)
		{
			doc.Load(file);
			doc.SelectSingleNode(xPath, ns).InnerText = text;
			doc.Save(file);
		}

		/// <summary>
		/// The default organization as a tree: its title at the root and each item a node with its
		/// title, the identifier in the node's Tag. withBindings adds a leaf's parameters (the media
		/// bound to it) to its text, for the binding page. Null where the file cannot be read.
		/// </summary>
		public TreeNode LoadXmlTreeStructure(bool withBindings)
		{
			try
			{
				doc.Load(file);
			}
			catch (Exception)
			{
				return null;
			}
			XmlElement organization = Organization();
			TreeNode root = new TreeNode(Title(organization));
			root.Tag = organization.GetAttribute("identifier");
			AddItems(root, organization, withBindings);
			return root;
		}

		private void AddItems(TreeNode parent, XmlElement element, bool withBindings)
		{
			foreach (XmlElement item in element.SelectNodes("def:item", ns))
			{
				TreeNode node = new TreeNode(Title(item));
				if (withBindings && item.GetAttribute("parameters") != "")
					node.Text += "  [" + item.GetAttribute("parameters") + "]";
				node.Tag = item.GetAttribute("identifier");
				parent.Nodes.Add(node);
				AddItems(node, item, withBindings);
			}
		}

		/// <summary>Adds a folder item under the item or organization parentId; returns its identifier.</summary>
		public string AddFolder(string parentId, string title)
		{
			doc.Load(file);
			XmlElement item = NewItem(parentId, title);
			doc.Save(file);
			return item.GetAttribute("identifier");
		}

		/// <summary>Adds a leaf item and the resource of its file (href relative to the course folder).</summary>
		public string AddLeaf(string parentId, string title, string href)
		{
			doc.Load(file);
			XmlElement resource = Element("resource", NewId("RES"));
			resource.SetAttribute("type", "webcontent");
			resource.SetAttribute("href", href);
			XmlElement resourceFile = doc.CreateElement("file", IMSCP);
			resourceFile.SetAttribute("href", href);
			resource.AppendChild(resourceFile);
			doc.SelectSingleNode("/def:manifest/def:resources", ns).AppendChild(resource);
			XmlElement item = NewItem(parentId, title);
			item.SetAttribute("identifierref", resource.GetAttribute("identifier"));
			doc.Save(file);
			return item.GetAttribute("identifier");
		}

		/// <summary>Retitles an item or the organization.</summary>
		public void SetTitle(string id, string title)
		{
			doc.Load(file);
			Find(id).SelectSingleNode("def:title", ns).InnerText = title;
			doc.Save(file);
		}

		/// <summary>Moves an item, with what it holds, to the end of another; false into itself or below.</summary>
		public bool MoveItem(string id, string newParentId)
		{
			doc.Load(file);
			XmlElement item = Find(id);
			XmlElement parent = Find(newParentId);
			for (XmlNode up = parent; up != null; up = up.ParentNode)
				if (up == item)
					return false;
			parent.AppendChild(item);
			doc.Save(file);
			return true;
		}

		/// <summary>Sets a leaf's parameters, such as "?video=a.wmv&amp;start=12"; false for anything but a leaf.</summary>
		public bool SetParameters(string id, string parameters)
		{
			doc.Load(file);
			XmlElement item = Find(id);
			if (item.LocalName != "item" || item.GetAttribute("identifierref") == "")
				return false;
			item.SetAttribute("parameters", parameters);
			doc.Save(file);
			return true;
		}

		/// <summary>A leaf's launch link, its resource's href with its parameters; null for a folder.</summary>
		public string LaunchHref(string id)
		{
			doc.Load(file);
			XmlElement item = Find(id);
			XmlElement resource = (XmlElement)doc.SelectSingleNode("//def:resource[@identifier='" + item.GetAttribute("identifierref") + "']", ns);
			return resource == null ? null : resource.GetAttribute("href") + item.GetAttribute("parameters");
		}

		private XmlElement Organization()
		{
			XmlElement organizations = (XmlElement)doc.SelectSingleNode("/def:manifest/def:organizations", ns);
			return (XmlElement)(organizations.SelectSingleNode("def:organization[@identifier='" + organizations.GetAttribute("default") + "']", ns)
				?? organizations.SelectSingleNode("def:organization", ns));
		}

		private XmlElement Find(string id)
		{
			return (XmlElement)doc.SelectSingleNode("//def:organization[@identifier='" + id + "'] | //def:item[@identifier='" + id + "']", ns);
		}

		private string Title(XmlElement element)
		{
			XmlNode title = element.SelectSingleNode("def:title", ns);
			return title == null ? "" : title.InnerText;
		}

		private XmlElement NewItem(string parentId, string title)
		{
			XmlElement item = Element("item", NewId("ITEM"));
			item.AppendChild(doc.CreateElement("title", IMSCP)).InnerText = title;
			Find(parentId).AppendChild(item);
			return item;
		}

		private XmlElement Element(string name, string id)
		{
			XmlElement element = doc.CreateElement(name, IMSCP);
			element.SetAttribute("identifier", id);
			return element;
		}

		private string NewId(string prefix)
		{
			int n = 1;
			while (doc.SelectSingleNode("//*[@identifier='" + prefix + "-" + n + "']") != null)
				n++;
			return prefix + "-" + n;
		}
	}
}
