namespace MinoVel {
    partial class SymbolizerRuleProfileDlg {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.ctlSplitContainer = new System.Windows.Forms.SplitContainer();
            this.btnCopyLists = new System.Windows.Forms.Button();
            this.btnRemoveProfile = new System.Windows.Forms.Button();
            this.btnDuplicateProfile = new System.Windows.Forms.Button();
            this.btnAddProfile = new System.Windows.Forms.Button();
            this.lstProfiles = new System.Windows.Forms.ListBox();
            this.lblProfileList = new System.Windows.Forms.Label();
            this.ctlTabs = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.lblMissingSpaces = new System.Windows.Forms.Label();
            this.chkEllipsis = new System.Windows.Forms.CheckBox();
            this.chkMoreThanOrEqual = new System.Windows.Forms.CheckBox();
            this.chkLessThanOrEqual = new System.Windows.Forms.CheckBox();
            this.chkFractionSigns = new System.Windows.Forms.CheckBox();
            this.chkCopyrightSign = new System.Windows.Forms.CheckBox();
            this.chkRegisteredMark = new System.Windows.Forms.CheckBox();
            this.chkTrademarkSign = new System.Windows.Forms.CheckBox();
            this.ctlMultiplicationSign = new MinoVel.SymbolizerSettingCheckbox();
            this.ctlDegreeSign = new MinoVel.SymbolizerSettingCheckbox();
            this.lblTypographicalSymbols = new System.Windows.Forms.Label();
            this.ctlNbspReplacePhrase = new MinoVel.SymbolizerSettingCheckboxPhraselist();
            this.toolTip1 = new JaldeNia.UI.WordWrappedTooltip();
            this.ctlNbspGlueWordsTogether = new MinoVel.SymbolizerSettingCheckboxPhraselist();
            this.ctlNbspGlueWordToNameTitle = new MinoVel.SymbolizerSettingCheckboxPhraselist();
            this.ctlNbspGlueWordToPreceding = new MinoVel.SymbolizerSettingCheckboxPhraselist();
            this.ctlNbspGlueWordToFollowing = new MinoVel.SymbolizerSettingCheckboxPhraselist();
            this.ctlNbspBeforeNumber = new MinoVel.SymbolizerSettingCheckboxPhraselist();
            this.ctlNbspBeforeUom = new MinoVel.SymbolizerSettingCheckboxPhraselist();
            this.lblNbsps = new System.Windows.Forms.Label();
            this.chkSpacesAroundSlash = new System.Windows.Forms.CheckBox();
            this.chkSpacesAfterBrackets = new System.Windows.Forms.CheckBox();
            this.chkSpacesBeforeBrackets = new System.Windows.Forms.CheckBox();
            this.chkSpacesAfterEndPunct = new System.Windows.Forms.CheckBox();
            this.lblSpaces = new System.Windows.Forms.Label();
            this.ctlSpacesRemoveAfterPunct = new JaldeNia.UI.CheckboxTextbox();
            this.ctlSpacesRemoveBeforePunct = new JaldeNia.UI.CheckboxTextbox();
            this.chkSpacesRemoveStartEnd = new System.Windows.Forms.CheckBox();
            this.chkSpacesIndentStart = new System.Windows.Forms.CheckBox();
            this.chkExcessiveSpaces = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.ctlLangRules = new TenTec.Windows.iGridLib.iGrid();
            this.iGrid1DefaultCellStyle = new TenTec.Windows.iGridLib.iGCellStyle(true);
            this.iGrid1DefaultColHdrStyle = new TenTec.Windows.iGridLib.iGColHdrStyle(true);
            this.cboLangFilter = new System.Windows.Forms.ComboBox();
            this.lblLangFilter = new System.Windows.Forms.Label();
            this.btnRenameProfile = new System.Windows.Forms.Button();
            this.txtProfileName = new System.Windows.Forms.TextBox();
            this.lblProfileName = new System.Windows.Forms.Label();
            this.iGrid1RowTextColCellStyle = new TenTec.Windows.iGridLib.iGCellStyle(true);
            this.pnlBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctlSplitContainer)).BeginInit();
            this.ctlSplitContainer.Panel1.SuspendLayout();
            this.ctlSplitContainer.Panel2.SuspendLayout();
            this.ctlSplitContainer.SuspendLayout();
            this.ctlTabs.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctlLangRules)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.btnHelp);
            this.pnlBottom.Controls.Add(this.btnClose);
            this.pnlBottom.Controls.Add(this.btnSave);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 508);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(869, 49);
            this.pnlBottom.TabIndex = 1;
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(7, 14);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(75, 24);
            this.btnHelp.TabIndex = 0;
            this.btnHelp.Text = "Help";
            this.btnHelp.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(791, 14);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 24);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(710, 14);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 24);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // ctlSplitContainer
            // 
            this.ctlSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.ctlSplitContainer.Name = "ctlSplitContainer";
            // 
            // ctlSplitContainer.Panel1
            // 
            this.ctlSplitContainer.Panel1.Controls.Add(this.btnCopyLists);
            this.ctlSplitContainer.Panel1.Controls.Add(this.btnRemoveProfile);
            this.ctlSplitContainer.Panel1.Controls.Add(this.btnDuplicateProfile);
            this.ctlSplitContainer.Panel1.Controls.Add(this.btnAddProfile);
            this.ctlSplitContainer.Panel1.Controls.Add(this.lstProfiles);
            this.ctlSplitContainer.Panel1.Controls.Add(this.lblProfileList);
            this.ctlSplitContainer.Panel1MinSize = 100;
            // 
            // ctlSplitContainer.Panel2
            // 
            this.ctlSplitContainer.Panel2.Controls.Add(this.ctlTabs);
            this.ctlSplitContainer.Panel2.Controls.Add(this.btnRenameProfile);
            this.ctlSplitContainer.Panel2.Controls.Add(this.txtProfileName);
            this.ctlSplitContainer.Panel2.Controls.Add(this.lblProfileName);
            this.ctlSplitContainer.Panel2MinSize = 400;
            this.ctlSplitContainer.Size = new System.Drawing.Size(869, 508);
            this.ctlSplitContainer.SplitterDistance = 212;
            this.ctlSplitContainer.SplitterIncrement = 10;
            this.ctlSplitContainer.TabIndex = 0;
            // 
            // btnCopyLists
            // 
            this.btnCopyLists.Location = new System.Drawing.Point(7, 232);
            this.btnCopyLists.Name = "btnCopyLists";
            this.btnCopyLists.Size = new System.Drawing.Size(75, 23);
            this.btnCopyLists.TabIndex = 5;
            this.btnCopyLists.Text = "Copy lists...";
            this.btnCopyLists.UseVisualStyleBackColor = true;
            // 
            // btnRemoveProfile
            // 
            this.btnRemoveProfile.Location = new System.Drawing.Point(7, 203);
            this.btnRemoveProfile.Name = "btnRemoveProfile";
            this.btnRemoveProfile.Size = new System.Drawing.Size(75, 23);
            this.btnRemoveProfile.TabIndex = 4;
            this.btnRemoveProfile.Text = "Remove";
            this.btnRemoveProfile.UseVisualStyleBackColor = true;
            // 
            // btnDuplicateProfile
            // 
            this.btnDuplicateProfile.Location = new System.Drawing.Point(88, 174);
            this.btnDuplicateProfile.Name = "btnDuplicateProfile";
            this.btnDuplicateProfile.Size = new System.Drawing.Size(75, 23);
            this.btnDuplicateProfile.TabIndex = 3;
            this.btnDuplicateProfile.Text = "Duplicate";
            this.btnDuplicateProfile.UseVisualStyleBackColor = true;
            // 
            // btnAddProfile
            // 
            this.btnAddProfile.Location = new System.Drawing.Point(7, 174);
            this.btnAddProfile.Name = "btnAddProfile";
            this.btnAddProfile.Size = new System.Drawing.Size(75, 23);
            this.btnAddProfile.TabIndex = 2;
            this.btnAddProfile.Text = "Add";
            this.btnAddProfile.UseVisualStyleBackColor = true;
            // 
            // lstProfiles
            // 
            this.lstProfiles.FormattingEnabled = true;
            this.lstProfiles.Location = new System.Drawing.Point(7, 21);
            this.lstProfiles.Name = "lstProfiles";
            this.lstProfiles.Size = new System.Drawing.Size(202, 147);
            this.lstProfiles.TabIndex = 1;
            // 
            // lblProfileList
            // 
            this.lblProfileList.AutoSize = true;
            this.lblProfileList.Location = new System.Drawing.Point(4, 4);
            this.lblProfileList.Name = "lblProfileList";
            this.lblProfileList.Size = new System.Drawing.Size(71, 13);
            this.lblProfileList.TabIndex = 0;
            this.lblProfileList.Text = "Select profile:";
            // 
            // ctlTabs
            // 
            this.ctlTabs.Controls.Add(this.tabPage1);
            this.ctlTabs.Controls.Add(this.tabPage2);
            this.ctlTabs.Location = new System.Drawing.Point(6, 42);
            this.ctlTabs.Name = "ctlTabs";
            this.ctlTabs.SelectedIndex = 0;
            this.ctlTabs.Size = new System.Drawing.Size(635, 447);
            this.ctlTabs.TabIndex = 3;
            // 
            // tabPage1
            // 
            this.tabPage1.AutoScroll = true;
            this.tabPage1.BackColor = System.Drawing.SystemColors.Window;
            this.tabPage1.Controls.Add(this.lblMissingSpaces);
            this.tabPage1.Controls.Add(this.chkEllipsis);
            this.tabPage1.Controls.Add(this.chkMoreThanOrEqual);
            this.tabPage1.Controls.Add(this.chkLessThanOrEqual);
            this.tabPage1.Controls.Add(this.chkFractionSigns);
            this.tabPage1.Controls.Add(this.chkCopyrightSign);
            this.tabPage1.Controls.Add(this.chkRegisteredMark);
            this.tabPage1.Controls.Add(this.chkTrademarkSign);
            this.tabPage1.Controls.Add(this.ctlMultiplicationSign);
            this.tabPage1.Controls.Add(this.ctlDegreeSign);
            this.tabPage1.Controls.Add(this.lblTypographicalSymbols);
            this.tabPage1.Controls.Add(this.ctlNbspReplacePhrase);
            this.tabPage1.Controls.Add(this.ctlNbspGlueWordsTogether);
            this.tabPage1.Controls.Add(this.ctlNbspGlueWordToNameTitle);
            this.tabPage1.Controls.Add(this.ctlNbspGlueWordToPreceding);
            this.tabPage1.Controls.Add(this.ctlNbspGlueWordToFollowing);
            this.tabPage1.Controls.Add(this.ctlNbspBeforeNumber);
            this.tabPage1.Controls.Add(this.ctlNbspBeforeUom);
            this.tabPage1.Controls.Add(this.lblNbsps);
            this.tabPage1.Controls.Add(this.chkSpacesAroundSlash);
            this.tabPage1.Controls.Add(this.chkSpacesAfterBrackets);
            this.tabPage1.Controls.Add(this.chkSpacesBeforeBrackets);
            this.tabPage1.Controls.Add(this.chkSpacesAfterEndPunct);
            this.tabPage1.Controls.Add(this.lblSpaces);
            this.tabPage1.Controls.Add(this.ctlSpacesRemoveAfterPunct);
            this.tabPage1.Controls.Add(this.ctlSpacesRemoveBeforePunct);
            this.tabPage1.Controls.Add(this.chkSpacesRemoveStartEnd);
            this.tabPage1.Controls.Add(this.chkSpacesIndentStart);
            this.tabPage1.Controls.Add(this.chkExcessiveSpaces);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(627, 421);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Global rules";
            // 
            // lblMissingSpaces
            // 
            this.lblMissingSpaces.AutoSize = true;
            this.lblMissingSpaces.Location = new System.Drawing.Point(7, 200);
            this.lblMissingSpaces.Name = "lblMissingSpaces";
            this.lblMissingSpaces.Size = new System.Drawing.Size(107, 13);
            this.lblMissingSpaces.TabIndex = 30;
            this.lblMissingSpaces.Text = "Insert missing spaces";
            // 
            // chkEllipsis
            // 
            this.chkEllipsis.AutoSize = true;
            this.chkEllipsis.Location = new System.Drawing.Point(29, 1812);
            this.chkEllipsis.Name = "chkEllipsis";
            this.chkEllipsis.Size = new System.Drawing.Size(99, 17);
            this.chkEllipsis.TabIndex = 29;
            this.chkEllipsis.Text = "Replace ellipsis";
            this.chkEllipsis.UseVisualStyleBackColor = true;
            // 
            // chkMoreThanOrEqual
            // 
            this.chkMoreThanOrEqual.AutoSize = true;
            this.chkMoreThanOrEqual.Location = new System.Drawing.Point(29, 1792);
            this.chkMoreThanOrEqual.Name = "chkMoreThanOrEqual";
            this.chkMoreThanOrEqual.Size = new System.Drawing.Size(125, 17);
            this.chkMoreThanOrEqual.TabIndex = 28;
            this.chkMoreThanOrEqual.Text = "Replace incorrect >=";
            this.chkMoreThanOrEqual.UseVisualStyleBackColor = true;
            // 
            // chkLessThanOrEqual
            // 
            this.chkLessThanOrEqual.AutoSize = true;
            this.chkLessThanOrEqual.Location = new System.Drawing.Point(29, 1772);
            this.chkLessThanOrEqual.Name = "chkLessThanOrEqual";
            this.chkLessThanOrEqual.Size = new System.Drawing.Size(125, 17);
            this.chkLessThanOrEqual.TabIndex = 27;
            this.chkLessThanOrEqual.Text = "Replace incorrect <=";
            this.chkLessThanOrEqual.UseVisualStyleBackColor = true;
            // 
            // chkFractionSigns
            // 
            this.chkFractionSigns.AutoSize = true;
            this.chkFractionSigns.Location = new System.Drawing.Point(29, 1752);
            this.chkFractionSigns.Name = "chkFractionSigns";
            this.chkFractionSigns.Size = new System.Drawing.Size(153, 17);
            this.chkFractionSigns.TabIndex = 26;
            this.chkFractionSigns.Text = "Replace incorrect fractions";
            this.chkFractionSigns.UseVisualStyleBackColor = true;
            // 
            // chkCopyrightSign
            // 
            this.chkCopyrightSign.AutoSize = true;
            this.chkCopyrightSign.Location = new System.Drawing.Point(29, 1732);
            this.chkCopyrightSign.Name = "chkCopyrightSign";
            this.chkCopyrightSign.Size = new System.Drawing.Size(178, 17);
            this.chkCopyrightSign.TabIndex = 25;
            this.chkCopyrightSign.Text = "Replace incorrect copyright sign";
            this.chkCopyrightSign.UseVisualStyleBackColor = true;
            // 
            // chkRegisteredMark
            // 
            this.chkRegisteredMark.AutoSize = true;
            this.chkRegisteredMark.Location = new System.Drawing.Point(29, 1712);
            this.chkRegisteredMark.Name = "chkRegisteredMark";
            this.chkRegisteredMark.Size = new System.Drawing.Size(207, 17);
            this.chkRegisteredMark.TabIndex = 24;
            this.chkRegisteredMark.Text = "Replace incorrect registered mark sign";
            this.chkRegisteredMark.UseVisualStyleBackColor = true;
            // 
            // chkTrademarkSign
            // 
            this.chkTrademarkSign.AutoSize = true;
            this.chkTrademarkSign.Location = new System.Drawing.Point(29, 1692);
            this.chkTrademarkSign.Name = "chkTrademarkSign";
            this.chkTrademarkSign.Size = new System.Drawing.Size(182, 17);
            this.chkTrademarkSign.TabIndex = 23;
            this.chkTrademarkSign.Text = "Replace incorrect trademark sign";
            this.chkTrademarkSign.UseVisualStyleBackColor = true;
            // 
            // ctlMultiplicationSign
            // 
            this.ctlMultiplicationSign.CheckboxText = "Replace incorrect multiplication sign";
            this.ctlMultiplicationSign.Checked = false;
            this.ctlMultiplicationSign.IconImage = null;
            this.ctlMultiplicationSign.IconTooltip = null;
            this.ctlMultiplicationSign.Location = new System.Drawing.Point(29, 1672);
            this.ctlMultiplicationSign.Name = "ctlMultiplicationSign";
            this.ctlMultiplicationSign.ShowIcon = false;
            this.ctlMultiplicationSign.ShowRichTextbox = false;
            this.ctlMultiplicationSign.Size = new System.Drawing.Size(568, 18);
            this.ctlMultiplicationSign.TabIndex = 22;
            this.ctlMultiplicationSign.ToolTipControl = null;
            // 
            // ctlDegreeSign
            // 
            this.ctlDegreeSign.CheckboxText = "Replace incorrect degree sign";
            this.ctlDegreeSign.Checked = false;
            this.ctlDegreeSign.IconImage = null;
            this.ctlDegreeSign.IconTooltip = null;
            this.ctlDegreeSign.Location = new System.Drawing.Point(29, 1652);
            this.ctlDegreeSign.Name = "ctlDegreeSign";
            this.ctlDegreeSign.ShowIcon = false;
            this.ctlDegreeSign.ShowRichTextbox = false;
            this.ctlDegreeSign.Size = new System.Drawing.Size(568, 18);
            this.ctlDegreeSign.TabIndex = 21;
            this.ctlDegreeSign.ToolTipControl = null;
            // 
            // lblTypographicalSymbols
            // 
            this.lblTypographicalSymbols.AutoSize = true;
            this.lblTypographicalSymbols.Location = new System.Drawing.Point(7, 1630);
            this.lblTypographicalSymbols.Name = "lblTypographicalSymbols";
            this.lblTypographicalSymbols.Size = new System.Drawing.Size(157, 13);
            this.lblTypographicalSymbols.TabIndex = 20;
            this.lblTypographicalSymbols.Text = "Typographically correct symbols";
            // 
            // ctlNbspReplacePhrase
            // 
            this.ctlNbspReplacePhrase.CheckboxText = "Replace phrase with another";
            this.ctlNbspReplacePhrase.Checked = false;
            this.ctlNbspReplacePhrase.IconImage = global::MinoVel.Properties.Resources.help;
            this.ctlNbspReplacePhrase.IconTooltip = null;
            this.ctlNbspReplacePhrase.Location = new System.Drawing.Point(29, 1449);
            this.ctlNbspReplacePhrase.Name = "ctlNbspReplacePhrase";
            this.ctlNbspReplacePhrase.PhraseListMode = MinoVel.PhraseListEditorMode.OriginalTextAndReplacementText;
            this.ctlNbspReplacePhrase.ShowIcon = true;
            this.ctlNbspReplacePhrase.ShowRichTextbox = false;
            this.ctlNbspReplacePhrase.Size = new System.Drawing.Size(549, 177);
            this.ctlNbspReplacePhrase.TabIndex = 19;
            this.ctlNbspReplacePhrase.ToolTipControl = this.toolTip1;
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 25000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.MaximumLineLength = 50;
            this.toolTip1.ReshowDelay = 100;
            // 
            // ctlNbspGlueWordsTogether
            // 
            this.ctlNbspGlueWordsTogether.CheckboxText = "Glue phrase";
            this.ctlNbspGlueWordsTogether.Checked = false;
            this.ctlNbspGlueWordsTogether.IconImage = global::MinoVel.Properties.Resources.help;
            this.ctlNbspGlueWordsTogether.IconTooltip = null;
            this.ctlNbspGlueWordsTogether.Location = new System.Drawing.Point(29, 1266);
            this.ctlNbspGlueWordsTogether.Name = "ctlNbspGlueWordsTogether";
            this.ctlNbspGlueWordsTogether.PhraseListMode = MinoVel.PhraseListEditorMode.OriginalTextOnly;
            this.ctlNbspGlueWordsTogether.ShowIcon = true;
            this.ctlNbspGlueWordsTogether.ShowRichTextbox = false;
            this.ctlNbspGlueWordsTogether.Size = new System.Drawing.Size(549, 177);
            this.ctlNbspGlueWordsTogether.TabIndex = 18;
            this.ctlNbspGlueWordsTogether.ToolTipControl = this.toolTip1;
            // 
            // ctlNbspGlueWordToNameTitle
            // 
            this.ctlNbspGlueWordToNameTitle.CheckboxText = "Glue word to following name or title";
            this.ctlNbspGlueWordToNameTitle.Checked = false;
            this.ctlNbspGlueWordToNameTitle.IconImage = global::MinoVel.Properties.Resources.help;
            this.ctlNbspGlueWordToNameTitle.IconTooltip = null;
            this.ctlNbspGlueWordToNameTitle.Location = new System.Drawing.Point(29, 1083);
            this.ctlNbspGlueWordToNameTitle.Name = "ctlNbspGlueWordToNameTitle";
            this.ctlNbspGlueWordToNameTitle.PhraseListMode = MinoVel.PhraseListEditorMode.OriginalTextOnly;
            this.ctlNbspGlueWordToNameTitle.ShowIcon = true;
            this.ctlNbspGlueWordToNameTitle.ShowRichTextbox = false;
            this.ctlNbspGlueWordToNameTitle.Size = new System.Drawing.Size(549, 177);
            this.ctlNbspGlueWordToNameTitle.TabIndex = 17;
            this.ctlNbspGlueWordToNameTitle.ToolTipControl = this.toolTip1;
            // 
            // ctlNbspGlueWordToPreceding
            // 
            this.ctlNbspGlueWordToPreceding.CheckboxText = "Glue word to preceding word";
            this.ctlNbspGlueWordToPreceding.Checked = false;
            this.ctlNbspGlueWordToPreceding.IconImage = global::MinoVel.Properties.Resources.help;
            this.ctlNbspGlueWordToPreceding.IconTooltip = null;
            this.ctlNbspGlueWordToPreceding.Location = new System.Drawing.Point(29, 900);
            this.ctlNbspGlueWordToPreceding.Name = "ctlNbspGlueWordToPreceding";
            this.ctlNbspGlueWordToPreceding.PhraseListMode = MinoVel.PhraseListEditorMode.OriginalTextOnly;
            this.ctlNbspGlueWordToPreceding.ShowIcon = true;
            this.ctlNbspGlueWordToPreceding.ShowRichTextbox = false;
            this.ctlNbspGlueWordToPreceding.Size = new System.Drawing.Size(549, 177);
            this.ctlNbspGlueWordToPreceding.TabIndex = 16;
            this.ctlNbspGlueWordToPreceding.ToolTipControl = this.toolTip1;
            // 
            // ctlNbspGlueWordToFollowing
            // 
            this.ctlNbspGlueWordToFollowing.CheckboxText = "Glue word to following word";
            this.ctlNbspGlueWordToFollowing.Checked = false;
            this.ctlNbspGlueWordToFollowing.IconImage = global::MinoVel.Properties.Resources.help;
            this.ctlNbspGlueWordToFollowing.IconTooltip = null;
            this.ctlNbspGlueWordToFollowing.Location = new System.Drawing.Point(29, 717);
            this.ctlNbspGlueWordToFollowing.Name = "ctlNbspGlueWordToFollowing";
            this.ctlNbspGlueWordToFollowing.PhraseListMode = MinoVel.PhraseListEditorMode.OriginalTextOnly;
            this.ctlNbspGlueWordToFollowing.ShowIcon = true;
            this.ctlNbspGlueWordToFollowing.ShowRichTextbox = false;
            this.ctlNbspGlueWordToFollowing.Size = new System.Drawing.Size(549, 177);
            this.ctlNbspGlueWordToFollowing.TabIndex = 15;
            this.ctlNbspGlueWordToFollowing.ToolTipControl = this.toolTip1;
            // 
            // ctlNbspBeforeNumber
            // 
            this.ctlNbspBeforeNumber.CheckboxText = "After certain words and before numbers";
            this.ctlNbspBeforeNumber.Checked = false;
            this.ctlNbspBeforeNumber.IconImage = global::MinoVel.Properties.Resources.help;
            this.ctlNbspBeforeNumber.IconTooltip = null;
            this.ctlNbspBeforeNumber.Location = new System.Drawing.Point(29, 534);
            this.ctlNbspBeforeNumber.Name = "ctlNbspBeforeNumber";
            this.ctlNbspBeforeNumber.PhraseListMode = MinoVel.PhraseListEditorMode.OriginalTextOnly;
            this.ctlNbspBeforeNumber.ShowIcon = true;
            this.ctlNbspBeforeNumber.ShowRichTextbox = false;
            this.ctlNbspBeforeNumber.Size = new System.Drawing.Size(549, 177);
            this.ctlNbspBeforeNumber.TabIndex = 14;
            this.ctlNbspBeforeNumber.ToolTipControl = this.toolTip1;
            // 
            // ctlNbspBeforeUom
            // 
            this.ctlNbspBeforeUom.CheckboxText = "Units of measurement";
            this.ctlNbspBeforeUom.Checked = false;
            this.ctlNbspBeforeUom.IconImage = global::MinoVel.Properties.Resources.help;
            this.ctlNbspBeforeUom.IconTooltip = null;
            this.ctlNbspBeforeUom.Location = new System.Drawing.Point(29, 351);
            this.ctlNbspBeforeUom.Name = "ctlNbspBeforeUom";
            this.ctlNbspBeforeUom.PhraseListMode = MinoVel.PhraseListEditorMode.OriginalTextOnly;
            this.ctlNbspBeforeUom.ShowIcon = true;
            this.ctlNbspBeforeUom.ShowRichTextbox = false;
            this.ctlNbspBeforeUom.Size = new System.Drawing.Size(549, 177);
            this.ctlNbspBeforeUom.TabIndex = 1;
            this.ctlNbspBeforeUom.ToolTipControl = this.toolTip1;
            // 
            // lblNbsps
            // 
            this.lblNbsps.AutoSize = true;
            this.lblNbsps.Location = new System.Drawing.Point(7, 335);
            this.lblNbsps.Name = "lblNbsps";
            this.lblNbsps.Size = new System.Drawing.Size(135, 13);
            this.lblNbsps.TabIndex = 11;
            this.lblNbsps.Text = "Insert non-breaking spaces";
            // 
            // chkSpacesAroundSlash
            // 
            this.chkSpacesAroundSlash.AutoSize = true;
            this.chkSpacesAroundSlash.Location = new System.Drawing.Point(29, 285);
            this.chkSpacesAroundSlash.Name = "chkSpacesAroundSlash";
            this.chkSpacesAroundSlash.Size = new System.Drawing.Size(143, 17);
            this.chkSpacesAroundSlash.TabIndex = 10;
            this.chkSpacesAroundSlash.Text = "Around / between words";
            this.chkSpacesAroundSlash.UseVisualStyleBackColor = true;
            // 
            // chkSpacesAfterBrackets
            // 
            this.chkSpacesAfterBrackets.AutoSize = true;
            this.chkSpacesAfterBrackets.Location = new System.Drawing.Point(29, 262);
            this.chkSpacesAfterBrackets.Name = "chkSpacesAfterBrackets";
            this.chkSpacesAfterBrackets.Size = new System.Drawing.Size(81, 17);
            this.chkSpacesAfterBrackets.TabIndex = 9;
            this.chkSpacesAfterBrackets.Text = "After ] and )";
            this.chkSpacesAfterBrackets.UseVisualStyleBackColor = true;
            // 
            // chkSpacesBeforeBrackets
            // 
            this.chkSpacesBeforeBrackets.AutoSize = true;
            this.chkSpacesBeforeBrackets.Location = new System.Drawing.Point(29, 239);
            this.chkSpacesBeforeBrackets.Name = "chkSpacesBeforeBrackets";
            this.chkSpacesBeforeBrackets.Size = new System.Drawing.Size(90, 17);
            this.chkSpacesBeforeBrackets.TabIndex = 8;
            this.chkSpacesBeforeBrackets.Text = "Before [ and (";
            this.chkSpacesBeforeBrackets.UseVisualStyleBackColor = true;
            // 
            // chkSpacesAfterEndPunct
            // 
            this.chkSpacesAfterEndPunct.AutoSize = true;
            this.chkSpacesAfterEndPunct.Location = new System.Drawing.Point(29, 216);
            this.chkSpacesAfterEndPunct.Name = "chkSpacesAfterEndPunct";
            this.chkSpacesAfterEndPunct.Size = new System.Drawing.Size(187, 17);
            this.chkSpacesAfterEndPunct.TabIndex = 7;
            this.chkSpacesAfterEndPunct.Text = "After end-of-sentence punctuation";
            this.chkSpacesAfterEndPunct.UseVisualStyleBackColor = true;
            // 
            // lblSpaces
            // 
            this.lblSpaces.AutoSize = true;
            this.lblSpaces.Location = new System.Drawing.Point(7, 0);
            this.lblSpaces.Name = "lblSpaces";
            this.lblSpaces.Size = new System.Drawing.Size(81, 13);
            this.lblSpaces.TabIndex = 0;
            this.lblSpaces.Text = "Regular spaces";
            // 
            // ctlSpacesRemoveAfterPunct
            // 
            this.ctlSpacesRemoveAfterPunct.CheckboxText = "Remove spaces after certain punctuation: ";
            this.ctlSpacesRemoveAfterPunct.Checked = false;
            this.ctlSpacesRemoveAfterPunct.IconImage = null;
            this.ctlSpacesRemoveAfterPunct.IconTooltip = null;
            this.ctlSpacesRemoveAfterPunct.Location = new System.Drawing.Point(29, 143);
            this.ctlSpacesRemoveAfterPunct.Name = "ctlSpacesRemoveAfterPunct";
            this.ctlSpacesRemoveAfterPunct.ShowIcon = false;
            this.ctlSpacesRemoveAfterPunct.Size = new System.Drawing.Size(568, 44);
            this.ctlSpacesRemoveAfterPunct.TabIndex = 5;
            this.ctlSpacesRemoveAfterPunct.ToolTipControl = null;
            // 
            // ctlSpacesRemoveBeforePunct
            // 
            this.ctlSpacesRemoveBeforePunct.CheckboxText = "Remove spaces before certain punctuation: ";
            this.ctlSpacesRemoveBeforePunct.Checked = false;
            this.ctlSpacesRemoveBeforePunct.IconImage = null;
            this.ctlSpacesRemoveBeforePunct.IconTooltip = null;
            this.ctlSpacesRemoveBeforePunct.Location = new System.Drawing.Point(29, 93);
            this.ctlSpacesRemoveBeforePunct.Name = "ctlSpacesRemoveBeforePunct";
            this.ctlSpacesRemoveBeforePunct.ShowIcon = false;
            this.ctlSpacesRemoveBeforePunct.Size = new System.Drawing.Size(568, 44);
            this.ctlSpacesRemoveBeforePunct.TabIndex = 4;
            this.ctlSpacesRemoveBeforePunct.ToolTipControl = null;
            // 
            // chkSpacesRemoveStartEnd
            // 
            this.chkSpacesRemoveStartEnd.AutoSize = true;
            this.chkSpacesRemoveStartEnd.Location = new System.Drawing.Point(29, 69);
            this.chkSpacesRemoveStartEnd.Name = "chkSpacesRemoveStartEnd";
            this.chkSpacesRemoveStartEnd.Size = new System.Drawing.Size(180, 17);
            this.chkSpacesRemoveStartEnd.TabIndex = 3;
            this.chkSpacesRemoveStartEnd.Text = "Remove spaces at start and end";
            this.chkSpacesRemoveStartEnd.UseVisualStyleBackColor = true;
            // 
            // chkSpacesIndentStart
            // 
            this.chkSpacesIndentStart.AutoSize = true;
            this.chkSpacesIndentStart.Location = new System.Drawing.Point(29, 46);
            this.chkSpacesIndentStart.Name = "chkSpacesIndentStart";
            this.chkSpacesIndentStart.Size = new System.Drawing.Size(94, 17);
            this.chkSpacesIndentStart.TabIndex = 2;
            this.chkSpacesIndentStart.Text = "Indent first line";
            this.chkSpacesIndentStart.UseVisualStyleBackColor = true;
            // 
            // chkExcessiveSpaces
            // 
            this.chkExcessiveSpaces.AutoSize = true;
            this.chkExcessiveSpaces.Location = new System.Drawing.Point(7, 22);
            this.chkExcessiveSpaces.Name = "chkExcessiveSpaces";
            this.chkExcessiveSpaces.Size = new System.Drawing.Size(153, 17);
            this.chkExcessiveSpaces.TabIndex = 1;
            this.chkExcessiveSpaces.Text = "Replace excessive spaces";
            this.chkExcessiveSpaces.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Window;
            this.tabPage2.Controls.Add(this.ctlLangRules);
            this.tabPage2.Controls.Add(this.cboLangFilter);
            this.tabPage2.Controls.Add(this.lblLangFilter);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(627, 421);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Language-specific rules";
            // 
            // ctlLangRules
            // 
            this.ctlLangRules.DefaultCol.CellStyle = this.iGrid1DefaultCellStyle;
            this.ctlLangRules.DefaultCol.ColHdrStyle = this.iGrid1DefaultColHdrStyle;
            this.ctlLangRules.Location = new System.Drawing.Point(11, 41);
            this.ctlLangRules.Name = "ctlLangRules";
            this.ctlLangRules.Size = new System.Drawing.Size(610, 374);
            this.ctlLangRules.TabIndex = 2;
            // 
            // cboLangFilter
            // 
            this.cboLangFilter.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cboLangFilter.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboLangFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLangFilter.FormattingEnabled = true;
            this.cboLangFilter.Location = new System.Drawing.Point(132, 7);
            this.cboLangFilter.Name = "cboLangFilter";
            this.cboLangFilter.Size = new System.Drawing.Size(489, 21);
            this.cboLangFilter.TabIndex = 1;
            // 
            // lblLangFilter
            // 
            this.lblLangFilter.AutoSize = true;
            this.lblLangFilter.Location = new System.Drawing.Point(8, 10);
            this.lblLangFilter.Name = "lblLangFilter";
            this.lblLangFilter.Size = new System.Drawing.Size(118, 13);
            this.lblLangFilter.TabIndex = 0;
            this.lblLangFilter.Text = "Filter rules by language:";
            // 
            // btnRenameProfile
            // 
            this.btnRenameProfile.Location = new System.Drawing.Point(562, 9);
            this.btnRenameProfile.Name = "btnRenameProfile";
            this.btnRenameProfile.Size = new System.Drawing.Size(79, 23);
            this.btnRenameProfile.TabIndex = 2;
            this.btnRenameProfile.Text = "Rename...";
            this.btnRenameProfile.UseVisualStyleBackColor = true;
            // 
            // txtProfileName
            // 
            this.txtProfileName.Location = new System.Drawing.Point(78, 9);
            this.txtProfileName.Name = "txtProfileName";
            this.txtProfileName.ReadOnly = true;
            this.txtProfileName.Size = new System.Drawing.Size(477, 20);
            this.txtProfileName.TabIndex = 1;
            this.txtProfileName.TabStop = false;
            // 
            // lblProfileName
            // 
            this.lblProfileName.AutoSize = true;
            this.lblProfileName.Location = new System.Drawing.Point(7, 12);
            this.lblProfileName.Name = "lblProfileName";
            this.lblProfileName.Size = new System.Drawing.Size(68, 13);
            this.lblProfileName.TabIndex = 0;
            this.lblProfileName.Text = "Profile name:";
            // 
            // SymbolizerRuleProfileDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(869, 557);
            this.Controls.Add(this.ctlSplitContainer);
            this.Controls.Add(this.pnlBottom);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SymbolizerRuleProfileDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "SymbolizerRuleProfileDlg";
            this.pnlBottom.ResumeLayout(false);
            this.ctlSplitContainer.Panel1.ResumeLayout(false);
            this.ctlSplitContainer.Panel1.PerformLayout();
            this.ctlSplitContainer.Panel2.ResumeLayout(false);
            this.ctlSplitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctlSplitContainer)).EndInit();
            this.ctlSplitContainer.ResumeLayout(false);
            this.ctlTabs.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctlLangRules)).EndInit();
            this.ResumeLayout(false);

        }




        #endregion

        private System.Windows.Forms.SplitContainer ctlSplitContainer;
        private System.Windows.Forms.Button btnRemoveProfile;
        private System.Windows.Forms.Button btnDuplicateProfile;
        private System.Windows.Forms.Button btnAddProfile;
        private System.Windows.Forms.ListBox lstProfiles;
        private System.Windows.Forms.Label lblProfileList;
        private System.Windows.Forms.Button btnCopyLists;
        private System.Windows.Forms.Button btnRenameProfile;
        private System.Windows.Forms.TextBox txtProfileName;
        private System.Windows.Forms.Label lblProfileName;
        private System.Windows.Forms.TabControl ctlTabs;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.CheckBox chkSpacesRemoveStartEnd;
        private System.Windows.Forms.CheckBox chkSpacesIndentStart;
        private System.Windows.Forms.CheckBox chkExcessiveSpaces;
        private System.Windows.Forms.TabPage tabPage2;
        private JaldeNia.UI.CheckboxTextbox ctlSpacesRemoveBeforePunct;
        private JaldeNia.UI.CheckboxTextbox ctlSpacesRemoveAfterPunct;
        private System.Windows.Forms.Label lblSpaces;
        private System.Windows.Forms.CheckBox chkSpacesAfterEndPunct;
        private System.Windows.Forms.CheckBox chkSpacesBeforeBrackets;
        private System.Windows.Forms.ComboBox cboLangFilter;
        private System.Windows.Forms.Label lblLangFilter;
        private System.Windows.Forms.CheckBox chkSpacesAroundSlash;
        private System.Windows.Forms.CheckBox chkSpacesAfterBrackets;
        private System.Windows.Forms.Label lblNbsps;
        private MinoVel.SymbolizerSettingCheckboxPhraselist ctlNbspBeforeUom;
        private MinoVel.SymbolizerSettingCheckboxPhraselist ctlNbspBeforeNumber;
        private MinoVel.SymbolizerSettingCheckboxPhraselist ctlNbspGlueWordToFollowing;
        private MinoVel.SymbolizerSettingCheckboxPhraselist ctlNbspGlueWordToPreceding;
        private MinoVel.SymbolizerSettingCheckboxPhraselist ctlNbspGlueWordToNameTitle;
        private MinoVel.SymbolizerSettingCheckboxPhraselist ctlNbspGlueWordsTogether;
        private JaldeNia.UI.WordWrappedTooltip toolTip1;
        private MinoVel.SymbolizerSettingCheckboxPhraselist ctlNbspReplacePhrase;
        private System.Windows.Forms.Label lblTypographicalSymbols;
        private System.Windows.Forms.CheckBox chkEllipsis;
        private System.Windows.Forms.CheckBox chkMoreThanOrEqual;
        private System.Windows.Forms.CheckBox chkLessThanOrEqual;
        private System.Windows.Forms.CheckBox chkFractionSigns;
        private System.Windows.Forms.CheckBox chkCopyrightSign;
        private System.Windows.Forms.CheckBox chkRegisteredMark;
        private System.Windows.Forms.CheckBox chkTrademarkSign;
        private MinoVel.SymbolizerSettingCheckbox ctlMultiplicationSign;
        private MinoVel.SymbolizerSettingCheckbox ctlDegreeSign;
        private TenTec.Windows.iGridLib.iGrid ctlLangRules;
        private TenTec.Windows.iGridLib.iGCellStyle iGrid1DefaultCellStyle;
        private TenTec.Windows.iGridLib.iGColHdrStyle iGrid1DefaultColHdrStyle;
        private TenTec.Windows.iGridLib.iGCellStyle iGrid1RowTextColCellStyle;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Label lblMissingSpaces;
    }
}
