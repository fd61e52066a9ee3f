/*
 * Shared base for the anonymizer's Open XML part visitors. Subclasses implement Visit and
 * ChangesMade and use the protected helpers. ExtractAuthors adds the names found in a property
 * element to a set. UpdatePropertyValue rewrites an element's text when it holds one of the names
 * to replace. IsAuthorUpdatable tests a single name against the same matching rules.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;
using JaldeNia.OpenXml;

namespace MinoVel
{
    internal abstract class AuthorAnonymizerOpenXmlPropProcessorBase : IOpenXmlPartVisitor
    {
        #region Abstract public methods ------------------------------------------------------------

        public abstract bool Visit(OpenXmlPart part);

        public abstract bool ChangesMade { get; }

        #endregion Abstract public methods


        #region Protected methods ------------------------------------------------------------------
        

        /// <summary>
        /// A blank name is never updatable. A null or empty set makes every other name updatable.
        /// Otherwise the trimmed name is looked up with the set's own comparer.
        /// </summary>
        protected bool IsAuthorUpdatable(string authorName, HashSet<string> updatableAuthors)
        {
            if (String.IsNullOrWhiteSpace(authorName))
                return false;

            if (updatableAuthors == null || updatableAuthors.Count == 0)
                return true;

            return updatableAuthors.Contains(authorName.Trim());
        }


        /// <summary>
        /// Returns false when the element is missing or its trimmed text is empty, and true
        /// otherwise, even if no name was added. For example ";;" returns true but adds nothing.
        /// The set is checked for null only after the element, so a missing element with a null set
        /// still returns false.
        /// </summary>
        protected bool ExtractAuthors(XElement propertyElement, HashSet<string> extractedAuthors, bool parseMultiple = false)
        {
            if (propertyElement == null)
                return false;

            if (extractedAuthors == null)
                throw new ArgumentNullException("extractedAuthors");

            // XElement.Value joins the text of all descendant nodes, and it is trimmed before any
            // splitting.
            var value = propertyElement.Value.Trim();

            if (String.IsNullOrEmpty(value))
                return false;

            // Splitting trims each piece and drops empty ones. "Ann ; ;Bob;" yields "Ann", then "
            // " (skipped), then "Bob", then a trailing "" (skipped), so only Ann and Bob are
            // added.
            if (parseMultiple)
            {
                int index = value.IndexOf(';');

                if (index < 0)
                {
                    extractedAuthors.Add(value);
                }
                else
                {
                    int lastIndex = 0;

                    string subvalue;

                    do
                    {
                        subvalue = value.Substring(lastIndex, index - lastIndex).Trim();
                        lastIndex = index + 1;

                        if (subvalue != String.Empty)
                            extractedAuthors.Add(subvalue);
                    }
                    while ((index = value.IndexOf(';', index + 1)) >= 0);

                    subvalue = value.Substring(lastIndex).Trim();

                    if (subvalue != String.Empty)
                        extractedAuthors.Add(subvalue);
                }
            }
            else
            {
                extractedAuthors.Add(value);
            }

            return true;
        }


        /// <summary>
        /// Returns true only when the element's text was changed. A missing element, text that
        /// already equals the new name, or blank text gives false with the element left untouched.
        /// </summary>
        protected bool UpdatePropertyValue(XElement propertyElement, HashSet<string> updatableAuthors, string newAuthorName, bool potentialMultipleValues = false)
        {
            if (propertyElement == null)
                return false;

            var value = propertyElement.Value;

            // Exact ordinal comparison on the untrimmed text, so " T" is not equal to "T" and goes
            // on to be checked.
            if (String.Equals(value, newAuthorName, StringComparison.Ordinal))
                return false;

            string trimmedValue = value.Trim();

            if (String.IsNullOrEmpty(trimmedValue))
                return false;
            
            // With no filter, the whole value is replaced, even a list of several names.
            if (updatableAuthors == null || updatableAuthors.Count == 0)
            {
                propertyElement.Value = newAuthorName;
                return true;
            }

            // For single-value properties, the whole trimmed text must be in the set.
            if (!potentialMultipleValues)
            {
                if (updatableAuthors.Contains(trimmedValue))
                {
                    propertyElement.Value = newAuthorName;
                    return true;
                }

                return false;
            }

            // A value with no semicolon is treated like a single value, even when it is allowed to
            // hold several names.
            int index = trimmedValue.IndexOf(';');

            if (index < 0)
            {
                if (updatableAuthors.Contains(trimmedValue))
                {
                    propertyElement.Value = newAuthorName;
                    return true;
                }

                return false;
            }

            // Rebuilds the list in order, keeping names that do not match and putting the new name
            // once, where the first match was; later matches are dropped. For example
            // "Ann;Bob;Ann;Cy" with set {Ann} and new name "T" becomes "T;Bob;Cy". Empty pieces
            // and the spaces around names are removed as well.
            bool updated = false;
            string newValue = String.Empty;
            int lastIndex = 0;

            string subvalue;

                do
                {
                    subvalue = trimmedValue.Substring(lastIndex, index - lastIndex).Trim();
                    lastIndex = index + 1;
    
                    if (subvalue != String.Empty)
                    {
                        if (updatableAuthors.Contains(subvalue))
                        {
                            if (!updated)
                            {
                                // An empty or null new name removes matching names instead, so
                                // "Ann;Bob" with set {Ann} becomes "Bob".
                                if (!String.IsNullOrEmpty(newAuthorName))
                                {
                                    if (newValue != String.Empty)
                                        newValue += ";";

                                    newValue += newAuthorName;
                                }

                                updated = true;
                            }
                        }
                        else
                        {
                            if (newValue != String.Empty)
                                newValue += ";";

                            newValue += subvalue;
                        }
                    }
                }
                while ((index = trimmedValue.IndexOf(';', index + 1)) >= 0);

                // The text after the last semicolon goes through the same match, keep or drop
                // rules as the pieces in the loop.
                subvalue = trimmedValue.Substring(lastIndex).Trim();
    
                if (subvalue != String.Empty)
                {
                    if (updatableAuthors.Contains(subvalue))
                    {
                        if (!updated)
                        {
                            if (!String.IsNullOrEmpty(newAuthorName))
                            {
                                if (newValue != String.Empty)
                                    newValue += ";";

                                newValue += newAuthorName;
                            }

                            updated = true;
                        }
                    }
                    else
                    {
                        if (newValue != String.Empty)
                            newValue += ";";

                        newValue += subvalue;
                    }
                }

            // Compared with the original untrimmed text, so a list that only gets tidied, such as
            // "Ann; Bob" to "Ann;Bob", is written only when some name also matched.
            if (updated && !String.Equals(value, newValue, StringComparison.Ordinal))
            {
                propertyElement.Value = newValue;
                return true;
            }

            return false;
        }

        #endregion Protected methods
    }
}
