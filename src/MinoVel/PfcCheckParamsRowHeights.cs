/*
 * Holds the row-heights check's settings: a highlight colour, a default action, the scope of rows
 * it acts on, and the uncheck-all flag. Two instances with the same four values are equal under
 * Equals, ==, != and GetHashCode alike. Clone supplies a copy to edit without changing the
 * original.
 */
using JaldeNia;

namespace MinoVel {
    internal class PfcCheckParamsRowHeights : System.IEquatable<PfcCheckParamsRowHeights>, ICloneable<PfcCheckParamsRowHeights> {
        // конкретные свойства
        public int HighlightColor { get; set; }
        public PfcDefaultRowHeightAction DefaultAction { get; set; }
        public PfcDefaultRowHeightScope RowScope { get; set; }

        // для всех проверок
        public bool DefaultUncheckAll { get; set; }

        // для IEquatable и всего, что с ним связано; нужно определить Equals и == и !=
        public bool Equals(PfcCheckParamsRowHeights other) {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // RowScope takes part in equality, so settings that differ only in scope are treated
            // as different.
            return this.HighlightColor == other.HighlightColor && this.DefaultAction == other.DefaultAction && this.RowScope == other.RowScope && this.DefaultUncheckAll == other.DefaultUncheckAll;
        }
        public override bool Equals(object obj) {
            PfcCheckParamsRowHeights other = obj as PfcCheckParamsRowHeights;
            if (other == null) return false;
            return Equals(other);
        }   // override Equals
        public static bool operator == (PfcCheckParamsRowHeights item1, PfcCheckParamsRowHeights item2) {
            if ((object)item1 == null || (object)item2 == null) return object.Equals(item1, item2);
            // Reached only when both sides are non-null; the instance Equals then short-circuits
            // on the first mismatched property.
            return item1.Equals(item2);
        }
        public static bool operator != (PfcCheckParamsRowHeights item1, PfcCheckParamsRowHeights item2) {
            if ((object)item1 == null || (object)item2 == null) return !object.Equals(item1, item2);
            return !item1.Equals(item2);
        }
        public override int GetHashCode() {
            int hash = 17;
            // Order matters: swapping two lines changes the hash, though Equals would still agree.
            // With colour 0 the hash is 391 after this line.
            hash = hash * 23 + this.HighlightColor.GetHashCode();
            hash = hash * 23 + this.DefaultAction.GetHashCode();
            hash = hash * 23 + this.RowScope.GetHashCode();
            hash = hash * 23 + this.DefaultUncheckAll.GetHashCode();

            return hash;
        }
        // для ICloneable
        public PfcCheckParamsRowHeights Clone() {
            // A shallow member copy; changing a property on it does not change the source.
            return (PfcCheckParamsRowHeights)this.MemberwiseClone();
        }
        object System.ICloneable.Clone() {
            return this.Clone();
        }
    }   // konec klassa PfcCheckParamsRowHeights
}
