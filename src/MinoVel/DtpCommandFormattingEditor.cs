using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using TenTec.Windows.iGridLib;
using JaldeNia.UI;
using MinoVel.Properties;

namespace MinoVel
{
  /// <summary>
  /// Standard parameter editor for character formatting/paragraph formatting commands and custom styles.
  /// </summary>
  /// <remarks>
  /// All rows that being displayed in this grid - except group rows - consist of 2 cells. First cell is a checkbox cell, that determines whether
  /// a specific parameter must be applied when applying the related command/style, or not. A formatting parameter with has no value (e.g. is
  /// null) is regarded as it isn't wished to be applied. The second cell holds the value.
  /// </remarks>
  internal class DtpCommandFormattingEditor : iGrid
  {
    #region Instance members
    /// <summary>
    /// Indicates whether this instance is currently changing.
    /// </summary>
    private Boolean _changing;

    /// <summary>
    /// Indicates whether this instance has been completely initialzed.
    /// </summary>
    private Boolean _isInitialized;

    /// <summary>
    /// The default font size in [pt] that will be used when resetting a formatting parameter back to its default value.
    /// </summary>
    private const Single ConstDefaultFontSize = 8.0f;

    /// <summary>
    /// The default font name that will be used when resetting a formatting parameter back to its default value.
    /// </summary>
    private const String ConstDefaultFontName = "+Body";

    /// <summary>
    /// The default Asian font name that will be used when resetting a formatting parameter back to its default value.
    /// </summary>
    private const String ConstDefaultAsianFontName = "+Body Asian";

    /// <summary>
    /// The cell style that is used to draw text of grouping rows.
    /// </summary>
    private iGCellStyle _typeGroupingRowCellStyle;

    /// <summary>
    /// The font that is used to draw text of standard parameters.
    /// </summary>
    private Font _standardParamFont;

    /// <summary>
    /// The text color that is used to draw text of standard parameters.
    /// </summary>
    private Color _standardParamColor;

    /// <summary>
    /// The font that is used to draw text of disabled parameters.
    /// </summary>
    private Font _disabledParamFont;

    /// <summary>
    /// The text color that is used to draw text of disabled parameters.
    /// </summary>
    private Color _disabledParamColor;

    /// <summary>
    /// A list of mutually exclusive parameters. Key: Formatting parameter. Value: The respective mutually exclusive parameter.
    /// </summary>
    private Dictionary<WordFormattingType, WordFormattingType> _mutuallyExclusiveParams;

    /// <summary>
    /// A list of mutually exclusive parameters. Key: Formatting parameter. Value: The index of the row in which the
    /// respective parameter is being displayed.
    /// </summary>
    private Dictionary<WordFormattingType, int> _mutuallyExclusiveParamRows = new Dictionary<WordFormattingType, int>();

    /// <summary>
    /// Indicates whether generally advanced formatting settings are being treated as enabled or disabled. If FALSE, the execution
    /// flow must not take any care about or being impacted by any advanced paragraph or character formatting parameter, independent
    /// of whether it is checked or not.
    /// </summary>
    private Boolean _showAdvancedSettings = true;

    /// <summary>
    /// Holds a value with indicates whether this instance represents paragraph formatting or font formatting.
    /// </summary>
    private DtpCommandFormattingEditorView _viewType;

    /// <summary>
    /// Occurs after the value of this instance has been changed, either by the user or by what else.
    /// </summary>
    public event EventHandler<EventArgs> ValueChanged;
    #endregion Instance members

    /// <summary>
    /// Initializes a new instance of the DtpCommandFormattingEditor class.
    /// </summary>
    public DtpCommandFormattingEditor()
    {
      DefaultFontSize = ConstDefaultFontSize;
      DefaultFontName = DtpCommandFormattingEditor.ConstDefaultFontName;
      DefaultAsianFontName = DtpCommandFormattingEditor.ConstDefaultAsianFontName;
    }

    #region Methods
    /// <summary>
    /// Performs the initialization of this instance.
    /// </summary>
    public void Init()
    {
      // Register mutually exclusive parameters
      RegisterMutuallyExclusiveParameters();

      // Initialize the grid
      InitializeGrid(this);

      // Mark initialization as successfully completed
      _isInitialized = true;
    }

    #region Public methods
    /// <summary>
    /// Gets or sets a value with indicates whether this instance represents paragraph formatting or font formatting.
    /// </summary>
    [Description("Type of parameters handled by the control")]
    [Category("Behavior")]
    public DtpCommandFormattingEditorView ViewType
    {
      get
      {
        return _viewType;
      }
      set
      {
        // Rejects any integer cast to the enum that has no named member, so RefillGrid's switch
        // never gets a view it cannot fill.
        if (!Enum.IsDefined(typeof(DtpCommandFormattingEditorView), value))
        {
          throw new ArgumentOutOfRangeException("value");
        }
        // Assigning the current view does nothing, so the grid is never rebuilt and checked rows
        // are not lost for a no-op assignment.
        if (_viewType == value)
        {
          return;
        }

        // Init does not fill rows. The grid is only populated by RefillGrid, and that call returns
        // early until Init has run. A view set before Init is stored but leaves the grid empty
        // until the view changes again.
        _viewType = value;

        // Refill the grid
        RefillGrid();
      }
    }

    /// <summary>
    /// Gets or sets a value with indicates whether generally advanced formatting settings are being treated as enabled or disabled.
    /// If FALSE, the execution flow must not take any care about or being impacted by any advanced paragraph or
    /// character formatting parameter, independent of whether it is checked or not.
    /// </summary>
    [Description("Whether advanced settings must be displayed")]
    [Category("Behavior")]
    public Boolean ShowAdvancedSettings
    {
      get
      {
        return _showAdvancedSettings;
      }
      set
      {
        // Avoids a redundant pass over all rows. When hiding, that pass would re-evaluate every
        // group row.
        if (_showAdvancedSettings == value)
        {
          return;
        }

        // Update internal field
        _showAdvancedSettings = value;

        // Show/Hide advanced settings
        ShowHideAdvancedSettings();
      }
    }

    /// <summary>
    /// Gets or Sets the the font size that will be used as default font size when resetting a formatting parameter back to its default value.
    /// </summary>
    public Single DefaultFontSize
    {
      get; set;
    }

    /// <summary>
    /// Gets or sets the font name that will be used as default font name when resetting a formatting parameter back to its default value.
    /// </summary>
    public String DefaultFontName
    {
      get; set;
    }

    /// <summary>
    /// Gets or sets the Asian font name that will be used as default Asian font name when resetting a formatting parameter back to its default value.
    /// </summary>
    public String DefaultAsianFontName
    {
      get; set;
    }

    /// <summary>
    /// Adjusts the height of all visible rows of this grid to their required height.
    /// </summary>
    public void AutoheightRows()
    {
      ResizeRowsAfterLoading(this);
    }

    /// <summary>
    /// Determines if any advanced command/style settings have been are enabled and checked.
    /// </summary>
    /// <returns>
    /// TRUE if any command/style setting that is classified as being advanced is present and checked.
    /// FALSE if all advanced settings are unchecked or not present.
    /// </returns>
    public bool AreAdvancedSettingsEnabled()
    {
      // With no rows there is nothing to check. The loop below would also return false.
      if (Rows.Count == 0)
      {
        return false;
      }

      // Hidden rows count too: an advanced row hidden by ShowAdvancedSettings = false still
      // returns true if it is checked. HasCheckedParameters differs here, because it looks at
      // visible rows only.
      foreach (iGRow currentRow in Rows)
      {
        if (currentRow.Type != iGRowType.Normal)
        {
          continue;
        }

        // Get the formatting type holdeing in this row
        WordFormattingType? currentFormattingType = currentRow.Cells[0].AuxValue as WordFormattingType?;
        if (currentFormattingType == null || !DtpToolsHelpers.IsAdvancedFormattingType(currentFormattingType.Value))
        {
          continue;
        }

        // Get the respective cell
        iGCell currentCell = currentRow.Cells[0];
        // Parameter rows normally carry a cloned style. Falling back to the column style keeps the
        // read working for a row whose cell has no own style.
        iGCellStyle currentStyle = currentCell.Style ?? currentCell.Col.CellStyle;

        // Determine whether this setting is checked
        CheckState currentRowCheckState = GridHelpers.GetCheckboxCellCheckStateFromValue(currentCell, currentStyle.TypeFlags);
        // Only Checked counts. Indeterminate (mixed) and Unchecked rows are skipped.
        if (currentRowCheckState != CheckState.Checked)
        {
          continue;
        }

        return true;
      }

      return false;
    }

    /// <summary>
    /// Checks/Unchecks all parameter rows, i.e. not the grouping rows.
    /// </summary>
    /// <param name="state">TRUE for checking all parameter rows, FALSE for unchecking all parameter rows.</param>
    public void CheckUncheckAllVisibleRows(Boolean state)
    {
      try
      {
        // Batches the per-row style and value changes into one repaint. EndUpdate in the finally
        // block runs even if a row update throws.
        BeginUpdate();

        // Every normal row is affected, whether or not it is currently visible. Grouping rows are
        // skipped because they have no checkbox cell.
        foreach (iGRow currentRow in Rows)
        {
          if (currentRow.Type != iGRowType.Normal)
          {
            continue;
          }

          // Get cell holding the checkbox value
          iGCell currentCell = currentRow.Cells[0];
          iGCellStyle currentStyle = currentCell.Style ?? currentCell.Col.CellStyle;

          // Get state of checkbox cell
          CheckState currentRowCheckState = GridHelpers.GetCheckboxCellCheckStateFromValue(currentCell, currentStyle.TypeFlags);

          // Update only rows that aren't in indeterminate mode
          if (currentRowCheckState == CheckState.Indeterminate)
          {
            continue;
          }

          // Check/Uncheck row
          if (currentRowCheckState == CheckState.Checked)
          {
            if (!state)
            {
              // Only rows whose state actually changes are written, which keeps the value cell's
              // enabled state and font in step with the checkbox.
              currentCell.Value = CheckState.Unchecked;
              UpdateParameterCellVisualAppearanceAfterCheckedChange(currentRow.Cells[1], CheckState.Unchecked);
            }
          }
          else if (currentRowCheckState == CheckState.Unchecked)
          {
            if (state)
            {
              currentCell.Value = CheckState.Checked;
              UpdateParameterCellVisualAppearanceAfterCheckedChange(currentRow.Cells[1], CheckState.Checked);
            }
          }
        }
      }
      finally
      {
        EndUpdate();
      }
    }

    /// <summary>
    /// Returns the current value of a formatting parameter.
    /// </summary>
    /// <param name="property">The property for which to return the value.</param>
    /// <returns>
    /// Tuple containing the formatting parameter and a flag indicating whether it is enabled (TRUE) or disabled (FALSE), or NULL
    /// if no row displays the property.
    /// </returns>
    public Tuple<Object, Boolean> GetPropertyParameters(WordFormattingType property)
    {
      // Guards against integers cast to WordFormattingType that have no named member.
      // GetDefaultPropertyValue would throw for such values later anyway.
      if (!Enum.IsDefined(typeof(WordFormattingType), property))
      {
        throw new ArgumentOutOfRangeException("property");
      }

      // Determine the row having the desired command property in the second column
      iGRow row = FindPropertyRow(property);

      // Cancel immediately, if no respective row could be found
      if (row == null)
      {
        // Returns null, not a tuple, when the current view has no row for the property. For
        // example, a font property asked for while paragraph formatting is shown.
        return null;
      }

      iGCell cellCheckBox = row.Cells[0];
      iGCellStyle cellCheckBoxStyle = cellCheckBox.Style ?? cellCheckBox.Col.CellStyle;

      // Determine whether this row is checked
      CheckState rowCheckState = GridHelpers.GetCheckboxCellCheckStateFromValue(cellCheckBox, cellCheckBoxStyle.TypeFlags);

      // The flag is true only for Checked, so an indeterminate row reports false. The value comes
      // back as the typed enum or object. If the cell holds an unexpected type, the property's
      // default value is returned instead.
      return new Tuple<Object, Boolean>(InternalGetPropertyValue(row, property), rowCheckState == CheckState.Checked);
    }

    /// <summary>
    /// Sets all value of a specific parameters.
    /// </summary>
    /// <param name="property">The parameter for which to set the value.</param>
    /// <param name="value">The new value to set. Pass NULL for resetting the default value.</param>
    public void SetPropertyValue(WordFormattingType property, Object value)
    {
      // Same guard as in GetPropertyParameters, for the same reason.
      if (!Enum.IsDefined(typeof(WordFormattingType), property))
      {
        throw new ArgumentOutOfRangeException("property");
      }

      // Determine the row having the desired command property in the second column
      iGRow row = FindPropertyRow(property);

      // Cancel immediately, if no respective row could be found or if the value couldn't be set
      if (row == null || !InternalSetPropertyValue(row, property, value))
      {
        // A value of the wrong type leaves the cell unchanged and skips the mutual-exclusion
        // update. Nothing signals the rejection to the caller.
        return;
      }

      // Update mutually exclusive parameters
      UpdateMutuallyExclusiveParameterValue(row);
    }

    /// <summary>
    /// Sets all value of a specific parameters.
    /// </summary>
    /// <param name="property">The parameter for which to set the value.</param>
    /// <param name="checkState">Checkbox state to set.</param>
    public void SetPropertyCheckedStatus(WordFormattingType property, CheckState checkState)
    {
      // Same guard as in GetPropertyParameters.
      if (!Enum.IsDefined(typeof(WordFormattingType), property))
      {
        throw new ArgumentOutOfRangeException("property");
      }

      // Determine the row having the desired command property in the second column
      iGRow row = FindPropertyRow(property);

      // Cancel immediately, if no respective row could be found
      if (row == null)
      {
        return;
      }

      try
      {
        // Only the checkbox and the value cell's appearance change. The stored value and mutually
        // exclusive partners are left alone.
        BeginUpdate();

        // Update the check state of the row
        UpdateRowCheckedStatus(row, checkState);
      }
      finally
      {
        EndUpdate();
      }
    }

    /// <summary>
    /// Determines if any visible parameters have been checked.
    /// </summary>
    /// <returns>
    /// TRUE if any visible command/style setting is checked. FALSE if no settings
    /// are checked.
    /// </returns>
    public bool HasCheckedParameters
    {
      get
      {
        foreach (iGRow currentRow in Rows)
        {
          // Hidden rows are ignored here, unlike in AreAdvancedSettingsEnabled. Advanced rows
          // hidden via ShowAdvancedSettings therefore never make this true.
          if (currentRow.Type != iGRowType.Normal || !currentRow.Visible)
          {
            continue;
          }

          // Get the respective cell
          iGCell currentCell = currentRow.Cells[0];
          iGCellStyle currentStyle = currentCell.Style ?? currentCell.Col.CellStyle;

          // Determine whether this setting is checked
          CheckState currentRowCheckState = GridHelpers.GetCheckboxCellCheckStateFromValue(currentRow.Cells[0], currentStyle.TypeFlags);
          if (currentRowCheckState != CheckState.Checked)
          {
            continue;
          }

          return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Sets all value of a specific parameters.
    /// </summary>
    /// <param name="property">The parameter for which to set the value.</param>
    /// <param name="value">The new value to set. Pass NULL for resetting the default value.</param>
    /// <param name="checkState">The new checkbox state to set.</param>
    public void SetPropertyParameters(WordFormattingType property, Object value, CheckState checkState)
    {
      // Same guard as in GetPropertyParameters.
      if (!Enum.IsDefined(typeof(WordFormattingType), property))
      {
        throw new ArgumentOutOfRangeException("property");
      }

      // Determine the row having the desired command property in the second column
      iGRow row = FindPropertyRow(property);

      // Cancel immediately, if no respective row could be found
      if (row == null)
      {
        return;
      }

      try
      {
        BeginUpdate();

        // Update the value of the row
        if (!InternalSetPropertyValue(row, property, value))
        {
          // If the value is rejected, the method returns before the check state is touched, so the
          // row keeps its old state and value. The finally block still ends the update.
          return;
        }

        // Update the check state of the row
        UpdateRowCheckedStatus(row, checkState);

        // Update mutually exclusive parameters
        UpdateMutuallyExclusiveParameterValue(row);
      }
      finally
      {
        EndUpdate();
      }
    }

    /// <summary>Raises the ValueChanged event.</summary>
    protected virtual void OnValueChanged(EventArgs e)
    {
      // While _changing is set, ValueChanged is not raised at all. Notifications are dropped, not
      // deferred.
      if (_changing)
      {
        return;
      }

      // Raise the ValueChanged event
      EventHandler<EventArgs> handler = ValueChanged;
      if (handler != null)
      {
        handler(this, e);
      }
    }
    #endregion Public methods

    #region Non-public methods
    /// <summary>
    /// Returns the current value of a command property without any check on whether the property is enabled or not.
    /// </summary>
    private Object InternalGetPropertyValue(iGRow row, WordFormattingType property)
    {
      // Enumeration-based parameters are stored in the cell as Int32, because the dropdown editors
      // work on integers. They are cast back to their enum type here.
      Object propertyValue = row.Cells[1].Value;
      switch (property)
      {
        case WordFormattingType.ParagraphAlignment:
          // The "is Int32" check guards the cast. A cell holding anything else falls through to
          // the default value at the end of the method.
          if (propertyValue is Int32)
          {
            return (WordParagraphAlignment) propertyValue;
          }
          break;

        case WordFormattingType.ParagraphOutlineLevel:
          if (propertyValue is Int32)
          {
            return (WordParagraphOutlineLevel) propertyValue;
          }
          break;

        case WordFormattingType.ParagraphLeftIndent:
        case WordFormattingType.ParagraphRightIndent:
        case WordFormattingType.ParagraphSpacingBefore:
        case WordFormattingType.ParagraphSpacingAfter:
          if (propertyValue is WordMeasurementValue)
          {
            return propertyValue;
          }
          break;

        case WordFormattingType.ParagraphSpecialIndent:
          if (propertyValue is WordParagraphSpecialIndentValue)
          {
            return propertyValue;
          }
          break;

        case WordFormattingType.ParagraphMirrorIndents:
        case WordFormattingType.ParagraphAutoAdjustRightIndentWithDefinedGrid:
        case WordFormattingType.ParagraphNoSpaceBwParagraphsOfSameStyle:
        case WordFormattingType.ParagraphSnapToDefinedGrid:
        case WordFormattingType.ParagraphWidowOrphanControl:
        case WordFormattingType.ParagraphKeepWithNext:
        case WordFormattingType.ParagraphKeepLinesTogether:
        case WordFormattingType.ParagraphPageBreakBefore:
        case WordFormattingType.ParagraphSuppressLineNumbers:
        case WordFormattingType.ParagraphNoHyphenate:
        case WordFormattingType.ParagraphAsianLineBreakControlFirstLastChars:
        case WordFormattingType.ParagraphAsianLineBreakAllowWrapWithinWordForLatin:
        case WordFormattingType.ParagraphAsianLineBreakAllowHangingPunctuation:
        case WordFormattingType.ParagraphAsianCharSpacingAllowCompressLineStartPunctuation:
        case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin:
        case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers:
        case WordFormattingType.FontStrikethrough:
        case WordFormattingType.FontDoubleStrikethrough:
        case WordFormattingType.FontSuperscript:
        case WordFormattingType.FontSubscript:
        case WordFormattingType.FontSmallCaps:
        case WordFormattingType.FontAllCaps:
        case WordFormattingType.FontHidden:
        case WordFormattingType.FontSnapToDefinedGrid:
        case WordFormattingType.FontUseContextualAlternates:
          if (propertyValue is Boolean)
          {
            return propertyValue;
          }
          break;

        case WordFormattingType.ParagraphLineSpacing:
          if (propertyValue is WordParagraphLineSpacingValue)
          {
            return propertyValue;
          }
          break;

        case WordFormattingType.ParagraphTabs:
          if (propertyValue is WordTabEditingSettings)
          {
            return propertyValue;
          }
          break;

        case WordFormattingType.ParagraphTightWrap:
          if (propertyValue is Int32)
          {
            return (WordParagraphTightWrap) propertyValue;
          }
          break;

        case WordFormattingType.ParagraphAsianTextAlignment:
          if (propertyValue is Int32)
          {
            return (WordParagraphAsianTextAlignment) propertyValue;
          }
          break;

        case WordFormattingType.FontName:
        case WordFormattingType.FontNameAsian:
          if (propertyValue is String)
          {
            return propertyValue;
          }
          break;

        case WordFormattingType.FontStyle:
          if (propertyValue is Int32)
          {
            return (WordFontStyle) propertyValue;
          }
          break;

        case WordFormattingType.FontSize:
          if (propertyValue is Single)
          {
            return propertyValue;
          }
          break;

        case WordFormattingType.FontColor:
        case WordFormattingType.FontUnderlineColor:
          if (propertyValue is WordColorPickerComboBox.SelectedColor)
          {
            return propertyValue;
          }
          break;

        case WordFormattingType.FontUnderlineStyle:
          // Unlike the other enumerations, the underline style is stored as the interop enum
          // itself, not as Int32. InternalSetPropertyValue stores it the same way.
          if (propertyValue is Microsoft.Office.Interop.Word.WdUnderline)
          {
            return propertyValue;
          }
          break;

        case WordFormattingType.FontEmphasisMark:
          if (propertyValue is Int32)
          {
            return (WordFontEmphasisMark) propertyValue;
          }
          break;

        case WordFormattingType.FontScale:
          if (propertyValue is Int32)
          {
            return propertyValue;
          }
          break;

        case WordFormattingType.FontSpacing:
          if (propertyValue is WordFontSpacingValue)
          {
            return propertyValue;
          }
          break;

        case WordFormattingType.FontPosition:
          if (propertyValue is WordFontPositionValue)
          {
            return propertyValue;
          }
          break;

        case WordFormattingType.FontKerning:
          if (propertyValue is WordFontKerningValue)
          {
            return propertyValue;
          }
          break;

        case WordFormattingType.FontLigatures:
          if (propertyValue is Int32)
          {
            return (WordFontLigatures) propertyValue;
          }
          break;

        case WordFormattingType.FontNumberSpacing:
          if (propertyValue is Int32)
          {
            return (WordFontNumberSpacing) propertyValue;
          }
          break;

        case WordFormattingType.FontNumberForms:
          if (propertyValue is Int32)
          {
            return (WordFontNumberForms) propertyValue;
          }
          break;

        case WordFormattingType.FontStylisticSets:
          if (propertyValue is Int32)
          {
            return (WordFontStylisticSets) propertyValue;
          }
          break;
      }

      // Reached for any type mismatch and for properties without a case. For enumeration
      // properties this default is the Int32 form from GetDefaultPropertyValue, not the enum type.
      return GetDefaultPropertyValue(property);
    }

    /// <summary>
    /// Sets the value of a command property without any check on whether the property is enabled or not or whether the new value is valid.
    /// </summary>
    /// <returns>TRUE if the value could be set, FALSE otherwise.</returns>
    private Boolean InternalSetPropertyValue(iGRow row, WordFormattingType property, Object value)
    {
      // Null means "reset to default", which always succeeds.
      if (value == null)
      {
        return InternalSetDefaultPropertyValue(row, property);
      }

      // Only the value cell (column 1) is written. Column 0 holds the checkbox state and the row's
      // WordFormattingType in its AuxValue.
      iGCell cellVal = row.Cells[1];
      switch (property)
      {
        case WordFormattingType.ParagraphAlignment:
          WordParagraphAlignment? paragraphAlignment = value as WordParagraphAlignment?;
          // The "as" conversion yields null for any other boxed type, so a wrong-typed value is
          // rejected and not coerced.
          if (paragraphAlignment == null)
          {
            return false;
          }
          // Stored as Int32 to match what the dropdown editor and InternalGetPropertyValue expect.
          cellVal.Value = (Int32) paragraphAlignment.Value;
          return true;

        case WordFormattingType.ParagraphOutlineLevel:
          WordParagraphOutlineLevel? paragraphOutlineLevel = value as WordParagraphOutlineLevel?;
          if (paragraphOutlineLevel == null)
          {
            return false;
          }
          cellVal.Value = (Int32) paragraphOutlineLevel.Value;
          return true;

        case WordFormattingType.ParagraphLeftIndent:
        case WordFormattingType.ParagraphRightIndent:
        case WordFormattingType.ParagraphSpacingBefore:
        case WordFormattingType.ParagraphSpacingAfter:
          if (!(value is WordMeasurementValue))
          {
            return false;
          }
          cellVal.Value = value;
          return true;

        case WordFormattingType.ParagraphSpecialIndent:
          if (!(value is WordParagraphSpecialIndentValue))
          {
            return false;
          }
          cellVal.Value = value;
          return true;

        case WordFormattingType.ParagraphMirrorIndents:
        case WordFormattingType.ParagraphAutoAdjustRightIndentWithDefinedGrid:
        case WordFormattingType.ParagraphNoSpaceBwParagraphsOfSameStyle:
        case WordFormattingType.ParagraphSnapToDefinedGrid:
        case WordFormattingType.ParagraphWidowOrphanControl:
        case WordFormattingType.ParagraphKeepWithNext:
        case WordFormattingType.ParagraphKeepLinesTogether:
        case WordFormattingType.ParagraphPageBreakBefore:
        case WordFormattingType.ParagraphSuppressLineNumbers:
        case WordFormattingType.ParagraphNoHyphenate:
        case WordFormattingType.ParagraphAsianLineBreakControlFirstLastChars:
        case WordFormattingType.ParagraphAsianLineBreakAllowWrapWithinWordForLatin:
        case WordFormattingType.ParagraphAsianLineBreakAllowHangingPunctuation:
        case WordFormattingType.ParagraphAsianCharSpacingAllowCompressLineStartPunctuation:
        case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin:
        case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers:
          // Boolean tri-state parameter
          var tristateValueAsBoolean = value as Boolean?;
          if (tristateValueAsBoolean == null)
          {
            return false;
          }
          cellVal.Value = tristateValueAsBoolean.Value;
          return true;

        case WordFormattingType.ParagraphLineSpacing:
          if (!(value is WordParagraphLineSpacingValue))
          {
            return false;
          }
          cellVal.Value = value;
          return true;

        case WordFormattingType.ParagraphTabs:
          if (!(value is WordTabEditingSettings))
          {
            return false;
          }
          cellVal.Value = value;
          return true;

        case WordFormattingType.ParagraphTightWrap:
          WordParagraphTightWrap? paragraphTightWrap = value as WordParagraphTightWrap?;
          if (paragraphTightWrap == null)
          {
            return false;
          }
          cellVal.Value = (Int32)paragraphTightWrap.Value;
          return true;

        case WordFormattingType.ParagraphAsianTextAlignment:
          WordParagraphAsianTextAlignment? paragraphAsianTextAlignment = value as WordParagraphAsianTextAlignment?;
          if (paragraphAsianTextAlignment == null)
          {
            return false;
          }
          cellVal.Value = (Int32) paragraphAsianTextAlignment.Value;
          return true;

        case WordFormattingType.FontName:
        case WordFormattingType.FontNameAsian:
          if (!(value is String))
          {
            return false;
          }
          cellVal.Value = value;
          return true;

        case WordFormattingType.FontStyle:
          WordFontStyle? fontStyle = value as WordFontStyle?;
          if (fontStyle == null)
          {
            return false;
          }
          // Casting a nullable enum to Int32 throws only when it is null, which the check above
          // already excludes.
          cellVal.Value = (Int32) fontStyle;
          return true;

        case WordFormattingType.FontSize:
          Single? fontSize = value as Single?;
          if (fontSize == null)
          {
            return false;
          }
          cellVal.Value = fontSize.Value;
          return true;

        case WordFormattingType.FontColor:
        case WordFormattingType.FontUnderlineColor:
          if (!(value is WordColorPickerComboBox.SelectedColor))
          {
            return false;
          }
          cellVal.Value = value;
          return true;

        case WordFormattingType.FontUnderlineStyle:
          Microsoft.Office.Interop.Word.WdUnderline? underlineStyle = value as Microsoft.Office.Interop.Word.WdUnderline?;
          if (underlineStyle == null)
          {
            return false;
          }
          // Stored as the enum, not Int32, in line with the FontUnderlineStyle case in
          // InternalGetPropertyValue.
          cellVal.Value = underlineStyle;
          return true;

        case WordFormattingType.FontEmphasisMark:
          WordFontEmphasisMark? emphasisMark = value as WordFontEmphasisMark?;
          if (emphasisMark == null)
          {
            return false;
          }
          cellVal.Value = (Int32) emphasisMark;
          return true;

        case WordFormattingType.FontStrikethrough:
        case WordFormattingType.FontDoubleStrikethrough:
        case WordFormattingType.FontSuperscript:
        case WordFormattingType.FontSubscript:
        case WordFormattingType.FontSmallCaps:
        case WordFormattingType.FontAllCaps:
        case WordFormattingType.FontHidden:
        case WordFormattingType.FontSnapToDefinedGrid:
        case WordFormattingType.FontUseContextualAlternates:
          Boolean? parameter = value as Boolean?;
          if (parameter == null)
          {
            return false;
          }
          cellVal.Value = parameter.Value;
          return true;

        case WordFormattingType.FontScale:
          Int32? scaling = value as Int32?;
          if (scaling == null)
          {
            return false;
          }
          cellVal.Value = scaling.Value;
          return true;

        case WordFormattingType.FontSpacing:
          if (!(value is WordFontSpacingValue))
          {
            return false;
          }
          cellVal.Value = value;
          return true;

        case WordFormattingType.FontPosition:
          if (!(value is WordFontPositionValue))
          {
            return false;
          }
          cellVal.Value = value;
          return true;

        case WordFormattingType.FontKerning:
          if (!(value is WordFontKerningValue))
          {
            return false;
          }
          cellVal.Value = value;
          return true;

        case WordFormattingType.FontLigatures:
          WordFontLigatures? ligatures = value as WordFontLigatures?;
          if (ligatures == null)
          {
            return false;
          }
          cellVal.Value = (Int32) ligatures;
          return true;

        case WordFormattingType.FontNumberSpacing:
          WordFontNumberSpacing? numberSpacing = value as WordFontNumberSpacing?;
          if (numberSpacing == null)
          {
            return false;
          }
          cellVal.Value = (Int32) numberSpacing;
          return true;

        case WordFormattingType.FontNumberForms:
          WordFontNumberForms? numberForms = value as WordFontNumberForms?;
          if (numberForms == null)
          {
            return false;
          }
          cellVal.Value = (Int32) numberForms;
          return true;

        case WordFormattingType.FontStylisticSets:
          WordFontStylisticSets? stylisticSets = value as WordFontStylisticSets?;
          if (stylisticSets == null)
          {
            return false;
          }
          cellVal.Value = (Int32) stylisticSets;
          return true;
      }

      // Properties without a case, for example an unknown enum value, are reported as not set.
      return false;
    }

    /// <summary>
    /// Returns the default value of a command property.
    /// </summary>
    private Object GetDefaultPropertyValue(WordFormattingType property)
    {
      // These defaults also seed every row when the grid is filled. Changing one here changes both
      // the initial display and what null resets to.
      switch (property)
      {
        case WordFormattingType.ParagraphAlignment:
          // Stored as Int32 because the dropdown editors and InternalGetPropertyValue use the
          // integer form.
          return (Int32)WordParagraphAlignment.Left;
        case WordFormattingType.ParagraphOutlineLevel:
          return (Int32)WordParagraphOutlineLevel.BodyText;
        case WordFormattingType.ParagraphLeftIndent:
          return new WordMeasurementValue(0.0f, WordMeasurementUnit.Centimeters);
        case WordFormattingType.ParagraphRightIndent:
          return new WordMeasurementValue(0.0f, WordMeasurementUnit.Centimeters);
        case WordFormattingType.ParagraphSpecialIndent:
          return WordParagraphSpecialIndentValue.None;
        case WordFormattingType.ParagraphMirrorIndents:
          return false;
        case WordFormattingType.ParagraphAutoAdjustRightIndentWithDefinedGrid:
          return true;
        case WordFormattingType.ParagraphSpacingBefore:
          return new WordMeasurementValue(0.0f, WordMeasurementUnit.Points);
        case WordFormattingType.ParagraphSpacingAfter:
          return new WordMeasurementValue(0.0f, WordMeasurementUnit.Points);
        case WordFormattingType.ParagraphLineSpacing:
          return WordParagraphLineSpacingValue.Single;
        case WordFormattingType.ParagraphNoSpaceBwParagraphsOfSameStyle:
          return true;
        case WordFormattingType.ParagraphSnapToDefinedGrid:
          return false;
        case WordFormattingType.ParagraphTabs:
          return new WordTabEditingSettings
          {
            ClearAllTabStops = false,
            SetDefaultTabStops = false
          };
        case WordFormattingType.ParagraphWidowOrphanControl:
          return true;
        case WordFormattingType.ParagraphKeepWithNext:
          return false;
        case WordFormattingType.ParagraphKeepLinesTogether:
          return false;
        case WordFormattingType.ParagraphPageBreakBefore:
          return false;
        case WordFormattingType.ParagraphSuppressLineNumbers:
          return false;
        case WordFormattingType.ParagraphNoHyphenate:
          return false;
        case WordFormattingType.ParagraphTightWrap:
          return (Int32)WordParagraphTightWrap.None;
        case WordFormattingType.ParagraphAsianLineBreakControlFirstLastChars:
          return false;
        case WordFormattingType.ParagraphAsianLineBreakAllowWrapWithinWordForLatin:
          return false;
        case WordFormattingType.ParagraphAsianLineBreakAllowHangingPunctuation:
          return false;
        case WordFormattingType.ParagraphAsianCharSpacingAllowCompressLineStartPunctuation:
          return false;
        case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin:
          return false;
        case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers:
          return false;
        case WordFormattingType.ParagraphAsianTextAlignment:
          return (Int32) WordParagraphAsianTextAlignment.Auto;
        case WordFormattingType.FontName:
          // Read from the instance properties, not the constants, so a caller can override the
          // reset target after construction.
          return DefaultFontName;
        case WordFormattingType.FontNameAsian:
          return DefaultAsianFontName;
        case WordFormattingType.FontStyle:
          return (Int32) WordFontStyle.Regular;
        case WordFormattingType.FontSize:
          return DefaultFontSize;
        case WordFormattingType.FontColor:
          // The same colour value is used for FontUnderlineColor below. Each call creates a new
          // instance, so the two rows never share one object.
          return new WordColorPickerComboBox.SelectedColor(ColorSelectorColorType.AutomaticFontColor, Color.Black, -1);
        case WordFormattingType.FontUnderlineStyle:
          return Microsoft.Office.Interop.Word.WdUnderline.wdUnderlineNone;
        case WordFormattingType.FontUnderlineColor:
          return new WordColorPickerComboBox.SelectedColor(ColorSelectorColorType.AutomaticFontColor, Color.Black, -1);
        case WordFormattingType.FontEmphasisMark:
          return (Int32) WordFontEmphasisMark.None;
        case WordFormattingType.FontStrikethrough:
          return false;
        case WordFormattingType.FontDoubleStrikethrough:
          return false;
        case WordFormattingType.FontSuperscript:
          return false;
        case WordFormattingType.FontSubscript:
          return false;
        case WordFormattingType.FontSmallCaps:
          return false;
        case WordFormattingType.FontAllCaps:
          return false;
        case WordFormattingType.FontHidden:
          return false;
        case WordFormattingType.FontScale:
          // The value is an Int32 percentage, matching the Int32 check for FontScale in
          // InternalGetPropertyValue and InternalSetPropertyValue. 100 is the unscaled size.
          return 100;
        case WordFormattingType.FontSpacing:
          return WordFontSpacingValue.Normal;
        case WordFormattingType.FontPosition:
          return WordFontPositionValue.Normal;
        case WordFormattingType.FontKerning:
          return WordFontKerningValue.None;
        case WordFormattingType.FontSnapToDefinedGrid:
          return false;
        case WordFormattingType.FontLigatures:
          return (Int32) WordFontLigatures.None;
        case WordFormattingType.FontNumberSpacing:
          return (Int32) WordFontNumberSpacing.Default;
        case WordFormattingType.FontNumberForms:
          return (Int32) WordFontNumberForms.Default;
        case WordFormattingType.FontStylisticSets:
          return (Int32) WordFontStylisticSets.None;
        case WordFormattingType.FontUseContextualAlternates:
          return false;
        default:
          // Every WordFormattingType shown in the fill methods has a case. A new enum member
          // without a case makes both filling and resetting throw.
          throw new ArgumentOutOfRangeException("property");
      }
    }

    /// <summary>
    /// Sets the value of a command property without any check on whether the property is enabled or not or whether the new value is valid to
    /// its default value.
    /// </summary>
    /// <returns>TRUE if the value could be set, FALSE otherwise.</returns>
    private Boolean InternalSetDefaultPropertyValue(iGRow row, WordFormattingType property)
    {
      // Always succeeds, because GetDefaultPropertyValue either returns a value or throws.
      row.Cells[1].Value = GetDefaultPropertyValue(property);
      return true;
    }

    /// <summary>
    /// Returns a reference of the first found parameter row that has a certain parameter registered.
    /// </summary>
    /// <param name="property">Parameter to look for.</param>
    /// <returns>Parameter row showing the required property or NULL, if no parameter matches the passed parameter.</returns>
    private iGRow FindPropertyRow(WordFormattingType property)
    {
      // Matches by the WordFormattingType stored in the checkbox cell's AuxValue, not by row
      // position. Hidden rows are found as well.
      foreach (iGRow row in Rows)
      {
        if (row.Type != iGRowType.Normal)
        {
          continue;
        }

        // Grouping rows store an Int32 ID in their row-text cell, not a WordFormattingType, so the
        // "as" yields null for them.
        WordFormattingType? _currentType = row.Cells[0].AuxValue as WordFormattingType?;
        if (_currentType == null || _currentType.Value != property)
        {
          continue;
        }

        return row;
      }

      return null;
    }

    /// <summary>
    /// Shows or hides the advanced paragraph/character formatting settings.
    /// </summary>
    private void ShowHideAdvancedSettings()
    {
      // On an empty grid, for example before Init or a view change, the flag is just remembered.
      // RefillGrid applies it when rows exist.
      if (Rows.Count == 0)
      {
        return;
      }

      if (_showAdvancedSettings)
      {
        try
        {
          BeginUpdate();
          // Showing makes every row visible, including rows collapsed by a group toggle. The
          // expand state of group rows is not reset.
          foreach (iGRow currentRow in Rows)
          {
            currentRow.Visible = true;
          }
        }
        finally
        {
          EndUpdate();
        }
      }
      else
      {
        try
        {
          BeginUpdate();

          // Tracks the group whose rows are being scanned, so the group can be hidden once all of
          // its parameter rows are known to be hidden.
          iGRow currentManualGroupingRow = null;
          foreach (iGRow currentRow in Rows)
          {
            // Check grouping rows
            if (currentRow.Type == iGRowType.ManualGroupRow)
            {
              // Hide the previous grouping row if all of its parameter rows are hidden
              if (currentManualGroupingRow != null && AreAllSubrowsHidden(currentManualGroupingRow))
              {
                currentManualGroupingRow.Visible = false;
                currentManualGroupingRow = null;
              }

              currentManualGroupingRow = currentRow;
            }
            else if (currentRow.Type == iGRowType.Normal)
            {
              // Hide rows that are concerned with advanced settings
              WordFormattingType? formattingType = currentRow.Cells[0].AuxValue as WordFormattingType?;
              // Only advanced rows are hidden. Non-advanced rows keep whatever visibility they
              // already had, including rows collapsed by a group toggle.
              if (formattingType != null && DtpToolsHelpers.IsAdvancedFormattingType(formattingType.Value))
              {
                currentRow.Visible = false;
              }
            }
          }

          // Check last grouping row
          if (currentManualGroupingRow != null && AreAllSubrowsHidden(currentManualGroupingRow))
          {
            currentManualGroupingRow.Visible = false;
          }
        }
        finally
        {
          EndUpdate();
        }
      }
    }

    /// <summary>
    /// Verifies whether all subrows of a manual grouping row are hidden.
    /// </summary>
    /// <param name="manualGroupingRow">First level grouping row.</param>
    /// <returns>TRUE if all subrows are hidden or if no subrows are present, FALSE if at least one visible row is present.</returns>
    private Boolean AreAllSubrowsHidden(iGRow manualGroupingRow)
    {
      if (manualGroupingRow == null)
      {
        throw new ArgumentNullException("manualGroupingRow");
      }

      // Group rows and their parameter rows are not nested. A group "owns" the normal rows that
      // follow it up to the next non-normal row.
      Int32 currentRowIndex = manualGroupingRow.Index;
      Boolean nextVisibleParameterRowPresent = false;

      for (Int32 i = currentRowIndex + 1; i < Rows.Count; i++)
      {
        iGRow currentRow = Rows[i];

        // Reached end of subrows of grouping level?
        if (currentRow.Type != iGRowType.Normal)
        {
          // A group immediately followed by another group has no parameter rows and counts as all
          // hidden.
          break;
        }

        if (currentRow.Visible)
        {
          nextVisibleParameterRowPresent = true;
          break;
        }
      }
      return !nextVisibleParameterRowPresent;
    }

    /// <summary>
    /// Refills the underlying grid with hard command/style formatting parameters.
    /// </summary>
    private void RefillGrid()
    {
      // Setting ViewType in the designer or before Init would otherwise fill a grid whose columns
      // and styles do not exist yet.
      if (!_isInitialized)
      {
        return;
      }

      // Remove all existing rows
      Rows.Clear();

      // Fill the grid with all command parameters
      switch (_viewType)
      {
        case DtpCommandFormattingEditorView.ParagraphFormatting:
          FillGridParagraphFormatting(this);
          break;

        case DtpCommandFormattingEditorView.FontFormatting:
          FillGridFontFormatting(this);
          break;
      }

      // Handle display of advanced settings
      if (!_showAdvancedSettings)
      {
        ShowHideAdvancedSettings();
      }
    }

    /// <summary>
    /// Updates the visual appearance of a parameter after checking/unchecking it.
    /// </summary>
    /// <param name="paramCell">Parameter cell to update.</param>
    /// <param name="rowCheckState">Current check state of ownning row.</param>
    private void UpdateParameterCellVisualAppearanceAfterCheckedChange(iGCell paramCell, CheckState rowCheckState)
    {
      // Enable the value cell only if the row is checked
      paramCell.Style.Enabled = rowCheckState == CheckState.Checked ? iGBool.True : iGBool.False;

      // Set font characteristics depending on check state
      paramCell.Font = rowCheckState == CheckState.Indeterminate ? _disabledParamFont : _standardParamFont;
    }

    /// <summary>
    /// Sets a the check state of a row in this instance.
    /// </summary>
    /// <param name="row">Row in this instance.</param>
    /// <param name="checkState">Checked row state.</param>
    private void UpdateRowCheckedStatus(iGRow row, CheckState checkState)
    {
      // Grouping rows have no checkbox cell, so they are ignored and no exception is thrown.
      if (row == null || row.Type != iGRowType.Normal)
      {
        return;
      }

      // Set style of checkbox column cell
      iGCell cell = row.Cells[0];
      if (cell.Style == null)
      {
        // Cloned so the type flags below change this cell only. The column style is shared by
        // every checkbox cell.
        cell.Style = cell.Col.CellStyle.Clone();
      }
      // Only an indeterminate row gets a three-state checkbox. All others are two-state, so a user
      // click cannot put them into the mixed state.
      cell.Style.TypeFlags = checkState == CheckState.Indeterminate ? iGCellTypeFlags.ThreeStateCheckBox : iGCellTypeFlags.Default;

      // Set checked value in checkbox cell
      cell.Value = checkState;

      // Update visual appearance of value cell
      UpdateParameterCellVisualAppearanceAfterCheckedChange(row.Cells[1], checkState);
    }

    /// <summary>
    /// Updates the visual appearance of a row after checking/unchecking it.
    /// </summary>
    /// <param name="row">Row to update.</param>
    private void UpdateRowVisualAppearanceAfterCheckedChange(iGRow row)
    {
      // Get parameter cell and check for a style since rows without own style don't have any parameter cell
      iGCell cellParam = row.Cells[1];
      // Grouping rows and any row whose value cell has no own style are skipped, because
      // UpdateParameterCellVisualAppearanceAfterCheckedChange needs that style.
      if (cellParam.Style == null)
      {
        return;
      }

      // Get checkbox cell
      iGCell cellCheckbox = row.Cells[0];
      // Falls back to column 0's style, the same style Col.CellStyle yields elsewhere, because the
      // checkbox is always column 0.
      iGCellStyle cellCheckboxStyle = cellCheckbox.Style ?? Cols[0].CellStyle;

      // Obtain CheckState
      CheckState rowCheckState = GridHelpers.GetCheckboxCellCheckStateFromValue(cellCheckbox, cellCheckboxStyle.TypeFlags);

      // Update visual appearance of value cell
      UpdateParameterCellVisualAppearanceAfterCheckedChange(cellParam, rowCheckState);
    }

    /// <summary>
    /// Determines the height that is required to display the contents of a row appropriately when using a cell
    /// editor other than the default one.
    /// </summary>
    /// <param name="grid">Grid reference.</param>
    /// <param name="row">Row for which to determine the height.</param>
    /// <param name="isLabelledDropdownListEditor">Parameter represents an editor of subtype iGLabelledDropdownListCellEditor.</param>
    /// <returns>Height in [px] of the desired row.</returns>
    private Int32 GetPreferredRowHeightForCustomGridEditor(iGrid grid, iGRow row, out Boolean isLabelledDropdownListEditor)
    {
      if (grid == null)
      {
        throw new ArgumentNullException("grid");
      }
      if (row == null)
      {
        throw new ArgumentNullException("row");
      }

      // Only the value cell (column 1) can carry a custom editor.
      iGCell rightCell = row.Cells[1];

      // Determine if the value cell uses a non-default custom editor
      isLabelledDropdownListEditor = false;
      if (rightCell.Style != null)
      {
        iGCellEditorBase customEditor = rightCell.Style.CustomEditor;
        // Set whether or not the editor control implements IGridCellEditorControl.
        // ResizeRowsAfterLoading relies on this flag to pick its reference height.
        isLabelledDropdownListEditor = customEditor is iGLabelledDropdownListCellEditor;
        if (customEditor != null)
        {
          IGridCellEditorControl editControl = customEditor.EditControl as IGridCellEditorControl;
          if (editControl != null)
          {
            // Determine padding/border widths in [px], which have to be subtracted from the width assigned to row
            iGIndent paddingWidth = rightCell.Style.ContentIndent;
            // A border is counted only on sides that face another column. With the two columns
            // here, the value column is last, so one BorderWidth is subtracted. Example: width
            // 300, indents 2+2, BorderWidth 1 gives an editor width of 295.
            Int32 bordersWidth = (rightCell.ColIndex == 0 ? 0 : grid.BorderWidth) + (rightCell.ColIndex == grid.Cols.Count - 1 ? 0 : grid.BorderWidth);

            // Get rendered font size
            customEditor.EditControl.Font = Font;

            // Set the maximum allowed editor width
            customEditor.EditControl.Width = rightCell.Col.Width - paddingWidth.Left - paddingWidth.Right - bordersWidth;

            // Determine the height by which a custom editor requires that a cell being
            // edited by it must at least be high to display the desired editor widget
            return Math.Max(grid.DefaultRow.Height, editControl.GetPreferredHeight() + paddingWidth.Top + paddingWidth.Bottom);
          }
        }
      }

      // Cells without their own style, or without a measurable editor, get the default row height.
      return grid.DefaultRow.Height;
    }

    /// <summary>
    /// Returns the value of a parameter cell, which is a Boolean value.
    /// </summary>
    /// <param name="rowIndex">Index of row in column [0].</param>
    /// <returns>Boolean value of target cell or NULL, if the parameter cell doesn't contain any Boolean value.</returns>
    private Boolean? GetParameterBooleanValue(int rowIndex)
    {
      // Returns null for any non-Boolean value, for example enumeration cells stored as Int32.
      return Cells[rowIndex, 1].Value as Boolean?;
    }

    /// <summary>
    /// Takes care about mutually exclusive command parameters, by resetting counter-parts to FALSE, if both counter-parts are set to TRUE.
    /// </summary>
    /// <param name="row">Row to check.</param>
    private void UpdateMutuallyExclusiveParameterValue(iGRow row)
    {
      if (row == null)
      {
        throw new ArgumentNullException("row");
      }

      // Grouping rows carry no WordFormattingType and are ignored.
      WordFormattingType? _currentCommand = row.Cells[0].AuxValue as WordFormattingType?;
      if (_currentCommand == null)
      {
        return;
      }

      WordFormattingType _currentCounterPartFormattingParam;
      // Only the three pairs registered in RegisterMutuallyExclusiveParameters are considered.
      // Each pair is registered in both directions.
      if (!_mutuallyExclusiveParams.TryGetValue(_currentCommand.Value, out _currentCounterPartFormattingParam))
      {
        return;
      }

      Boolean? _currentParamVal = GetParameterBooleanValue(row.Index);
      // Setting a value to false never affects the partner. Only a true value can conflict.
      if (_currentParamVal == null || !_currentParamVal.Value)
      {
        return;
      }

      // Determine index of row holding mutually exclusive parameter
      int _rowIndexMutexParam;
      // The partner's row index was recorded while the grid was filled. Without it, for example in
      // paragraph view, nothing is changed.
      if (!_mutuallyExclusiveParamRows.TryGetValue(_currentCounterPartFormattingParam, out _rowIndexMutexParam))
      {
        return;
      }

      // Determine whether mutually exclusive parameter is selected
      Boolean? _valueMutexParam = GetParameterBooleanValue(_rowIndexMutexParam);
      if (_valueMutexParam == null || !_valueMutexParam.Value)
      {
        return;
      }

      // Reset counter-part
      Cells[_rowIndexMutexParam, 1].Value = false;
    }

    /// <summary>
    /// Collapses or expands a given level 1 grouping row of a grid.
    /// </summary>
    /// <param name="grid">Grid reference.</param>
    /// <param name="groupingRow">Grouping row to expand/collapse.</param>
    /// <param name="expanded">Expand/Collapse.</param>
    private void GroupingRowExpandCollapse(iGrid grid, iGRow groupingRow, Boolean expanded)
    {
      // Only first level groups can be toggled manually
      if (groupingRow.Type != iGRowType.ManualGroupRow)
      {
        return;
      }

      try
      {
        grid.BeginUpdate();

        // Iterate through all parameter rows following this one
        iGRowCollection currentRows = grid.Rows;
        for (int i = groupingRow.Index + 1; i < currentRows.Count; i++)
        {
          iGRow currentRow = currentRows[i];

          // Last command row of previous grouping level reach
          if (currentRow.Type != iGRowType.Normal)
          {
            break;
          }
          // Expanding shows every row of the group, including advanced rows hidden while
          // ShowAdvancedSettings is false.
          currentRow.Visible = expanded;
        }
      }
      finally
      {
        grid.EndUpdate();
      }
    }

    /// <summary>
    /// Adjusts the heights of the rows of a grid filled with command parameters at once based on the preferred content
    /// height collected while populating the grid.
    /// </summary>
    /// <param name="grid">Grid containing the loaded rows to adjust the height of.</param>
    private void ResizeRowsAfterLoading(iGrid grid)
    {
      if (grid == null)
      {
        throw new ArgumentNullException("grid");
      }
      // Avoids BeginUpdate/EndUpdate on an empty grid, for example before a view is chosen.
      if (grid.Rows.Count == 0)
      {
        return;
      }

      // Initial state of command rows otherwise having a non-standard editor
      Boolean heightDeterminationCalled = false;
      Int32 heightRowsWithNonStandardEditorsInitial = 0;
      Int32 indexFirstRowWithNonStandardEditorInitial = - 1;

      try
      {
        grid.BeginUpdate();

        foreach (iGRow row in grid.Rows)
        {
          if (row.Type != iGRowType.Normal)
          {
            continue;
          }

          // Autoheight the row if its value cell doesn't use a custom editor
          if (row.Cells[1].Style != null && row.Cells[1].Style.CustomEditor == null)
          {
            row.AutoHeight();
          }
          else
          {
            // Determine the height by which a custom editor requires that a cell being
            // edited by it must at least be high to display the desired editor widget
            Boolean isLabelledDropdownListEditor;
            Int32 preferredRowHeight = GetPreferredRowHeightForCustomGridEditor(grid, row, out isLabelledDropdownListEditor);

            // Initialize the contents of all rows of this instance having a non-standard editor and being placed
            // before the row where the non-standard editor was used
            if (!heightDeterminationCalled && isLabelledDropdownListEditor)
            {
              heightDeterminationCalled           = true;
              heightRowsWithNonStandardEditorsInitial = preferredRowHeight;
              indexFirstRowWithNonStandardEditorInitial           = row.Index;
            }

            // Set the row height to the info collected before or to the
            // default one in case of error determining
            if (preferredRowHeight == 0)
            {
              row.AutoHeight();
              if (heightDeterminationCalled && row.Height < heightRowsWithNonStandardEditorsInitial)
              {
                row.Height = heightRowsWithNonStandardEditorsInitial;
              }
            }
            else
            {
              // Before the reference row is found, heightRowsWithNonStandardEditorsInitial is 0,
              // so earlier rows get only their own preferred height here and are corrected in the
              // loop below.
              row.Height = Math.Max(preferredRowHeight, heightRowsWithNonStandardEditorsInitial);
            }
          }
        }

        // Update the heights of all rows having a non-standard editor and being placed
        // before the first row where the labelled dropdown list editor was used
        if (heightDeterminationCalled)
        {
          for (int i = 0; i < indexFirstRowWithNonStandardEditorInitial; i++)
          {
            iGRow currentRow = grid.Rows[i];
            if (currentRow.Type != iGRowType.Normal)
            {
              continue;
            }

            if (currentRow.Cells[1].Style != null && currentRow.Cells[1].Style.CustomEditor == null)
            {
              continue;
            }

            if (currentRow.Height < heightRowsWithNonStandardEditorsInitial)
            {
              currentRow.Height = heightRowsWithNonStandardEditorsInitial;
            }
          }
        }
      }
      finally
      {
        grid.EndUpdate();
      }
    }

    /// <summary>
    /// Appends a row containing parameters without any specific editor type.
    /// </summary>
    /// <param name="formattingType">Hard formatting command.</param>
    /// <param name="grid">Grid where to add the row.</param>
    /// <param name="rowCheckState">Checkbox state of checkbox cell.</param>
    /// <param name="defaultParamValue">Default parameter value.</param>
    private void AddEmptyParameterRow(WordFormattingType formattingType, iGrid grid, CheckState rowCheckState, Object defaultParamValue)
    {
      if (grid == null)
      {
        throw new ArgumentNullException("grid");
      }

      // Add parameter row to grid
      iGRow rowParameter = grid.Rows.Add();

      // Remember the row where this parameter is being displayed if it is mutually exclusive with another one
      RegisterMutuallyExclusiveParameterRow(formattingType, rowParameter.Index);

      // Set checkbox cell contents
      iGCell rowParameterCellCheckbox = rowParameter.Cells[0];
      if (rowParameterCellCheckbox.Style == null)
      {
        // Cloned so the per-row type flags do not change the shared column style.
        rowParameterCellCheckbox.Style = rowParameterCellCheckbox.Col.CellStyle.Clone();
      }
      // The WordFormattingType in AuxValue is how FindPropertyRow and the tooltip and
      // mutual-exclusion code identify the row.
      rowParameterCellCheckbox.AuxValue = formattingType;
      // Only an indeterminate initial state gets a three-state checkbox, so normal rows toggle
      // between checked and unchecked only.
      rowParameterCellCheckbox.Style.TypeFlags = rowCheckState == CheckState.Indeterminate ? iGCellTypeFlags.ThreeStateCheckBox : iGCellTypeFlags.Default;
      rowParameterCellCheckbox.Value = rowCheckState;

      // Set value contents cell
      iGCell rowParameterCellValue = rowParameter.Cells[1];
      rowParameterCellValue.Value = defaultParamValue;

      // Set font color and strikethrough-effect in case of a disabled parameter
      if (rowParameterCellValue.Style == null)
      {
        // The value cell needs its own style before the appearance update, which writes
        // Style.Enabled.
        rowParameterCellValue.Style = rowParameterCellValue.Col.CellStyle.Clone();
      }
      UpdateParameterCellVisualAppearanceAfterCheckedChange(rowParameterCellValue, rowCheckState);
    }

    /// <summary>
    /// Appends a command parameter row to grid.
    /// </summary>
    /// <param name="formattingType">Command for which to append the row.</param>
    /// <param name="grid">Grid where to add the row.</param>
    /// <param name="rowCheckState">Checkbox state of checkbox cell.</param>
    /// <param name="defaultParamValue">Default parameter value.</param>
    /// <param name="cellEditor">Desired cell editor.</param>
    /// <param name="formatProvider">Format provider (if any) for corresponding row value.</param>
    /// <param name="formatString">Format string of row value for changing default number formats, DateTime formats or enumeration formats.</param>
    private void AddParameterRow(WordFormattingType formattingType, iGrid grid, CheckState rowCheckState, Object defaultParamValue,
                                 iGCellEditorBase cellEditor, IFormatProvider formatProvider = null, String formatString = null)
    {
      if (grid == null)
      {
        throw new ArgumentNullException("grid");
      }

      // Add parameter row to grid
      iGRow rowParameter = grid.Rows.Add();

      // Remember the row where this parameter is being displayed if it is mutually exclusive with another one
      RegisterMutuallyExclusiveParameterRow(formattingType, rowParameter.Index);

      // Set checkbox cell contents
      iGCell rowParameterCellCheckbox = rowParameter.Cells[0];
      if (rowParameterCellCheckbox.Style == null)
      {
        rowParameterCellCheckbox.Style = rowParameterCellCheckbox.Col.CellStyle.Clone();
      }
      rowParameterCellCheckbox.AuxValue = formattingType;
      rowParameterCellCheckbox.Style.TypeFlags = rowCheckState == CheckState.Indeterminate ? iGCellTypeFlags.ThreeStateCheckBox : iGCellTypeFlags.Default;
      rowParameterCellCheckbox.Value = rowCheckState;

      // Set value contents cell
      iGCell rowParameterCellValue = rowParameter.Cells[1];
      rowParameterCellValue.Value = defaultParamValue;

      // Set font color and strikethrough-effect in case of a disabled parameter
      if (rowParameterCellValue.Style == null)
      {
        // Cloned before assigning the editor and formats so each row keeps its own editor instance
        // and the shared column style stays unchanged.
        rowParameterCellValue.Style = rowParameterCellValue.Col.CellStyle.Clone();
      }

      // Set custom editor
      if (cellEditor != null)
      {
        rowParameterCellValue.Style.CustomEditor = cellEditor;
      }

      // Add some value formatting
      if (formatProvider != null)
      {
        rowParameterCellValue.Style.FormatProvider = formatProvider;
      }
      // Without an explicit format string, "{0}" lets the format provider, if any, render the
      // value.
      rowParameterCellValue.Style.FormatString = formatString ?? "{0}";
      
      // Update appearance
      UpdateParameterCellVisualAppearanceAfterCheckedChange(rowParameterCellValue, rowCheckState);
    }

    /// <summary>
    /// Appends a parameter row with a standard editor for enumerations and numbers and ellipsis button to grid.
    /// </summary>
    /// <param name="formattingType">Command for which to append the row.</param>
    /// <param name="grid">Grid where to add the row.</param>
    /// <param name="rowCheckState">Checkbox state of checkbox cell.</param>
    /// <param name="defaultParamValue">Default parameter value.</param>
    /// <param name="formatProvider">Format provider (if any) for corresponding row value.</param>
    /// <param name="formatString">Format string of row value for changing default number formats, DateTime formats or enumeration formats.</param>
    private void AddParameterRowWithEllipsisEditor(WordFormattingType formattingType, iGrid grid, CheckState rowCheckState, Object defaultParamValue,
                                                   IFormatProvider formatProvider = null, String formatString = null)
    {
      if (grid == null)
      {
        throw new ArgumentNullException("grid");
      }

      // Add parameter row to grid
      iGRow rowParameter = grid.Rows.Add();

      // Set checkbox cell contents
      iGCell rowParameterCellCheckbox = rowParameter.Cells[0];
      if (rowParameterCellCheckbox.Style == null)
      {
        rowParameterCellCheckbox.Style = rowParameterCellCheckbox.Col.CellStyle.Clone();
      }
      rowParameterCellCheckbox.AuxValue = formattingType;
      rowParameterCellCheckbox.Style.TypeFlags = rowCheckState == CheckState.Indeterminate ? iGCellTypeFlags.ThreeStateCheckBox : iGCellTypeFlags.Default;
      rowParameterCellCheckbox.Value = rowCheckState;

      // Set value contents cell
      iGCell rowParameterCellValue = rowParameter.Cells[1];
      rowParameterCellValue.Value = defaultParamValue;

      // Set font color and strikethrough-effect in case of a disabled parameter
      if (rowParameterCellValue.Style == null)
      {
        rowParameterCellValue.Style = rowParameterCellValue.Col.CellStyle.Clone();
      }

      // Wrap the text of the tab settings
      if (formattingType == WordFormattingType.ParagraphTabs)
      {
        // Tab settings can produce long text, so the cell wraps and the row is autosized below and
        // again after each edit.
        rowParameterCellValue.Style.TextFormatFlags |= iGStringFormatFlags.WordWrap;
      }

      // Set custom editor - in this case a standard editor, but with ellipsis button
      rowParameterCellValue.Style.CustomEditor = null;
      // The ellipsis flag is what the key, double-click and request-edit handlers test, by exact
      // equality, to route editing to the tab dialog.
      rowParameterCellValue.Style.TypeFlags = iGCellTypeFlags.HasEllipsisButton;

      // Add some value formatting
      if (formatProvider != null)
      {
        rowParameterCellValue.Style.FormatProvider = formatProvider;
      }
      rowParameterCellValue.Style.FormatString = formatString ?? "{0}";
      
      // Update appearance
      UpdateParameterCellVisualAppearanceAfterCheckedChange(rowParameterCellValue, rowCheckState);

      // Autoheight row
      rowParameter.AutoHeight();
    }


    /// <summary>
    /// Appends a grouping row to grid.
    /// </summary>
    /// <param name="grid">Grid where to add the row.</param>
    /// <param name="text">Grouping text.</param>
    /// <param name="id">Row ID.</param>
    private void AddGroupingRow(iGrid grid, String text, Int32 id)
    {
      if (grid == null)
      {
        throw new ArgumentNullException("grid");
      }
      if (String.IsNullOrEmpty(text))
      {
        // An empty caption is rejected as well as null, so every group row shows text.
        throw new ArgumentNullException("text");
      }

      // Add row to grid
      iGRow appendedRow = grid.Rows.Add();

      // Type of grouping rows
      appendedRow.Type = iGRowType.ManualGroupRow;

      // Row ID and text to display
      appendedRow.RowTextCell.AuxValue = id;
      // The numeric ID in AuxValue is an Int32. The "as WordFormattingType?" lookups elsewhere
      // therefore see null for group rows and skip them.
      appendedRow.RowTextCell.Value = text;

      // Apply style (since cell having no value cannot display a value column's CellStyle)
      appendedRow.RowTextCell.Style = _typeGroupingRowCellStyle;
      appendedRow.CellStyle = _typeGroupingRowCellStyle;
      // Scaled to the enlarged bold font. Example: a font height of 16 px gives 20 px, since 20.8
      // is truncated.
      appendedRow.Height = (Int32)(_typeGroupingRowCellStyle.Font.Height * 1.3f);

      // Show tree button
      appendedRow.TreeButton = iGTreeButtonState.Visible;
    }

    /// <summary>
    /// Sets the minimum width of the parameter column.
    /// </summary>
    /// <param name="grid">Grid reference.</param>
    private void SetMinimumWidthForParameterColumn(iGrid grid)
    {
      // Determine maximum minimum width
      Int32 maxMinWidth = Int32.MaxValue;
      foreach (iGRow currentRow in grid.Rows)
      {
        if (currentRow.Type != iGRowType.Normal)
        {
          continue;
        }

        // Skip rows without own value cell style
        var currentCell = currentRow.Cells[1];
        if (currentCell.Style == null)
        {
          continue;
        }

        // Check custom editors only
        iGCellEditorBase customEditor = currentCell.Style.CustomEditor;
        if (customEditor == null)
        {
          continue;
        }

        // Ignore custom editors with no set minimum editor width
        if (customEditor.EditControl.MinimumSize.Width <= 0)
        {
          continue;
        }

        // Determine width (in pixels) of the column
        iGIndent paddingWidth = currentRow.Cells[1].Style.ContentIndent;
        // Same inner-border rule as in GetPreferredRowHeightForCustomGridEditor. Example: a
        // minimum of 120, indents 2+2 and BorderWidth 1 on the value column gives 125.
        Int32 neededColumnWidth = customEditor.EditControl.MinimumSize.Width + paddingWidth.Left + paddingWidth.Right + (currentCell.ColIndex == 0 ? 0 : grid.BorderWidth) + (currentCell.ColIndex == grid.Cols.Count - 1 ? 0 : grid.BorderWidth);

        if (maxMinWidth > neededColumnWidth)
        {
          maxMinWidth = neededColumnWidth;
        }
      }

      // Set width of column
      grid.Cols[1].MinWidth = maxMinWidth == Int32.MaxValue ? 80 : Math.Max(maxMinWidth, 80);
    }

    /// <summary>
    /// Registers all mutually exclusive parameters.
    /// </summary>
    private void RegisterMutuallyExclusiveParameters()
    {
      // Each pair is listed in both directions so the lookup works from either side of the
      // conflict.
      _mutuallyExclusiveParams = new Dictionary<WordFormattingType, WordFormattingType>
      {
        // Subscript -> Superscript
        {WordFormattingType.FontSubscript, WordFormattingType.FontSuperscript},
        // Superscript -> Subscript
        {WordFormattingType.FontSuperscript, WordFormattingType.FontSubscript},
        // All Caps -> Small Caps
        {WordFormattingType.FontAllCaps, WordFormattingType.FontSmallCaps},
        // Small Caps -> All Caps
        {WordFormattingType.FontSmallCaps, WordFormattingType.FontAllCaps},
        // Strikethrough -> Double-Strikethrough
        {WordFormattingType.FontStrikethrough, WordFormattingType.FontDoubleStrikethrough},
        // Double-Strikethrough -> Strikethrough
        {WordFormattingType.FontDoubleStrikethrough, WordFormattingType.FontStrikethrough}
      };
    }

    /// <summary>
    /// Regiters the row, where a parameter is being displayed, if it is mutually exclusive with another one.
    /// </summary>
    /// <param name="formattingType">Formatting parameter.</param>
    /// <param name="gridRowIndex">Index of grid row.</param>
    private void RegisterMutuallyExclusiveParameterRow(WordFormattingType formattingType, int gridRowIndex)
    {
      // Only the six members of the three exclusive pairs are recorded. Other parameters leave the
      // map untouched.
      switch (formattingType)
      {
        case WordFormattingType.FontSubscript:
        case WordFormattingType.FontSuperscript:
        case WordFormattingType.FontStrikethrough:
        case WordFormattingType.FontDoubleStrikethrough:
        case WordFormattingType.FontAllCaps:
        case WordFormattingType.FontSmallCaps:
          // The indexer overwrites an older entry, so refilling the grid replaces the stored index
          // instead of throwing on a duplicate key.
          _mutuallyExclusiveParamRows[formattingType] = gridRowIndex;
          break;
      }
    }

    /// <summary>
    /// Opens the tab-editing dialog window.
    /// </summary>
    /// <param name="cell">Cell holdeing the WordTabEditingSettings object.</param>
    private void EditTabSettings(iGCell cell)
    {
      if (cell == null)
      {
        return;
      }

      // Draw as focused and focus this control
      DrawAsFocused = true;
      Focus();

      // Retrieve value holding tab stops
      WordTabEditingSettings tabEditingSettings = cell.Value as WordTabEditingSettings;
      // Any other value type leaves the cell unchanged and opens no dialog.
      if (tabEditingSettings != null)
      {
        // Create the tab-editing dialog window
        WordTabEditorDlg dlgTabEditor = new WordTabEditorDlg();
        // The dialog gets the settings object from the cell. The cell is only reassigned when the
        // dialog returns OK.
        dlgTabEditor.TabEditingSettings = tabEditingSettings;
        if (dlgTabEditor.ShowDialog() == DialogResult.OK)
        {
          // Set current grid item value to result given by dialog
          WordTabEditingSettings settings = dlgTabEditor.TabEditingSettings;
          cell.Value = settings;
          // The new tab text may wrap to a different number of lines, so the row height is
          // recalculated.
          Rows[cell.RowIndex].AutoHeight();
        }
        // Disposed only on the path where the dialog was created, whatever its result.
        dlgTabEditor.Dispose();
      }

      // No longer draw as focused
      DrawAsFocused = false;
    }

    /// <summary>
    /// Performs the initial basic setup of a grid.
    /// </summary>
    /// <param name="grid">Grid to set up.</param>
    private void InitializeGrid(iGrid grid)
    {
      if (grid == null)
      {
        throw new ArgumentNullException("grid");
      }

      // Cell style for parameter cells (left aligned) and checkbox cells (centered)
      iGCellStyle paramNameCellsStyle = new iGCellStyle(true) { TextAlign = iGContentAlignment.MiddleLeft };
      // The column default is three-state, but each parameter row clones the style and sets its
      // own type flags, so this only applies to cells without their own style.
      iGCellStyle checkboxCellsStyle = new iGCellStyle(true) { Type = iGCellType.Check, ImageAlign = iGContentAlignment.MiddleCenter, ReadOnly = iGBool.False, SingleClickEdit = iGBool.True, TypeFlags = iGCellTypeFlags.ThreeStateCheckBox };
      Int32 checkboxColumnWidth = 60;

      // Initialize row group type cell style
      _typeGroupingRowCellStyle = paramNameCellsStyle.Clone();
      // Group captions use a bold font at 1.3 times the grid's size. Example: 8.25 pt gives about
      // 10.7 pt.
      _typeGroupingRowCellStyle.Font = new Font(grid.Font.FontFamily, grid.Font.Size * 1.3f, FontStyle.Bold);
      _typeGroupingRowCellStyle.BackColor = SystemColors.Info;

      // Initialize fonts to use for rendering command parameters
      _standardParamFont = new Font(grid.Font, grid.Font.Style);
      _disabledParamFont = new Font(grid.Font, grid.Font.Style | FontStyle.Strikeout);
      _standardParamColor = grid.ForeColor;
      _disabledParamColor = SystemColors.ControlDark;

      // Set general properties
      grid.RowMode = false;
      grid.RowResizeMode = iGRowResizeMode.AllRows;
      grid.ProcessTab = true;

      try
      {
        grid.BeginUpdate();
        grid.FocusRect = false;
        // Column 0 must be the checkbox and column 1 the value. Every Cells[..., 0] and Cells[...,
        // 1] access depends on this order.
        grid.Cols.Clear();

        // First column containing checkboxes
        iGCol firstColumn = grid.Cols.Add("apply", "Apply?");
        firstColumn.CellStyle = checkboxCellsStyle;
        firstColumn.SortType = iGSortType.None;
        firstColumn.AllowMoving = false;
        firstColumn.AllowGrouping = false;
        firstColumn.AllowSizing = false;
        firstColumn.Width = checkboxColumnWidth;
        firstColumn.MinWidth = 40;
        firstColumn.ColHdrStyle.TextAlign = iGContentAlignment.MiddleCenter;

        // Second column containing the command parameters
        iGCol paramsColumn = grid.Cols.Add("param", "Formatting parameter");
        paramsColumn.CellStyle = paramNameCellsStyle;
        paramsColumn.SortType = iGSortType.None;
        paramsColumn.AllowMoving = false;
        paramsColumn.AllowGrouping = false;
        paramsColumn.AllowSizing = true;
        paramsColumn.Width = 300;
        paramsColumn.MinWidth = 40;
        paramsColumn.ColHdrStyle.TextAlign = iGContentAlignment.MiddleCenter;

        // Use the preferred row height as default row height
        grid.DefaultRow.Height = grid.GetPreferredRowHeight(true, true);
      }
      finally
      {
        grid.EndUpdate();
      }
    }

    /// <summary>
    /// Initializes the underlying grid with paragraph formatting parameters.
    /// </summary>
    private void FillGridParagraphFormatting(iGrid grid)
    {
      if (grid == null)
      {
        throw new ArgumentNullException("grid");
      }

      try
      {
        grid.BeginUpdate();

        // Create lambda expression for converting enumeration values to value cell contents
        Func<Int32, String> FLambdaExprAlignments = DtpToolsHelpers.GetParagraphAlignmentConverterFunc();
        Func<Int32, String> FLambdaExprOutlineLevels = DtpToolsHelpers.GetParagraphOutlineLevelConverterFunc();
        Func<Int32, String> FLambdaExprTightWrap = DtpToolsHelpers.GetParagraphTightWrapConverterFunc();
        Func<Int32, String> FLambdaExprAsianTextAlignment = DtpToolsHelpers.GetParagraphAsianTextAlignmentConverterFunc();

        // Alignment & Alike
        AddGroupingRow(grid, Resources.Formatting_Para_Group_General, 1);
        // default(CheckState) is Unchecked, so every parameter starts unchecked with a two-state
        // checkbox and a disabled value cell.
        AddParameterRow(WordFormattingType.ParagraphAlignment, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphAlignment),
                        new iGLabelledDropdownListCellEditor(typeof(WordParagraphAlignment), FLambdaExprAlignments, Resources.Formatting_Para_Alignment_Label),
                        new LabelledNumericValueFormatProvider(Resources.Formatting_Para_Alignment_Format, FLambdaExprAlignments)
        );
        AddParameterRow(WordFormattingType.ParagraphOutlineLevel, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphOutlineLevel),
                        new iGLabelledDropdownListCellEditor(typeof(WordParagraphOutlineLevel), FLambdaExprOutlineLevels, Resources.Formatting_Para_OutlineLevel_Label),
                        new LabelledNumericValueFormatProvider(Resources.Formatting_Para_OutlineLevel_Format, FLambdaExprOutlineLevels)
        );

        // Indentation
        AddGroupingRow(grid, Resources.Formatting_Para_Group_Indentation, 2);
        AddParameterRow(WordFormattingType.ParagraphLeftIndent, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphLeftIndent),
                        new iGLabelledNumericUpDownWithUnitCellEditor(Resources.Formatting_Para_LeftIndent_Label),
                        new LabelledWordMeasurementValueFormatProvider(Resources.Formatting_Para_LeftIndent_Format)
        );
        AddParameterRow(WordFormattingType.ParagraphRightIndent, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphRightIndent),
                        new iGLabelledNumericUpDownWithUnitCellEditor(Resources.Formatting_Para_RightIndent_Label),
                        new LabelledWordMeasurementValueFormatProvider(Resources.Formatting_Para_RightIndent_Format)
        );
        AddParameterRow(WordFormattingType.ParagraphSpecialIndent, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphSpecialIndent),
                        new iGParagraphSpecialIndentSelectorCellEditor(),
                        new WordParagraphSpecialIndentValueFormatProvider()
        );
        // The Boolean editor receives the same default as the cell, taken from
        // GetDefaultPropertyValue, so both agree.
        AddParameterRow(WordFormattingType.ParagraphMirrorIndents, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphMirrorIndents),
                        new iGLabelledBooleanDropdownListCellEditor(Resources.Formatting_Para_MirrorIndents, (Boolean)GetDefaultPropertyValue(WordFormattingType.ParagraphMirrorIndents)),
                        new BooleanFormattingParameterFormatProvider(Resources.Formatting_Para_MirrorIndents)
        );
        AddParameterRow(WordFormattingType.ParagraphAutoAdjustRightIndentWithDefinedGrid, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphAutoAdjustRightIndentWithDefinedGrid),
                        new iGLabelledBooleanDropdownListCellEditor(Resources.Formatting_Para_AutoAdjustRightIndentWithDefinedGrid, (Boolean)GetDefaultPropertyValue(WordFormattingType.ParagraphAutoAdjustRightIndentWithDefinedGrid)),
                        new BooleanFormattingParameterFormatProvider(Resources.Formatting_Para_AutoAdjustRightIndentWithDefinedGrid)
        );

        // Spacing
        AddGroupingRow(grid, Resources.Formatting_Para_Group_Spacing, 3);
        AddParameterRow(WordFormattingType.ParagraphSpacingBefore, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphSpacingBefore),
                        new iGLabelledNumericUpDownWithUnitCellEditor(Resources.Formatting_Para_SpacingBefore_Label),
                        new LabelledWordMeasurementValueFormatProvider(Resources.Formatting_Para_SpacingBefore_Format)
        );
        AddParameterRow(WordFormattingType.ParagraphSpacingAfter, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphSpacingAfter),
                        new iGLabelledNumericUpDownWithUnitCellEditor(Resources.Formatting_Para_SpacingAfter_Label),
                        new LabelledWordMeasurementValueFormatProvider(Resources.Formatting_Para_SpacingAfter_Format)
        );
        AddParameterRow(WordFormattingType.ParagraphLineSpacing, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphLineSpacing),
                        new iGParagraphLineSpacingSelectorCellEditor(),
                        new WordParagraphLineSpacingValueFormatProvider()
        );
        AddParameterRow(WordFormattingType.ParagraphSnapToDefinedGrid, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphSnapToDefinedGrid),
                        new iGLabelledBooleanDropdownListCellEditor(Resources.Formatting_Para_SnapToDefinedGrid, (Boolean)GetDefaultPropertyValue(WordFormattingType.ParagraphSnapToDefinedGrid)),
                        new BooleanFormattingParameterFormatProvider(Resources.Formatting_Para_SnapToDefinedGrid)
        );

        // Tabs
        AddGroupingRow(grid, Resources.Formatting_Para_Group_Tabs, 4);
        // Tab settings use the ellipsis button and dialog, not an in-cell editor.
        AddParameterRowWithEllipsisEditor(WordFormattingType.ParagraphTabs, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphTabs),
                                          new WordTabEditingSettingsFormatProvider()
        );

        // Pagination
        AddGroupingRow(grid, Resources.Formatting_Para_Group_Pagination, 5);
        AddParameterRow(WordFormattingType.ParagraphWidowOrphanControl, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphWidowOrphanControl),
                        new iGLabelledBooleanDropdownListCellEditor(Resources.Formatting_Para_WidowOrphanControl, (Boolean)GetDefaultPropertyValue(WordFormattingType.ParagraphWidowOrphanControl)),
                        new BooleanFormattingParameterFormatProvider(Resources.Formatting_Para_WidowOrphanControl)
        );
        AddParameterRow(WordFormattingType.ParagraphKeepWithNext, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphKeepWithNext),
                        new iGLabelledBooleanDropdownListCellEditor(Resources.Formatting_Para_KeepWithNext, (Boolean)GetDefaultPropertyValue(WordFormattingType.ParagraphKeepWithNext)),
                        new BooleanFormattingParameterFormatProvider(Resources.Formatting_Para_KeepWithNext)
        );
        AddParameterRow(WordFormattingType.ParagraphKeepLinesTogether, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphKeepLinesTogether),
                        new iGLabelledBooleanDropdownListCellEditor(Resources.Formatting_Para_KeepLinesTogether, (Boolean)GetDefaultPropertyValue(WordFormattingType.ParagraphKeepLinesTogether)),
                        new BooleanFormattingParameterFormatProvider(Resources.Formatting_Para_KeepLinesTogether)
        );
        AddParameterRow(WordFormattingType.ParagraphPageBreakBefore, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphPageBreakBefore),
                        new iGLabelledBooleanDropdownListCellEditor(Resources.Formatting_Para_PageBreakBefore, (Boolean)GetDefaultPropertyValue(WordFormattingType.ParagraphPageBreakBefore)),
                        new BooleanFormattingParameterFormatProvider(Resources.Formatting_Para_PageBreakBefore)
        );

        // Formatting exceptions
        AddGroupingRow(grid, Resources.Formatting_Para_Group_FormattingExceptions, 6);
        AddParameterRow(WordFormattingType.ParagraphSuppressLineNumbers, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphSuppressLineNumbers),
                        new iGLabelledBooleanDropdownListCellEditor(Resources.Formatting_Para_SuppressLineNumbers, (Boolean)GetDefaultPropertyValue(WordFormattingType.ParagraphSuppressLineNumbers)),
                        new BooleanFormattingParameterFormatProvider(Resources.Formatting_Para_SuppressLineNumbers)
        );
        AddParameterRow(WordFormattingType.ParagraphNoHyphenate, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphNoHyphenate),
                        new iGLabelledBooleanDropdownListCellEditor(Resources.Formatting_Para_NoHyphenate, (Boolean)GetDefaultPropertyValue(WordFormattingType.ParagraphNoHyphenate)),
                        new BooleanFormattingParameterFormatProvider(Resources.Formatting_Para_NoHyphenate)
        );

        // Textbox options
        AddGroupingRow(grid, Resources.Formatting_Para_Group_TextboxOptions, 7);
        AddParameterRow(WordFormattingType.ParagraphTightWrap, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphTightWrap),
                        new iGLabelledDropdownListCellEditor(typeof(WordParagraphTightWrap), FLambdaExprTightWrap, Resources.Formatting_Para_TightWrap_Label),
                        new LabelledNumericValueFormatProvider(Resources.Formatting_Para_TightWrap_Format, FLambdaExprTightWrap)
        );

        // Asian line breaking
        AddGroupingRow(grid, Resources.Formatting_Para_Group_AsianLineBreak, 8);
        AddParameterRow(WordFormattingType.ParagraphAsianLineBreakControlFirstLastChars, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphAsianLineBreakControlFirstLastChars),
                        new iGLabelledBooleanDropdownListCellEditor(Resources.Formatting_Para_AsianLineBreakControlFirstLastChars, (Boolean)GetDefaultPropertyValue(WordFormattingType.ParagraphAsianLineBreakControlFirstLastChars)),
                        new BooleanFormattingParameterFormatProvider(Resources.Formatting_Para_AsianLineBreakControlFirstLastChars)
        );
        AddParameterRow(WordFormattingType.ParagraphAsianLineBreakAllowWrapWithinWordForLatin, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphAsianLineBreakAllowWrapWithinWordForLatin),
                        new iGLabelledBooleanDropdownListCellEditor(Resources.Formatting_Para_AsianLineBreakAllowWrapWithinWordForLatin, (Boolean)GetDefaultPropertyValue(WordFormattingType.ParagraphAsianLineBreakAllowWrapWithinWordForLatin)),
                        new BooleanFormattingParameterFormatProvider(Resources.Formatting_Para_AsianLineBreakAllowWrapWithinWordForLatin)
        );
        AddParameterRow(WordFormattingType.ParagraphAsianLineBreakAllowHangingPunctuation, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphAsianLineBreakAllowHangingPunctuation),
                        new iGLabelledBooleanDropdownListCellEditor(Resources.Formatting_Para_AsianLineBreakAllowHangingPunctuation, (Boolean)GetDefaultPropertyValue(WordFormattingType.ParagraphAsianLineBreakAllowHangingPunctuation)),
                        new BooleanFormattingParameterFormatProvider(Resources.Formatting_Para_AsianLineBreakAllowHangingPunctuation)
        );

        // Asian character spacing
        AddGroupingRow(grid, Resources.Formatting_Para_Group_AsianCharSpacing, 9);
        AddParameterRow(WordFormattingType.ParagraphAsianCharSpacingAllowCompressLineStartPunctuation, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphAsianCharSpacingAllowCompressLineStartPunctuation),
                        new iGLabelledBooleanDropdownListCellEditor(Resources.Formatting_Para_AsianCharSpacingAllowCompressLineStartPunctuation, (Boolean)GetDefaultPropertyValue(WordFormattingType.ParagraphAsianCharSpacingAllowCompressLineStartPunctuation)),
                        new BooleanFormattingParameterFormatProvider(Resources.Formatting_Para_AsianCharSpacingAllowCompressLineStartPunctuation)
        );
        AddParameterRow(WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin),
                        new iGLabelledBooleanDropdownListCellEditor(Resources.Formatting_Para_AsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin, (Boolean)GetDefaultPropertyValue(WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin)),
                        new BooleanFormattingParameterFormatProvider(Resources.Formatting_Para_AsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin)
        );
        AddParameterRow(WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers),
                        new iGLabelledBooleanDropdownListCellEditor(Resources.Formatting_Para_AsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers, (Boolean)GetDefaultPropertyValue(WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers)),
                        new BooleanFormattingParameterFormatProvider(Resources.Formatting_Para_AsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers)
        );
        AddParameterRow(WordFormattingType.ParagraphAsianTextAlignment, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.ParagraphAsianTextAlignment),
                        new iGLabelledDropdownListCellEditor(typeof(WordParagraphAsianTextAlignment), FLambdaExprAsianTextAlignment, Resources.Formatting_Para_AsianTextAlignment_Label),
                        new LabelledNumericValueFormatProvider(Resources.Formatting_Para_AsianTextAlignment_Format, FLambdaExprAsianTextAlignment)
        );

        // Adjust minimum widths of colums
        SetMinimumWidthForParameterColumn(grid);

        // Adjust heights of all rows
        ResizeRowsAfterLoading(this);
      }
      finally
      {
        grid.EndUpdate();
      }
    }

    /// <summary>
    /// Initializes the font formatting editor with all required commands.
    /// </summary>
    /// <param name="grid">Grid reference.</param>
    private void FillGridFontFormatting(iGrid grid)
    {
      if (grid == null)
      {
        throw new ArgumentNullException("grid");
      }

      try
      {
        // Append command rows
        grid.BeginUpdate();

        // Create lambda expressions for converting enumeration values (representing formatting settings)
        // to value cell contents
        Func<Int32, String> FLambdaExprFontStyles = DtpToolsHelpers.GetFontStyleConverterFunc();
        Func<Int32, String> FLambdaExprEmphasisMarks = DtpToolsHelpers.GetFontEmphasisMarkConverterFunc();
        Func<Int32, String> FLambdaExprLigatures = DtpToolsHelpers.GetFontLigaturesConverterFunc();
        Func<Int32, String> FLambdaExprNumberSpacing = DtpToolsHelpers.GetFontNumberSpacingConverterFunc();
        Func<Int32, String> FLambdaExprNumberForms = DtpToolsHelpers.GetFontNumberFormsConverterFunc();
        Func<Int32, String> FLambdaExprStylisticSets = DtpToolsHelpers.GetFontStylisticSetsConverterFunc();

        // Basic settings
        AddGroupingRow(grid, MinoVel.Properties.Resources.Formatting_Font_Group_General, 10);
        // No format provider here; the format string is applied to the string value directly. The
        // default name constant is the first list entry, so the initial value matches an offered
        // choice.
        AddParameterRow(WordFormattingType.FontName, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontName),
                        new iGLabelledFontDropdownListCellEditor(MinoVel.Properties.Resources.Formatting_Font_FontName_Label,
                                                                 new List<String> {DtpCommandFormattingEditor.ConstDefaultFontName, "+Headings"}, null),
                        null, MinoVel.Properties.Resources.Formatting_Font_FontName_Format
        );
        AddParameterRow(WordFormattingType.FontNameAsian, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontNameAsian),
                        new iGLabelledFontDropdownListCellEditor(MinoVel.Properties.Resources.Formatting_Font_AsianFontName_Label,
                                            new List<String> { DtpCommandFormattingEditor.ConstDefaultAsianFontName, "+Headings Asian" }, null),
                        null, MinoVel.Properties.Resources.Formatting_Font_AsianFontName_Format
        );
        AddParameterRow(WordFormattingType.FontStyle, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontStyle),
                        new iGLabelledDropdownListCellEditor(typeof(WordFontStyle), FLambdaExprFontStyles, MinoVel.Properties.Resources.Formatting_Font_Style_Label),
                        new LabelledNumericValueFormatProvider(MinoVel.Properties.Resources.Formatting_Font_Style_Format, FLambdaExprFontStyles)
        );
        AddParameterRow(WordFormattingType.FontSize, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontSize),
                        new iGFontSizeSelectorCellEditor(), null,
                        MinoVel.Properties.Resources.Formatting_Font_Size_Format
        );
        AddParameterRow(WordFormattingType.FontColor, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontColor), 
                        new iGLabelledWordColorPickerComboBoxCellEditor(MinoVel.Properties.Resources.Formatting_Font_Color_Label, ColorSelectorMode.WordFontColors),
                        new WordColorPickerSelectedColorFormatProvider(MinoVel.Properties.Resources.Formatting_Font_Color_Format, false)
        );
        AddParameterRow(WordFormattingType.FontUnderlineStyle, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontUnderlineStyle),
                        new iGLabelledUnderlineStyleComboBoxCellEditor(), new WordUnderlineStyleFormatProvider()
        );
        AddParameterRow(WordFormattingType.FontUnderlineColor, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontUnderlineColor),
                        new iGLabelledWordColorPickerComboBoxCellEditor(MinoVel.Properties.Resources.Formatting_Font_UnderlineColor_Label, ColorSelectorMode.WordFontColors, MinoVel.Properties.Resources.Formatting_Font_Color_None),
                        new WordColorPickerSelectedColorFormatProvider(MinoVel.Properties.Resources.Formatting_Font_UnderlineColor_Format, false)
        );
        AddParameterRow(WordFormattingType.FontEmphasisMark, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontEmphasisMark),
                        new iGLabelledDropdownListCellEditor(typeof(WordFontEmphasisMark), FLambdaExprEmphasisMarks, MinoVel.Properties.Resources.Formatting_Font_EmphasisMark_Label),
                        new LabelledNumericValueFormatProvider(MinoVel.Properties.Resources.Formatting_Font_EmphasisMark_Format, FLambdaExprEmphasisMarks)
        );

        // Effects
        AddGroupingRow(grid, MinoVel.Properties.Resources.Formatting_Font_Group_Effects, 11);
        AddParameterRow(WordFormattingType.FontStrikethrough, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontStrikethrough),
                        new iGLabelledBooleanDropdownListCellEditor(MinoVel.Properties.Resources.Formatting_Font_Strikethrough, (Boolean)GetDefaultPropertyValue(WordFormattingType.FontStrikethrough)),
                        new BooleanFormattingParameterFormatProvider(MinoVel.Properties.Resources.Formatting_Font_Strikethrough)
        );
        AddParameterRow(WordFormattingType.FontDoubleStrikethrough, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontDoubleStrikethrough),
                        new iGLabelledBooleanDropdownListCellEditor(MinoVel.Properties.Resources.Formatting_Font_DoubleStrikethrough, (Boolean)GetDefaultPropertyValue(WordFormattingType.FontDoubleStrikethrough)),
                        new BooleanFormattingParameterFormatProvider(MinoVel.Properties.Resources.Formatting_Font_DoubleStrikethrough)
        );
        AddParameterRow(WordFormattingType.FontSuperscript, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontSuperscript),
                        new iGLabelledBooleanDropdownListCellEditor(MinoVel.Properties.Resources.Formatting_Font_Superscript, (Boolean)GetDefaultPropertyValue(WordFormattingType.FontSuperscript)),
                        new BooleanFormattingParameterFormatProvider(MinoVel.Properties.Resources.Formatting_Font_Superscript)
        );
        AddParameterRow(WordFormattingType.FontSubscript, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontSubscript),
                        new iGLabelledBooleanDropdownListCellEditor(MinoVel.Properties.Resources.Formatting_Font_Subscript, (Boolean)GetDefaultPropertyValue(WordFormattingType.FontSubscript)),
                        new BooleanFormattingParameterFormatProvider(MinoVel.Properties.Resources.Formatting_Font_Subscript)
        );
        AddParameterRow(WordFormattingType.FontSmallCaps, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontSmallCaps),
                        new iGLabelledBooleanDropdownListCellEditor(MinoVel.Properties.Resources.Formatting_Font_SmallCaps, (Boolean)GetDefaultPropertyValue(WordFormattingType.FontSmallCaps)),
                        new BooleanFormattingParameterFormatProvider(MinoVel.Properties.Resources.Formatting_Font_SmallCaps)
        );
        AddParameterRow(WordFormattingType.FontAllCaps, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontAllCaps),
                        new iGLabelledBooleanDropdownListCellEditor(MinoVel.Properties.Resources.Formatting_Font_AllCaps, (Boolean)GetDefaultPropertyValue(WordFormattingType.FontAllCaps)),
                        new BooleanFormattingParameterFormatProvider(MinoVel.Properties.Resources.Formatting_Font_AllCaps)
        );
        AddParameterRow(WordFormattingType.FontHidden, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontHidden),
                        new iGLabelledBooleanDropdownListCellEditor(MinoVel.Properties.Resources.Formatting_Font_Hidden, (Boolean)GetDefaultPropertyValue(WordFormattingType.FontHidden)),
                        new BooleanFormattingParameterFormatProvider(MinoVel.Properties.Resources.Formatting_Font_Hidden)
        );

        // Character scaling, spacing, kerning and positioning
        AddGroupingRow(grid, MinoVel.Properties.Resources.Formatting_Font_Group_CharacterSpacing, 12);
        AddParameterRow(WordFormattingType.FontScale, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontScale),
                        new iGFontScalingSelectorCellEditor(), new WordFontScalingFormatProvider(MinoVel.Properties.Resources.Formatting_Font_Scaling_Format)
        );
        AddParameterRow(WordFormattingType.FontSpacing, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontSpacing),
                        new iGFontSpacingSelectorCellEditor(), new WordFontSpacingValueFormatProvider()
        );
        AddParameterRow(WordFormattingType.FontPosition, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontPosition),
                        new iGFontPositionSelectorCellEditor(), new WordFontPositionValueFormatProvider()
        );
        AddParameterRow(WordFormattingType.FontKerning, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontKerning),
                        new iGFontKerningSelectorCellEditor(), new WordFontKerningFormatProvider()
        );
        AddParameterRow(WordFormattingType.FontSnapToDefinedGrid, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontSnapToDefinedGrid),
                        new iGLabelledBooleanDropdownListCellEditor(MinoVel.Properties.Resources.Formatting_Font_SnapToDefinedGrid, (Boolean)GetDefaultPropertyValue(WordFormattingType.FontSnapToDefinedGrid)),
                        new BooleanFormattingParameterFormatProvider(MinoVel.Properties.Resources.Formatting_Font_SnapToDefinedGrid)
        );

        // OpenType features
        AddGroupingRow(grid, MinoVel.Properties.Resources.Formatting_Font_Group_OpenTypeFeatures, 13);
        AddParameterRow(WordFormattingType.FontLigatures, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontLigatures),
                        new iGLabelledDropdownListCellEditor(typeof(WordFontLigatures), FLambdaExprLigatures, MinoVel.Properties.Resources.Formatting_Font_Ligatures_Label),
                        new LabelledNumericValueFormatProvider(MinoVel.Properties.Resources.Formatting_Font_Ligatures_Format, FLambdaExprLigatures)
        );
        AddParameterRow(WordFormattingType.FontNumberSpacing, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontNumberSpacing),
                        new iGLabelledDropdownListCellEditor(typeof(WordFontNumberSpacing), FLambdaExprNumberSpacing, MinoVel.Properties.Resources.Formatting_Font_NumberSpacing_Label),
                        new LabelledNumericValueFormatProvider(MinoVel.Properties.Resources.Formatting_Font_NumberSpacing_Format, FLambdaExprNumberSpacing)
        );
        AddParameterRow(WordFormattingType.FontNumberForms, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontNumberForms),
                        new iGLabelledDropdownListCellEditor(typeof(WordFontNumberForms), FLambdaExprNumberForms, MinoVel.Properties.Resources.Formatting_Font_NumberForms_Label),
                        new LabelledNumericValueFormatProvider(MinoVel.Properties.Resources.Formatting_Font_NumberForms_Format, FLambdaExprNumberForms)
        );
        AddParameterRow(WordFormattingType.FontStylisticSets, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontStylisticSets),
                        new iGLabelledDropdownListCellEditor(typeof(WordFontStylisticSets), FLambdaExprStylisticSets, MinoVel.Properties.Resources.Formatting_Font_StylisticSets_Label),
                        new LabelledNumericValueFormatProvider(MinoVel.Properties.Resources.Formatting_Font_StylisticSets_Format, FLambdaExprStylisticSets)
        );
        AddParameterRow(WordFormattingType.FontUseContextualAlternates, grid, default(CheckState), GetDefaultPropertyValue(WordFormattingType.FontUseContextualAlternates),
                        new iGLabelledBooleanDropdownListCellEditor(MinoVel.Properties.Resources.Formatting_Font_OpenTypeUseContextualAlternates, (Boolean)GetDefaultPropertyValue(WordFormattingType.FontUseContextualAlternates)),
                        new BooleanFormattingParameterFormatProvider(MinoVel.Properties.Resources.Formatting_Font_OpenTypeUseContextualAlternates)
        );

        // Adjust minimum widths of colums
        SetMinimumWidthForParameterColumn(grid);

        // Adjust heights of all rows
        ResizeRowsAfterLoading(this);
      }
      finally
      {
        grid.EndUpdate();
      }
    }
    #endregion Non-public methods
    #endregion Methods

    #region Event Handlers (enforced by base class)
    /// <summary>
    /// Expand/Collapses a level 1 grouping row when clicking it.
    /// </summary>
    protected override void OnBeforeRowStateChanged(iGBeforeRowStateChangedEventArgs e)
    {
      // The grid's own expand and collapse is suppressed. Expanded is toggled here and the group's
      // rows are shown or hidden manually, because the groups are flat manual rows without real
      // child rows.
      e.DoDefault = false;

      iGRow row = Rows[e.RowIndex];
      row.Expanded = !row.Expanded;
      GroupingRowExpandCollapse(this, row, row.Expanded);

      base.OnBeforeRowStateChanged(e);
    }

    /// <summary>
    /// Lets check/uncheck rows (or rather run some grid-wide commands), when checking/unchecking a checkbox.
    /// </summary>
    protected override void OnAfterCommitEdit(iGAfterCommitEditEventArgs e)
    {
      // Raise ValueChanged event
      OnValueChanged(new EventArgs());

      // Adapt visual appearance of grid row after column checkbox value has been changed
      // and take care about mutually exclusive paramters
      if (e.ColIndex == 0)
      {
        // A committed checkbox edit enables or disables the value cell and switches its font to
        // match the new state.
        UpdateRowVisualAppearanceAfterCheckedChange(Rows[e.RowIndex]);
      }
      else if (e.ColIndex == 1)
      {
        // A value edit may set one side of an exclusive pair to true, so the partner is cleared.
        UpdateMutuallyExclusiveParameterValue(Rows[e.RowIndex]);
      }

      base.OnAfterCommitEdit(e);
    }

    /// <summary>
    /// Reacts on 'Return' key or 'F4' key press events on a parameter editor cell.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      // Return and F4 open the tab dialog from the keyboard. The key is still passed to the base
      // class afterwards.
      if (e.KeyCode == Keys.Return || e.KeyCode == Keys.F4)
      {
        // No selected cells?
        if (SelectedCells.Count == 0)
        {
          return;
        }

        iGCell _currentCell = CurCell;
        if (_currentCell == null)
        {
          return;
        }
        iGCellStyle _currentCellStyle = _currentCell.Style;
        if (_currentCellStyle == null)
        {
          return;
        }

        // No editor on disabled cells
        if (_currentCellStyle.Enabled == iGBool.False)
        {
          return;
        }

        // Custom parameter editor
        if (_currentCellStyle.TypeFlags == iGCellTypeFlags.HasEllipsisButton)
        {
          // Edit the tab settings
          EditTabSettings(_currentCell);
        }
      }

      base.OnKeyDown(e);
    }

    /// <summary>
    /// Reacts on double clicking a ellipsis editor cell of this grid.
    /// </summary>
    protected override void OnCellDoubleClick(iGCellDoubleClickEventArgs e)
    {
      // Clicks on grouping rows reach this method too. Their cells fail the style or flag checks
      // below.
      iGCell _currentCell = Cells[e.RowIndex, e.ColIndex];
      iGCellStyle _currentCellStyle = _currentCell.Style;
      if (_currentCellStyle == null)
      {
        return;
      }

      // No editor on disabled cells
      if (_currentCellStyle.Enabled == iGBool.False)
      {
        return;
      }

      // Tab settings
      if (_currentCellStyle.TypeFlags == iGCellTypeFlags.HasEllipsisButton)
      {
        // Edit the tab settings
        EditTabSettings(_currentCell);
      }

      // Base class operations
      base.OnCellDoubleClick(e);
    }

    /// <summary>
    /// Suppresses opening a row editor of a ellipsis editor cell on focus change.
    /// </summary>
    protected override void OnRequestEdit(iGRequestEditEventArgs e)
    {
      // Only the value column is handled here. Other requests go through without reaching the base
      // call.
      if (e.RowIndex < 0 || e.ColIndex != 1)
      {
        return;
      }

      iGRow currentRow = Rows[e.RowIndex];

      // Ignore grouping rows
      if (currentRow.Type != iGRowType.Normal)
      {
        return;
      }

      iGCellStyle currentCellStyle = currentRow.Cells[1].Style;
      if (currentCellStyle == null)
      {
        return;
      }

      // Prevent opening row editor
      if (currentCellStyle.TypeFlags == iGCellTypeFlags.HasEllipsisButton)
      {
        // Ellipsis cells have no in-cell editor. Without this, moving focus onto the tab row would
        // open a text editor on the settings object.
        e.DoDefault = false;
      }

      base.OnRequestEdit(e);
    }

    /// <summary>
    /// Opens a tab-editing dialog window, thereby updating the contents of the current grid cell.
    /// </summary>
    protected override void OnCellEllipsisButtonClick(iGEllipsisButtonClickEventArgs e)
    {
      iGCell cell = Cells[e.RowIndex, e.ColIndex];

      // Edit the tab settings of that cell
      EditTabSettings(cell);

      base.OnCellEllipsisButtonClick(e);
    }

    /// <summary>
    /// Sets the tooltip for the checkboxes in the first column regarding whether they are activated or suspended from execution.
    /// </summary>
    protected override void OnRequestCellToolTipText(iGRequestCellToolTipTextEventArgs e)
    {
      if (e.ColIndex == 0)
      {
        // Checkboxes in the first column
        iGCell cell = Cells[e.RowIndex, e.ColIndex];
        // The tooltip for a mixed-state checkbox is chosen by the cell's type flags, not by its
        // current value.
        if ((cell.Style ?? cell.Col.CellStyle).TypeFlags == iGCellTypeFlags.ThreeStateCheckBox)
        {
          e.Text = MinoVel.Properties.Resources.DtpTools_SelectionTools_CommandDlg_Tooltip_OnOffMixedCheckbox;
        }
        else
        {
          e.Text = MinoVel.Properties.Resources.DtpTools_SelectionTools_CommandDlg_Tooltip_OnOffCheckbox;
        }
      }
      else if (e.ColIndex == 1)
      {
        // Value cell containing the command parameter
        iGCell cellCheckbox = Cells[e.RowIndex, 0];
        WordFormattingType? _currentCommand = cellCheckbox.AuxValue as WordFormattingType?;
        iGCellStyle checkboxCellStyle = cellCheckbox.Style ?? cellCheckbox.Col.CellStyle;
        // Notes are joined with line breaks. The empty-string checks add a separator only between
        // notes, not before the first one.
        String _tooltipCellText = String.Empty;

        // Add some notes, where required
        if (_currentCommand != null)
        {
          switch (_currentCommand.Value)
          {
            case WordFormattingType.FontUnderlineColor:
            case WordFormattingType.FontColor:
              _tooltipCellText = _tooltipCellText + (_tooltipCellText == String.Empty ? "" : Environment.NewLine) + 
                                 MinoVel.Properties.Resources.DtpTools_SelectionTools_CommandDlg_Tooltip_ColorNotes;
              break;

            case WordFormattingType.FontName:
              _tooltipCellText = _tooltipCellText + (_tooltipCellText == String.Empty ? "" : Environment.NewLine) +
                                 MinoVel.Properties.Resources.DtpTools_SelectionTools_CommandDlg_Tooltip_FontNotes;
              break;

            case WordFormattingType.FontNameAsian:
              _tooltipCellText = _tooltipCellText + (_tooltipCellText == String.Empty ? "" : Environment.NewLine) +
                                 MinoVel.Properties.Resources.DtpTools_SelectionTools_CommandDlg_Tooltip_AsianTextFontNotes;
              break;
          }
        }

        // Add note, if this parameter row is unchecked or is being disabled from execution
        CheckState currentRowCheckState = GridHelpers.GetCheckboxCellCheckStateFromValue(cellCheckbox, checkboxCellStyle.TypeFlags);
        // Rows that are unchecked or mixed get an extra note because their value cell is disabled.
        if (currentRowCheckState == CheckState.Unchecked || currentRowCheckState == CheckState.Indeterminate)
        {
          _tooltipCellText = _tooltipCellText + (_tooltipCellText == String.Empty ? "" : Environment.NewLine) + 
                             MinoVel.Properties.Resources.DtpTools_SelectionTools_CommandDlg_Tooltip_EditDisabledOrMixedParam;
        }

        // Set tooltip
        if (_tooltipCellText != String.Empty)
        {
          e.Text = _tooltipCellText;
        }
      }
      base.OnRequestCellToolTipText(e);
    }

    /// <summary>
    /// Adjusts the heights of the rows of a grid filled with command parameters at once based on the preferred content
    /// height collected while populating the grid.
    /// </summary>
    protected override void OnColWidthEndChange(iGColWidthEventArgs e)
    {
      // Adjust heights of all rows
      ResizeRowsAfterLoading(this);

      base.OnColWidthEndChange(e);
    }
    #endregion Event Handlers (enforced by base class)

    #region Test
    /// <summary>
    /// Dumps the current settings of a WordTabEditingSettings instance to the debug window.
    /// </summary>
    [Conditional("DEBUG")]
    private void DebugTabEditingSettings(WordTabEditingSettings settings)
    {
      // Calls to this method exist only in DEBUG builds because of the Conditional attribute.
      foreach (WordTab currentTab in settings.CustomTabs)
      {
        Debug.WriteLine(String.Format("{0}: {1} points", currentTab.Alignment, currentTab.Position));
      }
    }
    #endregion Test
  }
}
