namespace MinoVel
{
    /// <summary>How the table tool lays out the selection: one row holding it all, or a row per paragraph.</summary>
    internal enum DualLangAssistantTableFormat
    {
        TableOneRow = 0,
        TableRowPerPara = 1
    }

    /// <summary>Where the text tool puts the copy: after each paragraph, or after all the selected ones.</summary>
    internal enum DualLangAssistantTextFormat
    {
        TextAfterEachPara = 0,
        TextAfterSelParas = 1
    }

    /// <summary>On which side of the original text the text tool puts the copy for translation.</summary>
    internal enum DualLangAssistantTranslationSide
    {
        Right = 0,
        Left = 1
    }

    /// <summary>What the text tool puts between the original text and its copy.</summary>
    internal enum DualLangAssistantSeparator
    {
        Slash = 0,
        BackSlash = 1,
        SlashPlusLineBreak = 2,
        SlashPlusParagraph = 3,
        Linebreak = 4,
        Paragraph = 5
    }

    /// <summary>The unit of the table tool's table width.</summary>
    internal enum DualLangAssistantMeasurementUnit
    {
        Percent = 0,
        Centimeters = 1,
        Inches = 2,
        Millimeters = 3,
        Picas = 4,
        Points = 5
    }

    /// <summary>Which simple paragraphs the text tool leaves without a copy; Custom uses regex conditions.</summary>
    internal enum DualLangAssistantNoDuplicateParagraphType
    {
        None = 0,
        SpecialUnicodeCategories = 1,
        NoLetters = 2,
        SingleNumber = 3,
        SingleNumberWithoutCurrency = 4,
        Custom = 5
    }

    /// <summary>The tools that a keyboard shortcut of the assistant's pane runs.</summary>
    internal enum DualLangAssistantShortcutCommandType
    {
        ConvertToTable = 0,
        ConvertToText = 1
    }
}
