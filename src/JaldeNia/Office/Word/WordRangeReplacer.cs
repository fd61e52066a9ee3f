using System;
using System.Globalization;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;

namespace JaldeNia.Office.Word
{
    using Math = System.Math;
    /// <summary>
    /// Replaces text in Word ranges while keeping comment anchors and, where possible, the
    /// formatting of the unchanged leading and trailing parts.
    /// </summary>
    static class WordRangeReplacer
    {
        /// <summary>
        /// Only AllUppercase and first-letter-uppercase cases change the text; NotChanged, Mixed
        /// and empty input return the same string instance, not a copy.
        /// </summary>
        public static string AdaptReplacementTextCase(string replacementText, WordFoundRangeReplacementCase foundTextCase)
        {
            if (replacementText == null)
            {
                throw new ArgumentNullException("replacementText");
            }

            if (foundTextCase == WordFoundRangeReplacementCase.Mixed || replacementText == String.Empty)
            {
                return replacementText; // This returns the same reference! The caller should be aware of this.
            }

            if (foundTextCase == WordFoundRangeReplacementCase.AllUppercase)
            {
                return replacementText.ToUpperInvariant();
            }

            // If the replaced text is Pascal-cased (Camel-cased mistake really), adapt the replacement text too.
            if (CharUnicodeInfo.GetUnicodeCategory(replacementText[0]) == UnicodeCategory.LowercaseLetter)
            {
                return Char.ToUpperInvariant(replacementText[0]) + replacementText.Substring(1);
            }

            return replacementText;
        }

        /// <summary>
        /// Classifies by the first character: empty text or a non-uppercase first letter gives
        /// Mixed. "ABC-1" gives AllUppercase and "Abc" gives FirstCharUppercase.
        /// </summary>
        public static WordFoundRangeReplacementCase GetFoundTextCase(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            if (text == String.Empty)
            {
                return WordFoundRangeReplacementCase.Mixed;
            }

            UnicodeCategory firstCharCategory = CharUnicodeInfo.GetUnicodeCategory(text[0]);

            switch (firstCharCategory)
            {
                case UnicodeCategory.UppercaseLetter:
                case UnicodeCategory.TitlecaseLetter:
                    {
                        char[] chars = text.ToCharArray();

                        int lettersCount = 0;
                        int uppercaseLettersCount = 0;

                        // Digits, punctuation and other non-letters are not counted, so only the
                        // letters decide whether the text is all uppercase.
                        foreach (char ch in chars)
                        {
                            UnicodeCategory charCategory = CharUnicodeInfo.GetUnicodeCategory(ch);

                            if (charCategory == UnicodeCategory.LowercaseLetter)
                            {
                                lettersCount++;
                            }
                            else if (charCategory == UnicodeCategory.UppercaseLetter || charCategory == UnicodeCategory.TitlecaseLetter)
                            {
                                lettersCount++;
                                uppercaseLettersCount++;
                            }
                        }

                        if (lettersCount == uppercaseLettersCount)
                        {
                            return WordFoundRangeReplacementCase.AllUppercase;
                        }
                        else
                        {
                            return WordFoundRangeReplacementCase.FirstCharUppercase;
                        }
                    }
            }

            return WordFoundRangeReplacementCase.Mixed;
        }

        /// <summary>
        /// Returns true when the text was written. Returns false when reading the comments failed
        /// with an error number other than 5850, so the caller can fall back.
        /// </summary>
        public static bool ReplaceRange(this Range range, string replacementText)
        {
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            if (replacementText == null)
            {
                throw new ArgumentNullException("replacementText");
            }

            Comments comments = null;
            Comment comment = null;
            Range commentRange = null;
            Range rangeRun = null;

            try
            {
                int errNumber = 0;

                int commentsCount = 0;

                // Some stories types don't support comments.
                if (range.StoryType != Microsoft.Office.Interop.Word.WdStoryType.wdCommentsStory)
                {
                    try
                    {
                        comments = range.Comments;

                        commentsCount = comments.Count;
                    }
                    catch (COMException ex)
                    {
                        errNumber = OfficeHelpers.GetVbaErrorNumberFromComErrorCode(ex.ErrorCode);
                    }
                }

                // With comments present, only the text between comment scopes is rewritten, so the
                // comment anchors stay in the document.
                if (commentsCount > 0 && errNumber == 0)
                {
                    // Comments ranges work a lot like hyperlink ranges, so reuse cheaper hyperlink replacing logic. The only difference
                    // is the start of the range.

                    // Add runs around comments.
                    var indexes = new System.Collections.Generic.List<Tuple<int, int>>();

                    int curStart = range.Start;

                    for (int i = 1; i <= commentsCount; i++)
                    {
                        comment = comments[i];

                        commentRange = comment.Scope;

                        // Each pair is the gap from the current position up to the start of this
                        // comment's scope, so the commented text itself is never touched.
                        indexes.Add(Tuple.Create(curStart, commentRange.Start));

                        // With a scope ending at 20, the next gap starts at 21.
                        curStart = commentRange.End + 1; // Plus 1 for the next symbol.

                        // Reset reference for the next iteration.
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(commentRange);
                        commentRange = null;

                        // Reset reference for the next iteration.
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(comment);
                        comment = null;
                    }

                    // Add run after the last comment (if one exists).
                    if (curStart <= range.End)
                    {
                        indexes.Add(Tuple.Create(curStart, range.End));
                    }

                    // Starting from the end. Otherwise, all ranges' indices need to be updated.
                    for (int i = indexes.Count - 1; i >= 0; i--)
                    {
                        rangeRun = range.Duplicate;

                        rangeRun.SetRange(indexes[i].Item1, indexes[i].Item2);

                        if (i == 0)
                        {
                            rangeRun.Text = replacementText;
                        }
                        else
                        {
                            rangeRun.Text = "";
                        }

                        // Reset reference for the next iteration.
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(rangeRun);
                        rangeRun = null;
                    }

                    return true;
                }
                else if (commentsCount == 0 || errNumber == 5850)
                {
                    range.Text = replacementText;

                    return true;
                }
            }
            finally
            {
                // These references are non-null only when an exception left the loop early; each
                // loop step clears them after it releases them.
                if (rangeRun != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(rangeRun);
                }

                if (commentRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(commentRange);
                }

                if (comment != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(comment);
                }

                if (comments != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(comments);
                }
            }

            return false;
        }

        /// <summary>Doesn't replace same text to avoid resetting spell checker.</summary>
        public static bool ReplaceRangeFully(Range range, string replacementText)
        {
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            if (replacementText == null)
            {
                throw new ArgumentNullException("replacementText");
            }

            // Ranges often include crucial spaces (e.g. in the sentence start)... so don't ignore case.
            if (String.Equals(range.Text, replacementText, StringComparison.Ordinal))
            {
                return false;
            }

            return ReplaceRange(range, replacementText);
        }

        /// <summary>Doesn't replace if found and replacement texts are the same. Keeps initial formatting where possible.</summary>
        public static bool ReplaceRangeWithFormatting(this Range range, string replacementText)
        {
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            if (replacementText == null)
            {
                throw new ArgumentNullException("replacementText");
            }

            string foundText = range.Text;

            // Ranges often include crucial spaces (e.g. in the sentence start)... so don't ignore case.
            if (String.Equals(foundText, replacementText, StringComparison.Ordinal))
            {
                return false;
            }

            // GetCommonSubstrings returns false for empty input, so an empty text on either side
            // goes straight to a full replacement.
            if (String.IsNullOrEmpty(foundText) || String.IsNullOrEmpty(replacementText))
            {
                return ReplaceRange(range, replacementText);
            }

            string commonStartText;
            string commonEndText;

            if (GetCommonSubstrings(foundText, replacementText, true, out commonStartText, out commonEndText))
            {
                Range startRange = null;
                Range endRange = null;

                // These start as the whole range, so a common part that can't be located leaves
                // its side unchanged.
                int startIndex = range.Start;
                int endIndex = range.End;

                try
                {
                    int direction;

                    // NOTE: no additional range re-initialization is required below since Collapse and Move Word methods
                    // don't reset range after failing to move on to the next character.

                    // Process common start. Quotes and record-separator symbols as well as zero width spaces may differ.
                    if (!String.IsNullOrEmpty(commonStartText))
                    {
                        startRange = range.Duplicate;

                        startRange.Collapse(WdCollapseDirection.wdCollapseStart);

                        object commonStartTextLength = commonStartText.Length;

                        startRange.MoveEnd(WdUnits.wdCharacter, commonStartTextLength);

                        if (!String.Equals(startRange.Text, commonStartText, StringComparison.Ordinal))
                        {
                            // Word may count characters differently from .NET, so the end is moved
                            // one character at a time toward the expected length until the texts
                            // match.
                            direction = Math.Sign(commonStartText.Length - startRange.Text.Length);

                            if (direction != 0)
                            {
                                do
                                {
                                    // NOTE: range may be set to its initial length if there's not enough space for greater length. Therefore start and end ranges may overlap!

                                    int endMovedCharacters = startRange.MoveEnd(WdUnits.wdCharacter, direction);

                                    if (String.Equals(startRange.Text, commonStartText, StringComparison.Ordinal))
                                    {
                                        startIndex = startRange.End;

                                        break;
                                    }

                                    // This stops when Word can't move any further or the range has
                                    // collapsed, so the loop can't run forever.
                                    if (endMovedCharacters == 0 || startRange.End <= startRange.Start)
                                    {
                                        break;
                                    }
                                }
                                while (startRange.Text.Length < foundText.Length);
                            }
                        }
                        else
                        {
                            startIndex = startRange.End;
                        }
                    }
                    else
                    {
                        commonStartText = String.Empty;
                    }

                    if (startRange != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(startRange);
                        startRange = null;
                    }

                    // Process common end (excluding the common start text ranges).
                    if (!String.IsNullOrEmpty(commonEndText))
                    {
                        endRange = range.Duplicate;

                        endRange.Collapse(WdCollapseDirection.wdCollapseEnd);

                        object commonEndTextLength = -commonEndText.Length;

                        endRange.MoveStart(WdUnits.wdCharacter, commonEndTextLength);

                        if (!String.Equals(endRange.Text, commonEndText, StringComparison.Ordinal))
                        {
                            // The sign is flipped because extending the end range means moving its
                            // start backward.
                            direction = -Math.Sign(commonEndText.Length - endRange.Text.Length);

                            if (direction != 0)
                            {
                                do
                                {
                                    // NOTE: range may be set to its initial length if there's not enough space for greater length. Therefore start and end ranges may overlap!

                                    int startMovedCharacters = endRange.MoveStart(WdUnits.wdCharacter, direction);

                                    if (String.Equals(endRange.Text, commonEndText, StringComparison.Ordinal))
                                    {
                                        endIndex = endRange.Start;

                                        break;
                                    }

                                    if (startMovedCharacters == 0 || endRange.End <= endRange.Start)
                                    {
                                        break;
                                    }
                                }
                                while (endRange.Text.Length < foundText.Length);
                            }
                        }
                        else
                        {
                            endIndex = endRange.Start;
                        }
                    }
                    else
                    {
                        commonEndText = String.Empty;
                    }

                    if (endRange != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(endRange);
                        endRange = null;
                    }

                    // Perform replacement of the range between the start and end ranges.
                    endRange = range.Duplicate;

                    endRange.SetRange(startIndex, endIndex);

                    // Partial replacement is only used if start, middle and end rebuild the found
                    // text exactly; any mismatch means the located boundaries are wrong.
                    if (String.Equals(commonStartText + endRange.Text + commonEndText, foundText, StringComparison.Ordinal))
                    {
                        // With found "big cat", replacement "big dog" and common start "big ", the
                        // middle text is "dog". The common end is empty here because the last
                        // letters differ.
                        string subtractiveReplacementText = replacementText.Substring(
                            commonStartText.Length,
                            replacementText.Length - commonStartText.Length - commonEndText.Length);

                        bool changed;

                        try
                        {
                            changed = WordRangeReplacer.ReplaceRange(endRange, subtractiveReplacementText);
                        }
                        catch (COMException ex)
                        {
                            // On this COM error the middle-only replacement fails, so the whole
                            // range is replaced instead.
                            if (ex.ErrorCode == WordConstants.ErrorCodeRangeWasNotDeleted)
                            {
                                // Word can't remove the last char in tracked changes mode.
                                changed = WordRangeReplacer.ReplaceRange(range, replacementText);
                            }
                            else
                            {
                                throw;
                            }
                        }

                        return changed;
                    }
                    else
                    {
                        // Doing full text replacement, as the common texts don't match fully.
                        return WordRangeReplacer.ReplaceRange(range, replacementText);
                    }
                }
                finally
                {
                    if (startRange != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(startRange);
                    }

                    if (endRange != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(endRange);
                    }
                }
            }
            else
            {
                // Doing full text replacement, as no common terms are found in both texts.
                return WordRangeReplacer.ReplaceRange(range, replacementText);
            }
        }

        /// <summary>
        /// Compares text elements rather than chars, so a base letter and its combining marks are
        /// never split. The start and end parts never share elements, and the end is taken from
        /// text1.
        /// </summary>
        static bool GetCommonSubstrings(string text1, string text2, bool caseSensitive, out string commonStartText, out string commonEndText)
        {
            commonStartText = null;
            commonEndText = null;

            if (text1 == null)
            {
                throw new ArgumentNullException("text1");
            }

            if (text2 == null)
            {
                throw new ArgumentNullException("text2");
            }

            if (text1 == String.Empty || text2 == String.Empty)
            {
                return false;
            }

            StringComparison comparisonType = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;

            // Check if entire text matches.
            if (String.Equals(text1, text2, comparisonType))
            {
                commonStartText = text1; // NOTE: reference to the original.
                commonEndText = text1;

                return true;
            }

            // Extra value type copies created, but acceptable as should be short texts.
            // NOTE: Microsoft Word doesn't have difference between characters and surrogate character pairs,
            // so text elements and character length should be the same in terms of characters.
            // Sonetheles, text elements are used.
            TextElementEnumerator textElementEnumerator;

            // Alternative: could use LINQ query for an array of references.
            string[] textElements1 = new string[text1.Length]; // Enough so that all characters are text elements.
            string[] textElements2 = new string[text2.Length];

            int textElements1Count = 0;
            textElementEnumerator = StringInfo.GetTextElementEnumerator(text1);

            while (textElementEnumerator.MoveNext())
            {
                textElements1[textElements1Count] = textElementEnumerator.GetTextElement();
                textElements1Count++;
            }

            int textElements2Count = 0;
            textElementEnumerator = StringInfo.GetTextElementEnumerator(text2);

            while (textElementEnumerator.MoveNext())
            {
                textElements2[textElements2Count] = textElementEnumerator.GetTextElement();
                textElements2Count++;
            }

            // Find common leading substring.

            int i;

            int commonStartLength = 0;
            int lastCommonStartIndex = -1;

            // NOTE: there may be the same number of elements, e.g. for a different text that has half of the characters removed with replacements.
            int commonIndex = Math.Min(textElements1Count, textElements2Count);

            for (i = 0; i < commonIndex; i++)
            {
                if (!String.Equals(textElements1[i], textElements2[i], comparisonType))
                {
                    break;
                }

                commonStartLength += textElements1[i].Length;
                lastCommonStartIndex = i;
            }

            if (commonStartLength > 0)
            {
                commonStartText = text1.Substring(0, commonStartLength);
            }
            else
            {
                commonStartText = String.Empty;
            }

            // So that there are no repeated indices in trailing substring computation.
            if (lastCommonStartIndex == commonIndex - 1)
            {
                return true;
            }

            // Find common trailing substring.
            int commonEndLength = 0;

            // Both indexes stop above the common start, so "pubic" against "public" gives start
            // "pub" and end "ic" with no shared letter.
            for (int j = textElements1Count - 1, k = textElements2Count - 1; j > lastCommonStartIndex && k > lastCommonStartIndex; j--, k--)
            {
                if (!String.Equals(textElements1[j], textElements2[k], comparisonType))
                {
                    break;
                }

                commonEndLength += textElements1[j].Length;
            }

            if (commonEndLength > 0)
            {
                commonEndText = text1.Substring(text1.Length - commonEndLength);
            }
            else
            {
                commonEndText = String.Empty;
            }

            // If neither a common start nor a common end is found, this returns false and the
            // caller replaces the whole range.
            return commonStartText != String.Empty || commonEndText != String.Empty;
        }

        public static void TestGetCommonSubstrings()
        {
            string resultStart;
            string resultEnd;

            foreach (Tuple<string, string, bool> data in new Tuple<string, string, bool>[]
            {
                Tuple.Create("mytest", "mytest1", true),
                Tuple.Create("mytesT", "mytest1", false),
                Tuple.Create("mytesT", "mytest1", true),
                Tuple.Create("1mytest", "1mytest1", true),
                Tuple.Create("mytesT", "123mytest", false),
                Tuple.Create("mytesT", "mytesT", true),
                Tuple.Create("Über-noncombining", "Über-combining", true),
                Tuple.Create("Über-1combining", "Über-combining", true),
                Tuple.Create("Über-noncombining", "Über-noncombining", true),
                Tuple.Create("pubic", "public", false), // character groups don't overlap! We don't want incomplete words to be just trimmed!
            })
            {
                WordRangeReplacer.GetCommonSubstrings(data.Item1, data.Item2, data.Item3, out resultStart, out resultEnd);
            }
        }
    }
}
