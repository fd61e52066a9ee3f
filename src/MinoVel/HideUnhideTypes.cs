using System;

namespace MinoVel
{
    /// <summary>
    /// What the hide/unhide tool does with the text its option finds. None and Undefined are the
    /// same unset value; the processors refuse it.
    /// </summary>
    internal enum HideUnhideAction
    {
        Undefined = 0,
        None = Undefined,
        HideText = 1,
        HideExceptText = 2,
        Unhide = 3
    }

    /// <summary>
    /// How the hide/unhide tool finds the text to hide.
    /// </summary>
    internal enum HidingOption
    {
        Undefined = 0,
        HideByTextRegex = 1,
        HideByColor = 2,
        HideByContent = 3
    }

    /// <summary>
    /// Which colour of the text is compared when hiding by colour.
    /// </summary>
    internal enum HideByColorType
    {
        Undefined = 0,
        None = Undefined,
        HighlightColor = 1,
        FontColor = 2
    }

    /// <summary>
    /// Content types (story kinds and tables) to hide; the processors combine them as flags.
    /// </summary>
    [Flags]
    internal enum HideByContentType
    {
        None = 0,
        Body = 1,
        Footnotes = 2,
        Endnotes = 4,
        Comments = 8,
        HeadersFooters = 16,
        Textboxes = 32,
        Tables = 64
    }

    /// <summary>
    /// Whether text hidden before a HideText run is cleared (unhidden) first: None clears it,
    /// Preserve keeps it hidden.
    /// </summary>
    internal enum HiddenTextClearingOptions
    {
        None = 0,
        Preserve = 1
    }

    /// <summary>
    /// The font formatting that stands for "hidden". None and Undefined are the same unset value.
    /// </summary>
    internal enum HiddenTextFormatting
    {
        Undefined = 0,
        None = Undefined,
        HiddenFormatting = 1,
        DoubleStrikethroughFormatting = 2,
        MarchingRedAntsFormatting = 3
    }

    /// <summary>
    /// The user's answer to the warning about hidden formatting already in the document.
    /// </summary>
    internal enum HiddenFormattingWarningResponse
    {
        Ignore = 0,
        Preserve = 1,
        Review = 2
    }

    /// <summary>
    /// Which tables a hide-by-content run on tables takes; the HavingAtLeast and HavingExactly names
    /// (the options dialogue's) are the same values as the processor's.
    /// </summary>
    internal enum HideUnhideTableScope
    {
        Invalid = -1,
        AllTables = 0,
        TablesWithMinColumnCount = 1,
        HavingAtLeast = TablesWithMinColumnCount,
        TablesWithExactColumnCount = 2,
        HavingExactly = TablesWithExactColumnCount
    }

    /// <summary>
    /// Which rows of the chosen tables a hide-by-content run takes.
    /// </summary>
    internal enum HideUnhideTableRowScope
    {
        AllRows = 0,
        RowRange = 1
    }

    /// <summary>
    /// A condition that includes table columns (by header text, index or index range).
    /// </summary>
    internal interface IHideUnhideTableColumnConditions
    {
    }
}
