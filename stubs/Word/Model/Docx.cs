// Stand-in for Microsoft Word's document (the engine behind the object model's interfaces): reading and writing
// .docx. The package and its parts go through DocumentFormat.OpenXml; each part's XML is read and written with
// System.Xml.Linq. Saving rewrites the parts the model holds (body, notes, comments, headers and footers,
// settings' trackRevisions, core properties) and keeps every other part of the file as it was.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;

namespace Microsoft.Office.Interop.Word.Model
{
    public static class Docx
    {
        static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        static readonly XNamespace A = "http://schemas.openxmlformats.org/drawingml/2006/main";
        static readonly XNamespace WP = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>What saving needs from the file the document came from.</summary>
        internal sealed class Package
        {
            public byte[] Bytes;
            public XElement SectPr;
            public readonly Dictionary<Story, string> Parts = new Dictionary<Story, string>();
        }

        static string At(XElement e, string name) => e?.Attribute(W + name)?.Value ?? e?.Attribute(name)?.Value;
        static bool On(XElement e) { var v = At(e, "val"); return v == null || v == "1" || v == "true" || v == "on"; }
        static float Num(string v, float div) => v == null ? 0 : float.Parse(v, Inv) / div;

        static readonly string[] Highlights = "none black blue cyan green magenta red yellow white darkBlue darkCyan darkGreen darkMagenta darkRed darkYellow darkGray lightGray".Split(' ');
        static readonly Dictionary<string, int> Underlines = "none:0 single:1 words:2 double:3 dotted:4 thick:6 dash:7 dotDash:9 dotDotDash:10 wave:11 dottedHeavy:20 dashedHeavy:23 dashDotHeavy:25 dashDotDotHeavy:26 wavyHeavy:27 dashLong:39 wavyDouble:43 dashLongHeavy:55"
            .Split(' ').ToDictionary(x => x.Split(':')[0], x => int.Parse(x.Split(':')[1], Inv));
        static readonly string[] Aligns = "left center right both distribute".Split(' ');
        static readonly string[] TabAligns = "left center right decimal bar".Split(' ');
        static readonly string[] Leaders = "none dot hyphen underscore heavy middleDot".Split(' ');
        static readonly string[] Emphasis = "none dot comma circle underDot".Split(' ');
        static readonly string[] TightWraps = "none allLines firstAndLastLine firstLineOnly lastLineOnly".Split(' ');

        static int ColorOf(string hex)
        {
            if (hex == null || hex == "auto" || hex.Length != 6) return PropSet.Auto;
            int v = int.Parse(hex, NumberStyles.HexNumber, Inv);
            return (v >> 16 & 0xFF) | (v & 0xFF00) | (v & 0xFF) << 16;
        }

        static string HexOf(int c) => c == PropSet.Auto ? "auto" : $"{c & 0xFF:X2}{c >> 8 & 0xFF:X2}{c >> 16 & 0xFF:X2}";

        // ================= reading =================

        public static DocModel Load(string path)
        {
            var bytes = File.ReadAllBytes(path);
            var doc = new DocModel { FullName = Path.GetFullPath(path) };
            var pk = new Package { Bytes = bytes };
            doc.suspend++;
            using (var ms = new MemoryStream(bytes))
            using (var pkg = WordprocessingDocument.Open(ms, false))
            {
                var main = pkg.MainDocumentPart;
                var rd = new Reader(doc, main);
                doc.Styles = rd.Styles(main.StyleDefinitionsPart);
                if (main.NumberingDefinitionsPart != null) ReadLists(doc, Xml(main.NumberingDefinitionsPart));
                var body = Xml(main).Element(W + "body");
                rd.Read(doc.Main, body.Elements());
                pk.SectPr = body.Element(W + "sectPr");
                rd.Notes(main.FootnotesPart, Story.Footnotes, "footnote");
                rd.Notes(main.EndnotesPart, Story.Endnotes, "endnote");
                rd.Comments(main.WordprocessingCommentsPart);
                // Headers and footers are read only from the body's last sectPr, and only from the
                // first reference of each type in it. A section break inside a paragraph keeps its
                // sectPr only as a raw value, so its own headers and footers are never read. Word
                // keeps headers and footers for each section.
                foreach (var hf in pk.SectPr?.Elements().Where(x => x.Name == W + "headerReference" || x.Name == W + "footerReference") ?? new XElement[0])
                {
                    bool header = hf.Name.LocalName == "headerReference";
                    string kind = At(hf, "type") ?? "default";
                    int type = kind == "even" ? (header ? 6 : 8) : kind == "first" ? (header ? 10 : 11) : (header ? 7 : 9);
                    string id = hf.Attribute(XName.Get("id", "http://schemas.openxmlformats.org/officeDocument/2006/relationships"))?.Value;
                    if (id == null || doc.StoryOf(type) != null) continue;
                    var st = doc.StoryOf(type, true);
                    rd.Read(st, Xml(main.GetPartById(id)).Elements());
                    pk.Parts[st] = id;
                }
                var settings = main.DocumentSettingsPart != null ? Xml(main.DocumentSettingsPart) : null;
                doc.TrackRevisions = settings?.Element(W + "trackRevisions") is XElement tr && On(tr);
                if (At(settings?.Element(W + "defaultTabStop"), "val") is string tab) doc.DefaultTabStop = Num(tab, 20);
                var pp = pkg.PackageProperties;
                void prop(string k, string v) { if (!string.IsNullOrEmpty(v)) doc.Properties[k] = v; }
                prop("Author", pp.Creator); prop("Last Author", pp.LastModifiedBy); prop("Title", pp.Title); prop("Subject", pp.Subject);
                prop("Keywords", pp.Keywords); prop("Comments", pp.Description); prop("Category", pp.Category);
            }
            foreach (var st in doc.Stories.ToList())
                if (st.Length == 0 || !Story.IsParaEnd(st.T[st.Length - 1]) || st.C[st.Length - 1].Is(CharData.InTable))
                    st.RawInsert(st.Length, "\r", new[] { new CharData { F = doc.Styles.BaseFont("Normal"), P = PropSet.Empty.With("Style", "Normal") } });
            doc.Package = pk;
            doc.suspend--;
            doc.Saved = true;
            return doc;
        }

        static void ReadLists(DocModel doc, XElement x)
        {
            var abs = x.Elements(W + "abstractNum").ToDictionary(a => At(a, "abstractNumId") ?? "", a => a.Elements(W + "lvl").ToDictionary(
                l => int.Parse(At(l, "ilvl") ?? "0", Inv), l => new[] { At(l.Element(W + "numFmt"), "val") ?? "decimal", At(l.Element(W + "lvlText"), "val") ?? "", At(l.Element(W + "start"), "val") ?? "1" }));
            foreach (var n in x.Elements(W + "num"))
                if (abs.TryGetValue(At(n.Element(W + "abstractNumId"), "val") ?? "", out var levels) && int.TryParse(At(n, "numId"), out int id)) doc.Lists[id] = levels;
        }

        static XElement Xml(OpenXmlPart part)
        {
            using (var s = part.GetStream(FileMode.Open, FileAccess.Read)) return XDocument.Load(s).Root;
        }

        sealed class Reader
        {
            readonly DocModel doc;
            readonly MainDocumentPart main;
            StyleSheet styles;
            Story st;
            PropSet baseF = PropSet.Empty;
            Rev ins, del;
            object owner;
            bool inTable;
            readonly Dictionary<string, DocNote> notes = new Dictionary<string, DocNote>();
            readonly Dictionary<string, Tuple<string, Story, int>> marks = new Dictionary<string, Tuple<string, Story, int>>();
            readonly Dictionary<string, LiveRange> scopes = new Dictionary<string, LiveRange>();
            string minorFont = "Calibri", majorFont = "Calibri Light";

            public Reader(DocModel d, MainDocumentPart m)
            {
                doc = d; main = m;
                var theme = m.ThemePart == null ? null : Xml(m.ThemePart);
                minorFont = theme?.Descendants(A + "minorFont").Elements(A + "latin").Select(x => At(x, "typeface")).FirstOrDefault() ?? minorFont;
                majorFont = theme?.Descendants(A + "majorFont").Elements(A + "latin").Select(x => At(x, "typeface")).FirstOrDefault() ?? majorFont;
            }

            void Add(char c, CharData d)
            {
                if (inTable) d.Flags |= CharData.InTable;
                st.T.Append(c);
                st.C.Add(Story.Canon(d));
            }

            public void Read(Story story, IEnumerable<XElement> els)
            {
                var keep = st;
                st = story;
                Blocks(els);
                st = keep;
            }

            void Blocks(IEnumerable<XElement> els)
            {
                foreach (var e in els)
                    switch (e.Name.LocalName)
                    {
                        case "p": Para(e, false); break;
                        case "tbl": Table(e); break;
                        case "sdt": Blocks(e.Elements(W + "sdtContent").Elements()); break;
                        case "customXml": case "ins": case "del": case "moveFrom": case "moveTo": Blocks(e.Elements()); break;
                        case "bookmarkStart": case "bookmarkEnd": case "commentRangeStart": case "commentRangeEnd": Inline(new[] { e }); break;
                    }
            }

            void Para(XElement p, bool cellEnd)
            {
                var pPr = p.Element(W + "pPr");
                string style = styles.ById(At(pPr?.Element(W + "pStyle"), "val"))?.Name ?? DefaultStyle;
                baseF = styles.BaseFont(style);
                var para = styles.BasePara(style).With(ParaValues(pPr)).With("Style", style);
                Inline(p.Elements());
                var mark = pPr?.Element(W + "rPr");
                var d = new CharData { F = Font(mark, baseF), P = para };
                if (mark?.Element(W + "ins") != null) d.Ins = Rev(1, mark.Element(W + "ins"));
                if (mark?.Element(W + "del") != null) d.Del = Rev(2, mark.Element(W + "del"));
                Add(cellEnd ? '\a' : '\r', d);
            }

            string DefaultStyle => styles.DefaultParaName;

            void Table(XElement tbl)
            {
                // A table inside a table cell is flattened here: the inner cells' contents become
                // paragraphs of the outer cell, so the nested table is gone and is saved as plain
                // paragraphs. Word keeps a nested table as a table.
                if (inTable)
                {
                    foreach (var tc in Kids(tbl, "tr").SelectMany(tr => Kids(tr, "tc"))) Blocks(tc.Elements());
                    return;
                }
                inTable = true;
                var tblPr = tbl.Element(W + "tblPr");
                var grid = tbl.Element(W + "tblGrid");
                foreach (var tr in Kids(tbl, "tr"))
                {
                    foreach (var tc in Kids(tr, "tc"))
                    {
                        var kids = tc.Elements().Where(x => x.Name != W + "tcPr").ToList();
                        var last = kids.LastOrDefault(x => x.Name == W + "p");
                        foreach (var k in kids) if (k == last) Para(k, true); else Blocks(new[] { k });
                        if (last == null) Add('\a', new CharData { F = baseF, P = PropSet.Empty });
                        var tcPr = tc.Element(W + "tcPr");
                        var d = st.C[st.Length - 1];
                        d.P = (d.P ?? PropSet.Empty).With("TcPr", tcPr);
                        var w = tcPr?.Element(W + "tcW");
                        if (w != null && At(w, "type") == "dxa") d.P = d.P.With("Width", Num(At(w, "w"), 20));
                        st.C[st.Length - 1] = Story.Canon(d);
                    }
                    var trPr = tr.Element(W + "trPr");
                    var h = trPr?.Element(W + "trHeight");
                    var rp = PropSet.Empty.With("TrPr", trPr).With("TblPr", tblPr).With("TblGrid", grid);
                    if (h != null) rp = rp.With("Height", Num(At(h, "val"), 20)).With("HeightRule", At(h, "hRule") == "exact" ? 2 : At(h, "hRule") == "auto" ? 0 : 1);
                    Add('\a', new CharData { F = baseF, P = rp, Flags = CharData.RowEnd });
                }
                inTable = false;
            }

            /// <summary>The children named name, looking through content controls and custom XML around them.</summary>
            static IEnumerable<XElement> Kids(XElement e, string name) => e.Elements().SelectMany(k => k.Name == W + name ? new[] { k }
                : k.Name.LocalName == "sdt" ? Kids(k.Element(W + "sdtContent") ?? k, name) : k.Name.LocalName == "customXml" ? Kids(k, name) : new XElement[0]);

            void Inline(IEnumerable<XElement> els)
            {
                foreach (var e in els)
                {
                    string id = At(e, "id");
                    switch (e.Name.LocalName)
                    {
                        case "r": Run(e); break;
                        case "ins": case "moveTo": { var k = ins; ins = Rev(e.Name.LocalName == "ins" ? 1 : 15, e); Inline(e.Elements()); ins = k; break; }
                        case "del": case "moveFrom": { var k = del; del = Rev(e.Name.LocalName == "del" ? 2 : 14, e); Inline(e.Elements()); del = k; break; }
                        case "hyperlink":
                        {
                            string rid = e.Attribute(XName.Get("id", "http://schemas.openxmlformats.org/officeDocument/2006/relationships"))?.Value;
                            string uri = rid == null ? null : main.HyperlinkRelationships.FirstOrDefault(r => r.Id == rid)?.Uri.OriginalString;
                            string code = " HYPERLINK " + (uri != null ? "\"" + uri + "\" " : "") + (At(e, "anchor") is string an ? "\\l \"" + an + "\" " : "");
                            Field(code, e.Elements());
                            break;
                        }
                        case "fldSimple": Field(At(e, "instr") ?? "", e.Elements()); break;
                        case "sdt": Inline(e.Elements(W + "sdtContent").Elements()); break;
                        case "smartTag": case "customXml": case "dir": case "bdo": Inline(e.Elements()); break;
                        // An equation becomes a single object character here, so its text is not
                        // part of the story. In Word, an equation's characters are part of the
                        // range's text.
                        case "oMath": case "oMathPara": Add('\x01', new CharData { F = baseF, Ins = ins, Del = del, Obj = new DocShape(doc) { Xml = new XElement(e), Inline = true, Bare = true } }); break;
                        case "bookmarkStart": marks["b" + id] = Tuple.Create(At(e, "name"), st, st.Length); break;
                        case "bookmarkEnd":
                            if (marks.TryGetValue("b" + id, out var b) && b.Item2 == st && b.Item1 != null)
                                doc.Bookmarks.Add(new DocBookmark(doc, b.Item1, st.Range(b.Item3, st.Length)));
                            break;
                        case "commentRangeStart": marks["c" + id] = Tuple.Create("", st, st.Length); break;
                        case "commentRangeEnd":
                            if (marks.TryGetValue("c" + id, out var c) && c.Item2 == st) scopes[id] = st.Range(c.Item3, st.Length);
                            break;
                    }
                }
            }

            void Field(string code, IEnumerable<XElement> result)
            {
                var d = new CharData { F = baseF, Ins = ins, Del = del };
                Add('\x13', d);
                foreach (char ch in code) Add(ch, d);
                Add('\x14', d);
                Inline(result);
                Add('\x15', d);
            }

            Rev Rev(int type, XElement e) =>
                new Rev(type, At(e, "author"), DateTime.TryParse(At(e, "date"), Inv, DateTimeStyles.AdjustToUniversal, out var dt) ? dt : DateTime.MinValue);

            void Run(XElement r)
            {
                var rPr = r.Element(W + "rPr");
                var d = new CharData { F = Font(rPr, baseF), Ins = ins, Del = del };
                if (rPr?.Element(W + "rPrChange") is XElement ch) { d.Fmt = Rev(3, ch); d.OldF = Font(ch.Element(W + "rPr"), baseF); }
                foreach (var c in r.Elements())
                {
                    var x = d;
                    switch (c.Name.LocalName)
                    {
                        case "t": case "delText": case "instrText": case "delInstrText": foreach (char k in c.Value) Add(k, d); break;
                        case "tab": case "ptab": Add('\t', d); break;
                        case "br": Add(At(c, "type") == "page" ? '\f' : At(c, "type") == "column" ? '\x0E' : '\v', d); break;
                        case "cr": Add('\v', d); break;
                        case "noBreakHyphen": Add('\x1E', d); break;
                        case "softHyphen": Add('\x1F', d); break;
                        case "sym":
                            x.F = d.F.With("Name", At(c, "font"));
                            Add((char)int.Parse(At(c, "char") ?? "20", NumberStyles.HexNumber, Inv), x);
                            break;
                        case "fldChar":
                            string t = At(c, "fldCharType");
                            Add(t == "begin" ? '\x13' : t == "separate" ? '\x14' : '\x15', d);
                            break;
                        case "footnoteReference": case "endnoteReference":
                        {
                            int type = c.Name.LocalName[0] == 'f' ? Story.Footnotes : Story.Endnotes;
                            string key = type + ":" + At(c, "id");
                            if (!notes.TryGetValue(key, out var n)) { notes[key] = n = new DocNote(doc, doc.StoryOf(type, true)); doc.notes.Add(n); }
                            x.Obj = n;
                            Add('\x02', x);
                            break;
                        }
                        case "footnoteRef": case "endnoteRef": x.Obj = owner; Add('\x02', x); break;
                        case "annotationRef": x.Obj = owner; Add('\x05', x); break;
                        case "commentReference": marks["r" + At(c, "id")] = Tuple.Create("", st, st.Length); break;
                        case "drawing": case "pict": case "object": case "AlternateContent": x.Obj = Shape(c); Add('\x01', x); break;
                    }
                }
            }

            DocShape Shape(XElement x)
            {
                var sh = new DocShape(doc)
                {
                    Xml = new XElement(x),
                    Inline = x.Descendants(WP + "inline").Any() || x.Name.LocalName == "object",
                    Name = x.Descendants(WP + "docPr").Select(e => (string)e.Attribute("name")).FirstOrDefault() ?? "",
                };
                var box = x.Descendants(W + "txbxContent").FirstOrDefault();
                if (box != null)
                {
                    sh.TextStory = new Story(doc, Story.TextFrame) { Owner = sh };
                    doc.Stories.Add(sh.TextStory);
                    var keep = Tuple.Create(baseF, ins, del, inTable);
                    inTable = false; ins = del = null;
                    Read(sh.TextStory, box.Elements());
                    baseF = keep.Item1; ins = keep.Item2; del = keep.Item3; inTable = keep.Item4;
                }
                return sh;
            }

            public void Notes(OpenXmlPart part, int type, string tag)
            {
                if (part == null) return;
                foreach (var fn in Xml(part).Elements(W + tag))
                {
                    if (At(fn, "type") != null && At(fn, "type") != "normal" || !notes.TryGetValue(type + ":" + At(fn, "id"), out var n)) continue;
                    Body(n.Story, n, '\x02', fn.Elements());
                }
            }

            public void Comments(OpenXmlPart part)
            {
                if (part == null) return;
                foreach (var ce in Xml(part).Elements(W + "comment"))
                {
                    string id = At(ce, "id");
                    if (!scopes.TryGetValue(id, out var scope))
                        scope = marks.TryGetValue("r" + id, out var r) ? r.Item2.Range(r.Item3, r.Item3) : doc.Main.Range(0, 0);
                    var c = new DocComment(doc, scope) { Author = At(ce, "author") ?? "", Initial = At(ce, "initials") ?? "", Date = Rev(0, ce).Date };
                    doc.Comments.Add(c);
                    Body(doc.StoryOf(Story.Comments, true), c, '\x05', ce.Elements());
                }
            }

            void Body(Story story, object who, char mark, IEnumerable<XElement> els)
            {
                int start = story.Length;
                owner = who;
                Read(story, els);
                owner = null;
                if (!Enumerable.Range(start, story.Length - start).Any(i => story.C[i].Obj == who))
                {
                    story.T.Insert(start, mark);
                    story.C.Insert(start, Story.Canon(new CharData { F = story.Length > start + 1 ? story.C[start + 1].F : baseF, Obj = who }));
                }
                if (story.Length == start + 1) { story.T.Append('\r'); story.C.Add(Story.Canon(new CharData { F = baseF, P = PropSet.Empty })); }
            }

            // ---- formatting ----

            PropSet Font(XElement rPr, PropSet b)
            {
                if (rPr == null) return b;
                var f = b;
                var cs = styles.ById(At(rPr.Element(W + "rStyle"), "val"));
                if (cs != null) f = f.With(styles.CharFont(cs.Name)).With("CharStyle", cs.Name);
                return f.With(FontValues(rPr));
            }

            string Theme(string t) => t == null ? null : t.StartsWith("major") ? majorFont : minorFont;

            PropSet FontValues(XElement rPr)
            {
                var v = new Dictionary<string, object>();
                foreach (var c in rPr?.Elements() ?? new XElement[0])
                {
                    string val = At(c, "val");
                    switch (c.Name.LocalName)
                    {
                        // Only one font name is kept, taken from ascii or hAnsi or from their
                        // theme font; eastAsia and cs fonts are dropped. Word keeps Name,
                        // NameFarEast and NameBi apart.
                        case "rFonts": if ((At(c, "ascii") ?? At(c, "hAnsi") ?? Theme(At(c, "asciiTheme") ?? At(c, "hAnsiTheme"))) is string name) v["Name"] = name; break;
                        case "b": v["Bold"] = On(c); break;
                        case "i": v["Italic"] = On(c); break;
                        case "caps": v["AllCaps"] = On(c); break;
                        case "smallCaps": v["SmallCaps"] = On(c); break;
                        case "strike": v["StrikeThrough"] = On(c); break;
                        case "dstrike": v["DoubleStrikeThrough"] = On(c); break;
                        case "vanish": v["Hidden"] = On(c); break;
                        case "outline": v["Outline"] = On(c); break;
                        case "shadow": v["Shadow"] = On(c); break;
                        case "emboss": v["Emboss"] = On(c); break;
                        case "imprint": v["Engrave"] = On(c); break;
                        case "color": v["Color"] = ColorOf(val); break;
                        case "highlight": v["Highlight"] = Math.Max(0, Array.IndexOf(Highlights, val)); break;
                        case "u":
                            v["Underline"] = val != null && Underlines.TryGetValue(val, out int u) ? u : 1;
                            if (At(c, "color") != null) v["UnderlineColor"] = ColorOf(At(c, "color"));
                            break;
                        case "vertAlign": v["Superscript"] = val == "superscript"; v["Subscript"] = val == "subscript"; break;
                        case "sz": v["Size"] = Num(val, 2); break;
                        case "spacing": v["Spacing"] = Num(val, 20); break;
                        case "w": v["Scaling"] = (int)Num(val, 1); break;
                        case "position": v["Position"] = Num(val, 2); break;
                        case "kern": v["Kerning"] = Num(val, 2); break;
                        case "em": v["EmphasisMark"] = Math.Max(0, Array.IndexOf(Emphasis, val)); break;
                    }
                }
                return PropSet.From(v);
            }

            static PropSet ParaValues(XElement pPr)
            {
                var v = new Dictionary<string, object>();
                foreach (var c in pPr?.Elements() ?? new XElement[0])
                {
                    string val = At(c, "val");
                    switch (c.Name.LocalName)
                    {
                        case "jc": v["Alignment"] = Math.Max(0, Array.IndexOf(Aligns, val == "start" ? "left" : val == "end" ? "right" : val)); break;
                        case "ind":
                            if ((At(c, "left") ?? At(c, "start")) is string l) v["LeftIndent"] = Num(l, 20);
                            if ((At(c, "right") ?? At(c, "end")) is string r) v["RightIndent"] = Num(r, 20);
                            if (At(c, "firstLine") is string fl) v["FirstLineIndent"] = Num(fl, 20);
                            if (At(c, "hanging") is string hg) v["FirstLineIndent"] = -Num(hg, 20);
                            break;
                        case "spacing":
                            if (At(c, "before") is string sb) v["SpaceBefore"] = Num(sb, 20);
                            if (At(c, "after") is string sa) v["SpaceAfter"] = Num(sa, 20);
                            if (At(c, "line") is string ln)
                            {
                                string rule = At(c, "lineRule") ?? "auto";
                                int n = int.Parse(ln, Inv);
                                v["LineSpacingRule"] = rule == "exact" ? 4 : rule == "atLeast" ? 3 : n == 240 ? 0 : n == 360 ? 1 : n == 480 ? 2 : 5;
                                v["LineSpacing"] = rule == "auto" ? n / 20f : n / 20f;
                            }
                            break;
                        case "keepNext": v["KeepWithNext"] = On(c); break;
                        case "keepLines": v["KeepTogether"] = On(c); break;
                        case "pageBreakBefore": v["PageBreakBefore"] = On(c); break;
                        case "widowControl": v["WidowControl"] = On(c); break;
                        case "mirrorIndents": v["MirrorIndents"] = On(c); break;
                        case "textboxTightWrap": v["TextboxTightWrap"] = Math.Max(0, Array.IndexOf(TightWraps, val)); break;
                        case "outlineLvl": v["OutlineLevel"] = int.Parse(val, Inv) + 1; break;
                        case "tabs":
                            v["Tabs"] = string.Join(";", c.Elements(W + "tab").Where(t => At(t, "val") != "clear").Select(t =>
                                Num(At(t, "pos"), 20).ToString(Inv) + ":" + Math.Max(0, Array.IndexOf(TabAligns, At(t, "val") == "start" ? "left" : At(t, "val") == "end" ? "right" : At(t, "val"))) + ":" + Math.Max(0, Array.IndexOf(Leaders, At(t, "leader")))));
                            break;
                        case "numPr":
                            v["NumId"] = int.Parse(At(c.Element(W + "numId"), "val") ?? "0", Inv);
                            v["ListLevel"] = int.Parse(At(c.Element(W + "ilvl"), "val") ?? "0", Inv) + 1;
                            break;
                        case "sectPr": v["SectPr"] = c; break;
                    }
                }
                return PropSet.From(v);
            }

            public StyleSheet Styles(StyleDefinitionsPart part)
            {
                if (part == null) return styles = StyleSheet.Default();
                var x = Xml(part);
                styles = new StyleSheet();
                var dd = x.Element(W + "docDefaults");
                styles.DefaultFont = PropSet.Empty.With("Name", "Times New Roman").With("Size", 10f).With(FontValues(dd?.Element(W + "rPrDefault")?.Element(W + "rPr")));
                styles.DefaultPara = ParaValues(dd?.Element(W + "pPrDefault")?.Element(W + "pPr"));
                foreach (var s in x.Elements(W + "style"))
                {
                    var def = new StyleDef
                    {
                        Id = At(s, "styleId"), Type = At(s, "type") ?? "paragraph", BasedOn = At(s.Element(W + "basedOn"), "val"),
                        Name = StyleSheet.DisplayName(At(s.Element(W + "name"), "val") ?? At(s, "styleId")),
                        Font = FontValues(s.Element(W + "rPr")), Para = ParaValues(s.Element(W + "pPr")),
                    };
                    if (def.Type == "paragraph" && At(s, "default") == "1") styles.DefaultParaId = def.Id;
                    styles.Styles.Add(def);
                }
                return styles;
            }
        }

        // ================= writing =================

        public static void Save(DocModel doc, string path)
        {
            var result = Build(doc, null);
            File.WriteAllBytes(path, result);
            if (doc.Package == null) doc.Package = new Package();
            doc.Package.Bytes = result;
        }

        /// <summary>Range.WordOpenXML / Document.WordOpenXML: the document (or, for a range, its paragraphs) as a
        /// flat package (pkg:package with every XML part inline).</summary>
        public static string FlatOpc(DocModel doc, LiveRange range = null)
        {
            XNamespace pkg = "http://schemas.microsoft.com/office/2006/xmlPackage";
            var x = new XElement(pkg + "package", new XAttribute(XNamespace.Xmlns + "pkg", pkg.NamespaceName));
            using (var ms = new MemoryStream(Build(doc, range)))
            using (var zip = global::System.IO.Packaging.Package.Open(ms, FileMode.Open, FileAccess.Read))
                foreach (var part in zip.GetParts())
                {
                    // A part that is not XML, such as an image, makes XDocument.Load throw and is
                    // left out of the flat package here. Word's WordOpenXML includes such parts as
                    // pkg:binaryData.
                    XElement data;
                    using (var s = part.GetStream())
                        try { data = new XElement(pkg + "xmlData", XDocument.Load(s).Root); }
                        catch (XmlException) { continue; }
                    x.Add(new XElement(pkg + "part", new XAttribute(pkg + "name", part.Uri.ToString()), new XAttribute(pkg + "contentType", part.ContentType), data));
                }
            return new XDocument(new XDeclaration("1.0", "UTF-8", "yes"), new XProcessingInstruction("mso-application", "progid=\"Word.Document\""), x).ToString();
        }

        /// <summary>Range.XML: the paragraphs and tables the range touches in Word 2003 XML (wordDocument, body, sect).</summary>
        public static string WordML(DocModel doc, LiveRange range)
        {
            XNamespace w3 = "http://schemas.microsoft.com/office/word/2003/wordml", wx = "http://schemas.microsoft.com/office/word/2003/auxHint";
            var st = range.Story;
            int from = st.ParaStart(range.Start), to = Math.Min(st.Length, st.ParaEnd(Math.Max(range.Start, range.End - 1)) + 1);
            XElement conv(XElement e) => new XElement(e.Name.Namespace == W ? w3 + (e.Name.LocalName == "vMerge" ? "vmerge" : e.Name.LocalName) : e.Name,
                e.Attributes().Where(a => !a.IsNamespaceDeclaration).Select(a => a.Name.Namespace == W ? new XAttribute(w3 + a.Name.LocalName, a.Value) : a),
                e.Nodes().Select(n => n is XElement c ? conv(c) : n));
            var body = new Writer(doc).Blocks(st, from, to).Select(conv);
            return new XElement(w3 + "wordDocument", new XAttribute(XNamespace.Xmlns + "w", w3.NamespaceName), new XAttribute(XNamespace.Xmlns + "wx", wx.NamespaceName),
                new XElement(w3 + "body", new XElement(wx + "sect", body))).ToString();
        }

        static byte[] Build(DocModel doc, LiveRange range)
        {
            byte[] result;
            using (var ms = new MemoryStream())
            {
                var old = doc.Package?.Bytes;
                if (old != null) ms.Write(old, 0, old.Length);
                using (var pkg = old != null ? WordprocessingDocument.Open(ms, true) : WordprocessingDocument.Create(ms, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
                {
                    var main = pkg.MainDocumentPart ?? pkg.AddMainDocumentPart();
                    var wr = new Writer(doc);
                    var root = old != null ? Xml(main) : new XElement(W + "document", new XAttribute(XNamespace.Xmlns + "w", W.NamespaceName),
                        new XAttribute(XNamespace.Xmlns + "r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships"));
                    root.RemoveNodes();
                    var sect = doc.Package?.SectPr ?? new XElement(W + "sectPr", new XElement(W + "pgSz", new XAttribute(W + "w", 11906), new XAttribute(W + "h", 16838)),
                        new XElement(W + "pgMar", new[] { "top", "right", "bottom", "left", "header", "footer", "gutter" }.Select((k, i) => new XAttribute(W + k, i < 4 ? 1440 : i < 6 ? 708 : 0))));
                    var st = range?.Story ?? doc.Main;
                    int from = range == null ? 0 : st.ParaStart(range.Start), to = range == null ? st.Length : Math.Min(st.Length, st.ParaEnd(Math.Max(range.Start, range.End - 1)) + 1);
                    root.Add(new XElement(W + "body", wr.Blocks(st, from, to, range == null), new XElement(sect)));
                    Feed(main, root);
                    // A styles part that already exists is kept exactly as it was read, so the
                    // model's StyleSheet is written only for a file that has none. Word writes its
                    // current styles on every save.
                    if (main.StyleDefinitionsPart == null) Feed(main.AddNewPart<StyleDefinitionsPart>(), wr.StylesXml());
                    wr.NotesPart(main, Story.Footnotes, "footnote", main.FootnotesPart);
                    wr.NotesPart(main, Story.Endnotes, "endnote", main.EndnotesPart);
                    wr.CommentsPart(main);
                    foreach (var kv in doc.Package?.Parts ?? new Dictionary<Story, string>())
                    {
                        var part = main.GetPartById(kv.Value);
                        var x = Xml(part);
                        x.RemoveNodes();
                        x.Add(wr.Blocks(kv.Key, 0, kv.Key.Length, true));
                        Feed(part, x);
                    }
                    var settings = main.DocumentSettingsPart;
                    if (settings != null || doc.TrackRevisions)
                    {
                        var x = settings != null ? Xml(settings) : new XElement(W + "settings", new XAttribute(XNamespace.Xmlns + "w", W.NamespaceName));
                        x.Elements(W + "trackRevisions").Remove();
                        // defaultTabStop is updated only when the settings already hold that
                        // element, so a changed DefaultTabStop is lost for a file without it. Word
                        // writes defaultTabStop into settings on save.
                        if (x.Element(W + "defaultTabStop") is XElement dt) dt.SetAttributeValue(W + "val", (int)Math.Round(doc.DefaultTabStop * 20));
                        if (doc.TrackRevisions)
                        {
                            var next = x.Elements().FirstOrDefault(e => " doNotTrackMoves doNotTrackFormatting documentProtection autoFormatOverride defaultTabStop autoHyphenation characterSpacingControl compat docVars rsids mathPr themeFontLang clrSchemeMapping shapeDefaults decimalSymbol listSeparator ".Contains(" " + e.Name.LocalName + " "));
                            var tr = new XElement(W + "trackRevisions");
                            if (next != null) next.AddBeforeSelf(tr); else x.Add(tr);
                        }
                        Feed(settings ?? main.AddNewPart<DocumentSettingsPart>(), x);
                    }
                    var pp = pkg.PackageProperties;
                    string prop(string k) => doc.RemovePersonalInformation && (k == "Author" || k == "Last Author") ? "" : doc.Properties.TryGetValue(k, out var v) ? v : null;
                    pp.Creator = prop("Author"); pp.LastModifiedBy = prop("Last Author"); pp.Title = prop("Title"); pp.Subject = prop("Subject");
                    pp.Keywords = prop("Keywords"); pp.Description = prop("Comments"); pp.Category = prop("Category");
                    pp.Modified = DateTime.UtcNow;
                    if (old == null) pp.Created = DateTime.UtcNow;
                }
                result = ms.ToArray();
            }
            return result;
        }

        static void Feed(OpenXmlPart part, XElement root)
        {
            using (var s = new MemoryStream())
            {
                new XDocument(new XDeclaration("1.0", "UTF-8", "yes"), root).Save(s);
                s.Position = 0;
                part.FeedData(s);
            }
        }

        sealed class Writer
        {
            readonly DocModel doc;
            readonly StyleSheet styles;
            readonly Dictionary<object, int> ids = new Dictionary<object, int>();
            readonly Dictionary<Story, Dictionary<int, List<XElement>>> events = new Dictionary<Story, Dictionary<int, List<XElement>>>();
            readonly Dictionary<Story, bool[]> instr = new Dictionary<Story, bool[]>();
            int revId = 1;

            public Writer(DocModel d)
            {
                doc = d; styles = d.Styles;
                foreach (int type in new[] { Story.Footnotes, Story.Endnotes })
                {
                    int k = 1;
                    foreach (var n in d.NotesOf(type)) ids[n] = k++;
                }
                int c = 0;
                foreach (var cm in d.Comments) ids[cm] = c++;
            }

            string Author(string a) => doc.RemovePersonalInformation ? "Author" : a;

            XElement RevEl(string name, Rev r) => new XElement(W + name, new XAttribute(W + "id", revId++), new XAttribute(W + "author", Author(r.Author)),
                r.Date == DateTime.MinValue ? null : new XAttribute(W + "date", r.Date.ToString("yyyy-MM-ddTHH:mm:ssZ", Inv)));

            Dictionary<int, List<XElement>> Events(Story st)
            {
                if (events.TryGetValue(st, out var ev)) return ev;
                events[st] = ev = new Dictionary<int, List<XElement>>();
                void add(int p, XElement x, bool first = false) { if (!ev.TryGetValue(p, out var l)) ev[p] = l = new List<XElement>(); if (first) l.Insert(0, x); else l.Add(x); }
                int id = 0;
                foreach (var b in doc.Bookmarks.Where(b => b.Range.Story == st))
                {
                    add(b.Range.Start, new XElement(W + "bookmarkStart", new XAttribute(W + "id", id), new XAttribute(W + "name", b.Name)));
                    add(b.Range.End, new XElement(W + "bookmarkEnd", new XAttribute(W + "id", id++)), true);
                }
                foreach (var c in doc.Comments.Where(c => c.Scope.Story == st))
                {
                    var cid = new XAttribute(W + "id", ids[c]);
                    add(c.Scope.Start, new XElement(W + "commentRangeStart", cid));
                    add(c.Scope.End, new XElement(W + "commentRangeEnd", cid));
                    add(c.Scope.End, new XElement(W + "r", new XElement(W + "rPr", new XElement(W + "rStyle", new XAttribute(W + "val", StyleId("Annotation Reference")))),
                        new XElement(W + "commentReference", cid)));
                }
                return ev;
            }

            bool[] Instr(Story st)
            {
                if (instr.TryGetValue(st, out var a)) return a;
                a = new bool[st.Length];
                var stack = new List<bool>();
                for (int i = 0; i < st.Length; i++)
                {
                    char c = st.T[i];
                    if (c == '\x13') stack.Add(true);
                    else if (c == '\x14' && stack.Count > 0) stack[stack.Count - 1] = false;
                    else if (c == '\x15' && stack.Count > 0) stack.RemoveAt(stack.Count - 1);
                    else a[i] = stack.Count > 0 && stack[stack.Count - 1];
                }
                return instr[st] = a;
            }

            string StyleId(string name) => styles.ByName(name)?.Id ?? new string((name ?? "").Where(char.IsLetterOrDigit).ToArray());

            public List<XElement> Blocks(Story st, int s, int e, bool whole = false)
            {
                var list = new List<XElement>();
                for (int i = s; i < e;)
                {
                    if (st.C[i].Is(CharData.InTable))
                    {
                        int j = i;
                        while (j < e && st.C[j].Is(CharData.InTable)) j++;
                        int k = j;
                        while (k > i && !st.C[k - 1].Is(CharData.RowEnd)) k--;
                        if (k > i) { list.Add(Table(st, i, k)); i = k; continue; }
                    }
                    int m = Math.Min(st.ParaEnd(i), e - 1);
                    list.Add(Para(st, i, m));
                    i = m + 1;
                }
                var ev = Events(st);
                var last = list.LastOrDefault(x => x.Name == W + "p");
                if (whole && last != null)
                    foreach (var p in ev.Keys.Where(p => p >= e).ToList()) { last.Add(ev[p]); ev.Remove(p); }
                return list;
            }

            XElement Table(Story st, int a, int b)
            {
                var rows = new List<XElement>();
                XElement tblPr = null, grid = null;
                int cols = 0, cs = a;
                var cells = new List<XElement>();
                for (int i = a; i < b; i++)
                {
                    if (st.T[i] != '\a' || !st.C[i].Is(CharData.InTable)) continue;
                    var p = st.C[i].P ?? PropSet.Empty;
                    if (!st.C[i].Is(CharData.RowEnd))
                    {
                        var tcPr = p["TcPr"] is XElement t ? new XElement(t) : new XElement(W + "tcPr");
                        if ((float)p.Get("Width", true) > 0)
                        {
                            tcPr.Elements(W + "tcW").Remove();
                            tcPr.AddFirst(new XElement(W + "tcW", new XAttribute(W + "w", (int)((float)p.Get("Width", true) * 20)), new XAttribute(W + "type", "dxa")));
                        }
                        var tc = new XElement(W + "tc", tcPr);
                        for (int k = cs; k <= i;) { int m = Math.Min(st.ParaEnd(k), i); tc.Add(Para(st, k, m)); k = m + 1; }
                        cells.Add(tc);
                        cs = i + 1;
                        continue;
                    }
                    tblPr = tblPr ?? p["TblPr"] as XElement;
                    grid = grid ?? p["TblGrid"] as XElement;
                    cols = Math.Max(cols, cells.Count);
                    var trPr = p["TrPr"] is XElement tp ? new XElement(tp) : new XElement(W + "trPr");
                    float h = (float)p.Get("Height", true);
                    trPr.Elements(W + "trHeight").Remove();
                    if (h > 0) trPr.Add(new XElement(W + "trHeight", new XAttribute(W + "val", (int)(h * 20)), new XAttribute(W + "hRule", new[] { "auto", "atLeast", "exact" }[Math.Max(0, Math.Min(2, (int)p.Get("HeightRule", true)))])));
                    rows.Add(new XElement(W + "tr", trPr.HasElements ? trPr : null, cells));
                    cells = new List<XElement>();
                    cs = i + 1;
                }
                var pr = tblPr != null ? new XElement(tblPr) : new XElement(W + "tblPr", new XElement(W + "tblW", new XAttribute(W + "w", 0), new XAttribute(W + "type", "auto")),
                    new XElement(W + "tblBorders", new[] { "top", "left", "bottom", "right", "insideH", "insideV" }.Select(n => new XElement(W + n, new XAttribute(W + "val", "single"), new XAttribute(W + "sz", 4), new XAttribute(W + "space", 0), new XAttribute(W + "color", "auto")))));
                var g = grid != null && grid.Elements(W + "gridCol").Count() == cols ? new XElement(grid)
                    : new XElement(W + "tblGrid", Enumerable.Range(0, cols).Select(_ => new XElement(W + "gridCol", new XAttribute(W + "w", 9000 / Math.Max(1, cols)))));
                return new XElement(W + "tbl", pr, g, rows);
            }

            XElement Para(Story st, int ps, int m)
            {
                var d = st.C[m];
                var P = d.P ?? PropSet.Empty;
                string style = P.Get("Style", true) as string;
                var mark = RPr(d.F, styles.BaseFont(style), false, d.Ins != null ? RevEl("ins", d.Ins) : null, d.Del != null ? RevEl("del", d.Del) : null);
                var p = new XElement(W + "p", PPr(P, style, mark));
                var ev = Events(st);
                var baseF = styles.BaseFont(style);
                var ins = Instr(st);
                for (int i = ps; i <= m;)
                {
                    if (ev.TryGetValue(i, out var l)) { p.Add(l); ev.Remove(i); }
                    if (i == m) break;
                    if (st.C[i].Obj is DocShape bare && bare.Bare) { p.Add(new XElement(bare.Xml)); i++; continue; }
                    int j = i + 1;
                    if (st.C[i].Obj == null)
                        while (j < m && Same(st.C[i], st.C[j]) && ins[j] == ins[i] && st.C[j].Obj == null && !ev.ContainsKey(j)) j++;
                    XElement run = Run(st, i, j, baseF, ins[i]);
                    if (st.C[i].Del != null) { var w = RevEl(st.C[i].Del.Type == 14 ? "moveFrom" : "del", st.C[i].Del); w.Add(run); run = w; }
                    if (st.C[i].Ins != null) { var w = RevEl(st.C[i].Ins.Type == 15 ? "moveTo" : "ins", st.C[i].Ins); w.Add(run); run = w; }
                    p.Add(run);
                    i = j;
                }
                return p;
            }

            static bool Same(CharData a, CharData b) => ReferenceEquals(a.F, b.F) && a.Ins == b.Ins && a.Del == b.Del && a.Fmt == b.Fmt && ReferenceEquals(a.OldF, b.OldF);

            XElement Run(Story st, int a, int b, PropSet baseF, bool code)
            {
                var d = st.C[a];
                bool del = d.Del != null;
                XElement change = null;
                if (d.Fmt != null) { change = RevEl("rPrChange", d.Fmt); change.Add(RPr(d.OldF ?? baseF, baseF, false) ?? new XElement(W + "rPr")); }
                var r = new XElement(W + "r", RPr(d.F, baseF, false, change));
                var text = new global::System.Text.StringBuilder();
                void flush()
                {
                    if (text.Length == 0) return;
                    r.Add(new XElement(W + (code ? (del ? "delInstrText" : "instrText") : del ? "delText" : "t"), new XAttribute(XNamespace.Xml + "space", "preserve"), text.ToString()));
                    text.Clear();
                }
                for (int i = a; i < b; i++)
                {
                    char c = st.T[i];
                    XElement x = null;
                    switch (c)
                    {
                        case '\t': x = new XElement(W + "tab"); break;
                        case '\v': x = new XElement(W + "br"); break;
                        case '\f': x = new XElement(W + "br", new XAttribute(W + "type", "page")); break;
                        case '\x0E': x = new XElement(W + "br", new XAttribute(W + "type", "column")); break;
                        case '\x1E': x = new XElement(W + "noBreakHyphen"); break;
                        case '\x1F': x = new XElement(W + "softHyphen"); break;
                        case '\x13': case '\x14': case '\x15':
                            x = new XElement(W + "fldChar", new XAttribute(W + "fldCharType", c == '\x13' ? "begin" : c == '\x14' ? "separate" : "end"));
                            break;
                        default:
                            if (st.C[i].Obj is DocNote n)
                                x = st == doc.Main ? new XElement(W + (n.Story.Type == Story.Footnotes ? "footnoteReference" : "endnoteReference"), new XAttribute(W + "id", ids.TryGetValue(n, out int id) ? id : 0))
                                    : new XElement(W + (n.Story.Type == Story.Footnotes ? "footnoteRef" : "endnoteRef"));
                            else if (st.C[i].Obj is DocComment) x = new XElement(W + "annotationRef");
                            else if (st.C[i].Obj is DocShape sh) x = ShapeXml(sh);
                            else if (XmlConvert.IsXmlChar(c) && (c >= ' ' || c == '\n')) { text.Append(c); continue; }
                            break;
                    }
                    flush();
                    if (x != null) r.Add(x);
                }
                flush();
                return r;
            }

            XElement ShapeXml(DocShape sh)
            {
                var x = new XElement(sh.Xml);
                if (sh.TextStory != null)
                    foreach (var box in x.Descendants(W + "txbxContent").ToList())
                    {
                        box.RemoveNodes();
                        instr.Remove(sh.TextStory);
                        box.Add(Blocks(sh.TextStory, 0, sh.TextStory.Length));
                    }
                return x;
            }

            static XElement On(string name, bool v) => new XElement(W + name, v ? null : new XAttribute(W + "val", 0));

            /// <summary>rPr for f where it differs from b (all of f's own values when own is set).</summary>
            XElement RPr(PropSet f, PropSet b, bool own, params XElement[] extra)
            {
                var els = new List<XElement>(extra.Where(x => x != null && x.Name.LocalName != "rPrChange"));
                string cs = f.Get("CharStyle") as string;
                if (!string.IsNullOrEmpty(cs)) { els.Add(new XElement(W + "rStyle", new XAttribute(W + "val", StyleId(cs)))); b = b.With(styles.CharFont(cs)); }
                bool diff(string k) => own ? f[k] != null : !Equals(f.Get(k), b.Get(k));
                // Because reading keeps a single font name, that one name is written to ascii,
                // hAnsi and cs alike. A file that had different complex-script or East Asian fonts
                // comes back with them replaced or dropped.
                if (diff("Name")) els.Add(new XElement(W + "rFonts", new[] { "ascii", "hAnsi", "cs" }.Select(a => new XAttribute(W + a, f.Get("Name")))));
                foreach (var kv in new[] { "b:Bold", "i:Italic", "caps:AllCaps", "smallCaps:SmallCaps", "strike:StrikeThrough", "dstrike:DoubleStrikeThrough", "outline:Outline", "shadow:Shadow", "emboss:Emboss", "imprint:Engrave", "vanish:Hidden" })
                {
                    string k = kv.Substring(kv.IndexOf(':') + 1);
                    if (diff(k)) els.Add(On(kv.Substring(0, kv.IndexOf(':')), true.Equals(f.Get(k))));
                }
                XElement val(string n, object v) => new XElement(W + n, new XAttribute(W + "val", v));
                if (diff("Color")) els.Add(val("color", HexOf((int)f.Get("Color"))));
                if (diff("Spacing")) els.Add(val("spacing", (int)Math.Round((float)f.Get("Spacing") * 20)));
                if (diff("Scaling")) els.Add(val("w", f.Get("Scaling")));
                if (diff("Kerning")) els.Add(val("kern", (int)Math.Round((float)f.Get("Kerning") * 2)));
                if (diff("Position")) els.Add(val("position", (int)Math.Round((float)f.Get("Position") * 2)));
                if (diff("Size")) { int hp = (int)Math.Round((float)f.Get("Size") * 2); els.Add(val("sz", hp)); els.Add(val("szCs", hp)); }
                if (diff("Highlight")) els.Add(val("highlight", Highlights[Math.Max(0, Math.Min(16, (int)f.Get("Highlight")))]));
                if (diff("Underline") || diff("UnderlineColor"))
                    els.Add(new XElement(W + "u", new XAttribute(W + "val", Underlines.FirstOrDefault(u => u.Value == (int)f.Get("Underline")).Key ?? "single"),
                        (int)f.Get("UnderlineColor") == PropSet.Auto ? null : new XAttribute(W + "color", HexOf((int)f.Get("UnderlineColor")))));
                if (diff("Superscript") || diff("Subscript"))
                    els.Add(val("vertAlign", true.Equals(f.Get("Superscript")) ? "superscript" : true.Equals(f.Get("Subscript")) ? "subscript" : "baseline"));
                if (diff("EmphasisMark")) els.Add(val("em", Emphasis[Math.Max(0, Math.Min(4, (int)f.Get("EmphasisMark")))]));
                els.AddRange(extra.Where(x => x != null && x.Name.LocalName == "rPrChange"));
                return els.Count == 0 ? null : new XElement(W + "rPr", els);
            }

            XElement PPr(PropSet p, string style, XElement mark, bool own = false)
            {
                var b = own ? PropSet.Empty : styles.BasePara(style);
                var els = new List<XElement>();
                bool diff(string k) => own ? p[k] != null : !Equals(p.Get(k, true), b.Get(k, true));
                XElement val(string n, object v) => new XElement(W + n, new XAttribute(W + "val", v));
                int tw(string k) => (int)Math.Round((float)p.Get(k, true) * 20);
                if (!own && style != null && StyleId(style) != styles.DefaultParaId) els.Add(val("pStyle", StyleId(style)));
                foreach (var kv in new[] { "keepNext:KeepWithNext", "keepLines:KeepTogether", "pageBreakBefore:PageBreakBefore", "widowControl:WidowControl" })
                {
                    string k = kv.Substring(kv.IndexOf(':') + 1);
                    if (diff(k)) els.Add(On(kv.Substring(0, kv.IndexOf(':')), true.Equals(p.Get(k, true))));
                }
                if (diff("NumId") || diff("ListLevel"))
                    els.Add(new XElement(W + "numPr", new XElement(W + "ilvl", new XAttribute(W + "val", Math.Max(0, (p.Get("ListLevel", true) as int? ?? 1) - 1))),
                        new XElement(W + "numId", new XAttribute(W + "val", p.Get("NumId", true) as int? ?? 0))));
                if (diff("Tabs"))
                    els.Add(new XElement(W + "tabs", ((string)p.Get("Tabs", true)).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(t => t.Split(':')).Select(t =>
                        new XElement(W + "tab", new XAttribute(W + "val", TabAligns[Math.Min(4, int.Parse(t[1], Inv))]), new XAttribute(W + "leader", Leaders[Math.Min(5, int.Parse(t[2], Inv))]),
                            new XAttribute(W + "pos", (int)Math.Round(float.Parse(t[0], Inv) * 20))))));
                if (diff("SpaceBefore") || diff("SpaceAfter") || diff("LineSpacing") || diff("LineSpacingRule"))
                {
                    int rule = (int)p.Get("LineSpacingRule", true);
                    int line = rule == 0 ? 240 : rule == 1 ? 360 : rule == 2 ? 480 : tw("LineSpacing");
                    els.Add(new XElement(W + "spacing", new XAttribute(W + "before", tw("SpaceBefore")), new XAttribute(W + "after", tw("SpaceAfter")),
                        new XAttribute(W + "line", line), new XAttribute(W + "lineRule", rule == 4 ? "exact" : rule == 3 ? "atLeast" : "auto")));
                }
                if (diff("LeftIndent") || diff("RightIndent") || diff("FirstLineIndent"))
                {
                    int fl = tw("FirstLineIndent");
                    els.Add(new XElement(W + "ind", new XAttribute(W + "left", tw("LeftIndent")), new XAttribute(W + "right", tw("RightIndent")),
                        new XAttribute(W + (fl < 0 ? "hanging" : "firstLine"), Math.Abs(fl))));
                }
                if (diff("MirrorIndents")) els.Add(On("mirrorIndents", true.Equals(p.Get("MirrorIndents", true))));
                if (diff("Alignment")) els.Add(val("jc", Aligns[Math.Max(0, Math.Min(4, (int)p.Get("Alignment", true)))]));
                if (diff("TextboxTightWrap")) els.Add(val("textboxTightWrap", TightWraps[Math.Max(0, Math.Min(4, (int)p.Get("TextboxTightWrap", true)))]));
                if (diff("OutlineLevel") && (int)p.Get("OutlineLevel", true) < 10) els.Add(val("outlineLvl", (int)p.Get("OutlineLevel", true) - 1));
                if (mark != null) els.Add(mark);
                if (p["SectPr"] is XElement sect) els.Add(new XElement(sect));
                return els.Count == 0 ? null : new XElement(W + "pPr", els);
            }

            public XElement StylesXml()
            {
                var f = styles.DefaultFont;
                // Every style name except Normal and Default Paragraph Font is written in lower
                // case, custom styles included. Word lower-cases only the built-in style names and
                // writes custom names as they were given.
                return new XElement(W + "styles", new XAttribute(XNamespace.Xmlns + "w", W.NamespaceName),
                    new XElement(W + "docDefaults", new XElement(W + "rPrDefault", new XElement(W + "rPr",
                        new XElement(W + "rFonts", new[] { "ascii", "hAnsi", "cs", "eastAsia" }.Select(a => new XAttribute(W + a, f.Get("Name")))),
                        new XElement(W + "sz", new XAttribute(W + "val", (int)((float)f.Get("Size") * 2))))), new XElement(W + "pPrDefault")),
                    styles.Styles.Select(s => new XElement(W + "style", new XAttribute(W + "type", s.Type), new XAttribute(W + "styleId", s.Id),
                        s.Id == "Normal" || s.Id == "DefaultParagraphFont" ? new XAttribute(W + "default", 1) : null,
                        new XElement(W + "name", new XAttribute(W + "val", s.Name == "Normal" || s.Name == "Default Paragraph Font" ? s.Name : s.Name.ToLowerInvariant())),
                        s.BasedOn == null ? null : new XElement(W + "basedOn", new XAttribute(W + "val", s.BasedOn)),
                        PPr(s.Para, null, null, true), RPr(s.Font, PropSet.Empty, true))));
            }

            public void NotesPart(MainDocumentPart main, int type, string tag, OpenXmlPart part)
            {
                var list = doc.NotesOf(type);
                if (part == null && list.Count == 0) return;
                var x = part != null ? Xml(part) : new XElement(W + tag + "s", new XAttribute(XNamespace.Xmlns + "w", W.NamespaceName));
                var seps = x.Elements(W + tag).Where(e => At(e, "type") != null && At(e, "type") != "normal").ToList();
                if (seps.Count == 0)
                    seps = new[] { "separator:-1", "continuationSeparator:0" }.Select(k => new XElement(W + tag, new XAttribute(W + "type", k.Split(':')[0]), new XAttribute(W + "id", k.Split(':')[1]),
                        new XElement(W + "p", new XElement(W + "r", new XElement(W + k.Split(':')[0]))))).ToList();
                x.RemoveNodes();
                x.Add(seps);
                foreach (var n in list)
                {
                    var body = n.Range;
                    if (body == null) continue;
                    x.Add(new XElement(W + tag, new XAttribute(W + "id", ids[n]), Blocks(n.Story, body.Start - 1, Math.Min(n.Story.Length, body.End + 1))));
                }
                if (part == null)
                {
                    part = type == Story.Footnotes ? (OpenXmlPart)main.AddNewPart<FootnotesPart>() : main.AddNewPart<EndnotesPart>();
                }
                Feed(part, x);
            }

            public void CommentsPart(MainDocumentPart main)
            {
                var part = main.WordprocessingCommentsPart;
                if (part == null && doc.Comments.Count == 0) return;
                var x = part != null ? Xml(part) : new XElement(W + "comments", new XAttribute(XNamespace.Xmlns + "w", W.NamespaceName));
                x.RemoveNodes();
                foreach (var c in doc.Comments)
                {
                    var body = c.Range;
                    if (body == null) continue;
                    x.Add(new XElement(W + "comment", new XAttribute(W + "id", ids[c]), new XAttribute(W + "author", Author(c.Author)),
                        new XAttribute(W + "date", c.Date.ToString("yyyy-MM-ddTHH:mm:ssZ", Inv)), new XAttribute(W + "initials", doc.RemovePersonalInformation ? "A" : c.Initial),
                        Blocks(body.Story, body.Start - 1, Math.Min(body.Story.Length, body.End + 1))));
                }
                Feed(part ?? main.AddNewPart<WordprocessingCommentsPart>(), x);
            }
        }
    }
}
