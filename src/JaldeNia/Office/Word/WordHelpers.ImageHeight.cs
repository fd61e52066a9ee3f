using System;
using System.Runtime.InteropServices;

namespace JaldeNia.Office.Word
{
    internal static partial class WordHelpers
    {
        /// <summary>
        /// Gets the height of the tallest inline shape (picture) in the specified range, which
        /// the range text shows as '/'.
        /// </summary>
        /// <param name="range">Range of text. Cannot be null.</param>
        /// <param name="height">The tallest height in points, or 0.</param>
        /// <returns><c>true</c> if the range contains an inline shape with a height, otherwise <c>false</c>.</returns>
        public static bool GetTallestImageHeight(Microsoft.Office.Interop.Word.Range range, out float height)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            height = 0f;
            Microsoft.Office.Interop.Word.InlineShapes shapes = null;
            try
            {
                shapes = range.InlineShapes;
                foreach (object item in shapes)
                {
                    var shape = item as Microsoft.Office.Interop.Word.InlineShape;
                    if (shape == null)
                        continue;
                    height = System.Math.Max(height, shape.Height);
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(shape);
                }
            }
            catch (COMException)
            {
            }
            finally
            {
                if (shapes != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(shapes);
            }
            return height > 0f;
        }// GetTallestImageHeight().
    }
}
