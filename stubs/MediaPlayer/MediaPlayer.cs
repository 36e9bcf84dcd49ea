// Stand-in for the Windows Media Player control (AxWMPLib.AxWindowsMediaPlayer and its WMPLib
// types), which needs Windows and a media renderer. It opens the file that URL names and "plays"
// it: it reports playing or stopped and a position that advances in seconds while playing, and
// shows the file, the state and the position in the control. It renders no picture or sound.
// Only the members CourseWare's VideoPlay uses are here, so the real control can take its place.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace WMPLib
{
	public enum WMPPlayState { wmppsUndefined = 0, wmppsStopped = 1, wmppsPlaying = 3 }

	public interface IWMPControls
	{
		void stop();

		double currentPosition { get; set; }
	}
}

namespace AxWMPLib
{
	public class AxWindowsMediaPlayer : System.Windows.Forms.Control, WMPLib.IWMPControls
	{
		private string url = "";
		private WMPLib.WMPPlayState state = WMPLib.WMPPlayState.wmppsUndefined;
		private double position;
		private DateTime started;
		private Timer timer = new Timer();

		public AxWindowsMediaPlayer()
		{
			this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
			this.BackColor = Color.Black;
			this.ForeColor = Color.White;
			timer.Interval = 1000;
			timer.Tick += delegate { Invalidate(); };
		}

		/// <summary>Opens the file and starts playing it from the beginning.</summary>
		public string URL
		{
			get { return url; }
			set
			{
				url = value;
				position = 0;
				try
				{
					File.OpenRead(value).Close();
					state = WMPLib.WMPPlayState.wmppsPlaying;
					started = DateTime.Now;
					timer.Start();
				}
				catch (Exception)
				{
					state = WMPLib.WMPPlayState.wmppsUndefined;
				}
				Invalidate();
			}
		}

		public WMPLib.IWMPControls Ctlcontrols { get { return this; } }

		public WMPLib.WMPPlayState playState { get { return state; } }

		void WMPLib.IWMPControls.stop()
		{
			if (state == WMPLib.WMPPlayState.wmppsPlaying)
				state = WMPLib.WMPPlayState.wmppsStopped;
			position = 0;
			timer.Stop();
			Invalidate();
		}

		/// <summary>Seconds from the start of the file.</summary>
		double WMPLib.IWMPControls.currentPosition
		{
			get { return state == WMPLib.WMPPlayState.wmppsPlaying ? position + (DateTime.Now - started).TotalSeconds : position; }
			set
			{
				position = value;
				started = DateTime.Now;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			TimeSpan at = TimeSpan.FromSeconds((int)Ctlcontrols.currentPosition);
			string text = Path.GetFileName(url) + "\n" + (state == WMPLib.WMPPlayState.wmppsPlaying ? "播放中" : "已停止") + "  " + at.ToString();
			using (Brush brush = new SolidBrush(ForeColor))
				e.Graphics.DrawString(text, Font, brush, 8, 8);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				timer.Dispose();
			base.Dispose(disposing);
		}
	}
}
