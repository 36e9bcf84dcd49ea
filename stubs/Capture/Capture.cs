// Stand-in for a video and audio capture device and its DirectShow driver library
// (DirectX.Capture with DShowNET), which need Windows and capture hardware. Filters lists one
// stand-in video and audio input device and one video and audio compressor. A Capture keeps the
// settings set on it, paints a plain picture into its PreviewWindow while one is set, and records
// by writing its file with the devices, the settings and the length recorded (no real video).
// The device has no TV tuner. Only the members CourseWare uses are here, so the real library can
// take its place.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CourseWare.Control.DirectX.Capture.DShowNET
{
	public enum TunerInputType { Cable, Antenna }
}

namespace CourseWare.Control.DirectX.Capture
{
	public class Filter
	{
		public string Name;

		public Filter(string name)
		{
			Name = name;
		}
	}

	public class FilterCollection : CollectionBase
	{
		internal FilterCollection(string name)
		{
			List.Add(new Filter(name));
		}

		public Filter this[int index] { get { return (Filter)List[index]; } }
	}

	/// <summary>The devices and compressors on this machine: one stand-in of each kind.</summary>
	public class Filters
	{
		public FilterCollection VideoInputDevices = new FilterCollection("Stand-in Video Device");
		public FilterCollection AudioInputDevices = new FilterCollection("Stand-in Audio Device");
		public FilterCollection VideoCompressors = new FilterCollection("Stand-in Video Codec");
		public FilterCollection AudioCompressors = new FilterCollection("Stand-in Audio Codec");
	}

	public class Source
	{
		public string Name;

		public Source(string name)
		{
			Name = name;
		}
	}

	public class SourceCollection : CollectionBase
	{
		internal SourceCollection(bool device, params string[] names)
		{
			if (device)
				foreach (string name in names)
					List.Add(new Source(name));
		}

		public Source this[int index] { get { return (Source)List[index]; } }
	}

	public class PropertyPage
	{
		public string Name;
		private string settings;

		internal PropertyPage(string name, string settings)
		{
			Name = name;
			this.settings = settings;
		}

		public void Show(System.Windows.Forms.Control owner)
		{
			MessageBox.Show(owner, settings, Name);
		}
	}

	public class PropertyPageCollection : CollectionBase
	{
		public PropertyPage this[int index] { get { return (PropertyPage)List[index]; } }

		internal void Add(PropertyPage page)
		{
			List.Add(page);
		}
	}

	public class Tuner
	{
		public int Channel { get; set; }

		public DShowNET.TunerInputType InputType { get; set; }
	}

	public class VideoCapabilities
	{
		public Size MinFrameSize = new Size(160, 120);
		public Size MaxFrameSize = new Size(1024, 768);
		public double MinFrameRate = 15;
		public double MaxFrameRate = 59.994;
	}

	public class AudioCapabilities
	{
		public int MinimumChannels = 1;
		public int MaximumChannels = 2;
		public int MinimumSamplingRate = 8000;
		public int MaximumSamplingRate = 44100;
		public int MinimumSampleSize = 8;
		public int MaximumSampleSize = 16;
	}

	public class Capture : IDisposable
	{
		private Filter videoDevice;
		private Filter audioDevice;
		private SourceCollection videoSources;
		private SourceCollection audioSources;
		private PropertyPageCollection propertyPages = new PropertyPageCollection();
		private System.Windows.Forms.Control previewWindow;
		private DateTime recordingSince;

		public Filter VideoCompressor;
		public Filter AudioCompressor;
		public Source VideoSource;
		public Source AudioSource;
		public double FrameRate = 25;
		public Size FrameSize = new Size(320, 240);
		public short AudioChannels = 1;
		public int AudioSamplingRate = 44100;
		public short AudioSampleSize = 16;
		public string Filename;
		public VideoCapabilities VideoCaps = new VideoCapabilities();
		public AudioCapabilities AudioCaps = new AudioCapabilities();
		public event EventHandler CaptureComplete;

		public Capture(Filter videoDevice, Filter audioDevice)
		{
			this.videoDevice = videoDevice;
			this.audioDevice = audioDevice;
			videoSources = new SourceCollection(videoDevice != null, "Composite", "S-Video");
			audioSources = new SourceCollection(audioDevice != null, "Line", "Microphone");
			if (videoDevice != null)
			{
				VideoSource = videoSources[0];
				propertyPages.Add(new PropertyPage(videoDevice.Name, "Stand-in video device: no settings of its own."));
			}
			if (audioDevice != null)
			{
				AudioSource = audioSources[0];
				propertyPages.Add(new PropertyPage(audioDevice.Name, "Stand-in audio device: no settings of its own."));
			}
		}

		public Filter VideoDevice { get { return videoDevice; } }

		public Filter AudioDevice { get { return audioDevice; } }

		public SourceCollection VideoSources { get { return videoSources; } }

		public SourceCollection AudioSources { get { return audioSources; } }

		public PropertyPageCollection PropertyPages { get { return propertyPages; } }

		public Tuner Tuner
		{
			get { throw new NotSupportedException("The capture device has no TV tuner."); }
		}

		/// <summary>The control the preview is painted into; null for none.</summary>
		public System.Windows.Forms.Control PreviewWindow
		{
			get { return previewWindow; }
			set
			{
				if (previewWindow != null)
				{
					previewWindow.Paint -= new PaintEventHandler(PaintPreview);
					previewWindow.Invalidate();
				}
				previewWindow = value;
				if (previewWindow != null)
				{
					previewWindow.Paint += new PaintEventHandler(PaintPreview);
					previewWindow.Invalidate();
				}
			}
		}

		/// <summary>
		/// Only notes the time for the Seconds line that Stop writes. Nothing is captured in
		/// between, whereas the real Start begins recording to Filename.
		/// </summary>
		public void Start()
		{
			recordingSince = DateTime.Now;
		}

		/// <summary>Writes Filename and raises CaptureComplete.</summary>
		public void Stop()
		{
			File.WriteAllText(Filename, "Stand-in capture\r\nVideo: " + Describe(videoDevice, VideoSource == null ? "" : VideoSource.Name)
				+ "\r\nAudio: " + Describe(audioDevice, AudioSource == null ? "" : AudioSource.Name)
				+ "\r\nFrame: " + FrameSize.Width + "x" + FrameSize.Height + " at " + FrameRate + " fps"
				+ "\r\nSound: " + AudioChannels + " channels, " + AudioSamplingRate + " Hz, " + AudioSampleSize + " bit"
				+ "\r\nSeconds: " + (int)(DateTime.Now - recordingSince).TotalSeconds + "\r\n");
			if (CaptureComplete != null)
				CaptureComplete(this, EventArgs.Empty);
		}

		public void Dispose()
		{
			PreviewWindow = null;
		}

		private static string Describe(Filter device, string source)
		{
			return device == null ? "none" : device.Name + " (" + source + ")";
		}

		private void PaintPreview(object sender, PaintEventArgs e)
		{
			System.Windows.Forms.Control window = (System.Windows.Forms.Control)sender;
			e.Graphics.FillRectangle(Brushes.DimGray, window.ClientRectangle);
			e.Graphics.DrawString("Preview: " + Describe(videoDevice, VideoSource == null ? "" : VideoSource.Name)
				+ "\n" + FrameSize.Width + " x " + FrameSize.Height, window.Font, Brushes.White, 8, 8);
		}
	}
}
