// Stand-in for Microsoft Word's object model (Microsoft.Office.Interop.Word): interfaces only, with the
// members the add-in calls; the document behind them is in this folder's other files.
// Optional arguments follow Word's names and order; trailing ones that the add-in never passes are left out.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Word's interop Application carries a CoClass attribute, so C# can create it with new
    /// Application(); this one has none, so that expression does not compile against this stub.
    /// </summary>
    [ComImport, Guid("73D63B76-0A02-5CAA-9690-F921C5504CB6")]
    public interface Application : _Application
    {
    }

    [ComImport, Guid("6079C796-B14A-5D0E-8691-BA049161B4DF")]
    public interface _Application : _ApplicationIsObjectValid
    {
        Document ActiveDocument { get; }
        Window ActiveWindow { get; }
        Documents Documents { get; }
        Windows Windows { get; }
        Selection Selection { get; }
        Options Options { get; }
        Dialogs Dialogs { get; }
        System System { get; }
        Template NormalTemplate { get; }
        object CustomizationContext { get; set; }
        string Version { get; }
        string UserName { get; set; }
        string StatusBar { set; }
        bool DisplayStatusBar { get; set; }
        bool ScreenUpdating { get; set; }
        void ScreenRefresh();
        // Word's indexed property IsObjectValid[Object], read as IsObjectValid[obj] or get_IsObjectValid(obj).
        new IndexedProperty<object, bool> IsObjectValid { get; }
        bool get_IsObjectValid(object Object);
        KeyBinding get_FindKey(int KeyCode, [Optional] ref object KeyCode2);
        int BuildKeyCode(WdKey Arg1, [Optional] ref object Arg2, [Optional] ref object Arg3, [Optional] ref object Arg4);
        float CentimetersToPoints(float Centimeters);
        float InchesToPoints(float Inches);
        float MillimetersToPoints(float Millimeters);
        float PicasToPoints(float Picas);
        float LinesToPoints(float Lines);
        float PointsToLines(float Points);
    }

    // Some of the add-in's calls read IsObjectValid as a method, IsObjectValid(obj); C# finds this one
    // for a call and the indexed form above otherwise.
    public interface _ApplicationIsObjectValid
    {
        bool IsObjectValid(object Object);
    }

    [ComImport, Guid("4D35FEE8-9110-5C1E-B972-4EC51A6D550F")]
    public interface Document : _Document
    {
    }

    [ComImport, Guid("F6F5ABCE-778B-51F4-9B3C-C604A2D274AF")]
    public interface _Document
    {
        string Name { get; }
        string Path { get; }
        int SaveFormat { get; }
        bool Saved { get; set; }
        Range Content { get; }
        Range Range([Optional] ref object Start, [Optional] ref object End);
        StoryRanges StoryRanges { get; }
        Sections Sections { get; }
        Tables Tables { get; }
        TablesOfContents TablesOfContents { get; }
        Bookmarks Bookmarks { get; }
        Revisions Revisions { get; }
        Window ActiveWindow { get; }
        bool TrackRevisions { get; set; }
        bool ShowRevisions { get; set; }
        float DefaultTabStop { get; set; }
        Styles Styles { get; }
        WdProtectionType ProtectionType { get; }
        bool RemovePersonalInformation { get; set; }
        void Save();
        void SaveAs([Optional] ref object FileName, [Optional] ref object FileFormat, [Optional] ref object LockComments,
            [Optional] ref object Password, [Optional] ref object AddToRecentFiles);
        void Close([Optional] ref object SaveChanges);
    }

    [ComImport, Guid("22EDB537-A83A-5DF5-83D1-9834BDDF0227")]
    public interface Documents : IEnumerable
    {
        int Count { get; }
        Document Add();
        Document Open(ref object FileName, [Optional] ref object ConfirmConversions, [Optional] ref object ReadOnly,
            [Optional] ref object AddToRecentFiles);
    }

    [ComImport, Guid("85848D88-6405-5EC0-9077-A689AFC01AE4")]
    public interface Window
    {
        string Caption { get; }
        Document Document { get; }
        View View { get; }
        bool DisplayRulers { get; set; }
        bool DocumentMap { get; set; }
        void ScrollIntoView(object obj);
    }

    [ComImport, Guid("DAFE794F-D091-56F6-B7DC-CBFAB3C4C9F4")]
    public interface Windows
    {
        int Count { get; }
    }

    [ComImport, Guid("BFD4752F-74D9-5B30-9B1C-7893073BEB98")]
    public interface View
    {
        WdRevisionsMode RevisionsMode { get; set; }
        WdRevisionsView RevisionsView { get; set; }
        bool ShowRevisionsAndComments { get; set; }
        bool ShowInsertionsAndDeletions { get; set; }
        bool ShowAll { get; set; }
        bool ShowAnimation { get; set; }
        bool ShowBookmarks { get; set; }
        bool ShowHiddenText { get; set; }
        bool ShowHyphens { get; set; }
        bool ShowParagraphs { get; set; }
        bool ShowSpaces { get; set; }
        bool ShowTabs { get; set; }
        bool TableGridlines { get; set; }
    }

    [ComImport, Guid("42A1BEDC-7EF9-5B7D-B1F0-3CF8B4FEC7AB")]
    public interface Pane
    {
    }

    [ComImport, Guid("16A703A6-A493-59D0-BFDF-D42163C3C855")]
    public interface Panes
    {
    }

    [ComImport, Guid("CEE27943-9218-5673-B361-3DB54E9F6315")]
    public interface Selection
    {
        int Start { get; set; }
        int End { get; set; }
        WdSelectionType Type { get; }
        WdStoryType StoryType { get; }
        Range Range { get; }
        Font Font { get; set; }
        ParagraphFormat ParagraphFormat { get; set; }
        Paragraphs Paragraphs { get; }
        Cells Cells { get; }
        Bookmarks Bookmarks { get; }
        ShapeRange ShapeRange { get; }
        void SetRange(int Start, int End);
        void Collapse([Optional] ref object Direction);
        int MoveStart([Optional] ref object Unit, [Optional] ref object Count);
        Revision NextRevision([Optional] ref object Wrap);
    }

    [ComImport, Guid("713705A4-1477-5CC7-808E-1A0CFF71C0E6")]
    public interface Options
    {
        WdMeasurementUnits MeasurementUnit { get; set; }
        bool AutoFormatAsYouTypeReplaceQuotes { get; set; }
        bool SmartCutPaste { get; set; }
        bool PasteAdjustWordSpacing { get; set; }
        WdColorIndex DefaultHighlightColorIndex { get; set; }
        WdLineStyle DefaultBorderLineStyle { get; set; }
        WdLineWidth DefaultBorderLineWidth { get; set; }
        WdColor DefaultBorderColor { get; set; }
    }

    [ComImport, Guid("5359F20F-984A-5189-A713-E3370D232D9F")]
    public interface Dialogs
    {
        Dialog this[WdWordDialog Index] { get; }
    }

    /// <summary>
    /// Word's Dialog has members such as Show, Display and Execute; this one has none, so no dialog
    /// can be shown or run through it.
    /// </summary>
    [ComImport, Guid("B2586BAA-BD44-5C30-99B9-B65D71349135")]
    public interface Dialog
    {
    }

    [ComImport, Guid("8A5A9802-883F-5F9B-B979-D32225898B0A")]
    public interface KeyBinding
    {
        string Command { get; }
    }

    [ComImport, Guid("C873E290-DD53-5881-831F-867CA85E9DA7")]
    public interface KeyBindings
    {
    }

    [ComImport, Guid("F39591BB-C79B-5FF1-A631-02E140941C22")]
    public interface Template
    {
    }

    [ComImport, Guid("2EAF7EF9-D70D-5CC8-92FF-3E68C3991F14")]
    public interface Sections
    {
        Section this[int Index] { get; }
    }

    [ComImport, Guid("BA8159D1-38F5-5CB3-8F80-38574022D229")]
    public interface Section
    {
        HeadersFooters Headers { get; }
    }

    [ComImport, Guid("D745F988-0FAA-5F77-A2B9-EC1A3C3C81A9")]
    public interface HeadersFooters
    {
        HeaderFooter this[WdHeaderFooterIndex Index] { get; }
    }

    [ComImport, Guid("33358718-DFAC-5FDD-A1AC-65669D686841")]
    public interface HeaderFooter
    {
        Range Range { get; }
    }

    [ComImport, Guid("917DF804-BC76-5056-8A4B-342DD28E4BAA")]
    public interface PageSetup
    {
    }

    [ComImport, Guid("EFCD2F3D-2D96-5363-AF19-740C357C2309")]
    public interface System
    {
        WdCursorType Cursor { get; set; }
    }

    [ComImport, Guid("C90B1EE9-631B-552C-B7D5-C812092E4D7E")]
    public interface StatusBar
    {
    }
}
