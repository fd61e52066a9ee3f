/*
 * Holds the settings of the check that shifts footnotes before punctuation: a highlight colour, a
 * default action, the marks to look for and the uncheck-all flag. Its equality, hashing and
 * cloning use those four properties in the same way, so two objects built with the same values are
 * interchangeable as keys.
 */
using JaldeNia;

namespace MinoVel {
    internal class PfcCheckParamsFootnoteShiftBefore : System.IEquatable<PfcCheckParamsFootnoteShiftBefore>, ICloneable<PfcCheckParamsFootnoteShiftBefore> {
        // конкретные свойства
        public int HighlightColor { get; set; }
        public PfcDefaultFootnoteShiftBeforeAction DefaultAction { get; set; }
        public string PunctuationMarks { get; set; }

        // для всех проверок
        public bool DefaultUncheckAll { get; set; }

        // для IEquatable и всего, что с ним связано; нужно определить Equals и == и !=
        public bool Equals(PfcCheckParamsFootnoteShiftBefore other) {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // The string == operator does an ordinal, case-sensitive comparison, so "." followed
            // by "," differs from "," followed by "."; their order in PunctuationMarks matters.
            return this.HighlightColor == other.HighlightColor && this.DefaultAction == other.DefaultAction && this.DefaultUncheckAll == other.DefaultUncheckAll && this.PunctuationMarks == other.PunctuationMarks;
        }
        public override bool Equals(object obj) {
            PfcCheckParamsFootnoteShiftBefore other = obj as PfcCheckParamsFootnoteShiftBefore;
            if (other == null) return false;
            return Equals(other);
        }   // override Equals
        public static bool operator == (PfcCheckParamsFootnoteShiftBefore item1, PfcCheckParamsFootnoteShiftBefore item2) {
            if ((object)item1 == null || (object)item2 == null) return object.Equals(item1, item2);
            return item1.Equals(item2);
        }
        public static bool operator != (PfcCheckParamsFootnoteShiftBefore item1, PfcCheckParamsFootnoteShiftBefore item2) {
            // Negates the same null handling as ==, so a != b is always the opposite of a == b.
            if ((object)item1 == null || (object)item2 == null) return !object.Equals(item1, item2);
            return !item1.Equals(item2);
        }
        public override int GetHashCode() {
            int hash = 17;
            hash = hash * 23 + this.HighlightColor.GetHashCode();
            hash = hash * 23 + this.DefaultAction.GetHashCode();
            hash = hash * 23 + this.DefaultUncheckAll.GetHashCode();
            // A null string adds no step at all. For example, with colour 0, action hash a and the
            // flag false, the hash stays (391 + a)*529.
            if (this.PunctuationMarks != null) hash = hash * 23 + this.PunctuationMarks.GetHashCode();

            return hash;
        }
        // для ICloneable
        public PfcCheckParamsFootnoteShiftBefore Clone() {
            // ICloneable<PfcCheckParamsFootnoteShiftBefore> must extend System.ICloneable for the
            // explicit member below to compile. That member returns this typed copy.
            return (PfcCheckParamsFootnoteShiftBefore)this.MemberwiseClone();
        }
        object System.ICloneable.Clone() {
            return this.Clone();
        }
    }   // konec klassa PfcCheckParamsFootnoteShiftBefore
}
