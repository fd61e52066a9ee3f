using System.Collections.Generic;

namespace MinoVel
{
    /// <summary>
    /// A control that lists one check's matches in the results pane and says how to process them.
    /// </summary>
    internal interface IPfcResultsControl
    {
        void AddResults(List<PfcMatchRecord> resultList, string document = null);
        void ClearResults();
        void ReleaseComObjects();
        bool HasResults { get; }
        void LoadSettings(PfcCheckSettings checkSettings);
        void SetFoundIssueCount(int count);
        int GetFoundIssueCount();
        void SetParameter(string paramName, object paramValue);
        PfcCheckType CheckType { get; }
        bool HasCheckedItems { get; }
        PfcMatchProcessorScope GetProcessingScope();
        bool IsInteractingWithScrollableChild { get; }
        bool CanScrollActiveScrollableChild(int delta);
    }
}
