// Stand-in for Microsoft Word's object model: what the classes behind the interfaces share (optional
// arguments, Word's collection errors, 1-based live collections, formatting read and written by key).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word.Model;

namespace Microsoft.Office.Interop.Word.Impl
{
    /// <summary>An object that Application.IsObjectValid can judge.</summary>
    internal interface IValid
    {
        bool Valid { get; }
    }

    internal static class Arg
    {
        /// <summary>An optional argument that the caller gave (not Type.Missing, not null).</summary>
        public static bool Given(object o) => o != null && !(o is global::System.Reflection.Missing);
        public static int Int(object o, int def) => Given(o) ? (o is bool b ? (b ? -1 : 0) : Convert.ToInt32(o, CultureInfo.InvariantCulture)) : def;
        public static bool Bool(object o, bool def) => Given(o) ? (o is bool b ? b : Convert.ToInt32(o, CultureInfo.InvariantCulture) != 0) : def;
        public static string Str(object o) => Given(o) ? Convert.ToString(o, CultureInfo.InvariantCulture) : null;

        /// <summary>Word's error for an index outside a collection (5941).</summary>
        public static COMException NoMember() => new COMException("The requested member of the collection does not exist.", unchecked((int)0x800A1735));
    }

    /// <summary>A Word collection over the engine's list, 1-based, read afresh after a change of the document (of
    /// its text only, for text units whose ranges follow formatting changes anyway) or of the owner's bounds;
    /// foreach gives the wrappers.</summary>
    internal class Coll<TItem, TWrap> : IEnumerable, IValid
    {
        readonly DocModel doc;
        readonly Func<List<TItem>> source;
        readonly Func<TItem, TWrap> wrap;
        readonly Func<object> key;
        readonly Func<int> version;
        List<TItem> items;
        int seen = -1;
        object lastKey;

        public Coll(DocModel doc, Func<List<TItem>> source, Func<TItem, TWrap> wrap, Func<object> key = null, Func<int> version = null)
        {
            this.doc = doc; this.source = source; this.wrap = wrap; this.key = key;
            this.version = version ?? (() => doc?.Version ?? -1);
        }

        protected List<TItem> Items
        {
            get
            {
                object k = key?.Invoke();
                int v = version();
                if (items == null || doc == null || v != seen || !Equals(k, lastKey))
                {
                    items = source();
                    seen = v;
                    lastKey = k;
                }
                return items;
            }
        }

        public int Count => Items.Count;
        public TWrap this[int Index] => Index >= 1 && Index <= Items.Count ? wrap(Items[Index - 1]) : throw Arg.NoMember();
        public TWrap Last => Items.Count > 0 ? wrap(Items[Items.Count - 1]) : throw Arg.NoMember();
        public IEnumerator GetEnumerator() => Items.ToList().Select(wrap).GetEnumerator();
        public bool Valid => doc == null || DocumentImpl.IsOpen(doc);
    }

    /// <summary>Formatting read and set by the engine's keys (PropSet names), in Word's form (-1/0, 9999999 when
    /// mixed or not set): a range's characters or paragraphs, a Find condition table, a table's or cell's values.</summary>
    internal abstract class Props
    {
        public abstract object Get(string key);
        public abstract void Set(string key, object value);
        /// <summary>The values set (a range: those its characters share), for Font = otherFont.</summary>
        public abstract IEnumerable<KeyValuePair<string, object>> Defined();
        public virtual void Reset() { }
        public virtual bool Valid => true;

        public int I(string k) => Convert.ToInt32(Get(k), CultureInfo.InvariantCulture);
        public float F(string k) => Convert.ToSingle(Get(k), CultureInfo.InvariantCulture);
        public string S(string k) => Get(k) as string ?? "";
        public bool B(string k) => Convert.ToInt32(Get(k), CultureInfo.InvariantCulture) == -1;

        public void CopyFrom(Props other)
        {
            if (other == null || ReferenceEquals(other, this)) return;
            foreach (var kv in other.Defined().ToList()) Set(kv.Key, kv.Value);
        }
    }

    internal sealed class RangeProps : Props
    {
        readonly LiveRange r;
        readonly bool para;
        public RangeProps(LiveRange r, bool para) { this.r = r; this.para = para; }
        public override object Get(string key) => para ? r.ParaValue(key) : r.FontValue(key);
        public override void Set(string key, object value) { if (para) r.SetPara(key, value); else r.SetFont(key, value); }
        public override IEnumerable<KeyValuePair<string, object>> Defined() =>
            (para ? PropSet.ParaDefaults : PropSet.FontDefaults).Keys.Where(k => k != "Style" && k != "CharStyle")
                .Select(k => new KeyValuePair<string, object>(k, para ? r.GetPara(k) : r.GetFont(k))).Where(kv => kv.Value != null).ToList();
        public override void Reset() { if (para) r.ResetPara(); else r.ResetFont(); }
        public override bool Valid => DocumentImpl.IsOpen(r.Doc);
    }

    internal sealed class DictProps : Props
    {
        readonly Dictionary<string, object> d;
        readonly bool para;
        readonly Action set;
        /// <summary>set runs after each value set (Find and Replacement: setting formatting turns Find.Format on).</summary>
        public DictProps(Dictionary<string, object> d, bool para = false, Action set = null) { this.d = d; this.para = para; this.set = set; }
        public override object Get(string key) => FindSpec.Get(d, key, para);
        public override void Set(string key, object value) { FindSpec.Set(d, key, value, para); if (d.ContainsKey(key)) set?.Invoke(); }
        public override IEnumerable<KeyValuePair<string, object>> Defined() => d.ToList();
        public override void Reset() => d.Clear();
    }

    /// <summary>Values kept on a table's row marks or a cell's mark (DocTable.Prop, DocCell.Prop).</summary>
    internal sealed class TableProps : Props
    {
        readonly Func<string, object> get;
        readonly Action<string, object> set;
        public TableProps(Func<string, object> get, Action<string, object> set) { this.get = get; this.set = set; }
        public override object Get(string key) => get(key) is object v ? PropSet.ToWord(v) : null;
        public override void Set(string key, object value) => set(key, value is Enum ? Convert.ToInt32(value, CultureInfo.InvariantCulture) : value);
        public override IEnumerable<KeyValuePair<string, object>> Defined() => new KeyValuePair<string, object>[0];
    }
}
