namespace MinoVel
{
    /// <summary>
    /// Where the formatting (or the highlight) given to replaced text comes from.
    /// </summary>
    internal enum MultipleReplaceFormattingOptions
    {
        /// <summary>Each item's own replacement formatting or highlight colour.</summary>
        ItemFormatting = 0,

        /// <summary>No formatting or highlight is applied.</summary>
        NoChange = 1,

        /// <summary>The formatting or highlight chosen for the whole run.</summary>
        Custom = 2
    }
}
