/*
 * Groups a highlight colour number, a default action and an uncheck-all flag into a mutable object
 * compared by value. The typed Equals is the one comparison, and Equals(object), == and != reuse
 * it; GetHashCode mixes the same three properties. Clone produces an independent object with equal
 * values.
 */
using System;


namespace MinoVel
{
    using JaldeNia;

    class PfcCheckParamsZwsp : IEquatable<PfcCheckParamsZwsp>, ICloneable<PfcCheckParamsZwsp>
    {
        public int HighlightColor { get; set; }
        public PfcDefaultZwspAction DefaultAction { get; set; }
        public bool DefaultUncheckAll { get; set; }

        #region IEquatable<PfcCheckParamsZwsp> Members

        /// <summary>
        /// Null gives false and the same instance gives true; otherwise the result is true only if
        /// all three properties are equal.
        /// </summary>
        public bool Equals(PfcCheckParamsZwsp other)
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
                && (this.DefaultUncheckAll == other.DefaultUncheckAll);
        }

        public override bool Equals(object obj)
        {
            PfcCheckParamsZwsp item = obj as PfcCheckParamsZwsp;
            return (item != null && this.Equals(item));
        }

        /// <summary>
        /// Casting to object avoids re-entering this operator; a null operand is settled by
        /// object.Equals, which treats two nulls as equal.
        /// </summary>
        public static bool operator ==(PfcCheckParamsZwsp item1, PfcCheckParamsZwsp item2)
        {
            if (((object)item1 == null) || ((object)item2 == null))
            {
                return object.Equals(item1, item2);
            }

            return item1.Equals(item2);
        }

        public static bool operator !=(PfcCheckParamsZwsp item1, PfcCheckParamsZwsp item2)
        {
            if (((object)item1 == null) || ((object)item2 == null))
            {
                return !object.Equals(item1, item2);
            }

            return (!item1.Equals(item2));
        }

        /// <summary>
        /// Folds HighlightColor, DefaultAction and DefaultUncheckAll into 17 with a multiplier of
        /// 23. A true flag adds 1 and false adds 0 in the last step.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;

            hash = hash * 23 + this.HighlightColor.GetHashCode();
            hash = hash * 23 + this.DefaultAction.GetHashCode();
            hash = hash * 23 + this.DefaultUncheckAll.GetHashCode();

            return hash;
        }

        #endregion

        #region ICloneable<PfcCheckParamsZwsp> Members

        /// <summary>
        /// Returns a new instance with the same three values via MemberwiseClone.
        /// </summary>
        public PfcCheckParamsZwsp Clone()
        {
            return (PfcCheckParamsZwsp)MemberwiseClone();
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion
    }
}
