namespace JaldeNia.Licensing
{
    /// <summary>
    /// What the licensing server returns for an activation: the activation code signed for the
    /// license name, product and system. Validate it with LicensingHelpers.ValidateServerActivationInfo.
    /// </summary>
    internal class ServerActivationInfo
    {
        public string LicenseName { get; set; }

        public string ProductId { get; set; }

        public string SystemId { get; set; }

        public string ActivationCode { get; set; }
    }
}
