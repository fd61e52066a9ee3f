/*
 * Reads the formatting of the current Word selection into a custom-command editor dialog, shows
 * that dialog, and turns an accepted result into a DtpToolsSelectionCommandCustom. CreateCommand
 * drives the flow. It takes the selection's combined ParagraphFormat and Font and passes them to
 * the SetDialogue helpers, one call per formatting type. When Word reports a property as
 * wdUndefined, a helper falls back to the first paragraph or first character of the selection.
 * Those fallback COM objects are fetched lazily through ref parameters, shared by all later
 * helpers, and released in CreateCommand's finally. Values read directly from the whole selection
 * go to the dialog with CheckState.Unchecked, and most fallback values go with
 * CheckState.Indeterminate.
 */
using JaldeNia.Math;
using JaldeNia.Office.Word;
using System;
using System.Collections.Generic;
using Word = Microsoft.Office.Interop.Word;
using Forms = System.Windows.Forms;


namespace MinoVel {
    internal partial class DtpToolsSelectionCommandCreator {
        /// <summary>
        /// Value convertor shared by every SetDialogue helper. It is created and configured at the
        /// start of each CreateCommand call, not in the constructor, so the helpers can only run
        /// after CreateCommand has assigned it.
        /// </summary>
        private DtpToolsWordValueConvertor _valueConvertor;
        /// <summary>
        /// Add-in module used to suspend and restore shortcut handling around the dialog and to
        /// reject hotkeys that clash with built-in shortcuts; the constructor refuses null.
        /// </summary>
        private AddinModule _addinModule;
        /// <summary>
        /// Both arguments are required and each null one raises ArgumentNullException naming it;
        /// the value convertor is not set up here but in CreateCommand.
        /// </summary>
        public DtpToolsSelectionCommandCreator(AddinModule addinModule, Word.Application wordApp) {
            if (addinModule == null) {
                throw new ArgumentNullException("addinModule");
            }
            if (wordApp == null) {
                throw new ArgumentNullException("wordApp");
            }
            _addinModule = addinModule;
            WordApp = wordApp;

        }

        /// <summary>
        /// Get-only, so the Word application is fixed for the lifetime of this creator once the
        /// constructor assigns it.
        /// </summary>
        public Word.Application WordApp {
            get;
        }

        /// <summary>
        /// Handed to the dialog unchanged in CreateCommand; this class does not read or modify the
        /// list itself.
        /// </summary>
        public List<DtpToolsSelectionCommandBase> ExistingListCommands {
            get;
            set;
        }


        /// <returns>null if dialogue was cancelled</returns>
        public DtpToolsSelectionCommandCustom CreateCommand() {
            // Builds a new command from the selection. It returns null if there is no selection or
            // the dialog is not closed with OK, and otherwise returns the command built by
            // CreateCommandFromDialogue.
            if (WordApp == null) {
                throw new InvalidOperationException("WordApp object has not been set.");
            }

            // Records whether shortcut handling was on before this call, so the outer finally
            // turns it back on only when this method was the one that turned it off.
            bool reEnableShortcuts = false;

            // The outer try/finally guarantees shortcut handling is restored on every exit: a
            // normal return, the early null return for a missing selection, or an exception from
            // Word or the dialog.
            try {
                if (_addinModule != null) {
                    // Shortcut handling is suspended for as long as the modal dialog is up, and
                    // the outer finally restores it afterwards.
                    reEnableShortcuts = _addinModule.HandleShortcuts;
                    if (reEnableShortcuts) {
                        _addinModule.HandleShortcuts = false;
                    }
                }

                // The using block disposes the dialog on every return path, including the returns
                // inside the retry loop below.
                using (DtpToolsCustomCommandEditorDlg dlg = new DtpToolsCustomCommandEditorDlg(_addinModule)) {
                    dlg.Text = global::MinoVel.Properties.Resources.DtpTools_SelectionTools_CommandDlg_Title_New;
                    dlg.ShowAdvancedSettings = false;
                    // The dialog's default font size is taken from Word itself rather than from
                    // the selection.
                    dlg.DefaultFontSize = DtpToolsHelpers.GetDefaultFontSizeFromWord(WordApp);
                    dlg.ExistingListCommands = ExistingListCommands;
                    dlg.WordApp = WordApp;
                    // The singleton measurement convertor is pointed at this Word instance first,
                    // because GetDefaultUnit is asked for Word's default unit two lines later.
                    WordMeasurementConvertor.Instance.SetApplicationObject(WordApp);
                    // The Word version is compared against a minimum version in each late-binding
                    // helper. Below that minimum, a property is left indeterminate and is never
                    // read.
                    int wordVersion = WordHelpers.GetVersion(WordApp);

                    WordMeasurementUnit defaultUnit = WordMeasurementConvertor.Instance.GetDefaultUnit();

                    // A fresh convertor is built on each call and given WordApp and the default
                    // unit before any SetDialogue helper runs, because every helper converts
                    // through this field.
                    _valueConvertor = new DtpToolsWordValueConvertor();
                    _valueConvertor.WordApp = WordApp;
                    _valueConvertor.DefaultWordUnit = defaultUnit;

                    // COM references are declared outside the try so the finally can release
                    // whichever of them were actually obtained.
                    Word.Selection selection = null;
                    Word.ParagraphFormat selFormat = null;
                    // cachedFormat and cachedFont start null. They are filled at most once, by
                    // ObtainFirstParagraphFormat or ObtainFirstRunFormat, and only when some
                    // property of the whole selection comes back undefined. Each later helper
                    // reuses the same cached object.
                    Word.ParagraphFormat cachedFormat = null;
                    Word.Font selFont = null;
                    Word.Font cachedFont = null;
                    try {
                        selection = WordApp.Selection;
                        if (selection == null) {
                            // Returning here still runs the inner finally, the dialog disposal and
                            // the shortcut restore, so nothing is left disabled.
                            return null; // cannot create command, no selction
                        }
                        // The ParagraphFormat of a whole selection reports wdUndefined for any
                        // property on which the selected paragraphs disagree, and that is what
                        // sends the helpers to their first-paragraph fallback.
                        selFormat = selection.ParagraphFormat;

                        // paragraph properties
                        SetDialogueFromParagraphPropertyInt(dlg, WordFormattingType.ParagraphAlignment, selection, selFormat, ref cachedFormat);

                        // Each call below fills one dialog entry. All of them share the same
                        // selection, aggregate format and cached first-paragraph format, so the
                        // order only affects which helper fetches the cached format first.
                        SetDialogueFromParagraphPropertyInt(dlg, WordFormattingType.ParagraphOutlineLevel, selection, selFormat, ref cachedFormat);

                        // Left and right indents are shown in Word's default display unit, or in
                        // character units when Word has a non-zero character-unit indent.
                        SetDialogueFromParagraphPropertyFloatPointsAsDefaultDisplayUnit(dlg, WordFormattingType.ParagraphLeftIndent, selection, selFormat, ref cachedFormat, defaultUnit);

                        SetDialogueFromParagraphPropertyFloatPointsAsDefaultDisplayUnit(dlg, WordFormattingType.ParagraphRightIndent, selection, selFormat, ref cachedFormat, defaultUnit);

                        // The first-line indent has its own helper because it fills
                        // ParagraphSpecialIndent and uses separate convertor methods for points
                        // and character units.
                        SetDialogueFromParagraphPropertyFirstLineIndent(dlg, selection, selFormat, ref cachedFormat);

                        // Paragraph spacing stays in points and is not converted to the default
                        // display unit, unlike the indents above.
                        SetDialogueFromParagraphPropertyFloatPointsAsPoints(dlg, WordFormattingType.ParagraphSpacingBefore, selection, selFormat, ref cachedFormat);

                        SetDialogueFromParagraphPropertyFloatPointsAsPoints(dlg, WordFormattingType.ParagraphSpacingAfter, selection, selFormat, ref cachedFormat);

                        // MirrorIndents is read by name through reflection and only when the Word
                        // version is at least the given minimum; otherwise the entry is left
                        // indeterminate.
                        SetDialogueFromParagraphPropertyIntLateBinding(dlg, WordFormattingType.ParagraphMirrorIndents, selection, selFormat, ref cachedFormat, wordVersion, 12);

                        // The simple integer properties from here on are Word tri-states, where -1
                        // means true, 0 means false and wdUndefined means mixed.
                        // SetDialogueFromParagraphPropertyInt maps each one to a bool or to a
                        // converted enum.
                        SetDialogueFromParagraphPropertyInt(dlg, WordFormattingType.ParagraphAutoAdjustRightIndentWithDefinedGrid, selection, selFormat, ref cachedFormat);

                        SetDialogueFromParagraphPropertyInt(dlg, WordFormattingType.ParagraphSnapToDefinedGrid, selection, selFormat, ref cachedFormat);

                        SetDialogueFromParagraphPropertyInt(dlg, WordFormattingType.ParagraphWidowOrphanControl, selection, selFormat, ref cachedFormat);

                        SetDialogueFromParagraphPropertyInt(dlg, WordFormattingType.ParagraphKeepWithNext, selection, selFormat, ref cachedFormat);

                        SetDialogueFromParagraphPropertyInt(dlg, WordFormattingType.ParagraphKeepLinesTogether, selection, selFormat, ref cachedFormat);

                        SetDialogueFromParagraphPropertyInt(dlg, WordFormattingType.ParagraphPageBreakBefore, selection, selFormat, ref cachedFormat);

                        SetDialogueFromParagraphPropertyInt(dlg, WordFormattingType.ParagraphSuppressLineNumbers, selection, selFormat, ref cachedFormat);

                        SetDialogueFromParagraphPropertyInt(dlg, WordFormattingType.ParagraphNoHyphenate, selection, selFormat, ref cachedFormat);

                        SetDialogueFromParagraphPropertyInt(dlg, WordFormattingType.ParagraphAsianLineBreakControlFirstLastChars, selection, selFormat, ref cachedFormat);

                        SetDialogueFromParagraphPropertyInt(dlg, WordFormattingType.ParagraphAsianLineBreakAllowWrapWithinWordForLatin, selection, selFormat, ref cachedFormat);

                        SetDialogueFromParagraphPropertyInt(dlg, WordFormattingType.ParagraphAsianLineBreakAllowHangingPunctuation, selection, selFormat, ref cachedFormat);

                        SetDialogueFromParagraphPropertyInt(dlg, WordFormattingType.ParagraphAsianCharSpacingAllowCompressLineStartPunctuation, selection, selFormat, ref cachedFormat);

                        SetDialogueFromParagraphPropertyInt(dlg, WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin, selection, selFormat, ref cachedFormat);

                        SetDialogueFromParagraphPropertyInt(dlg, WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers, selection, selFormat, ref cachedFormat);

                        SetDialogueFromParagraphPropertyInt(dlg, WordFormattingType.ParagraphAsianTextAlignment, selection, selFormat, ref cachedFormat);

                        // TextboxTightWrap is read by name through reflection, like MirrorIndents,
                        // and uses the same minimum-version rule.
                        SetDialogueFromParagraphPropertyIntLateBinding(dlg, WordFormattingType.ParagraphTightWrap, selection, selFormat, ref cachedFormat, wordVersion, 12);

                        // Line spacing is handled as one rule-and-value pair, so an undefined rule
                        // or an undefined value sends both to the fallback.
                        SetDialogueParagraphLineSpacing(dlg, selection, selFormat, ref cachedFormat);

                        // Tab stops are read as a whole collection, and a COMException, not an
                        // undefined marker, is what triggers the fallback there.
                        SetDialogueParagraphTabs(dlg, selection, selFormat, ref cachedFormat, defaultUnit);

                        // char properties
                        selFont = selection.Font;

                        // Character properties follow, each read from the selection's combined
                        // Font; when one is undefined, the helper falls back to a Font for the
                        // first character of the selection.
                        SetDialogueFromFontPropertyString(dlg, WordFormattingType.FontName, selection, selFont, ref cachedFont);

                        SetDialogueFromFontPropertyString(dlg, WordFormattingType.FontNameAsian, selection, selFont, ref cachedFont);

                        // Font style is worked out by the convertor from the whole Font object,
                        // and a result with no value stands for mixed formatting.
                        SetDialogueFromFontStyle(dlg, selection, selFont, ref cachedFont);

                        SetDialogueFromFontPropertyFloat(dlg, WordFormattingType.FontSize, selection, selFont, ref cachedFont);

                        // Font colour and underline colour share one helper that switches on the
                        // formatting type.
                        SetDialogueFromFontColor(dlg, WordFormattingType.FontColor, selection, selFont, ref cachedFont);

                        SetDialogueFromFontColor(dlg, WordFormattingType.FontUnderlineColor, selection, selFont, ref cachedFont);

                        SetDialogueFromFontPropertyInt(dlg, WordFormattingType.FontUnderlineStyle, selection, selFont, ref cachedFont);

                        SetDialogueFromFontPropertyInt(dlg, WordFormattingType.FontEmphasisMark, selection, selFont, ref cachedFont);

                        SetDialogueFromFontPropertyInt(dlg, WordFormattingType.FontStrikethrough, selection, selFont, ref cachedFont);

                        SetDialogueFromFontPropertyInt(dlg, WordFormattingType.FontDoubleStrikethrough, selection, selFont, ref cachedFont);

                        SetDialogueFromFontPropertyInt(dlg, WordFormattingType.FontSuperscript, selection, selFont, ref cachedFont);

                        SetDialogueFromFontPropertyInt(dlg, WordFormattingType.FontSubscript, selection, selFont, ref cachedFont);

                        SetDialogueFromFontPropertyInt(dlg, WordFormattingType.FontSmallCaps, selection, selFont, ref cachedFont);

                        SetDialogueFromFontPropertyInt(dlg, WordFormattingType.FontAllCaps, selection, selFont, ref cachedFont);

                        SetDialogueFromFontPropertyInt(dlg, WordFormattingType.FontHidden, selection, selFont, ref cachedFont);

                        // Snap-to-grid is read without an undefined check or fallback, so it is
                        // always passed with CheckState.Unchecked.
                        SetDialogueFromFontPropertyBool(dlg, WordFormattingType.FontSnapToDefinedGrid, selection, selFont, ref cachedFont);

                        SetDialogueFromFontPropertyInt(dlg, WordFormattingType.FontScale, selection, selFont, ref cachedFont);

                        // These typography properties are read by name through reflection and only
                        // when the Word version reaches the minimum passed as the last argument;
                        // below it they stay indeterminate.
                        SetDialogueFromFontPropertyIntLateBinding(dlg, WordFormattingType.FontUseContextualAlternates, selection, selFont, ref cachedFont, wordVersion, 14);

                        SetDialogueFromFontPropertyIntLateBinding(dlg, WordFormattingType.FontLigatures, selection, selFont, ref cachedFont, wordVersion, 14);

                        SetDialogueFromFontPropertyIntLateBinding(dlg, WordFormattingType.FontNumberSpacing, selection, selFont, ref cachedFont, wordVersion, 14);

                        SetDialogueFromFontPropertyIntLateBinding(dlg, WordFormattingType.FontNumberForms, selection, selFont, ref cachedFont, wordVersion, 14);

                        SetDialogueFromFontPropertyIntLateBinding(dlg, WordFormattingType.FontStylisticSets, selection, selFont, ref cachedFont, wordVersion, 14);

                        // Spacing, position and kerning set the check state from whether a value
                        // was found, not from whether it came from the fallback.
                        SetDialogueFromFontSpacing(dlg, selection, selFont, ref cachedFont);

                        SetDialogueFromFontPosition(dlg, selection, selFont, ref cachedFont);

                        SetDialogueFromFontKerning(dlg, selection, selFont, ref cachedFont);

                    } finally {
                        // Every COM object taken from the selection is released here, before the
                        // dialog is shown, so from this point the dialog holds only converted
                        // values. The cached objects filled by the helpers are released here too,
                        // which is why no helper may run after this block.
                        if (cachedFont != null) {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(cachedFont);
                        }
                        if (selFont != null) {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(selFont);
                        }
                        if (cachedFormat != null) {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(cachedFormat);
                        }
                        if (selFormat != null) {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(selFormat);
                        }
                        if (selection != null) {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(selection);
                        }
                    }

                    // Row heights are adjusted after all values are in place and before the first
                    // ShowDialog.
                    dlg.AutoheightRows();
                    bool forceDlgDisplay;
                    // The dialog is shown again as long as the user confirms a hotkey that clashes
                    // with a built-in shortcut. For example, OK with a built-in hotkey shows the
                    // warning, sets forceDlgDisplay, and continue jumps to the while test, so the
                    // same dialog instance reopens with the user's entries. A second OK with a
                    // free hotkey returns the command.
                    do {
                        // Reset on each pass, so only a fresh built-in-hotkey clash causes another
                        // loop.
                        forceDlgDisplay = false;
                        if (dlg.ShowDialog() == Forms.DialogResult.OK) {
                            // The clash check runs only when the dialog closed with OK; cancelling
                            // never reaches it.
                            if (_addinModule != null && _addinModule.IsBuiltInShortcut(dlg.HotKey)) {
                                forceDlgDisplay = true;
                                Forms.MessageBox.Show(global::MinoVel.Properties.Resources._Std_Prompt_IsBuiltInShortcut, global::MinoVel.Properties.Resources.AppTitle, Forms.MessageBoxButtons.OK, Forms.MessageBoxIcon.Warning);
                                // continue jumps straight to the while condition, which is true
                                // here, so the dialog is shown again.
                                continue;
                            }

                            // Returning from inside the loop still disposes the dialog and runs
                            // the shortcut-restoring finally.
                            return CreateCommandFromDialogue(dlg);
                        }
                        // Any result other than OK, including Cancel or closing the window, ends
                        // the method with null.
                        return null;
                    } while (forceDlgDisplay);
                }
            } finally {
                // Shortcut handling is turned back on only if it was on before this call and is
                // still off now, so the flag is not set twice.
                if (reEnableShortcuts && !_addinModule.HandleShortcuts) {
                    _addinModule.HandleShortcuts = true;
                }
            }
            return null;
        }


        /// <summary>
        /// Turns the confirmed dialog into a command. Name, description and hotkey are copied
        /// directly. Then every WordFormattingType value the dialog reports parameters for becomes
        /// one formatting action, and the dialog's stored raw Word values are attached.
        /// </summary>
        private DtpToolsSelectionCommandCustom CreateCommandFromDialogue(DtpToolsCustomCommandEditorDlg dlg) {
            DtpToolsSelectionCommandCustom ret = new DtpToolsSelectionCommandCustom();
            ret.Name = dlg.Title;
            ret.Description = dlg.Description;
            ret.HotKey = dlg.HotKey;


            // Enum.GetValues walks every declared formatting type, so a new enum member gets an
            // action as soon as the dialog returns parameters for it.
            foreach (WordFormattingType wordFormattingType in (WordFormattingType[])Enum.GetValues(typeof(WordFormattingType))) {
                // lets not deal with this right now. no UI for it
                if (wordFormattingType == WordFormattingType.ParagraphNoSpaceBwParagraphsOfSameStyle) {
                    continue;
                }

                // A null tuple means the dialog has nothing for that type, and no action is added.
                // Otherwise Item1 becomes the action's settings and Item2 its Active flag.
                Tuple<object, bool> settings = dlg.GetPropertyParameters(wordFormattingType);
                if (settings != null) {
                    DtpToolsSelectionCommandFormattingAction action = new DtpToolsSelectionCommandFormattingAction {
                        Active = settings.Item2,
                        FormattingType = wordFormattingType,
                        Settings = settings.Item1
                    };
                    ret.FormattingActions.Add(action);
                }
            }

            // The raw Word values recorded through SetRealValue while the dialog was filled, such
            // as indents and multiple line spacing, travel with the command alongside the
            // converted settings.
            ret.RealValues = dlg.GetRealValues();

            return ret;
        }

        /// <summary>
        /// Returns a Font for the first character of the selection. The selection's range is
        /// collapsed to its start and its end moved one character forward, so it covers exactly the
        /// character at the start. For an insertion point, that is the character right after it.
        /// The temporary range is released here. The returned Font belongs to the caller, which in
        /// this class is CreateCommand's finally through cachedFont.
        /// </summary>
        private Word.Font GetFirstRunFormat(Word.Selection selection) {
            Word.Range rng = null;
            try {
                rng = selection.Range;
                if (rng != null) {
                    rng.Collapse(Word.WdCollapseDirection.wdCollapseStart);
                    rng.MoveEnd(Word.WdUnits.wdCharacter, 1);
                    // The Font is taken while the range is still alive; the finally releases only
                    // the range, not the returned Font.
                    return rng.Font;
                }
            } finally {
                if (rng != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(rng);
                }
            }
            // Reached only when the selection has no range; callers treat null as "no fallback
            // available".
            return null;
        }

        /// <summary>
        /// Returns the ParagraphFormat of the first paragraph in the selection. The Paragraphs
        /// collection and the Paragraph object are released here, and the returned format belongs
        /// to the caller, which releases it through cachedFormat.
        /// </summary>
        private Word.ParagraphFormat GetFirstParagraphFormat(Word.Selection selection) {
            Word.Paragraphs paras = null;
            Word.Paragraph para = null;
            try {
                paras = selection.Paragraphs;
                if (paras != null) {
                    // Word collections are 1-based, so index 1 is the first paragraph of the
                    // selection.
                    para = paras[1];
                    return para.Format;
                }
            } finally {
                if (para != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(para);
                }
                if (paras != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(paras);
                }
            }
            return null;
        }

        /// <summary>
        /// Lazily fills the shared first-paragraph cache. If the lookup returned null, the cache
        /// stays null and the next helper that needs it tries again.
        /// </summary>
        private void ObtainFirstParagraphFormat(Word.Selection selection, ref Word.ParagraphFormat cachedParagraphFormat) {
            if (cachedParagraphFormat == null) {
                cachedParagraphFormat = GetFirstParagraphFormat(selection);
            }
        }



        /// <summary>
        /// Same lazy pattern for the first-character Font cache shared by all font helpers.
        /// </summary>
        private void ObtainFirstRunFormat(Word.Selection selection, ref Word.Font cachedFontFormat) {
            if (cachedFontFormat == null) {
                cachedFontFormat = GetFirstRunFormat(selection);
            }
        }

        /// <summary>
        /// Fills the ParagraphTabs entry and its raw values. It first reads the TabStops of the
        /// whole selection and, if Word throws a COMException, retries with the first paragraph,
        /// marking that result indeterminate. If both fail, the entry is set to null and
        /// indeterminate. The document's default tab stop is read once up front and passed to both
        /// attempts.
        /// </summary>
        private void SetDialogueParagraphTabs(DtpToolsCustomCommandEditorDlg dlg, Word.Selection selection, Word.ParagraphFormat paraFormat, ref Word.ParagraphFormat paraFormatFirstPara, WordMeasurementUnit defaultUnit) {
            float defaultTab = GetActiveDocumentDefaultTabStop();
            List<DtpToolsSelectionCommandRealValue> realValues;
            Word.TabStops tabs = null;
            try {
                tabs = paraFormat.TabStops;
                // GetParaFormatTabEditingSettings returns the dialog settings and, through the out
                // list, the raw and converted values for each tab, which are then recorded one by
                // one with their ExtraKey.
                WordTabEditingSettings settings = GetParaFormatTabEditingSettings(tabs, defaultTab, defaultUnit, out realValues);
                // A null TabStops collection still produces settings, but the entry is marked
                // indeterminate instead of unchecked.
                dlg.SetPropertyParameters(WordFormattingType.ParagraphTabs, settings, tabs == null ? Forms.CheckState.Indeterminate : Forms.CheckState.Unchecked);
                foreach (DtpToolsSelectionCommandRealValue realValue in realValues) {
                    dlg.SetRealValue(WordFormattingType.ParagraphTabs, realValue.WordValue, realValue.ConvertedValue, realValue.ExtraKey);
                }
                // Returning inside the try still releases the TabStops in the finally; only a
                // COMException falls through to the first-paragraph attempt.
                return;
            } catch (System.Runtime.InteropServices.COMException) {
            } finally {
                if (tabs != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(tabs);
                }
            }

            // failed to retrieve paragraph properties. obtain from first paragraph of selection and try again
            ObtainFirstParagraphFormat(selection, ref paraFormatFirstPara);
            // If no first paragraph can be obtained, this block is skipped and the final
            // null-and-indeterminate assignment runs.
            if (paraFormatFirstPara != null) {
                Word.TabStops tabsFirstPara = null;
                try {
                    tabsFirstPara = paraFormatFirstPara.TabStops;
                    WordTabEditingSettings settings = GetParaFormatTabEditingSettings(tabsFirstPara, defaultTab, defaultUnit, out realValues);
                    // A value taken from the first paragraph describes only part of the selection,
                    // so it is always marked indeterminate.
                    dlg.SetPropertyParameters(WordFormattingType.ParagraphTabs, settings, Forms.CheckState.Indeterminate);
                    foreach (DtpToolsSelectionCommandRealValue realValue in realValues) {
                        dlg.SetRealValue(WordFormattingType.ParagraphTabs, realValue.WordValue, realValue.ConvertedValue, realValue.ExtraKey);
                    }
                    return;
                } catch (System.Runtime.InteropServices.COMException) {
                } finally {
                    if (tabsFirstPara != null) {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(tabsFirstPara);
                    }
                }
            }

            // still zilch. leave the UI elements in the null/indeterminate status
            dlg.SetPropertyParameters(WordFormattingType.ParagraphTabs, null, Forms.CheckState.Indeterminate);
        }



        /// <summary>
        /// Returns the active document's DefaultTabStop in points. If there is no active document
        /// or Word throws a COMException, it falls back to InchesToPoints(1.0f), which is 72
        /// points. The document object is released on every path.
        /// </summary>
        private float GetActiveDocumentDefaultTabStop() {
            Word.Document doc = null;
            try {
                doc = WordApp.ActiveDocument;
                if (doc != null) {
                    return doc.DefaultTabStop;
                }
            } catch (System.Runtime.InteropServices.COMException) {
            } finally {
                if (doc != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(doc);
                }
            }

            // default default value (derr) is 1 inch (yes, converted to points of course)
            return WordApp.InchesToPoints(1.0f);
        }

        private void SetDialogueParagraphLineSpacing(DtpToolsCustomCommandEditorDlg dlg, Word.Selection selection, Word.ParagraphFormat paraFormat, ref Word.ParagraphFormat paraFormatFirstPara) {
            // Rule and value are read together because the value's meaning depends on the rule;
            // the value is only converted once both are known.
            Word.WdLineSpacing wordLineSpacingRule = paraFormat.LineSpacingRule;
            float wordLineSpacingValue = paraFormat.LineSpacing;

            // Either part being undefined counts as mixed formatting for the whole pair; a defined
            // rule with an undefined value still goes to the fallback.
            if ((int)wordLineSpacingRule == JaldeNia.Office.Word.WdConstants.wdUndefined
                || MathHelpers.FloatEqual(wordLineSpacingValue, JaldeNia.Office.Word.WdConstants.wdUndefined)) {
                // failed to retrieve paragraph properties. obtain from first paragraph of selection and try again
                ObtainFirstParagraphFormat(selection, ref paraFormatFirstPara);
                // Without a first paragraph there is nothing to fall back to, so the entry is left
                // null and indeterminate.
                if (paraFormatFirstPara == null) {
                    dlg.SetPropertyParameters(WordFormattingType.ParagraphLineSpacing, null, Forms.CheckState.Indeterminate);
                    return;
                }

                wordLineSpacingRule = paraFormatFirstPara.LineSpacingRule;
                wordLineSpacingValue = paraFormatFirstPara.LineSpacing;
                // The first paragraph can itself report undefined values; in that case the entry
                // is also left null and indeterminate.
                if ((int)wordLineSpacingRule == JaldeNia.Office.Word.WdConstants.wdUndefined
                    || MathHelpers.FloatEqual(wordLineSpacingValue, JaldeNia.Office.Word.WdConstants.wdUndefined)) {
                    dlg.SetPropertyParameters(WordFormattingType.ParagraphLineSpacing, null, Forms.CheckState.Indeterminate);
                    return;
                }

                // The convertor turns Word's rule and value into one dialog value; the fallback
                // path marks it indeterminate, and the direct path below marks it unchecked.
                WordParagraphLineSpacingValue v = _valueConvertor.ConvertParagraphLineSpacingFromWord(wordLineSpacingRule, wordLineSpacingValue);
                WordParagraphLineSpacingValue settingsUiValue = v;
                // Only the multiple rule records a raw value, pairing Word's LineSpacing number
                // with the converted value so both are kept.
                if (wordLineSpacingRule == Word.WdLineSpacing.wdLineSpaceMultiple) {
                    // we need to also store the value as provided by Word
                    dlg.SetRealValue(WordFormattingType.ParagraphLineSpacing, wordLineSpacingValue, v.Value.Value, null);
                }

                dlg.SetPropertyParameters(WordFormattingType.ParagraphLineSpacing, settingsUiValue, Forms.CheckState.Indeterminate);
            } else {
                // use common (general) setting
                WordParagraphLineSpacingValue v = _valueConvertor.ConvertParagraphLineSpacingFromWord(wordLineSpacingRule, wordLineSpacingValue);
                WordParagraphLineSpacingValue settingsUiValue = v;
                if (wordLineSpacingRule == Word.WdLineSpacing.wdLineSpaceMultiple) {
                    // we need to also store the value as provided by Word
                    dlg.SetRealValue(WordFormattingType.ParagraphLineSpacing, wordLineSpacingValue, v.Value.Value, null);
                }

                // Same raw-value handling as the fallback branch; only the check state differs.
                dlg.SetPropertyParameters(WordFormattingType.ParagraphLineSpacing, settingsUiValue, Forms.CheckState.Unchecked);
            }
        }

        /// <summary>
        /// Fills the left or right indent entry and its raw value. Word reports each indent both in
        /// points and in character units, and a non-zero character-unit value takes precedence. For
        /// example, LeftIndent 36 with CharacterUnitLeftIndent 0 is converted from 36 points, while
        /// CharacterUnitLeftIndent 2 gives a value of 2 Characters and a raw value of 2.
        /// </summary>
        private void SetDialogueFromParagraphPropertyFloatPointsAsDefaultDisplayUnit(DtpToolsCustomCommandEditorDlg dlg,
            WordFormattingType formattingType, Word.Selection selection, Word.ParagraphFormat paraFormat, ref Word.ParagraphFormat paraFormatFirstPara, WordMeasurementUnit defaultUnit) {

            float wordValue, wordValueCr;
            // Only the two indent types are handled; any other type returns before anything is
            // read or written.
            switch (formattingType) {
                case WordFormattingType.ParagraphLeftIndent:
                    wordValue = paraFormat.LeftIndent;
                    wordValueCr = paraFormat.CharacterUnitLeftIndent;
                    break;
                case WordFormattingType.ParagraphRightIndent:
                    wordValue = paraFormat.RightIndent;
                    wordValueCr = paraFormat.CharacterUnitRightIndent;
                    break;
                default:
                    return; // sanity
            }

            object updObj = null;
            // Only the points value is checked for undefined; the character-unit value is used as
            // read.
            if (MathHelpers.FloatEqual(wordValue, JaldeNia.Office.Word.WdConstants.wdUndefined)) {
                // failed to retrieve paragraph properties. obtain from first paragraph of selection and try again
                ObtainFirstParagraphFormat(selection, ref paraFormatFirstPara);
                // When no first paragraph is available, updObj stays null and the unchanged
                // wordValue is recorded as the raw value, with the entry marked indeterminate.
                if (paraFormatFirstPara != null) {
                    switch (formattingType) {
                        case WordFormattingType.ParagraphLeftIndent:
                            wordValue = paraFormatFirstPara.LeftIndent;
                            wordValueCr = paraFormatFirstPara.CharacterUnitLeftIndent;
                            break;
                        case WordFormattingType.ParagraphRightIndent:
                            wordValue = paraFormatFirstPara.RightIndent;
                            wordValueCr = paraFormatFirstPara.CharacterUnitRightIndent;
                            break;
                    }

                    // Convert.ToSingle(0) is 0f, so this picks points whenever the character-unit
                    // indent is zero.
                    if (MathHelpers.FloatEqual(wordValueCr, Convert.ToSingle(0))) {
                        updObj = _valueConvertor.ConvertParagraphIndentFromWord(wordValue);
                    } else {
                        updObj = new WordMeasurementValue(wordValueCr, WordMeasurementUnit.Characters);
                        // When character units win, the raw value recorded for the entry is the
                        // character count, not the points value.
                        wordValue = wordValueCr;
                    }
                }
                dlg.SetPropertyParameters(formattingType, updObj, Forms.CheckState.Indeterminate);
                dlg.SetRealValue(formattingType, wordValue, updObj, null);
            } else {
                // The same points-versus-characters choice as in the fallback branch, applied to
                // values the whole selection shares.
                if (MathHelpers.FloatEqual(wordValueCr, Convert.ToSingle(0))) {
                    updObj = _valueConvertor.ConvertParagraphIndentFromWord(wordValue);
                } else {
                    updObj = new WordMeasurementValue(wordValueCr, WordMeasurementUnit.Characters);
                    wordValue = wordValueCr;
                }
                dlg.SetPropertyParameters(formattingType, updObj, Forms.CheckState.Unchecked);
                dlg.SetRealValue(formattingType, wordValue, updObj, null);
            }
        }


        /// <summary>
        /// Fills ParagraphSpecialIndent from the first-line indent, using the same rule as the left
        /// and right indents: a non-zero character-unit value replaces the points value for both
        /// the converted and the raw value. For example, FirstLineIndent -18 with
        /// CharacterUnitFirstLineIndent 0 is converted from -18 points by
        /// ConvertParagraphFirstLineIndentFromWord.
        /// </summary>
        private void SetDialogueFromParagraphPropertyFirstLineIndent(DtpToolsCustomCommandEditorDlg dlg, Word.Selection selection, Word.ParagraphFormat paraFormat, ref Word.ParagraphFormat paraFormatFirstPara) {

            float wordValue = paraFormat.FirstLineIndent;
            float wordValueCr = paraFormat.CharacterUnitFirstLineIndent;


            // An undefined points value means the selected paragraphs differ, so the first
            // paragraph is read instead and the result marked indeterminate.
            if (MathHelpers.FloatEqual(wordValue, JaldeNia.Office.Word.WdConstants.wdUndefined)) {
                // failed to retrieve paragraph properties. obtain from first paragraph of selection and try again
                ObtainFirstParagraphFormat(selection, ref paraFormatFirstPara);
                wordValue = paraFormatFirstPara.FirstLineIndent;
                wordValueCr = paraFormatFirstPara.CharacterUnitFirstLineIndent;
                object updObj;
                // Points and character units each have their own convertor method here, unlike the
                // plain indents, which build a WordMeasurementValue directly.
                if (MathHelpers.FloatEqual(wordValueCr, Convert.ToSingle(0))) {
                    updObj = _valueConvertor.ConvertParagraphFirstLineIndentFromWord(wordValue);
                } else {
                    updObj = _valueConvertor.ConvertParagraphCharacterUnitFirstLineIndentFromWord(wordValueCr);

                    // character units overwrite points
                    wordValue = wordValueCr;
                }
                dlg.SetPropertyParameters(WordFormattingType.ParagraphSpecialIndent, updObj, Forms.CheckState.Indeterminate);
                dlg.SetRealValue(WordFormattingType.ParagraphSpecialIndent, wordValue, updObj, null);
            } else {
                object updObj;
                // Same choice for a first-line indent the whole selection shares; the entry goes
                // in unchecked.
                if (MathHelpers.FloatEqual(wordValueCr, Convert.ToSingle(0))) {
                    updObj = _valueConvertor.ConvertParagraphFirstLineIndentFromWord(wordValue);
                } else {
                    updObj = _valueConvertor.ConvertParagraphCharacterUnitFirstLineIndentFromWord(wordValueCr);

                    // character units overwrite points
                    wordValue = wordValueCr;
                }
                dlg.SetPropertyParameters(WordFormattingType.ParagraphSpecialIndent, updObj, Forms.CheckState.Unchecked);
                dlg.SetRealValue(WordFormattingType.ParagraphSpecialIndent, wordValue, updObj, null);
            }
        }

        /// <summary>
        /// Fills the spacing-before or spacing-after entry, in points through
        /// ConvertParagraphSpacingFromWord. No raw value is recorded for spacing.
        /// </summary>
        private void SetDialogueFromParagraphPropertyFloatPointsAsPoints(DtpToolsCustomCommandEditorDlg dlg,
            WordFormattingType formattingType, Word.Selection selection, Word.ParagraphFormat paraFormat, ref Word.ParagraphFormat paraFormatFirstPara) {

            float wordValue;
            // Any other formatting type returns at once without touching the dialog.
            switch (formattingType) {
                case WordFormattingType.ParagraphSpacingBefore:
                    wordValue = paraFormat.SpaceBefore;
                    break;
                case WordFormattingType.ParagraphSpacingAfter:
                    wordValue = paraFormat.SpaceAfter;
                    break;
                default:
                    return; // sanity
            }

            // The fallback reads the first paragraph's spacing without checking it for undefined.
            // If no first paragraph is available, the entry is set to null.
            if (MathHelpers.FloatEqual(wordValue, JaldeNia.Office.Word.WdConstants.wdUndefined)) {
                // failed to retrieve paragraph properties. obtain from first paragraph of selection and try again
                ObtainFirstParagraphFormat(selection, ref paraFormatFirstPara);
                object updObj = null;
                if (paraFormatFirstPara != null) {
                    switch (formattingType) {
                        case WordFormattingType.ParagraphSpacingBefore:
                            updObj = _valueConvertor.ConvertParagraphSpacingFromWord(paraFormatFirstPara.SpaceBefore);
                            break;
                        case WordFormattingType.ParagraphSpacingAfter:
                            updObj = _valueConvertor.ConvertParagraphSpacingFromWord(paraFormatFirstPara.SpaceAfter);
                            break;
                        default:
                            break;
                    }
                }
                dlg.SetPropertyParameters(formattingType, updObj, Forms.CheckState.Indeterminate);
            } else {
                // A spacing value shared by the whole selection is converted and marked unchecked.
                dlg.SetPropertyParameters(formattingType, _valueConvertor.ConvertParagraphSpacingFromWord(wordValue), Forms.CheckState.Unchecked);
            }
        }

        /// <summary>
        /// Fills the Latin or Asian font-name entry. Word returns an empty or null name when the
        /// selection mixes fonts, so that case falls back to the first character's Font. An empty
        /// name there too becomes null.
        /// </summary>
        private void SetDialogueFromFontPropertyString(DtpToolsCustomCommandEditorDlg dlg, WordFormattingType formattingType,
            Word.Selection selection, Word.Font fontFormat, ref Word.Font fontFormatFirstRun) {

            string wordValue;
            // Name is read for FontName and NameFarEast for FontNameAsian; any other type returns
            // without touching the dialog.
            switch (formattingType) {
                case WordFormattingType.FontName:
                    wordValue = fontFormat.Name;
                    break;
                case WordFormattingType.FontNameAsian:
                    wordValue = fontFormat.NameFarEast;
                    break;
                default:
                    return; // sanity
            }


            // For strings there is no numeric undefined marker, so null or empty text is the sign
            // of mixed formatting.
            if (string.IsNullOrEmpty(wordValue)) {
                // failed to retrieve font properties. obtain from first run of selection and try again
                ObtainFirstRunFormat(selection, ref fontFormatFirstRun);
                string firstParaValue = string.Empty;
                if (fontFormatFirstRun != null) {
                    switch (formattingType) {
                        case WordFormattingType.FontName:
                            firstParaValue = fontFormatFirstRun.Name;
                            break;
                        case WordFormattingType.FontNameAsian:
                            firstParaValue = fontFormatFirstRun.NameFarEast;
                            break;

                    }
                }
                // An empty first-character name is turned into null, so the dialog never receives
                // an empty string as a font name.
                dlg.SetPropertyParameters(formattingType, string.IsNullOrEmpty(firstParaValue) ? null : firstParaValue, Forms.CheckState.Indeterminate);
            } else {
                // This switch only repeats the two accepted types; both pass the shared name
                // through unchecked.
                switch (formattingType) {
                    case WordFormattingType.FontName:
                    case WordFormattingType.FontNameAsian:
                        dlg.SetPropertyParameters(formattingType, wordValue, Forms.CheckState.Unchecked);
                        break;
                }
            }
        }

        /// <summary>
        /// Fills one integer-valued font entry. Underline is cast to WdUnderline, EmphasisMark goes
        /// through the convertor, Scaling is passed as the raw integer, and the on/off properties
        /// become booleans where -1 means true. For example, StrikeThrough -1 gives true and 0
        /// gives false.
        /// </summary>
        private void SetDialogueFromFontPropertyInt(DtpToolsCustomCommandEditorDlg dlg, WordFormattingType formattingType,
              Word.Selection selection, Word.Font fontFormat, ref Word.Font fontFormatFirstRun) {

            int wordValue;
            // Only the listed font types are read; any other returns early and the dialog entry is
            // left untouched.
            switch (formattingType) {
                case WordFormattingType.FontUnderlineStyle:
                    wordValue = (int)fontFormat.Underline;
                    break;
                case WordFormattingType.FontEmphasisMark:
                    wordValue = (int)fontFormat.EmphasisMark;
                    break;
                case WordFormattingType.FontStrikethrough:
                    wordValue = fontFormat.StrikeThrough;
                    break;
                case WordFormattingType.FontDoubleStrikethrough:
                    wordValue = fontFormat.DoubleStrikeThrough;
                    break;
                case WordFormattingType.FontSuperscript:
                    wordValue = fontFormat.Superscript;
                    break;
                case WordFormattingType.FontSubscript:
                    wordValue = fontFormat.Subscript;
                    break;
                case WordFormattingType.FontSmallCaps:
                    wordValue = fontFormat.SmallCaps;
                    break;
                case WordFormattingType.FontAllCaps:
                    wordValue = fontFormat.AllCaps;
                    break;
                case WordFormattingType.FontHidden:
                    wordValue = fontFormat.Hidden;
                    break;
                case WordFormattingType.FontScale:
                    wordValue = fontFormat.Scaling;
                    break;
                default:
                    return; // sanity
            }


            // An undefined value means mixed formatting, so the first character is read and the
            // result marked indeterminate. If that value is undefined too, the entry is set to
            // null.
            if (wordValue == JaldeNia.Office.Word.WdConstants.wdUndefined) {
                // failed to retrieve font properties. obtain from first run of selection and try again
                ObtainFirstRunFormat(selection, ref fontFormatFirstRun);
                object updObj = null;
                if (fontFormatFirstRun != null) {
                    switch (formattingType) {
                        case WordFormattingType.FontUnderlineStyle:
                            wordValue = (int)fontFormatFirstRun.Underline;
                            // Each fallback case re-checks for undefined, so the first character's
                            // value is only used when Word could define it.
                            if (wordValue != JaldeNia.Office.Word.WdConstants.wdUndefined) {
                                updObj = (Word.WdUnderline)wordValue;
                            }
                            break;
                        case WordFormattingType.FontEmphasisMark:
                            wordValue = (int)fontFormatFirstRun.EmphasisMark;
                            if (wordValue != JaldeNia.Office.Word.WdConstants.wdUndefined) {
                                updObj = _valueConvertor.ConvertFontEmphasisMarkFromWord((Microsoft.Office.Interop.Word.WdEmphasisMark)wordValue);
                            }
                            break;
                        case WordFormattingType.FontScale:
                            wordValue = fontFormatFirstRun.Scaling;
                            if (wordValue != JaldeNia.Office.Word.WdConstants.wdUndefined) {
                                updObj = wordValue;
                            }
                            break;
                        case WordFormattingType.FontStrikethrough:
                            wordValue = fontFormatFirstRun.StrikeThrough;
                            if (wordValue != JaldeNia.Office.Word.WdConstants.wdUndefined) {
                                // Word's on/off properties report -1 for on, so comparing with -1
                                // gives the boolean the dialog expects.
                                updObj = wordValue == -1;
                            }
                            break;
                        case WordFormattingType.FontDoubleStrikethrough:
                            wordValue = fontFormatFirstRun.DoubleStrikeThrough;
                            if (wordValue != JaldeNia.Office.Word.WdConstants.wdUndefined) {
                                updObj = wordValue == -1;
                            }
                            break;
                        case WordFormattingType.FontSuperscript:
                            wordValue = fontFormatFirstRun.Superscript;
                            if (wordValue != JaldeNia.Office.Word.WdConstants.wdUndefined) {
                                updObj = wordValue == -1;
                            }
                            break;
                        case WordFormattingType.FontSubscript:
                            wordValue = fontFormatFirstRun.Subscript;
                            if (wordValue != JaldeNia.Office.Word.WdConstants.wdUndefined) {
                                updObj = wordValue == -1;
                            }
                            break;
                        case WordFormattingType.FontSmallCaps:
                            wordValue = fontFormatFirstRun.SmallCaps;
                            if (wordValue != JaldeNia.Office.Word.WdConstants.wdUndefined) {
                                updObj = wordValue == -1;
                            }
                            break;
                        case WordFormattingType.FontAllCaps:
                            wordValue = fontFormatFirstRun.AllCaps;
                            if (wordValue != JaldeNia.Office.Word.WdConstants.wdUndefined) {
                                updObj = wordValue == -1;
                            }
                            break;
                        case WordFormattingType.FontHidden:
                            wordValue = fontFormatFirstRun.Hidden;
                            if (wordValue != JaldeNia.Office.Word.WdConstants.wdUndefined) {
                                updObj = wordValue == -1;
                            }
                            break;
                    }
                }

                dlg.SetPropertyParameters(formattingType, updObj, Forms.CheckState.Indeterminate);
            } else {
                // The whole selection shares the value, so each type is mapped the same way as in
                // the fallback and marked unchecked.
                switch (formattingType) {
                    case WordFormattingType.FontStrikethrough:
                    case WordFormattingType.FontDoubleStrikethrough:
                    case WordFormattingType.FontSuperscript:
                    case WordFormattingType.FontSubscript:
                    case WordFormattingType.FontSmallCaps:
                    case WordFormattingType.FontAllCaps:
                    case WordFormattingType.FontHidden:
                        // For example, Hidden 0 gives false and Hidden -1 gives true, both
                        // unchecked.
                        dlg.SetPropertyParameters(formattingType, wordValue == -1, Forms.CheckState.Unchecked);
                        break;
                    case WordFormattingType.FontScale:
                        dlg.SetPropertyParameters(formattingType, wordValue, Forms.CheckState.Unchecked);
                        break;
                    case WordFormattingType.FontUnderlineStyle:
                        dlg.SetPropertyParameters(formattingType, (Word.WdUnderline)wordValue, Forms.CheckState.Unchecked);
                        break;
                    case WordFormattingType.FontEmphasisMark:
                        dlg.SetPropertyParameters(formattingType, _valueConvertor.ConvertFontEmphasisMarkFromWord((Word.WdEmphasisMark)wordValue), Forms.CheckState.Unchecked);
                        break;
                }
            }
        }

        /// <summary>
        /// Fills the character-spacing entry through ConvertFontSpacingFromWord. The check state
        /// depends only on whether a value was found: any converted value, even one taken from the
        /// first character, is unchecked, and a missing one gives null and indeterminate.
        /// </summary>
        private void SetDialogueFromFontSpacing(DtpToolsCustomCommandEditorDlg dlg,
           Word.Selection selection, Word.Font fontFormat, ref Word.Font fontFormatFirstRun) {

            float wordValue = fontFormat.Spacing;

            object updObj = null;
            // A float undefined marker is compared with MathHelpers.FloatEqual rather than with
            // ==.
            if (MathHelpers.FloatEqual(wordValue, JaldeNia.Office.Word.WdConstants.wdUndefined)) {
                // failed to retrieve font properties. obtain from first run of selection and try again
                ObtainFirstRunFormat(selection, ref fontFormatFirstRun);
                if (fontFormatFirstRun != null) {
                    wordValue = fontFormatFirstRun.Spacing;
                    // The first character's spacing is only converted when it is defined;
                    // otherwise updObj stays null.
                    if (!MathHelpers.FloatEqual(wordValue, JaldeNia.Office.Word.WdConstants.wdUndefined)) {
                        updObj = _valueConvertor.ConvertFontSpacingFromWord(wordValue);
                    }
                }
            } else {
                updObj = _valueConvertor.ConvertFontSpacingFromWord(wordValue);
            }
            dlg.SetPropertyParameters(WordFormattingType.FontSpacing, updObj, updObj == null ? Forms.CheckState.Indeterminate : Forms.CheckState.Unchecked);
        }

        /// <summary>
        /// Fills the raised/lowered position entry with the same found-or-not check-state rule as
        /// spacing. Position is an integer, so it is compared with == instead of FloatEqual.
        /// </summary>
        private void SetDialogueFromFontPosition(DtpToolsCustomCommandEditorDlg dlg,
          Word.Selection selection, Word.Font fontFormat, ref Word.Font fontFormatFirstRun) {

            int wordValue = fontFormat.Position;

            object updObj = null;
            if (wordValue == JaldeNia.Office.Word.WdConstants.wdUndefined) {
                // failed to retrieve font properties. obtain from first run of selection and try again
                ObtainFirstRunFormat(selection, ref fontFormatFirstRun);
                if (fontFormatFirstRun != null) {
                    wordValue = fontFormatFirstRun.Position;
                    if (wordValue != JaldeNia.Office.Word.WdConstants.wdUndefined) {
                        updObj = _valueConvertor.ConvertFontPositionFromWord(wordValue);
                    }
                }
            } else {
                updObj = _valueConvertor.ConvertFontPositionFromWord(wordValue);
            }
            dlg.SetPropertyParameters(WordFormattingType.FontPosition, updObj, updObj == null ? Forms.CheckState.Indeterminate : Forms.CheckState.Unchecked);
        }
        /// <summary>
        /// Fills the kerning entry with the same pattern as spacing: undefined falls back to the
        /// first character, and the check state reflects only whether a converted value exists.
        /// </summary>
        private void SetDialogueFromFontKerning(DtpToolsCustomCommandEditorDlg dlg,
          Word.Selection selection, Word.Font fontFormat, ref Word.Font fontFormatFirstRun) {

            float wordValue = fontFormat.Kerning;

            object updObj = null;
            if (MathHelpers.FloatEqual(wordValue, JaldeNia.Office.Word.WdConstants.wdUndefined)) {
                // failed to retrieve font properties. obtain from first run of selection and try again
                ObtainFirstRunFormat(selection, ref fontFormatFirstRun);
                if (fontFormatFirstRun != null) {
                    wordValue = fontFormatFirstRun.Kerning;
                    if (!MathHelpers.FloatEqual(wordValue, JaldeNia.Office.Word.WdConstants.wdUndefined)) {
                        updObj = _valueConvertor.ConvertFontKerningFromWord(wordValue);
                    }
                }
            } else {
                updObj = _valueConvertor.ConvertFontKerningFromWord(wordValue);
            }
            dlg.SetPropertyParameters(WordFormattingType.FontKerning, updObj, updObj == null ? Forms.CheckState.Indeterminate : Forms.CheckState.Unchecked);
        }

        /// <summary>
        /// Fills one OpenType typography entry that is read by name with InvokeMember. The entry is
        /// first marked indeterminate, so an early return for an old Word version, a null result or
        /// an undefined value leaves it in that state without parameters. ContextualAlternates
        /// becomes a boolean with -1 as true, and the other properties go through their own
        /// convertor methods.
        /// </summary>
        private void SetDialogueFromFontPropertyIntLateBinding(DtpToolsCustomCommandEditorDlg dlg, WordFormattingType formattingType,
             Word.Selection selection, Word.Font fontFormat, ref Word.Font fontFormatFirstRun, int wordVersion, int minWordVersion) {

            // Setting the status before any check means every early return below leaves the entry
            // indeterminate rather than untouched.
            dlg.SetPropertyCheckedStatus(formattingType, Forms.CheckState.Indeterminate);
            if (wordVersion < minWordVersion) {
                return;
            }

            // The COM property names used by InvokeMember; NumberForm and StylisticSet are
            // singular, unlike the formatting type names.
            string wordPropName = string.Empty;
            switch (formattingType) {
                case WordFormattingType.FontUseContextualAlternates:
                    wordPropName = "ContextualAlternates";
                    break;
                case WordFormattingType.FontLigatures:
                    wordPropName = "Ligatures";
                    break;
                case WordFormattingType.FontNumberSpacing:
                    wordPropName = "NumberSpacing";
                    break;
                case WordFormattingType.FontNumberForms:
                    wordPropName = "NumberForm";
                    break;
                case WordFormattingType.FontStylisticSets:
                    wordPropName = "StylisticSet";
                    break;
                default:
                    return; // sanity
            }

            int wordValue;
            // Reflection reads the property from the COM object at run time, so these members are
            // not bound at compile time.
            object o = fontFormat.GetType().InvokeMember(wordPropName, System.Reflection.BindingFlags.GetProperty, null, fontFormat, null);
            if (o == null) {
                return;
            }

            // The property value comes back boxed, and the cast unboxes it to the integer Word
            // uses for these settings.
            wordValue = (int)o;

            // An undefined value falls back to the first character. Success there gives
            // indeterminate parameters, and failure returns with only the indeterminate status
            // set.
            if (wordValue == JaldeNia.Office.Word.WdConstants.wdUndefined) {
                // failed to retrieve font properties. obtain from first run of selection and try again
                ObtainFirstRunFormat(selection, ref fontFormatFirstRun);
                object firstParaObj = null;
                if (fontFormatFirstRun != null) {
                    switch (formattingType) {
                        case WordFormattingType.FontUseContextualAlternates:
                        case WordFormattingType.FontLigatures:
                        case WordFormattingType.FontNumberSpacing:
                        case WordFormattingType.FontNumberForms:
                        case WordFormattingType.FontStylisticSets:
                            firstParaObj = fontFormatFirstRun.GetType().InvokeMember(wordPropName, System.Reflection.BindingFlags.GetProperty, null, fontFormatFirstRun, null);
                            break;
                    }
                }

                if (firstParaObj == null) {
                    return;
                }

                wordValue = (int)firstParaObj;

                if (wordValue == JaldeNia.Office.Word.WdConstants.wdUndefined) {
                    return;
                }

                // Values from the first character describe only part of the selection, so every
                // case here passes CheckState.Indeterminate.
                switch (formattingType) {
                    case WordFormattingType.FontUseContextualAlternates:
                        dlg.SetPropertyParameters(formattingType, wordValue == -1, Forms.CheckState.Indeterminate);
                        break;
                    case WordFormattingType.FontLigatures:
                        dlg.SetPropertyParameters(formattingType, _valueConvertor.ConvertFontLigaturesFromWord(wordValue), Forms.CheckState.Indeterminate);
                        break;
                    case WordFormattingType.FontNumberSpacing:
                        dlg.SetPropertyParameters(formattingType, _valueConvertor.ConvertFontNumberSpacingFromWord(wordValue), Forms.CheckState.Indeterminate);
                        break;
                    case WordFormattingType.FontNumberForms:
                        dlg.SetPropertyParameters(formattingType, _valueConvertor.ConvertFontNumberFormFromWord(wordValue), Forms.CheckState.Indeterminate);
                        break;
                    case WordFormattingType.FontStylisticSets:
                        dlg.SetPropertyParameters(formattingType, _valueConvertor.ConvertFontStylisticSetFromWord(wordValue), Forms.CheckState.Indeterminate);
                        break;
                }
            } else {
                // The whole selection shares the value, so the same mappings are applied with
                // CheckState.Unchecked.
                switch (formattingType) {
                    case WordFormattingType.FontUseContextualAlternates:
                        dlg.SetPropertyParameters(formattingType, wordValue == -1, Forms.CheckState.Unchecked);
                        break;
                    case WordFormattingType.FontLigatures:
                        dlg.SetPropertyParameters(formattingType, _valueConvertor.ConvertFontLigaturesFromWord(wordValue), Forms.CheckState.Unchecked);
                        break;
                    case WordFormattingType.FontNumberSpacing:
                        dlg.SetPropertyParameters(formattingType, _valueConvertor.ConvertFontNumberSpacingFromWord(wordValue), Forms.CheckState.Unchecked);
                        break;
                    case WordFormattingType.FontNumberForms:
                        dlg.SetPropertyParameters(formattingType, _valueConvertor.ConvertFontNumberFormFromWord(wordValue), Forms.CheckState.Unchecked);
                        break;
                    case WordFormattingType.FontStylisticSets:
                        dlg.SetPropertyParameters(formattingType, _valueConvertor.ConvertFontStylisticSetFromWord(wordValue), Forms.CheckState.Unchecked);
                        break;
                }
            }
        }
        /// <summary>
        /// Fills the snap-to-grid entry as the inverse of DisableCharacterSpaceGrid. For example,
        /// DisableCharacterSpaceGrid false gives true. The value is always passed unchecked, and
        /// the first-character cache is not used.
        /// </summary>
        private void SetDialogueFromFontPropertyBool(DtpToolsCustomCommandEditorDlg dlg, WordFormattingType formattingType,
            Word.Selection selection, Word.Font fontFormat, ref Word.Font fontFormatFirstRun) {

            switch (formattingType) {
                case WordFormattingType.FontSnapToDefinedGrid:
                    dlg.SetPropertyParameters(formattingType, !(fontFormat.DisableCharacterSpaceGrid), Forms.CheckState.Unchecked);
                    break;
                default:
                    return; // sanity
            }
        }
        /// <summary>
        /// Fills the font-size entry with the raw point size, unconverted. An undefined size falls
        /// back to the first character and is marked indeterminate, and it is set to null if that
        /// size is undefined too.
        /// </summary>
        private void SetDialogueFromFontPropertyFloat(DtpToolsCustomCommandEditorDlg dlg, WordFormattingType formattingType,
            Word.Selection selection, Word.Font fontFormat, ref Word.Font fontFormatFirstRun) {
            float wordValue;
            switch (formattingType) {
                case WordFormattingType.FontSize:
                    wordValue = fontFormat.Size;
                    break;
                default:
                    return; // sanity
            }

            if (MathHelpers.FloatEqual(wordValue, JaldeNia.Office.Word.WdConstants.wdUndefined)) {
                // failed to retrieve font properties. obtain from first run of selection and try again
                ObtainFirstRunFormat(selection, ref fontFormatFirstRun);
                if (fontFormatFirstRun != null) {
                    switch (formattingType) {
                        case WordFormattingType.FontSize:
                            wordValue = fontFormatFirstRun.Size;
                            break;
                    }
                }
                // wordValue still holds the undefined marker when no first character was
                // available, so this check also covers that case.
                if (!MathHelpers.FloatEqual(wordValue, JaldeNia.Office.Word.WdConstants.wdUndefined)) {
                    dlg.SetPropertyParameters(formattingType, wordValue, Forms.CheckState.Indeterminate);
                } else {
                    dlg.SetPropertyParameters(formattingType, null, Forms.CheckState.Indeterminate);
                }
            } else {
                dlg.SetPropertyParameters(formattingType, wordValue, Forms.CheckState.Unchecked);
            }
        }



        /// <summary>
        /// Fills the font-colour or underline-colour entry through ConvertColorObjectFromWord. An
        /// undefined colour is replaced by the first character's colour when one is available and
        /// marked indeterminate.
        /// </summary>
        private void SetDialogueFromFontColor(DtpToolsCustomCommandEditorDlg dlg, WordFormattingType formattingType,
           Word.Selection selection, Word.Font fontFormat, ref Word.Font fontFormatFirstRun) {
            Word.WdColor wordValue;
            switch (formattingType) {
                case WordFormattingType.FontColor:
                    wordValue = fontFormat.Color;
                    break;
                case WordFormattingType.FontUnderlineColor:
                    wordValue = fontFormat.UnderlineColor;
                    break;
                default:
                    return; // sanity
            }


            // WdColor is an enum, so it is cast to int before comparing with the undefined marker.
            if ((int)wordValue == JaldeNia.Office.Word.WdConstants.wdUndefined) {
                // failed to retrieve font properties. obtain from first run of selection and try again
                ObtainFirstRunFormat(selection, ref fontFormatFirstRun);
                if (fontFormatFirstRun != null) {
                    switch (formattingType) {
                        case WordFormattingType.FontColor:
                            wordValue = fontFormatFirstRun.Color;
                            break;
                        case WordFormattingType.FontUnderlineColor:
                            wordValue = fontFormatFirstRun.UnderlineColor;
                            break;
                    }
                }

                // The converted colour is passed even when no first character was available, in
                // which case wordValue still holds the value read from the whole selection.
                dlg.SetPropertyParameters(formattingType, _valueConvertor.ConvertColorObjectFromWord(wordValue), Forms.CheckState.Indeterminate);
            } else {
                dlg.SetPropertyParameters(formattingType, _valueConvertor.ConvertColorObjectFromWord(wordValue), Forms.CheckState.Unchecked);
            }
        }

        /// <summary>
        /// Fills the font-style entry. The convertor returns a nullable style, where no value means
        /// it could not decide, and that triggers the first-character fallback. A style found there
        /// is marked indeterminate, and if none is found the entry is set to null.
        /// </summary>
        private void SetDialogueFromFontStyle(DtpToolsCustomCommandEditorDlg dlg,
            Word.Selection selection, Word.Font fontFormat, ref Word.Font fontFormatFirstRun) {

            WordFontStyle? fontStyle = _valueConvertor.GetFontStyleFromWord(fontFormat);

            if (fontStyle.HasValue) {
                // A style the whole selection shares is passed unchecked and the first-character
                // cache is never fetched.
                dlg.SetPropertyParameters(WordFormattingType.FontStyle, fontStyle.Value, Forms.CheckState.Unchecked);
            } else {
                // failed to retrieve font properties. obtain from first run of selection and try again
                ObtainFirstRunFormat(selection, ref fontFormatFirstRun);

                if (fontFormatFirstRun != null) {
                    fontStyle = _valueConvertor.GetFontStyleFromWord(fontFormatFirstRun);
                    if (fontStyle.HasValue) {
                        dlg.SetPropertyParameters(WordFormattingType.FontStyle, fontStyle.Value, Forms.CheckState.Indeterminate);
                        return;
                    }
                }

                dlg.SetPropertyParameters(WordFormattingType.FontStyle, null, Forms.CheckState.Indeterminate);
            }
        }



        /// <summary>
        /// Fills one integer-valued paragraph entry. Alignment, outline level and baseline
        /// alignment go through the convertor. Most other properties become booleans where -1 means
        /// true. DisableLineHeightGrid and Hyphenation are inverted to match the dialog's
        /// snap-to-grid and no-hyphenate wording; for example, Hyphenation -1 gives NoHyphenate
        /// false.
        /// </summary>
        private void SetDialogueFromParagraphPropertyInt(DtpToolsCustomCommandEditorDlg dlg, WordFormattingType formattingType,
            Word.Selection selection, Word.ParagraphFormat paraFormat, ref Word.ParagraphFormat paraFormatFirstPara) {


            int wordValue;
            // Enum-typed properties are cast to int here so every type can be tested against the
            // same undefined marker.
            switch (formattingType) {
                case WordFormattingType.ParagraphAlignment:
                    wordValue = (int)paraFormat.Alignment;
                    break;
                case WordFormattingType.ParagraphOutlineLevel:
                    wordValue = (int)paraFormat.OutlineLevel;
                    break;
                case WordFormattingType.ParagraphAutoAdjustRightIndentWithDefinedGrid:
                    wordValue = paraFormat.AutoAdjustRightIndent;
                    break;
                case WordFormattingType.ParagraphSnapToDefinedGrid:
                    wordValue = paraFormat.DisableLineHeightGrid;
                    break;
                case WordFormattingType.ParagraphWidowOrphanControl:
                    wordValue = paraFormat.WidowControl;
                    break;
                case WordFormattingType.ParagraphKeepWithNext:
                    wordValue = paraFormat.KeepWithNext;
                    break;
                case WordFormattingType.ParagraphKeepLinesTogether:
                    wordValue = paraFormat.KeepTogether;
                    break;
                case WordFormattingType.ParagraphPageBreakBefore:
                    wordValue = paraFormat.PageBreakBefore;
                    break;
                case WordFormattingType.ParagraphSuppressLineNumbers:
                    wordValue = paraFormat.NoLineNumber;
                    break;
                case WordFormattingType.ParagraphNoHyphenate:
                    wordValue = paraFormat.Hyphenation;
                    break;
                case WordFormattingType.ParagraphAsianLineBreakControlFirstLastChars:
                    wordValue = paraFormat.FarEastLineBreakControl;
                    break;
                case WordFormattingType.ParagraphAsianLineBreakAllowWrapWithinWordForLatin:
                    wordValue = paraFormat.WordWrap;
                    break;
                case WordFormattingType.ParagraphAsianLineBreakAllowHangingPunctuation:
                    wordValue = paraFormat.HangingPunctuation;
                    break;
                case WordFormattingType.ParagraphAsianCharSpacingAllowCompressLineStartPunctuation:
                    wordValue = paraFormat.HalfWidthPunctuationOnTopOfLine;
                    break;
                case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin:
                    wordValue = paraFormat.AddSpaceBetweenFarEastAndAlpha;
                    break;
                case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers:
                    wordValue = paraFormat.AddSpaceBetweenFarEastAndDigit;
                    break;
                case WordFormattingType.ParagraphAsianTextAlignment:
                    wordValue = (int)paraFormat.BaseLineAlignment;
                    break;
                default:
                    return; // sanity
            }


            // An undefined value sends the helper to the first paragraph, whose properties are
            // mapped directly without a second undefined check; the result is marked
            // indeterminate.
            if (wordValue == JaldeNia.Office.Word.WdConstants.wdUndefined) {
                // failed to retrieve paragraph properties. obtain from first paragraph of selection and try again
                ObtainFirstParagraphFormat(selection, ref paraFormatFirstPara);
                object updObj = null;
                if (paraFormatFirstPara != null) {
                    switch (formattingType) {
                        case WordFormattingType.ParagraphAlignment:
                            updObj = _valueConvertor.ConvertParagraphAlignmentFromWord(paraFormatFirstPara.Alignment);
                            break;
                        case WordFormattingType.ParagraphOutlineLevel:
                            updObj = _valueConvertor.ConvertParagraphOutlineLevelFromWord(paraFormatFirstPara.OutlineLevel);
                            break;
                        case WordFormattingType.ParagraphAutoAdjustRightIndentWithDefinedGrid:
                            updObj = paraFormatFirstPara.AutoAdjustRightIndent == -1;
                            break;
                        case WordFormattingType.ParagraphSnapToDefinedGrid:
                            // The inversion matches the direct branch below: a disabled
                            // line-height grid means snap-to-grid is false.
                            updObj = !(paraFormatFirstPara.DisableLineHeightGrid == -1);
                            break;
                        case WordFormattingType.ParagraphWidowOrphanControl:
                            updObj = paraFormatFirstPara.WidowControl == -1;
                            break;
                        case WordFormattingType.ParagraphKeepWithNext:
                            updObj = paraFormatFirstPara.KeepWithNext == -1;
                            break;
                        case WordFormattingType.ParagraphKeepLinesTogether:
                            updObj = paraFormatFirstPara.KeepTogether == -1;
                            break;
                        case WordFormattingType.ParagraphPageBreakBefore:
                            updObj = paraFormatFirstPara.PageBreakBefore == -1;
                            break;
                        case WordFormattingType.ParagraphSuppressLineNumbers:
                            updObj = paraFormatFirstPara.NoLineNumber == -1;
                            break;
                        case WordFormattingType.ParagraphNoHyphenate:
                            // Hyphenation on (-1) means NoHyphenate false, so the comparison is
                            // negated.
                            updObj = !(paraFormatFirstPara.Hyphenation == -1);
                            break;
                        case WordFormattingType.ParagraphAsianLineBreakControlFirstLastChars:
                            updObj = paraFormatFirstPara.FarEastLineBreakControl == -1;
                            break;
                        case WordFormattingType.ParagraphAsianLineBreakAllowWrapWithinWordForLatin:
                            updObj = paraFormatFirstPara.WordWrap == -1;
                            break;
                        case WordFormattingType.ParagraphAsianLineBreakAllowHangingPunctuation:
                            updObj = paraFormatFirstPara.HangingPunctuation == -1;
                            break;
                        case WordFormattingType.ParagraphAsianCharSpacingAllowCompressLineStartPunctuation:
                            updObj = paraFormatFirstPara.HalfWidthPunctuationOnTopOfLine == -1;
                            break;
                        case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin:
                            updObj = paraFormatFirstPara.AddSpaceBetweenFarEastAndAlpha == -1;
                            break;
                        case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers:
                            updObj = paraFormatFirstPara.AddSpaceBetweenFarEastAndDigit == -1;
                            break;
                        case WordFormattingType.ParagraphAsianTextAlignment:
                            updObj = _valueConvertor.ConvertParagraphBaseLineAlignmentFromWord(paraFormatFirstPara.BaseLineAlignment);
                            break;
                    }
                }
                dlg.SetPropertyParameters(formattingType, updObj, Forms.CheckState.Indeterminate);
            } else {
                // The switch groups types by mapping: plain -1 tests, the two inverted ones, and
                // the three enum conversions that need the int cast back to their Word enum.
                switch (formattingType) {
                    case WordFormattingType.ParagraphAutoAdjustRightIndentWithDefinedGrid:
                    case WordFormattingType.ParagraphWidowOrphanControl:
                    case WordFormattingType.ParagraphKeepWithNext:
                    case WordFormattingType.ParagraphKeepLinesTogether:
                    case WordFormattingType.ParagraphPageBreakBefore:
                    case WordFormattingType.ParagraphSuppressLineNumbers:
                    case WordFormattingType.ParagraphAsianLineBreakControlFirstLastChars:
                    case WordFormattingType.ParagraphAsianLineBreakAllowWrapWithinWordForLatin:
                    case WordFormattingType.ParagraphAsianLineBreakAllowHangingPunctuation:
                    case WordFormattingType.ParagraphAsianCharSpacingAllowCompressLineStartPunctuation:
                    case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin:
                    case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers:
                        dlg.SetPropertyParameters(formattingType, (wordValue == -1), Forms.CheckState.Unchecked);
                        break;
                    case WordFormattingType.ParagraphSnapToDefinedGrid:
                    case WordFormattingType.ParagraphNoHyphenate:
                        dlg.SetPropertyParameters(formattingType, !(wordValue == -1), Forms.CheckState.Unchecked);
                        break;
                    case WordFormattingType.ParagraphAlignment:
                        dlg.SetPropertyParameters(formattingType, _valueConvertor.ConvertParagraphAlignmentFromWord((Microsoft.Office.Interop.Word.WdParagraphAlignment)wordValue), Forms.CheckState.Unchecked);
                        break;
                    case WordFormattingType.ParagraphOutlineLevel:
                        dlg.SetPropertyParameters(formattingType, _valueConvertor.ConvertParagraphOutlineLevelFromWord((Microsoft.Office.Interop.Word.WdOutlineLevel)wordValue), Forms.CheckState.Unchecked);
                        break;
                    case WordFormattingType.ParagraphAsianTextAlignment:
                        dlg.SetPropertyParameters(formattingType, _valueConvertor.ConvertParagraphBaseLineAlignmentFromWord((Microsoft.Office.Interop.Word.WdBaselineAlignment)wordValue), Forms.CheckState.Unchecked);
                        break;
                }
            }
        }


        /// <summary>
        /// Fills the MirrorIndents or TextboxTightWrap entry by reading the property by name with
        /// InvokeMember. It uses the same early-indeterminate pattern as the font late-binding
        /// helper. MirrorIndents becomes a boolean with -1 as true, and TextboxTightWrap goes
        /// through ConvertParagraphTextboxTightWrapFromWord.
        /// </summary>
        private void SetDialogueFromParagraphPropertyIntLateBinding(DtpToolsCustomCommandEditorDlg dlg, WordFormattingType formattingType,
            Word.Selection selection, Word.ParagraphFormat paraFormat, ref Word.ParagraphFormat paraFormatFirstPara, int wordVersion, int minWordVersion) {

            // Marked indeterminate before any check, so a version below the minimum, a null
            // property value or an undefined fallback leaves the entry indeterminate with no
            // parameters.
            dlg.SetPropertyCheckedStatus(formattingType, Forms.CheckState.Indeterminate);
            if (wordVersion < minWordVersion) {
                return;
            }

            string wordPropName = string.Empty;
            switch (formattingType) {
                case WordFormattingType.ParagraphMirrorIndents:
                    wordPropName = "MirrorIndents";
                    break;
                case WordFormattingType.ParagraphTightWrap:
                    wordPropName = "TextboxTightWrap";
                    break;
                default:
                    return; // sanity
            }

            int wordValue;
            // The property is fetched at run time by name, so older Word versions never have it
            // touched once the version check has passed over them.
            object o = paraFormat.GetType().InvokeMember(wordPropName, System.Reflection.BindingFlags.GetProperty, null, paraFormat, null);
            if (o == null) {
                return;
            }

            wordValue = (int)o;

            // An undefined value falls back to the first paragraph; a value found there is marked
            // indeterminate, and an undefined one returns.
            if (wordValue == JaldeNia.Office.Word.WdConstants.wdUndefined) {
                // failed to retrieve paragraph properties. obtain from first paragraph of selection and try again
                ObtainFirstParagraphFormat(selection, ref paraFormatFirstPara);
                object firstParaObj = null;
                if (paraFormatFirstPara != null) {
                    switch (formattingType) {
                        case WordFormattingType.ParagraphMirrorIndents:
                        case WordFormattingType.ParagraphTightWrap:
                            firstParaObj = paraFormatFirstPara.GetType().InvokeMember(wordPropName, System.Reflection.BindingFlags.GetProperty, null, paraFormatFirstPara, null);
                            break;
                    }
                }

                // A null fallback value, from a missing first paragraph or property, skips the
                // assignment and leaves only the indeterminate status.
                if (firstParaObj != null) {
                    wordValue = (int)firstParaObj;
                    if (wordValue == JaldeNia.Office.Word.WdConstants.wdUndefined) {
                        return;
                    }
                    switch (formattingType) {
                        case WordFormattingType.ParagraphMirrorIndents:
                            dlg.SetPropertyParameters(formattingType, wordValue == -1, Forms.CheckState.Indeterminate);
                            break;
                        case WordFormattingType.ParagraphTightWrap:
                            dlg.SetPropertyParameters(formattingType, _valueConvertor.ConvertParagraphTextboxTightWrapFromWord(wordValue), Forms.CheckState.Indeterminate);
                            break;
                    }
                }
            } else {
                // The whole selection shares the value, so the same two mappings apply with
                // CheckState.Unchecked.
                switch (formattingType) {
                    case WordFormattingType.ParagraphMirrorIndents:
                        dlg.SetPropertyParameters(formattingType, wordValue == -1, Forms.CheckState.Unchecked);
                        break;
                    case WordFormattingType.ParagraphTightWrap:
                        dlg.SetPropertyParameters(formattingType, _valueConvertor.ConvertParagraphTextboxTightWrapFromWord(wordValue), Forms.CheckState.Unchecked);
                        break;
                }
            }
        }

    }
}
