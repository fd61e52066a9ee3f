using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

using Word = Microsoft.Office.Interop.Word;

using JaldeNia.Office.Word;

namespace MinoVel
{
    /// <summary>
    /// Tells whether a document holds content controls whose contents are locked (hiding cannot
    /// change them): from a range's or document's WordprocessingML, or, as the fallback range
    /// processor, from each range's content controls.
    /// </summary>
    internal class WordLockedContentControlDetector : WordRangeProcessorBase
    {
        // <w:lock w:val="contentLocked"/> or "sdtContentLocked" in a content control's properties.
        private static readonly Regex LockedContentRegex = new Regex(@"<w:lock\s[^>]*w:val\s*=\s*""(sdtContentLocked|contentLocked)""", RegexOptions.Compiled);

        private readonly int _wordVersion;

        public WordLockedContentControlDetector(Word.Application wordApp)
        {
            _wordVersion = wordApp == null ? 0 : WordHelpers.GetVersion(wordApp);
        }

        /// <summary>The Open XML check of WordDocumentChecker: true when the XML has a locked content control.</summary>
        public static bool HasLockedContentControls(string wordOpenXml, WordDocumentCheckerXmlCheckingContext context)
        {
            return !string.IsNullOrEmpty(wordOpenXml) && LockedContentRegex.IsMatch(wordOpenXml);
        }

        /// <summary>True when a content control of the range has LockContents set (Word 2007 and later).</summary>
        public override bool Process(Word.Range range, WordDocumentSelection selection)
        {
            if (range == null || _wordVersion < WordConstants.Word2007)
                return false;

            object controls = null;
            try
            {
                // Late bound, as HideUnhideRangeProcessorBase unlocks them.
                controls = range.GetType().InvokeMember("ContentControls", BindingFlags.GetProperty, null, range, null);
                if (controls == null)
                    return false;
                int count = (int)controls.GetType().InvokeMember("Count", BindingFlags.GetProperty, null, controls, null);
                for (int i = 1; i <= count && !IsCancelled; i++)
                {
                    object control = controls.GetType().InvokeMember("Item", BindingFlags.InvokeMethod, null, controls, new object[] { i });
                    try
                    {
                        if (true.Equals(control.GetType().InvokeMember("LockContents", BindingFlags.GetProperty, null, control, null)))
                            return true;
                    }
                    finally
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(control);
                    }
                }
            }
            catch (Exception ex) when (ex is COMException || ex is MissingMemberException)
            {
                // A host without content controls has none locked.
            }
            finally
            {
                if (controls != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(controls);
            }
            return false;
        }
    }
}
