/*
 * Decides which tables of contents in a Word document are false: ones whose field code asks for
 * hyperlinks or page numbers that the entries don't carry as HYPERLINK or PAGEREF fields.
 * ConfigureFromProfile must run first, since only it turns the check on; until then Search returns
 * an empty list. Search walks the document's TablesOfContents collection and keeps those inside
 * the selection, or inside the scope's story types. It passes each one to ProcessToc, which notes
 * the field kinds in the TOC range and reads the TOC field's switches. Every COM object fetched
 * along the way is released once it is no longer needed, except a TOC field handed over to a
 * match.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using JaldeNia.Office.Word;
using W = Microsoft.Office.Interop.Word;

namespace MinoVel
{
    /// <summary>
    /// Finds false ToCs in Word documents.
    /// </summary>
    internal class PfcFalseTocFinder
    {
        /// <summary>
        /// Set only by ConfigureFromProfile and false by default, so a new finder reports nothing
        /// until a profile activates the FalseTocs check.
        /// </summary>
        private bool _checkFalseTocs;
        /// <summary>
        /// Action given to every PfcMatchFalseToc created. It starts as the helper default and is
        /// replaced by the profile's DefaultAction when the profile carries FalseTocs parameters.
        /// </summary>
        private PfcDefaultFalseTocAction _defaultFalseTocAction;

        /// <summary>
        /// Rejects a null Word application and any version number below WordConstants.Word2003
        /// before storing them.
        /// </summary>
        public PfcFalseTocFinder(W.Application appObject, int appVersion)
        {
            if (appObject == null)
            {
                throw new ArgumentNullException("appObject");
            }
            if (appVersion < WordConstants.Word2003)
            {
                throw new ArgumentOutOfRangeException("appVersion");
            }

            AppObject = appObject;
            AppVersion = appVersion;

            // Seeds the default action; ConfigureFromProfile sets it again on every call.
            _defaultFalseTocAction = PfcHelpers.GetFalseTocsCheckDefaultAction();
        }

        public virtual W.Application AppObject
        {
            get;
        }

        public virtual int AppVersion
        {
            get;
        }

        /// <summary>
        /// Optional progress reporter; while it is null, every progress call in Search is skipped.
        /// </summary>
        protected JaldeNia.Progress.MultiStepProgress _progressObject;
        public virtual JaldeNia.Progress.MultiStepProgress ProgressObject
        {
            get
            {
                return _progressObject;
            }
            set
            {
                _progressObject = value;
            }
        }

        protected bool IsProgressObjectEnabled()
        {
            return _progressObject != null;
        }

        /// <summary>
        /// Reads CancellationToken, which stays false with the default token. Search in this class
        /// never consults it, so a TOC scan runs to the end once started.
        /// </summary>
        public bool IsCancelled
        {
            get
            {
                return CancellationToken.IsCancellationRequested;
            }
        }

        public virtual System.Threading.CancellationToken CancellationToken
        {
            get;
            set;
        }

        public bool IsActivated
        {
            get
            {
                return _checkFalseTocs;
            }
        }

        /// <summary>
        /// Returns the activation flag, so validation passes only after a profile has switched the
        /// check on.
        /// </summary>
        public bool Validate()
        {
            return IsActivated;
        }

        public void ConfigureFromProfile(PfcProfile profile)
        {
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }

            // The profile's FalseTocs settings decide activation. Their parameters are used only
            // when they have the FalseTocs parameter type; otherwise the helper default is
            // restored, so a reconfigured finder never keeps an action from an earlier profile.
            var checkSettings = profile.GetCheckSettings(PfcCheckType.FalseTocs);
            _checkFalseTocs = checkSettings.IsActive;

            var checkParams = checkSettings.Parameters as PfcCheckParamsFalseTocs;
            if (checkParams != null)
            {
                _defaultFalseTocAction = checkParams.DefaultAction;
            }
            else
            {
                _defaultFalseTocAction = PfcHelpers.GetFalseTocsCheckDefaultAction();
            }
        }

        /// <summary>
        /// Searches the tables of contents within a document for those which lack
        /// either page reference or hyperlink fields.
        /// </summary>
        /// <returns>
        /// List of matches found.
        /// </returns>
        public List<IPfcMatch> Search(W.Document document, WordDocumentSelection selection, WordDocumentExtendedScope scope)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            var matches = new List<IPfcMatch>();

            if (!IsActivated)
            {
                return matches;
            }

            bool selectionValid = (selection != null);
            // A Selection scope with no selection object falls back to every story type, while
            // other scopes map to their own story filter; the filter is consulted only when
            // selection is null.
            var requiredDocType = ((scope == WordDocumentExtendedScope.Selection) ? WordDocumentStoryTypeFilter.All : WordHelpers.ExtendedScopeToStoryTypeFilter(scope));
            // Only the selection test can clear this flag, and when it does the TOC loop stops
            // after the current TOC.
            bool searchComplete = true;
            Microsoft.Office.Interop.Word.TablesOfContents tocs = null;

            try
            {
                tocs = document.TablesOfContents;
                if (tocs == null)
                {
                    return matches;
                }

                int tocsCount = tocs.Count;
                if (tocsCount > 0)
                {
                    if (IsProgressObjectEnabled())
                    {
                        // Progress is counted as one unit per TOC, reported after each TOC is
                        // handled.
                        _progressObject.SetCurrentStepTotal(tocs.Count);
                        _progressObject.NotificationSize = 1;
                    }

                    // Word collections are 1-based, so the index runs from 1 through Count.
                    for (int tocsIndex = 1; tocsIndex <= tocsCount; tocsIndex++)
                    {
                        W.TableOfContents toc = null;
                        W.Range tocRange = null;

                        try
                        {
                            toc = tocs[tocsIndex];
                            tocRange = toc.Range;

                            bool relevantRelativeToSelection;

                            if (selectionValid)
                            {
                                // With a selection, relevance comes from the selection object,
                                // which may also clear searchComplete and so end the loop below.
                                relevantRelativeToSelection = selection.InSelection(tocRange, out searchComplete);
                            }
                            else
                            {
                                var storyTypeOfFieldRange = WordHelpers.GetStoryRangeFilteredType(tocRange);
                                // A TOC counts only if every story-type bit of its range lies
                                // inside the required filter. A filter of All accepts any story,
                                // while a range whose type has a bit outside the filter is
                                // skipped.
                                relevantRelativeToSelection = ((requiredDocType & storyTypeOfFieldRange) == storyTypeOfFieldRange);
                            }

                            if (relevantRelativeToSelection)
                            {
                                ProcessToc(toc, tocRange, matches);
                            }
                        }
                        finally
                        {
                            // The TOC and its range are released after each pass, even when
                            // ProcessToc throws; a match holds its own field object, not these.
                            if (tocRange != null)
                            {
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(tocRange);
                            }

                            if (toc != null)
                            {
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(toc);
                            }
                        }

                        if (IsProgressObjectEnabled())
                        {
                            _progressObject.Increment();
                        }

                        // The break comes after the progress increment, so the TOC whose check
                        // cleared searchComplete still advances the progress.
                        if (selectionValid && !searchComplete)
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (tocs != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(tocs);
                }
            }

            // Closes the progress step, including when the collection held no TOCs.
            if (IsProgressObjectEnabled())
            {
                _progressObject.IncrementToEnd();
                _progressObject.NextStep();
            }

            return matches;
        }

        /// <summary>
        /// Gathers three facts from the fields in the TOC range: the first TOC field (kept for
        /// parsing), whether any PAGEREF field exists and whether any HYPERLINK field exists. It
        /// then reads the TOC field's switches and adds at most one match when the field code asks
        /// for something the entries lack.
        /// </summary>
        private void ProcessToc(W.TableOfContents toc, W.Range tocRange, List<IPfcMatch> matches)
        {
            W.Field tocField = null;
            W.Field currentField = null;
            W.Fields fields = null;
            var updateFieldsSwitchPresent = false;
            var hyperlinksSwitchPresent = false;
            var tocPresent = false;
            // True while currentField must be released by this method. It is false only when the
            // field was kept as tocField, so neither the loop nor the finally releases the field
            // still needed for parsing and for a match.
            bool releaseSuspectField = true;

            try
            {
                fields = tocRange.Fields;
                if (fields == null)
                {
                    return;
                }

                int count = fields.Count;
                for (int index = 1; index <= count; index++)
                {
                    currentField = fields[index];

                    if (currentField != null)
                    {
                        W.WdFieldType type = currentField.Type;

                        releaseSuspectField = true;

                        // Decide whether or not to analyze further.
                        if (type == W.WdFieldType.wdFieldTOC)
                        {
                            // Only the first TOC field is kept; a second TOC field in the same
                            // range is released like any other field.
                            if (tocField == null)
                            {
                                tocField = currentField;
                                releaseSuspectField = false;

                                tocPresent = true;
                            }
                        }
                        else if (type == W.WdFieldType.wdFieldPageRef)
                        {
                            updateFieldsSwitchPresent = true;
                        }
                        else if (type == W.WdFieldType.wdFieldHyperlink)
                        {
                            hyperlinksSwitchPresent = true;
                        }

                        if (releaseSuspectField)
                        {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(currentField);
                            currentField = null;
                        }

                        // Once all three are seen the outcome is settled, so the scan stops early.
                        if (tocPresent && updateFieldsSwitchPresent && hyperlinksSwitchPresent)
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                // Covers an exception thrown mid-iteration, when the field just fetched may not
                // have been released yet.
                if (releaseSuspectField && currentField != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(currentField);
                }

                if (fields != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(fields);
                }
            }

            bool releaseTocField = true;
            try
            {
                if (tocPresent)
                {
                    // A TOC that has both PAGEREF and HYPERLINK fields is never reported, so
                    // parsing is skipped for it.
                    if (!updateFieldsSwitchPresent || !hyperlinksSwitchPresent)
                    {
                        var tocFieldParsed = WordFieldParser.Parse(tocField);
                        if (tocFieldParsed != null)
                        {
                            bool ntsPresent = false;
                            bool nPresent = false;

                            // Only bare \h and \n switches change the flags, and switch names
                            // compare case-insensitively.
                            foreach (IWordFieldCodeElement element in tocFieldParsed.Elements)
                            {
                                if (element.Type == WordFieldElementType.ParameterlessSwitch)
                                {
                                    WordFieldElementParameterlessSwitch s = element as WordFieldElementParameterlessSwitch;
                                    if (s != null)
                                    {
                                        if (string.Equals(s.Name, "h", StringComparison.OrdinalIgnoreCase))
                                        {
                                            ntsPresent = true;
                                        }
                                        else if (string.Equals(s.Name, "n", StringComparison.OrdinalIgnoreCase))
                                        {
                                            nPresent = true;
                                        }
                                    }
                                }
                                else if (element.Type == WordFieldElementType.ParameterizedSwitch)
                                {
                                    WordFieldElementParameterizedSwitch s = element as WordFieldElementParameterizedSwitch;
                                    // \n with a level range sets neither ntsPresent nor nPresent, so
                                    // a partial page-number omission still needs PAGEREF fields.
                                    if (s != null && string.Equals(s.Name, "n", StringComparison.OrdinalIgnoreCase))
                                    {
                                        continue;
                                    }
                                }
                            }

                            // Matches when \h asks for hyperlinks but no HYPERLINK field exists,
                            // or when no bare \n turns page numbers off yet no PAGEREF field
                            // exists. Example: TOC \o "1-3" \h with PAGEREF but no HYPERLINK
                            // fields matches on the first test; TOC \n with neither field kind
                            // fails both tests and is not reported.
                            if ((ntsPresent && !hyperlinksSwitchPresent) ||
                                (!nPresent && !updateFieldsSwitchPresent))
                            {
                                // The match takes over the TOC field, so the finally must not
                                // release it.
                                releaseTocField = false;
                                var match = new PfcMatchFalseToc(tocField, _defaultFalseTocAction, hyperlinksSwitchPresent, updateFieldsSwitchPresent);
                                matches.Add(match);
                            }
                        }
                    }
                }
            }
            finally
            {
                // Releases the kept TOC field in every other case, including when parsing throws
                // or returns null.
                if (releaseTocField && tocField != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(tocField);
                }
            }
        }
    }
}
