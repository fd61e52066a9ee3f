/*
 * Finds paragraphs in a Word story whose visible text mixes font names, sizes or colors, reports
 * each one as a match, and can later rewrite such a paragraph toward its majority formatting. For
 * every paragraph, one of two run readers splits the text into runs of uniform formatting in a
 * static buffer, cutting out field parts that lie outside field results and tagging symbol and
 * hyperlink runs. GetParagraphNormalizableStatus then drops variations that are expected or
 * outside the configured size tolerance, and the result either becomes a PfcMatchVarPara or drives
 * NormalizeParagraph's edits. Because the buffer and the font, color and symbol-font caches are
 * static, a run reader must run before any step that reads the buffer for the same paragraph.
 * Every Word COM object taken along the way is released explicitly, mostly in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using JaldeNia.DataStructures.RangeTree;
using JaldeNia.Office.Word;
using Font = Microsoft.Office.Interop.Word.Font;

namespace MinoVel
{
    /// <summary>
    /// Detection goes through Search, because the inherited Process method only throws.
    /// NormalizeParagraph is static, so a fix can be applied without an instance.
    /// </summary>
    internal class PfcVarParaProcessor : PfcStoryRangeAnalyzerBase
    {
        /// <summary>
        /// Whether Word can move a range by character-formatting runs is probed once, on the first
        /// Search or NormalizeParagraph call. The answer in _runsSupported then picks the run
        /// reader for every later paragraph in the process.
        /// </summary>
        private static bool _runSupportChecked = false;
        private static bool _runsSupported = false;

        /// <summary>
        /// Pooled run buffer for the paragraph being examined. Only the first _currentParaRunCount
        /// entries are valid. Entries beyond that count are left over from earlier paragraphs and
        /// are overwritten by GetNextAvailableTextRun or CopyToNextAvailableTextRun rather than
        /// reallocated. The character reader may also replace the whole list with its own.
        /// </summary>
        private static List<TextRun> _currentParaRuns = new List<TextRun>();
        private static int _currentParaRunCount = 0;

        /// <summary>
        /// Shared comparer used both to build the RangeTree of invisible field bounds and to sort
        /// the bounds its queries return.
        /// </summary>
        private static readonly TextBoundsComparer _textBoundsComparer = new TextBoundsComparer();

        /// <summary>
        /// Font names are interned into integer indexes so run formatting compares as integers.
        /// GetFontIndex fills this table and the reverse one together, and names compare
        /// case-insensitively.
        /// </summary>
        private static readonly Dictionary<string, int> _fontNameToIndexLookup =
            new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        private static readonly Dictionary<int, string> _fontIndexToNameLookup =
            new Dictionary<int, string>();

        /// <summary>
        /// Cache from Word color integers to their color type and RGB value, filled by
        /// GetColorInfo.
        /// </summary>
        private static readonly Dictionary<int, ColorInfo> _wordColors =
            new Dictionary<int, ColorInfo>();

        /// <summary>
        /// Records for each font name whether WordHelpers.IsSymbolFont reported it as a symbol
        /// font, so multi-character spans need that check only once per name.
        /// </summary>
        private static readonly Dictionary<string, bool> _fontNameIsSymbolFontLookup =
            new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Set from the profile's ParagraphFormatVariations settings, and reported by IsActivated
        /// and Validate.
        /// </summary>
        private bool _findVarParas;

        /// <summary>
        /// Defaults handed to every match this instance creates. The size option is also the
        /// tolerance that GetParagraphNormalizableStatus applies during Search.
        /// </summary>
        private PfcDefaultVarParasAction _defaultVarParaAction;
        private PfcFontSizeNormalization _defaultFontSizeNormalization;

        /// <summary>
        /// Text shown for symbol runs in match runs, one character for each character of the symbol
        /// text.
        /// </summary>
        private const string SymbolCharacter = "⊡";
        private const char SymbolCharacterChar = '⊡';
        /// <summary>
        /// Text shown for a non-hyperlink run whose stored text is "/" and whose range holds inline
        /// shapes.
        /// </summary>
        private const string ImageCharacter = "☺";
        private const char ImageCharacterChar = '☺';
        /// <summary>
        /// Unit passed to Range.Move in ReadRunsFromFormattingRuns, so that each step lands on the
        /// next formatting boundary.
        /// </summary>
        private const int wdCharacterFormatting = 13;

        /// <summary>
        /// Starts with the helper defaults so the processor has usable settings before
        /// ConfigureFromProfile runs. A profile may overwrite them later.
        /// </summary>
        public PfcVarParaProcessor(Microsoft.Office.Interop.Word.Application appObject, int appVersion)
            : base(appObject, appVersion)
        {
            _defaultVarParaAction = PfcHelpers.GetVarParasCheckDefaultAction();
            _defaultFontSizeNormalization = PfcHelpers.GetVarParasCheckDefaultFontSizeNormalization();
        }

        public bool IsActivated
        {
            get { return _findVarParas; }
        }

        public override bool Validate()
        {
            return IsActivated;
        }

        /// <summary>
        /// Throws on a null profile. When the settings carry no PfcCheckParamsVarParas parameters,
        /// the action and size option fall back to the helper defaults again, so values from an
        /// earlier profile never linger.
        /// </summary>
        public override void ConfigureFromProfile(PfcProfile profile)
        {
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }

            PfcCheckSettings settings = profile.GetCheckSettings(PfcCheckType.ParagraphFormatVariations);
            _findVarParas = settings.IsActive;

            PfcCheckParamsVarParas varParaParams = settings.Parameters as PfcCheckParamsVarParas;
            if (varParaParams != null)
            {
                _defaultVarParaAction = varParaParams.DefaultAction;
                _defaultFontSizeNormalization = varParaParams.FontSizeNormalization;
            }
            else
            {
                _defaultVarParaAction = PfcHelpers.GetVarParasCheckDefaultAction();
                _defaultFontSizeNormalization = PfcHelpers.GetVarParasCheckDefaultFontSizeNormalization();
            }
        }

        /// <summary>
        /// Always throws, because this check needs the Document and story index that only Search
        /// receives.
        /// </summary>
        public override bool Process(Range range, WordDocumentSelection selection)
        {
            throw new InvalidOperationException("PfcVarParaFinder should be used by calling Search method.");
        }

        #region Processing

        /// <summary>
        /// Walks every paragraph of the story range and returns one match for each paragraph with a
        /// reportable formatting variation. Several kinds of paragraph are skipped: those that only
        /// partly overlap the story at its start or end, those outside the selection when one is
        /// given, those inside the bounds from GetTocToaBounds, and empty ones. Cancellation is
        /// checked before each paragraph, and the matches gathered so far are still returned.
        /// </summary>
        public List<IPfcMatch> Search(Range storyRange, WordDocumentSelection selection, Document document, int storyIndex)
        {
            if (storyRange == null)
            {
                throw new ArgumentNullException("storyRange");
            }

            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            List<IPfcMatch> matches = new List<IPfcMatch>();

            // Progress is measured in character positions. The step total is the story's end
            // position, and each paragraph advances progress to that paragraph's end.
            if (IsProgressObjectEnabled())
            {
                _progressObject.SetCurrentStepTotal(storyRange.End);
                _progressObject.SetOptimumStepNotificationSize();
            }

            // Probed here only once per process, because the result is kept in static fields
            // shared with NormalizeParagraph.
            if (!_runSupportChecked)
            {
                _runsSupported = WordHelpers.CheckFormattingRunSupport(this.AppObject, storyRange);
                _runSupportChecked = true;
            }

            // Applied once before any paragraph text is read, so every run in the story is read
            // with the same retrieval settings.
            WordHelpers.ChangeRangeTextRetrievalOptions(storyRange, true, false);

            // Built once per story so that each paragraph can be tested against it without
            // querying Word again.
            RangeTree<int, TextBounds> tocToaBounds = GetTocToaBounds(storyRange);
            bool filterBySelection = (selection != null);

            Paragraph para = null;
            Range paraRange = null;
            Paragraphs paras = null;
            // Tracks whether the current Paragraph COM object must be released. It is cleared only
            // when a match takes ownership of the paragraph, and the finally block honours the
            // same flag if an exception interrupts the loop.
            bool paraReleased = true;
            try
            {
                paras = storyRange.Paragraphs;
                int paraTotal = paras.Count;
                int paraIndex = 0;
                // Paragraphs are enumerated rather than indexed. paraTotal serves only to
                // recognise the last paragraph.
                System.Collections.IEnumerator paraEnumerator = paras.GetEnumerator();
                if (paraEnumerator != null)
                {
                    while (paraEnumerator.MoveNext())
                    {
                        paraReleased = true;
                        if (IsCancelled)
                        {
                            break;
                        }

                        ++paraIndex;

                        para = paraEnumerator.Current as Paragraph;
                        if (para == null)
                        {
                            break;
                        }

                        paraRange = para.Range;
                        if (paraRange != null)
                        {
                            bool specialSearchRange = false;
                            // The first paragraph may begin before the story range. If it
                            // straddles the range start, its start is clipped; for example, story
                            // 100..500 and paragraph 80..150 gives 100..150. Otherwise the
                            // paragraph is marked special and skipped. When the story has a single
                            // paragraph only this branch runs, so that paragraph's end is not
                            // clipped.
                            if (paraIndex == 1)
                            {
                                if ((paraRange.End > storyRange.Start) && (paraRange.Start <= storyRange.Start))
                                {
                                    paraRange.Start = storyRange.Start;
                                }
                                else
                                {
                                    specialSearchRange = true;
                                }
                            }
                            else if (paraIndex == paraTotal)
                            {
                                // The last paragraph is clipped at the story end when it straddles
                                // it; for example, paragraph 450..520 with story end 500 becomes
                                // 450..500. A last paragraph that does not straddle the end is
                                // marked special and skipped.
                                if ((paraRange.Start < storyRange.End) && (paraRange.End >= storyRange.End))
                                {
                                    paraRange.End = storyRange.End;
                                }
                                else
                                {
                                    specialSearchRange = true;
                                }
                            }

                            // Drops the last character of the range, so the character that closes
                            // the paragraph never counts as part of a run.
                            paraRange.End = paraRange.End - 1;
                            // The shortened range goes through WordHelpers.RemoveHardBreaks before
                            // any check reads it. Special paragraphs get this too, even though
                            // they are skipped afterwards.
                            WordHelpers.RemoveHardBreaks(paraRange, false, false);

                            if (!specialSearchRange)
                            {
                                bool found;
                                bool continueParent;
                                // With a selection, InSelectionShrinkable decides whether this
                                // paragraph counts. Through continueParent it also decides whether
                                // later paragraphs can still be in the selection. Without a
                                // selection every paragraph counts, and the walk never stops early
                                // here.
                                if (filterBySelection)
                                {
                                    bool isCollapsed;
                                    found = selection.InSelectionShrinkable(paraRange, out continueParent, out isCollapsed);
                                }
                                else
                                {
                                    found = true;
                                    continueParent = true;
                                }

                                if (found)
                                {
                                    // A paragraph inside the bounds from GetTocToaBounds is never
                                    // reported, even when it lies in the selection.
                                    if (IsRangeInBounds(paraRange, tocToaBounds))
                                    {
                                        found = false;
                                    }
                                }

                                // Empty paragraphs are skipped before any run reading.
                                // ProcessParagraphRange returns true only after adding a match
                                // that holds para, so that paragraph object must stay unreleased.
                                if (found && !IsEmptyParagraphRange(paraRange))
                                {
                                    if (ProcessParagraphRange(document, para, paraRange, matches, storyIndex))
                                    {
                                        paraReleased = false;
                                    }
                                }

                                // The selection check said no later paragraph can qualify, so the
                                // walk ends after this one.
                                if (!continueParent)
                                {
                                    break;
                                }
                            }

                            // Special paragraphs still advance progress, so the bar keeps moving
                            // toward the story end.
                            if (IsProgressObjectEnabled())
                            {
                                _progressObject.IncrementUpTo(paraRange.End);
                            }

                            // The Range is released on every iteration. para is released below,
                            // unless a match now owns it.
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(paraRange);
                            paraRange = null;
                        }

                        if (paraReleased)
                        {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(para);
                        }
                        para = null;
                    }
                }
            }
            finally
            {
                // Releases whatever the loop still held when an exception or a break left
                // references behind. The paragraph is spared when a match owns it.
                if (paraRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(paraRange);
                }
                if (paraReleased && para != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(para);
                }
                if (paras != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(paras);
                }
            }

            // IncrementToEnd covers the part of the story after the last paragraph processed or
            // after an early stop. The progress object then moves on to its next step.
            if (IsProgressObjectEnabled())
            {
                _progressObject.IncrementToEnd();
                _progressObject.NextStep();
            }

            return matches;
        }

        #endregion Processing

        #region Match Fix

        #region RangeFromTo struct

        /// <summary>
        /// A span of document positions where End is exclusive, so its length is End minus Start.
        /// It is used for the visible pieces of a run.
        /// </summary>
        private struct RangeFromTo
        {
            public RangeFromTo(int start, int end)
            {
                this.Start = start;
                this.End = end;
            }

            public int Start { get; private set; }

            public int End { get; private set; }
        }

        #endregion RangeFromTo struct

        #region CommonFormattingStats class

        /// <summary>
        /// Per-value tally used to pick the majority formatting. It holds the total visible length
        /// of the runs carrying the value and the index of the first such run.
        /// </summary>
        private class CommonFormattingStats
        {
            public int Length { get; set; }

            public int FirstRunIndex { get; set; }

            public CommonFormattingStats()
            {
            }
        }

        #endregion CommonFormattingStats class

        #region NormalizationBaseRunIndexes struct

        /// <summary>
        /// Run indexes chosen by GetBaseVarParaNormalizationRunIndexes as the source of each
        /// property during normalization. A value of -1 means no run qualified for that property.
        /// </summary>
        private struct NormalizationBaseRunIndexes
        {
            public NormalizationBaseRunIndexes(
                int majorityFontNameRunIndex,
                int majorityFontColorRunIndex,
                int majorityFontSizeRunIndex,
                int majorityFontColorHyperlinkRunIndex)
            {
                this.MajorityFontNameRunIndex = majorityFontNameRunIndex;
                this.MajorityFontColorRunIndex = majorityFontColorRunIndex;
                this.MajorityFontSizeRunIndex = majorityFontSizeRunIndex;
                this.MajorityFontColorHyperlinkRunIndex = majorityFontColorHyperlinkRunIndex;
            }

            public int MajorityFontNameRunIndex { get; private set; }

            public int MajorityFontColorRunIndex { get; private set; }

            public int MajorityFontSizeRunIndex { get; private set; }

            public int MajorityFontColorHyperlinkRunIndex { get; private set; }
        }

        #endregion NormalizationBaseRunIndexes struct

        #region RangeFromToHyperlinkIndex struct

        private struct RangeFromToHyperlinkIndex
        {
            public RangeFromToHyperlinkIndex(int start, int end, int hyperlinkIndex)
            {
                this.Start = start;
                this.End = end;
                this.HyperlinkIndex = hyperlinkIndex;
            }

            public int Start { get; private set; }

            public int End { get; private set; }

            public int HyperlinkIndex { get; private set; }
        }

        #endregion RangeFromToHyperlinkIndex struct

        #region TextRunFormatting class

        /// <summary>
        /// Formatting of one run as three comparable values. The font is kept as an index from
        /// GetFontIndex, so name comparisons are integer comparisons and ignore case.
        /// </summary>
        private class TextRunFormatting : JaldeNia.ICloneable<TextRunFormatting>, System.ICloneable, System.IEquatable<TextRunFormatting>
        {
            public float FontSize { get; set; }
            public int FontColor { get; set; }
            public int FontIndex { get; set; }

            /// <summary>
            /// Returns a flag set naming every property that differs. For example, 12pt Arial
            /// against 14pt Arial gives Size only, and None means the two are identical.
            /// </summary>
            public PfcVarParaFormattingDiffs Compare(TextRunFormatting other)
            {
                if (other == null)
                {
                    throw new ArgumentNullException("other");
                }

                PfcVarParaFormattingDiffs diffs = PfcVarParaFormattingDiffs.None;
                if (this.FontSize != other.FontSize)
                {
                    diffs |= PfcVarParaFormattingDiffs.Size;
                }

                if (this.FontColor != other.FontColor)
                {
                    diffs |= PfcVarParaFormattingDiffs.Color;
                }

                if (this.FontIndex != other.FontIndex)
                {
                    diffs |= PfcVarParaFormattingDiffs.Name;
                }

                return diffs;
            }

            /// <summary>
            /// Same comparison, limited to the properties in formattingToCompare.
            /// AddRunsFromFormattingRuns passes SizeAndColor when a symbol run is involved, so the
            /// symbol's font name is not compared.
            /// </summary>
            public PfcVarParaFormattingDiffs Compare(TextRunFormatting other, PfcVarParaFormattingDiffs formattingToCompare)
            {
                if (other == null)
                {
                    throw new ArgumentNullException("other");
                }

                PfcVarParaFormattingDiffs diffs = PfcVarParaFormattingDiffs.None;
                if ((formattingToCompare & PfcVarParaFormattingDiffs.Size) == PfcVarParaFormattingDiffs.Size &&
                    this.FontSize != other.FontSize)
                {
                    diffs |= PfcVarParaFormattingDiffs.Size;
                }

                if ((formattingToCompare & PfcVarParaFormattingDiffs.Color) == PfcVarParaFormattingDiffs.Color &&
                    this.FontColor != other.FontColor)
                {
                    diffs |= PfcVarParaFormattingDiffs.Color;
                }

                if ((formattingToCompare & PfcVarParaFormattingDiffs.Name) == PfcVarParaFormattingDiffs.Name &&
                    this.FontIndex != other.FontIndex)
                {
                    diffs |= PfcVarParaFormattingDiffs.Name;
                }

                return diffs;
            }

            /// <summary>
            /// Equality over only the selected properties. MergeRunsWithColorVariations uses it
            /// with SizeAndName, so runs that differ only in color compare equal.
            /// </summary>
            public bool Equals(TextRunFormatting other, PfcVarParaFormattingDiffs formattingToCompare)
            {
                if (other == null)
                {
                    return false;
                }

                if (Object.ReferenceEquals(this, other))
                {
                    return true;
                }

                if ((formattingToCompare & PfcVarParaFormattingDiffs.Name) == PfcVarParaFormattingDiffs.Name &&
                    this.FontIndex != other.FontIndex)
                {
                    return false;
                }

                if ((formattingToCompare & PfcVarParaFormattingDiffs.Size) == PfcVarParaFormattingDiffs.Size &&
                    this.FontSize != other.FontSize)
                {
                    return false;
                }

                if ((formattingToCompare & PfcVarParaFormattingDiffs.Color) == PfcVarParaFormattingDiffs.Color &&
                    this.FontColor != other.FontColor)
                {
                    return false;
                }

                return true;
            }

            #region Interface ICloneable<TextRunFormatting> members

            /// <summary>
            /// A member-wise copy is a complete copy here, because every field is a value type. The
            /// character reader clones its template for each character, so each run owns its
            /// formatting.
            /// </summary>
            public TextRunFormatting Clone()
            {
                return (TextRunFormatting)this.MemberwiseClone();
            }

            #endregion

            #region Interface ICloneable members

            object System.ICloneable.Clone()
            {
                return this.Clone();
            }

            #endregion

            #region Interface IEquatable<TextRunFormatting> members

            /// <summary>
            /// Full equality over size, color and font index, the same three values GetHashCode
            /// combines.
            /// </summary>
            public bool Equals(TextRunFormatting other)
            {
                if (other == null)
                {
                    return false;
                }

                if (object.ReferenceEquals(this, other))
                {
                    return true;
                }

                if (this.FontSize != other.FontSize)
                {
                    return false;
                }

                if (this.FontColor != other.FontColor)
                {
                    return false;
                }

                return (this.FontIndex == other.FontIndex);
            }
            #endregion

            public override bool Equals(object obj)
            {
                TextRunFormatting other = obj as TextRunFormatting;
                if (other == null)
                {
                    return false;
                }

                return this.Equals(other);
            }

            /// <summary>
            /// Null-aware: two nulls are equal and one null is not. Otherwise the operator
            /// delegates to Equals.
            /// </summary>
            public static bool operator ==(TextRunFormatting item1, TextRunFormatting item2)
            {
                if ((object)item1 == null || (object)item2 == null)
                {
                    return Object.Equals(item1, item2);
                }

                return item1.Equals(item2);
            }

            public static bool operator !=(TextRunFormatting item1, TextRunFormatting item2)
            {
                if ((object)item1 == null || (object)item2 == null)
                {
                    return !Object.Equals(item1, item2);
                }

                return !item1.Equals(item2);
            }

            /// <summary>
            /// Combines the same three values Equals compares, using multipliers 17 and 23, so
            /// equal formattings hash alike.
            /// </summary>
            public override int GetHashCode()
            {
                return ((17 * 23 + this.FontSize.GetHashCode()) * 23 + this.FontColor.GetHashCode()) * 23 + this.FontIndex.GetHashCode();
            }
        }
        #endregion TextRunFormatting class

        #region TextRun class

        /// <summary>
        /// One run of uniform formatting in the paragraph. RangeStart and RangeEnd are document
        /// positions. VisibleLength counts the characters attributed to the run, and it can be less
        /// than the span when empty-text characters extended the run's end. HyperlinkIndex is -1
        /// outside hyperlinks; otherwise it is an index into the paragraph's hyperlink bounds list.
        /// </summary>
        private class TextRun
        {
            public TextRun()
            {
                this.Formatting = new TextRunFormatting();
            }

            public TextRunFormatting Formatting { get; set; }
            public int RangeStart { get; set; }
            public int RangeEnd { get; set; }
            public int VisibleLength { get; set; }
            public string Text { get; set; }
            public bool IsSymbol { get; set; }
            public int HyperlinkIndex { get; set; }
        }
        #endregion TextRun class

        #region ColorInfo class

        /// <summary>
        /// Result of translating a Word color integer: the color's type and an RGB value. The RGB
        /// value is black when the type is automatic or undefined.
        /// </summary>
        private class ColorInfo
        {
            public ColorInfo(ColorType type, Color rgb)
            {
                this.Type = type;
                this.RGB = rgb;
            }

            public ColorType Type { get; set; }
            public Color RGB { get; set; }
        }
        #endregion ColorInfo class

        #region VarParaNormalizationRun class

        /// <summary>
        /// A run prepared for editing. It holds its own duplicated Word Range, so its font can be
        /// changed in place, plus the resolved font name and the formatting read earlier.
        /// </summary>
        private class VarParaNormalizationRun
        {
            public string FontName { get; set; }
            public float FontSize { get; set; }
            public int FontColor { get; set; }
            public Range Range { get; set; }
            public int VisibleLength { get; set; }
            public bool IsSymbol { get; set; }
            public string Text { get; set; }
            public int HyperlinkIndex { get; set; }

            public bool HasEqualFormatting(VarParaNormalizationRun other, PfcVarParaFormattingDiffs formattingToCompare)
            {
                if (other == null)
                {
                    return false;
                }

                if (Object.ReferenceEquals(this, other))
                {
                    return true;
                }

                if ((formattingToCompare & PfcVarParaFormattingDiffs.Name) == PfcVarParaFormattingDiffs.Name &&
                    !string.Equals(this.FontName, other.FontName, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }

                if ((formattingToCompare & PfcVarParaFormattingDiffs.Size) == PfcVarParaFormattingDiffs.Size &&
                    this.FontSize != other.FontSize)
                {
                    return false;
                }

                if ((formattingToCompare & PfcVarParaFormattingDiffs.Color) == PfcVarParaFormattingDiffs.Color &&
                    this.FontColor != other.FontColor)
                {
                    return false;
                }

                return true;
            }
        }
        #endregion VarParaNormalizationRun class

        /// <summary>
        /// Rewrites a paragraph so its runs share the majority font name, color and size, limited
        /// to the properties in option. The runs are read again by the same readers and filtered by
        /// the same status check, using the given size option, so the outcome reflects the document
        /// as it is now. Returns Fail for a null range and RangeInvalid for a range Word no longer
        /// reports as valid. Returns NoChange when nothing qualifies or nothing was written, and
        /// Pass when at least one font property changed.
        /// </summary>
        public static PfcMatchUpdateResponse NormalizeParagraph(
            Microsoft.Office.Interop.Word.Application appObject,
            Range paraRange,
            PfcVarParaFormattingDiffs option,
            PfcFontSizeNormalization fontSizeNormalizationOptions)
        {
            if (appObject == null)
            {
                throw new ArgumentNullException("appObject");
            }
            if (paraRange == null)
            {
                return PfcMatchUpdateResponse.Fail;
            }

            if (!appObject.get_IsObjectValid(paraRange))
            {
                return PfcMatchUpdateResponse.RangeInvalid;
            }

            // Same one-time probe as in Search, since this static path can run without any Search
            // before it.
            if (!_runSupportChecked)
            {
                _runsSupported = WordHelpers.CheckFormattingRunSupport(appObject, paraRange);
                _runSupportChecked = true;
            }

            PfcVarParaFormattingDiffs runDifferences;
            bool hasHyperlinks;
            bool hasSymbols;
            List<WordFieldBoundInfo> hyperlinkBounds;
            if (_runsSupported)
            {
                runDifferences = ReadRunsFromFormattingRuns(paraRange, appObject, out hasHyperlinks, out hasSymbols, out hyperlinkBounds);
            }
            else
            {
                runDifferences = ReadRunsByCharacterEnumeration(paraRange, appObject, out hasHyperlinks, out hasSymbols, out hyperlinkBounds);
            }

            // Besides the report value, this call narrows runDifferences to what can actually be
            // normalized. For example, it drops Size when no run lies within tolerance of the base
            // size.
            PfcVarParaFormattingDiffs formattingDiffs = GetParagraphNormalizableStatus(
                ref runDifferences,
                fontSizeNormalizationOptions,
                paraRange,
                hasHyperlinks,
                hasSymbols,
                hyperlinkBounds);

            // A size-only report with nothing normalizable means the sizes differ only beyond the
            // tolerance. Search reports that case, but this method leaves it alone.
            if (formattingDiffs == PfcVarParaFormattingDiffs.None ||
                (formattingDiffs == PfcVarParaFormattingDiffs.Size &&
                runDifferences == PfcVarParaFormattingDiffs.None))
            {
                return PfcMatchUpdateResponse.NoChange;
            }

            // Restricts the requested properties to those that still differ. For example, option
            // Name|Color with runDifferences Color|Size leaves Color.
            option &= runDifferences;

            if (option == PfcVarParaFormattingDiffs.None)
            {
                return PfcMatchUpdateResponse.NoChange;
            }

            bool normalizeName = ((option & PfcVarParaFormattingDiffs.Name) == PfcVarParaFormattingDiffs.Name);
            bool normalizeColor = ((option & PfcVarParaFormattingDiffs.Color) == PfcVarParaFormattingDiffs.Color);
            bool normalizeSize = ((option & PfcVarParaFormattingDiffs.Size) == PfcVarParaFormattingDiffs.Size);

            List<VarParaNormalizationRun> runs = null;

            try
            {
                // Each normalization run owns a duplicated Range, which the finally block releases
                // even on an early return.
                runs = CreateNormalizationRuns(paraRange);

                NormalizationBaseRunIndexes baseRunIndexes = GetBaseVarParaNormalizationRunIndexes(runs);

                // When two or more runs lie in hyperlinks, whether in one link or several, every
                // other hyperlink run takes the first hyperlink run's color. With a single
                // hyperlink run, link color is left untouched.
                VarParaNormalizationRun firstHyperlinkRunIfMany = null;
                if (normalizeColor && hasHyperlinks)
                {
                    firstHyperlinkRunIfMany = GetFirstHyperlinkRunIfMany(runs);
                }

                // There is no base run for any property and no hyperlink color source, so nothing
                // can be copied from anywhere.
                if (baseRunIndexes.MajorityFontColorHyperlinkRunIndex == -1 &&
                    baseRunIndexes.MajorityFontColorRunIndex == -1 &&
                    baseRunIndexes.MajorityFontNameRunIndex == -1 &&
                    baseRunIndexes.MajorityFontSizeRunIndex == -1 &&
                    firstHyperlinkRunIfMany == null)
                {
                    return PfcMatchUpdateResponse.NoChange;
                }

                bool changesMade = false;
                for (int i = 0; i < runs.Count; ++i)
                {
                    VarParaNormalizationRun currentRun = runs[i];

                    Font font = null;
                    try
                    {
                        font = currentRun.Range.Font;

                        // Symbol runs keep their own font name, and the base run itself is skipped
                        // because it already holds the value.
                        if (normalizeName &&
                            baseRunIndexes.MajorityFontNameRunIndex >= 0 &&
                            i != baseRunIndexes.MajorityFontNameRunIndex &&
                            !currentRun.IsSymbol)
                        {
                            UpdateFontName(font, runs[baseRunIndexes.MajorityFontNameRunIndex].FontName, ref changesMade);
                        }

                        // Hyperlink runs and plain runs take their color from separate sources, so
                        // link coloring is never replaced by body text color.
                        if (normalizeColor)
                        {
                            if (currentRun.HyperlinkIndex >= 0)
                            {
                                if (firstHyperlinkRunIfMany != null && !Object.ReferenceEquals(firstHyperlinkRunIfMany, currentRun))
                                {
                                    UpdateFontColor(font, firstHyperlinkRunIfMany.FontColor, ref changesMade);
                                }
                            }
                            else if (baseRunIndexes.MajorityFontColorRunIndex >= 0 &&
                                i != baseRunIndexes.MajorityFontColorRunIndex)
                            {
                                UpdateFontColor(font, runs[baseRunIndexes.MajorityFontColorRunIndex].FontColor, ref changesMade);
                            }
                        }

                        // Only runs within the size tolerance of the base size are resized. For
                        // example, with a two-point tolerance and an 11pt base, a 12.5pt run
                        // becomes 11pt, while an 18pt run is left as it is.
                        if (normalizeSize &&
                            baseRunIndexes.MajorityFontSizeRunIndex >= 0 &&
                            i != baseRunIndexes.MajorityFontSizeRunIndex &&
                            IsValidFontSizeDiff(fontSizeNormalizationOptions, runs[baseRunIndexes.MajorityFontSizeRunIndex].FontSize, currentRun.FontSize))
                        {
                            UpdateFontSize(font, runs[baseRunIndexes.MajorityFontSizeRunIndex].FontSize, ref changesMade);
                        }
                    }
                    finally
                    {
                        // The Font is released on every iteration, so no COM reference outlives
                        // the run it belongs to.
                        if (font != null)
                        {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
                        }
                    }
                }

                // Pass only when some Update call actually wrote a different value.
                return changesMade ? PfcMatchUpdateResponse.Pass : PfcMatchUpdateResponse.NoChange;
            }
            finally
            {
                ReleaseVarParaNormalizationRuns(runs);
            }
        }

        private static List<RangeFromTo> MergeRunsFontSize(List<VarParaNormalizationRun> runs, VarParaNormalizationRun baseRun, PfcFontSizeNormalization fontSizeNormalizationOptions)
        {
            var ranges = new List<RangeFromTo>(runs.Count);

            foreach (var run in runs)
            {
                if (Object.ReferenceEquals(run, baseRun) ||
                    !IsValidFontSizeDiff(fontSizeNormalizationOptions, baseRun.FontSize, run.FontSize))
                {
                    continue;
                }

                int lastIndex = ranges.Count - 1;
                if (ranges.Count > 0 && ranges[lastIndex].End == run.Range.Start)
                {
                    ranges[lastIndex] = new RangeFromTo(ranges[lastIndex].Start, run.Range.End);
                }
                else
                {
                    ranges.Add(new RangeFromTo(run.Range.Start, run.Range.End));
                }
            }

            return ranges;
        }

        private static List<RangeFromTo> MergeRunsFontName(List<VarParaNormalizationRun> runs, VarParaNormalizationRun baseRun)
        {
            var ranges = new List<RangeFromTo>(runs.Count);

            foreach (var run in runs)
            {
                if (Object.ReferenceEquals(run, baseRun) || run.IsSymbol)
                {
                    continue;
                }

                int lastIndex = ranges.Count - 1;
                if (ranges.Count > 0 && ranges[lastIndex].End == run.Range.Start)
                {
                    ranges[lastIndex] = new RangeFromTo(ranges[lastIndex].Start, run.Range.End);
                }
                else
                {
                    ranges.Add(new RangeFromTo(run.Range.Start, run.Range.End));
                }
            }

            return ranges;
        }

        private static List<RangeFromToHyperlinkIndex> MergeRunsFontColor(List<VarParaNormalizationRun> runs, VarParaNormalizationRun baseRun, VarParaNormalizationRun baseHyperlinkRun)
        {
            var ranges = new List<RangeFromToHyperlinkIndex>(runs.Count);

            foreach (var run in runs)
            {
                if (Object.ReferenceEquals(run, baseRun) ||
                    (run.HyperlinkIndex >= 0 && Object.ReferenceEquals(baseHyperlinkRun, run)))
                {
                    continue;
                }

                int lastIndex = ranges.Count - 1;
                if (ranges.Count > 0 &&
                    ranges[lastIndex].End == run.Range.Start &&
                    ranges[lastIndex].HyperlinkIndex == run.HyperlinkIndex)
                {
                    ranges[lastIndex] = new RangeFromToHyperlinkIndex(ranges[lastIndex].Start, run.Range.End, run.HyperlinkIndex);
                }
                else
                {
                    ranges.Add(new RangeFromToHyperlinkIndex(run.Range.Start, run.Range.End, run.HyperlinkIndex));
                }
            }

            return ranges;
        }

        /// <summary>
        /// Writes the color only when it differs, so changesMade reports real edits only.
        /// </summary>
        private static void UpdateFontColor(Font font, int color, ref bool changesMade)
        {
            if (font.Color != (WdColor)color)
            {
                font.Color = (WdColor)color;
                changesMade = true;
            }
        }

        /// <summary>
        /// The comparison ignores case, so a font named "arial" is not rewritten to "Arial".
        /// </summary>
        private static void UpdateFontName(Font font, string fontName, ref bool changesMade)
        {
            if (!string.Equals(font.Name, fontName, StringComparison.OrdinalIgnoreCase))
            {
                font.Name = fontName;
                changesMade = true;
            }
        }

        /// <summary>
        /// SizeBi is moved along only when it equalled the old Size, which keeps a separately set
        /// complex-script size. For example, Size 10 and SizeBi 10 with target 12 become 12 and 12,
        /// while a SizeBi of 14 stays 14.
        /// </summary>
        private static void UpdateFontSize(Font font, float fontSize, ref bool changesMade)
        {
            float currSize = font.Size;
            if (currSize != fontSize)
            {
                font.Size = fontSize;
                if (font.SizeBi == currSize)
                {
                    font.SizeBi = fontSize;
                }
                changesMade = true;
            }
        }

        /// <summary>
        /// The first run seen with a color records its index and visible length, and later runs
        /// with that color add their lengths. The size and name tallies below follow the same
        /// pattern.
        /// </summary>
        private static void UpdateBaseRunFontColorStats(Dictionary<int, CommonFormattingStats> fontColorStats, int runIndex, VarParaNormalizationRun run)
        {
            int fontColor = run.FontColor;
            CommonFormattingStats stats;
            if (!fontColorStats.TryGetValue(fontColor, out stats))
            {
                stats = new CommonFormattingStats()
                {
                    FirstRunIndex = runIndex,
                    Length = run.VisibleLength
                };

                fontColorStats.Add(fontColor, stats);
            }
            else
            {
                stats.Length += run.VisibleLength;
            }
        }

        private static void UpdateBaseRunFontSizeStats(Dictionary<float, CommonFormattingStats> fontSizeStats, int runIndex, VarParaNormalizationRun run)
        {
            float fontSize = run.FontSize;
            CommonFormattingStats stats;
            if (!fontSizeStats.TryGetValue(fontSize, out stats))
            {
                stats = new CommonFormattingStats()
                {
                    FirstRunIndex = runIndex,
                    Length = run.VisibleLength
                };

                fontSizeStats.Add(fontSize, stats);
            }
            else
            {
                stats.Length += run.VisibleLength;
            }
        }

        /// <summary>
        /// Keys compare case-insensitively through the dictionary the caller creates, so "Arial"
        /// and "arial" share one tally.
        /// </summary>
        private static void UpdateBaseRunFontNameStats(Dictionary<string, CommonFormattingStats> fontNameStats, int runIndex, VarParaNormalizationRun run)
        {
            string fontName = run.FontName;
            CommonFormattingStats stats;
            if (!fontNameStats.TryGetValue(fontName, out stats))
            {
                stats = new CommonFormattingStats()
                {
                    FirstRunIndex = runIndex,
                    Length = run.VisibleLength
                };

                fontNameStats.Add(fontName, stats);
            }
            else
            {
                stats.Length += run.VisibleLength;
            }
        }

        /// <summary>
        /// Picks, for each property, the value that covers the most visible characters, and returns
        /// the index of the first run carrying it. Non-whitespace runs are tallied first. Colors
        /// are split into hyperlink and non-hyperlink tables, and symbol runs stay out of the
        /// font-name table. Example: "Hello " in Arial (6), "world" in Times (5) and "again" in
        /// Times (5) give Arial 6 and Times 10, so the name index is 1, the first Times run.
        /// </summary>
        private static NormalizationBaseRunIndexes GetBaseVarParaNormalizationRunIndexes(List<VarParaNormalizationRun> runs)
        {
            var fontColorStats = new Dictionary<int, CommonFormattingStats>();
            var fontColorHyperlinkStats = new Dictionary<int, CommonFormattingStats>();
            var fontSizeStats = new Dictionary<float, CommonFormattingStats>();
            var fontNameStats = new Dictionary<string, CommonFormattingStats>(StringComparer.OrdinalIgnoreCase);

            bool whitespaceOnlyRuns = false;
            for (int i = 0; i < runs.Count; ++i)
            {
                VarParaNormalizationRun run = runs[i];
                if (string.IsNullOrWhiteSpace(run.Text))
                {
                    whitespaceOnlyRuns = true;
                    continue;
                }

                if (run.HyperlinkIndex == -1)
                {
                    UpdateBaseRunFontColorStats(fontColorStats, i, run);
                }
                else
                {
                    UpdateBaseRunFontColorStats(fontColorHyperlinkStats, i, run);
                }

                UpdateBaseRunFontSizeStats(fontSizeStats, i, run);
                if (!run.IsSymbol)
                {
                    UpdateBaseRunFontNameStats(fontNameStats, i, run);
                }
            }

            // Whitespace runs contribute only to a table that is still empty, meaning every run
            // that could have filled it was whitespace. Once the size, name or non-hyperlink color
            // table has an entry, it takes no further whitespace runs.
            if (whitespaceOnlyRuns)
            {
                if (fontColorStats.Count == 0 || fontSizeStats.Count == 0 || fontNameStats.Count == 0)
                {
                    for (int i = 0; i < runs.Count; ++i)
                    {
                        VarParaNormalizationRun run = runs[i];
                        if (!string.IsNullOrWhiteSpace(run.Text))
                        {
                            continue;
                        }

                        if (fontColorStats.Count == 0)
                        {
                            if (run.HyperlinkIndex == -1)
                            {
                                UpdateBaseRunFontColorStats(fontColorStats, i, run);
                            }
                            else
                            {
                                UpdateBaseRunFontColorStats(fontColorHyperlinkStats, i, run);
                            }
                        }

                        if (fontSizeStats.Count == 0)
                        {
                            UpdateBaseRunFontSizeStats(fontSizeStats, i, run);
                        }

                        if (fontNameStats.Count == 0)
                        {
                            UpdateBaseRunFontNameStats(fontNameStats, i, run);
                        }
                    }
                }
            }

            int baseFontNameRunIndex = -1;
            int baseFontColorRunIndex = -1;
            int baseFontSizeRunIndex = -1;
            int baseFontColorHyperlinkRunIndex = -1;

            // A value replaces the current pick only with a strictly larger total. A value with a
            // total of zero is never picked, so a table holding only zero-length runs leaves the
            // index at -1.
            if (fontColorStats.Count > 0)
            {
                int runLength = 0;
                foreach (KeyValuePair<int, CommonFormattingStats> pair in fontColorStats)
                {
                    if (pair.Value.Length > runLength)
                    {
                        runLength = pair.Value.Length;
                        baseFontColorRunIndex = pair.Value.FirstRunIndex;
                    }
                }
            }

            if (fontColorHyperlinkStats.Count > 0)
            {
                int runLength = 0;
                foreach (KeyValuePair<int, CommonFormattingStats> pair in fontColorHyperlinkStats)
                {
                    if (pair.Value.Length > runLength)
                    {
                        runLength = pair.Value.Length;
                        baseFontColorHyperlinkRunIndex = pair.Value.FirstRunIndex;
                    }
                }
            }

            if (fontSizeStats.Count > 0)
            {
                int runLength = 0;
                foreach (KeyValuePair<float, CommonFormattingStats> pair in fontSizeStats)
                {
                    if (pair.Value.Length > runLength)
                    {
                        runLength = pair.Value.Length;
                        baseFontSizeRunIndex = pair.Value.FirstRunIndex;
                    }
                }
            }

            if (fontNameStats.Count > 0)
            {
                int runLength = 0;
                foreach (KeyValuePair<string, CommonFormattingStats> pair in fontNameStats)
                {
                    if (pair.Value.Length > runLength)
                    {
                        runLength = pair.Value.Length;
                        baseFontNameRunIndex = pair.Value.FirstRunIndex;
                    }
                }
            }

            return new NormalizationBaseRunIndexes(
                baseFontNameRunIndex,
                baseFontColorRunIndex,
                baseFontSizeRunIndex,
                baseFontColorHyperlinkRunIndex);
        }

        private static VarParaNormalizationRun GetBaseVarParaNormalizationRun(List<VarParaNormalizationRun> runs)
        {
            int basePropsMaxVisibleLength = 0;
            VarParaNormalizationRun runWithBaseProps = null;

            int symbolRuns = 0;
            int whitespaceRuns = 0;

            foreach (VarParaNormalizationRun run in runs)
            {
                if (run.IsSymbol)
                {
                    ++symbolRuns;
                    continue;
                }

                if (string.IsNullOrWhiteSpace(run.Text))
                {
                    ++whitespaceRuns;
                    continue;
                }

                if (run.HyperlinkIndex == -1 &&
                    run.VisibleLength > basePropsMaxVisibleLength)
                {
                    basePropsMaxVisibleLength = run.VisibleLength;
                    runWithBaseProps = run;
                }
            }


            if (runWithBaseProps == null && whitespaceRuns > 0)
            {
                basePropsMaxVisibleLength = 0;

                foreach (VarParaNormalizationRun run in runs)
                {
                    if (run.IsSymbol || run.HyperlinkIndex != -1)
                    {
                        continue;
                    }

                    if (run.VisibleLength > basePropsMaxVisibleLength)
                    {
                        basePropsMaxVisibleLength = run.VisibleLength;
                        runWithBaseProps = run;
                    }
                }
            }

            if (runWithBaseProps == null)    // all runs linked to hyperlinks
            {
                basePropsMaxVisibleLength = 0;

                foreach (VarParaNormalizationRun run in runs)
                {
                    if (run.IsSymbol || run.HyperlinkIndex < 0)
                    {
                        continue;
                    }

                    if (run.VisibleLength > basePropsMaxVisibleLength)
                    {
                        basePropsMaxVisibleLength = run.VisibleLength;
                        runWithBaseProps = run;
                    }
                }

                if (runWithBaseProps == null && symbolRuns > 1)
                {
                    runWithBaseProps = runs.FirstOrDefault(r => r.IsSymbol);
                }
            }

            return runWithBaseProps;
        }

        /// <summary>
        /// Returns the first hyperlink run as soon as a second hyperlink run appears, whether or
        /// not both belong to the same hyperlink. With zero or one hyperlink run it returns null.
        /// </summary>
        private static VarParaNormalizationRun GetFirstHyperlinkRunIfMany(List<VarParaNormalizationRun> runs)
        {
            int hyperlinkIndex = -1;
            VarParaNormalizationRun firstHyperlinkRun = null;
            foreach (VarParaNormalizationRun run in runs)
            {
                if (run.HyperlinkIndex == -1)
                {
                    continue;
                }

                if (firstHyperlinkRun == null)
                {
                    firstHyperlinkRun = run;
                }

                if (hyperlinkIndex == -1)
                {
                    hyperlinkIndex = run.HyperlinkIndex;
                }
                else
                {
                    return firstHyperlinkRun;
                }
            }

            return null;
        }

        /// <summary>
        /// Releases and clears each run's Range. Any exception raised while releasing is caught and
        /// discarded, so nothing escapes from NormalizeParagraph's finally block.
        /// </summary>
        private static void ReleaseVarParaNormalizationRuns(List<VarParaNormalizationRun> runs)
        {
            if (runs == null)
            {
                return;
            }

            try
            {
                foreach (VarParaNormalizationRun run in runs)
                {
                    if (run.Range != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(run.Range);
                        run.Range = null;
                    }
                }
            }
            catch (Exception)
            { }
        }

        private static bool HasNonSymbolRuns()
        {
            for (int i = 0; i < _currentParaRunCount; ++i)
            {
                if (!_currentParaRuns[i].IsSymbol)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the paragraph's runs, filters them through GetParagraphNormalizableStatus with the
        /// instance's size option, and adds a match when anything remains to report. Returns true
        /// exactly when a match was added, which tells Search that the paragraph object now belongs
        /// to the match.
        /// </summary>
        private bool ProcessParagraphRange(
            Microsoft.Office.Interop.Word.Document document, Paragraph para, Range paraRange,
            List<IPfcMatch> matches, int storyIndex)
        {
            PfcVarParaFormattingDiffs runDifferences;
            bool hasHyperlinks;
            bool hasSymbols;
            List<WordFieldBoundInfo> hyperlinkBounds;
            if (_runsSupported)
            {
                runDifferences = ReadRunsFromFormattingRuns(paraRange, this.AppObject, out hasHyperlinks, out hasSymbols, out hyperlinkBounds);
            }
            else
            {
                runDifferences = ReadRunsByCharacterEnumeration(paraRange, this.AppObject, out hasHyperlinks, out hasSymbols, out hyperlinkBounds);
            }

            PfcVarParaFormattingDiffs formattingDiffs = GetParagraphNormalizableStatus(
                ref runDifferences,
                _defaultFontSizeNormalization,
                paraRange,
                hasHyperlinks,
                hasSymbols,
                hyperlinkBounds);

            if (formattingDiffs == PfcVarParaFormattingDiffs.None)
            {
                return false;
            }

            // The sizes differ but never within tolerance, so runDifferences came back None. The
            // match still reports Size so that the variation is shown.
            if (formattingDiffs == PfcVarParaFormattingDiffs.Size &&
                runDifferences == PfcVarParaFormattingDiffs.None)
            {
                runDifferences = PfcVarParaFormattingDiffs.Size;
            }

            AddMatch(document, para, paraRange, runDifferences, matches, storyIndex);
            return true;
        }

        private void AddMatch(
            Microsoft.Office.Interop.Word.Document document, Paragraph para, Range paraRange,
            PfcVarParaFormattingDiffs diffs,
            List<IPfcMatch> matches,
            int storyIndex)
        {

            // Runs are built here, while the static buffer still holds this paragraph, because the
            // next paragraph's read will overwrite it.
            List<PfcMatchVarParaRun> runs = CreateRuns(document, para, paraRange);

            PfcMatchVarPara varPara = new PfcMatchVarPara(
                para,
                _defaultVarParaAction,
                _defaultFontSizeNormalization, 
                runs,
                diffs,
                storyIndex);

            matches.Add(varPara);
        }

        /// <summary>
        /// A null range is not treated as empty. Otherwise the paragraph counts as empty when the
        /// range has zero length, when its text is empty, or when its text is only character 0x0C,
        /// or 0x0B followed by 0x0C.
        /// </summary>
        private static bool IsEmptyParagraphRange(Range range)
        {
            if (range == null)
            {
                return false;
            }

            if (range.End - range.Start <= 0)
            {
                return true;
            }

            string text = range.Text;
            if (string.IsNullOrEmpty(text))
            {
                return true;
            }

            int lastCharIndex = text.Length - 1;

            if (text[lastCharIndex] == 0x0C)
            {
                if (lastCharIndex == 0)
                {
                    return true;
                }

                if (lastCharIndex == 1)
                {
                    return (text[0] == 0x0B);
                }
            }

            return false;
        }

        /// <summary>
        /// Builds one editable run per buffered run, each with its own duplicate of the paragraph
        /// Range set to the run's bounds. The caller owns those Ranges and must release them. Text
        /// is read from the document over the run's bounds rather than taken from the buffer.
        /// </summary>
        private static List<VarParaNormalizationRun> CreateNormalizationRuns(Range paraRange)
        {
            var runs = new List<VarParaNormalizationRun>(_currentParaRunCount);

            for (int i = 0; i < _currentParaRunCount; ++i)
            {
                TextRun run = _currentParaRuns[i];

                Range runRange = paraRange.Duplicate;
                runRange.SetRange(run.RangeStart, run.RangeEnd);

                VarParaNormalizationRun varRun = new VarParaNormalizationRun()
                {
                    FontColor = run.Formatting.FontColor,
                    FontSize = run.Formatting.FontSize,
                    FontName = GetFontName(run.Formatting.FontIndex),
                    Range = runRange,
                    Text = runRange.Text ?? string.Empty,
                    VisibleLength = run.VisibleLength,
                    IsSymbol = run.IsSymbol,
                    HyperlinkIndex = run.HyperlinkIndex
                };

                runs.Add(varRun);
            }

            return runs;
        }

        /// <summary>
        /// Converts the buffered runs into display runs for a match. The font name is resolved from
        /// its index, the color is translated to a type and RGB value, and the text is adjusted for
        /// symbols and images. Each temporary Range is released before the next run is handled.
        /// </summary>
        private static List<PfcMatchVarParaRun> CreateRuns(Microsoft.Office.Interop.Word.Document document, Paragraph para, Range paraRange)
        {
            List<PfcMatchVarParaRun> runs = new List<PfcMatchVarParaRun>(_currentParaRunCount);
            for (int i = 0; i < _currentParaRunCount; ++i)
            {
                TextRun run = _currentParaRuns[i];
                ColorInfo colorInfo = GetColorInfo(run.Formatting.FontColor, document);

                Range runRange = null;

                try
                {
                    runRange = paraRange.Duplicate;
                    runRange.SetRange(run.RangeStart, run.RangeEnd);

                    PfcMatchVarParaRun varParaRun = new PfcMatchVarParaRun()
                    {
                        Format = new PfcMatchVarParaRunFormat
                                (GetFontName(run.Formatting.FontIndex), run.Formatting.FontSize, colorInfo.Type, colorInfo.RGB),
                        VisibleLength = run.VisibleLength,
                        Text = GetMatchVarParaRunText(run, runRange),
                        HyperlinkIndex = run.HyperlinkIndex,
                        IsSymbol = run.IsSymbol
                    };

                    runs.Add(varParaRun);
                }
                finally
                {
                    if (runRange != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(runRange);
                    }
                }
            }

            return runs;
        }

        /// <summary>
        /// Symbol runs show one symbol marker per character of their stored text, or a single
        /// marker when that text is empty. Apart from the image case, other runs show the document
        /// text of their range, or an empty string when Word returns null.
        /// </summary>
        private static string GetMatchVarParaRunText(TextRun run, Range range)
        {
            if (run.IsSymbol)
            {
                if (string.IsNullOrEmpty(run.Text))
                {
                    return SymbolCharacter;
                }

                return new string(SymbolCharacterChar, run.Text.Length);
            }

            if ((run.HyperlinkIndex == -1) &&
                (run.Text == "/") &&
                WordHelpers.RangeHasInlineShapes(range))
            {
                return ImageCharacter;
            }

            return range.Text ?? string.Empty;
        }

        /// <summary>
        /// Results are cached in _wordColors, keyed by the color integer. Automatic and undefined
        /// colors get black as their RGB value while keeping their type; other colors are
        /// translated through WordColorTranslator with the document.
        /// </summary>
        private static ColorInfo GetColorInfo(int wordColorInt, Microsoft.Office.Interop.Word.Document document)
        {
            ColorInfo colorInfo;
            if (_wordColors.TryGetValue(wordColorInt, out colorInfo))
            {
                return colorInfo;
            }

            WdColor wordColor = (WdColor)wordColorInt;

            ColorType convertedColorType = WordColorTranslator.GetColorType(wordColor);
            if (convertedColorType != ColorType.Automatic && convertedColorType != ColorType.Undefined)
            {
                Color rgbColor = WordColorTranslator.GetRgbColor(wordColor, document);
                colorInfo = new ColorInfo(convertedColorType, rgbColor);
            }
            else
            {
                colorInfo = new ColorInfo(convertedColorType, Color.Black);
            }

            _wordColors.Add(wordColorInt, colorInfo);
            return colorInfo;
        }

        #region Paragraph Normalization

        /// <summary>
        /// Decides what a paragraph reports (the return value) and what can be normalized (diffs,
        /// narrowed in place). A paragraph with at most one run, or with no raw differences,
        /// reports nothing. Size stays normalizable only when some run lies within tolerance of the
        /// base run's size. Color is dropped when hyperlinks and plain text are each uniformly
        /// colored.
        /// </summary>
        private static PfcVarParaFormattingDiffs GetParagraphNormalizableStatus(
            ref PfcVarParaFormattingDiffs diffs, 
            PfcFontSizeNormalization fontSizeNormalizationOptions,
            Range paraRange,
            bool hasHyperlinks, bool hasSymbols,
            List<WordFieldBoundInfo> hyperlinkBounds)
        {
            if (_currentParaRunCount <= 1)
            {
                return PfcVarParaFormattingDiffs.None;
            }

            if (diffs == PfcVarParaFormattingDiffs.None)
            {
                return PfcVarParaFormattingDiffs.None;
            }

            PfcVarParaFormattingDiffs initialDiffs = diffs;

            int nonSymbolRuns = 0;
            int symbolRuns = 0;
            int hyperlinkIndex = -1;
            bool multipleLinksOrLinkAndNonLinkContents = false;
            // Classifies the runs. The scan stops as soon as it finds two plain non-symbol runs,
            // or runs from two different hyperlinks, since either makes the paragraph a real mix.
            for (int i = 0; i < _currentParaRunCount; ++i)
            {
                TextRun run = _currentParaRuns[i];
                if (!run.IsSymbol)
                {
                    if (run.HyperlinkIndex == -1)
                    {
                        ++nonSymbolRuns;
                        if (nonSymbolRuns == 2)
                        {
                            multipleLinksOrLinkAndNonLinkContents = true;
                            break;
                        }
                    }
                    else if (hyperlinkIndex == -1)
                    {
                        hyperlinkIndex = run.HyperlinkIndex;
                    }
                    else if (hyperlinkIndex != run.HyperlinkIndex)
                    {
                        multipleLinksOrLinkAndNonLinkContents = true;
                        break;
                    }
                }
                else
                {
                    ++symbolRuns;
                }
            }

            // Example: "See " followed by one hyperlink run in blue that differs only in color
            // gives nonSymbolRuns 1 and hyperlinkIndex 0, so nothing is reported.
            if (!multipleLinksOrLinkAndNonLinkContents)
            {
                if (nonSymbolRuns == 1 && hyperlinkIndex != -1)
                {
                    if (diffs == PfcVarParaFormattingDiffs.Color)
                    {
                        return PfcVarParaFormattingDiffs.None;
                    }
                }
                else if ((symbolRuns + nonSymbolRuns + (hyperlinkIndex == -1 ? 0 : 1)) > 1 &&
                    diffs == PfcVarParaFormattingDiffs.Name)
                {
                    // Text with symbol runs or a single hyperlink beside it, but no second plain
                    // run, whose only difference is the font name counts as expected. For example,
                    // one text run plus one symbol-font run counts as 2 and reports nothing.
                    return PfcVarParaFormattingDiffs.None;
                }
            }

            // Sizes are compared against the base run from GetBaseRun. If no base run exists, the
            // paragraph reports nothing at all.
            if ((diffs & PfcVarParaFormattingDiffs.Size) == PfcVarParaFormattingDiffs.Size)
            {
                TextRun run = GetBaseRun();
                if (run == null)
                {
                    return PfcVarParaFormattingDiffs.None;
                }

                float baseFontSize = run.Formatting.FontSize;
                bool sizeDiffFound = false;
                for (int i = 0; i < _currentParaRunCount; ++i)
                {
                    TextRun current = _currentParaRuns[i];
                    if (object.ReferenceEquals(run, current))
                    {
                        continue;
                    }

                    if (baseFontSize != current.Formatting.FontSize &&
                        IsValidFontSizeDiff(fontSizeNormalizationOptions, baseFontSize, current.Formatting.FontSize))
                    {
                        sizeDiffFound = true;
                        break;
                    }
                }

                // No run is within tolerance, so Size leaves the normalizable set. If Size was the
                // only difference, the original set is returned: the paragraph is still reported
                // while diffs is None. Example: with a one-point tolerance, a 12pt base and a 16pt
                // run differ by 4, which is more than 1, so Size is reported but nothing will be
                // resized.
                if (!sizeDiffFound)
                {
                    diffs &= ~PfcVarParaFormattingDiffs.Size;
                    if (diffs == PfcVarParaFormattingDiffs.None)
                    {
                        return initialDiffs;
                    }
                }
            }

            if (hasHyperlinks && ((diffs & PfcVarParaFormattingDiffs.Color) == PfcVarParaFormattingDiffs.Color))
            {
                // Applies only when Color is still normalizable and the paragraph contains
                // hyperlinks.
                CheckHyperlinkColorDifferences(paraRange, hyperlinkBounds, ref diffs);

                // A color variation that is explained entirely by hyperlink coloring is removed
                // from the report as well as from the normalizable set.
                if ((initialDiffs & PfcVarParaFormattingDiffs.Color) == PfcVarParaFormattingDiffs.Color &&
                    (diffs & PfcVarParaFormattingDiffs.Color) != PfcVarParaFormattingDiffs.Color)
                {
                    initialDiffs &= ~PfcVarParaFormattingDiffs.Color;
                }

                if ((diffs & PfcVarParaFormattingDiffs.Color) != PfcVarParaFormattingDiffs.Color)
                {
                    if (diffs == PfcVarParaFormattingDiffs.None)
                    {
                        return PfcVarParaFormattingDiffs.None;
                    }

                    // Once color no longer matters, adjacent runs that differ only in color are
                    // merged. If a single run remains, the paragraph is dropped.
                    MergeRunsWithColorVariations();
                    if (_currentParaRunCount == 1)
                    {
                        return PfcVarParaFormattingDiffs.None;
                    }
                }
            }

            return initialDiffs;
        }

        /// <summary>
        /// Chooses the reference run for size comparison by the longest visible length, keeping the
        /// earlier run on ties. The preference order is plain non-whitespace runs, then any plain
        /// run once whitespace runs exist, then hyperlink runs, and finally the first symbol run
        /// when there are at least two. Returns null when none applies, such as a paragraph made of
        /// one symbol run.
        /// </summary>
        private static TextRun GetBaseRun()
        {
            int basePropsMaxVisibleLength = 0;
            int runIndexWithBaseProps = -1;
            int symbolRuns = 0;
            int whitespaceRuns = 0;
            for (int i = 0; i < _currentParaRunCount; ++i)
            {
                TextRun run = _currentParaRuns[i];
                if (run.IsSymbol)
                {
                    ++symbolRuns;
                    continue;
                }

                if (string.IsNullOrWhiteSpace(run.Text))
                {
                    ++whitespaceRuns;
                    continue;
                }

                if (run.HyperlinkIndex == -1 &&
                    run.VisibleLength > basePropsMaxVisibleLength)
                {
                    basePropsMaxVisibleLength = run.VisibleLength;
                    runIndexWithBaseProps = i;
                }
            }

            if (runIndexWithBaseProps == -1 && whitespaceRuns > 0)
            {
                basePropsMaxVisibleLength = 0;
                for (int i = 0; i < _currentParaRunCount; ++i)
                {
                    TextRun run = _currentParaRuns[i];
                    if (run.IsSymbol || run.HyperlinkIndex != -1)
                    {
                        continue;
                    }

                    if (run.VisibleLength > basePropsMaxVisibleLength)
                    {
                        basePropsMaxVisibleLength = run.VisibleLength;
                        runIndexWithBaseProps = i;
                    }
                }
            }

            if (runIndexWithBaseProps == -1)    // all runs linked to hyperlinks
            {
                basePropsMaxVisibleLength = 0;
                for (int i = 0; i < _currentParaRunCount; ++i)
                {
                    TextRun run = _currentParaRuns[i];
                    if (run.IsSymbol || run.HyperlinkIndex < 0)
                    {
                        continue;
                    }

                    if (run.VisibleLength > basePropsMaxVisibleLength)
                    {
                        basePropsMaxVisibleLength = run.VisibleLength;
                        runIndexWithBaseProps = i;
                    }
                }

                if (runIndexWithBaseProps == -1 && symbolRuns > 1)
                {
                    for (int i = 0; i < _currentParaRunCount; ++i)
                    {
                        if (_currentParaRuns[i].IsSymbol)
                        {
                            runIndexWithBaseProps = i;
                            break;
                        }
                    }
                }
            }

            if (runIndexWithBaseProps == -1)
            {
                return null;
            }

            return _currentParaRuns[runIndexWithBaseProps];
        }

        /// <summary>
        /// Tells whether otherFontSize is close enough to baseFontSize to be normalized. Point
        /// modes compare the absolute difference, while percent modes divide it by the base size.
        /// Limits are inclusive, and any other option returns false. Example: the ten-percent mode
        /// with a 12pt base accepts 13pt (1/12 ≈ 0.083) and rejects 14pt (2/12 ≈ 0.167).
        /// </summary>
        public static bool IsValidFontSizeDiff(
            PfcFontSizeNormalization fontSizeNormalizationOptions,
            float baseFontSize, float otherFontSize)
        {
            switch (fontSizeNormalizationOptions)
            {
                case PfcFontSizeNormalization.NormalizeOnePointDiff:
                    return (Math.Abs(baseFontSize - otherFontSize) <= 1.0f);

                case PfcFontSizeNormalization.NormalizeTwoPointDiff:
                    return (Math.Abs(baseFontSize - otherFontSize) <= 2.0f);

                case PfcFontSizeNormalization.NormalizeThreePointDiff:
                    return (Math.Abs(baseFontSize - otherFontSize) <= 3.0f);

                case PfcFontSizeNormalization.NormalizeTenPercentDiff:
                    return (Math.Abs(baseFontSize - otherFontSize) / baseFontSize <= 0.10f);

                case PfcFontSizeNormalization.NormalizeTwentyPercentDiff:
                    return (Math.Abs(baseFontSize - otherFontSize) / baseFontSize <= 0.20f);

                case PfcFontSizeNormalization.NormalizeThirtyPercentDiff:
                    return (Math.Abs(baseFontSize - otherFontSize) / baseFontSize <= 0.30f);

                case PfcFontSizeNormalization.NormalizeFortyPercentDiff:
                    return (Math.Abs(baseFontSize - otherFontSize) / baseFontSize <= 0.40f);

                default:
                    return false;
            }
        }

        /// <summary>
        /// Merges neighbouring buffered runs that touch, share symbol status and hyperlink index,
        /// and match in size and name. Walking backward keeps the indexes of unvisited runs valid
        /// after RemoveAt and lets chains collapse. For touching runs A, B and C, C joins B at i =
        /// 1, then B joins A at i = 0.
        /// </summary>
        private static void MergeRunsWithColorVariations()
        {
            PfcVarParaFormattingDiffs formattingToCompare = PfcVarParaFormattingDiffs.SizeAndName;
            for (int i = _currentParaRunCount - 2; i >= 0; --i)
            {
                TextRun run0 = _currentParaRuns[i];
                TextRun run1 = _currentParaRuns[i + 1];
                if (run0.RangeEnd == run1.RangeStart &&
                    run0.IsSymbol == run1.IsSymbol &&
                    run0.HyperlinkIndex == run1.HyperlinkIndex &&
                    run0.Formatting.Equals(run1.Formatting, formattingToCompare))
                {
                    run0.RangeEnd = run1.RangeEnd;
                    run0.Text += run1.Text;
                    _currentParaRuns.RemoveAt(i + 1);
                    --_currentParaRunCount;
                }
            }
        }

        /// <summary>
        /// Returns the position of the first hyperlink whose field span overlaps the range, or -1.
        /// The overlap test is strict: range 10..12 overlaps link 11..20, but 8..11 does not.
        /// </summary>
        private static int GetHyperlinkIndex(Range range, List<WordFieldBoundInfo> hyperlinkBounds)
        {
            if (hyperlinkBounds == null)
            {
                return -1;
            }

            for (int i = 0; i < hyperlinkBounds.Count; ++i)
            {
                WordFieldBoundInfo bounds = hyperlinkBounds[i];
                if (range.Start < bounds.RealEnd && range.End > bounds.RealStart)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// For each field, collects the parts that are not its result: from the field's start to
        /// its result start, and from its result end to the field's end. Fields that
        /// WordFieldBoundInfo marks as visible code fields are left out. The tree is rebuilt once,
        /// after every bound has been added.
        /// </summary>
        private static RangeTree<int, TextBounds> GetInvisibleRangeBounds(Range range)
        {
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            var results = new RangeTree<int, TextBounds>(_textBoundsComparer);

            Fields fields = null;
            Field field = null;
            try
            {
                fields = range.Fields;

                int fieldTotal = fields.Count;
                if (fieldTotal > 0)
                {
                    // Word's Fields collection is indexed from 1. Each Field is released as soon
                    // as its bounds have been copied.
                    for (int fieldIndex = 1; fieldIndex <= fieldTotal; ++fieldIndex)
                    {
                        field = fields[fieldIndex];

                        WordFieldBoundInfo bounds = new WordFieldBoundInfo(field);
                        if (!bounds.IsVisibleCodeField)
                        {
                            results.Add(new TextBounds(bounds.RealStart, bounds.ResultStart));
                            results.Add(new TextBounds(bounds.ResultEnd, bounds.RealEnd));
                        }

                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(field);
                        field = null;
                    }
                }
            }
            finally
            {
                if (field != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(field);
                }

                if (fields != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(fields);
                }
            }

            results.Rebuild();
            return results;
        }

        /// <summary>
        /// Returns bounds for every hyperlink-type field in the paragraph, in Fields order; a run's
        /// HyperlinkIndex is a position in this list. Returns null when the paragraph has no
        /// hyperlinks, which GetHyperlinkIndex treats as no link anywhere.
        /// </summary>
        private static List<WordFieldBoundInfo> GetHyperlinkBounds(Range paraRange)
        {
            Hyperlinks links = null;

            try
            {
                links = paraRange.Hyperlinks;
                if (links == null)
                {
                    return null;
                }

                int count = links.Count;
                if (count == 0)
                {
                    return null;
                }

                List<WordFieldBoundInfo> hyperlinkBounds = new List<WordFieldBoundInfo>(count);

                Fields fields = null;
                Field field = null;

                try
                {
                    fields = paraRange.Fields;

                    int fieldTotal = fields.Count;

                    for (int fieldIndex = 1; fieldIndex <= fieldTotal; ++fieldIndex)
                    {
                        field = fields[fieldIndex];
                        if (field == null)
                        {
                            continue;
                        }

                        if (field.Type == WdFieldType.wdFieldHyperlink)
                        {
                            hyperlinkBounds.Add(new WordFieldBoundInfo(field));
                        }

                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(field);
                        field = null;
                    }
                }
                finally
                {
                    if (field != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(field);
                    }

                    if (fields != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(fields);
                    }
                }

                return hyperlinkBounds;
            }
            finally
            {
                if (links != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(links);
                }
            }
        }

        /// <summary>
        /// Clears Color from diffs when every hyperlink run shares one color and all text outside
        /// the hyperlink bounds shares one color. It returns without touching diffs as soon as
        /// either group shows a second color.
        /// </summary>
        private static void CheckHyperlinkColorDifferences(Range paraRange, List<WordFieldBoundInfo> hyperlinkBounds, ref PfcVarParaFormattingDiffs diffs)
        {
            if (hyperlinkBounds == null || hyperlinkBounds.Count == 0)
            {
                return;
            }

            int? hyperlinkTextColor = null;
            int? nonHyperlinkTextColor = null;

            for (int i = 0; i < _currentParaRunCount; ++i)
            {
                TextRun run = _currentParaRuns[i];
                if (run.HyperlinkIndex != -1)
                {
                    if (!hyperlinkTextColor.HasValue)
                    {
                        hyperlinkTextColor = run.Formatting.FontColor;
                    }
                    else if (hyperlinkTextColor != run.Formatting.FontColor)
                    {
                        return;
                    }

                }
            }

            // Walks runs and hyperlink bounds together, with rangeStart as a cursor. When the
            // cursor is before the next link, the current run lies outside links and its color is
            // checked. Otherwise the cursor jumps past the link and skips runs ending inside it.
            // Example: runs 0..5 black, 5..10 blue and 10..15 black, with a link at 5..10. Run 0
            // is checked, the link moves the cursor to 10 and skips run 1, and the tail check
            // finds run 2 black, so Color is cleared.
            int runIndex = 0;
            int boundsIndex = 0;
            int rangeStart = _currentParaRuns[0].RangeStart;
            while (runIndex < _currentParaRunCount && boundsIndex < hyperlinkBounds.Count)
            {
                if (rangeStart < hyperlinkBounds[boundsIndex].RealStart)
                {
                    if (!nonHyperlinkTextColor.HasValue)
                    {
                        nonHyperlinkTextColor = _currentParaRuns[runIndex].Formatting.FontColor;
                    }
                    else if (nonHyperlinkTextColor != _currentParaRuns[runIndex].Formatting.FontColor)
                    {
                        return;
                    }

                    rangeStart = _currentParaRuns[runIndex].RangeEnd;
                    // Links that start inside this run are consumed, so the cursor lands after
                    // them.
                    while (boundsIndex < hyperlinkBounds.Count &&
                        hyperlinkBounds[boundsIndex].RealStart < _currentParaRuns[runIndex].RangeEnd)
                    {
                        rangeStart = hyperlinkBounds[boundsIndex].RealEnd;
                        ++boundsIndex;
                    }

                    if (rangeStart < _currentParaRuns[runIndex].RangeEnd)
                    {
                        rangeStart = _currentParaRuns[runIndex].RangeEnd;
                    }

                    ++runIndex;
                }
                else
                {
                    rangeStart = hyperlinkBounds[boundsIndex].RealEnd;
                    ++boundsIndex;
                    while (runIndex < _currentParaRunCount && _currentParaRuns[runIndex].RangeEnd <= rangeStart)
                    {
                        ++runIndex;
                    }
                }
            }

            // Runs after the last hyperlink all lie outside links and must share the same color.
            if (rangeStart < _currentParaRuns[_currentParaRunCount - 1].RangeEnd)
            {
                while (runIndex < _currentParaRunCount)
                {
                    if (!nonHyperlinkTextColor.HasValue)
                    {
                        nonHyperlinkTextColor = _currentParaRuns[runIndex].Formatting.FontColor;
                    }
                    else if (nonHyperlinkTextColor != _currentParaRuns[runIndex].Formatting.FontColor)
                    {
                        return;
                    }

                    ++runIndex;
                }
            }

            diffs = diffs & ~PfcVarParaFormattingDiffs.Color;
        }

        #endregion Paragraph Normalization

        #region Run Extraction

        /// <summary>
        /// Splits a range into the pieces not covered by invisible field parts. Example: range
        /// 0..20 with invisible bounds 5..8 and 12..15 gives 0..5, 8..12 and 15..20. An empty list
        /// means a single bound hides the whole range. With no intersecting bounds, the whole range
        /// is returned.
        /// </summary>
        private static List<RangeFromTo> GetRunsWithoutInvisibleRanges(Range range, RangeTree<int, TextBounds> invisibleRanges)
        {
            int rangeStart = range.Start;
            int rangeEnd = range.End;

            if (invisibleRanges.Count == 0)
            {
                return new List<RangeFromTo>(1) { new RangeFromTo(rangeStart, rangeEnd) };
            }

            List<TextBounds> intersectingRanges = invisibleRanges.QueryExclusive(new RangeBounds<int>(rangeStart, rangeEnd));
            if (intersectingRanges.Count == 0)
            {
                return new List<RangeFromTo>(1) { new RangeFromTo(rangeStart, rangeEnd) };
            }

            if (intersectingRanges.Count == 1 &&
                intersectingRanges[0].RangeBounds.Start <= rangeStart &&
                intersectingRanges[0].RangeBounds.End >= rangeEnd)
            {
                return new List<RangeFromTo>(0);
            }

            if (intersectingRanges.Count > 1)
            {
                // Sorted so that the cursor in the loop below only moves forward.
                intersectingRanges.Sort(_textBoundsComparer);
            }

            int endIndex = rangeStart;
            List<RangeFromTo> unintersectingRanges = new List<RangeFromTo>(intersectingRanges.Count + 1);

            foreach (var textBounds in intersectingRanges)
            {
                if (rangeStart >= textBounds.RangeBounds.End || rangeEnd <= textBounds.RangeBounds.Start)
                {
                    continue;
                }

                if (endIndex < textBounds.RangeBounds.Start)
                {
                    unintersectingRanges.Add(new RangeFromTo(endIndex, textBounds.RangeBounds.Start));
                }

                endIndex = textBounds.RangeBounds.End;
            }

            if (rangeEnd > endIndex)
            {
                unintersectingRanges.Add(new RangeFromTo(endIndex, rangeEnd));
            }

            return unintersectingRanges;
        }

        #region Formatting Run Extraction

        /// <summary>
        /// Fills the run buffer by stepping a collapsed range from one formatting boundary to the
        /// next and turning each span into runs. Returns the properties that differ between
        /// consecutive runs. When the first span already reaches the second-to-last position, it
        /// returns None and leaves the buffer empty. Invisible field parts and hyperlink bounds are
        /// looked up lazily, only once a span needs them.
        /// </summary>
        private static PfcVarParaFormattingDiffs ReadRunsFromFormattingRuns(
            Range paraRange, 
            Microsoft.Office.Interop.Word.Application appObject,
            out bool hasHyperlinks,
            out bool hasSymbols,
            out List<WordFieldBoundInfo> hyperlinkBounds)
        {
            if (paraRange == null)
            {
                throw new ArgumentNullException("paraRange");
            }

            hasHyperlinks = false;
            hasSymbols = false;
            hyperlinkBounds = null;

            PfcVarParaFormattingDiffs runDifferences = PfcVarParaFormattingDiffs.None;
            _currentParaRunCount = 0;
            TextRun prevRun = null;

            Range duplicatedRange = null;
            Range textRange = null;
            Font font = null;
            try
            {
                int rangeStart = paraRange.Start;
                int rangeEnd = paraRange.End;

                bool hyperlinkBoundsProcessed = false;
                bool rangeCollectionCreated = false;
                RangeTree<int, TextBounds> invisibleRanges = null;

                duplicatedRange = paraRange.Duplicate;

                bool processingEscaped = true;
                bool endReached;
                do
                {
                    duplicatedRange.Collapse(WdCollapseDirection.wdCollapseStart);
                    // The walk ends when Move fails to advance, jumps past the paragraph end, or
                    // lands at or before the current start. The last span then runs to the
                    // paragraph end.
                    endReached = (duplicatedRange.Move(wdCharacterFormatting) == 0 || duplicatedRange.Start > rangeEnd || duplicatedRange.Start <= rangeStart);
                    if (endReached)
                    {
                        textRange = duplicatedRange.Duplicate;
                        textRange.SetRange(rangeStart, rangeEnd);
                    }
                    else
                    {
                        textRange = duplicatedRange.Duplicate;
                        textRange.SetRange(rangeStart, duplicatedRange.Start);
                    }

                    // Only the first span is tested. If one formatting run covers the paragraph,
                    // apart from at most its last character, there is no variation to find.
                    if (processingEscaped)
                    {
                        processingEscaped = false;
                        if (textRange.End >= rangeEnd - 1)
                        {
                            return PfcVarParaFormattingDiffs.None;
                        }
                    }

                    if (textRange.Start < textRange.End)
                    {
                        if (!rangeCollectionCreated)
                        {
                            invisibleRanges = GetInvisibleRangeBounds(paraRange);
                            rangeCollectionCreated = true;
                        }

                        // These are the visible pieces of the span. A span lying wholly inside
                        // hidden field parts yields no pieces and adds nothing.
                        var bounds = GetRunsWithoutInvisibleRanges(textRange, invisibleRanges);
                        if (bounds.Count > 0)
                        {
                            bool isSymbolRun;
                            char symbolCode;
                            string symbolFontName;

                            isSymbolRun = IsSymbolRunRange(textRange, appObject, out symbolCode, out symbolFontName);
                            if (isSymbolRun)
                            {
                                hasSymbols = true;
                            }

                            if (!hyperlinkBoundsProcessed)
                            {
                                hyperlinkBounds = GetHyperlinkBounds(paraRange);
                                hyperlinkBoundsProcessed = true;
                            }

                            // The whole span gets the index of the first hyperlink it overlaps,
                            // and so do all of its pieces.
                            int hyperlinkIndex = GetHyperlinkIndex(textRange, hyperlinkBounds);
                            bool hasHyperlink = (hyperlinkIndex >= 0);
                            if (hasHyperlink)
                            {
                                hasHyperlinks = true;
                            }

                            // Spans that have text, or that are symbols or hyperlinks, become
                            // runs. Symbol runs take the font name reported for the symbol rather
                            // than the range's own font name.
                            if ((isSymbolRun || hasHyperlink) || !string.IsNullOrEmpty(textRange.Text))
                            {
                                font = textRange.Font;
                                TextRunFormatting fontFormatting;
                                if (isSymbolRun)
                                {
                                    fontFormatting = GetFontFormatting(font, symbolFontName);
                                }
                                else
                                {
                                    fontFormatting = GetFontFormatting(font);
                                }

                                AddRunsFromFormattingRuns(textRange, bounds, ref prevRun, ref runDifferences, isSymbolRun, hyperlinkIndex, fontFormatting);
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
                                font = null;
                            }
                            else if (prevRun != null && prevRun.HyperlinkIndex == hyperlinkIndex &&
                                !prevRun.IsSymbol && prevRun.RangeEnd == textRange.Start)
                            {
                                // A span with no text that touches the previous plain run, in the
                                // same hyperlink state, only stretches that run's end; its text
                                // and visible length stay unchanged.
                                prevRun.RangeEnd = textRange.End;
                            }

                        }
                    }

                    // The next span starts where this Move stopped.
                    rangeStart = duplicatedRange.Start;

                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(textRange);
                    textRange = null;
                } while (!endReached);
            }
            finally
            {
                if (font != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
                }

                if (textRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(textRange);
                }

                if (duplicatedRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(duplicatedRange);
                }
            }

            return runDifferences;
        }
        #endregion Formatting Run Extraction

        #region Character Run Extraction

        /// <summary>
        /// Fallback reader, used when formatting-run moves are not supported. It reads the
        /// paragraph's font once, and when name, size and color are all uniform it returns None
        /// with an empty buffer. Otherwise it reads only the mixed properties for each character,
        /// merges characters into runs, and then splits those runs around invisible field parts
        /// into the buffer.
        /// </summary>
        private static PfcVarParaFormattingDiffs ReadRunsByCharacterEnumeration(
            Range paraRange, 
            Microsoft.Office.Interop.Word.Application appObject,
            out bool hasHyperlinks, out bool hasSymbols,
            out List<WordFieldBoundInfo> hyperlinkBounds)
        {
            if (paraRange == null)
            {
                throw new ArgumentNullException("paraRange");
            }

            hasHyperlinks = false;
            hasSymbols = false;
            hyperlinkBounds = null;
            
            // Reset before any early return, so later steps never read runs left from a previous
            // paragraph.
            _currentParaRunCount = 0;

            if (paraRange.Start == paraRange.End)
            {
                return PfcVarParaFormattingDiffs.None;
            }

            PfcVarParaFormattingDiffs runDifferences = PfcVarParaFormattingDiffs.None;

            // Template holding the paragraph-wide values of the uniform properties. Each character
            // clones it and overwrites only the mixed ones.
            TextRunFormatting runFormatting = new TextRunFormatting();
            Font font = null;
            try
            {
                font = paraRange.Font;

                string fontName = font.Name;
                if (!string.IsNullOrEmpty(fontName))
                {
                    runFormatting.FontIndex = GetFontIndex(fontName);
                }
                else
                {
                    runDifferences |= PfcVarParaFormattingDiffs.Name;
                }

                float size = font.Size;
                // Word reports WdUndefined for a property that varies across the range. An
                // undefined size or color, or an empty font name, therefore marks that property as
                // mixed.
                if ((int)size != WordConstants.WdUndefined)
                {
                    runFormatting.FontSize = size;
                }
                else
                {
                    runDifferences |= PfcVarParaFormattingDiffs.Size;
                }

                int color = (int)font.Color;
                if (color != WordConstants.WdUndefined)
                {
                    runFormatting.FontColor = color;
                }
                else
                {
                    runDifferences |= PfcVarParaFormattingDiffs.Color;
                }
            }
            finally
            {
                if (font != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
                }
            }

            if (runDifferences == PfcVarParaFormattingDiffs.None)
            {
                return PfcVarParaFormattingDiffs.None;
            }

            PfcVarParaFormattingDiffs formattingDiffs = PfcVarParaFormattingDiffs.None;
            hyperlinkBounds = GetHyperlinkBounds(paraRange);
            RangeTree<int, TextBounds> invisibleRanges = GetInvisibleRangeBounds(paraRange);

            Characters chars = null;
            Range range = null;
            Font charFont = null;
            List<TextRun> runs = new List<TextRun>();
            TextRun prevRun = null;
            try
            {
                chars = paraRange.Characters;
                System.Collections.IEnumerator charEnumerator = chars.GetEnumerator();
                if (charEnumerator != null)
                {
                    while (charEnumerator.MoveNext())
                    {
                        range = charEnumerator.Current as Range;
                        if (range == null)
                        {
                            break;
                        }

                        // discard hidden fields
                        if (invisibleRanges.HasQueryExclusiveResults(new RangeBounds<int>(range.Start, range.End)))
                        {
                            // A character touching an invisible field part is shrunk by
                            // WordHelpers.ShrinkCharacterRange before its text, font and symbol
                            // status are read.
                            WordHelpers.ShrinkCharacterRange(range);
                        }

                        bool isSymbolRun;
                        char symbolCode;
                        string symbolFontName;
                        isSymbolRun = WordHelpers.GetCharSymbolInformation(range, appObject, out symbolCode, out symbolFontName);
                        if (isSymbolRun)
                        {
                            hasSymbols = true;
                        }

                        int hyperlinkIndex = GetHyperlinkIndex(range, hyperlinkBounds);
                        bool hasHyperlink = (hyperlinkIndex >= 0);
                        if (hasHyperlink)
                        {
                            hasHyperlinks = true;
                        }

                        // Same rule as the formatting reader: text, symbol or hyperlink characters
                        // form runs, and other characters only stretch the previous run.
                        if ((isSymbolRun || hasHyperlink) || !string.IsNullOrEmpty(range.Text))
                        {
                            charFont = range.Font;
                            TextRunFormatting charFormatting = runFormatting.Clone();

                            if (prevRun == null)
                            {
                                // The first character starts the first run, with every mixed
                                // property filled from its own font.
                                FillMixedFormatting(charFont, charFormatting, runDifferences, isSymbolRun, symbolFontName);
                                prevRun = AddSingleRunToList(runs, range, charFormatting, isSymbolRun, hyperlinkIndex);
                            }
                            else if (isSymbolRun || prevRun.IsSymbol || prevRun.HyperlinkIndex != hyperlinkIndex || prevRun.RangeEnd != range.Start)
                            {
                                PfcVarParaFormattingDiffs tempDifferences;
                    
                                // A symbol on either side, a change of hyperlink or a gap always
                                // starts a new run. When a symbol is involved, font names are not
                                // compared, so a symbol's font never counts as a name variation.
                                if (isSymbolRun || prevRun.IsSymbol)
                                {
                                    tempDifferences = FillMixedFormattingCheckDifference
                                        (charFont, charFormatting, prevRun.Formatting, 
                                        runDifferences & ~PfcVarParaFormattingDiffs.Name, 
                                        isSymbolRun, symbolFontName);
                                }
                                else
                                {
                                    tempDifferences = FillMixedFormattingCheckDifference
                                        (charFont, charFormatting, prevRun.Formatting, 
                                        runDifferences, false, string.Empty);
                                }

                                if (tempDifferences != PfcVarParaFormattingDiffs.None)
                                {
                                    formattingDiffs |= tempDifferences;
                                }
                                prevRun = AddSingleRunToList(runs, range, charFormatting, isSymbolRun, hyperlinkIndex);
                            }
                            else
                            {
                                // A touching plain character joins the previous run when its mixed
                                // properties match. Otherwise it starts a new run and the
                                // differing properties are recorded. For example, "ab" in 11pt
                                // followed by "c" in 12pt gives two runs and Size.
                                PfcVarParaFormattingDiffs tempDifferences = FillMixedFormattingCheckDifference
                                        (charFont, charFormatting, prevRun.Formatting, 
                                        runDifferences, false, string.Empty);

                                if (tempDifferences != PfcVarParaFormattingDiffs.None)
                                {
                                    prevRun = AddSingleRunToList(runs, range, charFormatting, false, hyperlinkIndex);
                                    formattingDiffs |= tempDifferences;
                                }
                                else
                                {
                                    // Adds the character's length, since the character starts
                                    // exactly where the previous run ends.
                                    prevRun.VisibleLength += range.End - prevRun.RangeEnd;
                                    prevRun.Text += range.Text;
                                    prevRun.RangeEnd = range.End;
                                }
                            }

                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(charFont);
                            charFont = null;
                        }
                        else if (prevRun != null &&
                            prevRun.HyperlinkIndex == hyperlinkIndex &&
                            !prevRun.IsSymbol &&
                            prevRun.RangeEnd == range.Start)
                        {
                            // A character without text extends the run's end only.
                            prevRun.RangeEnd = range.End;
                        }

                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(range);
                        range = null;
                    }
                }

                // The runs were built in a local list. With no invisible bounds touching the
                // paragraph, that list becomes the buffer directly. When one bound covers the
                // whole paragraph, the buffer is emptied but the differences are still returned.
                if (runs.Count > 0)
                {
                    if (invisibleRanges.Count == 0)
                    {
                        _currentParaRuns = runs;
                        _currentParaRunCount = _currentParaRuns.Count;
                        return formattingDiffs;
                    }

                    int rangeStart = paraRange.Start;
                    int rangeEnd = paraRange.End;
                    List<TextBounds> intersectingRanges = invisibleRanges.QueryExclusive(new RangeBounds<int>(rangeStart, rangeEnd));
                    if (intersectingRanges.Count == 0)
                    {
                        _currentParaRuns = runs;
                        _currentParaRunCount = _currentParaRuns.Count;
                        return formattingDiffs;
                    }
                    else if (intersectingRanges.Count == 1 &&
                        intersectingRanges[0].RangeBounds.Start <= rangeStart &&
                        intersectingRanges[0].RangeBounds.End >= rangeEnd)
                    {
                        _currentParaRunCount = 0;
                        return formattingDiffs;
                    }

                    if (intersectingRanges.Count > 1)
                    {
                        intersectingRanges.Sort(_textBoundsComparer);
                    }
                    // Two-pointer walk over the runs and the sorted invisible bounds, with
                    // rangeStartIndex as the cursor; visible pieces are copied into the pooled
                    // buffer. Example: runs 0..10 and 10..20 with an invisible bound at 4..6 give
                    // 0..4, 6..10 and 10..20.
                    int runIndex = 0;
                    int intersectIndex = 0;
                    int rangeStartIndex = runs[0].RangeStart;

                    while (runIndex < runs.Count)
                    {
                        while (intersectIndex < intersectingRanges.Count && intersectingRanges[intersectIndex].RangeBounds.End <= rangeStartIndex)
                        {
                            ++intersectIndex;
                        }

                        while (runIndex < runs.Count && (runs[runIndex].RangeEnd <= rangeStartIndex))
                        {
                            ++runIndex;
                        }

                        if (runIndex == runs.Count)
                        {
                            break;
                        }

                        if (intersectIndex == intersectingRanges.Count)
                        {
                            // No bounds are left, so the rest of the run from the cursor is
                            // visible.
                            int tempRangeStart = Math.Max(rangeStartIndex, runs[runIndex].RangeStart);
                            CopyToNextAvailableTextRun(runs[runIndex], paraRange, tempRangeStart, runs[runIndex].RangeEnd);
                            rangeStartIndex = runs[runIndex].RangeEnd;
                            ++runIndex;
                        }
                        else if (intersectingRanges[intersectIndex].RangeBounds.Start < runs[runIndex].RangeEnd &&
                            intersectingRanges[intersectIndex].RangeBounds.End > runs[runIndex].RangeStart)
                        {
                            // The bound overlaps the run. The part before the bound is copied and
                            // the cursor moves past the bound. The run, the bound or both then
                            // advance, depending on which ends first.
                            int tempRangeStart = Math.Max(rangeStartIndex, runs[runIndex].RangeStart);
                            if (tempRangeStart < intersectingRanges[intersectIndex].RangeBounds.Start)
                            {
                                CopyToNextAvailableTextRun(runs[runIndex], paraRange, tempRangeStart, intersectingRanges[intersectIndex].RangeBounds.Start);
                            }

                            rangeStartIndex = intersectingRanges[intersectIndex].RangeBounds.End;

                            if (intersectingRanges[intersectIndex].RangeBounds.End > runs[runIndex].RangeEnd)
                            {
                                ++runIndex;
                            }
                            else if (intersectingRanges[intersectIndex].RangeBounds.End == runs[runIndex].RangeEnd)
                            {
                                ++runIndex;
                                ++intersectIndex;
                            }
                            else
                            {
                                ++intersectIndex;
                            }
                        }
                        else if (intersectingRanges[intersectIndex].RangeBounds.End <= runs[runIndex].RangeStart)
                        {
                            // This bound lies entirely before the run and cannot affect it.
                            ++intersectIndex;
                        }
                        else
                        {
                            // The bound starts after this run ends, so the run is visible from the
                            // cursor onward.
                            int tempRangeStart = Math.Max(rangeStartIndex, runs[runIndex].RangeStart);
                            CopyToNextAvailableTextRun(runs[runIndex], paraRange, tempRangeStart, runs[runIndex].RangeEnd);
                            rangeStartIndex = runs[runIndex].RangeEnd;
                            ++runIndex;
                        }
                    }
                }
            }
            finally
            {
                if (charFont != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(charFont);
                }

                if (range != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(range);
                }

                if (chars != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(chars);
                }
            }

            return formattingDiffs;
        }

        /// <summary>
        /// Decides whether a span is a symbol. Empty text never is, and a single character is
        /// checked directly. A longer span qualifies only when its single font name is a symbol
        /// font; then the first character decides and supplies the code and font name. The out
        /// values start as '\0' and an empty name.
        /// </summary>
        private static bool IsSymbolRunRange(Range charRange, Microsoft.Office.Interop.Word.Application app, out char charCode, out string fontName)
        {
            if (charRange == null)
            {
                throw new ArgumentNullException("charRange");
            }
            if (app == null)
            {
                throw new ArgumentNullException("app");
            }

            charCode = '\0';
            fontName = string.Empty;
            string text = charRange.Text;
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            if (text.Length == 1)
            {
                return WordHelpers.GetCharSymbolInformation(charRange, app, out charCode, out fontName);
            }

            Font font = null;
            try
            {
                font = charRange.Font;
                string fontNameCurrent = font.Name;
                if (string.IsNullOrEmpty(fontNameCurrent))
                {
                    return false;
                }

                bool isSymbolRange;
                // Looked up per font name, ignoring case, and computed only on the first sight of
                // a name.
                if (!_fontNameIsSymbolFontLookup.TryGetValue(fontNameCurrent, out isSymbolRange))
                {
                    isSymbolRange = WordHelpers.IsSymbolFont(fontNameCurrent);
                    _fontNameIsSymbolFontLookup.Add(fontNameCurrent, isSymbolRange);
                }

                if (isSymbolRange)
                {
                    Characters chars = null;
                    Range range = null;
                    try
                    {
                        chars = charRange.Characters;
                        // Characters is indexed from 1, so this is the first character of the
                        // span.
                        range = chars[1];
                        if (range != null)
                        {
                            return WordHelpers.GetCharSymbolInformation(range, app, out charCode, out fontName);
                        }
                    }
                    finally
                    {
                        if (range != null)
                        {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(range);
                        }

                        if (chars != null)
                        {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(chars);
                        }
                    }
                }

                return false;
            }
            finally
            {
                if (font != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
                }
            }
        }

        /// <summary>
        /// Appends a run covering the character range with the given formatting object, which the
        /// new run now holds.
        /// </summary>
        private static TextRun AddSingleRunToList(List<TextRun> runList, Range range, TextRunFormatting runFormatting, bool isSymbolRun, int hyperlinkIndex)
        {
            TextRun run = new TextRun()
            {
                Formatting = runFormatting,
                RangeStart = range.Start,
                RangeEnd = range.End,
                VisibleLength = range.End - range.Start,
                Text = range.Text,
                IsSymbol = isSymbolRun,
                HyperlinkIndex = hyperlinkIndex
            };

            runList.Add(run);
            return run;
        }

        /// <summary>
        /// Both overloads read text through a temporary duplicate of the base range, release it
        /// before returning, and return an empty string when Word gives null.
        /// </summary>
        private static string GetRangeText(Range baseRange, RangeFromTo rangeBounds)
        {
            Range textRange = null;
            try
            {
                textRange = baseRange.Duplicate;
                textRange.SetRange(rangeBounds.Start, rangeBounds.End);
                return textRange.Text ?? string.Empty;
            }
            finally
            {
                if (textRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(textRange);
                }
            }
        }

        private static string GetRangeText(Range baseRange, int rangeStart, int rangeEnd)
        {
            Range textRange = null;
            try
            {
                textRange = baseRange.Duplicate;
                textRange.SetRange(rangeStart, rangeEnd);
                return textRange.Text ?? string.Empty;
            }
            finally
            {
                if (textRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(textRange);
                }
            }
        }

        /// <summary>
        /// Adds the visible pieces of one formatting span to the buffer and records how its
        /// formatting differs from the previous run. With no previous run, the pieces are simply
        /// added. After a symbol or a hyperlink change, only size and color count when a symbol is
        /// involved, and no piece joins the previous run. Otherwise, matching formatting lets the
        /// first piece extend the previous run when it starts at that run's end. Differences are
        /// measured between neighbours only, so sizes 12, 14, 12 record Size twice.
        /// </summary>
        private static void AddRunsFromFormattingRuns(
            Range charRunRange,
            List<RangeFromTo> runBounds,
            ref TextRun previousRun,
            ref PfcVarParaFormattingDiffs diffs,
            bool isSymbolRun,
            int hyperlinkIndex,
            TextRunFormatting fontFormatting)
        {
            if (previousRun == null)
            {
                foreach (RangeFromTo rangeBounds in runBounds)
                {
                    previousRun = GetNextAvailableTextRun();
                    previousRun.Formatting = fontFormatting;
                    previousRun.RangeStart = rangeBounds.Start;
                    previousRun.RangeEnd = rangeBounds.End;
                    previousRun.VisibleLength = rangeBounds.End - rangeBounds.Start;
                    previousRun.Text = GetRangeText(charRunRange, rangeBounds);
                    previousRun.IsSymbol = isSymbolRun;
                    previousRun.HyperlinkIndex = hyperlinkIndex;
                }
            }

            else if (isSymbolRun || previousRun.IsSymbol || previousRun.HyperlinkIndex != hyperlinkIndex)
            {
                PfcVarParaFormattingDiffs tempDifferences;
                if (isSymbolRun || previousRun.IsSymbol)
                {
                    tempDifferences = fontFormatting.Compare(previousRun.Formatting, PfcVarParaFormattingDiffs.SizeAndColor);
                }
                else
                {
                    tempDifferences = fontFormatting.Compare(previousRun.Formatting);
                }

                if (tempDifferences != PfcVarParaFormattingDiffs.None)
                {
                    diffs |= tempDifferences;
                }

                // Every piece refers to the same fontFormatting object, and each becomes a
                // separate run.
                foreach (RangeFromTo rangeBounds in runBounds)
                {
                    previousRun = GetNextAvailableTextRun();
                    previousRun.Formatting = fontFormatting;
                    previousRun.RangeStart = rangeBounds.Start;
                    previousRun.RangeEnd = rangeBounds.End;
                    previousRun.VisibleLength = rangeBounds.End - rangeBounds.Start;
                    previousRun.Text = GetRangeText(charRunRange, rangeBounds);
                    previousRun.IsSymbol = isSymbolRun;
                    previousRun.HyperlinkIndex = hyperlinkIndex;
                }
            }

            else
            {
                PfcVarParaFormattingDiffs tempDifferences = fontFormatting.Compare(previousRun.Formatting);
                int startIndex = 0;
                if (tempDifferences != PfcVarParaFormattingDiffs.None)
                {
                    diffs |= tempDifferences;
                }
                else
                {
                    // Only a piece that touches the previous run merges into it. For example, with
                    // the previous run ending at 40 and pieces 40..45 and 50..60, 40..45 joins the
                    // run and 50..60 becomes a new one.
                    if (runBounds[0].Start == previousRun.RangeEnd)
                    {
                        string runText = GetRangeText(charRunRange, runBounds[0]);

                        previousRun.VisibleLength += runBounds[0].End - previousRun.RangeEnd;
                        previousRun.Text += runText;
                        previousRun.RangeEnd = runBounds[0].End;
                        ++startIndex;
                    }
                }

                for (int i = startIndex; i < runBounds.Count; ++i)
                {
                    RangeFromTo rangeBounds = runBounds[i];
                    previousRun = GetNextAvailableTextRun();
                    previousRun.Formatting = fontFormatting;
                    previousRun.RangeStart = rangeBounds.Start;
                    previousRun.RangeEnd = rangeBounds.End;
                    previousRun.VisibleLength = rangeBounds.End - rangeBounds.Start;
                    previousRun.Text = GetRangeText(charRunRange, rangeBounds);
                    previousRun.IsSymbol = isSymbolRun;
                    previousRun.HyperlinkIndex = hyperlinkIndex;
                }
            }
        }

        /// <summary>
        /// Reuses the buffer entry at the current count, or grows the list when every entry is in
        /// use, then counts the entry as used. The caller overwrites every field.
        /// </summary>
        private static TextRun GetNextAvailableTextRun()
        {
            TextRun run;
            if (_currentParaRuns.Count == _currentParaRunCount)
            {
                run = new TextRun();
                _currentParaRuns.Add(run);
            }
            else
            {
                run = _currentParaRuns[_currentParaRunCount];
            }

            ++_currentParaRunCount;
            return run;
        }

        /// <summary>
        /// Appends a copy of run limited to start..end, reusing a pooled entry when one exists. The
        /// formatting is shared by reference, and the text is read again from the document for the
        /// new bounds.
        /// </summary>
        private static void CopyToNextAvailableTextRun(TextRun run, Range baseRange, int start, int end)
        {
            TextRun newRun;
            if (_currentParaRuns.Count == _currentParaRunCount)
            {
                newRun = new TextRun();
                _currentParaRuns.Add(newRun);
            }
            else
            {
                newRun = _currentParaRuns[_currentParaRunCount];
            }

            newRun.Formatting = run.Formatting;
            newRun.RangeStart = start;
            newRun.RangeEnd = end;
            newRun.VisibleLength = end - start;
            newRun.Text = GetRangeText(baseRange, start, end);
            newRun.IsSymbol = run.IsSymbol;
            newRun.HyperlinkIndex = run.HyperlinkIndex;
            ++_currentParaRunCount;
        }
        #endregion Character Run Extraction

        #region Font Info

        /// <summary>
        /// Assigns indexes from 1 in order of first sight, so 0, the default in a new
        /// TextRunFormatting, never names a font. Example: "Arial" first returns 1, "Times" then
        /// returns 2, and a later "ARIAL" returns 1.
        /// </summary>
        private static int GetFontIndex(string fontName)
        {
            int fontIndex;
            if (_fontNameToIndexLookup.TryGetValue(fontName, out fontIndex))
            {
                return fontIndex;
            }

            fontIndex = _fontNameToIndexLookup.Count + 1;
            _fontNameToIndexLookup.Add(fontName, fontIndex);
            _fontIndexToNameLookup.Add(fontIndex, fontName);
            return fontIndex;
        }

        /// <summary>
        /// Unknown indexes, including 0, give an empty name.
        /// </summary>
        private static string GetFontName(int fontIndex)
        {
            string fontName;
            if (_fontIndexToNameLookup.TryGetValue(fontIndex, out fontName))
            {
                return fontName;
            }

            return string.Empty;
        }

        /// <summary>
        /// Reads all three properties from the font. The overload below substitutes a given name
        /// and is used for symbol runs.
        /// </summary>
        private static TextRunFormatting GetFontFormatting(Font font)
        {
            return new TextRunFormatting()
            {
                FontIndex = GetFontIndex(font.Name),
                FontSize = font.Size,
                FontColor = (int)font.Color,
            };
        }

        private static TextRunFormatting GetFontFormatting(Font font, string fontName)
        {
            return new TextRunFormatting()
            {
                FontIndex = GetFontIndex(fontName),
                FontSize = font.Size,
                FontColor = (int)font.Color,
            };
        }

        /// <summary>
        /// Fills the template copy for the first character of a paragraph. Symbol runs always take
        /// the symbol font's index, and other properties are read only when marked mixed.
        /// </summary>
        private static void FillMixedFormatting(Font font, TextRunFormatting targetFormatting, PfcVarParaFormattingDiffs formattingDiffs, bool isSymbolRun, string symbolFontName)
        {
            if (isSymbolRun)
            {
                targetFormatting.FontIndex = GetFontIndex(symbolFontName);
            }
            else if ((formattingDiffs & PfcVarParaFormattingDiffs.Name) == PfcVarParaFormattingDiffs.Name)
            {
                targetFormatting.FontIndex = GetFontIndex(font.Name);
            }

            if ((formattingDiffs & PfcVarParaFormattingDiffs.Size) == PfcVarParaFormattingDiffs.Size)
            {
                targetFormatting.FontSize = font.Size;
            }

            if ((formattingDiffs & PfcVarParaFormattingDiffs.Color) == PfcVarParaFormattingDiffs.Color)
            {
                targetFormatting.FontColor = (int)font.Color;
            }
        }

        /// <summary>
        /// Fills only the mixed properties from the character's font and returns those that differ
        /// from the previous run. For example, with Size and Color mixed, a previous run of 11pt
        /// black and a character of 11pt red give Color.
        /// </summary>
        private static PfcVarParaFormattingDiffs FillMixedFormattingCheckDifference(Font font, TextRunFormatting targetFormatting, TextRunFormatting previousFormatting,
            PfcVarParaFormattingDiffs formattingDiffs, bool isSymbolRun, string symbolFontName)
        {
            PfcVarParaFormattingDiffs diffs = PfcVarParaFormattingDiffs.None;

            if ((formattingDiffs & PfcVarParaFormattingDiffs.Name) == PfcVarParaFormattingDiffs.Name)
            {
                if (isSymbolRun)
                {
                    targetFormatting.FontIndex = GetFontIndex(symbolFontName);
                    if (targetFormatting.FontIndex != previousFormatting.FontIndex)
                    {
                        diffs |= PfcVarParaFormattingDiffs.Name;
                    }
                }
                else
                {
                    targetFormatting.FontIndex = GetFontIndex(font.Name);
                    if (targetFormatting.FontIndex != previousFormatting.FontIndex)
                    {
                        diffs |= PfcVarParaFormattingDiffs.Name;
                    }
                }
            }

            if ((formattingDiffs & PfcVarParaFormattingDiffs.Size) == PfcVarParaFormattingDiffs.Size)
            {
                targetFormatting.FontSize = font.Size;
                if (targetFormatting.FontSize != previousFormatting.FontSize)
                {
                    diffs |= PfcVarParaFormattingDiffs.Size;
                }
            }

            if ((formattingDiffs & PfcVarParaFormattingDiffs.Color) == PfcVarParaFormattingDiffs.Color)
            {
                targetFormatting.FontColor = (int)font.Color;
                if (targetFormatting.FontColor != previousFormatting.FontColor)
                {
                    diffs |= PfcVarParaFormattingDiffs.Color;
                }
            }

            return diffs;
        }

        #endregion Font Info

        #endregion Run Extraction
        #endregion Match Fix
    }
}
