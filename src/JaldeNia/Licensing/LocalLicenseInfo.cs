using MinoVel;

namespace JaldeNia.Licensing
{
    /// <summary>
    /// A license stored in the registry. Tool is null for a Full license; IsValid is true when the
    /// license code is genuine for the name and product (whatever system it was activated for).
    /// </summary>
    internal class LocalLicenseInfo
    {
        public LicenseType LicenseType { get; set; }

        public LicensedToolBase Tool { get; set; }

        public string LicenseName { get; set; }

        public string LicenseCode { get; set; }

        public string LicenseActivationCode { get; set; }

        public string SystemId { get; set; }

        public bool IsValid { get; set; }
    }
}
