/*
 * Exercises the current Word selection by reading its range and passing it, with two
 * case-insensitive patterns, to WordHelpers.IsContextualRegexMatch, then releasing both COM
 * objects whatever happens.
 */
using System;
using TenTec.Windows.iGridLib;
using JaldeNia;
using Microsoft.Office.Interop.Word;
using System.Runtime.InteropServices;
using JaldeNia.Office.Word;
using System.Text.RegularExpressions;


namespace MinoVel
{
    static class AssortedRangeTests
    {
        public static void TestSelection(Microsoft.Office.Interop.Word.Application app)
        {
            // Both start as null so the finally block can tell which COM objects were actually
            // obtained if reading Selection or Range throws partway.
            Selection sel = null;
            Range rng = null;

            try
            {
                sel = app.Selection;
                rng = sel.Range;

                Regex wwwStartRx = new Regex(@"\bwww\.", RegexOptions.Compiled | RegexOptions.IgnoreCase);
                Regex emailRx = new Regex(@"\.(?:net|com|docx)\b", RegexOptions.Compiled | RegexOptions.IgnoreCase);

                Regex[] regexes = new Regex[] { wwwStartRx, emailRx };

                bool result = WordHelpers.IsContextualRegexMatch(rng, regexes, false);
            }
            finally
            {
                // The range is released before the selection it was read from.
                if (rng != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(rng);
                if (sel != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(sel);
            }
        }
    }
}
