using Microsoft.Win32;

namespace JaldeNia.Office.Registry
{
    /// <summary>
    /// The add-in's general settings under HKEY_CURRENT_USER, among them the addresses of the
    /// licensing and version-check servers.
    /// </summary>
    internal static class AddinRegistrySettings
    {
        public const string GeneralSettingsKeyPath = "Software\\JaldeNia+\\General";
        public const string LicenseServerUrlValueName = "LicenseServerUrl";
        public const string VersionCheckUrlValueName = "VersionCheckUrl";

        /// <summary>
        /// Both servers default to the stand-in on this machine (stubs/LicenseServer).
        /// </summary>
        public const string DefaultLicenseServerUrl = "http://127.0.0.1:8731/";
        public const string DefaultVersionCheckUrl = "http://127.0.0.1:8731/version";

        /// <summary>
        /// Reads a string value of the general settings key; a missing or empty value gives defaultValue.
        /// </summary>
        public static string GetString(string valueName, string defaultValue)
        {
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(GeneralSettingsKeyPath))
            {
                var value = key == null ? null : key.GetValue(valueName) as string;
                return string.IsNullOrEmpty(value) ? defaultValue : value;
            }
        }
    }
}
