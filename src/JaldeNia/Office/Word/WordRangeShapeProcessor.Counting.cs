using System;
using Microsoft.Office.Interop.Word;

namespace JaldeNia.Office.Word
{
    partial class WordRangeShapeProcessor
    {
        /// <summary>
        /// The number of shapes in the shape range.
        /// </summary>
        public static int CountShapes(ShapeRange shapes)
        {
            if (shapes == null)
            {
                throw new ArgumentNullException("shapes");
            }

            return shapes.Count;
        }
    }
}
