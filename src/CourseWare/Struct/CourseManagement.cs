/*
 * Sets up and maintains a course folder whose path is given to the constructor and shared by all
 * three methods. Creating a course first makes that folder. It then fills the folder from template
 * folders under the application's startup directory: manifest subfolders, then the top-level,
 * layout_source and treeimg htm files, then a recursive pass over the whole HtmFiles tree. Any
 * failed copy stops the work and returns false, and files already copied stay in place. Opening a
 * course rewrites its manifest file in place with a fixed manifest start tag, and building the
 * navigation pages is handed to BuildHtmTree.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using CourseWare.Library;
using System.Windows.Forms;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using PackageCourseWare;

namespace CourseWare.Struct {
	/// <summary>
	/// 课程管理类
	/// 实现课程的创建,更改等功能
	/// </summary>
	public class CourseManagement {
		/// <summary>
		/// Target folder for every copy and the root passed to BuildHtmTree; it stays empty until
		/// the constructor sets it.
		/// </summary>
		private string courseDirectory = "";

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="courseDirectory">课程目录</param>
		public CourseManagement(string courseDirectory) {
			this.courseDirectory = courseDirectory;
		}


		/// <summary>
		/// 打开一个大纲文件
		/// </summary>
		/// <param name="courseFile">大纲文件的路径</param>
		public void OpenCourse(string courseFile) {
			// Every tag in the file that starts with "<manifest" is replaced by this text, so the
			// manifest's identifier, version and namespace declarations are overwritten whatever
			// they were before.
			string openingTag = @"<manifest identifier=""photo-MANIFEST-competency"" version=""1.3"" xmlns=""http://www.imsglobal.org/xsd/imscp_v1p1"" xmlns:adlcp=""http://www.adlnet.org/xsd/adlcp_v1p3"" xmlns:adlseq=""http://www.adlnet.org/xsd/adlseq_v1p3"" xmlns:imsss=""http://www.imsglobal.org/xsd/imsss"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xsi:schemaLocation=""http://www.imsglobal.org/xsd/imscp_v1p1 imscp_v1p1.xsd http://www.adlnet.org/xsd/adlcp_v1p3 adlcp_v1p3.xsd http://www.adlnet.org/xsd/adlseq_v1p3 adlseq_v1p3.xsd http://www.imsglobal.org/xsd/imsss imsss_v1p0.xsd"">";
			string Text = "";
			// The whole file is read and the reader is closed by the using block before the writer
			// below truncates and rewrites the same path.
			using (StreamReader SR = new StreamReader(courseFile, System.Text.Encoding.UTF8)) {
				Text = SR.ReadToEnd();
				Text = System.Text.RegularExpressions.Regex.Replace(Text, @"<manifest[^>]*>", openingTag, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.ExplicitCapture | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.Singleline);
			}
			using (StreamWriter SW = new StreamWriter(courseFile, false, System.Text.Encoding.UTF8)) {
				SW.Write(Text);
				SW.Flush();
				SW.Close();
			}
		}

		/// <summary>
		/// 创建一门新的课程
		/// </summary>
		/// <param name="selectedPath">课程文件选择路径</param>
		/// <param name="courseName">课程名称</param>
		public bool CreateNewCourse(string selectedPath, string courseName) {
			FileProcess fp = new FileProcess();
			//创建课程目录
			if (!fp.CreateDirectory(courseDirectory)) {
				return false;
			} else {
				//复制子目录到新的目录下
				string[] subDirs = fp.GetFilesFromDirectory(Application.StartupPath + Path.DirectorySeparatorChar + "ManifestFiles");
				bool bCopyError = false;
				foreach (string subDir in subDirs) {
					// LastIndexOf keeps the separator, so "...\ManifestFiles\common" becomes
					// courseDirectory + "\common".
					string destDir = courseDirectory + subDir.Substring(subDir.LastIndexOf(Path.DirectorySeparatorChar));
					if (!fp.Copy(subDir, destDir)) {
						bCopyError = true;
						break;
					}
				}
				if (bCopyError) {
					return false;
				}
				//开始拷贝htm到新目录
				string[] htmFiles = Directory.GetFiles(Application.StartupPath + Path.DirectorySeparatorChar + "HtmFiles");
				foreach (string htmFile in htmFiles) {
					string destFile = courseDirectory + htmFile.Substring(htmFile.LastIndexOf(Path.DirectorySeparatorChar));
					try {
						File.Copy(htmFile, destFile, true);
					} catch (Exception ex) {
						MessageBox.Show("复制文件:" + htmFile + "时出错。\n" + ex.Message, "系统消息", MessageBoxButtons.OK, MessageBoxIcon.Information);
						return false;
					}
				}
				//开始拷贝资源文件目录下的htm到新课件目录
				htmFiles = Directory.GetFiles(Application.StartupPath + Path.DirectorySeparatorChar + "HtmFiles" + Path.DirectorySeparatorChar + "layout_source");
				string layoutSourcePath = courseDirectory + Path.DirectorySeparatorChar + "layout_source";
				// The destination folder is created first because File.Copy does not create
				// missing folders.
				if (!Directory.Exists(layoutSourcePath)) {
					Directory.CreateDirectory(layoutSourcePath);
				}
				foreach (string htmFile in htmFiles) {
					string destFile = layoutSourcePath + htmFile.Substring(htmFile.LastIndexOf(Path.DirectorySeparatorChar));
					try {
						File.Copy(htmFile, destFile, true);
					} catch (Exception ex) {
						MessageBox.Show("复制文件:" + htmFile + "时出错。\n" + ex.Message, "系统消息", MessageBoxButtons.OK, MessageBoxIcon.Information);
						return false;
					}
				}

				//开始拷贝资源文件目录下的子目录到新课件目录
				htmFiles = Directory.GetFiles(Application.StartupPath + Path.DirectorySeparatorChar + "HtmFiles" + Path.DirectorySeparatorChar + "layout_source" + Path.DirectorySeparatorChar + "treeimg");
				string treeImgPath = courseDirectory + Path.DirectorySeparatorChar + "layout_source" + Path.DirectorySeparatorChar + "treeimg";
				if (!Directory.Exists(treeImgPath)) {
					Directory.CreateDirectory(treeImgPath);
				}
				foreach (string htmFile in htmFiles) {
					string destFile = treeImgPath + htmFile.Substring(htmFile.LastIndexOf(Path.DirectorySeparatorChar));
					try {
						File.Copy(htmFile, destFile, true);
					} catch (Exception ex) {
						MessageBox.Show("复制文件:" + htmFile + "时出错。\n" + ex.Message, "系统消息", MessageBoxButtons.OK, MessageBoxIcon.Information);
						return false;
					}
				}


				// The HtmFiles tree is modelled as Folder and FileArchive nodes so that GetFiles
				// can list files inside nested folders, which the flat copies above skip.
				ZipCourse.Folder mainFolder = new ZipCourse.Folder(Application.StartupPath + Path.DirectorySeparatorChar + "HtmFiles");
				string[] dirsFiles = Directory.GetFiles(Application.StartupPath + Path.DirectorySeparatorChar + "HtmFiles");
				foreach (string df in dirsFiles) {
					ZipCourse.FileArchive destFile = new ZipCourse.FileArchive(df);
					mainFolder.AddChild(destFile);
				}
				string[] subDirectorys = Directory.GetDirectories(Application.StartupPath + Path.DirectorySeparatorChar + "HtmFiles");
				foreach (string sd in subDirectorys) {
					ZipCourse.Folder sdFolder = new ZipCourse.Folder(sd);
					mainFolder.AddChild(sdFolder);
				}
				ArrayList FileToZip = mainFolder.GetFiles();
				string[] FilesList = new string[FileToZip.Count];
				for (int i = 0; i < FileToZip.Count; i++) {
					// Stripping the root leaves a path relative to HtmFiles that keeps its leading
					// separator. For example, startup\HtmFiles\layout_source\a.htm becomes
					// \layout_source\a.htm, and appending that to courseDirectory gives the
					// matching destination.
					FilesList[i] = FileToZip[i].ToString().Replace(Application.StartupPath + Path.DirectorySeparatorChar + "HtmFiles", "");
				}

				for (int i = 0; i < FilesList.Length; i++) {
					// An entry equal to the HtmFiles root strips to an empty string and is
					// skipped.
					if (FilesList[i] != "") {
						string destFile = courseDirectory + FilesList[i];
						// Nested destination folders such as layout_source\treeimg are created
						// before files are copied into them.
						if (!Directory.Exists(Path.GetDirectoryName(destFile))) {
							Directory.CreateDirectory(Path.GetDirectoryName(destFile));
						}
						try {
							File.Copy(FileToZip[i].ToString(), destFile, true);
						} catch (Exception ex) {
							MessageBox.Show("复制文件:" + FileToZip[i].ToString() + "时出错。错误为;\r\n" + ex.Message, "系统消息", MessageBoxButtons.OK, MessageBoxIcon.Information);
							return false;
						}
						// Only root-level index1.htm through index5.htm are matched. For example,
						// \index2.htm matches but \layout_source\index2.htm does not. Because the
						// earlier top-level copy placed the same files, none of these five remains
						// in the course root.
						if (FilesList[i].Equals(Path.DirectorySeparatorChar + "index1.htm") || FilesList[i].Equals(Path.DirectorySeparatorChar + "index2.htm") || FilesList[i].Equals(Path.DirectorySeparatorChar + "index3.htm") || FilesList[i].Equals(Path.DirectorySeparatorChar + "index4.htm") || FilesList[i].Equals(Path.DirectorySeparatorChar + "index5.htm"))
							File.Delete(destFile);
					}
				}

				// Reaching this point means every copy succeeded.
				return true;
			}
		}

		/// <summary>
		/// 创建课件的导航目录
		/// </summary>
		public void CreateCourseHtm() {
			// Navigation-page generation is delegated to BuildHtmTree using the same course
			// folder.
			BuildHtmTree bht = new BuildHtmTree(courseDirectory);
			bht.CreateCourseHtm();
		}
	}
}
