using JaldeNia;
using JaldeNia.Office.Word;
using Microsoft.Office.Interop.Word;

namespace MinoVel
{
    /// <summary>
    /// One problem a preflight check found: its ranges, the options the user may choose for it,
    /// and how to check and apply them.
    /// </summary>
    internal interface IPfcMatch
    {
        PfcCheckType CheckType { get; }
        Range WorkingRange { get; }
        Range ContextRange { get; }
        /// <summary>
        /// Offsets from WorkingRange's start and end that give the span the results are sorted by.
        /// </summary>
        RangeOffsets SortingRangeOffsets { get; }
        MatchModificationSide ModificationSide { get; }
        int StoryIndex { get; }
        PfcMatchModificationOption DefaultModificationOption { get; }

        PfcMatchVerificationResult VerifyMatchRange(Application app);
        PfcMatchUpdateResponse Update(Application app, PfcMatchUpdateOptions options);
        RangeCorrectionInfo GetUpdateInfo(Application app, int option);
        void ReleaseComObjects();
    }
}
