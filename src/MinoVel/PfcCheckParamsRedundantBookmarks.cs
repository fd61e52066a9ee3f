/*
 * Holds the redundant-bookmarks check's settings: a default action, the set of bookmark types to
 * consider, and the uncheck-all flag. Unlike most sibling settings it has no highlight colour.
 * Equals, the operators and GetHashCode use these three values, and Clone makes an independent
 * copy.
 */
using JaldeNia;

namespace MinoVel {
    internal class PfcCheckParamsRedundantBookmarks : System.IEquatable<PfcCheckParamsRedundantBookmarks>, ICloneable<PfcCheckParamsRedundantBookmarks> {
        // конкретные свойства
        public PfcDefaultRedundantBookmarkAction DefaultAction { get; set; }
        public PfcRedundantBookmarkTypes BookmarkTypes { get; set; }

        // для всех проверок
        public bool DefaultUncheckAll { get; set; }

        // для IEquatable и всего, что с ним связано; нужно определить Equals и == и !=
        public bool Equals(PfcCheckParamsRedundantBookmarks other) {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // All three properties must match. A reference to the same instance returns true
            // before any property is read.
            return this.DefaultAction == other.DefaultAction && this.BookmarkTypes == other.BookmarkTypes && this.DefaultUncheckAll == other.DefaultUncheckAll;
        }
        public override bool Equals(object obj) {
            PfcCheckParamsRedundantBookmarks other = obj as PfcCheckParamsRedundantBookmarks;
            // The as-cast yields null for objects of any other type, so they are simply unequal
            // and no exception is thrown.
            if (other == null) return false;
            return Equals(other);
        }   // override Equals
        public static bool operator == (PfcCheckParamsRedundantBookmarks item1, PfcCheckParamsRedundantBookmarks item2) {
            if ((object)item1 == null || (object)item2 == null) return object.Equals(item1, item2);
            return item1.Equals(item2);
        }
        public static bool operator != (PfcCheckParamsRedundantBookmarks item1, PfcCheckParamsRedundantBookmarks item2) {
            if ((object)item1 == null || (object)item2 == null) return !object.Equals(item1, item2);
            return !item1.Equals(item2);
        }
        public override int GetHashCode() {
            int hash = 17;
            // With action hash a, types hash b and the flag true, the result is ((391 + a)*23 +
            // b)*23 + 1 = 206840 + 529a + 23b.
            hash = hash * 23 + this.DefaultAction.GetHashCode();
            hash = hash * 23 + this.BookmarkTypes.GetHashCode();
            hash = hash * 23 + this.DefaultUncheckAll.GetHashCode();

            return hash;
        }
        // для ICloneable
        public PfcCheckParamsRedundantBookmarks Clone() {
            // A shallow copy of the three property values; changing a property on it does not
            // change the original.
            return (PfcCheckParamsRedundantBookmarks)this.MemberwiseClone();
        }
        object System.ICloneable.Clone() {
            return this.Clone();
        }
    }   // konec klassa PfcCheckParamsRedundantBookmarks
}
