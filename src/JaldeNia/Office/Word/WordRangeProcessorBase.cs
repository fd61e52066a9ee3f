using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Office.Interop.Word;
using JaldeNia.DataStructures;
using JaldeNia.DataStructures.RangeTree;
using Range = Microsoft.Office.Interop.Word.Range;
using Document = Microsoft.Office.Interop.Word.Document;
using System.Collections.Generic;
using System.Linq;

namespace JaldeNia.Office.Word
{
    /// <summary>
    /// Base class for all word range processors.
    /// Used primarily as abstract class.
    /// </summary>
    internal abstract class WordRangeProcessorBase : IWordRangeProcessor
    {
        /// <summary>
        /// Fallback colour returned when Word refuses to report the highlight of a range; callers
        /// treat it as matching any highlight.
        /// </summary>
        private const int HighlightcolorAny = 0;
        /// <summary>
        /// Process given Word Range.
        /// </summary>
        /// <param name="range">The range to process.</param>
        /// <param name="selection">Current range selection.</param>
        /// <returns>True if any text has been found or changed. Otherwise, false.</returns>
        public virtual bool Process(Range range, WordDocumentSelection selection) => false;

        /// <summary>
        /// Validates processor options defined by user input.
        /// </summary>
        /// <returns>True if user input is valid. Otherwise, false.</returns>
        public virtual bool Validate() => true;

        /// <summary>
        /// Gets a value indicating whether the process is cancelled by user.
        /// </summary>
        public bool IsCancelled => CancellationToken.IsCancellationRequested;

        /// <summary>
        /// Can be used to signal the cancellation.
        /// </summary>
        public virtual CancellationToken CancellationToken { get; set; }

        /// <summary>
        /// Determines if processing document is protected.
        /// </summary>
        public bool IsProtectedDocument { get; set; }

        /// <summary>
        /// Corrects ranges to encompass possible overlapping fields within range.
        /// Should be used on Word below 2021 because of inability to insert text
        /// within MS-Word field range. Any overlapping fields will corrupt the document
        /// and insert text at wrong location.
        /// https://learn.microsoft.com/en-us/office/client-developer/word/fields-and-field-codes?source=recommendations
        /// </summary>
        /// <param name="ranges">Range collection.</param>
        /// <param name="fieldRangeTree">Field range tree object created from document <see cref="Field"/> objects.</param>
        /// <param name="boundingRange">Sub-range used to create <paramref name="fieldRangeTree"/>.
        /// Can be useful for optimization to search the tree only for ranges within given range.</param>
        protected void CorrectFullFieldRanges(
            IEnumerable<Range> ranges,
            RangeTree<int, WordField> fieldRangeTree,
            Range boundingRange = null)
        {
            // A null collection or an empty field tree leaves every range untouched.
            if (ranges == null)
                return;

            if (fieldRangeTree == null || fieldRangeTree.Count == 0)
                return;

            if (boundingRange != null)
            {
                var field_bounds = new RangeBounds<int>(boundingRange.Start, boundingRange.End);
                // Cheap pre-check: when no field overlaps the bounding range, skipping the
                // per-range queries gives the same result.
                if (!fieldRangeTree.HasQueryExclusiveResults(field_bounds))
                    return;
            }

            foreach (var rng in ranges)
            {
                var range_bounds = new RangeBounds<int>(rng.Start, rng.End);
                var query = fieldRangeTree.QueryExclusive(range_bounds);
                if (query != null && query.Count > 0)
                {
                    foreach (var f in query)
                    {
                        var field = f.Field;
                        if (field == null)
                            continue;
                        var field_info = new WordFieldBoundInfo(field);
                        // Only a range lying wholly inside a field's full extent is a candidate
                        // for widening.
                        if (field_info.RealStart <= rng.Start && field_info.RealEnd >= rng.End)
                        {
                            // The range must also cover the whole field result, so a range
                            // touching only part of the result is left as is.
                            if (rng.Start <= field_info.ResultStart && rng.End >= field_info.ResultEnd)
                            {
                                // Widening to the full field extent lets later text insertion
                                // replace the field as a unit instead of landing inside its code
                                // or result.
                                rng.SetRange(field_info.RealStart, field_info.RealEnd);
                                // Once a range is widened its bounds have changed, so the
                                // remaining query results no longer apply to it.
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Corrects ranges to encompass possible overlapping fields within range.
        /// Should be used on Word below 2021 because of inability to insert text
        /// within MS-Word field range. Any overlapping fields will corrupt the document
        /// and insert text at wrong location.
        /// https://learn.microsoft.com/en-us/office/client-developer/word/fields-and-field-codes?source=recommendations
        /// </summary>
        /// <param name="matches">SimpleRangeMatch collection.</param>
        /// <param name="fieldRangeTree">Field range tree object created from document <see cref="Field"/> objects.</param>
        /// <param name="boundingRange">Sub-range used to create <paramref name="fieldRangeTree"/>.
        /// Can be useful for optimization to search the tree only for ranges within given range.</param>
        protected void CorrectFullFieldRanges(
            IEnumerable<SimpleRangeMatch> matches,
            RangeTree<int, WordField> fieldRangeTree,
            Range boundingRange = null)
        {
            if (matches == null)
                return;

            if (fieldRangeTree == null || fieldRangeTree.Count == 0)
                return;

            if (boundingRange != null)
            {
                var field_bounds = new RangeBounds<int>(boundingRange.Start, boundingRange.End);
                if (!fieldRangeTree.HasQueryExclusiveResults(field_bounds))
                    return;
            }

            foreach (var match in matches)
            {
                // Matches marked invalid by the sort and filter helpers are skipped here.
                if (!match.IsValid)
                    continue;
                // The cached bounds are used for the query, while the check below reads the live
                // Range; they differ only if the bounds were not invalidated after the range
                // moved.
                var query = fieldRangeTree.QueryExclusive(match.RangeBounds);
                if (query != null && query.Count > 0)
                {
                    foreach (var f in query)
                    {
                        var field = f.Field;
                        var rng = match.Range;
                        if (field == null || rng == null)
                            continue;
                        var field_info = new WordFieldBoundInfo(field);
                        if (field_info.RealStart <= rng.Start && field_info.RealEnd >= rng.End)
                        {
                            if (rng.Start <= field_info.ResultStart && rng.End >= field_info.ResultEnd)
                            {
                                // This moves the COM range only; the cached RangeBounds and
                                // MatchStart/MatchEnd keep their old values until invalidated or
                                // reset.
                                rng.SetRange(field_info.RealStart, field_info.RealEnd);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Releases COM's from story fields tree.
        /// </summary>
        /// <param name="storyFieldsTree"></param>
        protected void ReleaseFieldsInStoryFieldsTree(RangeTree<int, WordField> storyFieldsTree)
        {
            if (storyFieldsTree == null)
                return;
            // Releases every field held in the tree; the tree must not be queried for field ranges
            // afterwards.
            storyFieldsTree.Traverse(ReleaseField);
        }
        private void ReleaseField(WordField f)
        {
            if (f == null)
                return;
            f.ReleaseComObjects();
        }
        
        /// <summary>
        /// Gets current story fields tree.
        /// </summary>
        /// <param name="range">Specific document Range (story range).</param>
        /// <param name="selection">Selection in document.</param>
        /// <returns>Story range field tree or null if no fields are present in story range.</returns>
        protected RangeTree<int, WordField> GetCurrentStoryFields(Range range, WordDocumentSelection selection)
        {
            List<WordField> fields = null;
            if (selection != null)
            {
                // With a selection the fields come from the whole story holding the selection
                // rather than from the given range.
                Range rng = null;
                try
                {
                    // Duplicate keeps WholeStory from moving the user's selection.
                    rng = selection.Range.Duplicate;
                    rng.WholeStory();
                    fields = WordFieldHelpers.GetFields(rng);
                }
                finally
                {
                    // The duplicate is released even if field collection throws; the fields list
                    // is kept.
                    if (rng != null)
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(rng);
                }
            }
            else
            {
                fields = WordFieldHelpers.GetFields(range);
            }

            // Null is returned instead of an empty tree, so callers must check for it.
            if (fields == null || fields.Count == 0)
                return null;

            var story_fields_tree = new RangeTree<int, WordField>(new WordFieldComparer());
            story_fields_tree.Add(fields);
            // Rebuild is required after Add before the tree can be queried.
            story_fields_tree.Rebuild();

            return story_fields_tree;
        }
        protected int GetRangeHighlightColor(Range range)
        {
            // For protected documents the COM error is not caught and reaches the caller.
            if (IsProtectedDocument)
            {
                return (int)range.HighlightColorIndex;
            }
            try
            {
                return (int)range.HighlightColorIndex;
            }
            catch (COMException cex)
            {
                // Only this COM error maps to the fallback colour; any other error is rethrown
                // unchanged.
                if (cex.ErrorCode == WordConstants.ErrorCodeDocumentProtected)
                    return HighlightcolorAny;
                throw;
            }
        }
    }
}
