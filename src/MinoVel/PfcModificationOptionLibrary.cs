using System;
using System.Collections.Generic;

namespace MinoVel
{
    #region Class PfcModificationOptionLibrary
    /// <summary>
    /// * Singleton class *
    /// </summary>
    /// <remarks>This class provides all "ready made" user selectable actions for items that
    /// have been found during preflight checking. Note that acitons that change text, also
    /// typically ensure that styles are properly retained.
    /// </remarks>
    internal partial class PfcModificationOptionLibrary
    {
        #region Members

        private static PfcModificationOptionLibrary instance = null;

        private PfcMatchModificationOption _standardOptionIgnore;                           // Further disposition: 'RESULT_Message' to be shown only.
        private PfcMatchModificationOption _standardOptionRemove;                           // Further disposition: Remove found text. Revisions NOT affected.
        private PfcMatchModificationOption _standardOptionHighlightInColor;                 // Further disposition: Remove found text and replace with a highlighting color mark (yellow square). Revisions NOT affected.
        private PfcMatchModificationOption _standardOptionReplaceWithRegularSpace;          // Further disposition: Replaces text found in Match range with regular space character.
        private PfcMatchModificationOption _standardOptionReplaceWithNbsp;                  // Further disposition: Replaces text found in Match range with Nbsp characters.
        private PfcMatchModificationOption _standardOptionUnhide;                           // Further disposition: Unhide text. For example, make comments visible to end user.
        private PfcMatchModificationOption _standardOptionClearHighlight;                   // Further disposition: Removes highlighting found in text. Revisions NOT affected.
        private PfcMatchModificationOption _standardOptionConvertToText;                    // Further disposition: Converts 'item' (textbox) to plain text. Existing text flow is preserved.
        private PfcMatchModificationOption _standardOptionFixedToMinHeight;                 // Further disposition: Changes fixed height paragraphs to min height.
        private PfcMatchModificationOption _standardOptionAutoheight;                       // Further disposition: Changes height of paragraph to Auto.
        private PfcMatchModificationOption _standardOptionNormalizeSize;                    // Further disposition: Changes size to body text format size
        private PfcMatchModificationOption _standardOptionNormalizeColor;                   // Further disposition: Changes color to body text format color
        private PfcMatchModificationOption _standardOptionNormalizeFont;                    // Further disposition: Changes font to body text format font
        private PfcMatchModificationOption _standardOptionNormalizeSizeFontAndColor;        // Further disposition: Changes size font and color to body text format
        private PfcMatchModificationOption _standardOptionNormalizeSizeAndFont;             // Further disposition: Changes size and font to body text format
        private PfcMatchModificationOption _standardOptionNormalizeSizeAndColor;            // Further disposition: Changes size and color to body text format
        private PfcMatchModificationOption _standardOptionNormalizeFontAndColor;            // Further disposition: Changes font and color to body text format
        private PfcMatchModificationOption _standardOptionShiftBeforePunct;                 // Further disposition: Shifts the footnote reference mark to before the last punctuation in the text
        private PfcMatchModificationOption _standardOptionShiftAfterPunct;                  // Further disposition: Shifts the footnote reference mark to after the last punctuation in the text


        private Dictionary<Tuple<int, PfcCheckType>, PfcMatchModificationOption> _options;               // Key Tuple<int, PfcCheckType>: int = bits representing unique options, PfcCheckType = specifies which check (and what WordError-type) the option is available for. 

        #endregion

        #region Well Defined items

        // Ignore used as value 0.
        public const int OPTION1 = 1;
        /// <summary>
        /// Each option is a distinct power of two, so several can be held in one int without
        /// overlapping.
        /// </summary>
        public const int OPTION2 = 2;
        public const int OPTION3 = 4;
        public const int OPTION4 = 8;
        public const int OPTION5 = 0x10;
        public const int OPTION6 = 0x20;
        public const int OPTION7 = 0x40;
        public const int OPTION8 = 0x80;
        public const int OPTION9 = 0x100;

        /// <summary>
        /// Zero sets no bit, so Ignore cannot be tested with a bitwise AND or combined with another
        /// option. No entry in _options uses 0, so QueryOption(OPTION_IGNORE, ...) returns null.
        /// </summary>
        public const int OPTION_IGNORE = 0;

        #endregion

        #region Constructors and Instance

        private PfcModificationOptionLibrary()
        {
            CreateStandardOptions();
            _options = new Dictionary<Tuple<int, PfcCheckType>, PfcMatchModificationOption>();
            // This must run after _options is created above, because it adds entries to that
            // dictionary. CreateStandardOptions does not touch the dictionary, so it can run
            // first.
            CreateGlobalRuleOptions_Spaces();
        }
        #endregion

        #region Properties

        public PfcMatchModificationOption StandardOptionIgnore
        {
            get { return this._standardOptionIgnore; }
        }

        public PfcMatchModificationOption StandardOptionRemove
        {
            get { return this._standardOptionRemove; }
        }

        public PfcMatchModificationOption StandardOptionHighlightInColor
        {
            get { return this._standardOptionHighlightInColor; }
        }

        public PfcMatchModificationOption StandardOptionReplaceWithSpace
        {
            get { return this._standardOptionReplaceWithRegularSpace; }
        }

        public PfcMatchModificationOption StandardOptionReplaceWithNbsp
        {
            get { return this._standardOptionReplaceWithNbsp; }
        }

        public PfcMatchModificationOption StandardOptionUnhide
        {
            get { return this._standardOptionUnhide; }
        }

        public PfcMatchModificationOption StandardOptionClearHighlight
        {
            get { return this._standardOptionClearHighlight; }
        }

        public PfcMatchModificationOption StandardOptionConvertToText
        {
            get { return this._standardOptionConvertToText; }
        }

        public PfcMatchModificationOption StandardOptionFixedHeightToMinHeight
        {
            get { return _standardOptionFixedToMinHeight; }
        }

        public PfcMatchModificationOption StandardOptionAutoheight
        {
            get { return _standardOptionAutoheight; }
        }

        public PfcMatchModificationOption StandardOptionNormalizeSize
        {
            get { return _standardOptionNormalizeSize; }
        }

        public PfcMatchModificationOption StandardOptionNormalizeColor
        {
            get { return _standardOptionNormalizeColor; }
        }

        public PfcMatchModificationOption StandardOptionNormalizeFont
        {
            get { return _standardOptionNormalizeFont; }
        }

        public PfcMatchModificationOption StandardOptionNormalizeSizeFontAndColor
        {
            get { return _standardOptionNormalizeSizeFontAndColor; }
        }

        public PfcMatchModificationOption StandardOptionNormalizeSizeAndFont
        {
            get { return _standardOptionNormalizeSizeAndFont; }
        }

        public PfcMatchModificationOption StandardOptionNormalizeSizeAndColor
        {
            get { return _standardOptionNormalizeSizeAndColor; }
        }

        public PfcMatchModificationOption StandardOptionNormalizeFontAndColor
        {
            get { return _standardOptionNormalizeFontAndColor; }
        }

        public PfcMatchModificationOption StandardOptionShiftFootnoteBeforeFinalPunct
        {
            get { return _standardOptionShiftBeforePunct; }
        }

        public PfcMatchModificationOption StandardOptionShiftFootnoteAfterFinalPunct
        {
            get { return _standardOptionShiftAfterPunct; }
        }

        /// <summary>
        /// Looks up only the check-specific options held in _options. The standard options above
        /// are never found here, so callers use their properties instead. Returns null when no
        /// entry exists for the exact pair.
        /// </summary>
        public PfcMatchModificationOption QueryOption(int type, PfcCheckType checkType)
        {
            // Verify init.
            if (_options == null) { return null; }

            // Verify parameters.
            if (type < 0) { throw new ArgumentOutOfRangeException("type"); }
            // Enum.IsDefined rejects integers cast to PfcCheckType that name no member. Undefined
            // is rejected separately because it is a defined member.
            if (!Enum.IsDefined(typeof(PfcCheckType), checkType) || (checkType == PfcCheckType.Undefined)) { throw new ArgumentOutOfRangeException("checkType"); }

            // Tuple compares by value, so this new key finds an entry added with an equal tuple.
            // The int must match exactly: only single-bit values are stored, so
            // QueryOption(OPTION3, ExcessiveSpaces) finds key (4, ExcessiveSpaces), but a combined
            // value such as 3 returns null.
            var key = new Tuple<int, PfcCheckType>(type, checkType);
            PfcMatchModificationOption value;
            if (_options.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }


        /// <summary>
        /// The single instance is created on first access, and every later access returns that same
        /// object. The option objects are therefore built only once per process.
        /// </summary>
        public static PfcModificationOptionLibrary Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PfcModificationOptionLibrary();
                }
                return instance;
            }
        }

        #endregion

        #region Internal

        /// <summary>
        /// Creates ALL StandardOptions and Options that apply to ALL modifications (like Ignore, Remove, Highlight in color, 
        /// Replace with regular space, Replace with Nbsp, Unhide and Clear highlight.
        /// </summary>
        private void CreateStandardOptions()
        {
            // Ignore takes OPTION_IGNORE (0) as its id, the same value used for the check-specific
            // options.
            _standardOptionIgnore = new PfcMatchModificationOption(OPTION_IGNORE, Properties.Resources.PreflightChecker_StandardAction_Ignore);
            // Ids 1001 to 1054 are plain identifiers, not bit flags. All of them are below 2048,
            // so none sets the 2048, 4096 or 8192 bits used by the normalize options.
            _standardOptionRemove = new PfcMatchModificationOption(PfcMatchModificationOption.STANDARD_OPT_ID_REMOVE, Properties.Resources.PreflightChecker_StandardAction_Remove);
            _standardOptionHighlightInColor = new PfcMatchModificationOption(PfcMatchModificationOption.STANDARD_OPT_ID_HIGHLIGHT_COLOR, Properties.Resources.PreflightChecker_StandardAction_HighlightInColor);
            _standardOptionReplaceWithRegularSpace = new PfcMatchModificationOption(PfcMatchModificationOption.STANDARD_OPT_ID_REPLACE_WITH_SPACE, Properties.Resources.PreflightChecker_StandardAction_ReplaceWithRegularSpace);
            _standardOptionReplaceWithNbsp = new PfcMatchModificationOption(1012, Properties.Resources.PreflightChecker_StandardAction_ReplaceWithNbsp);
            _standardOptionUnhide = new PfcMatchModificationOption(1021, Properties.Resources.PreflightChecker_StandardAction_Unhide);
            _standardOptionClearHighlight = new PfcMatchModificationOption(1031, Properties.Resources.PreflightChecker_StandardAction_ClearHighlight);
            _standardOptionConvertToText = new PfcMatchModificationOption(1041, Properties.Resources.PreflightChecker_StandardAction_ConvertToText);
            _standardOptionFixedToMinHeight = new PfcMatchModificationOption(1051, Properties.Resources.PreflightChecker_StandardAction_FixedToMinHeight);
            _standardOptionAutoheight = new PfcMatchModificationOption(1052, Properties.Resources.PreflightChecker_StandardAction_Autoheight);

            // Size, color and font each own one bit: 2048 (0x800), 4096 (0x1000) and 8192
            // (0x2000).
            _standardOptionNormalizeSize = new PfcMatchModificationOption(PfcCheckerMatchAction.NormalizeSize, Properties.Resources.PreflightChecker_StandardAction_NormalizeSize);
            _standardOptionNormalizeColor = new PfcMatchModificationOption(PfcCheckerMatchAction.NormalizeColor, Properties.Resources.PreflightChecker_StandardAction_NormalizeColor);
            _standardOptionNormalizeFont = new PfcMatchModificationOption(PfcCheckerMatchAction.NormalizeFont, Properties.Resources.PreflightChecker_StandardAction_NormalizeFont);

            // The bits do not overlap, so each sum equals their bitwise OR. Size+font+color is
            // 14336, size+font is 10240, size+color is 6144, and font+color is 12288.
            _standardOptionNormalizeSizeFontAndColor = new PfcMatchModificationOption(PfcCheckerMatchAction.NormalizeSizeFontAndColor, Properties.Resources.PreflightChecker_StandardAction_NormalizeSizeFontAndColor);
            _standardOptionNormalizeSizeAndFont = new PfcMatchModificationOption(PfcCheckerMatchAction.NormalizeSizeAndFont, Properties.Resources.PreflightChecker_StandardAction_NormalizeSizeAndFont);
            _standardOptionNormalizeSizeAndColor = new PfcMatchModificationOption(PfcCheckerMatchAction.NormalizeSizeAndColor, Properties.Resources.PreflightChecker_StandardAction_NormalizeSizeAndColor);
            _standardOptionNormalizeFontAndColor = new PfcMatchModificationOption(PfcCheckerMatchAction.NormalizeFontAndColor, Properties.Resources.PreflightChecker_StandardAction_NormalizeFontAndColor);

            _standardOptionShiftBeforePunct = new PfcMatchModificationOption(1053, Properties.Resources.PreflightChecker_StandardAction_FootnoteShiftBefore);
            _standardOptionShiftAfterPunct = new PfcMatchModificationOption(1054, Properties.Resources.PreflightChecker_StandardAction_FootnoteShiftAfter);
        }

        /// <summary>
        /// Create specific options for modifications to text with ExcessiveSpaces rule.
        /// </summary>
        private void CreateGlobalRuleOptions_Spaces()
        {
            // Dictionary.Add throws ArgumentException if the same (bit, check type) pair is added
            // twice. Each option's id equals the int in its key, so the id found by QueryOption
            // matches the one it was looked up with.
            _options.Add(new Tuple<int, PfcCheckType>(OPTION1, PfcCheckType.ExcessiveSpaces), new PfcMatchModificationOption(OPTION1, Properties.Resources.Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Space));
            _options.Add(new Tuple<int, PfcCheckType>(OPTION2, PfcCheckType.ExcessiveSpaces), new PfcMatchModificationOption(OPTION2, Properties.Resources.Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_RegularSpace));
            _options.Add(new Tuple<int, PfcCheckType>(OPTION3, PfcCheckType.ExcessiveSpaces), new PfcMatchModificationOption(OPTION3, Properties.Resources.Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Tab));
            _options.Add(new Tuple<int, PfcCheckType>(OPTION4, PfcCheckType.ExcessiveSpaces), new PfcMatchModificationOption(OPTION4, Properties.Resources.Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Linebreak));
            _options.Add(new Tuple<int, PfcCheckType>(OPTION5, PfcCheckType.ExcessiveSpaces), new PfcMatchModificationOption(OPTION5, Properties.Resources.Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Parabreak));
            _options.Add(new Tuple<int, PfcCheckType>(OPTION6, PfcCheckType.ExcessiveSpaces), new PfcMatchModificationOption(OPTION6, Properties.Resources.Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Blank));
            _options.Add(new Tuple<int, PfcCheckType>(OPTION7, PfcCheckType.ExcessiveSpaces), new PfcMatchModificationOption(OPTION7, Properties.Resources.Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Indent));
            // Only OPTION1 to OPTION8 are registered for ExcessiveSpaces. A lookup for OPTION9
            // with this check type returns null.
            _options.Add(new Tuple<int, PfcCheckType>(OPTION8, PfcCheckType.ExcessiveSpaces), new PfcMatchModificationOption(OPTION8, Properties.Resources.Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Nbsp));
        }
        #endregion
    }
    #endregion
}
