// Stand-in for Microsoft Word's object model (Microsoft.Office.Interop.Word): the Wd* enumerations,
// with Word's documented values, for the members the add-in names.
namespace Microsoft.Office.Interop.Word
{
}
