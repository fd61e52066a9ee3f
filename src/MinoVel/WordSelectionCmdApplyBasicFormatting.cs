/*
 * Resets paragraph formatting, font formatting or shading on the Word selection, depending on a
 * command type fixed at construction. Execute checks that WordApp and Selection are set, then
 * ApplyFormattingOptions works in a fixed order. For a font reset it may first ask whether to keep
 * subscript and superscript, and on Yes it records those ranges before the reset clears them. It
 * then applies the paragraph changes, then the font changes, and finally writes the recorded
 * subscript and superscript flags back onto their saved ranges. Recorded ranges come from
 * formatting runs when WordHelpers reports support for them, and otherwise from one character at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using JaldeNia.Office.Word;
using MSWord = Microsoft.Office.Interop.Word;

namespace MinoVel
{
    /// <summary>
    /// Single-use command: the type, application and selection are set once in the constructor, and
    /// Execute returns false only when the user cancels the subscript/superscript prompt.
    /// </summary>
    internal sealed class WordSelectionCmdApplyBasicFormatting : WordSelectionCommandBase
    {
        /// <summary>
        /// One range that was subscript or superscript before a font reset; Range is a Duplicate
        /// owned by the list holding the item, released after its flags are written back.
        /// </summary>
        private class SavedFormatting
        {
            public MSWord.Range Range { get; set; }
            public bool Subscript { get; set; }
            public bool Superscript { get; set; }
        }

        /// <summary>
        /// Passed to Range.Move as the unit, so each call steps the collapsed range forward by one
        /// formatting run instead of one character.
        /// </summary>
        private const int wdCharacterFormatting = 13;

        /// <summary>
        /// Every branch in ApplyFormattingOptions compares against this; a value matching none of
        /// the four compared members changes nothing and still returns true.
        /// </summary>
        private BasicWordSelectionCommandType _type;

        public WordSelectionCmdApplyBasicFormatting(BasicWordSelectionCommandType type, MSWord.Application wordApp, MSWord.Selection selection)
            : base()
        {
            // IsDefined rejects integers cast to the enum that name no member, so later branches
            // only see named values.
            if (!Enum.IsDefined(typeof(BasicWordSelectionCommandType), type)) throw new ArgumentOutOfRangeException("type");

            _type = type;
            WordApp = wordApp;
            Selection = selection;
        }

        public override bool Execute()
        {
            // Both are public settable properties and may have been cleared after construction, so
            // they are checked before any COM call.
            if (WordApp == null) throw new System.InvalidOperationException("WordApp is not set");
            if (Selection == null) throw new System.InvalidOperationException("Selection is not set");

            return ApplyFormattingOptions(_type);
        }

        private bool ApplyFormattingOptions(BasicWordSelectionCommandType options)
        {
            // No is the default, so shading-only and paragraph-only commands never record or
            // restore subscript/superscript; only Yes from the prompt triggers recording.
            DialogResult res = DialogResult.No;
            if (options == BasicWordSelectionCommandType.ResetFontFormat ||
                options == BasicWordSelectionCommandType.ResetParaAndFontFormat)
            {
                res = ConfirmRetainingSubscriptAndSuperscript(Selection);
                // Cancel returns false before any COM object is fetched, leaving the document
                // untouched.
                if (res == DialogResult.Cancel) return false;
            }

            // Read once and passed down so mirror indents are only set from Word 2007 and the
            // OpenType font properties only from Word 2010.
            int wordVersion = WordHelpers.GetVersion(WordApp);
            List<SavedFormatting> subSuperRanges = null;
            MSWord.Range range = null;
            try
            {
                range = Selection.Range;
                // Recording must come before the font reset, because
                // ApplyFormattingOptionsToFontFormat sets Subscript and Superscript to 0 across
                // the whole selection.
                if (res == DialogResult.Yes) subSuperRanges = GetSubSuperRanges(WordApp, range);

                if (options == BasicWordSelectionCommandType.ResetParaAndFontFormat ||
                    options == BasicWordSelectionCommandType.ResetParaShading)
                {
                    MSWord.ParagraphFormat paraFormat = null;
                    // Each fetched COM wrapper is released in its own finally, so an exception
                    // from a property setter still releases it and then propagates out of Execute.
                    try
                    {
                        paraFormat = Selection.ParagraphFormat;
                        ApplyFormattingOptionsToParaFormat(wordVersion, paraFormat, options);
                    }
                    finally
                    {
                        if (paraFormat != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(paraFormat);
                    }
                }

                if (options == BasicWordSelectionCommandType.ResetFontFormat ||
                    options == BasicWordSelectionCommandType.ResetFontShading ||
                    options == BasicWordSelectionCommandType.ResetParaAndFontFormat)
                {
                    MSWord.Font font = null;
                    try
                    {
                        font = Selection.Font;
                        ApplyFormattingOptionsToFontFormat(wordVersion, font, options);
                    }
                    finally
                    {
                        if (font != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
                    }
                }
            }
            finally
            {
                // Only this Range wrapper is released here; the saved Duplicates are separate
                // Range objects still needed by the restore loop below.
                if (range != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(range);
            }

            if (subSuperRanges != null)
            {
                foreach (SavedFormatting item in subSuperRanges)
                {
                    if (item.Range != null)
                    {
                        MSWord.Font font = null;
                        try
                        {
                            font = item.Range.Font;
                            // Word booleans use -1 for true and 0 for false, so each saved range
                            // gets back exactly the state it had before the reset.
                            font.Subscript = item.Subscript ? -1 : 0;
                            font.Superscript = item.Superscript ? -1 : 0;
                        }
                        finally
                        {
                            if (font != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
                        }
                        // Releasing here ends the list's ownership of the duplicate.
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(item.Range);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The indent, spacing and tab reset runs only for ResetParaAndFontFormat; ResetParaShading
        /// reaches this method but only passes through the shading block.
        /// </summary>
        private void ApplyFormattingOptionsToParaFormat(int wordVersion, MSWord.ParagraphFormat paraFormat, BasicWordSelectionCommandType options)
        {
            if (paraFormat == null) return;

            if (options == BasicWordSelectionCommandType.ResetParaAndFontFormat)
            {
                // Indentation
                paraFormat.LeftIndent = 0;
                paraFormat.CharacterUnitLeftIndent = 0;
                paraFormat.RightIndent = 0;
                paraFormat.CharacterUnitRightIndent = 0;
                paraFormat.FirstLineIndent = 0;
                paraFormat.CharacterUnitFirstLineIndent = 0;
                // MirrorIndents is set by name at run time, and false is passed as 0 by
                // SetMirrorIndents.
                if (wordVersion >= WordConstants.Word2007) SetMirrorIndents(paraFormat, false);

                // Spacing Before/After
                paraFormat.SpaceBefore = 0;
                // The Auto flags are cleared too, so the fixed zero spacing set above applies
                // instead of automatic spacing.
                paraFormat.SpaceBeforeAuto = 0;
                paraFormat.SpaceAfter = 0;
                paraFormat.SpaceAfterAuto = 0;

                // Line spacing
                paraFormat.LineSpacingRule = MSWord.WdLineSpacing.wdLineSpaceSingle;
                paraFormat.LineUnitBefore = 0;
                paraFormat.LineUnitAfter = 0;

                // Remove all tabs
                MSWord.TabStops tabs = null;
                // Errors from reading TabStops or from ClearAll are swallowed so that the shading
                // reset below still runs.
                try
                {
                    tabs = paraFormat.TabStops;
                    if (tabs != null)
                    {
                        tabs.ClearAll();
                    }
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                }
                finally
                {
                    if (tabs != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(tabs);
                }
            }

            // Paragraph shading
            if (options == BasicWordSelectionCommandType.ResetParaShading ||
                options == BasicWordSelectionCommandType.ResetParaAndFontFormat)
            {
                MSWord.Shading shading = null;
                try
                {
                    // Shading errors are swallowed the same way; no texture with automatic
                    // foreground and background colors removes the fill.
                    shading = paraFormat.Shading;
                    if (shading != null)
                    {
                        shading.Texture = MSWord.WdTextureIndex.wdTextureNone;
                        shading.ForegroundPatternColor = MSWord.WdColor.wdColorAutomatic;
                        shading.BackgroundPatternColor = MSWord.WdColor.wdColorAutomatic;
                    }
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                }
                finally
                {
                    if (shading != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(shading);
                }
            }
        }

        /// <summary>
        /// ResetFontShading only reaches the shading block, while ResetFontFormat and
        /// ResetParaAndFontFormat get the full reset plus shading.
        /// </summary>
        private void ApplyFormattingOptionsToFontFormat(int wordVersion, MSWord.Font font, BasicWordSelectionCommandType options)
        {
            if (font == null) return;

            if (options == BasicWordSelectionCommandType.ResetFontFormat ||
                options == BasicWordSelectionCommandType.ResetParaAndFontFormat)
            {
                // Reset is followed by explicit values, so each listed property ends at the value
                // given here whatever Reset leaves; this includes Subscript and Superscript, which
                // the saved ranges restore afterwards.
                font.Reset();

                // Font style: bold, italic, underline, etc.
                font.Bold = 0;
                font.Italic = 0;
                font.Underline = MSWord.WdUnderline.wdUnderlineNone;
                font.UnderlineColor = MSWord.WdColor.wdColorAutomatic;
                font.StrikeThrough = 0;
                font.DoubleStrikeThrough = 0;
                font.Outline = 0;
                font.Emboss = 0;
                font.Shadow = 0;
                font.Hidden = 0;
                font.SmallCaps = 0;
                font.AllCaps = 0;
                font.Color = MSWord.WdColor.wdColorAutomatic;
                font.Engrave = 0;
                font.Superscript = 0;
                font.Subscript = 0;
                font.Animation = MSWord.WdAnimation.wdAnimationNone;

                if (wordVersion >= WordConstants.Word2010)
                {
                    // These properties are set by name so they bind at run time; an exception from
                    // any of them is not caught and propagates out of Execute.
                    SetSpecialFontProperty(font, "Ligatures", 0);
                    SetSpecialFontProperty(font, "NumberSpacing", 0);
                    SetSpecialFontProperty(font, "NumberForm", 0);
                    SetSpecialFontProperty(font, "StylisticSet", 0);
                    SetSpecialFontProperty(font, "ContextualAlternates", 0);
                }

                // Character spacing
                font.Spacing = 0;
                // Scaling is a percentage, so 100 means no horizontal stretch.
                font.Scaling = 100;
                font.Position = 0;
                font.Kerning = 0;
            }

            // Font shading
            if (options == BasicWordSelectionCommandType.ResetFontFormat ||
                options == BasicWordSelectionCommandType.ResetParaAndFontFormat ||
                options == BasicWordSelectionCommandType.ResetFontShading)
            {
                MSWord.Shading shading = null;
                try
                {
                    shading = font.Shading;
                    if (shading != null)
                    {
                        shading.Texture = MSWord.WdTextureIndex.wdTextureNone;
                        shading.ForegroundPatternColor = MSWord.WdColor.wdColorAutomatic;
                        shading.BackgroundPatternColor = MSWord.WdColor.wdColorAutomatic;
                    }
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                }
                finally
                {
                    if (shading != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(shading);
                }
            }
        }

        /// <summary>
        /// Both paths return a new list that may be empty but is never null; the run-based path
        /// reads one range per formatting run rather than one per character.
        /// </summary>
        private List<SavedFormatting> GetSubSuperRanges(MSWord.Application app, MSWord.Range range)
        {
            if (WordHelpers.CheckFormattingRunSupport(app, range))
            {
                return GetSubSuperRangesFromCharacterRuns(range);
            }

            return GetSubSuperRangesByCharacterEnumeration(range);
        }

        /// <summary>
        /// Walks the selection run by run: runRange is collapsed at the current boundary and moved
        /// one run forward, and the slice from rangeStart to the new boundary is tested. Example:
        /// with selection 10..30 and run boundaries at 15, 22 and 40, the slices 10..15 and 15..22
        /// are tested. The next boundary, 40, lies past 30, so the last slice is 22..30 and the
        /// loop ends.
        /// </summary>
        private List<SavedFormatting> GetSubSuperRangesFromCharacterRuns(MSWord.Range range)
        {
            if (range == null) throw new System.ArgumentNullException("range");

            List<SavedFormatting> subSuperRanges = new List<SavedFormatting>();
            MSWord.Range runRange = null, r = null;
            MSWord.Font runFont = null;
            try
            {
                bool isDone;
                int rangeStart = range.Start, rangeEnd = range.End;
                // A duplicate, so collapsing and moving it never alters the caller's range.
                runRange = range.Duplicate;

                do
                {
                    // Find the next formatting run
                    runRange.Collapse(MSWord.WdCollapseDirection.wdCollapseStart);
                    bool foundFormattingRun = runRange.Move(wdCharacterFormatting) != 0;

                    // If there's no other formatting run OR
                    // the formatting run is outside our selection,
                    // then just get the rest of the selection
                    if (!foundFormattingRun ||
                        runRange.Start > rangeEnd || !(runRange.Start > rangeStart))
                    {
                        r = runRange.Duplicate;
                        r.SetRange(rangeStart, rangeEnd);
                        isDone = true;
                    }
                    // Otherwise, get the text up until the next formatting run
                    else
                    {
                        r = runRange.Duplicate;
                        r.SetRange(rangeStart, runRange.Start);
                        isDone = false;
                    }

                    // Zero-length slices are skipped without reading Font, e.g. 30..30 when the
                    // previous boundary fell exactly on rangeEnd.
                    if (r.Start < r.End)
                    {
                        // shrink r if it ends with a newline paragraph mark
                        WordHelpers.ShrinkCharacterRange(r);

                        if (r.Text != null && r.Text.Length > 0)
                        {
                            // is the range subscript or superscript?
                            runFont = r.Font;
                            // Only -1 counts, so a slice reporting any other value for both
                            // properties is not saved.
                            if (runFont.Subscript == -1 ||
                                runFont.Superscript == -1)
                            {
                                SavedFormatting item = new SavedFormatting()
                                {
                                    Range = r.Duplicate,
                                    Subscript = (runFont.Subscript == -1),
                                    Superscript = (runFont.Superscript == -1)
                                };
                                subSuperRanges.Add(item);
                            }
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(runFont);
                            runFont = null;
                        }
                    }

                    // The next slice starts where this one ended; after the final slice this value
                    // is no longer read.
                    rangeStart = runRange.Start;
                    // The slice itself is released on every pass; only the Duplicate stored in a
                    // saved item survives.
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(r);
                    r = null;
                } while (!isDone);
            }
            finally
            {
                if (runFont != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(runFont);
                if (r != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(r);
                if (runRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(runRange);
            }

            return subSuperRanges;
        }

        /// <summary>
        /// Fallback that tests each character of the range on its own; a collapsed range returns an
        /// empty list without touching Characters.
        /// </summary>
        private List<SavedFormatting> GetSubSuperRangesByCharacterEnumeration(MSWord.Range range)
        {
            if (range == null) throw new System.ArgumentNullException("range");

            List<SavedFormatting> subSuperRanges = new List<SavedFormatting>();
            if (range.Start == range.End) return subSuperRanges;

            MSWord.Characters chars = null;
            MSWord.Range r = null;
            MSWord.Font font = null;
            try
            {
                chars = range.Characters;
                System.Collections.IEnumerator en = chars.GetEnumerator();
                if (en != null)
                {
                    while (en.MoveNext())
                    {
                        r = en.Current as MSWord.Range;
                        // An element that is not a Range stops the scan and keeps the items found
                        // so far.
                        if (r == null) break;

                        // shrink r if it ends with a newline paragraph mark
                        WordHelpers.ShrinkCharacterRange(r);

                        if (r.Text != null && r.Text.Length > 0)
                        {
                            // is the character subscript or superscript?
                            font = r.Font;
                            if (font.Subscript == -1 ||
                                font.Superscript == -1)
                            {
                                SavedFormatting item = new SavedFormatting()
                                {
                                    Range = r.Duplicate,
                                    Subscript = (font.Subscript == -1),
                                    Superscript = (font.Superscript == -1)
                                };
                                subSuperRanges.Add(item);
                            }
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
                            font = null;
                        }
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(r);
                        r = null;
                    }
                }
            }
            finally
            {
                if (font != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
                if (r != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(r);
                if (chars != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(chars);
            }

            return subSuperRanges;
        }

        /// <summary>
        /// Prompts only when the selection's Subscript or Superscript is nonzero, which covers any
        /// value other than 0, not just -1. Otherwise, and when reading the font throws a
        /// COMException, it returns No, so nothing is recorded.
        /// </summary>
        private DialogResult ConfirmRetainingSubscriptAndSuperscript(MSWord.Selection selection)
        {
            if (selection == null) throw new System.ArgumentNullException("selection");

            MSWord.Font font = null;
            try
            {
                font = selection.Font;
                if (font.Subscript != 0 ||
                    font.Superscript != 0)
                {
                    // The dialog gets a current-user registry key and value name for its
                    // do-not-ask choice; its result selects recording (Yes), a plain reset (No) or
                    // abort (Cancel).
                    return DoNotAskMeAgainMessageBox.Show(Properties.Resources.DtpTools_SelectionTools_Prompt_KeepSuperSubscript,
                        Properties.Resources.DtpTools_SelectionTools_Prompt_KeepSuperSubscript_Title,
                        Properties.Resources.DoNotAskMeAgainDialog_CheckboxText_DoNotAsk,
                        DoNotAskMeAgainButtonSet.YesNoCancel, DoNotAskMeAgainDefaultButton.Yes,
                        @"Software\JaldeNia+\Word\DtpTools", "KeepSubscriptSuperscript", Microsoft.Win32.RegistryHive.CurrentUser);
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
            }
            finally
            {
                if (font != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
            }
            return DialogResult.No;
        }

        /// <summary>
        /// The property is set by name at run time, with -1 and 0 as Word's true and false.
        /// </summary>
        private void SetMirrorIndents(MSWord.ParagraphFormat paraFormat, bool mirrorIndents)
        {
            paraFormat.GetType().InvokeMember("MirrorIndents", System.Reflection.BindingFlags.SetProperty, null,
                paraFormat, new Object[] { (mirrorIndents ? -1 : 0) });
        }

        /// <summary>
        /// Sets any Font property by name with the value unchanged; errors from InvokeMember are
        /// not caught.
        /// </summary>
        private void SetSpecialFontProperty(MSWord.Font font, string propName, int value)
        {
            font.GetType().InvokeMember(propName, System.Reflection.BindingFlags.SetProperty, null,
                font, new Object[] { value });
        }
    }
}
