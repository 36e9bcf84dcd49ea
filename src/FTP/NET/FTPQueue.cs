/*
 * Runs a queue of FTP transfers with at most maxThreads running at once. CheckQueue moves items
 * from queuedItems to transferringItems, gives each the queue's credentials and its UpdateStatus
 * callback, and starts a download or upload. UpdateStatus receives progress and end reports and
 * releases the slot. A failed item goes back on the queue until its Retries reaches 5, then the
 * form records it as a failure. Requeued items and list refreshes wait for the next CheckQueue
 * call.
 */
using System;
using System.Collections;

namespace FTP.NET 
{
	public class FTPQueue
	{
		public ArrayList queuedItems;
		public ArrayList transferringItems;
		public ArrayList abortedItems;
		private string host;
		private string user;
		private string password;
		private FTPNET form;
		private int totalThreads = 0;
		public int maxThreads = 3;
		private bool remoteNeedsRefresh = false;
		private bool localNeedsRefresh = false;

		public FTPQueue(string host, string user, string password, FTPNET form)
		{
			// UpdateStatus runs on the transfer threads, so the lists and the thread count are
			// changed there and on the form's thread at once.
			this.queuedItems = ArrayList.Synchronized(new ArrayList());
			this.transferringItems = ArrayList.Synchronized(new ArrayList());
			this.host = host;
			this.user = user;
			this.password = password;
			this.form = form;
		}

		public void CheckQueue()
		{
			// A list is reloaded only once nothing is waiting, so a batch of transfers causes one
			// refresh rather than one per file.
			if (localNeedsRefresh && queuedItems.Count == 0)
			{
				form.UpdateLocalList();
				localNeedsRefresh = false;
			}
			if (remoteNeedsRefresh && queuedItems.Count == 0)
			{
				form.UpdateRemoteList();
				remoteNeedsRefresh = false;
			}
			// A transfer holds one of the maxThreads slots from here until a COMPLETE or ERROR
			// status releases it.
			while (queuedItems.Count > 0 && totalThreads < maxThreads)
			{
				FTPItem item = (FTPItem)queuedItems[0];
				try
				{
					queuedItems.RemoveAt(0);
					System.Threading.Interlocked.Increment(ref totalThreads);
					System.Diagnostics.Debug.WriteLine("Total threads = " + totalThreads);
					item.delegateUpdateStatus = new UpdateStatus(this.UpdateStatus);
					item.TransferType = FTPTransferType.BINARY;
					item.user = user;
					item.password = password;
					this.transferringItems.Add(item);
					if (item.direction == FTPDirection.Down)
					{
						form.RemoveQueuedItem(item.remotePath);
						// This is the count after the increment, minus one, so a transfer started
						// while none run is given position 0.
						form.AddProgressBar(item.name, item.remotePath, totalThreads-1);
						item.GetRemoteFile();
					}
					else
					{
						form.RemoveQueuedItem(item.localPath);
						form.AddProgressBar(item.name, item.localPath, totalThreads-1);
						item.PutRemoteFile();
					}
				}
				catch (Exception)
				{
					// A transfer that could not start gives its slot back and counts as a failed
					// try, like a transfer that fails.
					item.Retries++;
					UpdateStatus(item, 0, FTPStatus.ERROR);
				}
			}
		}

		public void UpdateStatus(FTPItem item, long bytesTransferred, FTPStatus status)
		{
			switch (status)
			{
				case FTPStatus.TRANSFERRING:
					// Downloads are keyed on the form by remotePath and uploads by localPath.
					// AddProgressBar, UpdateProgress and RemoveProgressBar must all get the same
					// key for an item.
					if (item.direction == FTPDirection.Down)
						form.UpdateProgress(item.remotePath, bytesTransferred, item.size, System.DateTime.Now - item.startTime);
					else
						form.UpdateProgress(item.localPath, bytesTransferred, item.size, System.DateTime.Now - item.startTime);
					break;
				case FTPStatus.COMPLETE:
					System.Threading.Interlocked.Decrement(ref totalThreads);
					transferringItems.Remove(item);
					if (item.direction == FTPDirection.Down)
					{
						form.RemoveProgressBar(item.remotePath);
						// A download changes local files, so the local list is marked, and an
						// upload marks the remote list.
						localNeedsRefresh = true;
					}
					else
					{
						form.RemoveProgressBar(item.localPath);
						remoteNeedsRefresh = true;
					}
					break;
				case FTPStatus.ERROR:
					System.Threading.Interlocked.Decrement(ref totalThreads);
					transferringItems.Remove(item);
					if (item.direction == FTPDirection.Down)
						form.RemoveProgressBar(item.remotePath);
					else
						form.RemoveProgressBar(item.localPath);
					// Retries is not raised here. An item at 4 or fewer goes to the back of the
					// queue for a later CheckQueue to start.
					if (item.Retries >= 5)
					{
						if (item.direction == FTPDirection.Down)
							form.AddFailure(item.name, item.remotePath);
						else
							form.AddFailure(item.name, item.localPath);
					}
					else
					{
						queuedItems.Add(item);
					}
					break;
			}
		}

		public void KillAll()
		{
			queuedItems.Clear();
			// Walking backwards while transfer threads remove items can leave an index past the
			// end. The catch skips that index.
			for (int i = transferringItems.Count - 1; i >= 0; i--)
			{
				try
				{
					FTPItem item = (FTPItem)transferringItems[i];
					if (item != null)
					{
						item.Abort();
						if (item.direction == FTPDirection.Down)
							form.RemoveProgressBar(item.remotePath);
						else
							form.RemoveProgressBar(item.localPath);
					}
				}
				catch(System.ArgumentOutOfRangeException)
				{
					System.Console.WriteLine("That item is gone already");
				}
			}
			// Clears whatever entries the loop left behind.
			transferringItems.Clear();
		}
	}
}
