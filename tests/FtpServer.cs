/*
 * Runs pyftpdlib as a child process on a free loopback port and returns from the constructor only
 * once the server accepts TCP connections, so tests talk to a real FTP server. The server serves
 * Root, and tests place files there through File. Dispose kills the process and waits for it to
 * exit. Temp.Folder makes a fresh directory under the system temp path, which tests use both as
 * server roots and as local folders.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Tests
{
	/// <summary>
	/// Debian's pyftpdlib on 127.0.0.1 over a new temporary folder: user "user", password "pass",
	/// with write rights unless readOnly.
	/// </summary>
	public class FtpServer : IDisposable
	{
		/// <summary>
		/// The folder is created by this initializer before the constructor body runs, so it exists
		/// when pyftpdlib is given it with -d.
		/// </summary>
		public readonly string Root = Temp.Folder();
		public readonly int Port;
		readonly Process process;

		public FtpServer(bool readOnly = false)
		{
			// Port 0 lets the OS choose a free port; the listener is stopped at once so pyftpdlib
			// can bind that port.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			Port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			process = Process.Start(new ProcessStartInfo("/usr/bin/python3",
				"-m pyftpdlib -i 127.0.0.1 -p " + Port + " -u user -P pass -d " + Root + (readOnly ? "" : " -w"))
				{ UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
			// An empty handler with asynchronous reading keeps stderr drained, so the server's log
			// output cannot fill the pipe.
			process.ErrorDataReceived += delegate { };
			process.BeginErrorReadLine();
			// Up to 102 connection attempts with 100 ms pauses (i runs 0 to 101, rethrowing once i
			// exceeds 100), about ten seconds before the SocketException escapes.
			for (int i = 0; ; i++)
			{
				try
				{
					new TcpClient("127.0.0.1", Port).Close();
					return;
				}
				catch (SocketException)
				{
					if (i > 100)
						throw;
					Thread.Sleep(100);
				}
			}
		}

		public string File(string relative, string text)
		{
			string path = Path.Combine(Root, relative);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			// Qualified because this class's own File method hides System.IO.File here.
			System.IO.File.WriteAllText(path, text);
			return path;
		}

		public void Dispose()
		{
			process.Kill();
			process.WaitForExit();
		}
	}

	public static class Temp
	{
		public static string Folder()
		{
			string path = Path.Combine(Path.GetTempPath(), "t" + Guid.NewGuid().ToString("N").Substring(0, 8));
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
