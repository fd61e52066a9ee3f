/*
 * A WinForms panel whose Mode swaps which option checkbox is visible and what the run button says.
 * Its single button raises FindRemoveButtonClick, and handlers then read the colours and options
 * from the properties. The constructor starts the panel in Find mode with yellow chosen and hidden
 * text included.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using JaldeNia.UI;
using MinoVel.Properties;
using static JaldeNia.UI.ColorSelector;

namespace MinoVel
{
    /// <summary>
    /// Whether the highlighting tool's find/remove panel finds highlighted text or removes the
    /// highlighting.
    /// </summary>
    internal enum HighlightFindRemoveCtlMode
    {
        Find = 0,
        Remove = 1
    }

    /// <summary>
    /// The highlighting tool's find/remove panel: the highlight colours to look for, whether to
    /// look in hidden text, (removing) whether to clear all colours but the chosen ones or
    /// (finding) whether to start from the document's beginning, and the button that runs it.
    /// </summary>
    internal class HighlightFindRemoveCtl : UserControl
    {
        /// <summary>
        /// The setter of Mode keeps this field and the visible controls in step.
        /// </summary>
        private HighlightFindRemoveCtlMode _mode;
        private ToolTip _toolTip;

        public HighlightFindRemoveCtl()
        {
            // The controls are created here, so it must run before any text or selection is set on
            // them.
            InitializeComponent();

            lblColors.Text = Resources.HighlightingTool_Label_HighlightColor;
            chkLookInHiddenText.Text = Resources.HighlightingTool_Option_ProcessHiddenText;
            chkClearExceptSelected.Text = Resources.HighlightingTool_Option_ClearExceptSelected;
            chkStartFromBeginning.Text = Resources.HighlightingTool_Option_StartFromBeginning;
            chkLookInHiddenText.Checked = true;
            // The Word yellow index is converted to a colour for the selector's initial choice.
            colorSelector.SelectedColors = new List<SelectedColor> { new SelectedColor(ColorSelectorColorType.NormalColor,
                WordColorIndexToColor((int)Microsoft.Office.Interop.Word.WdColorIndex.wdYellow)) };
            // Set last, so the visibility of the checkboxes and the button caption match Find mode
            // from the start.
            Mode = HighlightFindRemoveCtlMode.Find;
        }

        /// <summary>Raised by the Find or Remove button; the settings are read from the properties.</summary>
        public event EventHandler FindRemoveButtonClick;

        public HighlightFindRemoveCtlMode Mode
        {
            get { return _mode; }
            set
            {
                // Only visibility changes: a hidden checkbox keeps its Checked value, so its
                // property still returns what was last set.
                _mode = value;
                bool remove = value == HighlightFindRemoveCtlMode.Remove;
                chkClearExceptSelected.Visible = remove;
                chkStartFromBeginning.Visible = !remove;
                btnRun.Text = remove ? Resources.HighlightingTool_RemoveTool_Button : Resources.HighlightingTool_FindTool_Button;
            }
        }

        public ToolTip ToolTipControl
        {
            get { return _toolTip; }
            set
            {
                _toolTip = value;
                // A null value is stored, but no tips are set.
                if (_toolTip == null)
                    return;
                _toolTip.SetToolTip(chkLookInHiddenText, Resources.HighlightingTool_OptionTip_ProcessHiddenText);
                _toolTip.SetToolTip(chkClearExceptSelected, Resources.HighlightingTool_OptionTip_ClearExceptSelected);
            }
        }

        /// <summary>The highlight colours to find or remove ("any colour" among them).</summary>
        public List<SelectedColor> SelectedColors
        {
            // Reads and writes go straight to the colour selector, which allows several colours
            // and the "any colour" choice.
            get { return colorSelector.SelectedColors; }
            set { colorSelector.SelectedColors = value; }
        }

        public bool LookInHiddenText
        {
            get { return chkLookInHiddenText.Checked; }
            set { chkLookInHiddenText.Checked = value; }
        }

        public bool ClearExceptSelectedColors
        {
            get { return chkClearExceptSelected.Checked; }
            set { chkClearExceptSelected.Checked = value; }
        }

        public bool StartFromBeginning
        {
            get { return chkStartFromBeginning.Checked; }
            set { chkStartFromBeginning.Checked = value; }
        }

        #region Designer

        private FlowLayoutPanel pnlAll;
        private Label lblColors;
        private ColorSelector colorSelector;
        private CheckBox chkLookInHiddenText;
        private CheckBox chkClearExceptSelected;
        private CheckBox chkStartFromBeginning;
        private Button btnRun;

        /// <summary>
        /// The selector is set to Word highlight colours with multiple choice and "any", and all
        /// controls are stacked top-down in one auto-sized panel.
        /// </summary>
        private void InitializeComponent()
        {
            pnlAll = new FlowLayoutPanel();
            lblColors = new Label();
            colorSelector = new ColorSelector();
            chkLookInHiddenText = new CheckBox();
            chkClearExceptSelected = new CheckBox();
            chkStartFromBeginning = new CheckBox();
            btnRun = new Button();
            SuspendLayout();
            // 
            // pnlAll
            // 
            pnlAll.AutoSize = true;
            pnlAll.Dock = DockStyle.Top;
            pnlAll.FlowDirection = FlowDirection.TopDown;
            pnlAll.Name = "pnlAll";
            pnlAll.WrapContents = false;
            pnlAll.Controls.AddRange(new Control[] { lblColors, colorSelector, chkLookInHiddenText, chkClearExceptSelected, chkStartFromBeginning, btnRun });
            lblColors.AutoSize = true;
            lblColors.Name = "lblColors";
            colorSelector.Mode = ColorSelectorMode.WordHighlightColors;
            colorSelector.MultipleColors = true;
            colorSelector.UseHighlightColorAny = true;
            colorSelector.Name = "colorSelector";
            colorSelector.Width = 180;
            chkLookInHiddenText.AutoSize = true;
            chkLookInHiddenText.Name = "chkLookInHiddenText";
            chkClearExceptSelected.AutoSize = true;
            chkClearExceptSelected.Name = "chkClearExceptSelected";
            chkStartFromBeginning.AutoSize = true;
            chkStartFromBeginning.Name = "chkStartFromBeginning";
            btnRun.AutoSize = true;
            btnRun.Font = new Font(Font, FontStyle.Bold);
            btnRun.Name = "btnRun";
            btnRun.UseVisualStyleBackColor = true;
            btnRun.Click += (sender, e) => FindRemoveButtonClick?.Invoke(this, e);
            // 
            // HighlightFindRemoveCtl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(pnlAll);
            Name = "HighlightFindRemoveCtl";
            Size = new Size(260, 200);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
