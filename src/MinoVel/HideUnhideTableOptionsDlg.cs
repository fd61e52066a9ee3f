/*
 * Wraps each column condition for the condition list box, which displays items by their ToString
 * text.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using JaldeNia.UI;

namespace MinoVel
{
    internal partial class HideUnhideTableOptionsDlg : Form
    {
        /// <summary>
        /// Holder for one column condition in lstColumnConditions; a null condition is rejected at
        /// construction.
        /// </summary>
        private class ColumnMatchingConditionListItem
        {
            public ColumnMatchingConditionListItem(IHideUnhideTableColumnConditions conditionObject)
            {
                if (conditionObject == null)
                    throw new ArgumentNullException(nameof(conditionObject));

                ConditionObject = conditionObject;
            }

            public IHideUnhideTableColumnConditions ConditionObject { get; private set; }

            /// <summary>
            /// Tests for a single index, then a range, then header text, formatting each with its
            /// resource template; header-text entries add the case flag as English text. Any other
            /// condition kind shows as an empty line.
            /// </summary>
            public override string ToString()
            {
                var colCondIndexValue = ConditionObject as HideUnhideTableColumnWithIndex;
                if (colCondIndexValue != null)
                    return string.Format(Properties.Resources.HideUnhide_TableOptions_ColumnKind_Specific_Tpl_ColWithExactIndex, colCondIndexValue.Index);

                var colCondIndexRange = ConditionObject as HideUnhideTableColumnWithIndexRange;
                if (colCondIndexRange != null)
                    return string.Format(Properties.Resources.HideUnhide_TableOptions_ColumnKind_Specific_Tpl_ColWithIndexRange, colCondIndexRange.StartIndex, colCondIndexRange.EndIndex);

                var colCondHeaderText = ConditionObject as HideUnhideTableColumnWithHeaderTextExact;
                if (colCondHeaderText != null)
                    return string.Format(Properties.Resources.HideUnhide_TableOptions_ColumnKind_Specific_Tpl_ColWithHeader, colCondHeaderText.HeaderText, JaldeNia.Strings.StringHelpers.BoolToString_English(colCondHeaderText.CaseSensitive));

                return string.Empty;
            }
        }
    }
}
