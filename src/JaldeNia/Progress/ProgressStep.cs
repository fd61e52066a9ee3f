namespace JaldeNia.Progress
{
    /// <summary>
    /// One step of a <see cref="MultiStepProgress"/>: the share of the whole it stands for (steps
    /// left at 0 share what the others leave of 100), the notification size to use while it runs
    /// (0 keeps the progress object's own) and, optionally, an inner progress whose total percent
    /// fills the step.
    /// </summary>
    internal class ProgressStep
    {
        public string Key { get; set; }

        public double PercentOfTotal { get; set; }

        public int NotificationSize { get; set; }

        public MultiStepProgress EmbeddedProgress { get; set; }
    }
}
