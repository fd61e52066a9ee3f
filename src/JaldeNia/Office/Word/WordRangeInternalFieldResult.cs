/*
 * Result of checking fields in a Word range; None (0) is separate from NoInternalFields (1), so an
 * unset value differs from a checked one.
 */
namespace JaldeNia.Office.Word
{
    internal enum WordRangeInternalFieldResult
    {
        None = 0,
        NoInternalFields = 1,
        InternalFieldEqualsRange = 2,
        InternalFieldsInsideRange = 3,
        InternalFieldsRangeNeedsCorrection = 4,
        InternalFieldsRangeCorrected = 5,
        InternalFieldsOutsideRange = 6
    }
}
