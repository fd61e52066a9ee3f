using System;
using Microsoft.Win32;

namespace JaldeNia.Registry
{
    /// <summary>
    /// Reads and writes single values under a key of a hive (current view). Readers return the
    /// default when the key or value is missing or has another type.
    /// </summary>
    internal static class RegistryHelpers
    {
        public static string GetStringValue(RegistryHive hive, string keyPath, string valueName, string defaultValue)
        {
            object value = GetValue(hive, keyPath, valueName);
            return value is string ? (string)value : defaultValue;
        }

        public static int GetIntegerValue(RegistryHive hive, string keyPath, string valueName, int defaultValue)
        {
            object value = GetValue(hive, keyPath, valueName);
            int result;
            if (value is int)
            {
                return (int)value;
            }
            return value is string && int.TryParse((string)value, out result) ? result : defaultValue;
        }

        /// <summary>
        /// A DWORD is true when not 0; a string when it reads as true (see StringHelpers).
        /// </summary>
        public static bool GetBooleanValue(RegistryHive hive, string keyPath, string valueName, bool defaultValue)
        {
            object value = GetValue(hive, keyPath, valueName);
            if (value is int)
            {
                return (int)value != 0;
            }
            return value is string ? JaldeNia.Strings.StringHelpers.StringToBool((string)value) : defaultValue;
        }

        public static void SaveStringValue(RegistryHive hive, string keyPath, string valueName, string value)
        {
            SetValue(hive, keyPath, valueName, value, RegistryValueKind.String);
        }

        public static void SaveIntegerValue(RegistryHive hive, string keyPath, string valueName, int value)
        {
            SetValue(hive, keyPath, valueName, value, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Deletes the value if it is there.
        /// </summary>
        public static void DeleteValue(RegistryKey key, string valueName)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            key.DeleteValue(valueName, false);
        }

        private static object GetValue(RegistryHive hive, string keyPath, string valueName)
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            using (RegistryKey key = baseKey.OpenSubKey(keyPath))
            {
                return key != null ? key.GetValue(valueName) : null;
            }
        }

        private static void SetValue(RegistryHive hive, string keyPath, string valueName, object value, RegistryValueKind kind)
        {
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            using (RegistryKey key = baseKey.CreateSubKey(keyPath))
            {
                key.SetValue(valueName, value, kind);
            }
        }
    }
}
