// Stand-in for Microsoft Word's document (the engine behind the object model's interfaces): a range of a story
// whose Start and End follow every edit made through any range of that story, with Word's Range operations.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Microsoft.Office.Interop.Word.Model
{
    public sealed class LiveRange
    {
        public readonly Story Story;
        internal int s, e;
        FindSpec find;

        public LiveRange(Story story, int start, int end)
        {
            Story = story;
            s = Clamp(Math.Min(start, end));
            e = Clamp(Math.Max(start, end));
            story.Register(this);
        }

        public DocModel Doc => Story.Doc;
        int Len => Story.Length;
        int Clamp(int p) => Math.Max(0, Math.Min(p, Story.Length));

        public int Start { get => s; set { Moved(); s = Clamp(value); if (e < s) e = s; } }
        public int End { get => e; set { Moved(); e = Clamp(value); if (s > e) s = e; } }
        public void SetRange(int start, int end) { Moved(); s = Clamp(Math.Min(start, end)); e = Clamp(Math.Max(start, end)); }
        /// <summary>A range moved by hand starts Find afresh (and is no longer a column selection).</summary>
        void Moved() { if (find != null) find.going = false; Block = null; }
        /// <summary>The cells of a column selection (Column.Select): the range spans from the first to the last, but
        /// its formatting and Cells are those cells' only, as in Word.</summary>
        public List<DocCell> Block;
        /// <summary>What formatting acts on: the range, or each cell of a column selection.</summary>
        IEnumerable<LiveRange> Parts => Block?.Select(c => c.Range) ?? new[] { this };
        public bool IsCollapsed => s == e;
        public int StoryType => Story.Type;
        public int StoryLength => Story.Length;

        /// <summary>TextRetrievalMode: null follows the document's view (hidden text shown, field codes shown).</summary>
        public bool? IncludeHidden, IncludeFieldCodes;

        public LiveRange Duplicate() => new LiveRange(Story, s, e) { IncludeHidden = IncludeHidden, IncludeFieldCodes = IncludeFieldCodes, Block = Block };
        public FindSpec Find => find ?? (find = new FindSpec(this));
        public override string ToString() => $"[{s},{e}) {Story.Raw(s, e)}";

        // ---- text ----

        public bool ShowsHidden => IncludeHidden ?? Doc.View.HiddenShown;
        public bool ShowsCodes => IncludeFieldCodes ?? Doc.View.ShowFieldCodes;

        /// <summary>Range.Text: what Word returns (hidden text and field codes as the retrieval mode says, a cell
        /// mark as "\r\a"); setting it replaces the range's text and the range becomes the new text.</summary>
        public string Text
        {
            get => Story.Project(s, e, ShowsHidden, ShowsCodes, Doc.View.OmitDeleted);
            set => Replace(value ?? "", null, null);
        }

        /// <summary>The characters as stored, one per position.</summary>
        public string RawText => Story.Raw(s, e);

        void Replace(string text, Fragment frag, PropSet font)
        {
            int start = s, left = Story.Delete(s, e);
            int at = Doc.TrackRevisions ? left : start;
            int n = Story.Insert(at, text, frag, font);
            s = at; e = at + n;
        }

        /// <summary>Replaces the text, the new text formatted as font says (Find's replacement).</summary>
        public void ReplaceText(string text, PropSet font) => Replace(text ?? "", null, font);

        public void InsertBefore(string text)
        {
            int s0 = s, e0 = e, n = Story.Insert(s0, text);
            s = s0; e = e0 + n;
        }

        public void InsertAfter(string text)
        {
            int s0 = s, e0 = e, n = Story.Insert(e0, text);
            s = s0; e = e0 + n;
        }

        public void InsertParagraphAfter() => InsertAfter("\r");
        public void InsertParagraphBefore() => InsertBefore("\r");

        /// <summary>Range.Delete: the range's text, or count units after (before) a collapsed range.</summary>
        public int Delete(int unit = Story.Character, int count = 1)
        {
            int a = s, b = e;
            if (a == b)
            {
                if (count == 0) return 0;
                var d = Duplicate();
                if (count > 0) d.MoveEnd(unit, count); else d.MoveStart(unit, count);
                a = d.s; b = d.e;
                if (a == b) return 0;
            }
            int len = Len;
            Story.Delete(a, b);
            if (!Doc.TrackRevisions) e = s;
            return len != Len || Doc.TrackRevisions ? (count < 0 && s == e ? -1 : 1) : 0;
        }

        public Fragment FormattedText
        {
            get
            {
                var idx = Enumerable.Range(s, e - s).Where(i => Story.C[i].Del == null).ToList();
                return new Fragment
                {
                    Text = new string(idx.Select(i => Story.T[i]).ToArray()),
                    Chars = idx.Select(i => { var d = Story.C[i]; return new CharData { F = d.F, P = d.P, Obj = d.Obj }; }).ToArray(),
                };
            }
            set { if (value != null) Replace(null, value, null); }
        }

        /// <summary>
        /// Copy, Cut and Paste go through DocModel.Clipboard, a static field of this model, rather
        /// than the system clipboard that Word's Range.Copy and Range.Paste use, so nothing is
        /// shared with other programs.
        /// </summary>
        public void Copy() => DocModel.Clipboard = FormattedText;
        public void Cut() { if (e > s) { Copy(); Delete(); } }
        public void Paste() { if (DocModel.Clipboard != null) FormattedText = DocModel.Clipboard; }

        /// <summary>Collapse: toStart is Word's wdCollapseStart (1), otherwise wdCollapseEnd (0).</summary>
        public void Collapse(bool toStart = true) { Moved(); if (toStart) e = s; else s = e; }

        // ---- moving by units (WdUnits values, see Story) ----

        int Step(int unit, int p, int count, out int moved)
        {
            Moved();
            moved = 0;
            if (unit == Story.Character)
            {
                int np = Clamp(p + count);
                moved = np - p;
                return np;
            }
            // In this stub a section is always the whole story, unlike Word, where a document can
            // hold several sections and moving by a section stops at each section break.
            if (unit == Story.StoryUnit || unit == Story.Section)
            {
                if (count > 0 && p < Len) { moved = 1; return Len; }
                if (count < 0 && p > 0) { moved = -1; return 0; }
                return p;
            }
            while (moved != count)
            {
                if (count > 0) { if (p >= Len) break; p = Story.NextBoundary(unit, p); moved++; }
                else { if (p <= 0) break; p = Story.PrevBoundary(unit, p); moved--; }
            }
            return p;
        }

        public int MoveStart(int unit = Story.Character, int count = 1)
        {
            s = Step(unit, s, count, out int moved);
            if (e < s) e = s;
            return moved;
        }

        public int MoveEnd(int unit = Story.Character, int count = 1)
        {
            e = Step(unit, e, count, out int moved);
            if (s > e) s = e;
            return moved;
        }

        /// <summary>Range.Move: collapses (which counts as one unit when the range was not collapsed) and moves.</summary>
        public int Move(int unit = Story.Character, int count = 1)
        {
            if (count == 0) return 0;
            int extra = 0;
            if (s != e) { if (count > 0) s = e; else e = s; extra = count > 0 ? 1 : -1; count -= extra; }
            int p = Step(unit, s, count, out int moved);
            s = e = p;
            return moved + extra;
        }

        /// <summary>Moves one end while its next character is in cset; count is a limit (wdForward/wdBackward).</summary>
        int While(int p, string cset, int count, bool until, out int np)
        {
            Moved();
            np = p;
            int n = 0, max = Math.Abs(count);
            if (count > 0)
            {
                while (p < Len && n < max && (cset.IndexOf(Story.T[p]) >= 0) != until) { p++; n++; }
                if (until) { if (p >= Len || n >= max) return 0; np = p; return n + 1; }
                np = p; return n;
            }
            while (p > 0 && n < max && (cset.IndexOf(Story.T[p - 1]) >= 0) != until) { p--; n++; }
            if (until) { if (p <= 0 || n >= max) return 0; np = p; return -(n + 1); }
            np = p; return -n;
        }

        public int MoveStartWhile(string cset, int count = int.MaxValue) { int r = While(s, cset, count, false, out int p); Start = p; return r; }
        public int MoveEndWhile(string cset, int count = int.MaxValue) { int r = While(e, cset, count, false, out int p); End = p; return r; }
        public int MoveStartUntil(string cset, int count = int.MaxValue) { int r = While(s, cset, count, true, out int p); Start = p; return r; }
        public int MoveEndUntil(string cset, int count = int.MaxValue) { int r = While(e, cset, count, true, out int p); End = p; return r; }
        public int MoveWhile(string cset, int count = int.MaxValue) { int r = While(count > 0 ? e : s, cset, count, false, out int p); s = e = p; return r; }
        public int MoveUntil(string cset, int count = int.MaxValue) { int r = While(count > 0 ? e : s, cset, count, true, out int p); if (r != 0) s = e = p; return r; }

        public int Expand(int unit)
        {
            Moved();
            int ns, ne;
            if (unit == Story.StoryUnit || unit == Story.Section) { ns = 0; ne = Len; }
            else
            {
                var first = Story.UnitAt(unit, s);
                ns = first.Item1;
                ne = e > s ? (Story.IsBoundary(unit, e) ? e : Story.NextBoundary(unit, e)) : first.Item2;
            }
            int added = s - ns + ne - e;
            s = ns; e = ne;
            return added;
        }

        public int StartOf(int unit, bool extend = false)
        {
            Moved();
            int ns = unit == Story.StoryUnit || unit == Story.Section ? 0 : Story.UnitAt(unit, s).Item1;
            int moved = ns - s;
            s = ns;
            if (!extend) e = s;
            return moved;
        }

        public int EndOf(int unit, bool extend = false)
        {
            int ne = unit == Story.StoryUnit || unit == Story.Section || e >= Len ? Len
                : e > s && Story.IsBoundary(unit, e) ? e : Story.UnitAt(unit, e).Item2;
            Moved();
            int moved = ne - e;
            e = ne;
            if (!extend) s = e;
            return moved;
        }

        /// <summary>Range.Next: the count-th unit after the range, or null past the end of the story.</summary>
        public LiveRange Next(int unit = Story.Character, int count = 1)
        {
            int p = e > s ? (Story.IsBoundary(unit, e) ? e : Story.NextBoundary(unit, e)) : (s >= Len ? Len : Story.UnitAt(unit, s).Item2);
            for (int k = 1; k < count && p < Len; k++) p = Story.NextBoundary(unit, p);
            return p >= Len ? null : Story.Range(p, Story.NextBoundary(unit, p));
        }

        public LiveRange Previous(int unit = Story.Character, int count = 1)
        {
            int p = Story.IsBoundary(unit, s) ? s : Story.PrevBoundary(unit, s), end = p;
            for (int k = 0; k < count; k++) { if (p <= 0) return null; end = p; p = Story.PrevBoundary(unit, p); }
            return Story.Range(p, end);
        }

        public bool InRange(LiveRange other) => other != null && other.Story == Story && s >= other.s && e <= other.e;
        public bool IsEqual(LiveRange other) => other != null && other.Story == Story && s == other.s && e == other.e;
        public bool InStory(LiveRange other) => other != null && other.Story == Story;

        // ---- the parts of the range ----

        List<LiveRange> UnitRanges(int unit, bool clip)
        {
            return Story.Units(unit, s, e).Select(u => clip && e > s
                ? Story.Range(Math.Max(u.Item1, s), Math.Min(u.Item2, e)) : Story.Range(u.Item1, u.Item2)).ToList();
        }

        public List<LiveRange> Characters => e > s ? Enumerable.Range(s, e - s).Select(i => Story.Range(i, i + 1)).ToList() : UnitRanges(Story.Character, false);
        public List<LiveRange> Words => UnitRanges(Story.Word, true);
        public List<LiveRange> Sentences => UnitRanges(Story.Sentence, false);
        public List<LiveRange> Paragraphs => UnitRanges(Story.Paragraph, false);

        bool Touches(int a, int b) => a < e && b > s || a == b && a >= s && a <= e || s == e && a <= s && s < b;

        public List<DocTable> Tables => Story.TableSpans().Where(t => Touches(t.Item1, t.Item2)).Select(t => new DocTable(Story, t.Item1, t.Item2)).ToList();
        public List<DocRow> Rows => Tables.SelectMany(t => t.Rows).Where(r => { var x = r.Range; return Touches(x.s, x.e); }).ToList();
        public List<DocCell> Cells => Block?.ToList() ?? Tables.SelectMany(t => t.AllCells()).Where(c => Touches(c.Range.s, c.Range.e)).ToList();
        public List<DocField> Fields => Story.FieldSpans().Where(f => Touches(f[0], f[2] + 1)).Select(f => new DocField(Story, f[0], f[2] + 1)).ToList();
        public List<DocBookmark> Bookmarks => Doc.Bookmarks.Where(b => b.Range.Story == Story && Touches(b.Range.s, b.Range.e)).OrderBy(b => b.Range.s).ToList();
        public List<DocRevision> Revisions => Story.RevisionSpans().Where(r => Touches(r.Item1, r.Item2)).Select(r => new DocRevision(Story, r.Item1, r.Item2, r.Item3)).ToList();
        public List<DocNote> Footnotes => Notes(Story.Footnotes);
        public List<DocNote> Endnotes => Notes(Story.Endnotes);
        public List<DocComment> Comments => Doc.Comments.Where(c => c.Scope.Story == Story && Touches(c.Scope.s, c.Scope.e)).ToList();
        public List<DocShape> Shapes => Enumerable.Range(s, e - s).Select(i => Story.C[i].Obj as DocShape).Where(x => x != null).ToList();

        List<DocNote> Notes(int type)
        {
            if (Story.Type == type) return Doc.NotesOf(type).Where(n => { var r = n.Range; return r != null && Touches(r.s, r.e); }).ToList();
            return Enumerable.Range(s, e - s).Select(i => Story.C[i].Obj as DocNote).Where(n => n != null && n.Story.Type == type).ToList();
        }

        // ---- lists ----

        public List<LiveRange> ListParagraphs => Paragraphs.Where(p => ListNumbers.Type(Story, p.s) != 0).ToList();
        public int ListType => ListNumbers.Type(Story, s);
        public string ListString => ListNumbers.String(Story, s);
        public void RemoveNumbers() => Story.FormatParagraphs(s, e, p => p.With("NumId", 0));

        /// <summary>ListFormat.ConvertNumbersToText: each list number becomes text (number and a tab).</summary>
        public void ConvertNumbersToText()
        {
            foreach (var p in ListParagraphs.AsEnumerable().Reverse())
            {
                string text = ListNumbers.String(Story, p.s);
                Story.FormatParagraphs(p.s, p.s, x => x.With("NumId", 0));
                if (text != "") Story.Insert(p.s, text + "\t");
            }
        }

        // ---- formatting ----

        IEnumerable<int> FormatIndexes()
        {
            if (Block != null) return Block.SelectMany(c => Enumerable.Range(c.Range.s, c.Range.e - c.Range.s));
            if (e > s) return Enumerable.Range(s, e - s);
            if (Len == 0) return new int[0];
            int i = s > 0 && (s >= Len || !Story.IsParaEnd(Story.T[s - 1])) ? s - 1 : Math.Min(s, Len - 1);
            return new[] { i };
        }

        static object Uniform(IEnumerable<object> values)
        {
            object first = null; bool any = false;
            foreach (var v in values)
            {
                if (!any) { first = v; any = true; }
                else if (!Equals(first, v)) return null;
            }
            return first;
        }

        /// <summary>The font value (typed as PropSet keeps it) if all characters share it, null if mixed.</summary>
        public object GetFont(string key) => Uniform(FormatIndexes().Select(i => Story.C[i].F.Get(key)));

        /// <summary>The font value as Word returns it: -1/0 for booleans, 9999999 (or "") when mixed.</summary>
        public object FontValue(string key) => WordValue(GetFont(key), key, false);

        public object GetPara(string key) => Uniform(Story.ParaMarks(s, e).Select(m => (Story.C[m].P ?? PropSet.Empty).Get(key, true)));
        public object ParaValue(string key) => WordValue(GetPara(key), key, true);

        internal static object WordValue(object v, string key, bool para)
        {
            if (v != null) return PropSet.ToWord(v);
            (para ? PropSet.ParaDefaults : PropSet.FontDefaults).TryGetValue(key, out var def);
            return def is string ? "" : def is float ? (object)(float)PropSet.Undefined : PropSet.Undefined;
        }

        /// <summary>Sets a font value on every character (Word's int booleans, wdToggle and enums accepted).</summary>
        public void SetFont(string key, object value)
        {
            if (Block != null) { foreach (var p in Parts) p.SetFont(key, value); return; }
            if (e <= s) return;
            var v = value is int t && t == PropSet.Toggle && PropSet.FontDefaults.TryGetValue(key, out var d) && d is bool
                ? !true.Equals(Story.C[s].F.Get(key)) : PropSet.Normalize(key, value);
            string other = key == "Superscript" ? "Subscript" : key == "Subscript" ? "Superscript"
                : key == "AllCaps" ? "SmallCaps" : key == "SmallCaps" ? "AllCaps" : null;
            Story.Format(s, e, f =>
            {
                var nf = f.With(key, v);
                return other != null && true.Equals(v) ? nf.With(other, false) : nf;
            });
        }

        public void SetFont(PropSet values) { foreach (var p in Parts) if (p.e > p.s) Story.Format(p.s, p.e, f => f.With(values)); }

        public void SetPara(string key, object value)
        {
            if (Block != null) { foreach (var p in Parts) p.SetPara(key, value); return; }
            var v = PropSet.Normalize(key, value, true);
            if (key == "Style") { SetStyle(v as string); return; }
            Story.FormatParagraphs(s, e, p => p.With(key, v));
        }

        /// <summary>Font.Reset: back to the formatting of the paragraph's style.</summary>
        public void ResetFont()
        {
            foreach (var m in Story.ParaMarks(s, e))
            {
                var b = Doc.Styles.BaseFont((Story.C[m].P ?? PropSet.Empty).Get("Style", true) as string);
                int ps = Story.ParaStart(m);
                Story.Format(Math.Max(ps, s), Math.Min(m + 1, Math.Max(e, s + 1)), f => b);
            }
        }

        /// <summary>The tab stops of the first paragraph: position (points), WdTabAlignment, WdTabLeader.</summary>
        public List<Tuple<float, int, int>> TabStops
        {
            get => ((Story.ParaAt(s).Get("Tabs", true) as string) ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(t => t.Split(':'))
                .Select(t => Tuple.Create(float.Parse(t[0], CultureInfo.InvariantCulture), int.Parse(t[1]), int.Parse(t[2]))).ToList();
            set => SetPara("Tabs", string.Join(";", value.OrderBy(t => t.Item1).Select(t => t.Item1.ToString(CultureInfo.InvariantCulture) + ":" + t.Item2 + ":" + t.Item3)));
        }

        public void ResetPara() => Story.FormatParagraphs(s, e, p => PropSet.Empty.With("Style", p["Style"]));

        /// <summary>The paragraph style name (or the character style where one is set on the whole range).</summary>
        public string StyleName => GetFont("CharStyle") is string cs && cs != "" ? cs : GetPara("Style") as string;

        /// <summary>Applies a paragraph style (keeping direct formatting) or a character style.</summary>
        public void SetStyle(string name)
        {
            if (name == null) return;
            var st = Doc.Styles;
            if (st.IsCharacterStyle(name))
            {
                var old = GetFont("CharStyle") as string;
                Story.Format(s, e, f => StyleSheet.Rebase(f, st.CharFont(f.Get("CharStyle") as string), st.CharFont(name)).With("CharStyle", name));
                return;
            }
            foreach (var m in Story.ParaMarks(s, e))
            {
                var d = Story.C[m];
                string was = (d.P ?? PropSet.Empty).Get("Style", true) as string;
                PropSet oldBase = st.BaseFont(was), newBase = st.BaseFont(name);
                d.P = StyleSheet.Rebase(d.P ?? PropSet.Empty, st.BasePara(was), st.BasePara(name)).With("Style", name);
                Story.SetData(m, d);
                Story.Format(Story.ParaStart(m), m + 1, f => StyleSheet.Rebase(f, oldBase, newBase));
            }
        }

        /// <summary>Range.ComputeStatistics (WdStatistic): 0 words, 1 lines, 2 pages, 3 characters, 4 paragraphs,
        /// 5 characters with spaces, 6 East Asian characters.</summary>
        public int ComputeStatistics(int stat)
        {
            string t = Story.Project(s, e, ShowsHidden, false, Doc.View.OmitDeleted, null, false);
            bool mark(char c) => c < ' ' && c != '\t';
            switch (stat)
            {
                case 0: return t.Split(new[] { ' ', '\t', '\r', '\a', '\v', '\f', '\u00A0' }, StringSplitOptions.RemoveEmptyEntries).Count(w => w.Any(char.IsLetterOrDigit));
                case 1: return e <= s ? 0 : Story.Layout(Math.Max(s, e - 1))[1] - Story.Layout(s)[1] + 1 + (Story.Layout(Math.Max(s, e - 1))[0] - Story.Layout(s)[0]) * Story.LinesPerPage;
                case 2: return Story.Layout(Math.Max(s, e - 1))[0] - Story.Layout(s)[0] + 1;
                case 3: return t.Count(c => !char.IsWhiteSpace(c) && !mark(c));
                case 4: return Paragraphs.Count(p => p.Text.Any(c => !char.IsWhiteSpace(c) && !mark(c)));
                case 5: return t.Count(c => !mark(c));
                case 6: return t.Count(c => c >= '\u3000' && c <= '\u9FFF' || c >= '\uAC00' && c <= '\uD7AF' || c >= '\uFF00' && c <= '\uFFEF');
                default: return 0;
            }
        }

        // ---- Range.Information ----

        public object Information(int type)
        {
            int[] at(int p) => Story.Layout(p);
            List<Tuple<int, int>> tables = null;
            DocCell cellAt(int p) => (tables ?? (tables = Story.TableSpans())).Where(t => t.Item1 <= p && p < t.Item2).Select(t => new DocTable(Story, t.Item1, t.Item2))
                .SelectMany(t => t.AllCells()).FirstOrDefault(c => c.Range.s <= p && p < c.Range.e);
            switch (type)
            {
                case 1: case 3: return Story.Type == Story.Main ? at(e)[0] : 1;
                // In this stub the section number is always 1, whereas Word gives the number of
                // the section that the range is in.
                case 2: return 1;
                case 4: return Doc.Main.Layout(Doc.Main.Length)[0];
                // These positions come from a fixed grid of 6 points per character column and 14
                // points per line, offset by 72 points relative to the page. Word measures them
                // from the laid-out text instead.
                case 5: return 72f + (at(s)[2] - 1) * 6f;
                case 6: return 72f + (at(s)[1] - 1) * 14f;
                case 7: return (at(s)[2] - 1) * 6f;
                case 8: return (at(s)[1] - 1) * 14f;
                case 9: return at(s)[2];
                case 10: return at(s)[1];
                case 12: return s < Len && Story.C[s].Is(CharData.InTable) || e > s && Story.C[e - 1].Is(CharData.InTable);
                case 13: return cellAt(s)?.RowIndex ?? -1;
                case 14: return cellAt(Math.Max(s, e - 1))?.RowIndex ?? -1;
                case 15: return cellAt(s)?.Table.RowCount ?? -1;
                case 16: return cellAt(s)?.ColumnIndex ?? -1;
                case 17: return cellAt(Math.Max(s, e - 1))?.ColumnIndex ?? -1;
                case 18: return cellAt(s)?.Table.ColumnCount ?? -1;
                // The zoom is always 100 here, whereas Word reports the zoom percentage of the
                // window.
                case 19: return 100;
                case 24: return Doc.TrackRevisions;
                case 25: return Story.Type == Story.Footnotes || Story.Type == Story.Endnotes;
                case 26: return Story.Type == Story.Comments;
                case 28: return Story.Type >= 6 && Story.Type <= 11;
                case 31: return s < Len && Story.C[s].Is(CharData.RowEnd);
                case 33: return Story.Type >= 6 && Story.Type <= 11 ? Story.Type - 6 : -1;
                case 35: return Story.Type == Story.Footnotes;
                case 36: return Story.Type == Story.Endnotes;
                case 44: case 45:
                    return Story.FieldSpans().Any(f => type == 44 ? f[0] < s && s <= (f[1] < 0 ? f[2] : f[1]) : f[1] >= 0 && f[1] < s && s <= f[2]);
                // Any code without its own case gives false or 0. So states that Word reads from
                // the application or window, such as caps lock, num lock or overtype, never come
                // out true in this stub.
                default: return type >= 20 && type <= 23 || type == 11 || type >= 34 ? (object)false : 0;
            }
        }
    }
}
