/*
 * Holds the settings of the excessive-spaces check (a highlight colour, flags for what to remove,
 * and the punctuation characters that spaces are removed around) and gives them value semantics.
 * Equals, the == and != operators and GetHashCode all use the same eight properties. Clone gives a
 * copy that can be edited without touching the source.
 */
using JaldeNia;

namespace MinoVel {
    internal class PfcCheckParamsExcessiveSpaces : System.IEquatable<PfcCheckParamsExcessiveSpaces>, ICloneable<PfcCheckParamsExcessiveSpaces> {
        // конкретные свойства
        public int HighlightColor { get; set; }
        public bool IndentFirstLine { get; set; }
        public bool RemoveAtStartEnd { get; set; }
        public bool RemoveBeforePunctuation { get; set; }
        /// <summary>
        /// Compared with the string == operator in Equals, so matching is ordinal and
        /// case-sensitive, and two null values count as equal.
        /// </summary>
        public string RemoveBeforePunctuationChars { get; set; }
        public bool RemoveAfterPunctuation { get; set; }
        public string RemoveAfterPunctuationChars { get; set; }

        // для всех проверок
        public bool DefaultUncheckAll { get; set; }

        // для IEquatable и всего, что с ним связано; нужно определить Equals и == и !=
        public bool Equals(PfcCheckParamsExcessiveSpaces other) {
            // This goes through the overloaded == below, which casts to object and so never comes
            // back here; a null argument yields false.
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Every property takes part. A new property must join this chain and GetHashCode, or
            // two settings that differ only in it will compare equal.
            return this.HighlightColor == other.HighlightColor
                && this.IndentFirstLine == other.IndentFirstLine
                && this.RemoveAtStartEnd == other.RemoveAtStartEnd
                && this.RemoveBeforePunctuation == other.RemoveBeforePunctuation
                && this.RemoveBeforePunctuationChars == other.RemoveBeforePunctuationChars
                && this.RemoveAfterPunctuation == other.RemoveAfterPunctuation
                && this.RemoveAfterPunctuationChars == other.RemoveAfterPunctuationChars
                && this.DefaultUncheckAll == other.DefaultUncheckAll;
        }
        public override bool Equals(object obj) {
            PfcCheckParamsExcessiveSpaces other = obj as PfcCheckParamsExcessiveSpaces;
            if (other == null) return false;
            return Equals(other);
        }   // override Equals
        public static bool operator == (PfcCheckParamsExcessiveSpaces item1, PfcCheckParamsExcessiveSpaces item2) {
            // With either side null, object.Equals decides, and it is true only when both are
            // null; this keeps null == null true and never calls a member on null.
            if ((object)item1 == null || (object)item2 == null) return object.Equals(item1, item2);
            return item1.Equals(item2);
        }
        public static bool operator != (PfcCheckParamsExcessiveSpaces item1, PfcCheckParamsExcessiveSpaces item2) {
            if ((object)item1 == null || (object)item2 == null) return !object.Equals(item1, item2);
            return !item1.Equals(item2);
        }
        public override int GetHashCode() {
            int hash = 17;
            // Starts at 17 and, for each property, multiplies by 23 and adds that property's hash.
            // With the first four values 0 or false: 17*23=391, then 8993, and so on. Int overflow
            // wraps under default unchecked arithmetic.
            hash = hash * 23 + this.HighlightColor.GetHashCode();
            hash = hash * 23 + this.IndentFirstLine.GetHashCode();
            hash = hash * 23 + this.RemoveAtStartEnd.GetHashCode();
            hash = hash * 23 + this.RemoveBeforePunctuation.GetHashCode();
            // A null string adds 0 here. That matches Equals, where two nulls are equal.
            hash = hash * 23 + (this.RemoveBeforePunctuationChars == null ? 0 : this.RemoveBeforePunctuationChars.GetHashCode());
            hash = hash * 23 + this.RemoveAfterPunctuation.GetHashCode();
            hash = hash * 23 + (this.RemoveAfterPunctuationChars == null ? 0 : this.RemoveAfterPunctuationChars.GetHashCode());
            hash = hash * 23 + this.DefaultUncheckAll.GetHashCode();

            return hash;
        }
        // для ICloneable
        public PfcCheckParamsExcessiveSpaces Clone() {
            // This is a shallow copy, but every property is an int, a bool or an immutable string,
            // so changes to the copy's properties leave the source unchanged.
            return (PfcCheckParamsExcessiveSpaces)this.MemberwiseClone();
        }
        object System.ICloneable.Clone() {
            return this.Clone();
        }
    }   // konec klassa PfcCheckParamsExcessiveSpaces
}
