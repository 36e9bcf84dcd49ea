using System;
using System.IO;
using System.Windows.Forms;

namespace CourseWare.Library
{
	/// <summary>
	/// Folder and file work for courses; a failure is shown to the user and answered with false.
	/// </summary>
	public class FileProcess
	{
		/// <summary>Creates a folder and the folders above it; one that exists already is fine.</summary>
		public bool CreateDirectory(string path)
		{
			try
			{
				Directory.CreateDirectory(path);
				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show("创建目录:" + path + "时出错。\n" + ex.Message, "系统消息", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
		}

		/// <summary>The full paths of the files and folders that a folder holds.</summary>
		public string[] GetFilesFromDirectory(string folder)
		{
			return Directory.GetFileSystemEntries(folder);
		}

		/// <summary>Copies a file, or a folder with all it holds, over what is there.</summary>
		public bool Copy(string from, string to)
		{
			try
			{
				if (Directory.Exists(from))
				{
					Directory.CreateDirectory(to);
					foreach (string entry in Directory.GetFileSystemEntries(from))
						if (!Copy(entry, Path.Combine(to, Path.GetFileName(entry))))
							return false;
				}
				else
					File.Copy(from, to, true);
				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show("复制文件:" + from + "时出错。\n" + ex.Message, "系统消息", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
		}
	}
}
