namespace JaldeNia.Licensing
{
    /// <summary>
    /// A trial as the licensing server grants it: the expiration date (yyyy-MM-dd) and the trial
    /// code signed for the system, product and date. Validate it with LicensingHelpers.ValidateServerTrialInfo.
    /// </summary>
    internal class ServerTrialInfo
    {
        public string SystemId { get; set; }

        public string ProductId { get; set; }

        public string TrialExpirationDate { get; set; }

        public string TrialCode { get; set; }
    }
}
