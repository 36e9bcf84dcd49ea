/*
 * Wraps one Word application, driven through COM interop, to create, open, save and convert
 * documents and to edit text at the current selection. The constructor starts Word, the Open
 * overloads set the current document that SaveAs, Save and FindInAllDocument act on, and the
 * formatting and navigation helpers act on the application's Selection, so each result depends on
 * where earlier calls left that selection. Quit quits Word, releases both COM references and nulls
 * them. The failure paths of Open, SaveAs and InsertTextBySelection call Quit, and WordToHtml
 * always does, so after any of these the instance cannot be reused. Save-as and error paths show
 * Windows Forms dialogs.
 */
using System;
using System.Data;
using System.Reflection;
using System.IO;
using System.Runtime;
using System.Runtime.InteropServices;

using System.Windows.Forms;

using Word = Microsoft.Office.Interop.Word;

namespace CourseWare.OfficeProcess
{
    /// <summary>
    /// Each instance owns the Word application created in its constructor and tracks at most one
    /// current document; a later Open replaces oDoc with the new document.
    /// </summary>
    public class WordProcess
    {
        /// <summary>
        /// Folder prefix for the generated default file names; it is joined to the name by plain
        /// concatenation, so it has to end in a path separator.
        /// </summary>
        private const string strSavePath = "F:\\";
        /// <summary>
        /// Extension appended to the timestamp name built by InsertTextBySelection(string).
        /// </summary>
        private const string PostfixForWord = ".doc";
        /// <summary>
        /// Extension appended to the timestamp name built by WordToHtml(string).
        /// </summary>
        private const string PostfixForHtml = ".Html";
        /// <summary>
        /// Set in the constructor and set to null by Quit; most members dereference it without a
        /// check, so they need a live instance.
        /// </summary>
        private Word.ApplicationClass oWordApplic;
        /// <summary>
        /// Null until an Open call succeeds and null again after Quit; SaveAs, Save and
        /// FindInAllDocument use it directly, so a document must be opened first.
        /// </summary>
        private Word.Document oDoc;
        /// <summary>
        /// Word starts as soon as the object is built, before any document exists; visibility
        /// changes only through SetVisible and Open(string, bool).
        /// </summary>
        public WordProcess()
        {
            oWordApplic = new Word.ApplicationClass();
        }
        #region Initialization

        /// <summary>
        /// Returns the current document, or null before a successful Open or after Quit; callers
        /// can take Range or Find objects from it for the search helpers.
        /// </summary>
        public Word.Document Document
        {
            get
            {
                return oDoc;
            }
        }
        /// <summary>
        /// Returns the live COM application; a reference kept past Quit points to a released
        /// object.
        /// </summary>
        public Word.ApplicationClass Application
        {
            get
            {
                return oWordApplic;
            }
        }
        /// <summary>
        /// 垃圾回收
        /// </summary>
        private void GCForQuit()
        {
            // Missing.Value fills each of the three optional Quit parameters, so Word applies its
            // own defaults for all of them.
            Object oMissing = Missing.Value;

            // A second Quit finds the application released already and leaves it at that.
            if (oWordApplic != null)
                ((Word._Application)oWordApplic.Application).Quit(ref oMissing, ref oMissing, ref oMissing);


            // The document reference is released before the application that owns it, and both
            // fields are nulled so a second call skips these blocks.
            if (oDoc != null)
            {
                Marshal.ReleaseComObject(oDoc); oDoc = null;
            }
            if (oWordApplic != null)
            {
                Marshal.ReleaseComObject(oWordApplic); oWordApplic = null;
            }
            // Forces a collection so runtime wrappers that still hold COM references are reclaimed
            // now rather than later.
            GC.Collect();
        }

        /// <summary>
        /// 另存为文件（word）
        /// </summary>
        /// <returns></returns>
        private string SaveFileName(string strDefaultExt, string strFilter)
        {
            // Stays empty when the dialog is cancelled; SaveAs(string) treats the empty string as
            // failure and returns false without touching the document.
            string strFileName = "";
            SaveFileDialog sfd = new SaveFileDialog();
            // DefaultExt is appended when the user types a name without an extension.
            sfd.DefaultExt = strDefaultExt;
            // Filter uses the "description|pattern" form of SaveFileDialog.
            sfd.Filter = strFilter;
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                strFileName = sfd.FileName;
            }
            return strFileName;
        }
        /// <summary>
        /// 另存为(HTML)
        /// </summary>
        /// <returns></returns>
        private string SaveFileToHtmlForName()
        {

            string strFileName = "";
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.DefaultExt = "Html";
            sfd.Filter = "html文件 (*.html)|*.htm";
            // Only an OK result yields a file name; any other result returns the empty string.
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                strFileName = sfd.FileName;
            }
            return strFileName;
        }
        /// <summary>
        /// 保存文件
        /// </summary>
        private void Save()
        {
            // Writes oDoc in place, so an Open call has to have set oDoc first.
            oDoc.Save();
        }
        public void SetVisible(bool InEnabled)
        {
            oWordApplic.Visible = InEnabled;
        }
        #endregion

        #region Operation On File
        /// <summary>
        /// 建立word文件
        /// </summary>
        /// <returns></returns>
        public bool Open()
        {
            // Becomes true only once the document is added and activated; any exception leaves it
            // false.
            bool blnOpen = false;
            try
            {
                Object oMissing = Missing.Value;
                // All four Add arguments are missing, so Word creates a blank document from its
                // default template.
                oDoc = oWordApplic.Documents.Add(ref oMissing, ref oMissing, ref oMissing, ref oMissing);
                // Activate makes the new document the one whose Selection the selection-based
                // helpers edit.
                oDoc.Activate();
                blnOpen = true;
            }
            catch
            {
                // After any failure Quit releases the application. Every later call on this
                // instance but Quit then fails because oWordApplic is null.
                Quit();
            }
            return blnOpen;
        }

        /// <summary>
        /// 结束操作
        /// </summary>
        public void Quit()
        {
            // GCForQuit checks both fields for null, so Quit can run again after an earlier Quit.
            GCForQuit();
            GC.Collect();
        }
        /// <summary>
        /// 打开具体文件(默认显示文件)
        /// </summary>
        /// <param name="strFileName">文件名称</param>
        /// <returns></returns>
        public bool Open(string strFileName)
        {
            // Opens the file and makes Word visible.
            return Open(strFileName, true);
        }
        /// <summary>
        /// 打开具体文件（是否显示文件）
        /// </summary>
        /// <param name="strFileName">文件名称</param>
        /// <param name="isEnabled">文件是否显示</param>
        /// <returns></returns>
        public bool Open(string strFileName, bool isEnabled)
        {
            bool blnOpen = false;
            // A null or empty name returns false before Word is touched, and Quit is not called,
            // so the application stays usable.
            if (strFileName == null || strFileName == "")
            {
                return blnOpen;
            }
            try
            {
                Object oFileName = strFileName;
                // Passed in the third argument, ReadOnly; false opens the file for editing.
                Object oValueRealOp = false;
                // Passed in the thirteenth argument, OpenAndRepair, with the value false.
                Object oValueCanEdit = false;

                Object oMissing = Missing.Value;
                oDoc = oWordApplic.Documents.Open(ref oFileName, ref oMissing, ref oValueRealOp, ref oMissing, ref oMissing, ref oMissing,
                  ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oValueCanEdit, ref oMissing,
                  ref oMissing, ref oMissing);
                // Activating the opened document points Selection-based calls at it rather than at
                // any document opened earlier.
                oDoc.Activate();
                // Visibility is set only after the open succeeds; WordToHtml passes false to
                // convert without showing Word.
                oWordApplic.Visible = isEnabled;
                blnOpen = true;

            }
            catch
            {
                // Any failure while opening, such as a missing file, quits Word and returns false.
                Quit();
            }
            return blnOpen;
        }

        /// <summary>
        /// 对当前Word中内容保存
        /// </summary>
        /// <returns></returns>
        public bool SaveAs()
        {
            // Opens a save dialog limited to .doc files; cancelling gives the empty name, so this
            // returns false.
            return SaveAs(SaveFileName("doc", "doc文件 (*.doc)|*.doc"));
        }
        /// <summary>
        /// 对当前Word内容保存（指定文件名称）
        /// </summary>
        /// <param name="strFileName">另存的名称</param>
        /// <returns></returns>
        public bool SaveAs(string strFileName)
        {
            bool blnSaveas = false;
            // Empty or null names return false without calling Quit.
            if (strFileName == null || strFileName == "")
            {
                return blnSaveas;
            }
            try
            {
                Object oMissing = Missing.Value;

                Object oSaveFileName = strFileName;
                // Only the file name is given; every other SaveAs option is left missing, so
                // Word's defaults apply.
                oDoc.SaveAs(ref oSaveFileName, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                    ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                    ref oMissing, ref oMissing, ref oMissing);

                blnSaveas = true;
            }
            catch
            {
                // Failure quits Word; InsertTextBySelection saves through this method, so a failed
                // save there ends the application as well.
                Quit();
            }
            return blnSaveas;
        }
        /// <summary>
        /// 对word文件进行转换成Html
        /// </summary>
        /// <param name="strFileNameForWord">将要转换的word文件的路径</param>
        /// <returns></returns>
        public bool WordToHtml(string strFileNameForWord)
        {
            // The name is strSavePath plus the time as yyyy-MM-dd-HH-mm-ss plus ".Html"; two calls
            // within the same second produce the same name.
            string strSaveFileName = strSavePath + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + PostfixForHtml;
            return (WordToHtml(strFileNameForWord, strSaveFileName));

        }
        /// <summary>
        /// 对word文件进行转换成Html
        /// </summary>
        /// <param name="strFileNameForWord"></param>
        /// <param name="strSaveFileName">存储有效路径的文件名称</param>
        /// <returns></returns>
        public bool WordToHtml(string strFileNameForWord, string strSaveFileName)
        {
            bool blnWordToHtml = false;
            // An empty source name returns false before anything is opened, and Word stays
            // running.
            if (strFileNameForWord == null || strFileNameForWord == "")
            {
                return blnWordToHtml;
            }

            // Opens the source hidden; if Open fails it has already called Quit and this method
            // returns false.
            if (Open(strFileNameForWord, false))
            {
                try
                {
                    Type objDocType = oDoc.GetType();
                    object destfilename = strSaveFileName;
                    // The late-bound SaveAs call passes only FileName and FileFormat, with
                    // wdFormatHTML choosing HTML output; the remaining optional parameters are
                    // omitted.
                    objDocType.InvokeMember("SaveAs", System.Reflection.BindingFlags.InvokeMethod, null, oDoc, new Object[] { destfilename, Word.WdSaveFormat.wdFormatHTML });
                    blnWordToHtml = true;
                }
                catch (Exception e)
                {
                    // The full exception text goes to a message box and false is returned; the
                    // finally block still runs.
                    MessageBox.Show("在保存Word文件中遇到以下错误:\n" + e.ToString(), "系统消息", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                finally
                {
                    // Runs on success and on failure alike, so each conversion that got past Open
                    // ends this instance's Word application.
                    Quit();
                }

            }
            return blnWordToHtml;
        }
        #endregion
        #region Operation Base On Selection
        /// <summary>
        /// 操作文本
        /// </summary>
        /// <param name="strText">要插入的文本</param>
        public void InsertText(string strText)
        {
            // Types at the current selection of the active document, so a document must be open.
            oWordApplic.Selection.TypeText(strText);
        }
        /// <summary>
        /// 操作文本以strText列出num数目
        /// </summary>
        /// <param name="strText"></param>
        /// <param name="iNum"></param>
        public void InsertText(string strText, int iNum)
        {
            // Zero or a negative count inserts nothing; for example ("━━━━", 6) types the
            // four-character string six times, 24 characters in all.
            for (int i = 0; i < iNum; i++)
            {
                InsertText(strText);
            }
        }
        /// <summary>
        /// 插入文本，利用选择选项；文件名称默认为文件名称+年月日时分秒
        /// </summary>
        /// <param name="strText"></param>
        /// <returns></returns>
        public bool InsertTextBySelection(string strText)
        {
            // Default name: strSavePath, then 14 digits for yyyyMMddHHmmss, then ".doc".
            string strSaveFileName = strSavePath + DateTime.Now.ToString("yyyyMMddHHmmss") + PostfixForWord;
            return InsertTextBySelection(strText, strSaveFileName);
        }
        /// <summary>
        /// 插入文本，利用选择选项
        /// </summary>
        /// <param name="strText">文本内容</param>
        /// <param name="strSaveFileName">另存为的名称（有效路径）</param>
        /// <returns>
        /// 成功：true
        /// 失败：false
        /// </returns>
        public bool InsertTextBySelection(string strText, string strSaveFileName)
        {
            // Defaults: first-line indent 20, segment size 20, BoldBi 0, alignment code 0 (left),
            // plus the fixed font name.
            return InsertTextBySelection(strText, strSaveFileName, 20f, 20, 0, 0, "华文仿宋");
        }
        /// <summary>
        /// 插入文本，利用选择选项
        /// </summary>
        /// <param name="strText"></param>
        /// <param name="strSaveFileName"></param>
        /// <param name="firstlineindent"></param>
        /// <param name="size"></param>
        /// <param name="boldbi"></param>
        /// <param name="paragraphalignment"></param>
        /// <param name="fontname"></param>
        /// <returns></returns>
        public bool InsertTextBySelection(string strText, string strSaveFileName, float firstlineindent, int size, int boldbi, int paragraphalignment, string fontname)
        {
            bool blnInsert = false;
            // Null or empty text returns false before a document is created.
            if (strText == "" || strText == null)
            {
                return blnInsert;
            }
            // Starts a new blank document; if that fails, Open has already quit Word.
            if (Open())
            {

                try
                {
                    // Each '$'-separated piece becomes its own paragraph; "a$b$$c" yields four
                    // segments, and the empty third one still gets a paragraph.
                    string[] ArrText = strText.Split('$');
                    if (ArrText.Length > 0)
                    {
                        //添加日期
                        oWordApplic.Selection.TypeText("今天是：" + DateTime.Now.ToString("yyyy-MM-dd"));
                        // After the date line is typed, the selection's first paragraph is that
                        // line, and selecting it makes the calls below format it.
                        Word.Paragraph paragraph = this.GoToFirstParagraph();
                        paragraph.Range.Select();
                        this.SetFontName(fontname);
                        this.SetFirstLineIndent(firstlineindent);
                        // The date line always gets size 20; the size argument applies only to the
                        // segments.
                        this.SetFontSize(20);
                        this.setBoldBi(boldbi);
                        // Codes 0, 1 and 2 select left, center and right; any other value leaves
                        // the alignment unchanged.
                        switch (paragraphalignment)
                        {
                            case 0: this.SetAlignment(Word.WdParagraphAlignment.wdAlignParagraphLeft); break;
                            case 1: this.SetAlignment(Word.WdParagraphAlignment.wdAlignParagraphCenter); break;
                            case 2: this.SetAlignment(Word.WdParagraphAlignment.wdAlignParagraphRight); break;
                        }
                        // Counts segments written since the last rule line.
                        int i = 0;
                        for (int j = 0; j < ArrText.Length; j++)
                        {
                            // Each pass appends an empty paragraph after the current one, takes
                            // the selection's last paragraph, puts the segment in front of its
                            // text, then selects it and applies bold, size and font.
                            this.InsertParagraphAfterByParagraph(paragraph);
                            paragraph = this.GoToEndParagraph();
                            this.InsertTextBeforeByParagraph(paragraph, ArrText[j]);
                            paragraph = this.GoToEndParagraph();
                            paragraph.Range.Select();
                            this.setBoldBi(boldbi);
                            this.SetFontSize(size);
                            this.SetFontName(fontname);
                            i++;
                            // After every ninth segment, six copies of the rule string are typed
                            // at the end of that segment, and the paragraph is selected again for
                            // the next one. With 20 segments this happens after the 9th and 18th,
                            // and i is reset each time.
                            if (i == 9)
                            {
                                // Collapses the selection to the end of the document so the rule
                                // is typed after all text so far.
                                this.GoToTheEnd();
                                this.InsertText("━━━━", 6);
                                paragraph.Range.Select();
                                i = 0;
                            }
                        }
                        // On success the document and Word stay open; the caller has to call Quit
                        // to end them.
                        if (SaveAs(strSaveFileName))
                        {
                            blnInsert = true;
                        }
                    }
                }
                catch
                {
                    // Any exception while building the text quits Word and returns false.
                    Quit();
                }
            }
            return blnInsert;
        }
        /// <summary>
        /// 插入换行符
        /// </summary>
        public void InsertLineBreakBySelection()
        {
            // Inserts one paragraph mark at the selection.
            oWordApplic.Selection.TypeParagraph();
        }
        /// <summary>
        /// 插入nline*回车符
        /// </summary>
        /// <param name="nline"></param>
        public void InsertLineBreakBySelection(int nline)
        {
            // Zero or a negative count inserts nothing.
            for (int i = 0; i < nline; i++)
            {
                InsertLineBreakBySelection();
            }
        }
        /// <summary>
        /// 插入页面符
        /// </summary>
        public void InsertPagebreak()
        {
            // The break type is boxed as an int because InsertBreak takes its argument by
            // reference as an object.
            Object oPageBreak = (int)Word.WdBreakType.wdPageBreak;
            oWordApplic.Selection.InsertBreak(ref oPageBreak);
        }
        #endregion
        #region Operation Base On Paragraph

        public void InsertTextBeforeByParagraph(Word.Paragraph paragraph, string strText)
        {
            // Inserts the text at the very start of the paragraph's range.
            paragraph.Range.InsertBefore(strText);
        }
        public void InsertTextAfterByParagraph(Word.Paragraph paragraph, string strText)
        {
            // Appends the text at the end of the paragraph's range, after its paragraph mark.
            paragraph.Range.InsertAfter(strText);
        }
        public void InsertParagraphBeforeByParagraph(Word.Paragraph paragraph)
        {
            paragraph.Range.InsertParagraphBefore();
        }
        /// <summary>
        /// 插入nLine个回车符
        /// </summary>
        /// <param name="paragraph"></param>
        /// <param name="nLine"></param>
        public void InsertParagraphBeforeByParagraph(Word.Paragraph paragraph, int nLine)
        {
            // Each pass adds one paragraph mark before the paragraph; nLine of zero or less adds
            // none.
            for (int i = 0; i < nLine; i++)
            {
                paragraph.Range.InsertParagraphBefore();
            }

        }
        public void InsertParagraphAfterByParagraph(Word.Paragraph paragraph)
        {
            paragraph.Range.InsertParagraphAfter();
        }
        public void InsertParagraphAfterByParagraph(Word.Paragraph paragraph, int nLine)
        {
            // Each pass adds one paragraph mark after the paragraph; nLine of zero or less adds
            // none.
            for (int i = 0; i < nLine; i++)
            {
                paragraph.Range.InsertParagraphAfter();
            }

        }
        #endregion
        #region Operation On Page
        /// <summary>
        /// 设置段落对齐方式
        /// </summary>
        /// <param name="alignment"></param>
        public void SetAlignment(Word.WdParagraphAlignment alignment)
        {
            // This setter and the ones below change the current selection only, so the caller has
            // to select the target text or paragraph first.
            oWordApplic.Selection.ParagraphFormat.Alignment = alignment;
        }
        /// <summary>
        /// 设置首行缩进
        /// </summary>
        /// <param name="fltCount"></param>
        public void SetFirstLineIndent(float fltCount)
        {
            oWordApplic.Selection.ParagraphFormat.FirstLineIndent = fltCount;
        }
        /// <summary>
        /// 段落缩进（左）
        /// </summary>
        /// <param name="fltCount"></param>
        public void SetLeftIndent(float fltCount)
        {
            oWordApplic.Selection.ParagraphFormat.LeftIndent = fltCount;
        }
        /// <summary>
        /// 段落缩进（右）
        /// </summary>
        /// <param name="fltCount"></param>
        public void SetRightIndent(float fltCount)
        {
            oWordApplic.Selection.ParagraphFormat.RightIndent = fltCount;
        }
        /// <summary>
        /// 设置文本属性（粗细、颜色等）
        /// </summary>
        /// <param name="strType"></param>
        public void SetFont(string strType)
        {
            // Only the exact, case-sensitive strings "Bold", "Italic" and "Underlined" do
            // anything; any other value leaves the font unchanged.
            switch (strType)
            {
                case "Bold": oWordApplic.Selection.Font.Bold = 1;
                    break;
                case "Italic": oWordApplic.Selection.Font.Italic = 1;
                    break;
                case "Underlined": oWordApplic.Selection.Font.Underline = Word.WdUnderline.wdUnderlineSingle;
                    break;

            }
        }

        /// <summary>
        /// Clears bold, italic and underline on the selection, undoing what SetFont(string) turns
        /// on.
        /// </summary>
        public void SetFont()
        {
            oWordApplic.Selection.Font.Bold = 0;
            oWordApplic.Selection.Font.Italic = 0;
            oWordApplic.Selection.Font.Underline = Word.WdUnderline.wdUnderlineNone;
        }
        public void SetFontName(string strType)
        {
            oWordApplic.Selection.Font.Name = strType;
        }
        /// <summary>
        /// 设置颜色
        /// </summary>
        /// <param name="Color"></param>
        public void SetFontColor(Word.WdColor Color)
        {
            oWordApplic.Selection.Font.Color = Color;
        }
        public void SetFontSize(int nSize)
        {
            oWordApplic.Selection.Font.Size = nSize;
        }
        /// <summary>
        /// 设置复杂书写文字的粗体
        /// </summary>
        /// <param name="intBoldBi"></param>
        public void setBoldBi(int intBoldBi)
        {
            // BoldBi is the bold setting for right-to-left and complex-script text;
            // InsertTextBySelection passes its boldbi argument here.
            oWordApplic.Selection.Font.BoldBi = intBoldBi;
        }
        /// <summary>
        /// 设置字体粗细
        /// </summary>
        /// <param name="intBold"></param>
        public void SetBoldSize(int intBold)
        {
            oWordApplic.Selection.Font.Bold = intBold;
        }
        /// <summary>
        /// 添加下划线
        /// </summary>
        /// <param name="underLine"></param>
        public void SetUnderLine(Word.WdUnderline underLine)
        {
            oWordApplic.Selection.Font.Underline = underLine;
        }
        /// <summary>
        /// 设置下划线的颜色
        /// </summary>
        /// <param name="Color"></param>
        public void SetUnderLineColor(Word.WdColor Color)
        {
            oWordApplic.Selection.Font.UnderlineColor = Color;
        }
        #endregion
        #region Operation On Position

        /// <summary>
        /// Moves the selection to the named bookmark; the direction and count arguments stay
        /// missing.
        /// </summary>
        public void GotoBookMark(string strBookMarkName)
        {
            Object oMissing = Missing.Value;
            // `which` is looked up as a bookmark name.
            Object what = Word.WdGoToItem.wdGoToBookmark;
            Object which = strBookMarkName;
            oWordApplic.Selection.GoTo(ref what, ref oMissing, ref oMissing, ref which);
        }
        /// <summary>
        /// 跳转到开始处
        /// </summary>
        public void GoToTheBeginning()
        {
            Object oMissing = Missing.Value;
            Object unitType = Word.WdUnits.wdStory;
            // HomeKey with the wdStory unit moves the insertion point to the start of the main
            // text.
            oWordApplic.Selection.HomeKey(ref unitType, ref oMissing);
        }
        /// <summary>
        /// 跳转到末尾
        /// </summary>
        public void GoToTheEnd()
        {
            Object oMissing = Missing.Value;
            Object unitType = Word.WdUnits.wdStory;
            // EndKey with the wdStory unit moves the insertion point past the last character of
            // the main text.
            oWordApplic.Selection.EndKey(ref unitType, ref oMissing);
        }
        /// <summary>
        /// 转到第一个段落处
        /// </summary>
        /// <returns></returns>
        public Word.Paragraph GoToFirstParagraph()
        {
            // Returns the first paragraph of the selection, not of the document; it depends on
            // where the selection is.
            return oWordApplic.Selection.Paragraphs.First;
        }
        public Word.Paragraph GoToEndParagraph()
        {
            // Returns the last paragraph of the selection, which InsertTextBySelection uses to
            // reach the paragraph it just added.
            return oWordApplic.Selection.Paragraphs.Last;
        }
        public void GoToNextParagraph(ref Word.Paragraph para, ref object count)
        {
            // Replaces para with the paragraph count positions after it.
            para = para.Next(ref count);
        }
        public void GoToPreviousParagraph(ref Word.Paragraph para, ref object count)
        {
            // Replaces para with the paragraph count positions before it.
            para = para.Previous(ref count);
        }

        public void GoToTheTable(int ntable)
        {
            Object oMissing = Missing.Value;
            object unitType = Word.WdGoToItem.wdGoToTable;

            // wdGoToFirst has the value of wdGoToAbsolute, so nbr counts tables from the start.
            object direction = Word.WdGoToDirection.wdGoToFirst;
            Object nbr = ntable;
            oWordApplic.Selection.GoTo(ref unitType, ref direction, ref nbr, ref oMissing);
        }
        public void GoToRightCell()
        {
            Object oMissing = Missing.Value;
            Object unitType = Word.WdUnits.wdCell;
            // Moves one cell to the right because Count is left missing.
            oWordApplic.Selection.MoveRight(ref unitType, ref oMissing, ref oMissing);
        }
        public void GoToLeftCell()
        {
            Object oMissing = Missing.Value;
            Object unitType = Word.WdUnits.wdCell;
            oWordApplic.Selection.MoveLeft(ref unitType, ref oMissing, ref oMissing);
        }
        public void GoToDownCell()
        {
            Object oMissing = Missing.Value;
            Object unitType = Word.WdUnits.wdLine;
            // Moves by one line rather than one cell, so it reaches the cell below only when the
            // current cell holds a single line.
            oWordApplic.Selection.MoveDown(ref unitType, ref oMissing, ref oMissing);
        }
        public void GoToUpCell()
        {
            Object oMissing = Missing.Value;
            Object unitType = Word.WdUnits.wdLine;
            // Moves by one line, so in a multi-line cell it stays inside that cell.
            oWordApplic.Selection.MoveUp(ref unitType, ref oMissing, ref oMissing);
        }
        #endregion
        #region Find/Replace

        public bool ExecuteReplace(Word.Find find)
        {
            // Uses wdReplaceAll, so every match is replaced.
            return ExecuteReplace(find, Word.WdReplace.wdReplaceAll);
        }
        public bool ExecuteReplace(Word.Find find, Object replaceOption)
        {
            // The search text, the replacement and all match options are missing, so the caller
            // has to set find.Text and find.Replacement.Text on the Find object beforehand.
            Object findText = Type.Missing;
            Object matchCase = Type.Missing;
            Object matchWholeWord = Type.Missing;
            Object matchWildCards = Type.Missing;
            Object matchSoundsLike = Type.Missing;
            Object matchAllWordForms = Type.Missing;
            Object forward = Type.Missing;
            Object wrap = Type.Missing;
            Object findFormat = Type.Missing;
            Object replaceWith = Type.Missing;
            // The caller picks the scope here, for example wdReplaceOne to replace only the first
            // match.
            Object replace = replaceOption;
            Object matchKashida = Type.Missing;
            Object matchDiacritics = Type.Missing;
            Object matchAlefHamza = Type.Missing;
            Object matchControl = Type.Missing;

            return find.Execute(ref findText, ref matchCase, ref matchWholeWord,
            ref matchWildCards, ref matchSoundsLike, ref matchAllWordForms, ref forward, ref wrap,
            ref findFormat, ref replaceWith, ref replace, ref matchKashida, ref matchDiacritics, ref matchAlefHamza, ref matchControl);

        }

        public bool ExecuteFind(Word.Find find)
        {
            // Searches again for the text already stored in the Find object, which is how
            // FindInAllDocument moves on to the next match.
            return ExecuteFind(find, find.Text, Type.Missing, Type.Missing);
        }
        public bool ExecuteFind(Word.Find find, string strFindText)
        {
            return ExecuteFind(find, strFindText, Type.Missing, Type.Missing);
        }
        public bool ExecuteFind(Word.Find find, string strFindText, Object wrapFind, Object forwardFind)
        {
            Object findText;
            Object matchCase = Type.Missing;
            Object matchWholeWord = Type.Missing;
            Object matchWildCards = Type.Missing;
            Object matchSoundsLike = Type.Missing;
            Object matchAllWordForms = Type.Missing;
            Object forward = forwardFind;
            Object wrap = wrapFind;
            Object findFormat = Type.Missing;
            Object replaceWith = Type.Missing;
            Object replace = Type.Missing;
            Object matchKashida = Type.Missing;
            Object matchDiacritics = Type.Missing;
            Object matchAlefHamza = Type.Missing;
            Object matchControl = Type.Missing;
            // An empty search string falls back to the text already stored in the Find object.
            if (strFindText == "" || strFindText == String.Empty)
            {
                findText = find.Text;

            }
            else
            {
                findText = strFindText;
            }
            // Formatting criteria are cleared before every search, so matching is by text alone.
            find.ClearFormatting();
            return find.Execute(ref findText, ref matchCase, ref matchWholeWord,
                ref matchWildCards, ref matchSoundsLike, ref matchAllWordForms, ref forward, ref wrap,
                ref findFormat, ref replaceWith, ref replace, ref matchKashida, ref matchDiacritics, ref matchAlefHamza, ref matchControl);
        }
        public bool FindInSelection(Word.Selection Selection, string strFindText)
        {
            return ExecuteFind(Selection.Find, strFindText, Type.Missing, Type.Missing);
        }
        public bool FindInSelection(Word.Selection Selection, string strFindText, Object wrapFind, Object forwardFind)
        {
            return ExecuteFind(Selection.Find, strFindText, wrapFind, forwardFind);
        }

        public bool FindInRange(Word.Range range, string strFindText)
        {
            // When a match is found, Word moves the range onto the matched text; otherwise the
            // range stays as it was.
            bool Found = ExecuteFind(range.Find, strFindText, Type.Missing, Type.Missing);
            // Selects the match, or the unchanged range when nothing was found.
            range.Select();
            return Found;
        }
        public void FindInAllDocument(string strFindText)
        {
            int n = 0;
            Object what = 0;
            // The end offset is the document's character count; a 120-character document gives the
            // range from 0 to 120.
            Object which = oDoc.Characters.Count;
            Word.Range range = oDoc.Range(ref what, ref which);

            Word.Find find = range.Find;
            find.ClearFormatting();
            find.Forward = true;
            find.Text = strFindText;

            ExecuteFind(find);

            // Each successful search moves range onto the new match, so the font lines format that
            // match before the next search continues forward from it.
            while (find.Found == true)
            {
                range.Font.Color = Word.WdColor.wdColorRed;
                range.Font.Bold = 600;
                // n counts the matches formatted; the message box reports it, for example "abc
                // found 3 times."
                n += 1;
                ExecuteFind(find);
            }
            MessageBox.Show(String.Format("{0} found {1} times.", strFindText, n), "FindInLoopAndFormat");
        }
        #endregion
    }
}
