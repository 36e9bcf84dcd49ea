using System;
using System.Windows.Forms;

namespace CourseWare.Control
{
	/// <summary>
	/// Previews a media file in the player control: LoadVideo plays it from the start and DoStop
	/// stops it; Position and Playing tell the binding page where the player is.
	/// </summary>
	public class VideoPlay : UserControl
	{
		private AxWMPLib.AxWindowsMediaPlayer player;

		public VideoPlay()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.player = new AxWMPLib.AxWindowsMediaPlayer();
			this.SuspendLayout();
			// 
			// player
			// 
			this.player.Dock = System.Windows.Forms.DockStyle.Fill;
			this.player.Name = "player";
			// 
			// VideoPlay
			// 
			this.Controls.Add(this.player);
			this.Name = "VideoPlay";
			this.Size = new System.Drawing.Size(336, 328);
			this.ResumeLayout(false);
		}

		public void LoadVideo(string file)
		{
			player.URL = file;
		}

		public void DoStop()
		{
			player.Ctlcontrols.stop();
		}

		/// <summary>Seconds from the start of the file.</summary>
		public double Position
		{
			get { return player.Ctlcontrols.currentPosition; }
		}

		public bool Playing
		{
			get { return player.playState == WMPLib.WMPPlayState.wmppsPlaying; }
		}
	}
}
