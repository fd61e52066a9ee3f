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

    [ComImport, Guid("4A0B0C47-5D7E-5E61-9B3A-0C5B6E2F8A11")]
    public interface Styles
    {
        /// <summary>A style by its name or its WdBuiltinStyle.</summary>
        Style this[object Index] { get; }
    }

    [ComImport, Guid("2B7E41D3-9C0A-5F4B-8E6D-7A1C3F5B9D22")]
    public interface Style
    {
        /// <summary>The font that text of the style has before direct formatting.</summary>
        Font Font { get; }
    }

    // C# declares no indexed properties, which Word's object model has (Application.IsObjectValid[Object]):
    // such a property is a property of this type, whose indexer takes the property's argument.
    public interface IndexedProperty<TIndex, TValue>
    {
        TValue this[TIndex Index] { get; }
    }
}
