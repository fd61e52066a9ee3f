namespace JaldeNia.Office.Word
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using Microsoft.Office.Interop.Word;

    /// <summary>
    /// Helper class for field processing
    /// </summary>
    internal static class WordFieldHelpers
    {
        #region Static fields

        /// <summary>
        /// The field type for bibliographies.
        /// </summary>
        private const int wdFieldBibliography = 97;

        /// <summary>
        /// The field type for citations.
        /// </summary>
        /// <remarks>
        /// Defined by Microsoft on WdFieldType but absent from Interop for some reason
        /// </remarks>
        private const int wdFieldCitation = 96;

        #endregion

        #region Static methods

        /// <summary>
        /// Gets attributes derived from the bounds of a field.
        /// </summary>
        /// <param name="field">
        /// The field.
        /// </param>
        /// <returns>
        /// An object describing field bounds.
        /// </returns>
        public static WordFieldBoundInfo GetFieldBounds(Field field)
        {
            if (field == null)
            {
                throw new ArgumentNullException("field");
            }

            return new WordFieldBoundInfo(field);
        }

        /// <summary>
        /// Determines whether the specified range is a field or not.
        /// </summary>
        /// <param name="range">
        /// The range.
        /// </param>
        /// <returns>
        /// <c>true</c> if the specified range is a field; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="range"/> was null.
        /// </exception>
        /// <remarks>
        /// A range is considered to be a field if it contains exactly one
        /// field, and the field exactly matches the expanded range (same
        /// start and end positions)..
        /// </remarks>
        public static bool RangeIsField(Range range)
        {
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            Fields fields = null;
            Field field = null;
            try
            {
                fields = range.Fields;

                // If there is no field in the range, exit early
                if (fields == null)
                {
                    return false;
                }

                // Zero fields or two or more fields both fall through to false; nested fields
                // count here, so a field containing another field never qualifies.
                if (fields.Count == 1)
                {
                    field = fields[1];
                    // Bounds come from WordFieldBoundInfo, whose RealStart and RealEnd are
                    // compared against the range as given; a range holding one field plus any
                    // extra text fails the match.
                    var boundInfo = new WordFieldBoundInfo(field);

                    // Both ends must coincide; a field that merely lies inside the range, or a
                    // range cut inside the field, yields false.
                    var isField = (boundInfo.RealStart == range.Start) && (boundInfo.RealEnd == range.End);
                    return isField;
                }
            }
            finally
            {
                if (field != null)
                {
                    // Field is released before Fields, and both are released on every exit path,
                    // including the early returns inside the try.
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(field);
                }

                if (fields != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(fields);
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified range is a field,
        /// where the specified range is not considered to
        /// be a field if it corresponds to a field that is
        /// always visible when in edit mode.
        /// </summary>
        /// <param name="range">
        /// The range.
        /// </param>
        /// <returns>
        /// <c>true</c> if the specified range is a field,
        /// under the relaxed definition specified above;
        /// otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="range"/> was null.
        /// </exception>
        public static bool RangeIsFieldExceptAlwaysVisibleField(this Range range)
        {
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            Fields fields = null;
            Field field = null;
            try
            {
                fields = range.Fields;

                // If there is no field in the range, exit early
                if (fields == null)
                {
                    return false;
                }

                if (fields.Count == 1)
                {
                    field = fields[1];
                    var boundInfo = new WordFieldBoundInfo(field);

                    // Same test as RangeIsField, with the extra rule that a field whose code is
                    // always visible is rejected before the bounds are compared.
                    var isField = !boundInfo.IsVisibleCodeField &&
                        (boundInfo.RealStart == range.Start) && (boundInfo.RealEnd == range.End);
                    return isField;
                }
            }
            finally
            {
                if (field != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(field);
                }

                if (fields != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(fields);
                }
            }

            return false;
        }

        /// <summary>
        /// Shrinks the size of a range that encompasses a field to its true start and end.
        /// </summary>
        /// <param name="range">
        /// The range whose size should be shrunk.
        /// </param>
        /// <returns>
        /// <c>true</c> if the range was shrunk; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>
        /// The range is shrunk only if it contains exactly one field that
        /// is not always visible, and the field exactly matches the range.
        /// The range will be shrunk to the result start and end of the field.
        /// </remarks>
        public static bool ShrinkRangeToFieldResult(this Range range)
        {
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            Fields fields = null;
            Field field = null;
            try
            {
                fields = range.Fields;

                // If there is no field in the range, exit early
                if (fields == null)
                {
                    return false;
                }

                if (fields.Count == 1)
                {
                    field = fields[1];
                    var boundInfo = new WordFieldBoundInfo(field);

                    // Special case: if the field is exposed (always visible), do not shrink to results
                    if (boundInfo.IsVisibleCodeField)
                    {
                        return false;
                    }

                    // If the range matches the field exactly, we can shrink
                    if (boundInfo.RealStart == range.Start && boundInfo.RealEnd == range.End)
                    {
                        // Start is moved before End, and both take the result bounds; the range
                        // then covers only the displayed result, not the field braces or code.
                        range.Start = boundInfo.ResultStart;
                        range.End = boundInfo.ResultEnd;

                        // Success; range was shrunk;
                        return true;
                    }
                }
            }
            finally
            {
                if (field != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(field);
                }

                if (fields != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(fields);
                }
            }

            // No luck, so we can't shrink
            return false;
        }

        /// <summary>
        /// Checks for presence of internal fields in a range.
        /// </summary>
        /// <param name="range">
        /// The range.
        /// </param>
        /// <param name="correctRangeIfCorrectionRequired">
        /// Whether to automatically correct the range if field bounds
        /// overlap its bounds.
        /// </param>
        /// <returns>
        /// A value indicating whether the range contains fields that
        /// are internal to its bounds.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="range"/> was null.
        /// </exception>
        public static WordRangeInternalFieldResult RangeGetInternalFieldInfo(this Range range, bool correctRangeIfCorrectionRequired = false)
        {
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            Fields fields = null;
            Field field = null;
            try
            {
                // Get a list of all fields in the range
                fields = range.Fields;

                // If there is no field in the range, exit early
                if (fields == null)
                {
                    return WordRangeInternalFieldResult.NoInternalFields;
                }

                // An empty Fields collection is treated as no internal fields, the same as a null
                // collection.
                var fCount = fields.Count;
                if (fCount == 0)
                {
                    return WordRangeInternalFieldResult.NoInternalFields;
                }

                // Bounds of all fields in the range
                var boundsList = new List<WordFieldBoundInfo>();
                // Fields are 1-based in Word interop, so the loop runs 1 to Count; each field is
                // released as soon as its bounds are copied, so only the bounds list outlives the
                // loop.
                for (var fIndex = 1; fIndex <= fCount; fIndex++)
                {
                    // Get the field
                    field = fields[fIndex];

                    // Get the bounds of each field
                    boundsList.Add(new WordFieldBoundInfo(field));

                    // Clean up
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(field);
                    field = null;
                }

                // Cached bounds found so far
                // Bound index indicators to help correct the bounds of the range in case some field bound coincides with it
                var startBoundIndex = 0;
                var endBoundIndex = 0;
                var minStart = -1;
                var maxEnd = -1;
                for (var fIndex = 0; fIndex < boundsList.Count; fIndex++)
                {
                    var fieldBounds = boundsList[fIndex];

                    // The condition keeps the smallest RealStart seen so far;
                    // startBoundIndex follows whichever field set it.
                    // Example: fields starting at 10 and 40 leave minStart at 10 and
                    // startBoundIndex at 0.
                    if (minStart == -1 || minStart > fieldBounds.RealStart)
                    {
                        minStart = fieldBounds.RealStart;
                        startBoundIndex = fIndex;
                    }

                    // maxEnd keeps the largest RealEnd; on ties the first field to reach that end
                    // keeps endBoundIndex, since the comparison is strict.
                    if (maxEnd < fieldBounds.RealEnd)
                    {
                        maxEnd = fieldBounds.RealEnd;
                        endBoundIndex = fIndex;
                    }
                }

                // Field exactly overlaps the range
                if (boundsList.Count == 1 && (minStart == range.Start && maxEnd == range.End))
                {
                    // This is perfectly okay, regardless of the truth value of correctRangeIfCorrectionRequired
                    return WordRangeInternalFieldResult.InternalFieldEqualsRange;
                }

                // Internal field is normal and doesn't require any modification of the range
                if (minStart >= range.Start && minStart < range.End && maxEnd <= range.End)
                {
                    return WordRangeInternalFieldResult.InternalFieldsInsideRange;
                }

                // Start overlapped by a field with result start lying inside the range
                var startCorrectionRequired = -1;
                // Only the field recorded in startBoundIndex is examined; the range start can be
                // moved only if that field's result begins inside the range, otherwise the field
                // is judged to lie outside.
                if (minStart < range.Start)
                {
                    var fieldBounds = boundsList[startBoundIndex];
                    if (fieldBounds.ResultStart >= range.Start && fieldBounds.ResultStart < range.End)
                    {
                        // The correction target is the field's RealStart, so the range grows
                        // outward to include the whole field rather than shrinking to its result.
                        startCorrectionRequired = fieldBounds.RealStart;
                    }
                    else
                    {
                        return WordRangeInternalFieldResult.InternalFieldsOutsideRange;
                    }
                }

                // End overlapped by a field with result end lying inside the range
                var endCorrectionRequired = -1;
                if (maxEnd > range.End)
                {
                    var fieldBounds = boundsList[endBoundIndex];
                    // Mirror of the start rule: the result end must fall inside the range,
                    // strictly after its start, and the range end is then pushed out to RealEnd.
                    if (fieldBounds.ResultEnd <= range.End && fieldBounds.ResultEnd > range.Start)
                    {
                        endCorrectionRequired = fieldBounds.RealEnd;
                    }
                    else
                    {
                        return WordRangeInternalFieldResult.InternalFieldsOutsideRange;
                    }
                }

                // -1 marks "no correction" for both ends; valid document positions are never
                // negative, so this sentinel cannot collide with a real bound.
                if (startCorrectionRequired != -1 || endCorrectionRequired != -1)
                {
                    if (correctRangeIfCorrectionRequired)
                    {
                        // Start and End are each set only when needed, so a one-sided overlap
                        // moves just one bound.
                        if (startCorrectionRequired != -1)
                        {
                            range.Start = startCorrectionRequired;
                        }

                        if (endCorrectionRequired != -1)
                        {
                            range.End = endCorrectionRequired;
                        }

                        // Correction ok
                        return WordRangeInternalFieldResult.InternalFieldsRangeCorrected;
                    }
                    else
                    {
                        // But hmm, we need correction
                        return WordRangeInternalFieldResult.InternalFieldsRangeNeedsCorrection;
                    }
                }

                // Shouldn't get here. Report fields outside the range, just in case
                return WordRangeInternalFieldResult.InternalFieldsOutsideRange;
            }
            finally
            {
                if (field != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(field);
                }

                if (fields != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(fields);
                }
            }
        }

        /// <summary>
        /// Takes a range and returns information about any fields that are in it.
        /// </summary>
        /// <param name="range">
        /// The range to be examined.
        /// </param>
        /// <param name="filter">
        /// Predicate for filtering result.
        /// </param>
        /// <returns>
        /// A collection of information about the fields in the range.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="range"/> was null.
        /// </exception>
        public static List<WordField> GetFields(Range range, Predicate<Field> filter = null)
        {
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            var fieldList = new List<WordField>();
            // Each stack entry pairs an index into fieldList (or -1 for a filtered-out field) with
            // that field's end; entries are popped once a later field ends past them, so the stack
            // holds only the open ancestors.
            var levels = new Stack<Tuple<int, int>>();

            // Fields of the range
            Fields fields = null;

            // Field examined while looking for a table of contents
            Field tocField = null;

            // Field currently being collected
            Field field = null;

            // Range limited to the result end of a trailing table of contents
            Range limitedRange = null;

            // Temporary range for holding code and results of fields
            Range tempRange = null;
            try
            {
                // Get a list of all fields in the range
                fields = range.Fields;
                var fCount = fields.Count;
                if (fCount > 0)
                {
                    // Look for the first table of contents field
                    int tocFieldIndex = 0;
                    // Only the first TOC in the collection is found; the loop stops there and
                    // releases every field it inspected.
                    for (var fIndex = 1; fIndex <= fCount; fIndex++)
                    {
                        tocField = fields[fIndex];
                        if (tocField.Type == WdFieldType.wdFieldTOC)
                        {
                            tocFieldIndex = fIndex;
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(tocField);
                            tocField = null;
                            break;
                        }

                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(tocField);
                        tocField = null;
                    }

                    // If it is the last field, only look at fields up to the end of its result
                    if (tocFieldIndex == fCount)
                    {
                        tocField = fields[tocFieldIndex];
                        tempRange = tocField.Result;
                        limitedRange = range.Duplicate;
                        limitedRange.End = tempRange.End;
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
                        tempRange = null;
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(tocField);
                        tocField = null;
                        // The old collection is released before the variable is overwritten,
                        // otherwise its COM reference would never be released.
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(fields);
                        fields = limitedRange.Fields;
                        fCount = fields.Count;
                    }

                    // Recheck needed because the rebuilt collection from the limited range may be
                    // empty.
                    if (fCount > 0)
                    {
                        // Get bounds of each field
                        for (var fIndex = 1; fIndex <= fCount; fIndex++)
                        {
                            // Get the field
                            field = fields[fIndex];

                            // Determine if field should be included
                            bool accept;
                            if (filter != null)
                            {
                                accept = filter(field);
                            }
                            else
                            {
                                accept = true;
                            }

                            // End bound of the field's TRUE range
                            int tEnd;
                            // These field types are handled through their code range, so tEnd is
                            // the code end; all others use the result end plus one.
                            if (field.Type == WdFieldType.wdFieldIndexEntry ||
                                field.Type == WdFieldType.wdFieldTOAEntry ||
                                field.Type == WdFieldType.wdFieldTOCEntry ||
                                field.Type == WdFieldType.wdFieldRefDoc ||
                                field.Type == WdFieldType.wdFieldPrivate)
                            {
                                // Field shows no result, so the code range gives the end
                                tempRange = field.Code;
                                tEnd = tempRange.End;
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
                                tempRange = null;
                            }
                            else
                            {
                                // The end lies just past the result range
                                tempRange = field.Result;
                                // Example: a result ending at 57 gives tEnd 58, one past the
                                // result.
                                tEnd = tempRange.End + 1;
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
                                tempRange = null;
                            }

                            // Look for the correct parent of the current field
                            int parentIndex = -1;
                            while (levels.Count > 0)
                            {
                                var top = levels.Peek();
                                // An entry that ends at or after this field's end encloses it;
                                // Fields are walked in document order, so the first such entry
                                // from the top is the nearest ancestor.
                                if (top.Item2 >= tEnd)
                                {
                                    // Parent: 'top' child index is its item1
                                    parentIndex = top.Item1;
                                    break;
                                }
                                else
                                {
                                    // Field ends before the current one, so it is no parent
                                    levels.Pop();
                                }
                            }

                            // Add field to stack for nesting levels
                            levels.Push(new Tuple<int, int>(accept ? fieldList.Count : -1, tEnd));
                            if (accept)
                            {
                                // Accepted Field objects are kept alive inside WordField; callers
                                // release them through ReleaseFieldObjects. Only rejected fields
                                // are released here.
                                fieldList.Add(new WordField(field, parentIndex == -1 ? null : fieldList[parentIndex]));
                            }
                            else
                            {
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(field);
                                field = null;
                            }
                        }
                    }
                }
            }
            finally
            {
                if (tempRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
                }

                if (tocField != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(tocField);
                }

                if (fields != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(fields);
                }

                if (limitedRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(limitedRange);
                }
            }

            return fieldList;
        }

        /// <summary>
        /// Takes a range and returns information about any fields that are in it.
        /// </summary>
        /// <param name="range">
        /// The range to be examined.
        /// </param>
        /// <param name="fieldType">
        /// The type of field to be found.
        /// </param>
        /// <returns>
        /// A collection of information about the fields in the range.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="range"/> was null.
        /// </exception>
        /// <remarks>
        /// <para>Specializatation of GetFields with one
        /// field type required.</para>
        /// </remarks>
        public static List<WordField> GetFields(Range range, WdFieldType fieldType)
        {
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            var fieldList = new List<WordField>();
            var levels = new Stack<Tuple<int, int>>();

            // Fields of the range
            Fields fields = null;

            // Field examined while looking for a table of contents
            Field tocField = null;

            // Field currently being collected
            Field field = null;

            // Range limited to the result end of a trailing table of contents
            Range limitedRange = null;

            // Temporary range for holding code and results of fields
            Range tempRange = null;
            try
            {
                // Get a list of all fields in the range
                fields = range.Fields;
                var fCount = fields.Count;
                if (fCount > 0)
                {
                    // Look for the first table of contents field
                    int tocFieldIndex = 0;
                    for (var fIndex = 1; fIndex <= fCount; fIndex++)
                    {
                        tocField = fields[fIndex];
                        if (tocField.Type == WdFieldType.wdFieldTOC)
                        {
                            tocFieldIndex = fIndex;
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(tocField);
                            tocField = null;
                            break;
                        }

                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(tocField);
                        tocField = null;
                    }

                    // If it is the last field, only look at fields up to the end of its result
                    if (tocFieldIndex == fCount)
                    {
                        tocField = fields[tocFieldIndex];
                        tempRange = tocField.Result;
                        limitedRange = range.Duplicate;
                        limitedRange.End = tempRange.End;
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
                        tempRange = null;
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(tocField);
                        tocField = null;
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(fields);
                        fields = limitedRange.Fields;
                        fCount = fields.Count;
                    }

                    if (fCount > 0)
                    {
                        // Get bounds of each field
                        for (var fIndex = 1; fIndex <= fCount; fIndex++)
                        {
                            // Get the field
                            field = fields[fIndex];
                            // Same walk as the predicate overload, with acceptance fixed to an
                            // exact type match; non-matching fields still enter the stack so
                            // nesting is tracked across them.
                            bool accept = fieldType == field.Type;

                            // End bound of the field's TRUE range
                            int tEnd;
                            if (field.Type == WdFieldType.wdFieldIndexEntry ||
                                field.Type == WdFieldType.wdFieldTOAEntry ||
                                field.Type == WdFieldType.wdFieldTOCEntry ||
                                field.Type == WdFieldType.wdFieldRefDoc ||
                                field.Type == WdFieldType.wdFieldPrivate)
                            {
                                // Field shows no result, so the code range gives the end
                                tempRange = field.Code;
                                tEnd = tempRange.End;
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
                                tempRange = null;
                            }
                            else
                            {
                                // The end lies just past the result range
                                tempRange = field.Result;
                                tEnd = tempRange.End + 1;
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
                                tempRange = null;
                            }

                            // Look for the correct parent of the current field
                            int parentIndex = -1;
                            while (levels.Count > 0)
                            {
                                var top = levels.Peek();
                                if (top.Item2 >= tEnd)
                                {
                                    // Parent: 'top' child index is its item1
                                    parentIndex = top.Item1;
                                    break;
                                }
                                else
                                {
                                    // Field ends before the current one, so it is no parent
                                    levels.Pop();
                                }
                            }

                            // Add field to stack for nesting levels
                            levels.Push(new Tuple<int, int>(accept ? fieldList.Count : -1, tEnd));
                            if (accept)
                            {
                                fieldList.Add(new WordField(field, parentIndex == -1 ? null : fieldList[parentIndex]));
                            }
                            else
                            {
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(field);
                                field = null;
                            }
                        }
                    }
                }
            }
            finally
            {
                if (tempRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
                }

                if (tocField != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(tocField);
                }

                if (fields != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(fields);
                }

                if (limitedRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(limitedRange);
                }
            }

            return fieldList;
        }

        /// <summary>
        /// Releases the specified field objects.
        /// </summary>
        /// <param name="fieldList">
        /// The field list.
        /// </param>
        public static void ReleaseFieldObjects(IEnumerable<WordField> fieldList)
        {
            // Release field objects
            if (fieldList != null)
            {
                try
                {
                    // A COMException from any WordField stops the loop, so later entries in the
                    // list are not released.
                    foreach (var field in fieldList)
                    {
                        field.ReleaseComObjects();
                    }
                }
                catch (global::System.Runtime.InteropServices.COMException)
                {
                    // Fail silently
                }
            }
        }

        /// <summary>
        /// Gets the updatability of a field after translation.
        /// </summary>
        /// <param name="fieldType">
        /// The type of the field.
        /// </param>
        /// <returns>
        /// An estimation of how updatable the specified
        /// field is after the document has been translated.
        /// </returns>
        public static WordFieldPostTranslateUpdatability GetFieldUpdatability(WdFieldType fieldType)
        {
            // Unlisted types, including values Interop does not name, fall to NeverUpdatable.
            switch (fieldType)
            {
                case WdFieldType.wdFieldExpression:
                    return WordFieldPostTranslateUpdatability.AlwaysUpdatable;

                case WdFieldType.wdFieldAddressBlock:
                    return WordFieldPostTranslateUpdatability.UpdatableMailMerge;

                case WdFieldType.wdFieldAdvance:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldAsk:
                    return WordFieldPostTranslateUpdatability.UpdatablePromptField;

                case WdFieldType.wdFieldAuthor:
                    return WordFieldPostTranslateUpdatability.AlwaysUpdatable;

                case WdFieldType.wdFieldAutoNum:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldAutoNumLegal:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldAutoNumOutline:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldAutoText:
                    return WordFieldPostTranslateUpdatability.UpdateNotRecommended;

                case WdFieldType.wdFieldAutoTextList:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldBarCode:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                // Bibliography and citation are matched by casting their numeric type values,
                // since the Interop enum has no named members for them.
                case (WdFieldType)wdFieldBibliography:
                    return WordFieldPostTranslateUpdatability.UpdateNotRecommended;

                case WdFieldType.wdFieldBidiOutline:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case (WdFieldType)wdFieldCitation:
                    return WordFieldPostTranslateUpdatability.UpdateNotRecommended;

                case WdFieldType.wdFieldComments:
                    return WordFieldPostTranslateUpdatability.AlwaysUpdatable;

                case WdFieldType.wdFieldCompare:
                    return WordFieldPostTranslateUpdatability.AlwaysUpdatable;

                case WdFieldType.wdFieldCreateDate:
                    return WordFieldPostTranslateUpdatability.UpdatableIfTranslatableArguments;

                case WdFieldType.wdFieldDatabase:
                    return WordFieldPostTranslateUpdatability.UpdatableExternalData;

                case WdFieldType.wdFieldDate:
                    return WordFieldPostTranslateUpdatability.AutomaticallyUpdatable;

                case WdFieldType.wdFieldDDE:
                    return WordFieldPostTranslateUpdatability.UpdatableExternalData;

                case WdFieldType.wdFieldDDEAuto:
                    return WordFieldPostTranslateUpdatability.UpdatableExternalData;

                case WdFieldType.wdFieldDocProperty:
                    return WordFieldPostTranslateUpdatability.UpdatableIfTranslatableProperty;

                case WdFieldType.wdFieldDocVariable:
                    return WordFieldPostTranslateUpdatability.UpdatableIfTranslatableVariable;

                case WdFieldType.wdFieldEditTime:
                    return WordFieldPostTranslateUpdatability.UpdateNotRecommended;

                case WdFieldType.wdFieldEmbed:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldFormula:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldFileName:
                    return WordFieldPostTranslateUpdatability.AlwaysUpdatable;

                case WdFieldType.wdFieldFileSize:
                    return WordFieldPostTranslateUpdatability.AlwaysUpdatable;

                case WdFieldType.wdFieldFillIn:
                    return WordFieldPostTranslateUpdatability.UpdatablePromptField;

                case WdFieldType.wdFieldGoToButton:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldGreetingLine:
                    return WordFieldPostTranslateUpdatability.UpdatableMailMerge;

                case WdFieldType.wdFieldHyperlink:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldIf:
                    return WordFieldPostTranslateUpdatability.UpdatableIfTranslatableArguments;

                case WdFieldType.wdFieldIncludePicture:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldIncludeText:
                    return WordFieldPostTranslateUpdatability.UpdatableExternalData;

                case WdFieldType.wdFieldIndex:
                    return WordFieldPostTranslateUpdatability.AlwaysUpdatable;

                case WdFieldType.wdFieldInfo:
                    return WordFieldPostTranslateUpdatability.AlwaysUpdatable;

                case WdFieldType.wdFieldKeyWord:
                    return WordFieldPostTranslateUpdatability.AlwaysUpdatable;

                case WdFieldType.wdFieldLastSavedBy:
                    return WordFieldPostTranslateUpdatability.UpdateNotRecommended;

                case WdFieldType.wdFieldLink:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldListNum:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldMacroButton:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldMergeField:
                    return WordFieldPostTranslateUpdatability.UpdatableMailMerge;

                case WdFieldType.wdFieldMergeRec:
                    return WordFieldPostTranslateUpdatability.UpdatableMailMerge;

                case WdFieldType.wdFieldMergeSeq:
                    return WordFieldPostTranslateUpdatability.UpdatableMailMerge;

                case WdFieldType.wdFieldNext:
                    return WordFieldPostTranslateUpdatability.UpdatableMailMerge;

                case WdFieldType.wdFieldNextIf:
                    return WordFieldPostTranslateUpdatability.UpdatableMailMerge;

                case WdFieldType.wdFieldNoteRef:
                    return WordFieldPostTranslateUpdatability.AlwaysUpdatable;

                case WdFieldType.wdFieldNumChars:
                    return WordFieldPostTranslateUpdatability.AlwaysUpdatable;

                case WdFieldType.wdFieldNumWords:
                    return WordFieldPostTranslateUpdatability.AlwaysUpdatable;

                case WdFieldType.wdFieldNumPages:
                    return WordFieldPostTranslateUpdatability.AutomaticallyUpdatableInsideHeaderFooter;

                case WdFieldType.wdFieldPage:
                    return WordFieldPostTranslateUpdatability.AutomaticallyUpdatableInsideHeaderFooter;

                case WdFieldType.wdFieldPageRef:
                    return WordFieldPostTranslateUpdatability.AutomaticallyUpdatableInsideHeaderFooter;

                case WdFieldType.wdFieldPrint:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldPrintDate:
                    return WordFieldPostTranslateUpdatability.UpdateNotRecommended;

                case WdFieldType.wdFieldPrivate:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldQuote:
                    return WordFieldPostTranslateUpdatability.UpdatableIfTranslatableArguments;

                case WdFieldType.wdFieldRefDoc:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldRef:
                    return WordFieldPostTranslateUpdatability.AlwaysUpdatable;

                case WdFieldType.wdFieldRevisionNum:
                    return WordFieldPostTranslateUpdatability.UpdateNotRecommended;

                case WdFieldType.wdFieldSaveDate:
                    return WordFieldPostTranslateUpdatability.UpdatableIfTranslatableArguments;

                case WdFieldType.wdFieldSection:
                    return WordFieldPostTranslateUpdatability.AutomaticallyUpdatableInsideHeaderFooter;

                case WdFieldType.wdFieldSectionPages:
                    return WordFieldPostTranslateUpdatability.AutomaticallyUpdatableInsideHeaderFooter;

                case WdFieldType.wdFieldSequence:
                    return WordFieldPostTranslateUpdatability.AlwaysUpdatable;

                case WdFieldType.wdFieldSet:
                    return WordFieldPostTranslateUpdatability.AlwaysUpdatable;

                case WdFieldType.wdFieldSkipIf:
                    return WordFieldPostTranslateUpdatability.UpdatableMailMerge;

                case WdFieldType.wdFieldStyleRef:
                    return WordFieldPostTranslateUpdatability.AutomaticallyUpdatableInsideHeaderFooter;

                case WdFieldType.wdFieldSubject:
                    return WordFieldPostTranslateUpdatability.AlwaysUpdatable;

                case WdFieldType.wdFieldSymbol:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldTOAEntry:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldTOCEntry:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldTemplate:
                    return WordFieldPostTranslateUpdatability.AlwaysUpdatable;

                case WdFieldType.wdFieldTime:
                    return WordFieldPostTranslateUpdatability.AutomaticallyUpdatable;

                case WdFieldType.wdFieldTitle:
                    return WordFieldPostTranslateUpdatability.AlwaysUpdatable;

                case WdFieldType.wdFieldTOA:
                    return WordFieldPostTranslateUpdatability.AlwaysUpdatable;

                case WdFieldType.wdFieldTOC:
                    return WordFieldPostTranslateUpdatability.AlwaysUpdatable;

                case WdFieldType.wdFieldUserAddress:
                    return WordFieldPostTranslateUpdatability.UpdatableIfTranslatableArguments;

                case WdFieldType.wdFieldUserInitials:
                    return WordFieldPostTranslateUpdatability.UpdatableIfTranslatableArguments;

                case WdFieldType.wdFieldUserName:
                    return WordFieldPostTranslateUpdatability.UpdatableIfTranslatableArguments;

                case WdFieldType.wdFieldIndexEntry:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldAddin:
                    return WordFieldPostTranslateUpdatability.UpdateNotRecommended;

                case WdFieldType.wdFieldData:
                    return WordFieldPostTranslateUpdatability.UpdateNotRecommended;

                case WdFieldType.wdFieldFootnoteRef:
                    return WordFieldPostTranslateUpdatability.AlwaysUpdatable;

                case WdFieldType.wdFieldFormCheckBox:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldFormDropDown:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldFormTextInput:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldGlossary:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldImport:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldInclude:
                    return WordFieldPostTranslateUpdatability.UpdateNotRecommended;

                case WdFieldType.wdFieldShape:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;

                case WdFieldType.wdFieldOCX:
                    return WordFieldPostTranslateUpdatability.UpdateNotRecommended;

                default:
                    return WordFieldPostTranslateUpdatability.NeverUpdatable;
            }
        }

        #endregion
    }
}
