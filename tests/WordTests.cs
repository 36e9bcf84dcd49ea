/*
 * Tests each WordProcess operation through the Word interop types, mostly on plain text files
 * written into Temp.Folder(). Most tests open such a file, act on it, then save or inspect the
 * result through reflection on private fields. The find test answers its result message box
 * through Ui.Dialogs.
 */
using System;
using System.IO;
using System.Reflection;
using CourseWare.OfficeProcess;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace Tests
{
	public class WordTests
	{
		static string Document(string text)
		{
			// Every call rewrites the same doc.txt, so a test that calls this twice works on one
			// file.
			string file = Path.Combine(Temp.Folder(), "doc.txt");
			File.WriteAllText(file, text);
			return file;
		}

		[Fact]
		public void InsertTextBySelection_SavesADatedDocumentOfTheParagraphs()
		{
			string file = Path.Combine(Temp.Folder(), "out.doc");
			Assert.True(new WordProcess().InsertTextBySelection("a$b$c", file));
			// The first line holds the header and today's date, then one line per $-separated
			// segment.
			Assert.Equal(new[] { "今天是：" + DateTime.Now.ToString("yyyy-MM-dd"), "a", "b", "c" }, File.ReadAllLines(file));

			// The rule after the ninth segment follows its text, and the tenth comes after it.
			Assert.True(new WordProcess().InsertTextBySelection("1$2$3$4$5$6$7$8$9$10", file));
			string[] lines = File.ReadAllLines(file);
			// The header shifts segment n to index n: lines[9] is "9" plus six "━━━━" groups, and
			// lines[10] is "10".
			Assert.Equal(new[] { "8", "9" + string.Concat(System.Linq.Enumerable.Repeat("━━━━", 6)), "10" }, new[] { lines[8], lines[9], lines[10] });
		}

		[Fact]
		public void EmptyTextOrFileName_ReturnsFalse()
		{
			WordProcess word = new WordProcess();
			Assert.False(word.InsertTextBySelection("", "x.doc"));
			Assert.False(word.Open(""));
			Assert.False(word.SaveAs(""));
			Assert.False(word.WordToHtml(""));
			// No Open succeeded, so no document was ever set.
			Assert.Null(word.Document);
		}

		[Fact]
		public void WordToHtml_WritesTheTextAsHtml_ThenQuitThrowsUnderMono()
		{
			string html = Path.Combine(Temp.Folder(), "out.html");
			Assert.Throws<ArgumentException>(() => new WordProcess().WordToHtml(Document("one\n<two>"), html));
			// The HTML is checked after the throw, so it must be written before the throw: one
			// paragraph per line, with < and > escaped.
			Assert.Contains("<p>one</p>\n<p>&lt;two&gt;</p>", File.ReadAllText(html));
		}

		[Fact]
		public void FindInAllDocument_MarksAndCountsEveryHit()
		{
			WordProcess word = new WordProcess();
			Assert.True(word.Open(Document("dolor sit\ndolor, dolor")));
			// Clicks OK on the first modal form and records its text in Seen; disposing stops the
			// timer.
			Ui.Dialogs d = new Ui.Dialogs(f => Ui.Click(f, "OK"));
			using (d)
				word.FindInAllDocument("dolor");
			Assert.Equal("dolor found 3 times.", d.Seen[0]);
			System.Collections.ArrayList marks = (System.Collections.ArrayList)typeof(Word.Document).GetField("marks", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(word.Document);
			// Worked offsets: "dolor sit\n" is 10 characters, so hits span 0–5, 10–15 and 17–22,
			// each marked red, then bold.
			Assert.Equal(new object[] { "0,5,Color=wdColorRed", "0,5,Bold=600", "10,15,Color=wdColorRed", "10,15,Bold=600", "17,22,Color=wdColorRed", "17,22,Bold=600" }, marks.ToArray());
		}

		[Fact]
		public void ExecuteReplace_ReplacesEveryHitOfTheFindsText()
		{
			string file = Document("x and x\nx");
			WordProcess word = new WordProcess();
			word.Open(file);
			object start = 0, end = word.Document.Characters.Count;
			Word.Find find = word.Document.Range(ref start, ref end).Find;
			find.Text = "x";
			find.Replacement.Text = "yy";
			Assert.True(word.ExecuteReplace(find));
			// Saves over the source file so re-reading it shows the replacements.
			word.SaveAs(file);
			Assert.Equal(new[] { "yy and yy", "yy" }, File.ReadAllLines(file));
		}

		[Fact]
		public void Helpers_UnderlineMoveByParagraphAndGoToTheNthTable()
		{
			string file = Document("first\nsecond\nthird");
			WordProcess word = new WordProcess();
			word.Open(file);
			word.SetFont("Underlined");
			Assert.Equal(Word.WdUnderline.wdUnderlineSingle, word.Application.Selection.Font.Underline);
			word.SetFont();
			Assert.Equal(Word.WdUnderline.wdUnderlineNone, word.Application.Selection.Font.Underline);

			Word.Paragraph para = word.GoToFirstParagraph();
			object one = 1;
			// Two steps of one paragraph reach "third"; one step back reaches "second".
			word.GoToNextParagraph(ref para, ref one);
			word.GoToNextParagraph(ref para, ref one);
			word.InsertTextBeforeByParagraph(para, "3:");
			word.GoToPreviousParagraph(ref para, ref one);
			word.InsertTextBeforeByParagraph(para, "2:");
			word.SaveAs(file);
			Assert.Equal(new[] { "first", "2:second", "3:third" }, File.ReadAllLines(file));

			word.GoToTheTable(2);
			object[] goTo = (object[])typeof(Word.Selection).GetField("goTo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(word.Application.Selection);
			// GoToTheTable's item, direction and count are read from the selection's private goTo
			// field.
			Assert.Equal(new object[] { Word.WdGoToItem.wdGoToTable, Word.WdGoToDirection.wdGoToFirst, 2 }, new object[] { goTo[0], goTo[1], goTo[2] });
		}
	}
}
