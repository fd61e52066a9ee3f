/*
 * Helpers for moving the text of a text-bearing shape into the document body and cleaning up
 * afterwards. MoveTextFromTextbox copies a shape's formatted text to the start of its anchor's
 * first paragraph and highlights it. It may also return a one-character range for the caller to
 * delete later. DeleteAndReleaseRanges deletes and releases such ranges, ReleaseTextboxes releases
 * the shape wrappers, GetHighlightColor picks the highlight from Word's options, and
 * NotifyAboutConvertedTextboxes reports a count to the user.
 */
using System.Collections.Generic;
using JaldeNia.Office.Word;
using MSWord = Microsoft.Office.Interop.Word;

namespace MinoVel
{
    internal sealed class WordSelectionCmdMoveTextOutOfSelTextboxes : WordSelectionCommandBase
    {
        /// <summary>
        /// Used whenever Word's default highlight is automatic or none, so GetHighlightColor never
        /// returns either of those values.
        /// </summary>
        private const MSWord.WdColorIndex _defaultHighlightColor = MSWord.WdColorIndex.wdYellow;

        public WordSelectionCmdMoveTextOutOfSelTextboxes(MSWord.Application wordApp, MSWord.Selection selection)
        {
            WordApp = wordApp;
            Selection = selection;
        }

        /// <summary>
        /// Returns true only when text was written into the body; an unsupported shape type, no
        /// text, a null COM object or a COMException all give false. Every COM object fetched here
        /// is released in the finally except rangeToDelete, which the caller owns and can pass to
        /// DeleteAndReleaseRanges; the shape itself is not released here.
        /// </summary>
        private bool MoveTextFromTextbox(MSWord.Shape shape, MSWord.WdColorIndex highlightColor, out MSWord.Range rangeToDelete)
        {
            rangeToDelete = null;
            MSWord.TextFrame tf = null;
            MSWord.Range tr = null, anchorRange = null;
            MSWord.Paragraphs anchorParagraphs = null;
            MSWord.Paragraph paraOfAnchor = null;
            MSWord.Range rOfPara0 = null;
            MSWord.Range r = null;
            try
            {
                Microsoft.Office.Core.MsoShapeType shapeType = shape.Type;
                if (shapeType == Microsoft.Office.Core.MsoShapeType.msoTextBox ||
                    shapeType == Microsoft.Office.Core.MsoShapeType.msoAutoShape ||
                    shapeType == Microsoft.Office.Core.MsoShapeType.msoCallout)
                {
                    // A COMException while reading TextFrame is swallowed, so tf stays null and
                    // the method falls through to false.
                    try
                    {
                        tf = shape.TextFrame;
                        if (tf == null) return false;
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                    }
                    if (tf != null)
                    {
                        if (tf.HasText != 0)
                        {
                            tr = tf.TextRange;
                            if (tr == null) return false;

                            // Any text in text range?
                            if (tr.End - tr.Start > 1)
                            {
                                // Get the first paragraph of the shape's anchor range
                                anchorRange = shape.Anchor;
                                if (anchorRange == null) return false;

                                anchorParagraphs = anchorRange.Paragraphs;
                                if (anchorParagraphs == null) return false;

                                // Word collections are indexed from 1, so this is the anchor's
                                // first paragraph.
                                paraOfAnchor = anchorParagraphs[1];
                                if (paraOfAnchor == null) return false;

                                rOfPara0 = paraOfAnchor.Range;
                                if (rOfPara0 == null) return false;

                                // rOfPara0 becomes an insertion point at the paragraph's start,
                                // and r spans the single character after it for the test below.
                                rOfPara0.Collapse(MSWord.WdCollapseDirection.wdCollapseStart);
                                r = rOfPara0.Duplicate;
                                r.MoveEnd(MSWord.WdUnits.wdCharacter, 1);

                                string s = r.Text ?? string.Empty;

                                // If the first body character is a newline paragraph mark
                                // then it doesn't matter and we can simply insert our text
                                // before it.
                                if (s == '\r'.ToString())
                                {
                                    // rangeToDelete targets the original paragraph mark. With the
                                    // insertion point at 100 and 12 characters inserted, it is
                                    // collapsed to 101, shifts to 113 when the text goes in before
                                    // it, and MoveStart -1 widens it to 112..113, the mark now
                                    // following the copied text.
                                    rangeToDelete = rOfPara0.Duplicate;
                                    rangeToDelete.MoveEnd(MSWord.WdUnits.wdCharacter, 1);
                                    rangeToDelete.Collapse(MSWord.WdCollapseDirection.wdCollapseEnd);

                                    // Write the textbox text into the document at the start
                                    rOfPara0.FormattedText = tr.FormattedText;
                                    rangeToDelete.MoveStart(MSWord.WdUnits.wdCharacter, -1);
                                }
                                // If the first body character is anything else besides a paragraph mark
                                // we insert a new paragraph before writing the textbox text.
                                else
                                {
                                    // rangeToDelete stays null on this path, so nothing is queued
                                    // for deletion.
                                    rOfPara0.InsertParagraphAfter();
                                    rOfPara0.FormattedText = tr.FormattedText;
                                }

                                // After FormattedText is set, rOfPara0 spans the inserted text, so
                                // only that text is highlighted; automatic and no-highlight colors
                                // skip highlighting.
                                if (highlightColor != MSWord.WdColorIndex.wdNoHighlight &&
                                    highlightColor != MSWord.WdColorIndex.wdAuto)
                                {
                                    // Highlight the pasted-in text.
                                    rOfPara0.HighlightColorIndex = highlightColor;
                                }

                                return true;
                            }
                        }
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
            }
            finally
            {
                if (r != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(r);
                if (rOfPara0 != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(rOfPara0);
                if (paraOfAnchor != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(paraOfAnchor);
                if (anchorParagraphs != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(anchorParagraphs);
                if (anchorRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(anchorRange);
                if (tr != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(tr);
                if (tf != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(tf);
            }
            return false;
        }

        /// <summary>
        /// Each range is deleted and released inside its own try, so a failure on one range does
        /// not stop the rest; null entries are skipped. Delete is called with both optional
        /// arguments missing, which deletes the range's content.
        /// </summary>
        private void DeleteAndReleaseRanges(List<MSWord.Range> rangesToDelete)
        {
            if (rangesToDelete == null || rangesToDelete.Count == 0) return;

            foreach (MSWord.Range r in rangesToDelete)
            {
                try
                {
                    if (r != null)
                    {
                        object missing = System.Type.Missing;
                        r.Delete(ref missing, ref missing);
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(r);
                    }
                }
                catch (System.Exception)
                {
                }
            }
        }

        /// <summary>
        /// Only the COM wrappers are released; the shapes stay in the document.
        /// </summary>
        private void ReleaseTextboxes(List<MSWord.Shape> textboxes)
        {
            if (textboxes == null || textboxes.Count == 0) return;

            foreach (MSWord.Shape shape in textboxes)
            {
                try
                {
                    if (shape != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(shape);
                }
                catch (System.Exception)
                {
                }
            }
        }

        /// <summary>
        /// A null Options also gives yellow, while COM errors from reading the options are not
        /// caught here.
        /// </summary>
        private MSWord.WdColorIndex GetHighlightColor()
        {
            MSWord.Options o = null;
            try
            {
                o = WordApp.Options;
                if (o != null)
                {
                    MSWord.WdColorIndex i = o.DefaultHighlightColorIndex;
                    if (i == MSWord.WdColorIndex.wdAuto ||
                        i == MSWord.WdColorIndex.wdNoHighlight)
                    {
                        i = _defaultHighlightColor;
                    }
                    return i;
                }
            }
            finally
            {
                if (o != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(o);
            }

            return _defaultHighlightColor;
        }

        /// <summary>
        /// The count is formatted into the resource message and shown in an information box with an
        /// OK button.
        /// </summary>
        private void NotifyAboutConvertedTextboxes(int count)
        {
            System.Windows.Forms.MessageBox.Show(string.Format(Properties.Resources.DtpTools_SelectionTools_Prompt_TextboxesMovedToBody, count),
                Properties.Resources.AppTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        }
    }
}
