using Word = Microsoft.Office.Interop.Word;

namespace MinoVel
{
    static partial class DtpToolsHelpers
    {
        /// <summary>
        /// The font size of the active document's Normal style: the size a command's font size
        /// goes back to when reset.
        /// </summary>
        /// <param name="app">The Word Application object.</param>
        public static float GetDefaultFontSizeFromWord(Word.Application app)
        {
            Word.Document doc = null;
            Word.Style style = null;
            Word.Font font = null;
            try
            {
                doc = app.ActiveDocument;
                style = doc.Styles[Word.WdBuiltinStyle.wdStyleNormal];
                font = style.Font;
                return font.Size;
            }
            finally
            {
                if (font != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
                if (style != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(style);
                if (doc != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(doc);
            }
        }
    }
}
