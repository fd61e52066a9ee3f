using System.Collections.Generic;
using JaldeNia;
using JaldeNia.Office.Word;
using Microsoft.Office.Interop.Word;

namespace MinoVel
{
    /// <summary>
    /// One place in the document that breaks a symbolizer rule, with the ways to correct it.
    /// </summary>
    internal interface ISymbolizerRuleMatch
    {
        SymbolizerRuleType Rule { get; }
        Range WorkingRange { get; }
        /// <summary>
        /// Offsets from WorkingRange's start and end that give the span the matches are sorted by.
        /// </summary>
        RangeOffsets SortingRangeOffsets { get; }
        MatchModificationSide ModificationSide { get; }
        string Phrase { get; }
        string ReplacementPhrase { get; }
        string Description { get; }
        List<SymbolizerRuleMatchModificationOption> ModificationOptions { get; }
        SymbolizerRuleMatchModificationOption DefaultModificationOption { get; }
        byte Certainty { get; }

        SymbolizerMatchVerificationResult VerifyMatchRange(Application app);
        SymbolizerMatchCorrectionResponse Correct(Application app, SymbolizerMatchCorrectionOptions options);
        RangeCorrectionInfo GetCorrectionInfo(Application app, int option);
        bool IsRangeContextValid();
        string GetDiagnosticInfo();
        void ReleaseComObjects();
    }
}
