/*
 * Parses an Open XML part into an XDocument once and caches it as an annotation on the part.
 */
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using System.Xml;
using System.Xml.Linq;

namespace JaldeNia.OpenXml
{
    internal static class OpenXmlExtensions
    {
        public static XDocument GetXDocument(this OpenXmlPart part)
        {
            XDocument xDoc = part.Annotation<XDocument>();

            if (xDoc != null)
            {
                return xDoc;
            }

            using (Stream partStream = part.GetStream())
            {
                using (StreamReader partStreamReader = new StreamReader(partStream))
                {
                    using (XmlReader partXmlReader = XmlReader.Create(partStreamReader))
                    {
                        xDoc = XDocument.Load(partXmlReader);
                    }
                }
            }

            // Later calls return this same instance, so edits to it are shared by all callers and
            // the part stream is not read again while the annotation remains.
            part.AddAnnotation(xDoc);

            return xDoc;
        }
    }
}
