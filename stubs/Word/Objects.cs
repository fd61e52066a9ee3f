// Stand-in for Microsoft Word's object model (Microsoft.Office.Interop.Word): interfaces only, with the
// members the add-in calls; the document behind them is in this folder's other files.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("009BA0DE-BC8D-5E4A-B728-1D9398A5C8C7")]
    public interface Table
    {
        Range Range { get; }
        Rows Rows { get; }
        Columns Columns { get; }
        Tables Tables { get; }
        Borders Borders { get; }
        bool Uniform { get; }
        float PreferredWidth { get; set; }
        WdPreferredWidthType PreferredWidthType { get; set; }
        void Select();
    }

    [ComImport, Guid("6C015C07-0367-5FB4-99F4-7E7020FB77DD")]
    public interface Tables : IEnumerable
    {
        int Count { get; }
        Table this[int Index] { get; }
        Table Add(Range Range, int NumRows, int NumColumns, [Optional] ref object DefaultTableBehavior, [Optional] ref object AutoFitBehavior);
    }

    [ComImport, Guid("0C818A95-C6FE-5D4A-8FE5-6F53828D2EA8")]
    public interface Row
    {
        Cells Cells { get; }
    }

    [ComImport, Guid("03AEA7EF-25CC-55F1-8216-2BC5B785D072")]
    public interface Rows : IEnumerable
    {
        int Count { get; }
        Row this[int Index] { get; }
        WdRowHeightRule HeightRule { get; set; }
        WdRowAlignment Alignment { get; set; }
        float LeftIndent { get; set; }
        void Select();
    }

    [ComImport, Guid("811BBB97-FD08-5FB7-B69B-0707031ED297")]
    public interface Column
    {
        Cells Cells { get; }
        float Width { get; set; }
        float PreferredWidth { get; set; }
        WdPreferredWidthType PreferredWidthType { get; set; }
        void Select();
        void Delete();
    }

    [ComImport, Guid("F7B9E501-DCEF-506B-9B5E-FC9EBB208F1E")]
    public interface Columns : IEnumerable
    {
        int Count { get; }
        Column this[int Index] { get; }
        Column Add([Optional] ref object BeforeColumn);
        void DistributeWidth();
    }

    [ComImport, Guid("B9678019-E027-5700-9ECF-02E06BFE40AB")]
    public interface Cell
    {
        Range Range { get; }
        int RowIndex { get; }
        int ColumnIndex { get; }
        /// <summary>
        /// Height and both paddings are read-only in this stub, while Word's Cell lets each of them
        /// be set as well.
        /// </summary>
        float Height { get; }
        float TopPadding { get; }
        float BottomPadding { get; }
        Borders Borders { get; }
    }

    [ComImport, Guid("31AFDF4A-DA2D-5B74-BA86-577DCC7C70B3")]
    public interface Cells : IEnumerable
    {
        int Count { get; }
        Cell this[int Index] { get; }
    }

    [ComImport, Guid("3C84952C-68C9-5C9F-813F-B68E4C86286E")]
    public interface Field
    {
        WdFieldType Type { get; }
        Range Code { get; }
        Range Result { get; }
        void Unlink();
    }

    [ComImport, Guid("22F19D42-1F09-5B74-ABF4-5F9BEAA97C59")]
    public interface Fields : IEnumerable
    {
        int Count { get; }
        Field this[int Index] { get; }
    }

    [ComImport, Guid("F2538E05-D932-5317-8AE4-72B22587AFC5")]
    public interface Bookmark
    {
        string Name { get; }
        Range Range { get; }
        void Delete();
    }

    /// <summary>
    /// Bookmarks has no indexer here, unlike Word's, whose Item gives a bookmark by name or number;
    /// a bookmark is reached here only by enumeration or as Add's result.
    /// </summary>
    [ComImport, Guid("E96ED663-84DF-5620-8ACC-6208558D9663")]
    public interface Bookmarks : IEnumerable
    {
        int Count { get; }
        bool ShowHidden { get; set; }
        Bookmark Add(string Name, [Optional] ref object Range);
        bool Exists(string Name);
    }

    [ComImport, Guid("3CF6276C-C164-5AC6-AB9C-EB685ED2D380")]
    public interface Revision
    {
        WdRevisionType Type { get; }
        Range Range { get; }
        DateTime Date { get; }
    }

    [ComImport, Guid("B447A3A7-2F1D-5BF7-977A-C10E1617750E")]
    public interface Revisions : IEnumerable
    {
        int Count { get; }
        Revision this[int Index] { get; }
    }

    [ComImport, Guid("CAEE3786-0998-5E87-A28D-BC12813CB4BB")]
    public interface Footnote
    {
        Range Reference { get; }
        int Index { get; }
    }

    [ComImport, Guid("81EBAF1A-AF52-570D-A741-D8A5AFE656F4")]
    public interface Footnotes : IEnumerable
    {
        int Count { get; }
        Footnote this[int Index] { get; }
    }

    [ComImport, Guid("8ED4F88C-B793-5103-A13E-E14928C531C2")]
    public interface Endnote
    {
        Range Reference { get; }
        int Index { get; }
    }

    [ComImport, Guid("927967B6-8AA4-5B10-876C-0AF2D3044AE1")]
    public interface Endnotes : IEnumerable
    {
        int Count { get; }
        Endnote this[int Index] { get; }
    }

    [ComImport, Guid("6B91D037-B47B-5083-81E3-BD6DD34AC6E4")]
    public interface FootnoteOptions
    {
        /// <summary>
        /// NumberStyle is read-only in this stub, while Word's FootnoteOptions also lets it be set.
        /// </summary>
        WdNoteNumberStyle NumberStyle { get; }
    }

    [ComImport, Guid("35972655-36DF-5AD7-AB65-8E8D4A9EFB21")]
    public interface EndnoteOptions
    {
        WdNoteNumberStyle NumberStyle { get; }
    }

    [ComImport, Guid("5BC4C048-458E-5330-ACC7-2A8E2A48DE50")]
    public interface Comment
    {
        Range Scope { get; }
    }

    [ComImport, Guid("BA766B6F-359D-5220-A775-FB83400898F8")]
    public interface Comments : IEnumerable
    {
        int Count { get; }
        Comment this[int Index] { get; }
    }

    [ComImport, Guid("E5D116C2-C7E7-53CD-9AB0-0C4D66C0B352")]
    public interface InlineShape
    {
        float Height { get; }
    }

    /// <summary>
    /// Only Count is declared, while Word's InlineShapes also has an Item indexer and methods that
    /// add inline shapes.
    /// </summary>
    [ComImport, Guid("E08A5895-C1A0-5894-A402-14054E8293CD")]
    public interface InlineShapes : IEnumerable
    {
        int Count { get; }
    }

    [ComImport, Guid("923E2E01-5A5A-5109-AA44-A4EA4B445E80")]
    public interface Shape
    {
        Range Anchor { get; }
        float Height { get; }
        Microsoft.Office.Core.MsoShapeType Type { get; }
        TextFrame TextFrame { get; }
        WrapFormat WrapFormat { get; }
    }

    /// <summary>
    /// Shapes declares no members here, so its shapes can only be enumerated; Word's Shapes also
    /// has Count, an Item indexer and methods that add shapes.
    /// </summary>
    [ComImport, Guid("61289D73-5102-55AB-A7E7-3A3CBEA3C101")]
    public interface Shapes : IEnumerable
    {
    }

    [ComImport, Guid("3A999834-0E96-51CD-9FA5-E9F39DD3D048")]
    public interface ShapeRange : IEnumerable
    {
        int Count { get; }
    }

    [ComImport, Guid("55E6CAEC-A93B-5F12-BA3E-A535BA56A2D2")]
    public interface TextFrame
    {
        Range TextRange { get; }
        bool Overflowing { get; }
        Microsoft.Office.Core.MsoTriState HasText { get; }
        Microsoft.Office.Core.MsoAutoSize AutoSize { get; }
        Microsoft.Office.Core.MsoTextOrientation Orientation { get; }
        float MarginTop { get; }
        float MarginBottom { get; }
    }

    [ComImport, Guid("689C5D95-B2A5-5D6F-9464-F0A2F01D0E50")]
    public interface WrapFormat
    {
        WdWrapType Type { get; }
    }

    [ComImport, Guid("60691720-ED6C-5A88-8031-FD48530DDE55")]
    public interface TablesOfContents : IEnumerable
    {
        int Count { get; }
        TableOfContents this[int Index] { get; }
    }

    [ComImport, Guid("F613DC38-F217-5C3D-8B07-A9FB30CAA8E9")]
    public interface TableOfContents
    {
        Range Range { get; }
    }
}
