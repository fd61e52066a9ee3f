// Stand-in for Microsoft Word's document (the engine behind the object model's interfaces): Find and Replace
// over a range: plain text with Word's ^ codes, whole words, case, Word's wildcards (translated to a .NET regular
// expression), formatting conditions and replacement formatting, Word's rules for where a search runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Word.Model
{
    /// <summary>
    /// Runs Word's Find and Replace for one range over its story. Execute picks the span to search
    /// from the range and the going flag. Search walks a projected text whose map ties each
    /// projected character back to its story position. Apply rewrites each hit, and ReplaceAll
    /// rewrites the last hit first so that earlier positions still hold.
    /// </summary>
    public sealed class FindSpec
    {
        /// <summary>Options.DefaultHighlightColorIndex: what Replacement.Highlight = 1 applies (wdYellow).</summary>
        public static int DefaultHighlight = 7;
        public readonly LiveRange Owner;
        public string Text = "", ReplaceText = "";
        public bool MatchCase, MatchWholeWord, MatchWildcards, Forward = true, Format, Found;
        /// <summary>WdFindWrap: 0 stop, 1 continue, 2 ask (treated as stop).</summary>
        public int Wrap;
        /// <summary>Formatting conditions (font keys as in PropSet, paragraph keys such as Style) and what a
        /// replacement applies; Highlight is 1 (highlighted), 0 (not) or 9999999 (either).</summary>
        public readonly Dictionary<string, object> Font = new Dictionary<string, object>(), Para = new Dictionary<string, object>(),
            ReplaceFont = new Dictionary<string, object>(), ReplacePara = new Dictionary<string, object>();
        public int Highlight = PropSet.Undefined, ReplaceHighlight = PropSet.Undefined;
        /// <summary>Set by a hit, cleared when the owner range is moved by hand: the next search goes on after it.</summary>
        internal bool going;

        public FindSpec(LiveRange owner) { Owner = owner; }

        public void ClearFormatting() { Font.Clear(); Para.Clear(); Highlight = PropSet.Undefined; }
        public void ClearReplacementFormatting() { ReplaceFont.Clear(); ReplacePara.Clear(); ReplaceHighlight = PropSet.Undefined; }

        /// <summary>Sets (or, with 9999999 or null, drops) a condition; para picks the paragraph table.</summary>
        public static void Set(Dictionary<string, object> where, string key, object value, bool para = false)
        {
            if (value == null || value is int i && i == PropSet.Undefined || value is float f && f == PropSet.Undefined || value is string s && s == "" && key != "CharStyle")
                where.Remove(key);
            else where[key] = PropSet.Normalize(key, value, para);
        }

        /// <summary>A condition as Word reads it back (9999999 or "" when not set).</summary>
        public static object Get(Dictionary<string, object> where, string key, bool para = false) =>
            LiveRange.WordValue(where.TryGetValue(key, out var v) ? v : null, key, para);

        // ---- Execute ----

        /// <summary>Find.Execute with WdReplace 0 none, 1 one, 2 all. A collapsed range searches on to the end of the
        /// story (back to its start), a wider one within itself; a hit makes the owner range the match (or the
        /// replacement) and the next search goes on after it, as in Word. Hidden text is searched when the window
        /// shows it or the range's TextRetrievalMode includes it; a find text over 255 characters, or wildcards that
        /// make no pattern, raise Word's errors.</summary>
        public bool Execute(int replace = 0)
        {
            var r = Owner;
            var st = r.Story;
            var view = st.Doc.View;
            if (Text.Length > 255) throw new COMException("String parameter too long.", unchecked((int)0x800A16DE));
            string text = st.Projection(r.IncludeHidden == true || view.HiddenShown, view.ShowFieldCodes, view.OmitDeleted, out var map);
            int len = st.Length;
            bool going = this.going && r.s != r.e;
            int a, b;
            bool bounded = r.s != r.e && !going;
            if (bounded) { a = r.s; b = r.e; }
            else if (Forward) { a = going ? r.e : r.s; b = len; }
            else { a = 0; b = r.s; }
            if (replace == 2) return ReplaceAll(text, map, bounded || Wrap != 1 ? a : 0, bounded || Wrap != 1 ? b : len, Wrap == 1);
            var m = Search(text, map, a, b, Forward);
            if (m == null && Wrap == 1)
                m = bounded ? (Forward ? Search(text, map, b, len, true) ?? Search(text, map, 0, a, true) : Search(text, map, 0, a, false) ?? Search(text, map, b, len, false))
                    : Forward ? Search(text, map, 0, a, true) : Search(text, map, b, len, false);
            if (m == null) { Found = this.going = false; return false; }
            r.SetRange(m.Item1, m.Item2);
            if (replace == 1) Apply(r, m.Item3, text.Substring(m.Item4, m.Item5));
            Found = this.going = true;
            return true;
        }

        bool ReplaceAll(string text, List<int> map, int a, int b, bool wrapAll)
        {
            var hits = new List<Tuple<int, int, Match, int, int>>();
            for (int p = a; p < b;)
            {
                var m = Search(text, map, p, b, true);
                if (m == null) break;
                hits.Add(m);
                p = Math.Max(m.Item2, p + 1);
            }
            var st = Owner.Story;
            foreach (var h in hits.AsEnumerable().Reverse()) Apply(st.Range(h.Item1, h.Item2), h.Item3, text.Substring(h.Item4, h.Item5));
            Found = hits.Count > 0;
            going = false;
            return Found;
        }

        /// <summary>The first (last, going backward) hit in [a, b): story start and end, the regex match, and its
        /// index and length in the projected text.</summary>
        Tuple<int, int, Match, int, int> Search(string text, List<int> map, int a, int b, bool forward)
        {
            if (a >= b) return null;
            var st = Owner.Story;
            int pa = Lower(map, a), pb = Lower(map, b);
            Tuple<int, int, Match, int, int> best = null;
            Tuple<int, int, Match, int, int> hit(int i, int n, Match m) => Tuple.Create(map[i], map[i + n - 1] + 1, m, i, n);
            if (string.IsNullOrEmpty(Text))
            {
                if (!Format || Font.Count + Para.Count == 0 && Highlight == PropSet.Undefined) return null;
                for (int i = pa; i < pb; i++)
                {
                    if (!CharOk(st, map[i])) continue;
                    int j = i + 1;
                    while (j < pb && CharOk(st, map[j]) && map[j] == map[j - 1] + 1) j++;
                    best = hit(i, j - i, null);
                    if (forward) return best;
                    i = j - 1;
                }
                return best;
            }
            var rx = Build();
            for (var m = rx.Match(text, pa); m.Success && m.Index < pb; m = rx.Match(text, m.Index + 1))
            {
                if (m.Length == 0 || m.Index + m.Length > pb) continue;
                if (Format && !Enumerable.Range(m.Index, m.Length).All(i => CharOk(st, map[i]))) continue;
                best = hit(m.Index, m.Length, m);
                if (forward) return best;
            }
            return best;
        }

        static int Lower(List<int> map, int pos)
        {
            int lo = 0, hi = map.Count;
            while (lo < hi) { int mid = (lo + hi) / 2; if (map[mid] < pos) lo = mid + 1; else hi = mid; }
            return lo;
        }

        bool CharOk(Story st, int i)
        {
            if (!Format) return true;
            var f = st.C[i].F;
            foreach (var kv in Font) if (!Equals(f.Get(kv.Key), kv.Value)) return false;
            if (Highlight != PropSet.Undefined && (Highlight != 0) != ((int)f.Get("Highlight") != 0)) return false;
            if (Para.Count > 0)
            {
                var p = st.ParaAt(i);
                foreach (var kv in Para)
                    if (kv.Key == "Style" ? !string.Equals(p.Get("Style", true) as string, kv.Value as string, StringComparison.OrdinalIgnoreCase)
                        : !Equals(p.Get(kv.Key, true), kv.Value)) return false;
            }
            return true;
        }

        static readonly Dictionary<string, Regex> Cache = new Dictionary<string, Regex>();

        Regex Build()
        {
            string pattern = MatchWildcards ? WildcardPattern(Text) : PlainPattern(Text);
            if (MatchWholeWord && !MatchWildcards) pattern = @"(?<![\p{L}\p{N}_])(?:" + pattern + @")(?![\p{L}\p{N}_])";
            var opts = RegexOptions.Singleline | RegexOptions.CultureInvariant | (MatchCase || MatchWildcards ? 0 : RegexOptions.IgnoreCase);
            string key = (int)opts + "|" + pattern;
            lock (Cache)
            {
                try
                {
                    if (!Cache.TryGetValue(key, out var rx)) Cache[key] = rx = new Regex(pattern, opts);
                    return rx;
                }
                catch (ArgumentException)
                {
                    throw new COMException("The Find What text contains a Pattern Match expression which is not valid.", unchecked((int)0x800A15B8));
                }
            }
        }

        // ---- replacing ----

        void Apply(LiveRange r, Match m, string found)
        {
            var st = r.Story;
            bool formatOnly = ReplaceText == "" && Format && (ReplaceFont.Count + ReplacePara.Count > 0 || ReplaceHighlight != PropSet.Undefined);
            if (!formatOnly)
            {
                string text = Replacement(m, found);
                if (text != r.RawText) r.ReplaceText(text, r.e > r.s ? st.C[r.s].F : null);
            }
            if (!Format) return;
            foreach (var kv in ReplaceFont) r.SetFont(kv.Key, kv.Value);
            if (ReplaceHighlight != PropSet.Undefined) r.SetFont("Highlight", ReplaceHighlight == 0 ? 0 : DefaultHighlight);
            foreach (var kv in ReplacePara) r.SetPara(kv.Key, kv.Value);
        }

        /// <summary>The replacement text: ^ codes, ^&amp; (the found text), \n groups with wildcards, and Word's case
        /// matching when MatchCase is off.</summary>
        string Replacement(Match m, string found)
        {
            var sb = new StringBuilder();
            string w = ReplaceText ?? "";
            for (int i = 0; i < w.Length; i++)
            {
                char c = w[i];
                if (c == '\\' && MatchWildcards && i + 1 < w.Length)
                {
                    char d = w[++i];
                    if (d >= '1' && d <= '9' && m != null) sb.Append(m.Groups[d - '0'].Value); else sb.Append(d);
                }
                else if (c == '^' && i + 1 < w.Length)
                {
                    // ^c adds only the clipboard's plain text in this stub, while Word pastes the
                    // clipboard contents with their formatting.
                    if (w[i + 1] == '&') { sb.Append(found); i++; }
                    else if (w[i + 1] == 'c') { sb.Append(DocModel.Clipboard?.Text ?? ""); i++; }
                    else sb.Append(Caret(w, ref i, out _) ?? "^");
                }
                else sb.Append(c);
            }
            string s = sb.ToString();
            if (MatchCase || MatchWildcards || s.Length == 0 || w.Contains("^&")) return s;
            var letters = found.Where(char.IsLetter).ToList();
            if (letters.Count > 1 && letters.All(char.IsUpper)) return s.ToUpper(CultureInfo.CurrentCulture);
            if (letters.Count > 0 && char.IsUpper(letters[0]) && char.IsLower(s[0])) return char.ToUpper(s[0], CultureInfo.CurrentCulture) + s.Substring(1);
            return s;
        }

        // ---- Word's search syntax ----

        static readonly Dictionary<char, string> Codes = new Dictionary<char, string>
        {
            ['p'] = "\r", ['t'] = "\t", ['l'] = "\v", ['m'] = "\f", ['n'] = "\x0E", ['s'] = "\u00A0", ['~'] = "\x1E", ['-'] = "\x1F",
            ['+'] = "\u2014", ['='] = "\u2013", ['b'] = "\f", ['%'] = "\u00A7", ['v'] = "\u00B6", ['e'] = "\x02", ['f'] = "\x02",
            ['2'] = "\x02", ['d'] = "\x13", ['g'] = "\x01", ['a'] = "\x05", ['^'] = "^", ['i'] = "\u2026", ['j'] = "\u2026",
            ['q'] = "\u2005", ['r'] = "\u200F", ['h'] = "\u200E", ['x'] = "\u200C", ['o'] = "\u200C", ['z'] = "\u200D", ['y'] = "\u200D",
        };

        static readonly Dictionary<char, string> Classes = new Dictionary<char, string>
        {
            ['?'] = ".", ['#'] = "[0-9]", ['$'] = @"\p{L}", ['w'] = "[ \t\u00A0\u3000]+",
        };

        /// <summary>Reads a ^ code at w[i] (i moves to its last character): the character(s) it stands for, or null;
        /// cls receives a regular-expression class for ^?, ^#, ^$ and ^w.</summary>
        static string Caret(string w, ref int i, out string cls)
        {
            cls = null;
            if (i + 1 >= w.Length) return null;
            char k = w[i + 1];
            int j = i + 1;
            if (k == 'u' && j + 1 < w.Length && char.IsDigit(w[j + 1])) j++;
            if (char.IsDigit(w[j]) && !(k == '2' && (j + 1 >= w.Length || !char.IsDigit(w[j + 1]))))
            {
                int n = 0, end = j;
                while (end < w.Length && char.IsDigit(w[end]) && end - j < 5) n = n * 10 + (w[end++] - '0');
                i = end - 1;
                // The digits are read as a Unicode value, so ^0150 gives character 150. Word reads
                // ^0nnn as a code in the Windows ANSI code page instead.
                return ((char)n).ToString();
            }
            if (Classes.TryGetValue(k, out cls)) { i++; return null; }
            // ^e and ^f both give character 2 here, so each one finds footnote and endnote marks
            // alike. Word tells the two kinds of mark apart.
            if (Codes.TryGetValue(k, out var lit)) { i++; return lit; }
            return null;
        }

        public static string PlainPattern(string w)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < w.Length; i++)
            {
                if (w[i] == '^')
                {
                    int at = i;
                    string lit = Caret(w, ref i, out string cls);
                    if (cls != null) { sb.Append(cls); continue; }
                    if (lit != null) { sb.Append(Regex.Escape(lit)); continue; }
                    i = at;
                }
                sb.Append(Regex.Escape(w[i].ToString()));
            }
            return sb.ToString();
        }

        /// <summary>Word's wildcards as a .NET pattern: ? any character, * any run (shortest), @ one or more,
        /// {n,m} counts, [abc] [a-z] [!x] sets, &lt; and &gt; word start and end, ( ) groups, \ escapes, ^ codes.</summary>
        public static string WildcardPattern(string w)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < w.Length; i++)
            {
                char c = w[i];
                switch (c)
                {
                    case '\\': sb.Append(Regex.Escape(i + 1 < w.Length ? w[++i].ToString() : "\\")); break;
                    case '?': sb.Append('.'); break;
                    case '*': sb.Append(".*?"); break;
                    case '@': sb.Append('+'); break;
                    case '<': sb.Append(@"(?<![\p{L}\p{N}_])(?=[\p{L}\p{N}_])"); break;
                    case '>': sb.Append(@"(?<=[\p{L}\p{N}_])(?![\p{L}\p{N}_])"); break;
                    case '(': case ')': sb.Append(c); break;
                    case '{':
                    {
                        int j = w.IndexOf('}', i);
                        if (j < 0) { sb.Append(@"\{"); break; }
                        sb.Append('{').Append(w.Substring(i + 1, j - i - 1).Replace(';', ',')).Append('}');
                        i = j;
                        break;
                    }
                    case '[':
                    {
                        int j = i + 1;
                        var set = new StringBuilder("[");
                        if (j < w.Length && w[j] == '!') { set.Append('^'); j++; }
                        for (; j < w.Length && w[j] != ']'; j++)
                        {
                            char d = w[j];
                            if (d == '^' && j + 1 < w.Length)
                            {
                                int k = j;
                                string lit = Caret(w, ref k, out _);
                                if (lit != null) { set.Append(Regex.Escape(lit).Replace("]", @"\]")); j = k; continue; }
                            }
                            if (d == '\\' && j + 1 < w.Length) d = w[++j];
                            set.Append(d == '-' ? "-" : Regex.Escape(d.ToString()).Replace("]", @"\]").Replace("^", @"\^").Replace("-", @"\-"));
                        }
                        if (j >= w.Length) { sb.Append(@"\["); break; }
                        sb.Append(set).Append(']');
                        i = j;
                        break;
                    }
                    // With wildcards this stub still turns ^p into a paragraph mark. Word rejects
                    // ^p when wildcards are on and needs ^13 instead.
                    case '^':
                    {
                        int at = i;
                        string lit = Caret(w, ref i, out string cls);
                        if (cls != null) sb.Append(cls);
                        else if (lit != null) sb.Append(Regex.Escape(lit));
                        else { i = at; sb.Append(@"\^"); }
                        break;
                    }
                    default: sb.Append(Regex.Escape(c.ToString())); break;
                }
            }
            return sb.ToString();
        }
    }
}
