/*
 * Decides what text each Word range match is replaced with and marks overlapping matches invalid.
 * GetMatchesRangeTree indexes matches in a range tree. IsReplacedWithEmptyText picks one of two
 * replacement-text resolvers depending on whether custom replace settings are given. Both
 * resolvers use the same precedence: caller text, then regex replacement, then the item's own
 * replacement text. The sort-and-filter methods order matches with
 * MatchedTextRangeInfoHelpers.CompareMatches, then sweep once and clear IsValid on any match that
 * overlaps the last kept match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeNia.Office.Word;
using JaldeNia.DataStructures.RangeTree;
using Microsoft.Office.Interop.Word;

namespace MinoVel {
    internal static class WordMultipleReplaceRangeMatchHelpers {

        public static RangeTree<int, WordMultipleReplaceRangeMatch> GetMatchesRangeTree(
            IEnumerable<WordMultipleReplaceRangeMatch> matches) {

            // The tree is built with a match-specific comparer. When matches is null, an empty
            // tree is returned without calling Rebuild.
            var tree = new RangeTree<int, WordMultipleReplaceRangeMatch>(
                new WordMultipleReplaceRangeMatchComparer());

            if (matches != null) {
                tree.Add(matches);
                // Rebuild runs once, after the whole batch has been added, rather than once per
                // item.
                tree.Rebuild();
            }

            return tree;
        }

        //--------------------------------------------------------------------------

        public static bool IsReplacedWithEmptyText(
            WordMultipleReplaceMatchListRecord matchListRecord,
            WordMultipleReplaceCustomReplaceSettings customReplaceSettings,
            Microsoft.Office.Interop.Word.Application app) {

            if (matchListRecord == null) {
                throw new ArgumentNullException("matchListRecord");
            }

            // A record with no match, or whose search item is not a text item, never counts as an
            // empty replacement.
            if (matchListRecord.Match == null) {
                return false;
            }

            var searchItem = matchListRecord.Match.SearchItem as WordMultipleReplaceTextItem;
            if (searchItem == null) {
                return false;
            }

            string newReplacementText;
            bool noReplace;

            // With custom settings, the formatting derived from them for this search item decides
            // whether an empty text still means a replacement. Without them, the resolver reads
            // the item's own formatting and highlight instead.
            if (customReplaceSettings != null) {
                WordFindReplaceFontFormatting newFormatting;
                WdColorIndex? newHighlightColor;
                WordMultipleReplaceCustomReplaceSettingsHelpers.GetNewFormatting(
                    customReplaceSettings, searchItem, out newFormatting, out newHighlightColor);

                newReplacementText = GetReplacementTextForCustomFormatting(
                        matchListRecord.Match, app,
                        newFormatting, newHighlightColor, matchListRecord.UserReplacementText, out noReplace);
            }
            else {
                newReplacementText = GetReplacementText(
                        matchListRecord.Match, app,
                        matchListRecord.UserReplacementText, out noReplace);
            }

            // A formatting-only match keeps its matched text, so it is not an empty replacement
            // even if that text is empty.
            if (noReplace) {
                return false;
            }

            // Example: caller text "" and no new formatting give repText "" with noReplace false,
            // so the result is true.
            return string.IsNullOrEmpty(newReplacementText);
        }

        //--------------------------------------------------------------------------

        public static string GetReplacementTextForCustomFormatting(
            WordMultipleReplaceRangeMatch match, Microsoft.Office.Interop.Word.Application app,
            WordFindReplaceFontFormatting newFormatting, WdColorIndex? newHighlightColor,
            string customReplacementText, out bool doNotReplaceText) {

            // This is set before any early return so the out value is defined on every path. Each
            // early return gives an empty string with this flag false.
            doNotReplaceText = false;

            if (match == null || app == null) {
                return string.Empty;
            }

            // Word's IsObjectValid reports whether the COM range still refers to a live object,
            // for example one that has not been deleted.
            if (match.Range == null || !app.get_IsObjectValid(match.Range)) {
                return string.Empty;
            }

            var se = match.SearchItem as WordMultipleReplaceTextItem;
            if (se == null) {
                return string.Empty;
            }

            string repText;
            bool isRepText;

            // The caller's text wins whenever it is non-null, even when it is empty, so an empty
            // caller string blocks the fall-through to the regex or item text.
            if (customReplacementText != null) {
                repText = customReplacementText;
                isRepText = !string.IsNullOrEmpty(repText);
            }
            else if (match.RegexReplacement != null) {
                repText = match.RegexReplacement;
                isRepText = !string.IsNullOrEmpty(repText);
            }
            else {
                repText = se.ReplacementText;
                isRepText = !string.IsNullOrEmpty(repText);
            }

            // An empty replacement counts as real text only when neither non-null new formatting
            // nor a visible highlight is being applied. Otherwise the operation is
            // formatting-only.
            if (!isRepText) {
                bool hasNewFormatting = (newFormatting != null) && !newFormatting.IsNull;
                if (!hasNewFormatting) {
                    hasNewFormatting = (newHighlightColor.HasValue &&
                        (newHighlightColor.Value != WdColorIndex.wdNoHighlight));
                }
                isRepText = !hasNewFormatting;
            }

            // In the formatting-only case, the matched text is returned unchanged and
            // doNotReplaceText is set, so callers can tell that the text itself should stay.
            // Example: item ReplacementText "" with a non-null newFormatting whose IsNull is false
            // gives isRepText false and returns MatchText.
            if (!isRepText) {
                repText = match.MatchText;
            }

            doNotReplaceText = !isRepText;

            return repText;
        }

        //--------------------------------------------------------------------------

        public static string GetReplacementText(
            WordMultipleReplaceRangeMatch match, Microsoft.Office.Interop.Word.Application app,
            string customReplacementText, out bool doNotReplaceText) {

            doNotReplaceText = false;

            if (match == null || app == null) {
                return string.Empty;
            }

            if (match.Range == null || !app.get_IsObjectValid(match.Range)) {
                return string.Empty;
            }

            var se = match.SearchItem as WordMultipleReplaceTextItem;
            if (se == null) {
                return string.Empty;
            }

            string repText;
            bool isRepText;

            if (customReplacementText != null) {
                repText = customReplacementText;
                isRepText = !string.IsNullOrEmpty(repText);
            }
            else if (match.RegexReplacement != null) {
                repText = match.RegexReplacement;
                isRepText = !string.IsNullOrEmpty(repText);
            }
            else {
                repText = se.ReplacementText;
                isRepText = !string.IsNullOrEmpty(repText);
            }

            if (!isRepText) {
                // This mirrors the custom variant, except the formatting test reads the search
                // item's own HasReplacementFormatting and HighlightColor instead of passed-in
                // values.
                isRepText = !(se.HasReplacementFormatting || se.HighlightColor != WdColorIndex.wdNoHighlight);
            }

            if (!isRepText) {
                repText = match.MatchText;
            }

            doNotReplaceText = !isRepText;

            return repText;
        }

        //--------------------------------------------------------------------------

        public static void SortAndFilterAllMatchesEx(List<WordMultipleReplaceRangeMatch> matches) {
            if (matches == null || matches.Count <= 1) {
                return;
            }

            // The sweep below relies on the order CompareMatches gives. The list is sorted in
            // place, so callers see the new order.
            matches.Sort(MatchedTextRangeInfoHelpers.CompareMatches);

            int count = matches.Count;

            // This holds the index of the last kept match. Matches before the first valid one are
            // skipped and left unchanged, and matches already invalid are never revived.
            int firstValidMatchIndex = -1;
            for (int i = 0; i < count; i++) {
                var match = matches[i];

                if (firstValidMatchIndex == -1) {
                    if (match.IsValid) {
                        firstValidMatchIndex = i;
                    }
                    continue;
                }

                if (!match.IsValid) {
                    continue;
                }

                // When two matches share a start, the longer one is kept. The loser is marked
                // invalid, and its COM range is released and set to null so it cannot be used
                // again. With equal ends, the later match loses.
                if (match.MatchStart == matches[firstValidMatchIndex].MatchStart) {
                    if (match.MatchEnd > matches[firstValidMatchIndex].MatchEnd) {
                        matches[firstValidMatchIndex].IsValid = false;
                        if (matches[firstValidMatchIndex].Range != null) {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(
                                matches[firstValidMatchIndex].Range);
                            matches[firstValidMatchIndex].Range = null;
                        }
                        firstValidMatchIndex = i;
                    }
                    else {
                        match.IsValid = false;
                        if (match.Range != null) {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(match.Range);
                            match.Range = null;
                        }
                    }
                    continue;
                }

                // MatchEnd is treated as exclusive here. Example: with a kept match from 5 to 10,
                // a match starting at 9 is dropped and its range released, while one starting at
                // 10 becomes the new kept match.
                if (match.MatchStart < matches[firstValidMatchIndex].MatchEnd) {
                    match.IsValid = false;
                    if (match.Range != null) {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(match.Range);
                        match.Range = null;
                    }
                }
                else {
                    firstValidMatchIndex = i;
                }
            }
        }

        //--------------------------------------------------------------------------

        public static void SortRegexMatches(List<WordMultipleReplaceRangeMatch> matches) {

            if (matches == null || matches.Count <= 1) {
                return;
            }

            // This only orders the list. Validity flags and COM ranges are left untouched.
            matches.Sort(MatchedTextRangeInfoHelpers.CompareMatches);
        }

        //--------------------------------------------------------------------------

        public static void SortAndFilterRegexMatches(List<WordMultipleReplaceRangeMatch> matches) {

            if (matches == null) {
                return;
            }

            // Unlike the Ex variant, this method rewrites every flag: the first sorted match is
            // always made valid, and each later one is revalidated only if it survives. No COM
            // ranges are released here.
            int count = matches.Count;
            if (count > 1) {
                matches.Sort(MatchedTextRangeInfoHelpers.CompareMatches);
            }

            if (count <= 0) {
                return;
            }

            int firstValidMatchIndex = 0;
            matches[0].IsValid = true;

            if (count <= 1) {
                return;
            }

            for (int i = 1; i < count; i++) {
                // The flag is cleared first so that any earlier IsValid value is ignored.
                matches[i].IsValid = false;

                // Example: with a kept match from 3 to 7, a match from 3 to 9 becomes the kept one
                // and the first is invalidated. A match from 3 to 7 or shorter stays invalid.
                if (matches[i].MatchStart == matches[firstValidMatchIndex].MatchStart) {
                    if (matches[i].MatchEnd > matches[firstValidMatchIndex].MatchEnd) {
                        matches[firstValidMatchIndex].IsValid = false;
                        matches[i].IsValid = true;
                        firstValidMatchIndex = i;
                    }
                    continue;
                }

                // Strictly greater: here MatchEnd is the index of the last matched character, so a
                // match starting exactly at the kept match's end overlaps it by that character and
                // is dropped, unlike in SortAndFilterAllMatchesEx.
                if (matches[i].MatchStart > matches[firstValidMatchIndex].MatchEnd) {
                    matches[i].IsValid = true;
                    firstValidMatchIndex = i;
                }
            }
        }
    }
}
