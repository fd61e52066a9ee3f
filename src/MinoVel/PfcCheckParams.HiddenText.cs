/*
 * Holds three settings, a highlight colour number, a default action and a show-list flag, as a
 * mutable object with value equality and a copying clone. Two instances are equal when all three
 * properties match. The == and != operators route through the same comparison, and the hash code
 * mixes the same three values, so equal objects hash alike.
 */
using System;


namespace MinoVel
{
    using JaldeNia;

    class PfcCheckParamsHiddenText : IEquatable<PfcCheckParamsHiddenText>, ICloneable<PfcCheckParamsHiddenText>
    {
        public int HighlightColor { get; set; }
        public PfcDefaultHiddenTextAction DefaultAction { get; set; }
        public bool DefaultShowList { get; set; }

        #region IEquatable<PfcCheckParamsHiddenText> Members

        /// <summary>
        /// A null argument gives false. Inside this check the overloaded == sees a null operand and
        /// falls back to object.Equals, so it does not recurse back into this method.
        /// </summary>
        public bool Equals(PfcCheckParamsHiddenText other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return (this.HighlightColor == other.HighlightColor)
                && (this.DefaultAction == other.DefaultAction)
                && (this.DefaultShowList == other.DefaultShowList);
        }

        public override bool Equals(object obj)
        {
            PfcCheckParamsHiddenText item = obj as PfcCheckParamsHiddenText;
            return (item != null && this.Equals(item));
        }

        /// <summary>
        /// With a null operand, object.Equals decides: two nulls are equal, and one null against an
        /// object is not. Otherwise instances are compared by property values, not by reference.
        /// </summary>
        public static bool operator ==(PfcCheckParamsHiddenText item1, PfcCheckParamsHiddenText item2)
        {
            if (((object)item1 == null) || ((object)item2 == null))
            {
                return object.Equals(item1, item2);
            }

            return item1.Equals(item2);
        }

        public static bool operator !=(PfcCheckParamsHiddenText item1, PfcCheckParamsHiddenText item2)
        {
            if (((object)item1 == null) || ((object)item2 == null))
            {
                return !object.Equals(item1, item2);
            }

            return (!item1.Equals(item2));
        }

        /// <summary>
        /// Starts at 17 and folds in each property as hash*23+value. The hash reads mutable
        /// properties, so changing one while the object is a dictionary key makes it unfindable.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;

            hash = hash * 23 + this.HighlightColor.GetHashCode();
            hash = hash * 23 + this.DefaultAction.GetHashCode();
            hash = hash * 23 + this.DefaultShowList.GetHashCode();

            return hash;
        }

        #endregion

        #region ICloneable<PfcCheckParamsHiddenText> Members

        /// <summary>
        /// MemberwiseClone gives a new object holding the same three property values.
        /// </summary>
        public PfcCheckParamsHiddenText Clone()
        {
            return (PfcCheckParamsHiddenText)MemberwiseClone();
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion
    }
}
