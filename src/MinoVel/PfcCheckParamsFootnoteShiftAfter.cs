/*
 * Holds the settings of the check that shifts footnotes after punctuation: a highlight colour, a
 * default action, a string of punctuation marks and the uncheck-all flag. Equals and the two
 * operators compare all four values, GetHashCode mixes them, and Clone returns a separate copy.
 */
using JaldeNia;

namespace MinoVel {
    internal class PfcCheckParamsFootnoteShiftAfter : System.IEquatable<PfcCheckParamsFootnoteShiftAfter>, ICloneable<PfcCheckParamsFootnoteShiftAfter> {
        // конкретные свойства
        public int HighlightColor { get; set; }
        public PfcDefaultFootnoteShiftAfterAction DefaultAction { get; set; }
        /// <summary>
        /// Compared ordinally and case-sensitively by Equals; null is a valid value and equals only
        /// another null.
        /// </summary>
        public string PunctuationMarks { get; set; }

        // для всех проверок
        public bool DefaultUncheckAll { get; set; }

        // для IEquatable и всего, что с ним связано; нужно определить Equals и == и !=
        public bool Equals(PfcCheckParamsFootnoteShiftAfter other) {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // PunctuationMarks is compared last, so the cheaper value comparisons settle most
            // mismatches first.
            return this.HighlightColor == other.HighlightColor && this.DefaultAction == other.DefaultAction && this.DefaultUncheckAll == other.DefaultUncheckAll && this.PunctuationMarks == other.PunctuationMarks;
        }
        public override bool Equals(object obj) {
            PfcCheckParamsFootnoteShiftAfter other = obj as PfcCheckParamsFootnoteShiftAfter;
            if (other == null) return false;
            return Equals(other);
        }   // override Equals
        public static bool operator == (PfcCheckParamsFootnoteShiftAfter item1, PfcCheckParamsFootnoteShiftAfter item2) {
            if ((object)item1 == null || (object)item2 == null) return object.Equals(item1, item2);
            return item1.Equals(item2);
        }
        public static bool operator != (PfcCheckParamsFootnoteShiftAfter item1, PfcCheckParamsFootnoteShiftAfter item2) {
            if ((object)item1 == null || (object)item2 == null) return !object.Equals(item1, item2);
            return !item1.Equals(item2);
        }
        public override int GetHashCode() {
            int hash = 17;
            hash = hash * 23 + this.HighlightColor.GetHashCode();
            hash = hash * 23 + this.DefaultAction.GetHashCode();
            hash = hash * 23 + this.DefaultUncheckAll.GetHashCode();
            // When the string is null, this step is skipped entirely rather than adding 0. Two
            // null objects still get the same hash, so equality and hashing stay consistent.
            if (this.PunctuationMarks != null) hash = hash * 23 + this.PunctuationMarks.GetHashCode();

            // The properties are settable, so an instance changed after being stored as a
            // dictionary key will no longer be found under its old hash.
            return hash;
        }
        // для ICloneable
        public PfcCheckParamsFootnoteShiftAfter Clone() {
            // The copy shares the punctuation string with the source, which is harmless because
            // strings cannot change.
            return (PfcCheckParamsFootnoteShiftAfter)this.MemberwiseClone();
        }
        object System.ICloneable.Clone() {
            return this.Clone();
        }
    }   // konec klassa PfcCheckParamsFootnoteShiftAfter
}
