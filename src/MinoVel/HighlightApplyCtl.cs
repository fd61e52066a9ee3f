using System;
using System.Drawing;
using System.Windows.Forms;

using JaldeNia.UI;
using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// The highlighting tool's apply panel: the text item lists (from the base control), the
    /// highlight colour and the button that applies it. HighlightApplyCtlUiManager handles the
    /// lists; the task pane and the batch tool read TextItems and HighlightColor.
    /// </summary>
    internal class HighlightApplyCtl : SimpleFormattableTextItemListCtl
    {
        public HighlightApplyCtl()
        {
            InitializeOptions();

            lblHighlightColor.Text = Resources.HighlightingTool_Label_HighlightColor;
            btnApply.Text = Resources.HighlightingTool_ApplyTool_Button;
            ColorSelectorHelpers.SelectHighlightColor(colorSelector, Microsoft.Office.Interop.Word.WdColorIndex.wdYellow);
        }

        /// <summary>Raised by the apply button; the settings are read from the properties.</summary>
        public event EventHandler ApplyButtonClick;

        /// <summary>The chosen Word highlight colour index (0 when none is chosen).</summary>
        public int HighlightColor
        {
            get { return (int)ColorSelectorHelpers.GetSelectedHighlightColor(colorSelector); }
            set { ColorSelectorHelpers.SelectHighlightColor(colorSelector, (Microsoft.Office.Interop.Word.WdColorIndex)value); }
        }

        /// <summary>Whether the colour list offers "the selection's colour".</summary>
        public bool ShowSelectionColorOption
        {
            get { return colorSelector.UseSelectionColor; }
            set { colorSelector.UseSelectionColor = value; }
        }

        #region Designer

        private FlowLayoutPanel pnlAll;
        private Label lblHighlightColor;
        private ColorSelector colorSelector;
        private Button btnApply;

        private void InitializeOptions()
        {
            pnlAll = new FlowLayoutPanel();
            lblHighlightColor = new Label();
            colorSelector = new ColorSelector();
            btnApply = new Button();
            pnlOptions.SuspendLayout();
            SuspendLayout();
            // 
            // pnlAll
            // 
            pnlAll.AutoSize = true;
            pnlAll.Dock = DockStyle.Top;
            pnlAll.FlowDirection = FlowDirection.TopDown;
            pnlAll.Name = "pnlAll";
            pnlAll.WrapContents = false;
            pnlAll.Controls.AddRange(new Control[] { lblHighlightColor, colorSelector, btnApply });
            lblHighlightColor.AutoSize = true;
            lblHighlightColor.Name = "lblHighlightColor";
            colorSelector.Mode = ColorSelectorMode.WordHighlightColors;
            colorSelector.Name = "colorSelector";
            colorSelector.Width = 180;
            btnApply.AutoSize = true;
            btnApply.Font = new Font(Font, FontStyle.Bold);
            btnApply.Name = "btnApply";
            btnApply.UseVisualStyleBackColor = true;
            btnApply.Click += (sender, e) => ApplyButtonClick?.Invoke(this, e);
            // 
            // pnlOptions
            // 
            pnlOptions.Controls.Add(pnlAll);
            Name = "HighlightApplyCtl";
            pnlOptions.ResumeLayout(false);
            pnlOptions.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
