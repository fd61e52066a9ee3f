using System;
using Microsoft.Office.Interop.Word;

namespace MinoVel
{
    internal partial class PfcMatchHighlightedText
    {
        /// <summary>
        /// Highlighted text is fixed by PfcDocumentWideProcessor, never match by match.
        /// </summary>
        public override PfcMatchUpdateResponse Update(Application app, PfcMatchUpdateOptions options)
        {
            throw new NotSupportedException();
        }

        public override JaldeNia.Office.Word.RangeCorrectionInfo GetUpdateInfo(Application app, int option)
        {
            throw new NotSupportedException();
        }
    }
}
