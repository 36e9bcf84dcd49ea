using System;
using System.Collections.Specialized;
using System.Configuration;

namespace CourseWare.Struct
{
	/// <summary>
	/// The program's settings from its config file (CourseWare.exe.config): "CourseWare" and
	/// "CourseWareZip" are the folders the course and zip dialogs start in, empty for none.
	/// </summary>
	public class ConfigUtils
	{
		public static NameValueCollection Values
		{
			get { return ConfigurationManager.AppSettings; }
		}
	}
}
