// Stand-in for Microsoft Word and its interop assembly, Microsoft.Office.Interop.Word, which
// NuGet does not serve and which needs Word running. It holds a document as paragraphs of text
// (each ending in '\r', as in Word) and does what CourseWare's WordProcess asks of it: the
// selection types text and paragraphs at its place, a paragraph's range inserts around it, font
// and paragraph settings are kept, Find searches and replaces, and documents open from and save
// to files, as plain text or as HTML. Only the types and members WordProcess calls are here, so
// the real assembly can take its place.
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
	public enum WdSaveFormat { wdFormatDocument = 0, wdFormatHTML = 8 }

	public enum WdParagraphAlignment { wdAlignParagraphLeft = 0, wdAlignParagraphCenter = 1, wdAlignParagraphRight = 2 }

	public enum WdBreakType { wdPageBreak = 7 }

	public enum WdUnits { wdLine = 5, wdStory = 6, wdCell = 12 }

	public enum WdGoToItem { wdGoToBookmark = -1, wdGoToTable = 2 }

	public enum WdGoToDirection { wdGoToFirst = 1 }

	public enum WdColor { wdColorRed = 255 }

	public enum WdUnderline { wdUnderlineNone = 0, wdUnderlineSingle = 1 }

	public enum WdReplace { wdReplaceAll = 2 }

	public interface _Application
	{
		void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
	}

	public class ApplicationClass : _Application
	{
		private Documents documents;
		private Selection selection = new Selection();

		public ApplicationClass()
		{
			documents = new Documents(this);
		}

		public _Application Application { get { return this; } }

		public Documents Documents { get { return documents; } }

		public Selection Selection { get { return selection; } }

		public bool Visible { get; set; }

		/// <summary>
		/// Does nothing and ignores its arguments, whereas Word closes the application here, saving
		/// or discarding changes as SaveChanges asks.
		/// </summary>
		public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
		{
		}
	}

	public class Documents
	{
		private ApplicationClass app;

		internal Documents(ApplicationClass app)
		{
			this.app = app;
		}

		public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
		{
			// Ignores all four arguments and starts from empty text, where Word builds the
			// document from the template given, or from Normal.
			return new Document(app, "", null);
		}

		public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
			ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
			ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible,
			ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
		{
			// Reads the file as plain text whatever its format. Word parses .doc or .docx and
			// honours ReadOnly and the other options, which are all ignored here.
			return new Document(app, File.ReadAllText((string)FileName), (string)FileName);
		}
	}

	public class Document
	{
		internal ApplicationClass app;
		internal StringBuilder text;
		/// <summary>Every range that follows edits of the text, the selection among them.</summary>
		internal ArrayList ranges = new ArrayList();
		/// <summary>Formatting set through a range, as "start,end,Property=value".</summary>
		internal ArrayList marks = new ArrayList();
		private string path;
		private WdSaveFormat format = WdSaveFormat.wdFormatDocument;

		internal Document(ApplicationClass app, string content, string path)
		{
			this.app = app;
			this.path = path;
			text = new StringBuilder(content.Replace("\r\n", "\r").Replace('\n', '\r'));
			if (text.Length == 0 || text[text.Length - 1] != '\r')
				text.Append('\r');
		}

		public Characters Characters { get { return new Characters(text.Length); } }

		public void Activate()
		{
			app.Selection.Attach(this);
		}

		public Range Range(ref object Start, ref object End)
		{
			return new Range(this, Convert.ToInt32(Start), Convert.ToInt32(End));
		}

		public void Save()
		{
			SaveAs(path, format);
		}

		public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
			ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
			ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding,
			ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
		{
			SaveAs(FileName, FileFormat);
		}

		/// <summary>The late-bound form: a file name and, unless missing, a WdSaveFormat.</summary>
		public void SaveAs(object FileName, object FileFormat)
		{
			path = (string)FileName;
			if (FileFormat is WdSaveFormat)
				format = (WdSaveFormat)FileFormat;
			string[] paragraphs = text.ToString(0, text.Length - 1).Split('\r');
			// wdFormatDocument writes plain text with one line per paragraph, and HTML holds only
			// plain <p> text. Fonts, marks and alignment are never written, unlike in Word.
			if (format != WdSaveFormat.wdFormatHTML)
			{
				File.WriteAllText(path, string.Join(Environment.NewLine, paragraphs) + Environment.NewLine);
				return;
			}
			StringBuilder html = new StringBuilder("<html>\n<head><meta charset=\"utf-8\"></head>\n<body>\n");
			foreach (string p in paragraphs)
				html.Append("<p>" + WebUtility.HtmlEncode(p) + "</p>\n");
			File.WriteAllText(path, html.Append("</body>\n</html>\n").ToString());
		}

		/// <summary>
		/// Replaces start..end with s. A position after the change moves with it; a range end at
		/// an insertion point takes the new text in, a range start there does not.
		/// </summary>
		internal void Edit(int start, int end, string s)
		{
			text.Remove(start, end - start).Insert(start, s);
			foreach (Range r in ranges)
			{
				r.start = Shift(r.start, start, end, s.Length, false);
				r.end = Shift(r.end, start, end, s.Length, true);
			}
		}

		private static int Shift(int pos, int start, int end, int length, bool isEnd)
		{
			if (pos > end || (pos == end && (isEnd || start < end)))
				return pos + length - (end - start);
			if (pos > start)
				return isEnd ? start + length : start;
			return pos;
		}

		/// <summary>The paragraph holding pos, moved on by offset paragraphs; null past either end.</summary>
		internal Paragraph ParagraphAt(int pos, int offset)
		{
			ArrayList starts = new ArrayList();
			starts.Add(0);
			for (int i = 0; i < text.Length - 1; i++)
				if (text[i] == '\r')
					starts.Add(i + 1);
			int index = offset - 1;
			foreach (int start in starts)
				if (start <= pos)
					index++;
			if (pos < 0 || pos >= text.Length || index < 0 || index >= starts.Count)
				return null;
			int from = (int)starts[index];
			return new Paragraph(new Range(this, from, text.ToString().IndexOf('\r', from) + 1));
		}
	}

	public class Characters
	{
		private int count;

		internal Characters(int count)
		{
			this.count = count;
		}

		public int Count { get { return count; } }
	}

	public class Range
	{
		internal Document doc;
		internal int start;
		internal int end;
		private Font font;
		private Find find;

		internal Range(Document doc, int start, int end)
		{
			this.doc = doc;
			this.start = start;
			this.end = end;
			if (doc != null)
				doc.ranges.Add(this);
		}

		public Font Font { get { return font ?? (font = new Font(this)); } }

		public Find Find { get { return find ?? (find = new Find(this)); } }

		public void InsertBefore(string Text)
		{
			doc.Edit(start, start, Text);
		}

		public void InsertAfter(string Text)
		{
			doc.Edit(end, end, Text);
		}

		public void InsertParagraphBefore()
		{
			InsertBefore("\r");
		}

		public void InsertParagraphAfter()
		{
			InsertAfter("\r");
		}

		public void Select()
		{
			Selection selection = doc.app.Selection;
			if (selection.doc != doc)
				selection.Attach(doc);
			selection.start = start;
			selection.end = end;
		}
	}

	public class Selection : Range
	{
		private ParagraphFormat paragraphFormat = new ParagraphFormat();
		/// <summary>What, Which, Count and Name of the last GoTo.</summary>
		private object[] goTo;

		internal Selection() : base(null, 0, 0)
		{
		}

		internal void Attach(Document document)
		{
			doc = document;
			doc.ranges.Add(this);
			start = end = 0;
		}

		public ParagraphFormat ParagraphFormat { get { return paragraphFormat; } }

		public Paragraphs Paragraphs { get { return new Paragraphs(this); } }

		public void TypeText(string Text)
		{
			int at = start;
			doc.Edit(start, end, Text);
			start = end = at + Text.Length;
		}

		public void TypeParagraph()
		{
			TypeText("\r");
		}

		public void InsertBreak(ref object Type)
		{
			TypeText("\f");
		}

		public int HomeKey(ref object Unit, ref object Extend)
		{
			// Unit and Extend are ignored, so even wdLine goes to the document start, where Word
			// would go to the start of the line.
			start = end = 0;
			return 0;
		}

		public int EndKey(ref object Unit, ref object Extend)
		{
			start = end = doc.text.Length - 1;
			return 0;
		}

		public Range GoTo(ref object What, ref object Which, ref object Count, ref object Name)
		{
			// Records the request but leaves the selection where it is, where Word moves it to the
			// bookmark or table asked for.
			goTo = new object[] { What, Which, Count, Name };
			return this;
		}

		/// <summary>A document here has no tables, so there is no cell to move to.</summary>
		public int MoveRight(ref object Unit, ref object Count, ref object Extend)
		{
			return 0;
		}

		public int MoveLeft(ref object Unit, ref object Count, ref object Extend)
		{
			return 0;
		}

		/// <summary>A line here is a paragraph.</summary>
		public int MoveDown(ref object Unit, ref object Count, ref object Extend)
		{
			return MoveLine(Unit, 1);
		}

		public int MoveUp(ref object Unit, ref object Count, ref object Extend)
		{
			return MoveLine(Unit, -1);
		}

		private int MoveLine(object unit, int step)
		{
			Paragraph p = unit is WdUnits && (WdUnits)unit == WdUnits.wdLine ? doc.ParagraphAt(start, step) : null;
			if (p == null)
				return 0;
			start = end = p.Range.start;
			return 1;
		}
	}

	public class Paragraphs
	{
		private Range range;

		internal Paragraphs(Range range)
		{
			this.range = range;
		}

		public Paragraph First { get { return range.doc.ParagraphAt(range.start, 0); } }

		public Paragraph Last { get { return range.doc.ParagraphAt(Math.Max(range.start, range.end - 1), 0); } }
	}

	public class Paragraph
	{
		private Range range;

		internal Paragraph(Range range)
		{
			this.range = range;
		}

		public Range Range { get { return range; } }

		public Paragraph Next(ref object Count)
		{
			return range.doc.ParagraphAt(range.end, Steps(Count) - 1);
		}

		public Paragraph Previous(ref object Count)
		{
			return range.doc.ParagraphAt(range.start, -Steps(Count));
		}

		private static int Steps(object count)
		{
			return count is Missing ? 1 : Convert.ToInt32(count);
		}
	}

	public class Font
	{
		private Range range;
		private Hashtable values = new Hashtable();

		internal Font(Range range)
		{
			this.range = range;
		}

		public int Bold { get { return (int)Get("Bold", 0); } set { Set("Bold", value); } }

		public int Italic { get { return (int)Get("Italic", 0); } set { Set("Italic", value); } }

		public int Subscript { get { return (int)Get("Subscript", 0); } set { Set("Subscript", value); } }

		public int BoldBi { get { return (int)Get("BoldBi", 0); } set { Set("BoldBi", value); } }

		public float Size { get { return (float)Get("Size", 10f); } set { Set("Size", value); } }

		public string Name { get { return (string)Get("Name", ""); } set { Set("Name", value); } }

		public WdColor Color { get { return (WdColor)Get("Color", (WdColor)0); } set { Set("Color", value); } }

		public WdUnderline Underline { get { return (WdUnderline)Get("Underline", WdUnderline.wdUnderlineNone); } set { Set("Underline", value); } }

		public WdColor UnderlineColor { get { return (WdColor)Get("UnderlineColor", (WdColor)0); } set { Set("UnderlineColor", value); } }

		private object Get(string property, object unset)
		{
			return values.ContainsKey(property) ? values[property] : unset;
		}

		private void Set(string property, object value)
		{
			// Keeps the value only on this Font object and logs it in marks; the text is not
			// formatted. A Font taken from another Range over the same text reads the defaults,
			// unlike in Word.
			values[property] = value;
			if (range.doc != null)
				range.doc.marks.Add(range.start + "," + range.end + "," + property + "=" + value);
		}
	}

	public class ParagraphFormat
	{
		/// <summary>
		/// Stored values only: setting them changes no paragraph, unlike in Word.
		/// </summary>
		public WdParagraphAlignment Alignment { get; set; }

		public float FirstLineIndent { get; set; }

		public float LeftIndent { get; set; }

		public float RightIndent { get; set; }
	}

	public class Replacement
	{
		public string Text { get; set; }
	}

	public class Find
	{
		private Range range;
		private Replacement replacement = new Replacement();

		internal Find(Range range)
		{
			this.range = range;
		}

		public string Text { get; set; }

		public bool Forward { get; set; }

		public bool Found { get; private set; }

		public Replacement Replacement { get { return replacement; } }

		public void ClearFormatting()
		{
		}

		/// <summary>
		/// Finds FindText (or Text) after the last hit, or from the range's start, and moves the
		/// range onto it; with wdReplaceAll, replaces every hit within the range by ReplaceWith (or
		/// Replacement.Text) instead.
		/// </summary>
		public bool Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards,
			ref object MatchSoundsLike, ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format,
			ref object ReplaceWith, ref object Replace, ref object MatchKashida, ref object MatchDiacritics,
			ref object MatchAlefHamza, ref object MatchControl)
		{
			// Matching is ordinal and case-sensitive, and MatchCase, MatchWholeWord, Wrap and the
			// other options are ignored. Word ignores case unless MatchCase is true.
			string what = FindText is string ? (string)FindText : Text;
			if (string.IsNullOrEmpty(what))
				return Found = false;
			if (Replace is WdReplace && (WdReplace)Replace == WdReplace.wdReplaceAll)
			{
				string with = ReplaceWith is string ? (string)ReplaceWith : Replacement.Text ?? "";
				int count = 0;
				for (int at = Next(what, range.start, true); at >= 0; at = Next(what, at + with.Length, true))
				{
					range.doc.Edit(at, at + what.Length, with);
					count++;
				}
				return Found = count > 0;
			}
			int hit = Next(what, Found ? range.end : range.start, false);
			if (hit >= 0)
			{
				range.start = hit;
				range.end = hit + what.Length;
			}
			return Found = hit >= 0;
		}

		/// <summary>The next hit from a position, within the range or on to the document's end.</summary>
		private int Next(string what, int from, bool withinRange)
		{
			int at = range.doc.text.ToString().IndexOf(what, Math.Min(from, range.doc.text.Length), StringComparison.Ordinal);
			return at >= 0 && (!withinRange || at + what.Length <= range.end) ? at : -1;
		}
	}
}
