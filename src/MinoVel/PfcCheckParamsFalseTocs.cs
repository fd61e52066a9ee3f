/*
 * Holds the false-TOC check's settings: a highlight colour, a default action and the uncheck-all
 * flag. Equals, == and != compare all three values, and GetHashCode combines the same three, so
 * equal settings hash alike. Clone copies the values for independent editing.
 */
using JaldeNia;

namespace MinoVel {
    internal class PfcCheckParamsFalseTocs : System.IEquatable<PfcCheckParamsFalseTocs>, ICloneable<PfcCheckParamsFalseTocs> {
        // конкретные свойства
        public int HighlightColor { get; set; }
        public PfcDefaultFalseTocAction DefaultAction { get; set; }

        // для всех проверок
        public bool DefaultUncheckAll { get; set; }

        // для IEquatable и всего, что с ним связано; нужно определить Equals и == и !=
        public bool Equals(PfcCheckParamsFalseTocs other) {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // A property added to the class must be added here and in GetHashCode together;
            // otherwise equal objects could hash differently.
            return this.HighlightColor == other.HighlightColor && this.DefaultAction == other.DefaultAction && this.DefaultUncheckAll == other.DefaultUncheckAll;
        }
        public override bool Equals(object obj) {
            PfcCheckParamsFalseTocs other = obj as PfcCheckParamsFalseTocs;
            if (other == null) return false;
            return Equals(other);
        }   // override Equals
        public static bool operator == (PfcCheckParamsFalseTocs item1, PfcCheckParamsFalseTocs item2) {
            if ((object)item1 == null || (object)item2 == null) return object.Equals(item1, item2);
            return item1.Equals(item2);
        }
        public static bool operator != (PfcCheckParamsFalseTocs item1, PfcCheckParamsFalseTocs item2) {
            if ((object)item1 == null || (object)item2 == null) return !object.Equals(item1, item2);
            return !item1.Equals(item2);
        }
        public override int GetHashCode() {
            int hash = 17;
            // int hashes to itself and bool to 0 or 1. With colour 0, an action hash a and the
            // flag false, the result is (391*23 + a)*23 = 206839 + 23a.
            hash = hash * 23 + this.HighlightColor.GetHashCode();
            hash = hash * 23 + this.DefaultAction.GetHashCode();
            hash = hash * 23 + this.DefaultUncheckAll.GetHashCode();

            return hash;
        }
        // для ICloneable
        public PfcCheckParamsFalseTocs Clone() {
            // A shallow member copy. Changing a property on the clone only rebinds the clone's own
            // property.
            return (PfcCheckParamsFalseTocs)this.MemberwiseClone();
        }
        object System.ICloneable.Clone() {
            return this.Clone();
        }
    }   // konec klassa PfcCheckParamsFalseTocs
}
