/*
 * Draws an owner-painted image button whose picture and background follow the mouse. Mouse enter
 * and leave set a hot flag, and mouse down and up set a pressed flag; each change invalidates, so
 * OnPaint redraws from those two flags. While hot, OnPaint fills and outlines the client area in
 * the highlight colour. It then picks the pressed, hot-track or normal image and reserves a strip
 * at the bottom for Text. The setters of the drawn values also invalidate, so a change shows at
 * once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CourseWare.Components
{
	public enum eButtonForm
	{
		Rectangle
	}

	public enum eTextAlign
	{
		Bottom
	}

	/// <summary>
	/// An image button: NormalImage, HottrackImage while the mouse is over it and PressedImage
	/// while it is held (each falling back to NormalImage), on HighlightColor while hot, with its
	/// Text below the image unless OnlyShowBitmap.
	/// </summary>
	public class ToolBarButton : System.Windows.Forms.Control
	{
		private Image normalImage;
		private Image hottrackImage;
		private Image pressedImage;
		private Color highlightColor = SystemColors.Highlight;
		private eButtonForm buttonForm = eButtonForm.Rectangle;
		private eTextAlign textAlign = eTextAlign.Bottom;
		private bool onlyShowBitmap;
		private string toolTip;
		/// <summary>
		/// One ToolTip component per button; the ToolTip property registers its text with it for
		/// this control.
		/// </summary>
		private System.Windows.Forms.ToolTip tip = new System.Windows.Forms.ToolTip();
		private bool hot;
		private bool pressed;

		public ToolBarButton()
		{
			// ResizeRedraw repaints everything on resize, because the image and text rectangles
			// are computed from Width and Height. Double buffering keeps the frequent hot and
			// pressed repaints from flickering. SupportsTransparentBackColor must be set before
			// BackColor can be Transparent on the next line.
			this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = Color.Transparent;
		}

		public Image NormalImage
		{
			get { return normalImage; }
			set { normalImage = value; Invalidate(); }
		}

		public Image HottrackImage
		{
			get { return hottrackImage; }
			set { hottrackImage = value; Invalidate(); }
		}

		public Image PressedImage
		{
			get { return pressedImage; }
			set { pressedImage = value; Invalidate(); }
		}

		public Color HighlightColor
		{
			get { return highlightColor; }
			set { highlightColor = value; Invalidate(); }
		}

		public eButtonForm ButtonForm
		{
			get { return buttonForm; }
			set { buttonForm = value; Invalidate(); }
		}

		public eTextAlign TextAlign
		{
			get { return textAlign; }
			set { textAlign = value; Invalidate(); }
		}

		public bool OnlyShowBitmap
		{
			get { return onlyShowBitmap; }
			set { onlyShowBitmap = value; Invalidate(); }
		}

		public string ToolTip
		{
			get { return toolTip; }
			set
			{
				toolTip = value;
				// The field only stores the text; the ToolTip component is what shows it.
				tip.SetToolTip(this, value);
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			hot = true;
			Invalidate();
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			hot = false;
			Invalidate();
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			pressed = true;
			Invalidate();
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			pressed = false;
			Invalidate();
			base.OnMouseUp(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// One pixel less on each side so the outline's right and bottom edges stay inside the
			// client area; a 40 x 40 button is outlined from 0 to 39.
			Rectangle area = new Rectangle(0, 0, Width - 1, Height - 1);
			if (hot)
			{
				using (Brush b = new SolidBrush(highlightColor))
					e.Graphics.FillRectangle(b, area);
				e.Graphics.DrawRectangle(SystemPens.Highlight, area);
			}
			// Pressed wins over hot. A missing pressed or hot-track image falls back to
			// normalImage through ??, so setting only NormalImage is enough.
			Image image = (pressed ? pressedImage : hot ? hottrackImage : null) ?? normalImage;
			// The text strip is zero high when only the bitmap is wanted or Text is empty,
			// otherwise the font height plus 4 pixels; a 12-pixel font reserves 16.
			int textHeight = onlyShowBitmap || Text == "" ? 0 : Font.Height + 4;
			if (image != null)
				e.Graphics.DrawImage(image, new Rectangle(4, 4, Width - 8, Height - 8 - textHeight));
			if (textHeight > 0)
			{
				StringFormat center = new StringFormat();
				center.Alignment = StringAlignment.Center;
				// The strip spans the full width and the text is centred horizontally in it.
				e.Graphics.DrawString(Text, Font, SystemBrushes.ControlText, new RectangleF(0, Height - textHeight, Width, textHeight), center);
			}
		}
	}

	/// <summary>The scrolling panel that holds the layout choices' image buttons.</summary>
	public class IconPanel : Panel
	{
	}
}
