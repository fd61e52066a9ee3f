// Stand-in for Microsoft Word's object model (Microsoft.Office.Interop.Word): the types that the add-in
// names outside the application, document, range and object groups.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("F46646BD-DC89-4EA1-8EAA-A1B86ACA980E")]
    public interface TextRetrievalMode
    {
        bool IncludeHiddenText { get; set; }
        bool IncludeFieldCodes { get; set; }
    }

    // C# declares no indexed properties, which Word's object model has (Application.IsObjectValid[Object]):
    // such a property is a property of this type, whose indexer takes the property's argument.
    public interface IndexedProperty<TIndex, TValue>
    {
        TValue this[TIndex Index] { get; }
    }
}
