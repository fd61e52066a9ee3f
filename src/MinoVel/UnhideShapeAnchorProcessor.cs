using System.Runtime.InteropServices;

using Word = Microsoft.Office.Interop.Word;

using JaldeNia.Office.Word;

namespace MinoVel
{
    /// <summary>
    /// Unhides the anchor character of every shape in a range. A hiding run that went through text
    /// boxes must not leave a box hidden with the paragraph it is anchored to: the anchors are not
    /// in the story ranges the run walked, so this second pass reaches them.
    /// </summary>
    internal class UnhideShapeAnchorProcessor : WordRangeProcessorBase
    {
        /// <summary>Returns true when any anchor was hidden and is now shown.</summary>
        public override bool Process(Word.Range range, WordDocumentSelection selection)
        {
            Word.ShapeRange shapes = null;
            bool result = false;
            try
            {
                shapes = range.ShapeRange;
                if (shapes == null)
                    return false;

                foreach (Word.Shape shape in shapes)
                {
                    if (IsCancelled)
                        return false;

                    Word.Range anchor = shape.Anchor;
                    if (anchor == null)
                        continue;
                    Word.Font font = null;
                    try
                    {
                        // The shape hangs on the first character of its anchor paragraph.
                        anchor.SetRange(anchor.Start, anchor.Start + 1);
                        font = anchor.Font;
                        if (font.Hidden != 0)
                        {
                            font.Hidden = 0;
                            result = true;
                        }
                    }
                    finally
                    {
                        if (font != null)
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(anchor);
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(shape);
                    }
                }
            }
            catch (COMException)
            {
                // Word refuses ShapeRange on some stories; they hold no shapes to unhide.
            }
            finally
            {
                if (shapes != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(shapes);
            }
            return result;
        }
    }
}
