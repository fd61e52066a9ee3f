using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;

namespace JaldeNia.Office.Word
{
    /// <summary>
    /// Represents a correction to existing text in a document, primarily for the
    /// purpose of updating the text in a document after it has been translated.
    /// </summary>
    /// <remarks>This class is not thread-safe.</remarks>
    internal class RangeCorrectionInfo
    {
        #region Constructs

        /// <summary>
        /// Constructs a new <see cref="RangeCorrectionInfo"/> instance that provides
        /// the new target text for the given range.
        /// </summary>
        /// <param name="range">The <see cref="Microsoft.Office.Interop.Word.Range"/> in the
        /// translated document that will remain constant even as its contents and location
        /// are updated.</param>
        /// <param name="newText">The text to update the given
        /// <see cref="Microsoft.Office.Interop.Word.Range"/> instance with.</param>
        public RangeCorrectionInfo(Range range, string newText)
        {
            Range = range;
            NewText = newText;
        }

        #endregion Constructs

        #region Public properties

        /// <summary>
        /// Gets the <see cref="Microsoft.Office.Interop.Word.Range"/> that will remain constant
        /// even as its contents and location are updated.
        /// </summary>
        public Range Range { get; set; }

        /// <summary>
        /// Gets the text to update the given <see cref="Range"/> instance with.
        /// </summary>
        public string NewText { get; set; }

        #endregion Public properties
    }

    /// <summary>
    /// Null sorts before any instance, and two nulls compare as equal through the reference check.
    /// </summary>
    internal class SimpleRangeMatchComparer : System.Collections.Generic.IComparer<SimpleRangeMatch>
    {
        public int Compare(SimpleRangeMatch x, SimpleRangeMatch y)
        {
            if (System.Object.ReferenceEquals(x, y)) return 0;
            if (x == null) return -1;
            if (y == null) return 1;
            return x.RangeBounds.CompareTo(y.RangeBounds);
        }
    }

    /// <summary>
    /// Represents an <see cref="Microsoft.Office.Interop.Word.InlineShape"/> processor
    /// that keeps track of the number of <see cref="Microsoft.Office.Interop.Word.InlineShape"/>
    /// instances processed by this instance. This allows one to determine the total number
    /// of instances that have passed through this instance.
    /// </summary>
    /// <seealso cref="WordInlineShapeProcessorBase"/>
    internal class WordCountingInlineShapeProcessor
        : WordInlineShapeProcessorBase
    {
        #region Private data members

        int _count;

        #endregion Private data members

        #region Processing

        /// <summary>
        /// Counts the given <see cref="Microsoft.Office.Interop.Word.InlineShape"/>.
        /// </summary>
        /// <returns><c>true</c> if the given <see cref="Microsoft.Office.Interop.Word.InlineShape"/> was processed;
        /// <c>false</c> to stop processing (that is, signal to the enumerator that it should
        /// stop asking this instance to process additional <see cref="Microsoft.Office.Interop.Word.InlineShape"/>
        /// objects).</returns>
        public override bool Process(InlineShape inlineShape)
        {
            if (inlineShape == null)
                return false;
            // Only non-null shapes are counted; a null shape returns false, which stops the
            // enumeration.
            _count++;
            return true;
        }

        /// <summary>
        /// Resets the number of instances processed to zero. This allows and
        /// enumerator to reset and begin enumerating over text ranges and creating
        /// new instances of this class as text ranges are processed.
        /// </summary>
        public void ResetCount()
        {
            _count = 0;
        }

        #endregion Processing

        #region Public properties

        /// <summary>
        /// Gets the number of instances of <see cref="Microsoft.Office.Interop.Word.InlineShape"/> 
        /// that have been processed by this instance.
        /// </summary>
        public int Count
        {
            get { return _count; }
        }

        #endregion Public properties
    }

    /// <summary>
    /// Represents a <see cref="Microsoft.Office.Interop.Word.Shape"/> processor
    /// that keeps track of the number of <see cref="Microsoft.Office.Interop.Word.Shape"/>
    /// instances processed by this instance. This allows one to determine the total number
    /// of instances that have passed through this instance.
    /// </summary>
    /// <seealso cref="WordShapeProcessorBase"/>
    internal class WordCountingShapeProcessor
        : WordShapeProcessorBase
    {
        #region Private data members

        int _count;

        #endregion Private data members

        #region Processing

        /// <summary>
        /// Counts the given <see cref="Microsoft.Office.Interop.Word.Shape"/>.
        /// </summary>
        /// <returns><c>true</c> if the given <see cref="Microsoft.Office.Interop.Word.Shape"/> was processed;
        /// <c>false</c> to stop processing (that is, signal to the enumerator that it should
        /// stop asking this instance to process additional <see cref="Microsoft.Office.Interop.Word.Shape"/>
        /// objects).</returns>
        public override bool Process(Shape shape)
        {
            if (shape == null)
                return false;
            // A null shape stops the enumeration without being counted.
            _count++;
            return true;
        }

        /// <summary>
        /// Resets the number of instances processed to zero. This allows and
        /// enumerator to reset and begin enumerating over text ranges and creating
        /// new instances of this class as text ranges are processed.
        /// </summary>
        public void ResetCount()
        {
            _count = 0;
        }

        #endregion Processing

        #region Public properties

        /// <summary>
        /// Gets the number of instances of <see cref="Microsoft.Office.Interop.Word.Shape"/> 
        /// that have been processed by this instance.
        /// </summary>
        public int Count
        {
            get { return _count; }
        }

        #endregion Public properties
    }

    /// <summary>
    /// Provides a convenient way to keep track of fields that share a relationship to
    /// each other; while wrapping a <see cref="Microsoft.Office.Interop.Word.Field"/>
    /// instance, not all <see cref="Microsoft.Office.Interop.Word.Field"/> instances
    /// are wrapped in instances of this class. This gives structure to the
    /// <see cref="Microsoft.Office.Interop.Word.Field"/> instances when working with
    /// them. One uses this class mainly to track
    /// <see cref="Microsoft.Office.Interop.Word.Field"/> instances that comprise
    /// a Word document's table of contents or table of figures.
    /// </summary>
    internal class WordField
        : JaldeNia.DataStructures.RangeTree.IRangeProvider<int>, JaldeNia.DataStructures.IRangeBoundsInvalidate
        , IReleaseComObjects
    {
        #region Private data members

        /// <summary>
        /// This is a cached value; null means it has not been computed yet or has been invalidated.
        /// </summary>
        JaldeNia.DataStructures.RangeTree.RangeBounds<int> _rangeBounds = null;

        #endregion Private data members

        #region Construction

        /// <summary>
        /// Constructs a new WordField wrapper around the given field; the given field
        /// is not duplicated, cloned or otherwise inspected for validity, so it is
        /// the caller's responsibility to provide a valid, meaningful and accessible
        /// <see cref="Microsoft.Office.Interop.Word.Field"/> instance.
        /// </summary>
        /// <remarks>This object does not take ownership of the given COM interface; it
        /// is up to the caller to relase the <paramref name="field"/> at an appropriate time.</remarks>
        public WordField(Microsoft.Office.Interop.Word.Field field)
        {
            // Only the reference is stored; the caller keeps ownership and must release the field.
            Field = field;
        }

        /// <summary>
        /// Constructs a new WordField wrapper around the given field; the given field
        /// is not duplicated, cloned or otherwise inspected for validity, so it is
        /// the caller's responsibility to provide a valid, meaningful and accessible
        /// <see cref="Microsoft.Office.Interop.Word.Field"/> instance.
        /// </summary>
        /// <remarks>This object does not take ownership of the given COM interface; it
        /// is up to the caller to relase the <paramref name="field"/> at an appropriate time.</remarks>
        public WordField(Microsoft.Office.Interop.Word.Field field, WordField parentField)
        {
            Field = field;
            ParentField = parentField;
        }

        /// <summary>
        /// Hidden, not-so-useful constructor.
        /// </summary>
        private WordField()
        {
        }

        #endregion Construction

        #region Public Properties

        /// <summary>
        /// Gets the <see cref="Microsoft.Office.Interop.Word.Field"/> instance wrapped by
        /// this instance.
        /// </summary>
        /// <remarks>Do not release this instance because this instance does not own it; however,
        /// it is up to the caller to make sure it calls
        /// <see cref=" System.Runtime.InteropServices.Marshal.ReleaseComObject"/> to release
        /// this field when it is no longer used, and <see cref="Field"/> should be
        /// set to <c>null</c> when this has been done.</remarks>
        public Microsoft.Office.Interop.Word.Field Field { get; private set; }

        /// <summary>
        /// Gets or sets the parent WordField that owns the <see cref="Field"/> that this
        /// instance wraps
        /// </summary>
        public WordField ParentField { get; private set; }

        /// <summary>
        /// Gets the <see cref="Microsoft.Office.Interop.Word.WdFieldType"/> for the
        /// wrapped <see cref="Microsoft.Office.Interop.Word.Field"/>.
        /// </summary>
        public Microsoft.Office.Interop.Word.WdFieldType Type
        {
            get
            {
                // -1 is not a real field type and stands for a released or absent field, so
                // callers can test for it without an exception.
                if (Field == null)
                    return (WdFieldType)(-1);
                return Field.Type;
            }
        }

        #endregion Public Properties

        #region IReleaseComObjects Implementation

        /// <summary>
        /// Releases the COM objects owned by this instance.
        /// </summary>
        /// <remarks>Sets <see cref="Field"/> to <c>null</c>.</remarks>
        public void ReleaseComObjects()
        {
            if (Field != null)
            {
                // This releases the reference that the caller passed in; after this, Field is null
                // and GetBoundInfo and ResultRangeBounds throw.
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(Field);
                Field = null;
            }
        }

        #endregion IReleaseComObjects Implementation

        #region Public Methods

        /// <summary>
        /// Calculates information about the <see cref="Field"/> the last time it was
        /// referenced.
        /// </summary>
        /// <remarks>Individual range references, such as the field code,
        /// are expensive, and we track most, if not all, to calcuate bounds;
        /// internally, we cache the calculation and issue it once when first
        /// requested -- but we do know that ranges can change at any time, so
        /// if we expose and use this property for a long time, we risk that
        /// the values might not be accurate anymore.</remarks>
        /// <exception cref="System.InvalidOperationException">Thrown if <see cref="Field"/>
        /// is <c>null</c>.</exception>
        public WordFieldBoundInfo GetBoundInfo()
        {
            // Each call queries Word again, so the result is fresh but costs COM range lookups.
            if (Field == null)
                throw new InvalidOperationException("Field is null");
            return new WordFieldBoundInfo(Field);
        }

        #endregion Public Methods

        #region Public Properties

        public JaldeNia.DataStructures.RangeTree.RangeBounds<int> RangeBounds
        {
            get
            {
                // The bounds are computed once and then reused; if the document changes, call
                // InvalidateRangeBounds, or sorting with WordFieldComparer will use stale
                // positions.
                if (_rangeBounds == null)
                {
                    if (Field == null)
                    {
                        // A released field gets empty bounds at 0, so it still sorts instead of
                        // throwing.
                        _rangeBounds = new JaldeNia.DataStructures.RangeTree.RangeBounds<int>(0, 0);
                    }
                    else
                    {
                        WordFieldBoundInfo info = new WordFieldBoundInfo(Field);
                        // The real extents are used so that the field characters are included in
                        // the range.
                        _rangeBounds = new JaldeNia.DataStructures.RangeTree.RangeBounds<int>(info.RealStart, info.RealEnd);
                    }
                }
                return _rangeBounds;
            }
        }

        public JaldeNia.DataStructures.RangeTree.RangeBounds<int> ResultRangeBounds
        {
            get
            {
                // These bounds are not cached, unlike RangeBounds, and they throw once the field
                // has been released.
                if (Field == null)
                    throw new System.InvalidOperationException("Field is null.");
                WordFieldBoundInfo info = new WordFieldBoundInfo(Field);
                return new JaldeNia.DataStructures.RangeTree.RangeBounds<int>(info.ResultStart, info.ResultEnd);
            }
        }

        public void InvalidateRangeBounds()
        {
            _rangeBounds = null;
        }

        #endregion
    }

    /// <summary>
    /// Specifies information about a Microsoft Word field that facilitates getting the
    /// positions of the field code and data ranges, and the real start and end values
    /// that take into account whether or not the field code is visible in the document.
    /// </summary>
    /// <remarks>This is a simple data structure and it is not valid, nor does it
    /// make sense for this instance to validate any of the data
    /// during or after construction.</remarks>
    internal struct WordFieldBoundInfo
    {
        #region Private data members

        bool _isVisibleCodeField;

        #endregion Private data members

        #region Construction

        /// <summary>
        /// Constructs a new WordFieldBoundInfo with the code and result starting and ending
        /// positions specified by the parameters, and with the visibility of the field
        /// code as the fifth parameter. This is a simple data structure and does not validate
        /// the input data for the parameters.
        /// </summary>
        public WordFieldBoundInfo(int codeStart, int codeEnd, int resultStart, int resultEnd, bool isVisibleCodeField = false)
            : this()
        {
            Set(codeStart, codeEnd, resultStart, resultEnd, isVisibleCodeField);
        }

        /// <summary>
        /// Constructs a new WordFieldBoundInfo with properties that correspond to the
        /// positioning information associated with the given field.
        /// </summary>
        public WordFieldBoundInfo(Microsoft.Office.Interop.Word.Field field)
            : this()
        {
            InitializeFromField(field);
        }

        #endregion Construction

        #region Public methods

        /// <summary>
        /// Sets the <see cref="CodeStart"/>, <see cref="CodeEnd"/>, <see cref="ResultStart"/>,
        /// <see cref="ResultEnd"/> and <see cref="IsVisibleCodeField"/> properties with the
        /// values supplied as parameters.
        /// </summary>
        public void Set(int codeStart, int codeEnd, int resultStart, int resultEnd, bool isVisibleCodeField)
        {
            CodeStart = codeStart;
            CodeEnd = codeEnd;
            ResultStart = resultStart;
            ResultEnd = resultEnd;
            _isVisibleCodeField = isVisibleCodeField;
        }

        /// <summary>
        /// Determines if the field's extents, calculated by <see cref="RealStart"/>
        /// and <see cref="RealEnd"/>, has at least one position in common with
        /// the range
        /// specified by the <paramref name="range"/> parameter.
        /// </summary>
        public bool HasOverlap(Microsoft.Office.Interop.Word.Range range)
        {
            // Both ends are exclusive, so ranges that only touch at one position do not overlap.
            return range.Start < RealEnd && range.End > RealStart;
        }

        /// <summary>
        /// Determines if the field's extents, calculated by <see cref="RealStart"/>
        /// and <see cref="RealEnd"/>, is completely within the range
        /// specified by the <paramref name="range"/> parameter.
        /// </summary>
        public bool InRange(Microsoft.Office.Interop.Word.Range range)
        {
            return range.Start <= RealStart && range.End >= RealEnd;
        }

        /// <summary>
        /// Initializes most of the properties of this instance from the given field:
        /// <see cref="CodeStart"/>, <see cref="CodeEnd"/>, <see cref="ResultStart"/>,
        /// <see cref="ResultEnd"/> and <see cref="IsVisibleCodeField"/>.
        /// </summary>
        public void InitializeFromField(Microsoft.Office.Interop.Word.Field field)
        {
            if (field == null)
                throw new ArgumentNullException("field");
            Microsoft.Office.Interop.Word.Range rangeResult = null;
            Microsoft.Office.Interop.Word.Range rangeCode = null;
            try
            {
                // These field types show their code and have no result, so reading Result is
                // skipped for them.
                if (field.Type == WdFieldType.wdFieldIndexEntry
                    || field.Type == WdFieldType.wdFieldTOAEntry
                    || field.Type == WdFieldType.wdFieldTOCEntry
                    || field.Type == WdFieldType.wdFieldRefDoc
                    || field.Type == WdFieldType.wdFieldPrivate)
                {
                    _isVisibleCodeField = true;
                    rangeCode = field.Code;
                    CodeStart = rangeCode.Start;
                    CodeEnd = rangeCode.End;
                    // Setting the result to the empty range at CodeEnd keeps ResultStart equal to
                    // ResultEnd for these types.
                    ResultStart = ResultEnd = CodeEnd;
                    // Each range is released and set to null right away, so the finally block will
                    // not release it a second time.
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(rangeCode);
                    rangeCode = null;
                    return;
                }

                _isVisibleCodeField = false;
                rangeCode = field.Code;
                CodeStart = rangeCode.Start;
                CodeEnd = rangeCode.End;
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(rangeCode);
                rangeCode = null;

                // Only hidden-code fields reach this point, so a result range is expected to
                // exist.
                rangeResult = field.Result;
                ResultStart = rangeResult.Start;
                ResultEnd = rangeResult.End;
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(rangeResult);
                rangeResult = null;
            }
            finally
            {
                // This handles the case where an exception is thrown between getting a range and
                // releasing it.
                if (rangeCode != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(rangeCode);
                if (rangeResult != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(rangeResult);
            }
        }

        #endregion Public methods

        #region Public properties

        public int RealStart
        {
            get
            {
                if (_isVisibleCodeField)
                    return CodeStart;
                // For hidden-code fields, one position before the code is added to cover the field
                // start character. For example, CodeStart 11 gives RealStart 10.
                return CodeStart - 1;
            }
        }

        public int RealEnd
        {
            get
            {
                if (_isVisibleCodeField)
                    return CodeEnd;
                // One position after the result is added to cover the field end character. For
                // example, ResultEnd 30 gives RealEnd 31.
                return ResultEnd + 1;
            }
        }

        /// <summary>
        /// Returns an array of indexes of field range indexes that are invisible in the document.
        /// </summary>
        public Tuple<int, int>[] GetInvisibleRanges(bool showFieldCode)
        {
            // For a visible-code field, a single empty range is returned at the code start.
            if (_isVisibleCodeField)
            {
                return new Tuple<int, int>[] { new Tuple<int, int>(CodeStart, CodeStart) };
            }
            else if (showFieldCode)
            {
                // An empty result gives an empty range; otherwise one position before the result
                // is included.
                if (ResultStart == ResultEnd)
                    return new Tuple<int, int>[] { new Tuple<int, int>(ResultStart, ResultEnd) };
                else
                    return new Tuple<int, int>[] { new Tuple<int, int>(ResultStart - 1, ResultEnd) };
            }
            else
            {
                // The code plus the separator up to CodeEnd + 1 is hidden. When there is a result,
                // the end character from ResultEnd to RealEnd is hidden too.
                if (ResultStart == ResultEnd)
                    return new Tuple<int, int>[] { new Tuple<int, int>(RealStart, CodeEnd + 1) };
                else
                    return new Tuple<int, int>[] { new Tuple<int, int>(RealStart, CodeEnd + 1), new Tuple<int, int>(ResultEnd, RealEnd) };
            }
        }

        /// <summary>
        /// Retrieves or sets the starting position of the range of the string that defines
        /// the field code instance.
        /// </summary>
        public int CodeStart { get; private set; }

        /// <summary>
        /// Retrieves or sets the ending position of the range of the string that defines
        /// the field code instance.
        /// </summary>
        public int CodeEnd { get; private set; }

        /// <summary>
        /// Retrieves or sets the starting position of the field result; for fields that have
        /// empty result, such as <see cref="WdFieldType.wdFieldIndexEntry"/>, the resulting
        /// string and therefore the range it defines is empty and
        /// <see cref="ResultStart"/> is equal to <see cref="ResultEnd"/>.
        /// </summary>
        public int ResultStart { get; private set; }

        /// <summary>
        /// Retrieves or sets the ending position of the field result; for fields that have
        /// empty result, such as <see cref="WdFieldType.wdFieldIndexEntry"/>, the resulting
        /// string and therefore the range it defines is empty and
        /// <see cref="ResultStart"/> is equal to <see cref="ResultEnd"/>.
        /// </summary>
        public int ResultEnd { get; private set; }

        /// <summary>
        /// <para>Retrieves or sets whether the field code is visible in the document.</para>
        /// <para>Notes: many of the supported field types will throw a
        /// <see cref="System.Runtime.InteropServices.COMException"/>
        /// if the code range is requested and if the field code is not visible and displayed
        /// in the document; only those field where it makes sense to make the field code
        /// is visible return <c>true</c>.</para>
        /// </summary>
        public bool IsVisibleCodeField
        {
            get { return _isVisibleCodeField; }
        }

        #endregion Public properties
    }

    internal class WordFieldComparer : System.Collections.Generic.IComparer<WordField>
    {
        #region IComparer<WordField> Members

        public int Compare(WordField x, WordField y)
        {
            if (System.Object.ReferenceEquals(x, y))
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;
            // The comparison uses the cached RangeBounds, so fields whose positions have moved
            // must be invalidated before sorting.
            return x.RangeBounds.CompareTo(y.RangeBounds);
        }

        #endregion
    }
}
