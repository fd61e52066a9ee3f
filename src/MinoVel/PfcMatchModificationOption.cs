using System;

namespace MinoVel
{
    /// <summary>
    /// Class for storing simple mofidication options with prompts in PfcMatchModification class
    /// </summary>
    internal partial class PfcMatchModificationOption : IEquatable<PfcMatchModificationOption>
    {
        // prevent default constructor
        PfcMatchModificationOption()
        { }

        /// <summary>
        /// Gets or sets the integer corresponding to pre-defined problem
        /// </summary>
        public int Type { get; private set; }
        /// <summary>
        /// Gets or sets option caption
        /// </summary>
        public string Prompt { get; private set; }
        

        /// <summary>
        /// Initializes new instance of our class
        /// </summary>
        /// <param name="type"></param>
        /// <param name="prompt"></param>
        public PfcMatchModificationOption(int type, string prompt)
        {
            // Type is the identity used by the equality members. Prompt is only the caption shown
            // to the user.
            this.Type = type;
            this.Prompt = prompt;
        }

        

        /// <summary>
        /// Two options are equal when their Type values match. Prompt plays no part, so options
        /// with the same Type but different captions compare equal.
        /// </summary>
        public bool Equals(PfcMatchModificationOption other)
        {
            if (other == null)
            {
                return false;
            }

            // Same-instance shortcut, which skips the Type comparison.
            if (object.ReferenceEquals(this, other))
            {
                return true;
            }

            return this.Type.Equals(other.Type);
        }

        /// <summary>
        /// Overriden ToString() function
        /// </summary>
        /// <returns>Label of the ComboBox item</returns>
        public override string ToString()
        {
            // The ComboBox uses this text as the item label.
            return Prompt;
        }

        /// <summary>
        /// Overriden Equals function
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Any object that is not a PfcMatchModificationOption, including null, is unequal.
            var temp = obj as PfcMatchModificationOption;
            if (temp == null)
            {
                return false;
            }

            return this.Equals(temp);
        }


        /// <summary>
        /// Overriden == operator
        /// </summary>
        /// <param name="item1"></param>
        /// <param name="item2"></param>
        /// <returns></returns>
        public static bool operator ==(PfcMatchModificationOption item1, PfcMatchModificationOption item2)
        {
            // The casts to object keep the null test from calling this operator again. Two nulls
            // are equal, and exactly one null is unequal.
            if ((object)item1 == null || (object)item2 == null)
            {
                return Object.Equals(item1, item2);
            }

            return item1.Equals(item2);
        }


        /// <summary>
        /// Overriden != operator
        /// </summary>
        /// <param name="item1"></param>
        /// <param name="item2"></param>
        /// <returns></returns>
        public static bool operator !=(PfcMatchModificationOption item1, PfcMatchModificationOption item2)
        {
            // The casts to object keep the null test from recursing. This must stay the exact
            // negation of the == operator.
            if ((object)item1 == null || (object)item2 == null)
            {
                return !Object.Equals(item1, item2);
            }

            return !(item1.Equals(item2));
        }

        /// <summary>
        /// Overriden GetHashCode()
        /// </summary>
        /// <returns>Hash of the object</returns>
        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-add wrap on overflow instead of throwing, in case
            // the project is built with overflow checking.
            unchecked
            {
                // 17 is the seed and 23 the multiplier. For example, with Type 2 the first step
                // gives 17 * 23 + 2 = 393.
                int hash = 17;
                hash = hash * 23 + this.Type.GetHashCode();

                return hash;
            }
        }
    }
}
