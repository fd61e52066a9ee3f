/*
 * Holds two settings, a default action and a show-list flag, as a mutable object with value
 * equality and a copying clone. Equals, the == and != operators and GetHashCode all use exactly
 * these two properties, so any two instances that compare equal also produce the same hash.
 */
using System;


namespace MinoVel
{
    using JaldeNia;

    class PfcCheckParamsHighlightedText : IEquatable<PfcCheckParamsHighlightedText>, ICloneable<PfcCheckParamsHighlightedText>
    {
        #region primary properties

        public PfcDefaultHighlightedTextAction DefaultAction { get; set; }
        public bool DefaultShowList { get; set; }

        #endregion


        #region IEquatable<PfcCheckParamsHighlightedText> Members

        /// <summary>
        /// Returns false for null; the == used here falls into the operator's null branch and so
        /// does not call back into this method. The same instance is equal at once; otherwise both
        /// properties must match.
        /// </summary>
        public bool Equals(PfcCheckParamsHighlightedText other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return (this.DefaultAction == other.DefaultAction)
                && (this.DefaultShowList == other.DefaultShowList);
        }

        public override bool Equals(object obj)
        {
            PfcCheckParamsHighlightedText item = obj as PfcCheckParamsHighlightedText;
            return (item != null && this.Equals(item));
        }

        /// <summary>
        /// If either side is null, object.Equals gives true only when both are null; otherwise the
        /// property comparison decides.
        /// </summary>
        public static bool operator ==(PfcCheckParamsHighlightedText item1, PfcCheckParamsHighlightedText item2)
        {
            if (((object)item1 == null) || ((object)item2 == null))
            {
                return object.Equals(item1, item2);
            }

            return item1.Equals(item2);
        }

        public static bool operator !=(PfcCheckParamsHighlightedText item1, PfcCheckParamsHighlightedText item2)
        {
            if (((object)item1 == null) || ((object)item2 == null))
            {
                return !object.Equals(item1, item2);
            }

            return (!item1.Equals(item2));
        }

        /// <summary>
        /// Computes (17*23 + hash of DefaultAction)*23 + hash of DefaultShowList, where a bool
        /// hashes as 1 for true and 0 for false. Mutating a property changes the hash of an object
        /// already stored in a hashed collection.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;

            hash = hash * 23 + this.DefaultAction.GetHashCode();
            hash = hash * 23 + this.DefaultShowList.GetHashCode();

            return hash;
        }

        #endregion

        #region ICloneable<PfcCheckParamsHighlightedText> Members

        /// <summary>
        /// Returns a new instance carrying the same two property values via MemberwiseClone.
        /// </summary>
        public PfcCheckParamsHighlightedText Clone()
        {
            return (PfcCheckParamsHighlightedText)MemberwiseClone();
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion
    }
}
