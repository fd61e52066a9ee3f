namespace MinoVel
{
    // The values of these enums are stored as integers by the DTP command editor and shown through
    // the converter functions in DtpToolsHelpers, which name them by number: keep the numbers.

    /// <summary>Paragraph alignment as the DTP selection tools offer it.</summary>
    internal enum WordParagraphAlignment
    {
        Left = 0,
        Centered = 1,
        Right = 2,
        Justified = 3,
        Distributed = 4
    }

    /// <summary>Paragraph outline level; Level1 to Level9 are 1 to 9.</summary>
    internal enum WordParagraphOutlineLevel
    {
        BodyText = 0,
        Level1, Level2, Level3, Level4, Level5, Level6, Level7, Level8, Level9
    }

    /// <summary>Which lines of a paragraph wrap tightly around a text box shape.</summary>
    internal enum WordParagraphTightWrap
    {
        None = 0,
        All = 1,
        FirstLastLines = 2,
        FirstLineOnly = 3,
        LastLineOnly = 4
    }

    /// <summary>Vertical alignment of the characters of a line (Word's baseline alignment).</summary>
    internal enum WordParagraphAsianTextAlignment
    {
        Auto = 0,
        Top = 1,
        Center = 2,
        Baseline = 3,
        Bottom = 4
    }

    /// <summary>Line spacing rule; the members follow Word's WdLineSpacing order.</summary>
    internal enum WordParagraphLineSpacingType
    {
        Single = 0,
        OneHalfLines = 1,
        Double = 2,
        AtLeast = 3,
        Exactly = 4,
        Multiple = 5
    }

    /// <summary>Kind of first-line indent; its size is kept apart, always positive.</summary>
    internal enum WordParagraphSpecialIndentType
    {
        None = 0,
        FirstLine = 1,
        Hanging = 2
    }

    /// <summary>Bold and italic together.</summary>
    internal enum WordFontStyle
    {
        Regular = 0,
        Italic = 1,
        Bold = 2,
        BoldItalic = 3
    }

    /// <summary>Emphasis marks the DTP selection tools can apply.</summary>
    internal enum WordFontEmphasisMark
    {
        None = 0,
        SolidCircleAbove = 1,
        WhiteCircleAbove = 2,
        SolidCircleBelow = 3
    }

    /// <summary>Character spacing direction; the amount is kept apart, in points.</summary>
    internal enum WordFontSpacingType
    {
        Normal = 0,
        Expanded = 1,
        Condensed = 2
    }

    /// <summary>Vertical position direction; the amount is kept apart, in points.</summary>
    internal enum WordFontPositionType
    {
        Normal = 0,
        Raised = 1,
        Lowered = 2
    }

    /// <summary>OpenType ligature sets (Word writes them as bit combinations).</summary>
    internal enum WordFontLigatures
    {
        None = 0,
        StandardOnly = 1,
        StandardAndContextual = 2,
        HistoricalAndDiscretionary = 3,
        All = 4
    }

    /// <summary>OpenType number spacing.</summary>
    internal enum WordFontNumberSpacing
    {
        Default = 0,
        Proportional = 1,
        Tabular = 2
    }

    /// <summary>OpenType number forms.</summary>
    internal enum WordFontNumberForms
    {
        Default = 0,
        Lining = 1,
        OldStyle = 2
    }

    /// <summary>OpenType stylistic set; SetNN is NN, and None is another name for Default.</summary>
    internal enum WordFontStylisticSets
    {
        Default = 0,
        None = Default,
        Set01 = 1, Set02, Set03, Set04, Set05, Set06, Set07, Set08, Set09, Set10,
        Set11, Set12, Set13, Set14, Set15, Set16, Set17, Set18, Set19, Set20
    }
}
