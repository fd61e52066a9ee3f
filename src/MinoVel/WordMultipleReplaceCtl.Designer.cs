namespace MinoVel {
    partial class WordMultipleReplaceCtl {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ToolStrip tsList;
        private System.Windows.Forms.ToolStripButton tsbCreateList;
        private System.Windows.Forms.ToolStripButton tsbOpenList;
        private System.Windows.Forms.ToolStripButton tsbSaveList;
        private System.Windows.Forms.ToolStripButton tsbRefreshLists;
        private System.Windows.Forms.ToolStripButton tsbManageLists;
        private System.Windows.Forms.Panel pnlList;
        private System.Windows.Forms.ComboBox cboLists;
        private System.Windows.Forms.Label lblListStatus;
        private System.Windows.Forms.ToolStrip tsItems;
        private System.Windows.Forms.ToolStripButton tsbAdd;
        private System.Windows.Forms.ToolStripButton tsbAddMultiple;
        private System.Windows.Forms.ToolStripButton tsbEdit;
        private System.Windows.Forms.ToolStripButton tsbRemove;
        private System.Windows.Forms.ToolStripButton tsbClear;
        private System.Windows.Forms.ToolStripButton tsbImport;
        private System.Windows.Forms.ToolStripButton tsbExport;
        private TenTec.Windows.iGridLib.iGrid grdItems;
        private System.Windows.Forms.ContextMenuStrip mnuItems;
        private System.Windows.Forms.TableLayoutPanel pnlBottom;
        private System.Windows.Forms.Label lblFormatting;
        private System.Windows.Forms.ComboBox cboFormatting;
        private System.Windows.Forms.Button btnChangeFormatting;
        private System.Windows.Forms.Label lblHighlight;
        private System.Windows.Forms.ComboBox cboHighlight;
        private JaldeNia.UI.ColorSelector ctlHighlightColor;
        private System.Windows.Forms.FlowLayoutPanel pnlButtons;
        private System.Windows.Forms.Button btnFindNext;
        private System.Windows.Forms.Button btnReplace;
        private System.Windows.Forms.Button btnReplaceAll;
        private System.Windows.Forms.Button btnOptions;
        private System.Windows.Forms.ContextMenuStrip mnuOptions;
        private System.Windows.Forms.ToolStripMenuItem mnuDisableSmartQuotes;
        private System.Windows.Forms.ToolStripMenuItem mnuMinimizeReplacements;
        private System.Windows.Forms.TabControl tabs;
        private System.Windows.Forms.TabPage tabList;
        private System.Windows.Forms.TabPage tabResults;
        private System.Windows.Forms.Button btnFindAll;
        private TenTec.Windows.iGridLib.iGrid grdResults;
        private System.Windows.Forms.ContextMenuStrip mnuResults;
        private System.Windows.Forms.ToolStripMenuItem mnuCheckAll;
        private System.Windows.Forms.ToolStripMenuItem mnuUnCheckAll;
        private System.Windows.Forms.ToolStripMenuItem mnuCheckSelected;
        private System.Windows.Forms.ToolStripMenuItem mnuUnCheckSelected;
        private System.Windows.Forms.ToolStripMenuItem mnuEditReplacement;
        private System.Windows.Forms.FlowLayoutPanel pnlResultButtons;
        private System.Windows.Forms.Button btnReplaceSelected;
        private System.Windows.Forms.Button btnFormatSelected;
        private System.Windows.Forms.Button btnFormatAll;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.tsList = new System.Windows.Forms.ToolStrip();
            this.tsbCreateList = new System.Windows.Forms.ToolStripButton();
            this.tsbOpenList = new System.Windows.Forms.ToolStripButton();
            this.tsbSaveList = new System.Windows.Forms.ToolStripButton();
            this.tsbRefreshLists = new System.Windows.Forms.ToolStripButton();
            this.tsbManageLists = new System.Windows.Forms.ToolStripButton();
            this.pnlList = new System.Windows.Forms.Panel();
            this.cboLists = new System.Windows.Forms.ComboBox();
            this.lblListStatus = new System.Windows.Forms.Label();
            this.tsItems = new System.Windows.Forms.ToolStrip();
            this.tsbAdd = new System.Windows.Forms.ToolStripButton();
            this.tsbAddMultiple = new System.Windows.Forms.ToolStripButton();
            this.tsbEdit = new System.Windows.Forms.ToolStripButton();
            this.tsbRemove = new System.Windows.Forms.ToolStripButton();
            this.tsbClear = new System.Windows.Forms.ToolStripButton();
            this.tsbImport = new System.Windows.Forms.ToolStripButton();
            this.tsbExport = new System.Windows.Forms.ToolStripButton();
            this.grdItems = new TenTec.Windows.iGridLib.iGrid();
            this.mnuItems = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pnlBottom = new System.Windows.Forms.TableLayoutPanel();
            this.lblFormatting = new System.Windows.Forms.Label();
            this.cboFormatting = new System.Windows.Forms.ComboBox();
            this.btnChangeFormatting = new System.Windows.Forms.Button();
            this.lblHighlight = new System.Windows.Forms.Label();
            this.cboHighlight = new System.Windows.Forms.ComboBox();
            this.ctlHighlightColor = new JaldeNia.UI.ColorSelector();
            this.pnlButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnFindNext = new System.Windows.Forms.Button();
            this.btnReplace = new System.Windows.Forms.Button();
            this.btnReplaceAll = new System.Windows.Forms.Button();
            this.btnOptions = new System.Windows.Forms.Button();
            this.mnuOptions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuDisableSmartQuotes = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMinimizeReplacements = new System.Windows.Forms.ToolStripMenuItem();
            this.tabs = new System.Windows.Forms.TabControl();
            this.tabList = new System.Windows.Forms.TabPage();
            this.tabResults = new System.Windows.Forms.TabPage();
            this.btnFindAll = new System.Windows.Forms.Button();
            this.grdResults = new TenTec.Windows.iGridLib.iGrid();
            this.mnuResults = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuCheckAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUnCheckAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCheckSelected = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUnCheckSelected = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditReplacement = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlResultButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnReplaceSelected = new System.Windows.Forms.Button();
            this.btnFormatSelected = new System.Windows.Forms.Button();
            this.btnFormatAll = new System.Windows.Forms.Button();
            this.tabs.SuspendLayout();
            this.tabList.SuspendLayout();
            this.tabResults.SuspendLayout();
            this.pnlResultButtons.SuspendLayout();
            this.mnuResults.SuspendLayout();
            this.tsList.SuspendLayout();
            this.pnlList.SuspendLayout();
            this.tsItems.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.mnuOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsList
            // 
            this.tsList.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbCreateList, this.tsbOpenList, this.tsbSaveList, this.tsbRefreshLists, this.tsbManageLists});
            this.tsList.Name = "tsList";
            this.tsList.TabIndex = 0;
            this.tsbCreateList.Text = global::MinoVel.Properties.Resources._SearchExpressionListSelector_Create;
            this.tsbOpenList.Text = global::MinoVel.Properties.Resources._SearchExpressionListSelector_Open;
            this.tsbOpenList.ToolTipText = global::MinoVel.Properties.Resources.Grid_ButtonTooltip_Load;
            this.tsbSaveList.Text = global::MinoVel.Properties.Resources._ToolItemList_Save;
            this.tsbSaveList.ToolTipText = global::MinoVel.Properties.Resources.Grid_ButtonTooltip_Save;
            this.tsbRefreshLists.Text = global::MinoVel.Properties.Resources._SearchExpressionListSelector_Refresh;
            this.tsbManageLists.Text = global::MinoVel.Properties.Resources._SearchExpressionListSelector_Manage;
            this.tsbManageLists.ToolTipText = global::MinoVel.Properties.Resources.Grid_ButtonTooltip_Manage;
            // 
            // pnlList
            // 
            this.pnlList.Controls.Add(this.cboLists);
            this.pnlList.Controls.Add(this.lblListStatus);
            this.pnlList.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlList.Name = "pnlList";
            this.pnlList.Size = new System.Drawing.Size(300, 28);
            this.pnlList.TabIndex = 1;
            // 
            // cboLists
            // 
            this.cboLists.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboLists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLists.Location = new System.Drawing.Point(3, 3);
            this.cboLists.Name = "cboLists";
            this.cboLists.Size = new System.Drawing.Size(190, 21);
            this.cboLists.TabIndex = 0;
            // 
            // lblListStatus
            // 
            this.lblListStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblListStatus.Location = new System.Drawing.Point(197, 6);
            this.lblListStatus.Name = "lblListStatus";
            this.lblListStatus.Size = new System.Drawing.Size(100, 16);
            this.lblListStatus.TabIndex = 1;
            // 
            // tsItems
            // 
            this.tsItems.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsItems.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAdd, this.tsbAddMultiple, this.tsbEdit, this.tsbRemove, this.tsbClear, this.tsbImport, this.tsbExport});
            this.tsItems.Name = "tsItems";
            this.tsItems.TabIndex = 2;
            this.tsbAdd.Text = global::MinoVel.Properties.Resources.Grid_ButtonText_AddText;
            this.tsbAdd.ToolTipText = global::MinoVel.Properties.Resources.Grid_ButtonTooltip_Add;
            this.tsbAddMultiple.Text = global::MinoVel.Properties.Resources.FindReplaceGrid_PopupMenu_AddMultiple;
            this.tsbAddMultiple.ToolTipText = global::MinoVel.Properties.Resources.Grid_ButtonTooltip_AddMultiple;
            this.tsbEdit.Text = global::MinoVel.Properties.Resources.Grid_ButtonText_EditText;
            this.tsbEdit.ToolTipText = global::MinoVel.Properties.Resources.Grid_ButtonTooltip_Edit;
            this.tsbRemove.Text = global::MinoVel.Properties.Resources.Grid_ButtonText_RemoveText;
            this.tsbRemove.ToolTipText = global::MinoVel.Properties.Resources.Grid_ButtonTooltip_RemoveSelected;
            this.tsbClear.Text = global::MinoVel.Properties.Resources.Grid_ButtonText_Clear;
            this.tsbImport.Text = global::MinoVel.Properties.Resources.Grid_ButtonText_ImportText;
            this.tsbExport.Text = global::MinoVel.Properties.Resources.Grid_ButtonText_ExportText;
            // 
            // grdItems
            // 
            this.grdItems.ContextMenuStrip = this.mnuItems;
            this.grdItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdItems.Name = "grdItems";
            this.grdItems.TabIndex = 3;
            // 
            // pnlBottom
            // 
            this.pnlBottom.AutoSize = true;
            this.pnlBottom.ColumnCount = 2;
            this.pnlBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.pnlBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.pnlBottom.Controls.Add(this.lblFormatting, 0, 0);
            this.pnlBottom.Controls.Add(this.cboFormatting, 0, 1);
            this.pnlBottom.Controls.Add(this.btnChangeFormatting, 1, 1);
            this.pnlBottom.Controls.Add(this.lblHighlight, 0, 2);
            this.pnlBottom.Controls.Add(this.cboHighlight, 0, 3);
            this.pnlBottom.Controls.Add(this.ctlHighlightColor, 1, 3);
            this.pnlBottom.Controls.Add(this.pnlButtons, 0, 4);
            this.pnlBottom.SetColumnSpan(this.lblFormatting, 2);
            this.pnlBottom.SetColumnSpan(this.lblHighlight, 2);
            this.pnlBottom.SetColumnSpan(this.pnlButtons, 2);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.RowCount = 5;
            this.pnlBottom.TabIndex = 4;
            // 
            // lblFormatting
            // 
            this.lblFormatting.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblFormatting.AutoSize = true;
            this.lblFormatting.Name = "lblFormatting";
            this.lblFormatting.Text = global::MinoVel.Properties.Resources.MultipleReplace_FormattingSettings_Checkbox_ReplacementFormatting;
            // 
            // cboFormatting
            // 
            this.cboFormatting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboFormatting.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFormatting.Items.AddRange(new object[] {
            global::MinoVel.Properties.Resources.MultipleReplace_ReplaceFormattingOption_ItemFormatting,
            global::MinoVel.Properties.Resources.MultipleReplace_ReplaceFormattingOption_NoChange,
            global::MinoVel.Properties.Resources.MultipleReplace_ReplaceFormattingOption_Custom});
            this.cboFormatting.Name = "cboFormatting";
            this.cboFormatting.TabIndex = 1;
            // 
            // btnChangeFormatting
            // 
            this.btnChangeFormatting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnChangeFormatting.Name = "btnChangeFormatting";
            this.btnChangeFormatting.TabIndex = 2;
            this.btnChangeFormatting.Text = global::MinoVel.Properties.Resources.MultipleReplace_FormattingSettings_Button_ChangeFormatting_Text;
            this.btnChangeFormatting.UseVisualStyleBackColor = true;
            // 
            // lblHighlight
            // 
            this.lblHighlight.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblHighlight.AutoSize = true;
            this.lblHighlight.Name = "lblHighlight";
            this.lblHighlight.Text = global::MinoVel.Properties.Resources.MultipleReplace_FormattingSettings_Checkbox_HighlightColor;
            // 
            // cboHighlight
            // 
            this.cboHighlight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboHighlight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboHighlight.Items.AddRange(new object[] {
            global::MinoVel.Properties.Resources.MultipleReplace_HighlightOption_ItemHighlight,
            global::MinoVel.Properties.Resources.MultipleReplace_ReplaceFormattingOption_NoChange,
            global::MinoVel.Properties.Resources.MultipleReplace_ReplaceFormattingOption_Custom});
            this.cboHighlight.Name = "cboHighlight";
            this.cboHighlight.TabIndex = 4;
            // 
            // ctlHighlightColor
            // 
            this.ctlHighlightColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlHighlightColor.Mode = JaldeNia.UI.ColorSelectorMode.WordHighlightColors;
            this.ctlHighlightColor.Name = "ctlHighlightColor";
            this.ctlHighlightColor.Size = new System.Drawing.Size(110, 24);
            this.ctlHighlightColor.TabIndex = 5;
            this.ctlHighlightColor.UseDoNotHighlight = true;
            // 
            // pnlButtons
            // 
            this.pnlButtons.AutoSize = true;
            this.pnlButtons.Controls.Add(this.btnFindNext);
            this.pnlButtons.Controls.Add(this.btnFindAll);
            this.pnlButtons.Controls.Add(this.btnReplace);
            this.pnlButtons.Controls.Add(this.btnReplaceAll);
            this.pnlButtons.Controls.Add(this.btnOptions);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.TabIndex = 6;
            this.btnFindNext.AutoSize = true;
            this.btnFindNext.Name = "btnFindNext";
            this.btnFindNext.Text = global::MinoVel.Properties.Resources.MultipleReplace_Button_FindNext;
            this.btnFindNext.UseVisualStyleBackColor = true;
            this.btnFindAll.AutoSize = true;
            this.btnFindAll.Name = "btnFindAll";
            this.btnFindAll.Text = global::MinoVel.Properties.Resources.MultipleReplace_Button_FindAll;
            this.btnFindAll.UseVisualStyleBackColor = true;
            this.btnReplace.AutoSize = true;
            this.btnReplace.Name = "btnReplace";
            this.btnReplace.Text = global::MinoVel.Properties.Resources.MultipleReplace_Button_Replace;
            this.btnReplace.UseVisualStyleBackColor = true;
            this.btnReplaceAll.AutoSize = true;
            this.btnReplaceAll.Name = "btnReplaceAll";
            this.btnReplaceAll.Text = global::MinoVel.Properties.Resources.MultipleReplace_Button_ReplaceAll;
            this.btnReplaceAll.UseVisualStyleBackColor = true;
            this.btnOptions.AutoSize = true;
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.Text = global::MinoVel.Properties.Resources.Tool_Button_Configure;
            this.btnOptions.UseVisualStyleBackColor = true;
            // 
            // mnuOptions
            // 
            this.mnuOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDisableSmartQuotes, this.mnuMinimizeReplacements});
            this.mnuOptions.Name = "mnuOptions";
            this.mnuDisableSmartQuotes.CheckOnClick = true;
            this.mnuDisableSmartQuotes.Checked = true;
            this.mnuDisableSmartQuotes.Text = global::MinoVel.Properties.Resources.MultipleReplace_OptionsDlg_SmartQuotes;
            this.mnuDisableSmartQuotes.ToolTipText = global::MinoVel.Properties.Resources.MultipleReplace_OptionsDlg_SmartQuotes_Tooltip;
            this.mnuMinimizeReplacements.CheckOnClick = true;
            this.mnuMinimizeReplacements.Text = global::MinoVel.Properties.Resources.MultipleReplace_OptionsDlg_MinimizeReplacements;
            this.mnuMinimizeReplacements.ToolTipText = global::MinoVel.Properties.Resources.MultipleReplace_OptionsDlg_MinimizeReplacements_Tooltip;
            // 
            // tabs
            // 
            this.tabs.Controls.Add(this.tabList);
            this.tabs.Controls.Add(this.tabResults);
            this.tabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabs.Name = "tabs";
            this.tabs.SelectedIndex = 0;
            this.tabs.TabIndex = 0;
            // 
            // tabList
            // 
            this.tabList.Controls.Add(this.grdItems);
            this.tabList.Controls.Add(this.tsItems);
            this.tabList.Controls.Add(this.pnlList);
            this.tabList.Controls.Add(this.tsList);
            this.tabList.Name = "tabList";
            this.tabList.Text = global::MinoVel.Properties.Resources.MultipleReplace_Tab_List_Caption;
            this.tabList.UseVisualStyleBackColor = true;
            // 
            // tabResults
            // 
            this.tabResults.Controls.Add(this.grdResults);
            this.tabResults.Controls.Add(this.pnlResultButtons);
            this.tabResults.Name = "tabResults";
            this.tabResults.Text = global::MinoVel.Properties.Resources.MultipleReplace_Tab_Results_Caption;
            this.tabResults.UseVisualStyleBackColor = true;
            // 
            // grdResults
            // 
            this.grdResults.ContextMenuStrip = this.mnuResults;
            this.grdResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdResults.Name = "grdResults";
            this.grdResults.TabIndex = 0;
            // 
            // mnuResults
            // 
            this.mnuResults.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCheckAll, this.mnuUnCheckAll, this.mnuCheckSelected, this.mnuUnCheckSelected, this.mnuEditReplacement});
            this.mnuResults.Name = "mnuResults";
            this.mnuCheckAll.Text = global::MinoVel.Properties.Resources.MultipleReplace_Results_PopupMenu_CheckAll;
            this.mnuUnCheckAll.Text = global::MinoVel.Properties.Resources.MultipleReplace_Results_PopupMenu_UnCheckAll;
            this.mnuCheckSelected.Text = global::MinoVel.Properties.Resources.MultipleReplace_Results_PopupMenu_CheckSelected;
            this.mnuUnCheckSelected.Text = global::MinoVel.Properties.Resources.MultipleReplace_Results_PopupMenu_UnCheckSelected;
            this.mnuEditReplacement.Text = global::MinoVel.Properties.Resources.MultipleReplace_Results_PopupMenu_EditReplacement;
            // 
            // pnlResultButtons
            // 
            this.pnlResultButtons.AutoSize = true;
            this.pnlResultButtons.Controls.Add(this.btnReplaceSelected);
            this.pnlResultButtons.Controls.Add(this.btnFormatSelected);
            this.pnlResultButtons.Controls.Add(this.btnFormatAll);
            this.pnlResultButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlResultButtons.Name = "pnlResultButtons";
            this.pnlResultButtons.TabIndex = 1;
            this.btnReplaceSelected.AutoSize = true;
            this.btnReplaceSelected.Name = "btnReplaceSelected";
            this.btnReplaceSelected.Text = global::MinoVel.Properties.Resources.MultipleReplace_Button_ReplaceSelected;
            this.btnReplaceSelected.UseVisualStyleBackColor = true;
            this.btnFormatSelected.AutoSize = true;
            this.btnFormatSelected.Name = "btnFormatSelected";
            this.btnFormatSelected.Text = global::MinoVel.Properties.Resources.MultipleReplace_Button_FormatSelected;
            this.btnFormatSelected.UseVisualStyleBackColor = true;
            this.btnFormatAll.AutoSize = true;
            this.btnFormatAll.Name = "btnFormatAll";
            this.btnFormatAll.Text = global::MinoVel.Properties.Resources.MultipleReplace_Button_FormatAll;
            this.btnFormatAll.UseVisualStyleBackColor = true;
            // 
            // WordMultipleReplaceCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabs);
            this.Controls.Add(this.pnlBottom);
            this.Name = "WordMultipleReplaceCtl";
            this.Size = new System.Drawing.Size(300, 450);
            this.tsList.ResumeLayout(false);
            this.tsList.PerformLayout();
            this.pnlList.ResumeLayout(false);
            this.tsItems.ResumeLayout(false);
            this.tsItems.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.pnlButtons.PerformLayout();
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            this.mnuOptions.ResumeLayout(false);
            this.mnuResults.ResumeLayout(false);
            this.pnlResultButtons.ResumeLayout(false);
            this.pnlResultButtons.PerformLayout();
            this.tabResults.ResumeLayout(false);
            this.tabResults.PerformLayout();
            this.tabList.ResumeLayout(false);
            this.tabList.PerformLayout();
            this.tabs.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
