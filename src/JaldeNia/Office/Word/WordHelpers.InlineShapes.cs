using System;
using System.Runtime.InteropServices;

namespace JaldeNia.Office.Word
{
    internal static partial class WordHelpers
    {
        /// <summary>
        /// Shows whether the specified Range object contains inline shapes (pictures and other
        /// objects in the text, each shown in the range text as '/').
        /// </summary>
        /// <param name="range">Range of text. Cannot be null.</param>
        /// <returns><c>true</c> if the range contains inline shapes, otherwise <c>false</c>.</returns>
        public static bool RangeHasInlineShapes(this Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            Microsoft.Office.Interop.Word.InlineShapes shapes = null;
            try
            {
                shapes = range.InlineShapes;
                if (shapes != null)
                    return (shapes.Count > 0);
            }
            catch (COMException)
            {
            }
            finally
            {
                if (shapes != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(shapes);
            }
            return false;
        }// RangeHasInlineShapes().
    }
}
