/*
 * Runs five Word commands on the current selection: numbered list items, hyperlinks, fields and
 * TOC fields are turned into plain text, and bookmarks are deleted. Each Execute follows the same
 * path. It checks its inputs, turns off screen updating and creates a status bar. It then walks a
 * Word collection while a SimpleProgress reports through the inherited OnSimpleProgressChanged
 * handler, and acts on the items that overlap the selection. Every COM object is released in
 * finally, and the command ends by showing a message with the count. The _statusBar and
 * _lastProgressValue fields are base-class state that each Execute sets up again, so one command
 * runs at a time per instance.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using JaldeNia;
using JaldeNia.Progress;
using JaldeNia.Office.Word;
using Word = Microsoft.Office.Interop.Word;

namespace MinoVel
{
    /// <summary>
    /// Converts numbered list items whose paragraphs overlap the selection into literal text, while
    /// bulleted and unnumbered items stay as they are.
    /// </summary>
    sealed class WordSelectionCmdConvertNumberedListItemsToText : WordSelectionCommandBase
    {
        public WordSelectionCmdConvertNumberedListItemsToText(Word.Application wordApp,
            Word.Selection selection)
        {
            this.WordApp = wordApp;
            this.Selection = selection;
        }

        /// <summary>
        /// Throws InvalidOperationException if WordApp or Selection was never set. Returns false
        /// when the checks fail or Word gives no list paragraph collection, and true otherwise,
        /// even when nothing was converted.
        /// </summary>
        public override bool Execute()
        {
            #region Input check

            if (this.WordApp == null)
                throw new InvalidOperationException("WordApp is not set");
            if (this.Selection == null)
                throw new InvalidOperationException("Selection is not set");

            if (false == WordHelpers.CheckActiveDocument(this.WordApp, false))
                return false;

            // Only a normal selection or an insertion point in the main text, a text frame or a
            // header/footer story is accepted. Anything else shows a prompt and returns false
            // before any Word object is acquired, so the finally block has nothing to clean up on
            // this path.
            var selType = this.Selection.Type;
            var selStoryType = this.Selection.StoryType;
            if ((selType == Word.WdSelectionType.wdSelectionNormal ||
                selType == Word.WdSelectionType.wdSelectionIP) &&
                (selStoryType == Word.WdStoryType.wdMainTextStory ||
                selStoryType == Word.WdStoryType.wdTextFrameStory ||
                WordHelpers.IsHeaderFooterStory(selStoryType)))
            {
                // ok
            }
            else
            {
                MessageBox.Show(Properties.Resources.DtpTools_SelectionTools_Prompt_NormalOrIpSelectionInBodyHeaderOrTextboxRequired,
                    Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            #endregion

            WordScreenUpdatingDisabler disabler = null;
            Word.Range selRange = null;
            Word.Range storyRange = null;
            Word.ListParagraphs listParas = null;
            Word.Paragraph para = null;
            Word.Range paraRange = null;
            Word.ListFormat listFormat = null;

            int convertedCount = 0;

            try
            {
                // We need the whole document because selection might start in the middle
                // of the list. We still use selection for overlap check.
                // In new MS Word selection may start from numbered list
                // but its corresponding paragraph turns out outside the selection.
                selRange = this.Selection.Range;
                // Duplicate gives a separate Range, so WholeStory widens only the copy and
                // selRange keeps the user's bounds for the overlap tests; both are released in
                // finally.
                storyRange = selRange.Duplicate;
                storyRange.WholeStory();

                // Created inside try, so the disabler and the status bar are disposed in finally
                // even on the early returns below.
                disabler = new WordScreenUpdatingDisabler(this.WordApp);

                _statusBar = new WordStatusBar(this.WordApp);

                // List paragraphs come from the whole story rather than the selection, so an item
                // that begins before the selection is still enumerated and RangesOverlap then
                // decides whether it is touched.
                listParas = storyRange.ListParagraphs;
                if (listParas == null)
                    return false;

                int paraCount = listParas.Count;
                if (paraCount == 0)
                {
                    // This path shows the zero-count message itself, because returning from try
                    // skips the notification after finally.
                    NotifyAboutConvertedListItems(0);
                    return true;
                }

                // The progress total is the paragraph count, and _lastProgressValue is reset so
                // that the shared handler starts this run from zero.
                var progress = new SimpleProgress(paraCount);
                _lastProgressValue = 0;
                progress.ProgressChanged += OnSimpleProgressChanged;

                var en = listParas.GetEnumerator();
                if (en != null)
                {
                    while (en.MoveNext())
                    {
                        // Incremented before the null and overlap checks, so every enumerated item
                        // moves the progress on whether or not it is converted.
                        progress.Increment();

                        para = en.Current as Word.Paragraph;

                        #region Selection overlap check

                        if (para != null)
                        {
                            paraRange = para.Range;
                            if (paraRange != null)
                            {
                                if (WordHelpers.RangesOverlap(paraRange, selRange))
                                {
                                    listFormat = paraRange.ListFormat;
                                    if (listFormat != null)
                                    {
                                        // Actually converting the list to text, but whatever...
                                        switch (listFormat.ListType)
                                        {
                                            // These three list types are never converted; all
                                            // other types go through the ListString test below.
                                            case Word.WdListType.wdListNoNumbering:
                                            case Word.WdListType.wdListBullet:
                                            case Word.WdListType.wdListPictureBullet:
                                                break;
                                            default:
                                                string listString = listFormat.ListString;
                                                // isList starts false, so a null, empty or
                                                // whitespace-only ListString leaves the item as it
                                                // is.
                                                bool isList = false;

                                                if (!String.IsNullOrWhiteSpace(listString))
                                                {
                                                    listString = listString.Trim();
                                                    // Trace: "1." has length 2 and is converted without
                                                    // any category check. "a" is a LowercaseLetter and
                                                    // is converted. "-" is DashPunctuation and is
                                                    // skipped. Any single character from 0xF020 to
                                                    // 0xF0FF is skipped whatever its category.
                                                    if (listString.Length == 1)
                                                    {
                                                        char listChar = listString[0];
                                                        if (listChar < 0xF020 || listChar > 0xF0FF)
                                                        {
                                                            // We exclude unicode private use area, Wingdings
                                                            // is included.
                                                            System.Globalization.UnicodeCategory cat =
                                                                Char.GetUnicodeCategory(listChar);
                                                            isList =
                                                                cat == System.Globalization.UnicodeCategory.DecimalDigitNumber ||
                                                                cat == System.Globalization.UnicodeCategory.LowercaseLetter ||
                                                                cat == System.Globalization.UnicodeCategory.UppercaseLetter ||
                                                                cat == System.Globalization.UnicodeCategory.TitlecaseLetter ||
                                                                cat == System.Globalization.UnicodeCategory.OtherLetter;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        isList = true;
                                                    }
                                                }

                                                if (isList)
                                                {
                                                    // Type.Missing leaves the optional NumberType
                                                    // argument at Word's default, and convertedCount
                                                    // counts one per converted paragraph.
                                                    listFormat.ConvertNumbersToText(Type.Missing);
                                                    convertedCount++;
                                                }

                                                break;
                                        }

                                        // Each per-item wrapper is released and set to null as
                                        // soon as it is done, so finally releases only what an
                                        // exception left behind in the middle of an item.
                                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(listFormat);
                                        listFormat = null;
                                    }
                                }

                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(paraRange);
                                paraRange = null;
                            }

                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(para);
                            para = null;
                        }
                    
                        #endregion
                    }
                }

                // Brings the progress to its total whatever number of items the loop actually
                // advanced.
                progress.IncrementToEnd();

                progress = null;
            }
            finally
            {
                // A variable is still non-null here only after an exception or early return;
                // setting them to null in the loop keeps anything from being released twice.
                if (listFormat != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(listFormat);
                if (paraRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(paraRange);
                if (para != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(para);
                if (listParas != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(listParas);
                if (selRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(selRange);
                if (storyRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(storyRange);
                if (disabler != null)
                    disabler.Dispose();
                if (_statusBar != null)
                    _statusBar.Dispose();
            }

            // Reached only when try completes normally; the early returns above skip this message.
            NotifyAboutConvertedListItems(convertedCount);

            return true;
        }

        private void NotifyAboutConvertedListItems(int count)
        {
            MessageBox.Show(String.Format(
                Properties.Resources.DtpTools_SelectionTools_Prompt_ListItemsConvertedToText, count),
                Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }    
    }

    /// <summary>
    /// Turns HYPERLINK fields that overlap the selection into their displayed text.
    /// </summary>
    sealed class WordSelectionCmdConvertHyperlinksToText : WordSelectionCommandBase
    {
        public WordSelectionCmdConvertHyperlinksToText(Word.Application wordApp,
            Word.Selection selection)
        {
            this.WordApp = wordApp;
            this.Selection = selection;
        }

        public override bool Execute()
        {
            #region Input check

            if (this.WordApp == null)
                throw new InvalidOperationException("WordApp is not set");
            if (this.Selection == null)
                throw new InvalidOperationException("Selection is not set");

            if (false == WordHelpers.CheckActiveDocument(this.WordApp, false))
                return false;

            var selType = this.Selection.Type;
            var selStoryType = this.Selection.StoryType;
            if ((selType == Word.WdSelectionType.wdSelectionNormal ||
                selType == Word.WdSelectionType.wdSelectionIP) &&
                (selStoryType == Word.WdStoryType.wdMainTextStory ||
                selStoryType == Word.WdStoryType.wdTextFrameStory ||
                WordHelpers.IsHeaderFooterStory(selStoryType)))
            {
                // ok
            }
            else
            {
                MessageBox.Show(Properties.Resources.DtpTools_SelectionTools_Prompt_NormalOrIpSelectionInBodyHeaderOrTextboxRequired,
                    Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            #endregion

            WordScreenUpdatingDisabler disabler = null;
            Word.Range selRange = null;
            Word.Range storyRange = null;
            Word.Field field = null;
            Word.Fields fields = null;

            int convertedCount = 0;

            try
            {
                // We need the whole document because selection might start in the middle
                // of a field. We still use selection for overlap check.
                // In new MS Word selection may start from a field but actually does
                // altogether overlap the field.
                selRange = this.Selection.Range;
                storyRange = selRange.Duplicate;
                storyRange.WholeStory();

                disabler = new WordScreenUpdatingDisabler(this.WordApp);

                _statusBar = new WordStatusBar(this.WordApp);

                // Fields are taken from the whole story, so a hyperlink that starts before the
                // selection is still found.
                fields = storyRange.Fields;
                // A null collection returns false with no message; finally still releases selRange
                // and storyRange.
                if (fields == null)
                    return false;

                int fieldsCount = fields.Count;
                if (fieldsCount == 0)
                {
                    NotifyAboutConvertedHyperlinks(0);
                    return true;
                }

                var progress = new SimpleProgress(fieldsCount);
                _lastProgressValue = 0;
                progress.ProgressChanged += OnSimpleProgressChanged;

                var en = fields.GetEnumerator();
                if (en != null)
                {
                    while (en.MoveNext())
                    {
                        progress.Increment();

                        field = en.Current as Word.Field;

                        if (field != null)
                        {
                            // Built for every field, because RealStart is also needed for the stop
                            // test on fields that are not hyperlinks.
                            var boundInfo = new WordFieldBoundInfo(field);

                            // Any field that is not converted and whose RealStart is at or past
                            // the selection end ends the loop, on the assumption that later fields
                            // start later still; IncrementToEnd then completes the progress.
                            if (field.Type == Word.WdFieldType.wdFieldHyperlink &&
                                boundInfo.HasOverlap(selRange))
                            {
                                // Unlink replaces the field with its most recent result, so the
                                // link text stays and the hyperlink is removed.
                                field.Unlink();
                                convertedCount++;
                            }
                            else if (boundInfo.RealStart >= selRange.End)
                                break;

                            // A break skips this release and leaves field set, so the finally
                            // block releases it instead.
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(field);
                            field = null;
                        }
                    }
                }

                progress.IncrementToEnd();

                progress = null;
            }
            finally
            {
                if (field != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(field);
                if (fields != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(fields);
                if (selRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(selRange);
                if (storyRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(storyRange);
                if (disabler != null)
                    disabler.Dispose();
                if (_statusBar != null)
                    _statusBar.Dispose();
            }

            NotifyAboutConvertedHyperlinks(convertedCount);
            return true;
        }

        private void NotifyAboutConvertedHyperlinks(int count)
        {
            MessageBox.Show(String.Format(
                Properties.Resources.DtpTools_SelectionTools_Prompt_HyperlinksConvertedToText, count),
                Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }       
    }

    /// <summary>
    /// Replaces every field that overlaps the selection with its result text, except fields whose
    /// codes are displayed.
    /// </summary>
    sealed class WordSelectionCmdConvertFieldsToText : WordSelectionCommandBase
    {
        public WordSelectionCmdConvertFieldsToText(Word.Application wordApp,
            Word.Selection selection)
        {
            this.WordApp = wordApp;
            this.Selection = selection;
        }

        public override bool Execute()
        {
            #region Input check

            if (this.WordApp == null)
                throw new InvalidOperationException("WordApp is not set");
            if (this.Selection == null)
                throw new InvalidOperationException("Selection is not set");

            if (false == WordHelpers.CheckActiveDocument(this.WordApp, false))
                return false;

            var selType = this.Selection.Type;
            var selStoryType = this.Selection.StoryType;
            if ((selType == Word.WdSelectionType.wdSelectionNormal ||
                selType == Word.WdSelectionType.wdSelectionIP) &&
                (selStoryType == Word.WdStoryType.wdMainTextStory ||
                selStoryType == Word.WdStoryType.wdTextFrameStory ||
                WordHelpers.IsHeaderFooterStory(selStoryType)))
            {
                // ok
            }
            else
            {
                MessageBox.Show(Properties.Resources.DtpTools_SelectionTools_Prompt_NormalOrIpSelectionInBodyHeaderOrTextboxRequired,
                    Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            #endregion

            WordScreenUpdatingDisabler disabler = null;
            Word.Range selRange = null;
            Word.Range storyRange = null;
            Word.Field field = null;
            Word.Fields fields = null;

            int convertedCount = 0;

            try
            {
                // We need the whole document because selection might start in the middle
                // of the field. We still use selection for overlap check.
                // In new MS Word selection may start from a field but actually does
                // altogether overlap the field.
                selRange = this.Selection.Range;
                storyRange = selRange.Duplicate;
                storyRange.WholeStory();

                disabler = new WordScreenUpdatingDisabler(this.WordApp);

                _statusBar = new WordStatusBar(this.WordApp);

                fields = storyRange.Fields;
                if (fields == null)
                    return false;

                int fieldsCount = fields.Count;
                if (fieldsCount == 0)
                {
                    NotifyAboutConvertedFields(0);
                    return true;
                }

                var progress = new SimpleProgress(fieldsCount);
                _lastProgressValue = 0;
                progress.ProgressChanged += OnSimpleProgressChanged;

                var en = fields.GetEnumerator();
                if (en != null)
                {
                    while (en.MoveNext())
                    {
                        progress.Increment();

                        field = en.Current as Word.Field;

                        if (field != null)
                        {
                            var boundInfo = new WordFieldBoundInfo(field);

                            // Excluding visible field codes
                            if (!boundInfo.IsVisibleCodeField)
                            {
                                // Fields with visible codes bypass both the unlink and the stop
                                // test, so they never end the loop even when they lie past the
                                // selection end.
                                if (boundInfo.HasOverlap(selRange))
                                {
                                    field.Unlink();
                                    convertedCount++;
                                }
                                else if (boundInfo.RealStart >= selRange.End)
                                    break;
                            }

                            // As in the hyperlink command, a break leaves field set for finally to
                            // release.
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(field);
                            field = null;
                        }
                    }
                }

                progress.IncrementToEnd();

                progress = null;
            }
            finally
            {
                if (field != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(field);
                if (fields != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(fields);
                if (selRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(selRange);
                if (storyRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(storyRange);
                if (disabler != null)
                    disabler.Dispose();
                if (_statusBar != null)
                    _statusBar.Dispose();
            }

            NotifyAboutConvertedFields(convertedCount);
            return true;
        }

        private void NotifyAboutConvertedFields(int count)
        {
            MessageBox.Show(String.Format(
                Properties.Resources.DtpTools_SelectionTools_Prompt_FieldsConvertedToText, count),
                Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    /// <summary>
    /// Replaces TOC fields that overlap the selection with their current result, leaving the
    /// entries as static text.
    /// </summary>
    sealed class WordSelectionCmdConvertTocsToText : WordSelectionCommandBase
    {
        public WordSelectionCmdConvertTocsToText(Word.Application wordApp,
            Word.Selection selection)
        {
            this.WordApp = wordApp;
            this.Selection = selection;
        }

        public override bool Execute()
        {
            #region Input check

            if (this.WordApp == null)
                throw new InvalidOperationException("WordApp is not set");
            if (this.Selection == null)
                throw new InvalidOperationException("Selection is not set");

            if (false == WordHelpers.CheckActiveDocument(this.WordApp, false))
                return false;

            var selType = this.Selection.Type;
            var selStoryType = this.Selection.StoryType;
            if ((selType == Word.WdSelectionType.wdSelectionNormal ||
                selType == Word.WdSelectionType.wdSelectionIP) &&
                (selStoryType == Word.WdStoryType.wdMainTextStory ||
                selStoryType == Word.WdStoryType.wdTextFrameStory ||
                WordHelpers.IsHeaderFooterStory(selStoryType)))
            {
                // ok
            }
            else
            {
                MessageBox.Show(Properties.Resources.DtpTools_SelectionTools_Prompt_NormalOrIpSelectionInBodyHeaderOrTextboxRequired,
                    Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            #endregion

            WordScreenUpdatingDisabler disabler = null;
            Word.Range selRange = null;
            Word.Range storyRange = null;
            Word.Field field = null;
            Word.Fields fields = null;

            int convertedCount = 0;

            try
            {
                // We need the whole document because selection might start in the middle
                // of the TOC field. We still use selection for overlap check.
                selRange = this.Selection.Range;
                storyRange = selRange.Duplicate;
                storyRange.WholeStory();

                disabler = new WordScreenUpdatingDisabler(this.WordApp);

                _statusBar = new WordStatusBar(this.WordApp);

                fields = storyRange.Fields;
                if (fields == null)
                    return false;

                int fieldsCount = fields.Count;
                if (fieldsCount == 0)
                {
                    NotifyAboutConvertedTocs(0);
                    return true;
                }

                var progress = new SimpleProgress(fieldsCount);
                _lastProgressValue = 0;
                progress.ProgressChanged += OnSimpleProgressChanged;

                var en = fields.GetEnumerator();
                if (en != null)
                {
                    while (en.MoveNext())
                    {
                        progress.Increment();

                        field = en.Current as Word.Field;

                        if (field != null)
                        {
                            // Only TOC fields reach the bound test, so the loop stops early only
                            // on a TOC that starts at or after the selection end; other fields
                            // never end it.
                            if (field.Type == Word.WdFieldType.wdFieldTOC)
                            {
                                var boundInfo = new WordFieldBoundInfo(field);

                                if (boundInfo.HasOverlap(selRange))
                                {
                                    field.Unlink();
                                    convertedCount++;
                                }
                                else if (boundInfo.RealStart >= selRange.End)
                                    break;
                            }

                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(field);
                            field = null;
                        }
                    }
                }

                progress.IncrementToEnd();

                progress = null;
            }
            finally
            {
                if (field != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(field);
                if (fields != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(fields);
                if (selRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(selRange);
                if (storyRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(storyRange);
                if (disabler != null)
                    disabler.Dispose();
                if (_statusBar != null)
                    _statusBar.Dispose();
            }

            NotifyAboutConvertedTocs(convertedCount);
            return true;
        }

        private void NotifyAboutConvertedTocs(int count)
        {
            MessageBox.Show(String.Format(
                Properties.Resources.DtpTools_SelectionTools_Prompt_TocsConvertedToText, count),
                Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }            
    }

    /// <summary>
    /// Deletes the bookmarks that Selection.Bookmarks returns, except those for which
    /// AppHelpers.IsJaldeNiaBookmark returns true.
    /// </summary>
    sealed class WordSelectionCmdDeleteAllBookmarks : WordSelectionCommandBase
    {
        public WordSelectionCmdDeleteAllBookmarks(Word.Application wordApp,
            Word.Selection selection)
        {
            this.WordApp = wordApp;
            this.Selection = selection;
        }

        /// <summary>
        /// Unlike the other commands here, there is no active-document or selection-type check.
        /// </summary>
        public override bool Execute()
        {
            #region Input check

            if (this.WordApp == null)
                throw new InvalidOperationException("WordApp is not set");
            if (this.Selection == null)
                throw new InvalidOperationException("Selection is not set");

            #endregion

            WordScreenUpdatingDisabler disabler = null;
            Word.Bookmarks bmks = null;
            Word.Bookmark bmk = null;

            int deletedCount = 0;

            try
            {
                disabler = new WordScreenUpdatingDisabler(this.WordApp);

                _statusBar = new WordStatusBar(this.WordApp);

                // Bookmarks come from the selection itself, not from the whole story.
                bmks = Selection.Bookmarks;
                if (bmks == null)
                    return false;

                int bmkCount = bmks.Count;
                // Returns true with no message when the count is zero; finally still disposes the
                // disabler and status bar. The count is read while ShowHidden still has its
                // original value.
                if (bmkCount == 0)
                    return true;

                var progress = new SimpleProgress(bmkCount);
                _lastProgressValue = 0;
                progress.ProgressChanged += OnSimpleProgressChanged;
                
                // Saved for restoring after the loop; because the property is left true, only an
                // original false needs writing back.
                bool origShowHidden = bmks.ShowHidden;

                // Using a hacky approach to ensure bookmarks enumeration
                // takes up toggling of this property...
                bmks.ShowHidden = false;
                bmks.ShowHidden = true;

                var en = bmks.GetEnumerator();
                if (en != null)
                {
                    while (en.MoveNext())
                    {
                        progress.Increment();

                        bmk = en.Current as Word.Bookmark;

                        if (bmk != null)
                        {
                            // Bookmarks that IsJaldeNiaBookmark recognizes are kept and not
                            // counted.
                            if (!AppHelpers.IsJaldeNiaBookmark(bmk.Name))
                            {
                                try
                                {
                                    // A COMException from Delete skips that bookmark without
                                    // incrementing deletedCount; other exceptions still propagate
                                    // through finally.
                                    bmk.Delete();
                                    deletedCount++;
                                }
                                catch (System.Runtime.InteropServices.COMException)
                                {
                                    // Not deleted => go on
                                }
                            }

                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(bmk);
                            bmk = null;
                        }
                    }
                }

                progress.IncrementToEnd();

                if (!origShowHidden)
                    bmks.ShowHidden = false;

                progress = null;
            }
            finally
            {
                if (bmk != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(bmk);
                if (bmks != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(bmks);
                if (disabler != null)
                    disabler.Dispose();
                if (_statusBar != null)
                    _statusBar.Dispose();
            }

            // Reached only when try completes normally, so the zero-count return above shows
            // nothing.
            MessageBox.Show(String.Format(
                Properties.Resources.DtpTools_SelectionTools_Prompt_DeletedBookmarkCount, deletedCount),
                Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);

            return true;
        }
    }    
}
