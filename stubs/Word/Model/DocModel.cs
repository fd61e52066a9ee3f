// Stand-in for Microsoft Word's document (the engine behind the object model's interfaces): the document, its
// stories, bookmarks, notes, comments, revisions, view settings and properties; open and save in Docx.cs.
//
// The classes implementing Word's interfaces are in ../Impl (RangeImpl, FindImpl, FontImpl, TableImpl, ...); a host
// starts with WordStandIn.CreateApplication() (Impl/ApplicationImpl.cs) and reaches this engine with WordStandIn.ModelOf.
// How Word's members map onto the engine (the classes implementing Word's interfaces delegate to these):
//   Document            DocModel: New/Open/Save/SaveAs, FullName/Name/Path/Saved, TrackRevisions, UserName,
//                       Properties["Author"/"Last Author"/...], Content, Range(s, e), StoryOf(WdStoryType),
//                       Stories (StoryRanges; NextStoryRange is Story.Next), Bookmarks/AddBookmark/Bookmark(name),
//                       Footnotes/Endnotes/AddNote, Comments/AddComment, Fields, Tables/AddTable, Shapes,
//                       Revisions/AcceptAll/RejectAll, View (Window.View), Selection, Changed, RemovePersonalInformation
//   Range               LiveRange: Start/End/SetRange, Text (TextRetrievalMode: IncludeHidden/IncludeFieldCodes),
//                       FormattedText, Duplicate(), Collapse, Move*/MoveStart*/MoveEnd* (WdUnits ints, *While/*Until),
//                       Expand/StartOf/EndOf/Next/Previous, InsertBefore/After, Delete, Cut/Copy/Paste, InRange/IsEqual,
//                       Characters/Words/Sentences/Paragraphs (LiveRange lists), Tables/Rows/Cells/Fields/Bookmarks/
//                       Revisions/Footnotes/Endnotes/Comments/Shapes, ListParagraphs/ListString/ListType,
//                       Information(WdInformation), ComputeStatistics, StoryType/StoryLength, Find (FindSpec)
//   Font, HighlightColorIndex   LiveRange.FontValue(key)/SetFont(key, value); keys as Word's Font property names
//                       plus "Highlight" (PropSet.FontDefaults); values in Word's form (-1/0, 9999999 when mixed)
//   ParagraphFormat, Style      LiveRange.ParaValue(key)/SetPara(key, value) (PropSet.ParaDefaults), StyleName/SetStyle,
//                       TabStops
//   Find, Replacement   FindSpec: Text/ReplaceText, Match*, Forward, Wrap, Format, Font/Para/Highlight conditions and
//                       ReplaceFont/ReplacePara/ReplaceHighlight (FindSpec.Set/Get), Execute(WdReplace), Found
//   Table/Row/Column/Cell, Field, Bookmark, Footnote, Comment, Shape, Revision   DocTable/DocRow/DocCell, DocField,
//                       DocBookmark, DocNote, DocComment, DocShape, DocRevision
//   Range.WordOpenXML   Docx.FlatOpc(doc, range)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Word.Model
{
    /// <summary>Word's View settings that change what Range.Text and Find see.</summary>
    public sealed class ViewState
    {
        public bool ShowHiddenText, ShowAll, ShowFieldCodes, ShowRevisionsAndComments = true, ShowInsertionsAndDeletions = true;
        /// <summary>WdRevisionsView: 0 final, 1 original. WdRevisionsMode: 0 balloons, 1 inline, 2 mixed.</summary>
        public int RevisionsView, RevisionsMode = 2;
        public bool HiddenShown => ShowHiddenText || ShowAll;
        /// <summary>Deleted text is out of the text when the final view shows no markup or puts deletions in balloons.</summary>
        public bool OmitDeleted => RevisionsView == 0 && (!ShowRevisionsAndComments || !ShowInsertionsAndDeletions || RevisionsMode == 0);
    }

    public sealed class DocModel
    {
        /// <summary>What Cut and Copy put away and Paste puts back, for every document.</summary>
        public static Fragment Clipboard;
        public readonly List<Story> Stories = new List<Story>();
        public readonly Story Main;
        public readonly List<DocBookmark> Bookmarks = new List<DocBookmark>();
        public readonly List<DocComment> Comments = new List<DocComment>();
        internal readonly List<DocNote> notes = new List<DocNote>();
        public readonly ViewState View = new ViewState();
        public StyleSheet Styles = StyleSheet.Default();
        /// <summary>Document properties by Word's names: Author, Last author, Title, Subject, Keywords, Comments, Category.</summary>
        public readonly Dictionary<string, string> Properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public string FullName = "";
        public bool Saved = true, TrackRevisions;
        /// <summary>Document.RemovePersonalInformation: authors and names are left out when saving.</summary>
        public bool RemovePersonalInformation;
        public string UserName = Environment.UserName, UserInitials = "";
        /// <summary>The document's selection (the host keeps it in step with its window); Select moves it.</summary>
        public LiveRange Selection;
        /// <summary>Raised after every change of the text or its formatting.</summary>
        public event EventHandler Changed;
        /// <summary>Raised when Select moves the selection (Range.Select, Selection.SetRange and the like).</summary>
        public event EventHandler SelectionChanged;
        /// <summary>Grows with every change of the document (text, formatting, bookmarks): caches compare it.</summary>
        public int Version { get; private set; }
        /// <summary>Document.DefaultTabStop in points; the number styles of footnote and endnote marks (WdNoteNumberStyle).</summary>
        public float DefaultTabStop = 36f;
        public int FootnoteNumberStyle, EndnoteNumberStyle = 2;
        /// <summary>List definitions by numId: for each level (0-based) its number format, level text and start.</summary>
        public readonly Dictionary<int, Dictionary<int, string[]>> Lists = new Dictionary<int, Dictionary<int, string[]>>();
        internal Docx.Package Package;
        internal int suspend;

        public DocModel()
        {
            Main = new Story(this, Story.Main);
            Stories.Add(Main);
            Selection = Main.Range(0, 0);
        }

        /// <summary>A new document: one empty paragraph.</summary>
        public static DocModel New(string name = "Document1")
        {
            var d = new DocModel { FullName = name };
            d.Main.RawInsert(0, "\r", new[] { new CharData { F = d.Styles.BaseFont("Normal"), P = PropSet.Empty } });
            d.Saved = true;
            return d;
        }

        public static DocModel Open(string path) => Docx.Load(path);
        public void SaveAs(string path) { Docx.Save(this, path); FullName = global::System.IO.Path.GetFullPath(path); Saved = true; }
        public void Save() => SaveAs(FullName);

        public string Name => global::System.IO.Path.GetFileName(FullName);
        public string Path => global::System.IO.Path.GetDirectoryName(FullName) ?? "";

        public LiveRange Range(int s, int e) => Main.Range(s, e);
        public LiveRange Content => Main.Content;

        /// <summary>The first story of a WdStoryType, made empty on demand for notes and comments.</summary>
        public Story StoryOf(int type, bool create = false)
        {
            var st = Stories.FirstOrDefault(s => s.Type == type);
            if (st == null && create)
            {
                st = new Story(this, type);
                int at = Stories.FindIndex(x => x.Type > type);
                Stories.Insert(at < 0 ? Stories.Count : at, st);
            }
            return st;
        }

        /// <summary>Makes the selection span r (in r's story).</summary>
        public void Select(LiveRange r)
        {
            if (Selection != null && Selection.Story == r.Story) { Selection.SetRange(r.Start, r.End); Selection.Block = r.Block; }
            else Selection = r.Duplicate();
            SelectionMoved();
        }

        /// <summary>Tells the host that the selection moved (after changing Selection's bounds in place).</summary>
        public void SelectionMoved() => SelectionChanged?.Invoke(this, EventArgs.Empty);

        internal void Touch()
        {
            Version++;
            Saved = false;
            if (suspend == 0) Changed?.Invoke(this, EventArgs.Empty);
        }

        internal Rev NewRev(int type, Rev a, Rev b)
        {
            foreach (var r in new[] { a, b })
                if (r != null && r.Type == type && r.Author == UserName) return r;
            return new Rev(type, UserName, DateTime.Now);
        }

        // ---- notes, comments, shapes: objects carried by characters ----

        public List<DocNote> Footnotes => NotesOf(Story.Footnotes);
        public List<DocNote> Endnotes => NotesOf(Story.Endnotes);

        public List<DocNote> NotesOf(int type)
        {
            var order = new Dictionary<DocNote, int>();
            for (int i = 0; i < Main.Length; i++)
                if (Main.C[i].Obj is DocNote n && !order.ContainsKey(n)) order[n] = i;
            return notes.Where(n => n.Story.Type == type && order.ContainsKey(n)).OrderBy(n => order[n]).ToList();
        }

        /// <summary>Adds a footnote (type 2) or endnote (3) whose reference mark replaces the range.</summary>
        public DocNote AddNote(LiveRange at, int type, string text = "")
        {
            var st = StoryOf(type, true);
            var note = new DocNote(this, st);
            notes.Add(note);
            AppendBody(st, note, '\x02', " " + text, Styles.CharFont(type == Story.Footnotes ? "Footnote Reference" : "Endnote Reference"));
            at.Text = "";
            int p = at.Start;
            var f = Styles.BaseFont(Main.ParaAt(p).Get("Style", true) as string).With(Styles.CharFont(type == Story.Footnotes ? "Footnote Reference" : "Endnote Reference"));
            Main.RawInsert(p, "\x02", new[] { new CharData { F = f, Obj = note, Ins = TrackRevisions ? NewRev(1, null, null) : null } });
            at.SetRange(p, p + 1);
            return note;
        }

        public DocComment AddComment(LiveRange scope, string text, string author = null, string initials = null)
        {
            var st = StoryOf(Story.Comments, true);
            var c = new DocComment(this, scope.Duplicate()) { Author = author ?? UserName, Initial = initials ?? UserInitials, Date = DateTime.Now };
            Comments.Add(c);
            AppendBody(st, c, '\x05', text, Styles.CharFont("Annotation Reference"));
            return c;
        }

        internal void AppendBody(Story st, object owner, char mark, string text, PropSet markFont)
        {
            string style = st.Type == Story.Comments ? "Comment Text" : st.Type == Story.Footnotes ? "Footnote Text" : "Endnote Text";
            var f = Styles.BaseFont(style);
            var para = PropSet.Empty.With("Style", style);
            var chars = new List<CharData> { new CharData { F = f.With(markFont), Obj = owner } };
            foreach (char c in text) chars.Add(new CharData { F = f, P = c == '\r' ? para : null });
            chars.Add(new CharData { F = f, P = para });
            st.RawInsert(st.Length, mark + text + "\r", chars.ToArray());
        }

        /// <summary>Where a character carrying obj (a note's body mark, a comment's mark) sits in its story.</summary>
        internal static LiveRange BodyOf(Story st, object owner)
        {
            int i = 0;
            while (i < st.Length && st.C[i].Obj != owner) i++;
            if (i >= st.Length) return null;
            int j = i + 1;
            while (j < st.Length && !(st.C[j].Obj is DocNote || st.C[j].Obj is DocComment)) j++;
            return st.Range(i + 1, Math.Max(i + 1, j - 1));
        }

        /// <summary>A character carrying obj left its story: a reference mark takes its note along.</summary>
        internal void Dropped(Story st, object obj)
        {
            if (obj is DocNote n && st == Main && notes.Contains(n))
            {
                var body = BodyOf(n.Story, n);
                if (body != null)
                {
                    var whole = n.Story.Range(body.Start - 1, Math.Min(n.Story.Length, body.End + 1));
                    n.saved = whole.FormattedText;
                    n.Story.RawDelete(whole.Start, whole.End);
                }
                notes.Remove(n);
            }
            else if (obj is DocShape sh && st == Main && sh.TextStory != null) Stories.Remove(sh.TextStory);
        }

        /// <summary>A character carrying obj came back (pasted): its note or text box comes back too.</summary>
        internal void Restored(Story st, object obj)
        {
            if (obj is DocNote n && st == Main && !notes.Contains(n))
            {
                notes.Add(n);
                if (BodyOf(n.Story, n) == null)
                {
                    var frag = n.saved ?? new Fragment { Text = "\x02\r", Chars = new[] { new CharData { Obj = n, F = PropSet.Empty }, new CharData { F = PropSet.Empty, P = PropSet.Empty } } };
                    n.Story.RawInsert(n.Story.Length, frag.Text, frag.Chars);
                }
            }
            else if (obj is DocShape sh && st == Main && sh.TextStory != null && !Stories.Contains(sh.TextStory)) Stories.Add(sh.TextStory);
        }

        // ---- collections over the main story ----

        public List<DocField> Fields => Content.Fields;
        public List<DocTable> Tables => Content.Tables;
        public List<DocShape> Shapes => Content.Shapes;
        public List<DocRevision> Revisions => Stories.SelectMany(s => s.Content.Revisions).ToList();

        public DocBookmark AddBookmark(string name, LiveRange r)
        {
            Bookmarks.RemoveAll(b => string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase));
            var bm = new DocBookmark(this, name, r.Duplicate());
            Bookmarks.Add(bm);
            Touch();
            return bm;
        }

        public DocBookmark Bookmark(string name) => Bookmarks.FirstOrDefault(b => string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase));

        public void AcceptAll() { foreach (var r in Revisions.AsEnumerable().Reverse()) r.Accept(); }
        public void RejectAll() { foreach (var r in Revisions.AsEnumerable().Reverse()) r.Reject(); }

        /// <summary>Tables.Add: a rows x cols table put where the range is (a paragraph is split if needed).</summary>
        public DocTable AddTable(LiveRange at, int rows, int cols)
        {
            var st = at.Story;
            if (!at.IsCollapsed) at.Text = "";
            int p = at.Start;
            if (p != st.ParaStart(p)) { st.RawInsert(p, "\r", new[] { new CharData { F = st.C[p - 1].F, P = st.ParaAt(p) } }); p++; }
            var f = st.C[Math.Min(p, st.Length - 1)].F;
            var para = st.ParaAt(p);
            string text = "";
            var d = new List<CharData>();
            for (int r = 0; r < rows; r++)
                for (int c = 0; c <= cols; c++)
                {
                    text += "\a";
                    d.Add(new CharData { F = f, P = para, Flags = (byte)(CharData.InTable | (c == cols ? CharData.RowEnd : 0)) });
                }
            st.RawInsert(p, text, d.ToArray(), true);
            // A story ends with a paragraph mark, never with a table.
            if (p + text.Length == st.Length) st.RawInsert(st.Length, "\r", new[] { new CharData { F = f, P = para } });
            return new DocTable(st, p, p + text.Length);
        }

        /// <summary>Range.ConvertToTable by paragraphs: each paragraph becomes a one-cell row.</summary>
        public DocTable ConvertToTable(LiveRange r)
        {
            var st = r.Story;
            var marks = st.ParaMarks(r.Start, r.End);
            int first = st.ParaStart(marks[0]);
            if (marks[marks.Count - 1] == st.Length - 1)
                st.RawInsert(st.Length, "\r", new[] { st.C[st.Length - 1] });
            for (int k = marks.Count - 1; k >= 0; k--)
            {
                int m = marks[k], ps = st.ParaStart(m);
                for (int i = ps; i <= m; i++) { var d = st.C[i]; d.Flags |= CharData.InTable; st.C[i] = d; }
                st.SetChar(m, '\a');
                var re = st.C[m];
                re.Flags = CharData.InTable | CharData.RowEnd;
                re.Obj = null;
                st.RawInsert(m + 1, "\a", new[] { re });
            }
            int end = first;
            while (end < st.Length && st.C[end].Is(CharData.InTable)) end++;
            return new DocTable(st, first, end);
        }
    }

    public sealed class DocBookmark
    {
        public readonly DocModel Doc;
        public readonly string Name;
        public readonly LiveRange Range;
        internal DocBookmark(DocModel doc, string name, LiveRange r) { Doc = doc; Name = name; Range = r; }
        public void Delete() { Doc.Bookmarks.Remove(this); Doc.Touch(); }
    }

    /// <summary>A footnote or endnote: its reference mark in the main story, its text in the notes story.</summary>
    public sealed class DocNote
    {
        public readonly DocModel Doc;
        public readonly Story Story;
        internal Fragment saved;
        internal DocNote(DocModel doc, Story st) { Doc = doc; Story = st; }
        public int Index => Doc.NotesOf(Story.Type).IndexOf(this) + 1;

        public LiveRange Reference
        {
            get
            {
                for (int i = 0; i < Doc.Main.Length; i++) if (Doc.Main.C[i].Obj == this) return Doc.Main.Range(i, i + 1);
                return null;
            }
        }

        /// <summary>The note's text (after its mark, before its last paragraph mark).</summary>
        public LiveRange Range => DocModel.BodyOf(Story, this);
        public void Delete() { var r = Reference; if (r != null) Doc.Main.Delete(r.Start, r.End); }
    }

    public sealed class DocComment
    {
        public readonly DocModel Doc;
        public readonly LiveRange Scope;
        public string Author = "", Initial = "";
        public DateTime Date;
        internal DocComment(DocModel doc, LiveRange scope) { Doc = doc; Scope = scope; }
        public int Index => Doc.Comments.OrderBy(c => c.Scope.Start).ToList().IndexOf(this) + 1;
        public LiveRange Range => DocModel.BodyOf(Doc.StoryOf(Story.Comments, true), this);

        public void Delete()
        {
            var st = Doc.StoryOf(Story.Comments);
            var body = st == null ? null : DocModel.BodyOf(st, this);
            if (body != null) st.RawDelete(body.Start - 1, Math.Min(st.Length, body.End + 1));
            Doc.Comments.Remove(this);
        }
    }

    /// <summary>A drawing, picture or text box kept from the file, standing in the text as one character.</summary>
    public sealed class DocShape
    {
        public readonly DocModel Doc;
        /// <summary>The element as read (w:drawing, w:pict, w:object or mc:AlternateContent), written back on save.</summary>
        public global::System.Xml.Linq.XElement Xml;
        /// <summary>The text box's story, or null.</summary>
        public Story TextStory;
        public bool Inline;
        /// <summary>Written beside runs, not inside one (an equation).</summary>
        public bool Bare;
        public string Name = "";
        internal DocShape(DocModel doc) { Doc = doc; }

        /// <summary>Size in points, from the drawing's extent (EMU) or the VML style.</summary>
        public float Width => Extent("cx", "width");
        public float Height => Extent("cy", "height");
        public bool IsPicture => Xml.Descendants().Any(e => e.Name.LocalName == "pic" || e.Name.LocalName == "imagedata");

        float Extent(string emu, string css)
        {
            var ext = Xml.Descendants().FirstOrDefault(e => e.Name.LocalName == "extent" && e.Attribute(emu) != null);
            if (ext != null) return long.Parse(ext.Attribute(emu).Value) / 12700f;
            foreach (var style in Xml.Descendants().Select(e => (string)e.Attribute("style")).Where(x => x != null))
                foreach (var part in style.Split(';'))
                {
                    var kv = part.Split(':');
                    if (kv.Length == 2 && kv[0].Trim() == css && float.TryParse(kv[1].Trim().Replace("pt", ""), global::System.Globalization.NumberStyles.Float, global::System.Globalization.CultureInfo.InvariantCulture, out float v)) return v;
                }
            return 0;
        }

        public LiveRange Anchor
        {
            get
            {
                foreach (var st in Doc.Stories)
                    for (int i = 0; i < st.Length; i++) if (st.C[i].Obj == this) return st.Range(i, i + 1);
                return null;
            }
        }

        public void Delete() { var a = Anchor; if (a != null) a.Story.RawDelete(a.Start, a.End); }
    }

    /// <summary>A revision: a run of characters sharing one mark (Kind 1 insertion, 2 deletion, 3 formatting).</summary>
    public sealed class DocRevision
    {
        public readonly Story Story;
        public readonly Rev Mark;
        public readonly int Kind;
        public readonly LiveRange Range;
        internal DocRevision(Story st, int s, int e, Rev mark)
        {
            Story = st; Mark = mark; Range = st.Range(s, e);
            Kind = Enumerable.Range(s, e - s).Select(i => st.Mark(i, 1) == mark ? 1 : st.Mark(i, 2) == mark ? 2 : 3).First();
        }
        public int Type => Mark.Type;
        public string Author => Mark.Author;
        public DateTime Date => Mark.Date;
        public void Accept() => Resolve(true);
        public void Reject() => Resolve(false);

        void Resolve(bool accept)
        {
            bool remove = Kind == 1 && !accept || Kind == 2 && accept;
            for (int i = Math.Min(Range.End, Story.Length) - 1; i >= Range.Start; i--)
            {
                if (Story.Mark(i, Kind) != Mark) continue;
                if (remove) { Story.RawDelete(i, i + 1); continue; }
                var d = Story.C[i];
                if (Kind == 1) d.Ins = null;
                else if (Kind == 2) d.Del = null;
                else { if (!accept && d.OldF != null) d.F = d.OldF; d.Fmt = null; d.OldF = null; }
                Story.SetData(i, d);
            }
        }
    }
}
