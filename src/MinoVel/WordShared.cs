#pragma warning disable 1591

namespace MinoVel {
using System;
using Word = Microsoft.Office.Interop.Word;

#region Revisions

    ///<summary>Specifies the kind of item counted for revision statistics.</summary>
    internal enum WordRevisionStatsItemType
    {
        ///<summary>
        ///Do not count any type.
        ///</summary>
        None,

        ///<summary>
        ///The revision type is deletion and the deleted text is whitespaces only.
        ///</summary>
        WhitespaceOnlyRevision,
        
        ///<summary>
        ///The revision type is deletion and the deleted text is punctuation only.
        ///</summary>
        PunctuationOnlyRevision,

        ///<summary>
        ///The revision type is deletion and the deleted text is punctuation and whitespaces only.
        ///</summary>
        PunctuationAndSpacingOnlyRevision,

        ///<summary>
        ///Count whitespace items.
        ///</summary>
        Whitespaces,

        ///<summary>
        ///Count paragraph items.
        ///</summary>
        Paragraph,

        ///<summary>
        ///Count sentence items.
        ///</summary>
        Sentence,

        ///<summary>
        ///Count word items.
        ///</summary>
        Word,

        ///<summary>
        ///Count wordrange items
        ///</summary>
        WordRange,

        ///<summary>
        ///Count character items.
        ///</summary>
        Characters,

        ///<summary>
        ///Count punctuation and whitespace items.
        ///</summary>
        PunctuationWhitespaces
    }

    ///<summary>Specifies any object in a revision range.</summary>
    internal enum WordRevisionInternalObjectType
    {
        ///<summary>None</summary>
        None,

        ///<summary>FloatingShape</summary>
        FloatingShapeAny,

        ///<summary>InlineShape, General</summary>
        InlineShapeAny,
        
        ///<summary>Graphics (Picture)</summary>
        Image,
        
        ///<summary>Embedding</summary>
        Embedding,
        
        ///<summary>InlineShape, Chart</summary>
        EditableChart,
        
        ///<summary>FloatingShape, SmartArt</summary>
        SmartArt,
        
        ///<summary>FloatingShape, WordArt (textbox)</summary>
        WordArt,
    }

    #endregion //Revisions

    #region Symbol Matching

    ///<summary>Specifies the action to be executed on symbol match.</summary>
    internal enum WordSymbolizerMatchProcessorAction
    {
        ///<summary>
        ///Correct the typo.
        ///</summary>
        Correct,
        
        ///<summary>
        ///Highlight the typo.
        ///</summary>
        Highlight,
    }

    ///<summary>Specifies the state of a symbol match processing result.</summary>
    internal enum WordSymbolizerMatchProcessingResult
    {
        ///<summary>
        ///Either the operation did not even start or something went wrong.
        ///</summary>
        Failure,
        
        ///<summary>
        ///The operation resulted in the change in the length of the range.
        ///</summary>
        RangeChanged,

        ///<summary>
        ///The operation resulted in deletion of the range.
        ///</summary>
        RangeDeleted,

        ///<summary>
        ///Operation was performed successfully.
        ///</summary>
        Success,
        
        ///<summary>
        ///No operation was performed because the range is inside another symbolized range.
        ///</summary>
        SkippedNoChange,
        
        ///<summary>
        ///No operation was performed because the range partially or fully overlaps form field range.
        ///</summary>
        SkippedFieldOverlap,
    }

    #endregion //Symbol Matching


///<summary>Specifies the initial alignment of an imported Word tab stop.</summary>
internal enum WordTabAlignment
{
    /// <summary>
    /// Members have no explicit values, so they number from zero in declaration order: Left is 0
    /// and Bar is 4. Inserting or reordering a member shifts every later value and changes the
    /// meaning of any stored or cast number.
    /// </summary>
    Left,

    Center,

    Right,

    /// <summary>
    /// Decimal names a tab stop that aligns on a decimal separator rather than on a text edge.
    /// </summary>
    Decimal,

    /// <summary>
    /// Bar is the last member and takes the value 4. A new member added after it gets 5 and leaves
    /// the existing values unchanged.
    /// </summary>
    Bar
}

///<summary>Specifies the leader style (if any) of an imported Word tab stop.</summary>
internal enum WordTabLeader
{
    /// <summary>
    /// None is 0, so it is the default value of an unassigned field of this type and of a new array
    /// element. A tab stop with no leader and one never set look the same.
    /// </summary>
    None,

    Dots,

    Dashes,

    Underscores,

    /// <summary>
    /// MiddleDots is the last member, with the value 4. As with the alignment, values follow
    /// declaration order, so new members belong after it.
    /// </summary>
    MiddleDots
}

#pragma warning restore 1591
}
