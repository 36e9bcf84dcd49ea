using System;
using System.Collections;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace ZipCourse
{
	/// <summary>One file to archive; ToString() is its full path.</summary>
	public class FileArchive
	{
		private string path;

		public FileArchive(string path)
		{
			this.path = path;
		}

		public override string ToString()
		{
			return path;
		}
	}

	/// <summary>
	/// A folder to archive. Its files are the children added to it, a child Folder giving all the
	/// files it holds; a folder with no children added gives every file below it.
	/// </summary>
	public class Folder
	{
		private string path;
		private ArrayList children = new ArrayList();

		public Folder(string path)
		{
			this.path = path;
		}

		public void AddChild(FileArchive file)
		{
			children.Add(file);
		}

		public void AddChild(Folder folder)
		{
			children.Add(folder);
		}

		public ArrayList GetFiles()
		{
			ArrayList files = new ArrayList();
			if (children.Count == 0)
				foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
					files.Add(new FileArchive(file));
			foreach (object child in children)
			{
				if (child is Folder)
					files.AddRange(((Folder)child).GetFiles());
				else
					files.Add(child);
			}
			return files;
		}
	}

	/// <summary>
	/// Writes a folder into a zip file.
	/// </summary>
	public class ZipClass
	{
		private string folder;
		private string zipFile;

		public ZipClass(string folder, string zipFile)
		{
			this.folder = Path.GetFullPath(folder);
			this.zipFile = Path.GetFullPath(zipFile);
		}

		/// <summary>
		/// subfolders: whether the files of the folder's subfolders go in too. folderAsTop: whether
		/// the entries sit under the folder's own name, rather than at the root of the zip.
		/// </summary>
		public void Zip(bool subfolders, bool folderAsTop)
		{
			string top = folderAsTop ? Path.GetFileName(folder) + "/" : "";
			using (ZipOutputStream zip = new ZipOutputStream(File.Create(zipFile)))
			{
				foreach (string file in Directory.GetFiles(folder, "*", subfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
				{
					// A zip saved inside the folder does not go into itself.
					if (file == zipFile)
						continue;
					ZipEntry entry = new ZipEntry(top + file.Substring(folder.Length + 1).Replace(Path.DirectorySeparatorChar, '/'));
					entry.DateTime = File.GetLastWriteTime(file);
					zip.PutNextEntry(entry);
					using (FileStream input = File.OpenRead(file))
						input.CopyTo(zip);
				}
			}
		}
	}
}
