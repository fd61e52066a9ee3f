using System;
using JaldeNia.Office.Registry;
using JaldeNia.Utils;

namespace JaldeNia.Version
{
    /// <summary>
    /// Asks the version server for a product's latest version. The server's address is the
    /// VersionCheckUrl setting (AddinRegistrySettings), which defaults to this machine.
    /// </summary>
    internal class VersionChecker
    {
        public VersionChecker()
        {
            ServerUrl = AddinRegistrySettings.GetString(AddinRegistrySettings.VersionCheckUrlValueName, AddinRegistrySettings.DefaultVersionCheckUrl);
            Timeout = 10000;
        }

        public string ProductId { get; set; }

        public string ProductVersion { get; set; }

        public string ServerUrl { get; set; }

        /// <summary>
        /// Request timeout in milliseconds.
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        /// Returns the server's answer, or null when it names no latest version. A failed request
        /// throws its WebException.
        /// </summary>
        public VersionCheckResult GetVersionInformation()
        {
            if (string.IsNullOrEmpty(ProductId))
                throw new InvalidOperationException("ProductId must be set before checking the version.");

            var fields = ServerRequest.GetFields(ServerUrl, string.Empty, Timeout, "product", ProductId, "version", ProductVersion);
            string latest = ServerRequest.GetField(fields, "LatestProductVersion");
            if (string.IsNullOrEmpty(latest))
                return null;

            return new VersionCheckResult
            {
                ProductId = ProductId,
                ProductVersion = ProductVersion,
                LatestProductVersion = latest,
                DownloadUrl = ServerRequest.GetField(fields, "DownloadUrl"),
                LatestChanges = ServerRequest.GetField(fields, "LatestChanges")
            };
        }
    }
}
