using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using JaldeNia.Languages;
using JaldeNia.UI;
using Word = Microsoft.Office.Interop.Word;

namespace MinoVel
{
    /// <summary>
    /// The add-in's shared services: the Word application, its version and features, user folders
    /// and settings, help, hot key validation.
    /// </summary>
    internal static class AppHelpers
    {
        /// <summary>Registry key under HKEY_CURRENT_USER that holds every setting of the add-in.</summary>
        public const string SettingsRegKeyPath = "Software\\JaldeNia+";
        private const string AppDataFolderName = "JaldeNia+";
        /// <summary>General settings with the addresses of the help pages and of support.</summary>
        private const string HelpBaseUrlRegValueName = "HelpBaseUrl";
        private const string SupportEmailRegValueName = "SupportEmail";
        private const string DefaultHelpBaseUrl = "http://localhost";
        private const string DefaultSupportEmail = "support@localhost";

        private static readonly char[] InvalidFileNameChars =
            Enumerable.Range(0, 32).Select(i => (char)i).Concat("<>:\"/\\|?*").ToArray();

        private static IExtendedLanguageInfoProvider _languages;

        /// <summary>The host Word application, set by AddinModule once the add-in has started.</summary>
        public static Word.Application WordApp { get; set; }

        /// <summary>Information on the languages the tools' rules and phrase lists name.</summary>
        public static IExtendedLanguageInfoProvider Languages
        {
            get { return _languages ?? (_languages = new CultureLanguageInfoProvider()); }
        }

        #region Version and features

        /// <summary>The add-in's major version: 1 for the first edition, 2 and up for the full one.</summary>
        public static int GetVersionMajor()
        {
            return GetVersion().Major;
        }

        /// <summary>The add-in's version as shown and compared with the latest release, e.g. "2.8.1".</summary>
        public static string GetVersionString()
        {
            var version = GetVersion();
            return string.Format("{0}.{1}.{2}", version.Major, version.Minor, Math.Max(version.Build, 0));
        }

        private static Version GetVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version;
        }

        /// <summary>
        /// Whether this build of the add-in has the feature. FullVersion is the set of version 2
        /// tools that AddinModule hides in a version 1 build; each of those tools still goes
        /// through its own licence check when it opens.
        /// </summary>
        public static bool IsFeatureAvailable(AppFeature feature)
        {
            switch (feature)
            {
                case AppFeature.FullVersion:
                    return GetVersionMajor() >= 2;
                default:
                    return false;
            }
        }

        #endregion

        #region Files, folders and settings

        /// <summary>
        /// The name without the characters Windows refuses in file names (control characters and
        /// &lt;&gt;:"/\|?*), so "a?b. " becomes "ab. "; null gives "".
        /// </summary>
        public static string RemoveInvalidFileNameChars(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) return string.Empty;
            return new string(fileName.Where(c => Array.IndexOf(InvalidFileNameChars, c) < 0).ToArray());
        }

        /// <summary>
        /// The folder of the user's lists or profiles of one kind, below the add-in's folder in the
        /// user's application data; created when missing. A name may hold a subfolder ("a\b").
        /// </summary>
        public static string GetUserFolderPath(string folderName)
        {
            var root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppDataFolderName);
            var path = string.IsNullOrEmpty(folderName)
                ? root
                : Path.Combine(root, folderName.Replace('\\', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Restores a tool window's size and state saved by SaveToolWindowSize in the tool's settings
        /// key; a saved width or height below the minimum (or none) leaves the form's own.
        /// </summary>
        public static void RestoreToolWindowSize(LicensedToolBase tool, Form form, string widthValueName,
            string heightValueName, string stateValueName, int minWidth, int minHeight)
        {
            if (tool == null) throw new ArgumentNullException("tool");
            if (form == null) throw new ArgumentNullException("form");

            using (var key = Registry.CurrentUser.OpenSubKey(GetToolSettingsRegKeyPath(tool)))
            {
                if (key == null) return;
                int width = ReadInt(key, widthValueName), height = ReadInt(key, heightValueName);
                var size = form.Size;
                if (width > 0 && width >= minWidth) size.Width = width;
                if (height > 0 && height >= minHeight) size.Height = height;
                form.Size = size;
                if (ReadInt(key, stateValueName) == (int)FormWindowState.Maximized)
                {
                    form.WindowState = FormWindowState.Maximized;
                }
            }
        }

        /// <summary>
        /// Saves a tool window's size (its normal size when maximized) and whether it is maximized,
        /// in the tool's settings key; never less than the minimum size given.
        /// </summary>
        public static void SaveToolWindowSize(LicensedToolBase tool, Form form, string widthValueName,
            string heightValueName, string stateValueName, int minWidth, int minHeight)
        {
            if (tool == null) throw new ArgumentNullException("tool");
            if (form == null) throw new ArgumentNullException("form");

            Size size = form.WindowState == FormWindowState.Normal ? form.Size : form.RestoreBounds.Size;
            using (var key = Registry.CurrentUser.CreateSubKey(GetToolSettingsRegKeyPath(tool)))
            {
                key.SetValue(widthValueName, Math.Max(size.Width, minWidth), RegistryValueKind.DWord);
                key.SetValue(heightValueName, Math.Max(size.Height, minHeight), RegistryValueKind.DWord);
                var state = form.WindowState == FormWindowState.Maximized ? FormWindowState.Maximized : FormWindowState.Normal;
                key.SetValue(stateValueName, (int)state, RegistryValueKind.DWord);
            }
        }

        private static string GetToolSettingsRegKeyPath(LicensedToolBase tool)
        {
            return SettingsRegKeyPath + "\\" + tool.SettingsRegKeyPath;
        }

        private static int ReadInt(RegistryKey key, string valueName)
        {
            var value = key.GetValue(valueName);
            return value is int ? (int)value : 0;
        }

        private static string GetGeneralSetting(string valueName, string defaultValue)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(AppProperties.GeneralSettingsRegKeyPath))
            {
                var value = key == null ? null : key.GetValue(valueName) as string;
                return string.IsNullOrEmpty(value) ? defaultValue : value;
            }
        }

        /// <summary>
        /// Runs the action, and again up to retryCount times after a pause when it throws; the
        /// last attempt's exception goes to the caller.
        /// </summary>
        public static void RetryAction(Action action, int retryCount, int delayMilliseconds)
        {
            if (action == null) throw new ArgumentNullException("action");
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    action();
                    return;
                }
                catch (Exception) when (attempt < retryCount)
                {
                    Thread.Sleep(delayMilliseconds);
                }
            }
        }

        #endregion

        #region Help and support

        /// <summary>
        /// Opens the tool's help page (its Url below the help address set in the general settings),
        /// at the anchor given, such as "#ItemEditor".
        /// </summary>
        public static void OpenHelp(LicensedToolBase tool, string anchor)
        {
            if (tool == null) throw new ArgumentNullException("tool");
            var url = GetGeneralSetting(HelpBaseUrlRegValueName, DefaultHelpBaseUrl).TrimEnd('/') + tool.Url + (anchor ?? string.Empty);
            Process.Start(url);
        }

        /// <summary>Opens a new e-mail to support naming the add-in and its version.</summary>
        public static void SendSupportEmail()
        {
            var subject = string.Format("{0} {1}", Properties.Resources.AppTitle, GetVersionString());
            Process.Start(string.Format("mailto:{0}?subject={1}",
                GetGeneralSetting(SupportEmailRegValueName, DefaultSupportEmail), Uri.EscapeDataString(subject)));
        }

        #endregion

        /// <summary>
        /// Gives a control inside a task pane the colours of the pane's scheme: the system colours
        /// for Blue2003, and light text on the Office theme's dark or accent colour for the others.
        /// </summary>
        public static void UpdateOfficeColorScheme(Control control, PanelColorScheme colorScheme)
        {
            if (control == null) throw new ArgumentNullException("control");
            switch (colorScheme)
            {
                case PanelColorScheme.Blue2003:
                    control.BackColor = SystemColors.Control;
                    control.ForeColor = SystemColors.ControlText;
                    return;
                case PanelColorScheme.DarkGray:
                    control.BackColor = Color.FromArgb(68, 68, 68);
                    break;
                case PanelColorScheme.Black:
                    control.BackColor = Color.FromArgb(38, 38, 38);
                    break;
                default:
                    control.BackColor = Color.FromArgb(43, 87, 154);
                    break;
            }
            control.ForeColor = Color.White;
        }

        /// <summary>
        /// True for the bookmarks the tools add to a document themselves, whose names start with
        /// "_TT_" (hidden formatting, dual-language list paragraphs) or "TT_" (dual-language
        /// selection).
        /// </summary>
        public static bool IsJaldeNiaBookmark(string bookmarkName)
        {
            if (string.IsNullOrEmpty(bookmarkName)) return false;
            return bookmarkName.StartsWith("_TT_", StringComparison.Ordinal) || bookmarkName.StartsWith("TT_", StringComparison.Ordinal);
        }

        /// <summary>
        /// Whether a hot key chosen in the extended hot key dialogue can be used: it needs a main key
        /// from the supported list and, unless allowNoModifiers, a modifier; a key that types a
        /// character always needs Ctrl or two modifiers (Alt alone opens the ribbon's key tips,
        /// Shift alone types a capital). The reason for a refusal is shown when showMessage is set.
        /// </summary>
        public static bool ValidateHotKeyEx(HotKeyEx? hotKey, bool showMessage, bool allowNoModifiers)
        {
            string error = null;
            if (hotKey == null || hotKey.Value.IsEmpty)
                error = Properties.Resources.HotKeySelector_Message_MissingMainKeyCode;
            else
            {
                var hk = hotKey.Value;
                if (!hk.IsValidKeyCode)
                    error = Properties.Resources.HotKeySelector_Message_InvalidMainKeyCode;
                else if (!hk.HasModifiers)
                    error = !allowNoModifiers ? Properties.Resources.HotKeySelector_Message_MissingModifiers
                        : hk.IsCharacterKey ? Properties.Resources.HotKeySelector_Message_MainKeyCodeRequiresModifiers : null;
                else if (hk.IsCharacterKey && !hk.Control && !hk.Win && !(hk.Alt && hk.Shift))
                    error = hk.Alt ? Properties.Resources.HotKeySelector_Message_UnacceptableSingleModifierAlt
                        : Properties.Resources.HotKeySelector_Message_UnacceptableSingleModifierShift;
            }

            if (error != null && showMessage)
            {
                MessageBox.Show(error, Properties.Resources.HotKeySelector_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return error == null;
        }
    }
}
