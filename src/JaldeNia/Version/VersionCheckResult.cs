namespace JaldeNia.Version
{
    /// <summary>
    /// The version server's answer for one product.
    /// </summary>
    internal class VersionCheckResult
    {
        public string ProductId { get; set; }

        /// <summary>
        /// The version that asked (the one in use).
        /// </summary>
        public string ProductVersion { get; set; }

        public string LatestProductVersion { get; set; }

        public string DownloadUrl { get; set; }

        public string LatestChanges { get; set; }

        /// <summary>
        /// True only when the latest version is newer than the one in use.
        /// </summary>
        public bool IsNewerVersionAvailable
        {
            get { return VersionComparer.CompareVersions(ProductVersion, LatestProductVersion) < 0; }
        }
    }
}
