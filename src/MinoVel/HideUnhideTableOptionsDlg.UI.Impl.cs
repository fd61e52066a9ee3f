/*
 * Lays the dialog out in code on every layout pass. OnLayout stacks the table, column and row
 * group boxes, the highlight checkbox and its color selector, and the Save/Cancel panel, placing
 * each below the bottom of the previous one plus margins. Controls that depend on a choice, such
 * as the column count panel, the condition list and its buttons, the row range panel and the color
 * selector, are shown or hidden here from the current selection, which is why the change handlers
 * only call PerformLayout. The form's minimum height is recomputed on each pass from where the
 * button panel ends. This file also holds the shared defaults, the numeric box setup, the table
 * kind entries and the localized texts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using JaldeNia;
using JaldeNia.UI;

namespace MinoVel
{
    partial class HideUnhideTableOptionsDlg : Form
    {
        /// <summary>
        /// The default table column count, also passed to the column indexes dialog as its default
        /// column count.
        /// </summary>
        private const int TableColCountDefault = 5;

        /// <summary>
        /// Row range defaults for a new dialog are rows 1 to 1000; RowEndIndexMax is the highest
        /// row either box accepts.
        /// </summary>
        private const int RowStartIndexDefault = 1;
        private const int RowEndIndexDefault   = 1000;
        private const int RowEndIndexMax       = 1000000;

        /// <summary>
        /// An extra offset added to the first control's left edge inside each group box and to the
        /// table group box's top.
        /// </summary>
        private const int ExtraLeftPadding = 4;
        private const int ExtraTopPadding =  4;

        private const int InnerGroupBoxLeftPadding =  4;

        /// <summary>
        /// Minimum and Maximum are set before Value because NumericUpDown throws
        /// ArgumentOutOfRangeException for a value outside the current range; whole numbers are
        /// shown without separators.
        /// </summary>
        private void SetUpDownControlOptions(NumericUpDown ctlUpDown, int value, int min, int max)
        {
            ctlUpDown.ThousandsSeparator = false;
            ctlUpDown.DecimalPlaces = 0;

            ctlUpDown.Minimum = min;
            ctlUpDown.Maximum = max;
            ctlUpDown.Value = value;
        }

        /// <summary>
        /// Order matters: each group box is placed from the bottom of the one laid out before it,
        /// and the buttons go under whichever control is last visible.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            var minWidth = MinimumSize.Width;
            // MinimumSize is cleared while controls move so an old minimum height does not hold
            // the form, then restored with the same width at the end.
            MinimumSize = System.Drawing.Size.Empty;

            LayoutTableSettingsPanel();
            LayoutColumnSettingsPanel();
            LayoutRowSettingsPanel();

            // "Highlight" checkbox
            chkHighlight.Location = new System.Drawing.Point(grpRows.Left, grpRows.Bottom + grpRows.Margin.Bottom + chkHighlight.Margin.Top);
            ControlLayoutHelpers.AutosizeMultilineCheckbox(chkHighlight, ClientSize.Width - chkHighlight.Left - chkHighlight.Margin.Right);

            Control lastVisibleControl;
            // With highlighting on, the selector sits 26 pixels right of the checkbox and
            // stretches to the table group box's right edge.
            if (chkHighlight.Checked)
            {
                // highlight color selector
                ctlHighlightColor.Location = new System.Drawing.Point(chkHighlight.Left + 26, chkHighlight.Bottom + chkHighlight.Margin.Bottom + ctlHighlightColor.Margin.Top);
                ctlHighlightColor.Width = grpTables.Right - ctlHighlightColor.Left;
                ctlHighlightColor.Visible = true;
                lastVisibleControl = ctlHighlightColor;
            }
            else
            {
                ctlHighlightColor.Visible = false;
                lastVisibleControl = chkHighlight;
            }

            // "Save" / "Cancel" buttons
            ControlLayoutHelpers.AutosizeSinglelineButtonsSameWidth(new[] { btnSave, btnCancel }, ClientSize.Width / 3, 100, true, true);
            // The button panel is right-aligned to the client area, minus its right margin, and
            // placed below the last visible control.
            pnlButtonsContainer.Location = new System.Drawing.Point(ClientSize.Width - pnlButtonsContainer.Margin.Right - pnlButtonsContainer.Width,
                                                                    lastVisibleControl.Bottom + lastVisibleControl.Margin.Bottom + pnlButtonsContainer.Margin.Top);

            ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(this, pnlButtonsContainer);

            // Minimum height is the button panel bottom plus its bottom margin plus the window
            // frame (Height - ClientSize.Height); e.g. a panel ending at 636 with margin 3 and a
            // 39-pixel frame gives 678.
            MinimumSize = new System.Drawing.Size(minWidth, pnlButtonsContainer.Bottom + pnlButtonsContainer.Margin.Bottom + (Height - ClientSize.Height));
        }

        /// <summary>
        /// True for every scope except all tables, that is, at least or exactly a column count; no
        /// selection counts as all tables.
        /// </summary>
        private bool ShouldShowTableMinColCountOptions()
        {
            var selectedItemData = ListHelpers.GetSelectedItemData(cboTables, (int)HideUnhideTableScope.AllTables);
            return selectedItemData != (int) HideUnhideTableScope.AllTables;
        }

        private void HideShowTableKindOptions()
        {
            pnlTableColCount.Visible = ShouldShowTableMinColCountOptions();
        }

        /// <summary>
        /// Each entry carries its scope as int item data, which the rest of the dialog reads back;
        /// index 0, all tables, is selected first.
        /// </summary>
        private void InitTableKindOptions()
        {
            cboTables.Items.Add(new ListItem(Properties.Resources.HideUnhide_TableOptions_TableKind_All, (int)HideUnhideTableScope.AllTables));
            cboTables.Items.Add(new ListItem(Properties.Resources.HideUnhide_TableOptions_TableKind_MinColCount, (int)HideUnhideTableScope.HavingAtLeast));
            cboTables.Items.Add(new ListItem(Properties.Resources.HideUnhide_TableOptions_TableKind_ExactColCount, (int)HideUnhideTableScope.HavingExactly));
            cboTables.SelectedIndex = 0;
        }

        private void LocalizeUi()
        {
            Text = Properties.Resources.HideUnhide_TableOptions_Caption;

            // Table kind
            grpTables.Text = Properties.Resources.HideUnhide_TableOptions_TableKind;
            lblTableColCount.Text = Properties.Resources.HideUnhide_TableOptions_TableKindColCount;

            // Column kinds
            grpColumns.Text = Properties.Resources.HideUnhide_TableOptions_ColumnKind;
            optColumnsAll.Text = Properties.Resources.HideUnhide_TableOptions_ColumnKind_All;
            optColumnsSpecific.Text = Properties.Resources.HideUnhide_TableOptions_ColumnKind_Specific;
            btnAddColumnCondition.Text = Properties.Resources.HideUnhide_TableOptions_ColumnKind_Specific_Add;
            btnEditColumnCondition.Text = Properties.Resources.HideUnhide_TableOptions_ColumnKind_Specific_Modify;
            btnRemoveColumnCondition.Text = Properties.Resources.HideUnhide_TableOptions_ColumnKind_Specific_Remove;

            // Rows kind
            grpRows.Text = Properties.Resources.HideUnhide_TableOptions_RowKind;
            optRowsAll.Text = Properties.Resources.HideUnhide_TableOptions_RowKind_All;
            optRowRange.Text = Properties.Resources.HideUnhide_TableOptions_RowKind_Specific;
            lblRowStart.Text = Properties.Resources.HideUnhide_TableOptions_RowKind_Specific_StartIndex;
            lblRowEnd.Text = Properties.Resources.HideUnhide_TableOptions_RowKind_Specific_EndIndex;

            chkHighlight.Text = Properties.Resources.HideUnhide_TableOptions_Highlight;

            btnSave.Text = Properties.Resources.Button_Save;
            btnCancel.Text = Properties.Resources.Button_Cancel;

            mnuColumnConditionHeaderText.Text = Properties.Resources.HideUnhide_TableOptions_ColumnKind_AddCondition_HeaderText;
            mnuColumnConditionIndexes.Text = Properties.Resources.HideUnhide_TableOptions_ColumnKind_AddCondition_Indexes;
        }

        private void HideShowHighlightColorControls()
        {
            ctlHighlightColor.Visible = chkHighlight.Checked;
        }

        private void LayoutTableSettingsPanel()
        {
            // group box
            grpTables.Location = new System.Drawing.Point(grpTables.Margin.Left + ExtraLeftPadding, grpTables.Margin.Top + ExtraTopPadding);
            grpTables.Width = ClientSize.Width - grpTables.Left - grpTables.Margin.Right;

            // The top offset is twice the font size converted from points to pixels (x 1.333, i.e.
            // 96/72), leaving room for the group box caption. A 9-point font gives 9 x 1.333 x 2,
            // about 24 pixels, plus the top margin; the font read is that of grpColumns.
            cboTables.Location = new System.Drawing.Point(cboTables.Margin.Left + ExtraLeftPadding, Convert.ToInt32(grpColumns.Font.Size * 1.333 * 2) + cboTables.Margin.Top);
            cboTables.Width = grpTables.ClientSize.Width - cboTables.Left - cboTables.Margin.Right;

            // Table count
            Control lastVisibleControlInContainer;
            if (ShouldShowTableMinColCountOptions())
            {
                // The column count panel is right-aligned inside the group box, just below the
                // combo box.
                pnlTableColCount.Location = new System.Drawing.Point(grpTables.ClientSize.Width - pnlTableColCount.Margin.Right - pnlTableColCount.Width, cboTables.Bottom + cboTables.Margin.Bottom + pnlTableColCount.Margin.Top);
                pnlTableColCount.Visible = true;
                lastVisibleControlInContainer = pnlTableColCount;
            }
            else
            {
                pnlTableColCount.Visible = false;
                lastVisibleControlInContainer = cboTables;
            }

            // The group box height follows its lowest visible child: the count panel, or the combo
            // box when all tables are chosen.
            ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(grpTables, lastVisibleControlInContainer);
        }

        private void LayoutColumnSettingsPanel()
        {
            // group box
            grpColumns.Location = new System.Drawing.Point(grpTables.Left, grpTables.Bottom + grpTables.Margin.Bottom + grpColumns.Margin.Top);
            grpColumns.Width = ClientSize.Width - grpTables.Left - grpColumns.Margin.Right;

            // "All Columns" radiobox
            optColumnsAll.Location = new System.Drawing.Point(optColumnsAll.Margin.Left + ExtraLeftPadding,
                                                              Convert.ToInt32(grpColumns.Font.Size * 1.333 * 2) + optColumnsAll.Margin.Top);

            // "Specific Columns" radiobox
            optColumnsSpecific.Location = new System.Drawing.Point(optColumnsAll.Left,
                                                                   optColumnsAll.Bottom + optColumnsAll.Margin.Bottom + optColumnsSpecific.Margin.Top);

            Control controlToChooseBottomMostFrom;
            // With all columns chosen, the list and the Add button are hidden and the group box
            // ends at the specific-columns option.
            if (optColumnsAll.Checked)
            {
                // "Columns" list
                lstColumnConditions.Visible = btnAddColumnCondition.Visible = false;


                controlToChooseBottomMostFrom = optColumnsSpecific;
            }
            else
            {
                // "Columns" list
                lstColumnConditions.Location = new System.Drawing.Point(optColumnsSpecific.Left + 26,
                                                                        optColumnsSpecific.Bottom + optColumnsSpecific.Margin.Bottom + lstColumnConditions.Margin.Top);

                // "Add" button
                btnAddColumnCondition.Location = new System.Drawing.Point(grpColumns.ClientSize.Width - btnAddColumnCondition.Margin.Right - btnAddColumnCondition.Width,
                                                                          lstColumnConditions.Top);

                // "Edit / remove" buttons
                btnEditColumnCondition.Location = new System.Drawing.Point(btnAddColumnCondition.Left,
                                                                           btnAddColumnCondition.Bottom + btnAddColumnCondition.Margin.Bottom + btnEditColumnCondition.Margin.Top);
                btnRemoveColumnCondition.Location = new System.Drawing.Point(btnAddColumnCondition.Left,
                                                                             btnEditColumnCondition.Bottom + btnEditColumnCondition.Margin.Bottom + btnRemoveColumnCondition.Margin.Top);

                // "Columns" list
                lstColumnConditions.Width = btnAddColumnCondition.Left - btnAddColumnCondition.Margin.Left - lstColumnConditions.Margin.Right - lstColumnConditions.Left;
                lstColumnConditions.Height = btnRemoveColumnCondition.Bottom - lstColumnConditions.Top;

                lstColumnConditions.Visible = btnAddColumnCondition.Visible = true;

                controlToChooseBottomMostFrom = ControlLayoutHelpers.GetBottomMostControl(new List<Control> { lstColumnConditions, btnRemoveColumnCondition }, true);
            }

            // Set height of group box.
            ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(grpColumns, controlToChooseBottomMostFrom);
        }

        private void LayoutRowSettingsPanel()
        {
            // group box
            grpRows.Location = new System.Drawing.Point(grpColumns.Left, grpColumns.Bottom + grpColumns.Margin.Bottom + grpRows.Margin.Top);
            grpRows.Width = this.ClientSize.Width - grpTables.Left - grpRows.Margin.Right;

            // "All" radiobox
            optRowsAll.Location = new System.Drawing.Point(optRowsAll.Margin.Left + ExtraLeftPadding, Convert.ToInt32(grpRows.Font.Size * 1.333 * 2) + optRowsAll.Margin.Top);

            // "Specific rows" radiobox
            optRowRange.Location = new System.Drawing.Point(optRowsAll.Left, optRowsAll.Bottom + optRowsAll.Margin.Bottom + optRowRange.Margin.Top);

            Control lastMostControl;
            // With all rows chosen, the range panel is hidden; otherwise it appears 26 pixels in
            // under the specific-rows option and spans to the group box's right edge.
            if (optRowsAll.Checked)
            {
                pnlRowRange.Visible = false;
                lastMostControl = optRowRange;
            }
            else
            {
                // row "From" and "To" panel
                pnlRowRange.Location = new System.Drawing.Point(optRowRange.Left + 26, optRowRange.Bottom + optRowRange.Margin.Bottom + pnlRowRange.Margin.Top);
                pnlRowRange.Width = grpRows.ClientSize.Width - pnlRowRange.Margin.Right - pnlRowRange.Left;
                pnlRowRange.Visible = true;
                lastMostControl = pnlRowRange;
            }

            ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(grpRows, lastMostControl);
        }
    }
}
