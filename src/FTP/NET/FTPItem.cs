/*
 * Holds one FTP entry's listing fields and does FTP work on it over raw TCP sockets. Each command
 * goes through Command, which writes a CRLF-ended line to the control connection and reads the
 * reply with ReadReply, throwing on 4xx or 5xx. Listings and transfers first send PASV and open a
 * data connection to the port it names. A transfer runs Login, TYPE, PASV and RETR or STOR on a
 * background thread and reports through delegateUpdateStatus. Abort closes the sockets to stop it.
 */
using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace FTP.NET
{
	public enum FTPDirection { Up, Down }

	public enum FTPStatus { TRANSFERRING, COMPLETE, ERROR }

	public enum FTPTransferType { BINARY, ASCII }

	/// <summary>
	/// Called on the transfer thread, not the UI thread, with the running byte total.
	/// </summary>
	public delegate void UpdateStatus(FTPItem item, long bytesTransferred, FTPStatus status);

	/// <summary>
	/// One remote or local entry, and the FTP work on it over plain TCP (RFC 959). The browsing
	/// commands use this item's control connection; a transfer opens its own on its own thread.
	/// </summary>
	public class FTPItem
	{
		public string name = "";
		public bool dir;
		public long size;
		public string date = "";
		public string time = "";
		public string remotePath = "";
		public string localPath = "";
		public FTPDirection direction;
		public string user = "";
		public string password = "";
		public FTPTransferType TransferType = FTPTransferType.BINARY;
		public UpdateStatus delegateUpdateStatus;
		public DateTime startTime;
		/// <summary>
		/// Counts failed transfers; Transfer increments it and nothing here resets it.
		/// </summary>
		public int Retries = 0;

		private string host;
		private int port;
		private TcpClient control;
		private StreamReader reader;
		private TcpClient data;
		/// <summary>
		/// Set by Abort so that the failure caused by closing its sockets is not reported as an
		/// error.
		/// </summary>
		private bool aborted;

		public FTPItem(string host, int port)
		{
			this.host = host;
			this.port = port;
		}

		#region Control connection
		public void Login(string user, string password)
		{
			control = new TcpClient(host, port);
			reader = new StreamReader(control.GetStream(), Encoding.UTF8);
			// Reads the server's greeting before the first command.
			ReadReply();
			// A 331 reply asks for a password; any other success reply means the user is logged in
			// without one.
			if(Command("USER " + user).StartsWith("331"))
				Command("PASS " + password);
		}

		/// <summary>
		/// Sends one command and returns the whole reply; a 4xx or 5xx reply throws with the
		/// server's text.
		/// </summary>
		private string Command(string command)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(command + "\r\n");
			control.GetStream().Write(bytes, 0, bytes.Length);
			return ReadReply();
		}

		private string ReadReply()
		{
			string line = reader.ReadLine();
			if(line == null)
				throw new IOException("The server closed the connection");
			string reply = line;
			// A multi-line reply runs from "123-" to a line that starts with "123 ".
			if(line.Length > 3 && line[3] == '-')
			{
				do
				{
					line = reader.ReadLine();
					if(line == null)
						throw new IOException("The server closed the connection");
					reply += "\n" + line;
				}
				while(!(line.Length > 3 && line.StartsWith(reply.Substring(0, 3)) && line[3] == ' '));
			}
			// Only the first line's code decides; 1xx, 2xx and 3xx replies are returned.
			if(reply[0] == '4' || reply[0] == '5')
				throw new Exception(reply);
			return reply;
		}

		public string System()
		{
			return Command("SYST");
		}

		public void Chdir(string path)
		{
			Command("CWD " + path);
		}

		public string Pwd()
		{
			string reply = Command("PWD");
			// From 257 "/home/x" is current, the quotes at 4 and 12 give Substring(5, 7), which is
			// /home/x.
			return reply.Substring(reply.IndexOf('"') + 1, reply.LastIndexOf('"') - reply.IndexOf('"') - 1);
		}

		public string[] Dir(string path, bool full)
		{
			OpenData();
			try
			{
				// The listing is read after the preliminary reply; the server closing the data
				// socket marks its end.
				Command((full ? "LIST " : "NLST ") + path);
				ArrayList lines = new ArrayList();
				StreamReader listing = new StreamReader(data.GetStream(), Encoding.UTF8);
				string line;
				while((line = listing.ReadLine()) != null)
					if(line != "")
						lines.Add(line);
				CloseData();
				// Reads the completion reply that follows the closed data connection; the finally
				// block's second CloseData does nothing, because data is already null.
				ReadReply();
				return (string[])lines.ToArray(typeof(string));
			}
			finally
			{
				CloseData();
			}
		}

		public void Mkdir(string path)
		{
			Command("MKD " + path);
		}

		public void Rmdir(string path)
		{
			Command("RMD " + path);
		}

		public void Delete(string path)
		{
			Command("DELE " + path);
		}

		public void Rename(string from, string to)
		{
			Command("RNFR " + from);
			Command("RNTO " + to);
		}

		public void NoOp()
		{
			Command("NOOP");
		}

		public void Quit()
		{
			try
			{
				// A 4xx or 5xx reply still throws, after finally has closed the sockets.
				Command("QUIT");
			}
			catch(IOException)
			{
				// The server has closed the connection already, so there is nothing left to end.
			}
			finally
			{
				Close();
			}
		}

		private void Close()
		{
			CloseData();
			if(control != null)
				control.Close();
			control = null;
		}

		/// <summary>
		/// Passive mode: the "227 ... (h1,h2,h3,h4,p1,p2)" reply names the port to connect to on
		/// the control connection's host.
		/// </summary>
		private void OpenData()
		{
			string reply = Command("PASV");
			string[] n = reply.Substring(reply.IndexOf('(') + 1, reply.IndexOf(')') - reply.IndexOf('(') - 1).Split(',');
			// Example: "(h1,h2,h3,h4,19,137)" gives port 19*256+137 = 5001.
			data = new TcpClient(host, Int32.Parse(n[4]) * 256 + Int32.Parse(n[5]));
		}

		private void CloseData()
		{
			if(data != null)
				data.Close();
			data = null;
		}
		#endregion

		#region Transfers
		public void GetRemoteFile()
		{
			Start(true);
		}

		public void PutRemoteFile()
		{
			Start(false);
		}

		public void Abort()
		{
			aborted = true;
			// Closing both sockets makes the transfer thread's blocking Read or Write throw, which
			// ends the transfer.
			Close();
		}

		private void Start(bool download)
		{
			// Reset before the thread starts, so an earlier Abort does not silence this transfer.
			aborted = false;
			Thread thread = new Thread(download ? new ThreadStart(Download) : new ThreadStart(Upload));
			thread.IsBackground = true;
			thread.Start();
		}

		private void Download()
		{
			Transfer(true);
		}

		private void Upload()
		{
			Transfer(false);
		}

		private void Transfer(bool download)
		{
			startTime = DateTime.Now;
			long bytes = 0;
			Stream file = null;
			try
			{
				Login(user, password);
				Command(TransferType == FTPTransferType.BINARY ? "TYPE I" : "TYPE A");
				OpenData();
				Command((download ? "RETR " : "STOR ") + remotePath);
				// Opened only after RETR or STOR is accepted, so a refused download leaves no
				// local file.
				file = download ? (Stream)File.Create(localPath) : File.OpenRead(localPath);
				Stream from = download ? data.GetStream() : file;
				Stream to = download ? file : data.GetStream();
				byte[] buffer = new byte[8192];
				int n;
				while((n = from.Read(buffer, 0, buffer.Length)) > 0)
				{
					to.Write(buffer, 0, n);
					bytes += n;
					// Reports the cumulative count after each chunk of up to 8192 bytes.
					delegateUpdateStatus(this, bytes, FTPStatus.TRANSFERRING);
				}
				file.Close();
				// Closing the data socket ends an upload for the server, which then sends the
				// completion reply read next.
				CloseData();
				ReadReply();
				Quit();
			}
			catch(Exception)
			{
				if(file != null)
					file.Close();
				Close();
				// An aborted transfer was taken off the queue by its caller and reports nothing.
				if(!aborted)
				{
					Retries++;
					delegateUpdateStatus(this, bytes, FTPStatus.ERROR);
				}
				return;
			}
			// Reached only when the try block finished without an exception.
			delegateUpdateStatus(this, bytes, FTPStatus.COMPLETE);
		}
		#endregion
	}
}
