using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

namespace Tests
{
	/// <summary>
	/// CourseWare copies its templates from beside the running program (Application.StartupPath),
	/// which under the test host is the host's own folder. Such a test runs again in a process of
	/// its own started from this assembly (mono Tests.exe Class.Method), beside the templates that
	/// the build copies here, and passes when that run does. Its settings start the course folder
	/// dialog in a new folder.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.exe");
			if (AppDomain.CurrentDomain.IsDefaultAppDomain())
			{
				// The test runs in a domain whose config file holds the program's settings.
				AppDomainSetup setup = new AppDomainSetup();
				setup.ApplicationBase = Path.GetDirectoryName(exe);
				setup.ConfigurationFile = Path.Combine(Temp.Folder(), "program.config");
				File.WriteAllText(setup.ConfigurationFile, File.ReadAllText(exe + ".config").Replace("<configuration>",
					"<configuration><appSettings><add key=\"CourseWare\" value=\"" + Temp.Folder() + "\" /></appSettings>"));
				return AppDomain.CreateDomain("program", null, setup).ExecuteAssembly(exe, args);
			}
			string[] test = args[0].Split('.');
			Type type = typeof(Program).Assembly.GetType("Tests." + test[0]);
			try
			{
				type.GetMethod(test[1]).Invoke(Activator.CreateInstance(type), null);
				return 0;
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
				return 1;
			}
		}

		/// <summary>False in the program's own process; elsewhere runs the calling test there.</summary>
		public static bool Elsewhere(Type test, [CallerMemberName] string method = null)
		{
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.exe");
			if (Path.GetFullPath(Environment.GetCommandLineArgs()[0]) == exe)
				return false;
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + test.Name + "." + method);
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			using (Process run = Process.Start(start))
			{
				string output = run.StandardOutput.ReadToEnd();
				run.WaitForExit();
				Assert.True(run.ExitCode == 0, output);
			}
			return true;
		}
	}
}
