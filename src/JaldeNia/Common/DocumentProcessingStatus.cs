/*
 * Outcome codes for a processing run; Failed is 0, so an unset value reads as Failed.
 */
namespace JaldeNia.Common
{
    internal enum DocumentProcessingStatus
    {
        Failed = 0,
        Success = 1,
        SuccessWithErrors = 2,
        SuccessWithNotices = 3,
        SuccessNothingFound = 4,
        Cancelled = 5
    }
}
