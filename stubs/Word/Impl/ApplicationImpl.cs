// Stand-in for Microsoft Word's object model: the classes behind Application.cs's interfaces (the application,
// documents, windows and their view, the selection, options, dialogues, sections and headers), over the engine
// in ../Model. A host starts with WordStandIn.CreateApplication().
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word.Impl;
using Microsoft.Office.Interop.Word.Model;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>The way in for a host or a test: a Word application with no document open; Documents.Add() and
    /// Documents.Open(path) give documents. ModelOf reaches the engine behind a document or range (its Changed and
    /// SelectionChanged events, its Selection); Wrap gives the object model over a document the engine made.</summary>
    public static class WordStandIn
    {
        public static ApplicationImpl CreateApplication() => new ApplicationImpl();
        public static DocModel ModelOf(Document document) => (document as DocumentImpl)?.Model;
        public static LiveRange ModelOf(Range range) => RangeImpl.Live(range);
        public static Document Wrap(DocModel document) => DocumentImpl.For(document);
        public static Range Wrap(LiveRange range) => RangeImpl.Of(range);
    }

    /// <summary>Word's UndoRecord: the stand-in keeps no undo stack, so it only holds the open custom record's name.</summary>
    public sealed class UndoRecordImpl
    {
        public string CustomRecordName { get; private set; } = "";
        public bool IsRecordingCustomRecord => CustomRecordName.Length > 0;
        public void StartCustomRecord(string Name) { if (!IsRecordingCustomRecord) CustomRecordName = Name ?? ""; }
        public void EndCustomRecord() => CustomRecordName = "";
    }

    public sealed class ApplicationImpl : Application
    {
        internal readonly List<DocumentImpl> Docs = new List<DocumentImpl>();
        internal DocumentImpl Active;
        readonly OptionsImpl options = new OptionsImpl();
        readonly SystemImpl system = new SystemImpl();
        readonly TemplateImpl normal = new TemplateImpl();
        string userName = Environment.UserName;
        int untitled;

        /// <summary>Word's user name: the author of revisions and comments made in every document.</summary>
        public string UserName
        {
            get => userName;
            set { userName = value ?? ""; foreach (var d in Docs) d.Model.UserName = userName; }
        }

        /// <summary>What the add-in last wrote to the status bar.</summary>
        public string StatusBarText { get; private set; } = "";

        internal DocumentImpl Adopt(DocModel m)
        {
            m.UserName = userName;
            var d = DocumentImpl.For(m);
            d.App = this;
            Docs.Add(d);
            return Active = d;
        }

        internal DocumentImpl NewDocument() => Adopt(DocModel.New("Document" + ++untitled));

        internal void Closed(DocumentImpl d)
        {
            Docs.Remove(d);
            if (Active == d) Active = Docs.LastOrDefault();
        }

        static COMException NoDocument() => new COMException("This command is not available because no document is open.", unchecked((int)0x800A1098));

        public Document ActiveDocument => Active ?? throw NoDocument();
        public Window ActiveWindow => Active?.Window ?? throw NoDocument();
        public Documents Documents => new DocumentsImpl(this);
        public Windows Windows => new WindowsImpl(() => Docs.Count);
        public Selection Selection => Active == null ? null : new SelectionImpl(Active.Model);
        public Options Options => options;
        public Dialogs Dialogs => new DialogsImpl(this);
        public System System => system;
        public Template NormalTemplate => normal;
        public object CustomizationContext { get; set; }
        public string Version => "16.0";
        public string StatusBar { set => StatusBarText = value ?? ""; }
        public bool DisplayStatusBar { get; set; } = true;
        public bool ScreenUpdating { get; set; } = true;
        /// <summary>The screen is the host's: nothing to redraw here.</summary>
        public void ScreenRefresh() { }

        /// <summary>Word's UndoRecord, which the add-in reads late-bound (WordUndo) to name a custom undo record.</summary>
        public UndoRecordImpl UndoRecord { get; } = new UndoRecordImpl();

        public ApplicationImpl() { CustomizationContext = normal; }

        /// <summary>Word's IsObjectValid: false for null, a closed document and what belongs to it, a deleted field
        /// or bookmark; true for other objects.</summary>
        static bool Valid(object o) => o != null && (!(o is IValid v) || v.Valid);
        public IndexedProperty<object, bool> IsObjectValid => new Indexed<object, bool>(Valid);
        public bool get_IsObjectValid(object Object) => Valid(Object);
        bool _ApplicationIsObjectValid.IsObjectValid(object Object) => Valid(Object);

        /// <summary>The stand-in keeps no key assignments: every key reads as unassigned (Command "").</summary>
        public KeyBinding get_FindKey(int KeyCode, ref object KeyCode2) => new KeyBindingImpl("");

        /// <summary>Word's key code: the key plus its modifiers (wdKeyShift, wdKeyControl, wdKeyAlt), added.</summary>
        public int BuildKeyCode(WdKey Arg1, ref object Arg2, ref object Arg3, ref object Arg4) =>
            (int)Arg1 + Arg.Int(Arg2, 0) + Arg.Int(Arg3, 0) + Arg.Int(Arg4, 0);

        public float CentimetersToPoints(float Centimeters) => Centimeters * 72f / 2.54f;
        public float InchesToPoints(float Inches) => Inches * 72f;
        public float MillimetersToPoints(float Millimeters) => Millimeters * 72f / 25.4f;
        public float PicasToPoints(float Picas) => Picas * 12f;
        public float LinesToPoints(float Lines) => Lines * 12f;
        public float PointsToLines(float Points) => Points / 12f;
    }

    namespace Impl
    {
        internal sealed class Indexed<TIndex, TValue> : IndexedProperty<TIndex, TValue>
        {
            readonly Func<TIndex, TValue> f;
            public Indexed(Func<TIndex, TValue> f) { this.f = f; }
            public TValue this[TIndex Index] => f(Index);
        }

        internal sealed class DocumentsImpl : Documents
        {
            readonly ApplicationImpl app;
            public DocumentsImpl(ApplicationImpl app) { this.app = app; }
            public int Count => app.Docs.Count;
            public IEnumerator GetEnumerator() => app.Docs.Cast<Document>().ToList().GetEnumerator();
            public Document Add() => app.NewDocument();

            /// <summary>Opens a .docx (a document open already comes back as it is, made active).</summary>
            public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles)
            {
                string path = Path.GetFullPath(Arg.Str(FileName) ?? throw new ArgumentNullException(nameof(FileName)));
                var open = app.Docs.FirstOrDefault(d => string.Equals(d.Model.FullName, path, StringComparison.Ordinal));
                if (open != null) return app.Active = open;
                if (!File.Exists(path)) throw new COMException("Sorry, we couldn't find your file. (" + path + ")", unchecked((int)0x800A1436));
                return app.Adopt(DocModel.Open(path));
            }
        }

        internal sealed class DocumentImpl : Document, IValid
        {
            static readonly ConditionalWeakTable<DocModel, DocumentImpl> all = new ConditionalWeakTable<DocModel, DocumentImpl>();
            public readonly DocModel Model;
            public ApplicationImpl App;
            public bool Closed;
            WindowImpl window;
            DocumentImpl(DocModel m) { Model = m; }

            /// <summary>The one Document object of an engine document.</summary>
            public static DocumentImpl For(DocModel m) => m == null ? null : all.GetValue(m, x => new DocumentImpl(x));
            /// <summary>False once the document is closed (a document the engine made outside an application counts as open).</summary>
            public static bool IsOpen(DocModel m) => !all.TryGetValue(m, out var d) || !d.Closed;
            public bool Valid => !Closed;
            public WindowImpl Window => window ?? (window = new WindowImpl(this));

            public string Name => Model.Name;
            public string Path => Model.Path;

            /// <summary>WdSaveFormat from the file's extension (a new document will be saved as .docx).</summary>
            public int SaveFormat
            {
                get
                {
                    switch (global::System.IO.Path.GetExtension(Model.FullName).ToLowerInvariant())
                    {
                        case ".doc": return 0;
                        case ".dot": return 1;
                        case ".txt": return 2;
                        case ".rtf": return 6;
                        case ".xml": return 11;
                        case ".docm": return 13;
                        case ".dotx": return 14;
                        case ".dotm": return 15;
                        default: return 12;
                    }
                }
            }

            public bool Saved { get => Model.Saved; set => Model.Saved = value; }
            public Range Content => new RangeImpl(Model.Content);
            /// <summary>Read late-bound by the add-in, as Word's interop of old versions lacks it.</summary>
            public string WordOpenXML => Docx.FlatOpc(Model);
            public Range Range(ref object Start, ref object End)
            {
                // Word's defaults: from the start to the end of the main story.
                return new RangeImpl(Model.Range(Arg.Int(Start, 0), Arg.Int(End, Model.Content.End)));
            }
            public StoryRanges StoryRanges => new StoryRangesImpl(Model);
            public Sections Sections => new SectionsImpl(Model);
            public Tables Tables => new TablesImpl(Model, () => Model.Tables, null);
            public TablesOfContents TablesOfContents => new TablesOfContentsImpl(Model);
            public Bookmarks Bookmarks => BookmarksImpl.Make(Model, null);
            public Revisions Revisions => new RevisionsImpl(Model, () => Model.Revisions, null);
            public Window ActiveWindow => Window;
            public bool TrackRevisions { get => Model.TrackRevisions; set => Model.TrackRevisions = value; }
            public bool ShowRevisions { get => Model.View.ShowRevisionsAndComments; set => Model.View.ShowRevisionsAndComments = value; }
            public float DefaultTabStop { get => Model.DefaultTabStop; set => Model.DefaultTabStop = value; }
            public Styles Styles => new StylesImpl(Model.Styles);
            public WdProtectionType ProtectionType => WdProtectionType.wdNoProtection;
            public bool RemovePersonalInformation { get => Model.RemovePersonalInformation; set => Model.RemovePersonalInformation = value; }

            public void Save()
            {
                if (Model.Path == "") throw new COMException("The document has no file yet: save it with SaveAs first.", unchecked((int)0x800A1066));
                Model.Save();
            }

            /// <summary>Saves as .docx, the one format the engine writes.</summary>
            public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password, ref object AddToRecentFiles)
            {
                string path = Arg.Str(FileName);
                Model.SaveAs(path ?? Model.FullName);
            }

            /// <summary>WdSaveOptions: wdSaveChanges (-1) saves first; wdDoNotSaveChanges (0) and wdPromptToSaveChanges (-2,
            /// with no one to ask) close without saving.</summary>
            public void Close(ref object SaveChanges)
            {
                if (Arg.Int(SaveChanges, 0) == -1 && !Model.Saved) Save();
                Closed = true;
                App?.Closed(this);
            }
        }

        internal sealed class WindowImpl : Window, IValid
        {
            readonly DocumentImpl d;
            public WindowImpl(DocumentImpl d) { this.d = d; View = new ViewImpl(d.Model.View); }
            public bool Valid => !d.Closed;
            public string Caption => d.Name;
            public Document Document => d;
            public View View { get; }
            public bool DisplayRulers { get; set; } = true;
            public bool DocumentMap { get; set; }
            /// <summary>Scrolling is the host's: nothing to do here.</summary>
            public void ScrollIntoView(object obj) { }
            /// <summary>Read late-bound (Word 2013 on); the host's window is no Word window: no handle.</summary>
            public int Hwnd => 0;
        }

        internal sealed class WindowsImpl : Windows
        {
            readonly Func<int> count;
            public WindowsImpl(Func<int> count) { this.count = count; }
            public int Count => count();
        }

        /// <summary>The view settings that change what Range.Text and Find see live in the document's ViewState; the
        /// others only change what is drawn, and are kept here.</summary>
        internal sealed class ViewImpl : View
        {
            readonly ViewState v;
            public ViewImpl(ViewState v) { this.v = v; }
            public WdRevisionsMode RevisionsMode { get => (WdRevisionsMode)v.RevisionsMode; set => v.RevisionsMode = (int)value; }
            public WdRevisionsView RevisionsView { get => (WdRevisionsView)v.RevisionsView; set => v.RevisionsView = (int)value; }
            public bool ShowRevisionsAndComments { get => v.ShowRevisionsAndComments; set => v.ShowRevisionsAndComments = value; }
            public bool ShowInsertionsAndDeletions { get => v.ShowInsertionsAndDeletions; set => v.ShowInsertionsAndDeletions = value; }
            public bool ShowAll { get => v.ShowAll; set => v.ShowAll = value; }
            public bool ShowHiddenText { get => v.ShowHiddenText; set => v.ShowHiddenText = value; }
            public bool ShowAnimation { get; set; } = true;
            public bool ShowBookmarks { get; set; }
            public bool ShowHyphens { get; set; }
            public bool ShowParagraphs { get; set; }
            public bool ShowSpaces { get; set; }
            public bool ShowTabs { get; set; }
            public bool TableGridlines { get; set; } = true;
        }

        /// <summary>The active document's selection (DocModel.Selection); every move tells the host (SelectionChanged).</summary>
        internal sealed class SelectionImpl : Selection, IValid
        {
            readonly DocModel d;
            public SelectionImpl(DocModel d) { this.d = d; }
            public LiveRange Live => d.Selection;
            public bool Valid => DocumentImpl.IsOpen(d);
            T Moved<T>(T result) { d.SelectionMoved(); return result; }

            public int Start { get => Live.Start; set { Live.Start = value; d.SelectionMoved(); } }
            public int End { get => Live.End; set { Live.End = value; d.SelectionMoved(); } }

            public WdSelectionType Type
            {
                get
                {
                    var l = Live;
                    if (l.IsCollapsed) return WdSelectionType.wdSelectionIP;
                    if (l.Block != null) return WdSelectionType.wdSelectionColumn;
                    var shapes = l.Shapes;
                    if (l.End - l.Start == 1 && shapes.Count == 1) return shapes[0].Inline ? WdSelectionType.wdSelectionInlineShape : WdSelectionType.wdSelectionShape;
                    return WdSelectionType.wdSelectionNormal;
                }
            }

            public WdStoryType StoryType => (WdStoryType)Live.StoryType;
            public Range Range => new RangeImpl(Live.Duplicate());
            public Font Font { get => new FontImpl(new RangeProps(Live, false)); set => new RangeProps(Live, false).CopyFrom((value as FontImpl)?.P); }
            public ParagraphFormat ParagraphFormat
            {
                get => new ParagraphFormatImpl(new RangeProps(Live, true), Live);
                set => new ParagraphFormatImpl(new RangeProps(Live, true), Live).CopyFrom(value as ParagraphFormatImpl);
            }
            object Bounds() => (Live.Story, Live.Start, Live.End);
            public Paragraphs Paragraphs => new ParagraphsImpl(d, () => Live.Paragraphs, Bounds);
            public Cells Cells => new CellsImpl(d, () => Live.Cells, Bounds);
            public Bookmarks Bookmarks => BookmarksImpl.Make(d, () => Live);
            public ShapeRange ShapeRange => new ShapeRangeImpl(d, () => Live.Shapes.Where(s => !s.Inline).ToList(), Bounds);
            public void SetRange(int Start, int End) { Live.SetRange(Start, End); d.SelectionMoved(); }
            public void Collapse(ref object Direction) { Live.Collapse(Arg.Int(Direction, 1) == 1); d.SelectionMoved(); }
            public int MoveStart(ref object Unit, ref object Count) => Moved(Live.MoveStart(Arg.Int(Unit, Model.Story.Character), Arg.Int(Count, 1)));

            /// <summary>Selects the first revision after the selection (from the story's start when Wrap is true).</summary>
            public Revision NextRevision(ref object Wrap)
            {
                var l = Live;
                var all = l.Story.Content.Revisions;
                var next = all.FirstOrDefault(r => r.Range.Start >= l.End && !(r.Range.Start == l.Start && r.Range.End == l.End))
                    ?? (Arg.Bool(Wrap, false) ? all.FirstOrDefault() : null);
                if (next == null) return null;
                d.Select(next.Range);
                return new RevisionImpl(next);
            }
        }

        internal sealed class OptionsImpl : Options
        {
            public WdMeasurementUnits MeasurementUnit { get; set; } = WdMeasurementUnits.wdCentimeters;
            public bool AutoFormatAsYouTypeReplaceQuotes { get; set; } = true;
            public bool SmartCutPaste { get; set; } = true;
            public bool PasteAdjustWordSpacing { get; set; } = true;
            /// <summary>What Replacement.Highlight applies (FindSpec.DefaultHighlight).</summary>
            public WdColorIndex DefaultHighlightColorIndex { get => (WdColorIndex)FindSpec.DefaultHighlight; set => FindSpec.DefaultHighlight = (int)value; }
            public WdLineStyle DefaultBorderLineStyle { get; set; } = WdLineStyle.wdLineStyleSingle;
            public WdLineWidth DefaultBorderLineWidth { get; set; } = WdLineWidth.wdLineWidth050pt;
            public WdColor DefaultBorderColor { get; set; } = WdColor.wdColorAutomatic;
        }

        /// <summary>Word's built-in dialogues are screens of Word's own: here each is a plain object.</summary>
        internal sealed class DialogsImpl : Dialogs
        {
            readonly ApplicationImpl app;
            public DialogsImpl(ApplicationImpl app) { this.app = app; }
            public Dialog this[WdWordDialog Index] => new DialogImpl(app.Active?.Model.Selection);
        }

        /// <summary>Insert Symbol's values for the selection's first character, which the add-in reads by name: CharNum
        /// its code (a signed 16-bit number, so a symbol font's private-use character is negative) and Font its font.</summary>
        internal sealed class DialogImpl : Dialog
        {
            readonly LiveRange r;
            public DialogImpl(LiveRange r) { this.r = r; }
            bool Any => r != null && r.Start < r.Story.Length;
            public int CharNum => Any ? (short)r.Story[r.Start] : 0;
            public string Font => Any ? r.Story.Data(r.Start).F.Get("Name") as string : "";
        }

        internal sealed class KeyBindingImpl : KeyBinding
        {
            public KeyBindingImpl(string command) { Command = command; }
            public string Command { get; }
        }

        internal sealed class TemplateImpl : Template { }

        internal sealed class SystemImpl : System
        {
            public WdCursorType Cursor { get; set; } = WdCursorType.wdCursorNormal;
        }

        /// <summary>Sections: one, and one more after each paragraph that ends a section; all share the document's
        /// headers (the engine keeps one set).</summary>
        internal sealed class SectionsImpl : Sections
        {
            readonly DocModel d;
            public SectionsImpl(DocModel d) { this.d = d; }
            int Count => 1 + Enumerable.Range(0, d.Main.Length).Count(i => d.Main[i] == '\r' && d.Main.Data(i).P?["SectPr"] != null && i < d.Main.Length - 1);
            public Section this[int Index] => Index >= 1 && Index <= Count ? new SectionImpl(d) : throw Arg.NoMember();
        }

        internal sealed class SectionImpl : Section
        {
            readonly DocModel d;
            public SectionImpl(DocModel d) { this.d = d; }
            public HeadersFooters Headers => new HeadersImpl(d);
        }

        internal sealed class HeadersImpl : HeadersFooters
        {
            readonly DocModel d;
            public HeadersImpl(DocModel d) { this.d = d; }
            /// <summary>WdHeaderFooterIndex 1 primary, 2 first page, 3 even pages: the header stories 7, 10 and 6.</summary>
            public HeaderFooter this[WdHeaderFooterIndex Index] => new HeaderFooterImpl(d, (int)Index == 2 ? 10 : (int)Index == 3 ? 6 : 7);
        }

        internal sealed class HeaderFooterImpl : HeaderFooter
        {
            readonly DocModel d;
            readonly int type;
            public HeaderFooterImpl(DocModel d, int type) { this.d = d; this.type = type; }

            public Range Range
            {
                get
                {
                    var st = d.StoryOf(type, true);
                    if (st.Length == 0) st.RawInsert(0, "\r", new[] { new CharData { F = d.Styles.BaseFont("Header"), P = PropSet.Empty.With("Style", "Header") } });
                    return new RangeImpl(st.Content);
                }
            }
        }
    }
}
