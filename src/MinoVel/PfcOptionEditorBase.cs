using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using JaldeNia.Controls;

namespace MinoVel
{
    /// <summary>
    /// Base class for the checker options editors
    /// </summary>
    internal abstract class PfcOptionEditorBase : OptionEditor, IPfcCheckSettingsReaderWriter
    {
        /// <summary>
        /// Layout offsets in pixels shared by every checker editor; changing them shifts all
        /// derived editors at once.
        /// </summary>
        protected const int OverallMarginLeft = 0;
        protected const int ExtraMarginLeft = 26;
        protected const int GroupedCheckboxExtraLeftMargin = 12;

        protected const int LabelOffset = -2;
        protected const int FirstControlTop = 0;

        /// <summary>
        /// Constructor
        /// </summary>
        public PfcOptionEditorBase() : base()
        {
            // Only the left padding is set, so every row starts from OverallMarginLeft on top of
            // each control's own left offset.
            Padding = new Padding(OverallMarginLeft, 0, 0, 0);
        }

        /// <summary>
        /// Adds the main 'make this a check item' checkbox.
        /// </summary>
        /// <param name="paramName">Param name.</param>
        /// <param name="text">Text.</param>
        protected void AddMainCheckbox(string paramName, string text)
        {
            // The main checkbox starts checked and sits at the very top, so a new editor shows its
            // check as active until ReadFrom overwrites it.
            AddCheckbox(paramName, text, true, true, OverallMarginLeft, FirstControlTop, true, null, null, true, false, 0, false);
        }

        /// <summary>
        /// reads the values from the check settings object into the object
        /// </summary>
        /// <param name="checkSettings">Check settings.</param>
        public virtual void ReadFrom(PfcCheckSettings checkSettings)
        {
        }

        /// <summary>
        /// writes the values from the object into the check settings we're passed
        /// </summary>
        /// <param name="checkSettings">Check settings.</param>
        public virtual void WriteTo(PfcCheckSettings checkSettings)
        {
        }
    }
}
