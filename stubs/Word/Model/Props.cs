// Stand-in for Microsoft Word's document (the engine behind the object model's interfaces): formatting values.
// A PropSet is an immutable, shared set of named values (font or paragraph); a key it lacks has its default.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace Microsoft.Office.Interop.Word.Model
{
    public sealed class PropSet
    {
        public const int Undefined = 9999999, Toggle = 9999998, Auto = -16777216;
        static readonly Dictionary<string, PropSet> Pool = new Dictionary<string, PropSet>();
        readonly KeyValuePair<string, object>[] items;
        public static readonly PropSet Empty = Make(new KeyValuePair<string, object>[0]);

        /// <summary>Font keys (the names of Word's Font properties, plus Highlight and CharStyle) with Word's defaults.</summary>
        public static readonly Dictionary<string, object> FontDefaults = new Dictionary<string, object>
        {
            ["Name"] = "Calibri", ["Size"] = 11f, ["Bold"] = false, ["Italic"] = false, ["Underline"] = 0,
            ["UnderlineColor"] = Auto, ["Color"] = Auto, ["Highlight"] = 0, ["Hidden"] = false,
            ["StrikeThrough"] = false, ["DoubleStrikeThrough"] = false, ["SmallCaps"] = false, ["AllCaps"] = false,
            ["Superscript"] = false, ["Subscript"] = false, ["Spacing"] = 0f, ["Scaling"] = 100, ["Position"] = 0f,
            ["Kerning"] = 0f, ["EmphasisMark"] = 0, ["Animation"] = 0, ["Shadow"] = false, ["Outline"] = false,
            ["Emboss"] = false, ["Engrave"] = false, ["CharStyle"] = "",
            ["NameFarEast"] = "", ["SizeBi"] = 11f, ["DisableCharacterSpaceGrid"] = false,
            ["ShadingTexture"] = 0, ["ShadingFore"] = Auto, ["ShadingBack"] = Auto,
            ["ContextualAlternates"] = false, ["Ligatures"] = 0, ["NumberSpacing"] = 0, ["NumberForm"] = 0, ["StylisticSet"] = 0,
        };

        /// <summary>Paragraph keys (Word's ParagraphFormat names, Style, Tabs as "pos:align:leader;...") and the
        /// table keys kept on cell and row marks (Height, HeightRule, Width, PreferredWidth(Type), Alignment.Row,
        /// LeftIndent.Row, paddings; borders as "Border&lt;WdBorderType&gt;.LineStyle|LineWidth|Color").</summary>
        public static readonly Dictionary<string, object> ParaDefaults = new Dictionary<string, object>
        {
            ["Style"] = "Normal", ["Alignment"] = 0, ["LeftIndent"] = 0f, ["RightIndent"] = 0f, ["FirstLineIndent"] = 0f,
            ["SpaceBefore"] = 0f, ["SpaceAfter"] = 0f, ["LineSpacing"] = 12f, ["LineSpacingRule"] = 0, ["OutlineLevel"] = 10,
            ["KeepWithNext"] = false, ["KeepTogether"] = false, ["PageBreakBefore"] = false, ["WidowControl"] = true,
            ["Tabs"] = "", ["Height"] = 0f, ["HeightRule"] = 0, ["Width"] = 0f,
            ["CharacterUnitLeftIndent"] = 0f, ["CharacterUnitRightIndent"] = 0f, ["CharacterUnitFirstLineIndent"] = 0f,
            ["SpaceBeforeAuto"] = false, ["SpaceAfterAuto"] = false, ["LineUnitBefore"] = 0f, ["LineUnitAfter"] = 0f,
            ["NoLineNumber"] = false, ["Hyphenation"] = true, ["AutoAdjustRightIndent"] = true, ["DisableLineHeightGrid"] = false,
            ["FarEastLineBreakControl"] = true, ["WordWrap"] = true, ["HangingPunctuation"] = true,
            ["HalfWidthPunctuationOnTopOfLine"] = false, ["AddSpaceBetweenFarEastAndAlpha"] = true,
            ["AddSpaceBetweenFarEastAndDigit"] = true, ["BaseLineAlignment"] = 4, ["Orientation"] = 0,
            ["ShadingTexture"] = 0, ["ShadingFore"] = Auto, ["ShadingBack"] = Auto,
            ["PreferredWidth"] = 0f, ["PreferredWidthType"] = 1, ["Alignment.Row"] = 0, ["LeftIndent.Row"] = 0f,
            ["TopPadding"] = 0f, ["BottomPadding"] = 0f, ["MirrorIndents"] = false, ["TextboxTightWrap"] = 0,
        };

        PropSet canon;
        bool? hidden;
        PropSet(KeyValuePair<string, object>[] items) { this.items = items; }

        /// <summary>Font.Hidden, cached: text retrieval asks it of every character.</summary>
        public bool Hidden => hidden ?? (hidden = true.Equals(Get("Hidden"))).Value;

        /// <summary>The same values without those equal to the defaults, so equal formatting is one object.</summary>
        public PropSet Canon()
        {
            if (canon != null) return canon;
            var kept = items.Where(kv => !((FontDefaults.TryGetValue(kv.Key, out var d) || ParaDefaults.TryGetValue(kv.Key, out d)) && Equals(d, kv.Value))).ToArray();
            canon = kept.Length == items.Length ? this : Make(kept);
            canon.canon = canon;
            return canon;
        }

        static PropSet Make(KeyValuePair<string, object>[] sorted)
        {
            var sb = new StringBuilder();
            foreach (var kv in sorted) sb.Append(kv.Key).Append('=').Append(Sig(kv.Value)).Append('\u0001');
            string key = sb.ToString();
            lock (Pool)
            {
                if (!Pool.TryGetValue(key, out var p)) Pool[key] = p = new PropSet(sorted);
                return p;
            }
        }

        static string Sig(object v)
        {
            switch (v)
            {
                case string s: return "s" + s;
                case bool b: return b ? "T" : "F";
                case int i: return "i" + i;
                case float f: return "f" + f.ToString("R", CultureInfo.InvariantCulture);
                default: return "#" + RuntimeHelpers.GetHashCode(v);
            }
        }

        public object this[string key]
        {
            get
            {
                int lo = 0, hi = items.Length - 1;
                while (lo <= hi)
                {
                    int mid = (lo + hi) / 2, c = string.CompareOrdinal(items[mid].Key, key);
                    if (c == 0) return items[mid].Value;
                    if (c < 0) lo = mid + 1; else hi = mid - 1;
                }
                return null;
            }
        }

        public IEnumerable<KeyValuePair<string, object>> Items => items;

        /// <summary>A set with one value changed; null removes the key (back to the default).</summary>
        public PropSet With(string key, object value)
        {
            var d = items.ToDictionary(k => k.Key, k => k.Value);
            if (value == null) d.Remove(key); else d[key] = value;
            return Make(d.OrderBy(k => k.Key, StringComparer.Ordinal).ToArray());
        }

        /// <summary>This set with every value of <paramref name="over"/> laid on top.</summary>
        public PropSet With(PropSet over)
        {
            if (over == null || over.items.Length == 0) return this;
            var d = items.ToDictionary(k => k.Key, k => k.Value);
            foreach (var kv in over.items) d[kv.Key] = kv.Value;
            return Make(d.OrderBy(k => k.Key, StringComparer.Ordinal).ToArray());
        }

        public static PropSet From(IEnumerable<KeyValuePair<string, object>> values)
        {
            var d = new Dictionary<string, object>();
            foreach (var kv in values) if (kv.Value != null) d[kv.Key] = kv.Value;
            return Make(d.OrderBy(k => k.Key, StringComparer.Ordinal).ToArray());
        }

        /// <summary>The value with its default filled in (from the font or paragraph table).</summary>
        public object Get(string key, bool para = false)
        {
            var v = this[key];
            if (v != null) return v;
            (para ? ParaDefaults : FontDefaults).TryGetValue(key, out v);
            return v;
        }

        /// <summary>Converts a value as a caller gives it (Word's int booleans, doubles, enums) to the key's type.</summary>
        public static object Normalize(string key, object value, bool para = false)
        {
            if (value == null) return null;
            if (value is Enum) value = Convert.ToInt32(value, CultureInfo.InvariantCulture);
            if (!(para ? ParaDefaults : FontDefaults).TryGetValue(key, out var def)) return value;
            switch (def)
            {
                case bool _: return value is bool b ? b : Convert.ToInt32(value, CultureInfo.InvariantCulture) != 0;
                case float _: return Convert.ToSingle(value, CultureInfo.InvariantCulture);
                case int _: return value is bool bb ? (bb ? 1 : 0) : Convert.ToInt32(value, CultureInfo.InvariantCulture);
                case string _: return value.ToString();
            }
            return value;
        }

        /// <summary>Word's view of a value: booleans as -1/0, the rest as they are.</summary>
        public static object ToWord(object v) => v is bool b ? (b ? -1 : 0) : v;

        public override string ToString() => string.Join(", ", items.Select(k => k.Key + "=" + k.Value));
    }

    /// <summary>A revision mark shared by the characters it covers (Type is a WdRevisionType value).</summary>
    public sealed class Rev
    {
        public int Type;
        public string Author;
        public DateTime Date;
        public Rev(int type, string author, DateTime date) { Type = type; Author = author ?? ""; Date = date; }
    }

    /// <summary>Everything a character carries besides its code. P is set on paragraph, cell and row marks. The rare
    /// parts live in a shared record copied on change, so the per-character array stays small.</summary>
    public struct CharData
    {
        public const byte InTable = 1, RowEnd = 2, ShowCodes = 4;
        sealed class Extra { public PropSet P, OldF; public Rev Ins, Del, Fmt; public object Obj; public Extra Copy() => (Extra)MemberwiseClone(); }
        public PropSet F;
        Extra x;
        public byte Flags;
        Extra W() => x = x == null ? new Extra() : x.Copy();
        public PropSet P { get => x?.P; set { if (value != P) W().P = value; } }
        public PropSet OldF { get => x?.OldF; set { if (value != OldF) W().OldF = value; } }
        public Rev Ins { get => x?.Ins; set { if (value != Ins) W().Ins = value; } }
        public Rev Del { get => x?.Del; set { if (value != Del) W().Del = value; } }
        public Rev Fmt { get => x?.Fmt; set { if (value != Fmt) W().Fmt = value; } }
        /// <summary>What the character stands for: a DocNote (reference mark), a DocComment (its mark in the comments
        /// story) or a DocShape (a drawing, picture or text box kept from the file).</summary>
        public object Obj { get => x?.Obj; set { if (value != Obj) W().Obj = value; } }
        public bool Is(byte flag) => (Flags & flag) != 0;
    }

    /// <summary>A piece of formatted text (Range.FormattedText, the clipboard).</summary>
    public sealed class Fragment
    {
        public string Text;
        public CharData[] Chars;
    }
}
