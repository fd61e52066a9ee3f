using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using JaldeNia.Office.Registry;
using JaldeNia.Security;
using JaldeNia.Utils;
using MinoVel;

namespace JaldeNia.Licensing
{
    /// <summary>
    /// Licenses and trials: their checks, the licensing server's requests and the records kept in
    /// the registry (one subkey per license below LicenseRegKeyPath).
    /// License, activation and trial codes are RSA signatures (PKCS#1 over an MD5 digest) made by
    /// the licensing server; only its public key is here, so a code is valid only if the server
    /// issued it for exactly these license name, product, system and date.
    /// </summary>
    internal static class LicensingHelpers
    {
        /// <summary>
        /// Format of trial expiration dates, as the server sends and the registry keeps them.
        /// </summary>
        public const string TrialDateFormat = "yyyy-MM-dd";

        private const int ServerTimeout = 15000;
        private const string PublicKeyModulus = "sHIGnIeJZ8905tfH3Zd4wxQQ8NVj9UalMP/1+z/GDIUzG/W4BnAzeIgIP1C2XjBlqdiXOb8ZgSfXHij6skCQHUKRCEk0feAPlVzR34PRVmIdNNq/AmZfThh8MwXMVFpmWWq9mB15W92g4PzgdhNz9dkDjKRFkQ8m6yNrnPzCd60=";
        private const string LicenseNameValue = "LicenseName";
        private const string LicenseCodeValue = "LicenseCode";
        private const string ActivationCodeValue = "ActivationCode";
        private const string SystemIdValue = "SystemId";
        private const string TrialExpirationDateValue = "TrialExpirationDate";
        private const string TrialCodeValue = "TrialCode";

        private static string _serverUrl;
        private static string _licenseRegKeyPath;

        /// <summary>
        /// The licensing server's address: the LicenseServerUrl setting, which defaults to this
        /// machine. Setting it overrides the setting for this process; null restores it.
        /// </summary>
        public static string ServerUrl
        {
            get { return _serverUrl ?? AddinRegistrySettings.GetString(AddinRegistrySettings.LicenseServerUrlValueName, AddinRegistrySettings.DefaultLicenseServerUrl); }
            set { _serverUrl = value; }
        }

        /// <summary>
        /// The HKEY_CURRENT_USER key that holds the license records (AppProperties' licensing key
        /// unless set otherwise, e.g. by tests; null restores it).
        /// </summary>
        public static string LicenseRegKeyPath
        {
            get { return _licenseRegKeyPath ?? AppProperties.GetUserLicensingSettingsRegKeyPath(); }
            set { _licenseRegKeyPath = value; }
        }

        #region Checks

        /// <summary>
        /// Checks the licenses stored for a tool (Full, its tool group and its own) and returns the
        /// best result: OK only if one of them is genuine and activated for systemId.
        /// </summary>
        public static LicenseInfoCheckResult CheckLicenseInfo(LicensedToolBase tool, string systemId)
        {
            if (tool == null)
                throw new ArgumentNullException("tool");

            var best = LicenseInfoCheckResult.Invalid;
            foreach (LicenseType licenseType in new[] { LicenseType.Full, LicenseType.ToolGroup, LicenseType.IndividualTool })
            {
                var result = CheckLicenseInfo(ReadLicense(licenseType, tool), GetInternalProductId(licenseType, tool), systemId);
                if (result > best)
                    best = result;
            }
            return best;
        }

        /// <summary>
        /// Invalid when there is no license, WrongLicenseCode when its code was not issued for its
        /// name and product, WrongLicenseActivationCode when it is not activated for systemId.
        /// </summary>
        public static LicenseInfoCheckResult CheckLicenseInfo(LocalLicenseInfo license, string productId, string systemId)
        {
            if (license == null || string.IsNullOrEmpty(license.LicenseName) || string.IsNullOrEmpty(license.LicenseCode))
                return LicenseInfoCheckResult.Invalid;
            if (!ValidateLicenseCode(license.LicenseName, productId, license.LicenseCode))
                return LicenseInfoCheckResult.WrongLicenseCode;
            if (string.IsNullOrEmpty(systemId) || !VerifySignature(license.LicenseActivationCode, "activation", license.LicenseName, productId, systemId))
                return LicenseInfoCheckResult.WrongLicenseActivationCode;
            return LicenseInfoCheckResult.OK;
        }

        public static bool ValidateLicenseCode(string licenseName, string productId, string licenseCode)
        {
            return !string.IsNullOrEmpty(licenseName) && VerifySignature(licenseCode, "license", licenseName, productId);
        }

        public static bool ValidateServerActivationInfo(ServerActivationInfo info)
        {
            return info != null && !string.IsNullOrEmpty(info.LicenseName) && !string.IsNullOrEmpty(info.SystemId) &&
                VerifySignature(info.ActivationCode, "activation", info.LicenseName, info.ProductId, info.SystemId);
        }

        /// <summary>
        /// True when the trial code was issued for the system, product and expiration date. Whether
        /// the trial has expired is the trial dialogue's concern.
        /// </summary>
        public static bool ValidateServerTrialInfo(ServerTrialInfo info)
        {
            DateTime date;
            return info != null && !string.IsNullOrEmpty(info.SystemId) &&
                DateTime.TryParseExact(info.TrialExpirationDate, TrialDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) &&
                VerifySignature(info.TrialCode, "trial", info.SystemId, info.ProductId, info.TrialExpirationDate);
        }

        public static ServerTrialInfo ConstructTrialInfo(string systemId, string productId, string expirationDate, string trialCode)
        {
            return new ServerTrialInfo { SystemId = systemId, ProductId = productId, TrialExpirationDate = expirationDate, TrialCode = trialCode };
        }

        /// <summary>
        /// Removes spaces and dashes from a typed code; null when the rest is not hexadecimal.
        /// </summary>
        public static string NormalizeLicenseCode(string code)
        {
            var sb = new StringBuilder();
            foreach (char c in code ?? string.Empty)
            {
                if (char.IsWhiteSpace(c) || c == '-')
                    continue;
                if (!Uri.IsHexDigit(c))
                    return null;
                sb.Append(char.ToUpperInvariant(c));
            }
            return sb.Length == 0 || sb.Length % 2 != 0 ? null : sb.ToString();
        }

        private static bool VerifySignature(string code, params string[] signedParts)
        {
            string hex = NormalizeLicenseCode(code);
            if (hex == null)
                return false;
            var signature = new byte[hex.Length / 2];
            for (int i = 0; i < signature.Length; i++)
                signature[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);

            byte[] digest = Md5Hasher.ComputeHash(Encoding.UTF8.GetBytes(string.Join("|", signedParts)));
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportParameters(new RSAParameters { Modulus = Convert.FromBase64String(PublicKeyModulus), Exponent = new byte[] { 1, 0, 1 } });
                try
                {
                    return rsa.VerifyHash(digest, CryptoConfig.MapNameToOID("MD5"), signature);
                }
                catch (CryptographicException)
                {
                    return false;
                }
            }
        }

        #endregion

        #region Identifiers

        /// <summary>
        /// Identifies this system (machine name, processors, platform) as four groups of hex digits.
        /// </summary>
        public static string GetSystemId()
        {
            string source = string.Join("|", Environment.MachineName, Environment.ProcessorCount, Environment.Is64BitOperatingSystem, Environment.OSVersion.Platform).ToUpperInvariant();
            byte[] hash = Md5Hasher.ComputeHash(Encoding.UTF8.GetBytes(source));
            var sb = new StringBuilder();
            for (int i = 0; i < 8; i++)
                sb.Append(i > 0 && i % 2 == 0 ? "-" : string.Empty).Append(hash[i].ToString("X2", CultureInfo.InvariantCulture));
            return sb.ToString();
        }

        /// <summary>
        /// The product a license is issued for: the whole add-in, a host application's tools or one tool.
        /// </summary>
        public static string GetInternalProductId(LicenseType licenseType, LicensedToolBase tool)
        {
            if (licenseType == LicenseType.Full)
                return "minovel";
            if (tool == null)
                throw new ArgumentNullException("tool");
            if (licenseType == LicenseType.ToolGroup)
                return "minovel-" + tool.HostApplication.ToString().ToLowerInvariant();
            if (licenseType == LicenseType.IndividualTool)
                return tool.Id;
            throw new ArgumentOutOfRangeException("licenseType");
        }

        /// <summary>
        /// Finds the license type and tool a license code was issued for; false when it fits none.
        /// </summary>
        public static bool FindLicensedProduct(string licenseName, string licenseCode, out LicenseType licenseType, out LicensedToolBase tool)
        {
            foreach (var slot in GetLicenseSlots())
            {
                if (ValidateLicenseCode(licenseName, GetInternalProductId(slot.Key, slot.Value), licenseCode))
                {
                    licenseType = slot.Key;
                    tool = slot.Value;
                    return true;
                }
            }
            licenseType = LicenseType.None;
            tool = null;
            return false;
        }

        /// <summary>
        /// Every place a license can be stored: Full, then each host application's group and each paid tool.
        /// </summary>
        private static List<KeyValuePair<LicenseType, LicensedToolBase>> GetLicenseSlots()
        {
            var slots = new List<KeyValuePair<LicenseType, LicensedToolBase>> { new KeyValuePair<LicenseType, LicensedToolBase>(LicenseType.Full, null) };
            var hosts = new HashSet<LicensedToolHostApplication>();
            foreach (var tool in LicensedToolFactory.GetAllPaidTools())
            {
                if (hosts.Add(tool.HostApplication))
                    slots.Add(new KeyValuePair<LicenseType, LicensedToolBase>(LicenseType.ToolGroup, tool));
                slots.Add(new KeyValuePair<LicenseType, LicensedToolBase>(LicenseType.IndividualTool, tool));
            }
            return slots;
        }

        #endregion

        #region Licensing server

        /// <summary>
        /// Asks the server for a trial. A refusal throws LicensingException; the answer's code must
        /// still pass ValidateServerTrialInfo.
        /// </summary>
        public static ServerTrialInfo GetServerTrialInfo(string systemId, string productId)
        {
            var fields = ServerRequest.GetFields(ServerUrl, "trial", ServerTimeout, "system", systemId, "product", productId);
            var error = ReadErrorCode<TrialErrorCode>(fields);
            if (error != TrialErrorCode.None)
                throw new LicensingException(string.Format("The licensing server refused the trial: {0}.", error));
            return ConstructTrialInfo(systemId, productId, ServerRequest.GetField(fields, TrialExpirationDateValue), ServerRequest.GetField(fields, TrialCodeValue));
        }

        /// <summary>
        /// Asks the server to activate a license on a system. A refusal throws ActivationException;
        /// the answer must still pass ValidateServerActivationInfo.
        /// </summary>
        public static ServerActivationInfo GetServerActivationInfo(string licenseName, string productId, string systemId)
        {
            var fields = ServerRequest.GetFields(ServerUrl, "activate", ServerTimeout, "name", licenseName, "product", productId, "system", systemId);
            var error = ReadErrorCode<ActivationErrorCode>(fields);
            if (error != ActivationErrorCode.None)
                throw new ActivationException(error);
            return new ServerActivationInfo { LicenseName = licenseName, ProductId = productId, SystemId = systemId, ActivationCode = ServerRequest.GetField(fields, ActivationCodeValue) };
        }

        /// <summary>
        /// Asks the server to release a license's activation on a system; true when it confirms.
        /// A refusal throws DeactivationException.
        /// </summary>
        public static bool DeactivateFromServer(string licenseName, string productId, string systemId)
        {
            var fields = ServerRequest.GetFields(ServerUrl, "deactivate", ServerTimeout, "name", licenseName, "product", productId, "system", systemId);
            var error = ReadErrorCode<DeactivationErrorCode>(fields);
            if (error != DeactivationErrorCode.None)
                throw new DeactivationException(error);
            return string.Equals(ServerRequest.GetField(fields, "Deactivated"), "true", StringComparison.OrdinalIgnoreCase);
        }

        private static T ReadErrorCode<T>(Dictionary<string, string> fields) where T : struct
        {
            string text = ServerRequest.GetField(fields, "ErrorCode");
            T code;
            if (string.IsNullOrEmpty(text))
                return default(T);
            if (!Enum.TryParse(text, true, out code) || !Enum.IsDefined(typeof(T), code))
                throw new LicensingException("The licensing server answered with an unknown error code: " + text);
            return code;
        }

        #endregion

        #region Registry

        /// <summary>
        /// The licenses stored in the registry, each with IsValid telling whether its code is genuine.
        /// </summary>
        public static List<LocalLicenseInfo> GetAllLicenses()
        {
            var licenses = new List<LocalLicenseInfo>();
            foreach (var slot in GetLicenseSlots())
            {
                var license = ReadLicense(slot.Key, slot.Value);
                if (license != null)
                    licenses.Add(license);
            }
            return licenses;
        }

        public static void SaveRegistryLicenseInfoExt(LicenseType licenseType, LicensedToolBase tool, string licenseName, string licenseCode, string activationCode)
        {
            SaveValues(licenseType, tool, LicenseNameValue, licenseName, LicenseCodeValue, licenseCode, ActivationCodeValue, activationCode);
        }

        public static void SaveRegistrySystemId(string systemId, LicenseType licenseType, LicensedToolBase tool)
        {
            SaveValues(licenseType, tool, SystemIdValue, systemId);
        }

        /// <summary>
        /// Records systemId with each of the tool's licenses that is valid for it.
        /// </summary>
        public static void SaveRegistrySystemIdMultiple(LicensedToolBase tool, string systemId)
        {
            foreach (LicenseType licenseType in new[] { LicenseType.Full, LicenseType.ToolGroup, LicenseType.IndividualTool })
            {
                if (CheckLicenseInfo(ReadLicense(licenseType, tool), GetInternalProductId(licenseType, tool), systemId) == LicenseInfoCheckResult.OK)
                    SaveRegistrySystemId(systemId, licenseType, tool);
            }
        }

        /// <summary>
        /// Removes a license's code and activation code, keeping its name.
        /// </summary>
        public static void DeleteRegistryLicenseCodeExt(LicenseType licenseType, LicensedToolBase tool)
        {
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(GetLicenseKeyPath(licenseType, tool), true))
            {
                if (key == null)
                    return;
                key.DeleteValue(LicenseCodeValue, false);
                key.DeleteValue(ActivationCodeValue, false);
            }
        }

        public static bool GetRegistryTrialInfoExt(LicensedToolBase tool, out string expirationDate, out string trialCode)
        {
            expirationDate = trialCode = null;
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(GetLicenseKeyPath(LicenseType.IndividualTool, tool)))
            {
                if (key == null)
                    return false;
                expirationDate = key.GetValue(TrialExpirationDateValue) as string;
                trialCode = key.GetValue(TrialCodeValue) as string;
            }
            return !string.IsNullOrEmpty(expirationDate) && !string.IsNullOrEmpty(trialCode);
        }

        public static void SaveRegistryTrialInfo(LicensedToolBase tool, string expirationDate, string trialCode)
        {
            SaveValues(LicenseType.IndividualTool, tool, TrialExpirationDateValue, expirationDate, TrialCodeValue, trialCode);
        }

        private static LocalLicenseInfo ReadLicense(LicenseType licenseType, LicensedToolBase tool)
        {
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(GetLicenseKeyPath(licenseType, tool)))
            {
                if (key == null)
                    return null;
                var license = new LocalLicenseInfo
                {
                    LicenseType = licenseType,
                    Tool = licenseType == LicenseType.Full ? null : tool,
                    LicenseName = key.GetValue(LicenseNameValue) as string,
                    LicenseCode = key.GetValue(LicenseCodeValue) as string,
                    LicenseActivationCode = key.GetValue(ActivationCodeValue) as string,
                    SystemId = key.GetValue(SystemIdValue) as string
                };
                if (string.IsNullOrEmpty(license.LicenseName) && string.IsNullOrEmpty(license.LicenseCode))
                    return null;
                license.IsValid = ValidateLicenseCode(license.LicenseName, GetInternalProductId(licenseType, tool), license.LicenseCode);
                return license;
            }
        }

        private static void SaveValues(LicenseType licenseType, LicensedToolBase tool, params string[] namesAndValues)
        {
            using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(GetLicenseKeyPath(licenseType, tool)))
            {
                for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
                    key.SetValue(namesAndValues[i], namesAndValues[i + 1] ?? string.Empty);
            }
        }

        /// <summary>
        /// Full licenses live in "Full", tool groups in "Group" plus the host application, tools
        /// (and their trials) under their LicenseRegKeyName.
        /// </summary>
        private static string GetLicenseKeyPath(LicenseType licenseType, LicensedToolBase tool)
        {
            string name;
            if (licenseType == LicenseType.Full)
                name = "Full";
            else if (tool == null)
                throw new ArgumentNullException("tool");
            else
                name = licenseType == LicenseType.ToolGroup ? "Group" + tool.HostApplication : tool.LicenseRegKeyName;
            return LicenseRegKeyPath + "\\" + name;
        }

        #endregion
    }
}
