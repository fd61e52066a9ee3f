// Stand-in for Microsoft Word's document (the engine behind the object model's interfaces): a story, the
// characters of one text flow (main text, footnotes, endnotes, comments, a text box, a header or footer) with
// their formatting, the live ranges that follow its edits, and Word's text units over it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Word.Model
{
    public sealed class Story
    {
        public const int Main = 1, Footnotes = 2, Endnotes = 3, Comments = 4, TextFrame = 5;
        public readonly DocModel Doc;
        /// <summary>The WdStoryType value.</summary>
        public readonly int Type;
        /// <summary>For a text box story, the DocShape whose text it is.</summary>
        public DocShape Owner;
        internal readonly StringBuilder T = new StringBuilder();
        internal readonly List<CharData> C = new List<CharData>();
        readonly List<WeakReference<LiveRange>> live = new List<WeakReference<LiveRange>>();
        int registered;

        public Story(DocModel doc, int type) { Doc = doc; Type = type; }

        public int Length => T.Length;
        /// <summary>Grows with every change; TextVersion with changes of the text, ProjVersion with changes of what
        /// retrieval and Find see (text, hidden formatting, deletion marks). Caches compare them.</summary>
        public int Version { get; private set; }
        public int TextVersion { get; private set; }
        public int ProjVersion { get; private set; }
        public char this[int i] => T[i];
        public CharData Data(int i) => C[i];
        public string Raw(int s, int e) => T.ToString(s, e - s);
        public override string ToString() => T.ToString();
        public LiveRange Range(int s, int e) => new LiveRange(this, s, e);
        public LiveRange Content => Range(0, Length);

        /// <summary>The next story of the same type (the next text box), as Word's NextStoryRange.</summary>
        public Story Next
        {
            get
            {
                var all = Doc.Stories.Where(s => s.Type == Type).ToList();
                int i = all.IndexOf(this);
                return i >= 0 && i + 1 < all.Count ? all[i + 1] : null;
            }
        }

        internal void Register(LiveRange r)
        {
            if (++registered % 256 == 0) live.RemoveAll(w => !w.TryGetTarget(out _));
            live.Add(new WeakReference<LiveRange>(r));
        }

        void Touch(bool text = false, bool seen = false)
        {
            Version++;
            if (text) TextVersion++;
            if (text || seen) ProjVersion++;
            Doc.Touch();
        }

        // ---- raw edits: no tracking, every live range of the story follows ----

        /// <summary>Inserts characters; ranges starting at p move after them, or, with hold, a range spanning text
        /// from p keeps its start and takes them in (a table added at the start of a range, as in Word).</summary>
        internal void RawInsert(int p, string s, CharData[] d, bool hold = false)
        {
            int n = s.Length;
            if (n == 0) return;
            for (int i = 0; i < d.Length; i++) d[i] = Canon(d[i]);
            T.Insert(p, s);
            C.InsertRange(p, d);
            foreach (var w in live)
                if (w.TryGetTarget(out var r))
                {
                    bool collapsed = r.s == r.e;
                    if (r.s > p || r.s == p && !(hold && r.e > p)) r.s += n;
                    if (r.e > p || collapsed && r.e == p) r.e += n;
                }
            Touch(true);
        }

        internal void RawDelete(int s, int e)
        {
            int n = e - s;
            if (n <= 0) return;
            for (int i = s; i < e; i++)
                if (C[i].Obj != null) Doc.Dropped(this, C[i].Obj);
            T.Remove(s, n);
            C.RemoveRange(s, n);
            foreach (var w in live)
                if (w.TryGetTarget(out var r))
                {
                    r.s = r.s <= s ? r.s : r.s >= e ? r.s - n : s;
                    r.e = r.e <= s ? r.e : r.e >= e ? r.e - n : s;
                }
            Touch(true);
        }

        internal void SetData(int i, CharData d)
        {
            bool seen = C[i].F?.Hidden != d.F?.Hidden || C[i].Del != d.Del;
            C[i] = Canon(d);
            Touch(false, seen);
        }

        internal static CharData Canon(CharData d)
        {
            d.F = (d.F ?? PropSet.Empty).Canon();
            d.P = d.P?.Canon();
            d.OldF = d.OldF?.Canon();
            return d;
        }

        internal void SetChar(int i, char c) { T[i] = c; Touch(true); }

        // ---- edits as Word makes them: formatting from the neighbours, revisions when tracking is on ----

        public static bool IsParaEnd(char c) => c == '\r' || c == '\a';

        /// <summary>The characters whose formatting text inserted at p takes: the one before, unless that ends a
        /// paragraph, else the one after.</summary>
        int TemplateIndex(int p)
        {
            if (p > 0 && (p >= Length || !IsParaEnd(T[p - 1]))) return p - 1;
            return p < Length ? p : p - 1;
        }

        /// <summary>Inserts text (or a fragment's characters with their formatting) at p, formatted like its
        /// neighbour or as font says; returns the count.</summary>
        public int Insert(int p, string text, Fragment frag = null, PropSet font = null)
        {
            if (frag != null) text = frag.Text;
            if (string.IsNullOrEmpty(text)) return 0;
            p = Math.Max(0, Math.Min(p, Length));
            if (p == Length && p > 0 && !text.EndsWith("\r"))
            {
                text += "\r";
                if (frag != null) frag = new Fragment { Text = text, Chars = frag.Chars.Concat(new[] { C[p - 1] }).ToArray() };
            }
            int ti = TemplateIndex(p);
            PropSet f = font ?? (ti >= 0 ? C[ti].F : Doc.Styles.BaseFont("Normal"));
            byte table = (byte)((p < Length ? C[p].Flags : 0) & CharData.InTable);
            Rev ins = Doc.TrackRevisions ? Doc.NewRev(1, p > 0 ? C[p - 1].Ins : null, p < Length ? C[p].Ins : null) : null;
            var chars = text.ToCharArray();
            var d = new CharData[chars.Length];
            PropSet para = ParaMarkData(p).P;
            for (int i = 0; i < chars.Length; i++)
            {
                var src = frag != null ? frag.Chars[i] : default(CharData);
                if (chars[i] == '\a') chars[i] = '\r';
                d[i] = new CharData { F = frag != null ? src.F : f, Obj = src.Obj, Flags = table, Ins = ins };
                if (chars[i] == '\r') d[i].P = frag != null && src.P != null ? src.P : para;
            }
            RawInsert(p, new string(chars), d);
            for (int i = 0; i < d.Length; i++)
                if (d[i].Obj != null) Doc.Restored(this, d[i].Obj);
            return d.Length;
        }

        /// <summary>Deletes [s, e) as Word does: cell marks stay unless whole tables go, the story's last
        /// paragraph mark stays; with tracking on the characters are marked deleted (one's own insertions go).
        /// Returns the end of what is left of the span.</summary>
        public int Delete(int s, int e)
        {
            s = Math.Max(0, s); e = Math.Min(e, Length);
            if (s >= e) return s;
            bool cells = false;
            for (int k = s; k < e && !cells; k++) cells = T[k] == '\a';
            var whole = cells ? TableSpans().Where(t => t.Item1 >= s && t.Item2 <= e).ToList() : new List<Tuple<int, int>>();
            bool track = Doc.TrackRevisions;
            Rev del = null;
            int i = e;
            while (i > s)
            {
                int act = Action(--i, whole, track);
                if (act == 0) continue;
                if (act == 2)
                {
                    var d = C[i];
                    d.Del = del ?? (del = Doc.NewRev(2, i + 1 < Length ? C[i + 1].Del : null, i > 0 ? C[i - 1].Del : null));
                    C[i] = d;
                    Touch(false, true);
                    continue;
                }
                int j = i;
                while (j > s && Action(j - 1, whole, track) == 1) j--;
                RawDelete(j, i + 1);
                e -= i + 1 - j;
                i = j;
            }
            return e;
        }

        int Action(int i, List<Tuple<int, int>> whole, bool track)
        {
            char c = T[i];
            if (i == Length - 1 && c == '\r') return 0;
            if (c == '\a' && C[i].Is(CharData.InTable) && !whole.Any(t => t.Item1 <= i && i < t.Item2)) return 0;
            if (!track) return 1;
            if (C[i].Ins != null && C[i].Ins.Author == Doc.UserName) return 1;
            return C[i].Del != null ? 0 : 2;
        }

        /// <summary>Changes the font formatting of [s, e); with tracking on, marks a formatting revision.</summary>
        public void Format(int s, int e, Func<PropSet, PropSet> change)
        {
            Rev fmt = null;
            bool seen = false;
            for (int i = Math.Max(0, s); i < e && i < Length; i++)
            {
                var d = C[i];
                var nf = change(d.F).Canon();
                if (ReferenceEquals(nf, d.F)) continue;
                seen |= nf.Hidden != d.F.Hidden;
                if (Doc.TrackRevisions && d.Fmt == null && d.Ins == null) { d.OldF = d.F; d.Fmt = fmt ?? (fmt = Doc.NewRev(3, null, null)); }
                d.F = nf;
                C[i] = d;
            }
            Touch(false, seen);
        }

        /// <summary>Changes the paragraph formatting of every paragraph that [s, e) touches.</summary>
        public void FormatParagraphs(int s, int e, Func<PropSet, PropSet> change)
        {
            foreach (var m in ParaMarks(s, e))
            {
                var d = C[m];
                d.P = change(d.P ?? PropSet.Empty).Canon();
                C[m] = d;
            }
            Touch();
        }

        // ---- paragraphs ----

        public int ParaEnd(int p)
        {
            for (int i = Math.Max(0, p); i < Length; i++) if (IsParaEnd(T[i])) return i;
            return Length - 1;
        }

        public int ParaStart(int p)
        {
            for (int i = Math.Min(p, Length) - 1; i >= 0; i--) if (IsParaEnd(T[i])) return i + 1;
            return 0;
        }

        CharData ParaMarkData(int p) => Length == 0 ? default(CharData) : C[Math.Max(0, ParaEnd(p))];

        /// <summary>The paragraph formatting of the paragraph holding p.</summary>
        public PropSet ParaAt(int p) => ParaMarkData(p).P ?? PropSet.Empty;

        /// <summary>Positions of the marks ending the paragraphs that [s, e) touches.</summary>
        public List<int> ParaMarks(int s, int e)
        {
            var r = new List<int>();
            if (Length == 0) return r;
            int m = ParaEnd(s);
            r.Add(m);
            while (m + 1 < e && m + 1 < Length) r.Add(m = ParaEnd(m + 1));
            return r;
        }

        // ---- text as Word retrieves it ----

        /// <summary>The text of [s, e) leaving out hidden text, field codes or deleted text as asked; a cell mark
        /// reads "\r\a". map, when given, receives each output character's position.</summary>
        public string Project(int s, int e, bool hidden, bool codes, bool omitDeleted, List<int> map = null, bool cellPair = true)
        {
            var sb = new StringBuilder(Math.Max(0, e - s));
            var fields = new List<bool>();
            int inCode = 0;
            for (int i = Math.Max(0, s); i < e && i < Length; i++)
            {
                char c = T[i];
                bool show = true;
                if (!codes)
                {
                    if (c == '\x13') { fields.Add(true); inCode++; show = false; }
                    else if (c == '\x14') { if (fields.Count > 0 && fields[fields.Count - 1]) { fields[fields.Count - 1] = false; inCode--; } show = false; }
                    else if (c == '\x15') { if (fields.Count > 0) { if (fields[fields.Count - 1]) inCode--; fields.RemoveAt(fields.Count - 1); } show = false; }
                    else if (inCode > 0) show = false;
                }
                if (show && !hidden && C[i].F.Hidden) show = false;
                if (show && c == '\x01' && C[i].Obj is DocShape sh && !sh.Inline) show = false;
                if (show && omitDeleted && C[i].Del != null) show = false;
                if (!show) continue;
                if (cellPair && c == '\a' && C[i].Is(CharData.InTable)) { sb.Append('\r'); map?.Add(i); }
                sb.Append(c);
                map?.Add(i);
            }
            return sb.ToString();
        }

        string projCache; List<int> projMap; int projVersion = -1; int projKey;

        /// <summary>The whole story as Find sees it, cached until the next change.</summary>
        internal string Projection(bool hidden, bool codes, bool omitDeleted, out List<int> map)
        {
            int key = (hidden ? 1 : 0) | (codes ? 2 : 0) | (omitDeleted ? 4 : 0);
            if (projVersion != ProjVersion || projKey != key)
            {
                projMap = new List<int>(Length);
                projCache = Project(0, Length, hidden, codes, omitDeleted, projMap, false);
                projVersion = ProjVersion; projKey = key;
            }
            map = projMap;
            return projCache;
        }

        // ---- units (WdUnits): boundaries between them ----

        public const int Character = 1, Word = 2, Sentence = 3, Paragraph = 4, Line = 5, StoryUnit = 6, Section = 8,
            Row = 10, Cell = 12, CharacterFormatting = 13, ParagraphFormatting = 14, TableUnit = 15;

        static int WordClass(string t, int i)
        {
            char c = t[i];
            if (c == ' ' || c == '\u00A0' || c == '\u3000') return 0;
            if (char.IsLetterOrDigit(c) || c == '_' || c == '\x1E' || c == '\x1F') return 1;
            if ((c == '\'' || c == '\u2019') && i > 0 && i + 1 < t.Length && char.IsLetter(t[i - 1]) && char.IsLetter(t[i + 1])) return 1;
            if ((c == '.' || c == ',') && i > 0 && i + 1 < t.Length && char.IsDigit(t[i - 1]) && char.IsDigit(t[i + 1])) return 1;
            if (c < ' ' || c == '\t') return 3;
            return 2;
        }

        public bool IsBoundary(int unit, int p)
        {
            if (p <= 0 || p >= Length) return true;
            switch (unit)
            {
                case Character: return true;
                case Word:
                {
                    string t = T.ToString(Math.Max(0, p - 2), Math.Min(Length, p + 2) - Math.Max(0, p - 2));
                    int k = p - Math.Max(0, p - 2);
                    int a = WordClass(t, k - 1), b = WordClass(t, k);
                    if (b == 0) return a == 3;
                    if (a == 0 || a == 3 || b == 3) return true;
                    return a != b;
                }
                case Sentence:
                {
                    if (IsParaEnd(T[p - 1]) || T[p - 1] == '\f') return true;
                    if (IsSpace(T[p]) || IsParaEnd(T[p]) || !IsSpace(T[p - 1])) return false;
                    int q = p - 1;
                    while (q >= 0 && IsSpace(T[q])) q--;
                    while (q >= 0 && "\"')]}\u201D\u2019\u00BB".IndexOf(T[q]) >= 0) q--;
                    return q >= 0 && ".!?\u2026".IndexOf(T[q]) >= 0;
                }
                case Paragraph: return IsParaEnd(T[p - 1]);
                case Line: { var l = Lines(); int k = l.Item1.BinarySearch(p); return k >= 0; }
                case StoryUnit: case Section: return false;
                case Row: return C[p - 1].Is(CharData.RowEnd) || C[p - 1].Is(CharData.InTable) != C[p].Is(CharData.InTable);
                case Cell: return T[p - 1] == '\a' || C[p - 1].Is(CharData.InTable) != C[p].Is(CharData.InTable);
                case TableUnit: return C[p - 1].Is(CharData.InTable) != C[p].Is(CharData.InTable) || !C[p].Is(CharData.InTable) && IsParaEnd(T[p - 1]);
                case CharacterFormatting: return !ReferenceEquals(C[p - 1].F, C[p].F);
                case ParagraphFormatting: return IsParaEnd(T[p - 1]) && !ReferenceEquals(ParaAt(p - 1), ParaAt(p));
                default: return IsParaEnd(T[p - 1]);
            }
        }

        static bool IsSpace(char c) => c == ' ' || c == '\u00A0' || c == '\t';

        /// <summary>The first boundary after p (Length at most).</summary>
        public int NextBoundary(int unit, int p)
        {
            int q = p + 1;
            while (q < Length && !IsBoundary(unit, q)) q++;
            return Math.Min(q, Length);
        }

        /// <summary>The last boundary before p (0 at least).</summary>
        public int PrevBoundary(int unit, int p)
        {
            int q = p - 1;
            while (q > 0 && !IsBoundary(unit, q)) q--;
            return Math.Max(q, 0);
        }

        /// <summary>The unit holding the character at p.</summary>
        public Tuple<int, int> UnitAt(int unit, int p)
        {
            p = Math.Max(0, Math.Min(p, Length - 1));
            int s = IsBoundary(unit, p) ? p : PrevBoundary(unit, p);
            return Tuple.Create(s, NextBoundary(unit, p));
        }

        /// <summary>The units that [s, e) touches (a collapsed span: the one holding s).</summary>
        public List<Tuple<int, int>> Units(int unit, int s, int e)
        {
            var r = new List<Tuple<int, int>>();
            if (Length == 0) return r;
            var u = UnitAt(unit, s);
            r.Add(u);
            while (u.Item2 < e && u.Item2 < Length) r.Add(u = Tuple.Create(u.Item2, NextBoundary(unit, u.Item2)));
            return r;
        }

        // ---- a plain layout for what Word measures on screen: lines of at most 80 characters ----

        public const int LineWidth = 80, LinesPerPage = 46;

        List<int> LineStarts(int ps, int pe)
        {
            var r = new List<int> { ps };
            int start = ps, brk = -1;
            for (int i = ps; i <= pe && i < Length; i++)
            {
                char c = T[i];
                if ((c == '\v' || c == '\f' || c == '\x0E') && i < pe) { r.Add(start = i + 1); brk = -1; continue; }
                if (c == ' ') brk = i + 1;
                if (i - start >= LineWidth && i < pe) { start = brk > start ? brk : i; r.Add(start); brk = -1; }
            }
            return r;
        }

        Tuple<List<int>, List<int>, List<int>> lines;
        int linesVersion = -1;

        /// <summary>Every line's start, page and line on the page, cached until the text changes.</summary>
        Tuple<List<int>, List<int>, List<int>> Lines()
        {
            if (linesVersion == TextVersion) return lines;
            var starts = new List<int>(); var pages = new List<int>(); var nums = new List<int>();
            int page = 1, line = 0;
            for (int ps = 0; ps < Length;)
            {
                int pe = ParaEnd(ps);
                foreach (int ls in LineStarts(ps, pe))
                {
                    if (ls > 0 && T[ls - 1] == '\f' || ++line > LinesPerPage) { page++; line = 1; }
                    starts.Add(ls); pages.Add(page); nums.Add(line);
                }
                ps = pe + 1;
            }
            if (starts.Count == 0) { starts.Add(0); pages.Add(1); nums.Add(1); }
            linesVersion = TextVersion;
            return lines = Tuple.Create(starts, pages, nums);
        }

        /// <summary>Page (from 1), line on the page (from 1), column (from 1) and the line's start for position p.</summary>
        public int[] Layout(int p)
        {
            var l = Lines();
            int k = l.Item1.BinarySearch(p);
            if (k < 0) k = Math.Max(0, ~k - 1);
            return new[] { l.Item2[k], l.Item3[k], p - l.Item1[k] + 1, l.Item1[k] };
        }

        // ---- fields and tables as spans of the text ----

        /// <summary>Every field: positions of its begin mark, separator (-1 if none) and end mark, by begin.</summary>
        public List<int[]> FieldSpans()
        {
            var r = new List<int[]>();
            var open = new Stack<int[]>();
            for (int i = 0; i < Length; i++)
            {
                char c = T[i];
                if (c == '\x13') { var f = new[] { i, -1, -1 }; open.Push(f); r.Add(f); }
                else if (c == '\x14' && open.Count > 0 && open.Peek()[1] < 0) open.Peek()[1] = i;
                else if (c == '\x15' && open.Count > 0) open.Pop()[2] = i;
            }
            r.RemoveAll(f => f[2] < 0);
            return r;
        }

        /// <summary>Each table as [start, end) (runs of characters in tables).</summary>
        public List<Tuple<int, int>> TableSpans()
        {
            var r = new List<Tuple<int, int>>();
            for (int i = 0; i < Length; i++)
            {
                if (!C[i].Is(CharData.InTable)) continue;
                int j = i, k;
                while (j < Length && C[j].Is(CharData.InTable)) j++;
                for (k = j; k > i && !C[k - 1].Is(CharData.RowEnd); k--) { }
                if (k > i) r.Add(Tuple.Create(i, k));
                i = j - 1;
            }
            return r;
        }

        /// <summary>Revisions as runs of characters sharing a mark: [start, end, kind 1 ins / 2 del / 3 format].</summary>
        public List<Tuple<int, int, Rev>> RevisionSpans()
        {
            var r = new List<Tuple<int, int, Rev>>();
            for (int kind = 1; kind <= 3; kind++)
                for (int i = 0; i < Length; i++)
                {
                    var rev = Mark(i, kind);
                    if (rev == null) continue;
                    int j = i;
                    while (j < Length && Mark(j, kind) == rev) j++;
                    r.Add(Tuple.Create(i, j, rev));
                    i = j - 1;
                }
            r.Sort((a, b) => a.Item1 != b.Item1 ? a.Item1.CompareTo(b.Item1) : a.Item2.CompareTo(b.Item2));
            return r;
        }

        internal Rev Mark(int i, int kind) => kind == 1 ? C[i].Ins : kind == 2 ? C[i].Del : C[i].Fmt;
    }
}
