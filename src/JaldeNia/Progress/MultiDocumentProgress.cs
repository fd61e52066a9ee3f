namespace JaldeNia.Progress
{
    /// <summary>
    /// The same steps run once per document. ProgressChanged reports the percent of all
    /// documents: the documents already done plus the current document's steps, divided by
    /// DocumentCount.
    /// </summary>
    internal class MultiDocumentProgress : MultiStepProgress
    {
        public MultiDocumentProgress(int documentCount)
        {
            DocumentCount = documentCount;
        }

        public int DocumentCount { get; }

        public int CurrentDocumentIndex { get; private set; }

        public void AddDocumentStep(ProgressStep step)
        {
            AddStep(step);
        }

        public void StartDocument(int documentIndex)
        {
            CurrentDocumentIndex = documentIndex;
            FirstStep();
        }

        public void GoToNextDocumentStep()
        {
            NextStep();
        }

        public void FinishCurrentDocument()
        {
            FinishAllSteps();
        }

        /// <summary>
        /// Percent of all documents for a value of the current step.
        /// </summary>
        public int GetAllDocumentsPercentInt(int value)
        {
            if (DocumentCount <= 0)
            {
                return 0;
            }
            return (int)Clamp((CurrentDocumentIndex * 100.0 + GetTotalPercentDouble(value)) / DocumentCount);
        }

        protected override void RaiseProgressChanged(int value)
        {
            base.RaiseProgressChanged(GetAllDocumentsPercentInt(value));
        }
    }
}
