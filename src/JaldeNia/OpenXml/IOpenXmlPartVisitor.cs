/*
 * Visitor over Open XML package parts that reports whether any changes were made.
 */
using DocumentFormat.OpenXml.Packaging;

namespace JaldeNia.OpenXml
{
    internal interface IOpenXmlPartVisitor
    {
        bool Visit(OpenXmlPart part);
        bool ChangesMade { get; }
    }
}
