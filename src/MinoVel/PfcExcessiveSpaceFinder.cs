using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;

using JaldeNia.DataStructures.RangeTree;
using JaldeNia.Office.Word;
using JaldeNia.Strings;

namespace MinoVel
{
    //Class for finding excessive spaces
    internal class PfcExcessiveSpaceFinder : PfcStoryRangeAnalyzerBase
    {
        private bool _indentFirstLine;
        private bool _removeAtStartEnd;
        private bool _removeBeforePunct;
        private bool _removeAfterPunct;
        private bool _findOneSpace;

        private bool _removeExcessiveSpaces = true;
        private string _removeBeforePunctChars = string.Empty;
        private string _removeAfterPunctChars = string.Empty;

        public PfcExcessiveSpaceFinder(Application appObject, int appVersion) : base(appObject, appVersion)
        {

        }

        //Configure the class instance
        public override void ConfigureFromProfile(PfcProfile profile)
        {
            if (profile == null)
                throw new ArgumentNullException("profile");

            // Options are reset first so that settings from an earlier profile cannot carry over
            // when this check is inactive or has no parameters.
            ClearOptions();

            _removeExcessiveSpaces = profile.IsCheckActive(PfcCheckType.ExcessiveSpaces);

            if (!_removeExcessiveSpaces)
                return;

            PfcCheckParamsExcessiveSpaces exSpacesParams = profile.GetCheckSettings(PfcCheckType.ExcessiveSpaces).Parameters as PfcCheckParamsExcessiveSpaces;
            if (exSpacesParams != null)
            {
                _indentFirstLine = exSpacesParams.IndentFirstLine;
                _removeAtStartEnd = exSpacesParams.RemoveAtStartEnd;
                _removeBeforePunct = exSpacesParams.RemoveBeforePunctuation;
                if (_removeBeforePunct)
                {
                    _removeBeforePunctChars = exSpacesParams.RemoveBeforePunctuationChars ?? string.Empty;
                    // An empty punctuation list turns the option off, so IndexOf is never asked to
                    // match against nothing.
                    if (_removeBeforePunctChars == string.Empty)
                        _removeBeforePunct = false;
                }

                _removeAfterPunct = exSpacesParams.RemoveAfterPunctuation;
                if (_removeAfterPunct)
                {
                    _removeAfterPunctChars = exSpacesParams.RemoveAfterPunctuationChars ?? string.Empty;
                    if (_removeAfterPunctChars == string.Empty)
                        _removeAfterPunct = false;
                }

                // Single spaces are only worth reporting when one of these options can give them a
                // non-Normal type.
                _findOneSpace = _indentFirstLine || _removeAtStartEnd || _removeBeforePunct || _removeAfterPunct;
            }

            return;
        }

        public bool IsActivated { get { return _removeExcessiveSpaces; } }

        public override bool Validate()
        {
            return IsActivated;
        }

        public override bool Process(Range range, WordDocumentSelection selection)
        {
            // This finder returns its matches as a list from Search, so the base per-range entry
            // point is blocked.
            throw new InvalidOperationException("PfcExcessiveSpaceFinder should be used by calling Search method.");
        }

        //Search in specified story range
        public List<IPfcMatch> Search(Range storyRange, WordDocumentSelection selection, int storyIndex)
        {
            if (storyRange == null)
                throw new ArgumentNullException("storyRange");

            //Initialise the progress helper
            if (IsProgressObjectEnabled())
            {
                // The story end position is the progress total, and IncrementUpTo reports the
                // absolute position reached.
                _progressObject.SetCurrentStepTotal(storyRange.End);
                _progressObject.SetOptimumStepNotificationSize();
            }

            //Get the TOC and/or TOA bounds for this range
            RangeTree<int, TextBounds> tocToaBounds = GetTocToaBounds(storyRange);

            List<IPfcMatch> matches = new List<IPfcMatch>();
            // The progress total and the TOC/TOA bounds are already set up before this early
            // return, which then gives an empty list.
            if (!_removeExcessiveSpaces)
                return matches;

            //Prepare to find any excessive spaces
            string spaceChars = StringHelpers.GetSpaceCharacters(false);

            bool inSelection = (selection != null);

            Range workingRange = null;

            try
            {
                //Work on a duplicate so that InSelection() checks can be performed and the original selection are maintained
                workingRange = storyRange.Duplicate;
                // The working range gets its own text-retrieval options so the caller's range and
                // selection are left alone.
                WordHelpers.ChangeRangeTextRetrievalOptions(workingRange, true, false);

                //Start at the first valid character
                workingRange.Collapse(WdCollapseDirection.wdCollapseStart);

                int startCount = 0;

                //Now start looking for bits of text
                while (startCount > -1)
                {
                    if (IsCancelled)
                        break;

                    //Advance to the next space character
                    startCount = workingRange.MoveStartUntil(spaceChars, Missing.Value);
                    // A count of zero means no further space character exists in the story, so the
                    // scan ends.
                    if (startCount == 0)
                        break;

                    //Update our progress indicator
                    if (IsProgressObjectEnabled())
                        _progressObject.IncrementUpTo(workingRange.End);

                    //Make sure there is at least one character present
                    int endCount = workingRange.MoveEnd(WdUnits.wdCharacter, 1);
                    // There is no character to cover at the end of the story, so nothing is left
                    // to check.
                    if (endCount == 0)
                        break;

                    //Are we checking just a selection
                    bool inBounds = true;
                    if (inSelection)
                    {
                        bool inSelBounds;
                        inBounds = selection.InSelection(workingRange, out inSelBounds);
                        // Leaving the selection bounds means every later run lies past it as well,
                        // so the loop stops instead of skipping.
                        if (!inSelBounds)
                            break;
                    }

                    //Now see if the range is in a region that should be ignored
                    if (inBounds)
                    {
                        // Runs inside a table of contents or table of authorities are skipped but
                        // still advanced past.
                        if (IsRangeInBounds(workingRange, tocToaBounds))
                            inBounds = false;
                    }

                    //Expand it to include all excessive spaces
                    if (inBounds)
                    {
                        int lastCount;

                        //First check whether there is any hope of finding one or more spaces following - do this is 500 character blocks to prevent slow ups
                        WordHelpers.MoveEndForwardBy(workingRange, spaceChars, 500, out lastCount);
                        // A positive lastCount means at least one more space character followed
                        // the first, so the run has two or more characters. A count of zero leaves
                        // only the single-space checks below.
                        if (lastCount > 0)
                        {
                            //Remove any trailing characters beyond the point - shouldn't be necessary if in a selection, but used to fix any TOC/TOA issues
                            string origText = workingRange.Text;
                            if (inSelection && !selection.IsTableSelection && selection.Range.End < workingRange.End)
                                workingRange.End = selection.Range.End;

                            SpaceInfo spaceInfo = GetSpaceInfo(workingRange);

                            //Check if should shorten the range to a single space
                            Range sequenceRange = workingRange.Duplicate;
                            // The sequence range takes in the neighbouring punctuation mark so it
                            // can be shown with the space. After-punctuation wins when both flags
                            // are set, so the range is never widened at both ends.
                            if ((spaceInfo.SpaceType & ExcessiveSpaceType.AfterPunct) == ExcessiveSpaceType.AfterPunct)
                                sequenceRange.MoveStart(WdUnits.wdCharacter, -1);
                            else if ((spaceInfo.SpaceType & ExcessiveSpaceType.BeforePunct) == ExcessiveSpaceType.BeforePunct)
                                sequenceRange.MoveEnd(WdUnits.wdCharacter, 1);

                            //Store this match
                            PfcMatchExcessiveSpaces match = new PfcMatchExcessiveSpaces(workingRange.Duplicate, sequenceRange, origText.Length, spaceInfo.SpaceType, _indentFirstLine, GetDefaultOptionForSpaceType(spaceInfo), storyIndex);
                            matches.Add(match);
                        }
                        else if (_findOneSpace)
                        {
                            //See if we meet the criteria for instances where a single space needs to be found and, if found, replaced
                            SpaceInfo spaceInfo = GetSpaceInfo(workingRange);
                            // A lone space with no flags is normal spacing and is not reported.
                            if (spaceInfo.SpaceType != ExcessiveSpaceType.Normal)
                            {
                                //Decide whether to take a character off both ends so that we only find the first space in a sequence
                                Range sequenceRange = workingRange.Duplicate;
                                if ((spaceInfo.SpaceType & ExcessiveSpaceType.AfterPunct) == ExcessiveSpaceType.AfterPunct)
                                    sequenceRange.MoveStart(WdUnits.wdCharacter, -1);
                                else if ((spaceInfo.SpaceType & ExcessiveSpaceType.BeforePunct) == ExcessiveSpaceType.BeforePunct && WordHelpers.GetFollowingText(sequenceRange, 3) != "...")
                                    sequenceRange.MoveEnd(WdUnits.wdCharacter, 1);

                                //Store this match
                                string testText = workingRange.Text;
                                PfcMatchExcessiveSpaces match = new PfcMatchExcessiveSpaces(workingRange.Duplicate, sequenceRange, testText.Length, spaceInfo.SpaceType, _indentFirstLine, GetDefaultOptionForSpaceType(spaceInfo), storyIndex);
                                matches.Add(match);
                            }
                        }
                    }

                    //Advance to character following the end of this space run
                    workingRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                }
            }
            finally
            {
                // The duplicate is a COM object and is released even when a COM call throws
                // part-way through.
                if (workingRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(workingRange);
            }

            if (IsProgressObjectEnabled())
            {
                _progressObject.IncrementToEnd();
                _progressObject.NextStep();
            }

            return matches;
        }

        /// <summary>
        /// The checks run in a fixed order and the first match wins. Indentation comes first, then
        /// start/end removal, then before and after punctuation, then single-space, tab and
        /// multi-space runs. Reordering them changes which default a run that carries several flags
        /// receives.
        /// </summary>
        private int GetDefaultOptionForSpaceType(SpaceInfo spaceInfo)
        {
            //Check if this should be an indentation of the first line
            if (_indentFirstLine && (spaceInfo.SpaceType & ExcessiveSpaceType.ParaStart) == ExcessiveSpaceType.ParaStart)
                return 64;

            //Check if this space should be removed as either at the start or end of a paragraph or a line
            if (_removeAtStartEnd && IsSpaceAtStartEndOfParaOrLine(spaceInfo.SpaceType))
                return 32;

            //Check if this should be deleted as a space preceding punctuation
            if (_removeBeforePunct && (spaceInfo.SpaceType & ExcessiveSpaceType.BeforePunct) == ExcessiveSpaceType.BeforePunct)
                return 32;

            //Check if this should be deleted as a space following punctuation
            if (_removeAfterPunct && (spaceInfo.SpaceType & ExcessiveSpaceType.AfterPunct) == ExcessiveSpaceType.AfterPunct)
                return 32;

            //Now see if this should be reduced to one space
            if (spaceInfo.Length == 1)
                return 0;

            //If only tabs then use that as the option and to display the preview
            if (spaceInfo.SpaceSequence.Contains("\t"))
                return 4;

            return 1;
        }

        //Determines the type of space range being checked - to help in deciding whether and how it should be reported
        private SpaceInfo GetSpaceInfo(Range spaceRange)
        {
            if (spaceRange == null)
                throw new ArgumentNullException("spaceRange");

            string range = spaceRange.Text;
            SpaceInfo answer = new SpaceInfo { Length = range.Length, SpaceSequence = range };

            Range testRange = null;

            try
            {
                ExcessiveSpaceType leadingType = ExcessiveSpaceType.Normal;
                ExcessiveSpaceType trailingType;

                //Find what the start type should be
                testRange = spaceRange.Duplicate;
                testRange.Collapse(WdCollapseDirection.wdCollapseStart);
                // MoveStart returns a negative count only when it could step back. A zero count
                // means the space run starts the story, so it is treated as a paragraph start.
                if (testRange.MoveStart(WdUnits.wdCharacter, -1) < 0)
                {
                    string text = testRange.Text;
                    if (!string.IsNullOrEmpty(text))
                    {
                        //If two characters then looking for a paragraph start with margin control or table cell characters
                        if (text == "\r\a")
                            leadingType = ExcessiveSpaceType.ParaStart;
                        else if (text.Length == 1)
                        {
                            char textChar = text[0];
                            // A vertical tab marks a manual line break, not a paragraph end.
                            if (textChar == 0x0b)
                                leadingType = ExcessiveSpaceType.LineStart;
                            else if (textChar == '\r' || textChar == 0x0c || textChar == 0x0e || textChar == '\a')
                                leadingType = ExcessiveSpaceType.ParaStart;
                            else if (_removeAfterPunct && _removeAfterPunctChars.IndexOf(textChar) >= 0)
                            {
                                answer.CharBefore = text;
                                // An opening bracket counts as after-punctuation only when
                                // GetCharSymbolInformation returns false. When it returns true,
                                // the leading type stays Normal but CharBefore is still recorded.
                                if (textChar != '(' || !WordHelpers.GetCharSymbolInformation(testRange, AppObject, out textChar, out string fontName))
                                    leadingType = ExcessiveSpaceType.AfterPunct;
                            }
                        }
                    }
                }
                else
                    leadingType = ExcessiveSpaceType.ParaStart;

                //Release the test range
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(testRange);
                testRange = null;

                trailingType = ExcessiveSpaceType.Normal;
                testRange = spaceRange.Duplicate;
                testRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                // A zero count means the run ends the story, so it is treated as a paragraph end
                // in the else branch below.
                if (testRange.MoveEnd(WdUnits.wdCharacter, 1) > 0)
                {
                    string text = testRange.Text;
                    if (!string.IsNullOrEmpty(text))
                    {
                        //If two characters then looking for a paragraph end with margin control or table cell characters
                        if (text == "\r\a")
                            trailingType = ExcessiveSpaceType.ParaEnd;
                        else if (text.Length == 1)
                        {
                            char textChar = text[0];
                            if (textChar == 0x0b)
                                trailingType = ExcessiveSpaceType.LineEnd;
                            else if (textChar == '\r' || textChar == 0x0c || textChar == 0x0e || textChar == '\a')
                                trailingType = ExcessiveSpaceType.ParaEnd;
                            else if (_removeBeforePunct && _removeBeforePunctChars.IndexOf(textChar) >= 0)
                            {
                                answer.CharAfter = text;
                                trailingType = ExcessiveSpaceType.BeforePunct;
                            }
                        }
                    }
                }
                else
                    trailingType = ExcessiveSpaceType.ParaEnd;

                //Remove and space at start / end options if they are not enabled
                if (!_removeAtStartEnd)
                {
                    leadingType &= ~ExcessiveSpaceType.LineStart;
                    if (!_indentFirstLine)
                        leadingType &= ~ExcessiveSpaceType.ParaStart;

                    trailingType &= ~ExcessiveSpaceType.LineEnd;
                    trailingType &= ~ExcessiveSpaceType.ParaEnd;
                }

                // The flags combine, so one run can be both, for example ParaStart with
                // BeforePunct.
                answer.SpaceType = leadingType | trailingType;

                return answer;
            }
            finally
            {
                if (testRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(testRange);
            }
        }

        private bool IsSpaceAtStartEndOfParaOrLine(ExcessiveSpaceType spaceType)
        {
            if ((spaceType & ExcessiveSpaceType.ParaStart) == ExcessiveSpaceType.ParaStart)
                return true;

            if ((spaceType & ExcessiveSpaceType.ParaEnd) == ExcessiveSpaceType.ParaEnd)
                return true;

            if ((spaceType & ExcessiveSpaceType.LineStart) == ExcessiveSpaceType.LineStart)
                return true;

            if ((spaceType & ExcessiveSpaceType.LineEnd) == ExcessiveSpaceType.LineEnd)
                return true;

            return false;
        }

        private void ClearOptions()
        {
            _removeExcessiveSpaces = true;
            _indentFirstLine = false;
            _removeAtStartEnd = false;
            _removeBeforePunct = false;
            _removeAfterPunct = false;
            _removeBeforePunctChars = string.Empty;
            _removeAfterPunctChars = string.Empty;
        }

        private class SpaceInfo
        {
            public ExcessiveSpaceType SpaceType { get; set; }
            public string CharBefore { get; set; }
            public string CharAfter { get; set; }
            public int Length { get; set; }
            public string SpaceSequence { get; set; }

            public bool ReplaceWithSingleSpace { get; set; }
        }
    }
}
