/*
 * Records the shapes found in a revision's range as entries in the counter's _revInternalObjects
 * list, one per inline shape and one per floating shape, each tagged with the revision's type.
 * Each shape object, and then the collection itself, is handed to OfficeHelpers.ReleaseComObject.
 */
using System.Collections;
using Microsoft.Office.Interop.Word;

namespace MinoVel
{
    internal partial class WordRevisionCounter
    {
        /// <summary>
        /// Records one InternalObjectInfo entry for each inline and each floating shape in the
        /// revision's range.
        /// </summary>
        private void CountInternalObjects(Range revisionRange, CountableWordRevisionType revisionType)
        {
            AddInternalObjects(revisionRange.InlineShapes, revisionType, WordRevisionInternalObjectType.InlineShapeAny);
            AddInternalObjects(revisionRange.ShapeRange, revisionType, WordRevisionInternalObjectType.FloatingShapeAny);
        }

        private void AddInternalObjects(IEnumerable shapes, CountableWordRevisionType revisionType,
            WordRevisionInternalObjectType objectType)
        {
            // A null collection adds no entries.
            if (shapes == null)
            {
                return;
            }

            try
            {
                foreach (object shape in shapes)
                {
                    _revInternalObjects.Add(new WordRevisionInternalObjectInfo() { RevisionType = revisionType, ObjectType = objectType });
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(shape);
                }
            }
            finally
            {
                // This sits in finally so the collection is released even when enumeration throws.
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(shapes);
            }
        }
    }
}
