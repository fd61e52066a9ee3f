/*
 * Holds a rule's search text, optional replacement text, language and case-sensitivity flag, and
 * supports copying, ordering and value equality. CompareTo and Equals check the same four fields
 * in the same order and treat Language case-insensitively. GetHashCode lowercases Language so that
 * these comparisons and hashing agree on case.
 */
using System;
using JaldeNia;

namespace MinoVel
{
    class SymbolizerRulePhrase : ICloneable<SymbolizerRulePhrase>, System.ICloneable, IComparable<SymbolizerRulePhrase>, IComparable, IEquatable<SymbolizerRulePhrase>
    {
        /// <summary>
        /// Defaults to not case-sensitive and an empty language; Text and ReplacementText stay
        /// null.
        /// </summary>
        public SymbolizerRulePhrase()
        {
            this.CaseSensitive = false;
            this.Language = string.Empty;
        }

        /// <summary>
        /// Empty text also throws ArgumentNullException. The language is stored as given, so a null
        /// value replaces the empty default.
        /// </summary>
        public SymbolizerRulePhrase(string text, string language, bool caseSensitive) : this()
        {
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentNullException("text");
            }

            this.Text = text;
            this.Language = language;
            this.CaseSensitive = caseSensitive;
        }

        /// <summary>
        /// Requires a non-empty replacement, in addition to the checks of the three-argument
        /// constructor.
        /// </summary>
        public SymbolizerRulePhrase(string text, string replacementText, string language, bool caseSensitive) : this(text, language, caseSensitive)
        {
            if (string.IsNullOrEmpty(replacementText))
            {
                throw new ArgumentNullException("replacementText");
            }

            this.ReplacementText = replacementText;
        }

        public string Text
        {
            get;
            set;
        }

        public string ReplacementText
        {
            get;
            set;
        }

        public string Language
        {
            get;
            set;
        }

        public bool CaseSensitive
        {
            get;
            set;
        }

        /// <summary>
        /// Makes a shallow copy, so the new phrase shares the same string instances.
        /// </summary>
        public SymbolizerRulePhrase Clone()
        {
            return (SymbolizerRulePhrase)this.MemberwiseClone();
        }

        object System.ICloneable.Clone()
        {
            return this.Clone();
        }

        // IComparable
        public int CompareTo(SymbolizerRulePhrase other)
        {
            if (other == null)
            {
                return 1;
            }

            int result;

            result = String.Compare(this.Text, other.Text, StringComparison.Ordinal);
            if (result != 0)
            {
                return result;
            }

            result = String.Compare(this.ReplacementText, other.ReplacementText, StringComparison.Ordinal);
            if (result != 0)
            {
                return result;
            }

            result = String.Compare(this.Language, other.Language, StringComparison.OrdinalIgnoreCase);
            if (result != 0)
            {
                return result;
            }

            result = this.CaseSensitive.CompareTo(other.CaseSensitive);
            if (result != 0)
            {
                return result;
            }

            return 0;
        }

        /// <summary>
        /// Anything that is not a phrase, including null, ranks below this one.
        /// </summary>
        public int CompareTo(object obj)
        {
            SymbolizerRulePhrase xa = obj as SymbolizerRulePhrase;
            if (xa == null)
            {
                return 1;
            }

            return this.CompareTo(xa);
        }

        // IEquatable

        public bool Equals(SymbolizerRulePhrase other)
        {
            if (other == null)
            {
                return false;
            }

            if ((object)this == (object)other)
            {
                return true;
            }

            if (!String.Equals(this.Text, other.Text, StringComparison.Ordinal))
            {
                return false;
            }

            if (!String.Equals(this.ReplacementText, other.ReplacementText, StringComparison.Ordinal))
            {
                return false;
            }

            if (!String.Equals(this.Language, other.Language, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            if (this.CaseSensitive != other.CaseSensitive)
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            SymbolizerRulePhrase xa = obj as SymbolizerRulePhrase;
            if (xa == null)
            {
                return false;
            }

            return this.Equals(xa);
        }

        // Equality operators

        public static bool operator ==(SymbolizerRulePhrase item1, SymbolizerRulePhrase item2)
        {
            if ((object)item1 == null || (object)item2 == null)
            {
                return object.Equals(item1, item2);
            }

            return item1.Equals(item2);
        }

        public static bool operator !=(SymbolizerRulePhrase item1, SymbolizerRulePhrase item2)
        {
            if ((object)item1 == null || (object)item2 == null)
            {
                return !object.Equals(item1, item2);
            }

            return !(item1.Equals(item2));
        }

        /// <summary>
        /// Combines the non-null fields with a multiply-add scheme using 17 and 23. Language is
        /// lowercased so that values differing only in case hash alike, matching the
        /// case-insensitive Language test in Equals.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            if (this.Text != null)
            {
                hash = hash * 23 + this.Text.GetHashCode();
            }

            if (this.ReplacementText != null)
            {
                hash = hash * 23 + this.ReplacementText.GetHashCode();
            }

            if (this.Language != null)
            {
                hash = hash * 23 + this.Language.ToLowerInvariant().GetHashCode();
            }

            hash = hash * 23 + this.CaseSensitive.GetHashCode();
            return hash;
        }
    }
}
