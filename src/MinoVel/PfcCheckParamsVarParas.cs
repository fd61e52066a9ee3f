/*
 * Holds the settings of the check on variable paragraphs: a highlight colour, a default action, a
 * font-size normalization choice and the uncheck-all flag. Equality compares these four, the
 * operators wrap it with null handling, GetHashCode combines the same values, and Clone returns a
 * copy of them.
 */
using JaldeNia;

namespace MinoVel {

    internal class PfcCheckParamsVarParas : System.IEquatable<PfcCheckParamsVarParas>, ICloneable<PfcCheckParamsVarParas> {
        // конкретные свойства
        public int HighlightColor { get; set; }
        public PfcDefaultVarParasAction DefaultAction { get; set; }
        public PfcFontSizeNormalization FontSizeNormalization { get; set; }

        // для всех проверок
        public bool DefaultUncheckAll { get; set; }

        // для IEquatable и всего, что с ним связано; нужно определить Equals и == и !=
        public bool Equals(PfcCheckParamsVarParas other) {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // FontSizeNormalization counts toward equality like the others, so changing only it
            // makes the settings unequal.
            return this.HighlightColor == other.HighlightColor && this.DefaultAction == other.DefaultAction && this.FontSizeNormalization == other.FontSizeNormalization && this.DefaultUncheckAll == other.DefaultUncheckAll;
        }
        public override bool Equals(object obj) {
            PfcCheckParamsVarParas other = obj as PfcCheckParamsVarParas;
            if (other == null) return false;
            return Equals(other);
        }   // override Equals
        public static bool operator == (PfcCheckParamsVarParas item1, PfcCheckParamsVarParas item2) {
            // Casting to object avoids calling this operator again. For example, with both sides
            // null, object.Equals(null, null) returns true.
            if ((object)item1 == null || (object)item2 == null) return object.Equals(item1, item2);
            return item1.Equals(item2);
        }
        public static bool operator != (PfcCheckParamsVarParas item1, PfcCheckParamsVarParas item2) {
            if ((object)item1 == null || (object)item2 == null) return !object.Equals(item1, item2);
            return !item1.Equals(item2);
        }
        public override int GetHashCode() {
            int hash = 17;
            // HighlightColor is an int and hashes to its own value. For colour 5, this step gives
            // 17*23 + 5 = 396, and the next property builds on that.
            hash = hash * 23 + this.HighlightColor.GetHashCode();
            hash = hash * 23 + this.DefaultAction.GetHashCode();
            hash = hash * 23 + this.FontSizeNormalization.GetHashCode();
            hash = hash * 23 + this.DefaultUncheckAll.GetHashCode();

            return hash;
        }
        // для ICloneable
        public PfcCheckParamsVarParas Clone() {
            // Returns a new object with the same property values, so editing it leaves the
            // original unchanged.
            return (PfcCheckParamsVarParas)this.MemberwiseClone();
        }
        object System.ICloneable.Clone() {
            return this.Clone();
        }
    }   // konec klassa PfcCheckParamsVarParas
}
