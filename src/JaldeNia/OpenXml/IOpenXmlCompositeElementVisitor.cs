/*
 * Visitor over Open XML composite elements that reports whether it changed anything.
 */
using DocumentFormat.OpenXml;

namespace JaldeNia.OpenXml
{
    internal interface IOpenXmlCompositeElementVisitor
    {
        bool Visit(OpenXmlCompositeElement part);
        bool ChangesMade { get; }
    }
}
