/*
 * Converts between T and an XElement, with the element name held in ElementXmlName.
 */
using System.Xml.Linq;

namespace JaldeNia.IO
{
    internal interface IXmlFileElementReaderWriter<T>
    {
        T ReadElement(XElement element);

        XElement WriteElement(T obj);

        string ElementXmlName { get; set; }
    }
}
