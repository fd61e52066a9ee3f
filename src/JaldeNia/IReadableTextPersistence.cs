/*
 * Round-trips an object's state through readable text: ToText out, FromText back in.
 */
using DocumentFormat.OpenXml.Spreadsheet;

namespace JaldeNia
{
    internal interface IReadableTextPersistence
    {
        string ToText();
        void FromText(string value);
    }
}
