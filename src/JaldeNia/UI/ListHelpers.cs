using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace JaldeNia.UI
{
    /// <summary>
    /// UI helpers/extensions for the list controls.
    /// </summary>
    internal static class ListHelpers
    {
        /// <summary>
        /// Creates a list of <see cref="Tuple{int, string}"/> from the supplied
        /// <paramref name="enumValues"/> collection and <paramref name="enumConverter"/> function
        /// which can then be used to populate the combo box's <see cref="ComboBox.Items"/>
        /// with <see cref="ListItem"/> instances providing the item data value
        /// and display name for each enum value.
        /// </summary>
        /// <typeparam name="TEnumType">A value type, implementing <see cref="IConvertible"/>, that
        /// represents an <a href="http://msdn.microsoft.com/en-us/library/sbbt4032.aspx">enumeration</a>,
        /// which will be used to populate the items of the combo box.</typeparam>
        /// <param name="enumValues">An array containing the possible values
        /// of the <typeparamref name="TEnumType"/> enumeration.</param>
        /// <param name="enumConverter">Converts a single
        /// <typeparamref name="TEnumType"/> enum value to text representation.</param>
        /// <param name="addItemNumbering">Optionally indicates whether the display names should
        /// contain numerical item indexes as prefixes, e.g. "5 - DisplayName" instead
        /// of just "DisplayName" as the list item text.</param>
        public static List<Tuple<int, string>> GetComboBoxItemList<TEnumType>(TEnumType[] enumValues,
            Func<TEnumType, string> enumConverter, bool addItemNumbering = false
        ) where TEnumType : struct, IConvertible
        {
            // A null array and an empty array are both rejected with the same ArgumentException.
            if (enumValues == null || enumValues.Length == 0)
                throw new ArgumentException("The parameter cannot be null or empty.", nameof(enumValues));
            if (enumConverter == null)
                throw new ArgumentNullException(nameof(enumConverter));

            var enumItemList = new List<Tuple<int, string>>(enumValues.Length);
            for (int i = 0; i < enumValues.Length; i++)
            {
                // Item data is the enum's numeric value, not its position. With numbering on, the
                // prefix is the one-based position, e.g. the third array entry converted to "Name"
                // becomes "3 - Name". Convert.ToInt32 throws OverflowException for a value outside
                // the int range.
                enumItemList.Add(new Tuple<int, string>(
                    Convert.ToInt32(enumValues[i]),
                    (addItemNumbering ? (i + 1).ToString() + " - " : "") + enumConverter(enumValues[i])
                    )
                );
            }

            return enumItemList;
        }

        /// <summary>
        /// Replaces an item in the control's <see cref="ListBox.Items"/> collection
        /// with a new object while preserving the current item selection state.
        /// </summary>
        /// <param name="listBox">The <see cref="ListBox"/> to update.</param>
        /// <param name="itemIndex">The item index of the item to replace.</param>
        /// <param name="newItem">The new object to replace the current item with.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="listBox"/> is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException">The <paramref name="itemIndex"/> is not
        /// a valid index to the list's items.</exception>
        public static void UpdateListItem(this ListBox listBox, int itemIndex, object newItem)
        {
            if (listBox == null)
                throw new ArgumentNullException(nameof(listBox));
            // The index is validated before the selection is read, so an out-of-range call changes
            // nothing.
            if (itemIndex < 0 || itemIndex >= listBox.Items.Count)
                throw new ArgumentOutOfRangeException(nameof(itemIndex));


            // The selection must be read before the item is removed, because RemoveAt drops the
            // removed item's selected state.
            var hasSelection = listBox.SelectedIndices.Count > 0;
            List<int> currentSelectedIndices = null;

            if (hasSelection)
            {
                // Save the indices of any selected items that will be updated
                currentSelectedIndices = new List<int>(listBox.SelectedIndices.Cast<int>());
            }

            // Removing the item shifts later indices while it is out of the list, which is why the
            // selection is saved beforehand and fully reapplied afterwards.
            listBox.Items.RemoveAt(itemIndex);
            listBox.Items.Insert(itemIndex, newItem);

            if (hasSelection)
            {
                // Remove selection from all items
                listBox.ClearSelected();

                // Get item index upper bound in case any of saved indexes no longer exist
                var itemCountInBounds = listBox.Items.Count - 1;

                // Set previously saved indices as selected again on the list
                foreach (var index in currentSelectedIndices)
                {
                    // The break relies on the saved indices being in ascending order, so once one
                    // is past the end, all the following ones are too.
                    if (index > itemCountInBounds)
                        break; // all the previously saved indices will be outside bound
                               // if one is so
                    listBox.SetSelected(index, true);
                }
            }
        }

        /// <summary>
        /// Forces the <see cref="ListBox"/> control to redraw
        /// an existing item in its <see cref="ListBox.Items"/> collection.
        /// 
        /// It does so by replacing the item with an identical instance,
        /// which causes the control's <see cref="ListBox.Format"/> event to be raised,
        /// and restores the current selection state.
        /// </summary>
        /// <param name="listBox">The <see cref="ListBox"/> to update.</param>
        /// <param name="itemIndex">The item index of the item to redraw.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="listBox"/> is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException">The <paramref name="itemIndex"/> is not
        /// a valid index to the list's items.</exception>
        public static void RefreshListItem(this ListBox listBox, int itemIndex)
        {
            if (listBox == null)
                throw new ArgumentNullException(nameof(listBox));
            // The index is validated first, so an out-of-range call leaves the list and its
            // selection untouched.
            if (itemIndex < 0 || itemIndex >= listBox.Items.Count)
                throw new ArgumentOutOfRangeException(nameof(itemIndex));

            // Save the current selection index
            var selectionIndex = listBox.SelectedIndex;

            // Save the current item
            var currentItem = listBox.Items[itemIndex];

            // Replace item in list with itself (causes redraw)
            listBox.Items.RemoveAt(itemIndex);
            // The same instance goes back at the same index, so the item count and all other
            // indices are unchanged, and the saved index is still valid.
            listBox.Items.Insert(itemIndex, currentItem);

            // Restore selection index prior to the change if it existed
            if (selectionIndex != -1)
                listBox.SelectedIndex = selectionIndex;
        }

        /// <summary>
        /// Selects an item in the <paramref name="comboBox"/> whose <see cref="ListItem.ItemData"/>
        /// property matches the specified <paramref name="itemData"/> value.
        /// </summary>
        /// <param name="comboBox">The <see cref="ComboBox"/> with a <see cref="ComboBox.Items"/> collection,
        /// populated with <see cref="ListItem"/> instances.
        /// <para>
        /// <remarks>If the collection contains items with the same item data value,
        /// then the first matching item will be selected.</remarks>
        /// </para></param>
        /// <param name="itemData">The item data value to search for.</param>
        /// <param name="selectFirstItemIfNotFound">Optionally, indicates whether
        /// to select the first item in the <see cref="ComboBox.Items"/> collection if
        /// no item with the specified <paramref name="itemData"/> value exists in the collection.
        /// <para>Default is <c>false</c>, which means nothing will be selected
        /// if the <paramref name="itemData"/> value is not found.</para></param>
        /// <returns><c>true</c> if the collection contains an item
        /// with the specified <paramref name="itemData"/> value and it is now selected
        /// or if it was the first item in the <see cref="ComboBox.Items"/> collection
        /// and the <paramref name="selectFirstItemIfNotFound"/> parameter was <c>true</c>,
        /// <c>false</c> if there is no matching item and the first item wasn't selected.
        /// </returns>
        public static bool SelectItemByItemData(this ComboBox comboBox, int itemData, bool selectFirstItemIfNotFound = false)
        {
            if (comboBox == null)
                throw new ArgumentNullException(nameof(comboBox));

            ListItem listItem = null;
            listItem = comboBox.SelectedItem as ListItem;
            if (listItem != null)
            {
                // Returns false without touching the selection when the selected item already
                // carries itemData, so a true result always means SelectedIndex was just set.
                if (listItem.ItemData == itemData)
                    // item is already selected
                    return false;
            }

            // This guard keeps the SelectedIndex = 0 fallback from running on an empty list.
            if (comboBox.Items.Count > 0)
            {
                for (int i = 0; i < comboBox.Items.Count; i++)
                {
                    listItem = comboBox.Items[i] as ListItem;
                    // Items that are not ListItem instances are skipped rather than causing an
                    // exception.
                    if (listItem != null && listItem.ItemData == itemData)
                    {
                        // select the matching item
                        comboBox.SelectedIndex = i;
                        return true;
                    }
                }

                // The fallback selects index 0 even when that item is not a ListItem.
                if (selectFirstItemIfNotFound)
                {
                    // select the first item if no match found
                    comboBox.SelectedIndex = 0;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Selects items in the <paramref name="listBox"/> whose <see cref="ListItem.ItemData"/>
        /// property matches the specified <paramref name="itemData"/> value.
        /// </summary>
        /// <param name="listBox">The <see cref="ListBox"/> with a <see cref="ListBox.Items"/> collection,
        /// populated with <see cref="ListItem"/> instances.
        /// <para>
        /// <remarks>If the collection contains items with the same item data value,
        /// and the <paramref name="listBox"/> selection mode allows multiple selection,
        /// then all matching items will be selected, otherwise only the first matching item will be selected.</remarks>
        /// </para></param>
        /// <param name="itemData">The item data value to search for.</param>
        /// <param name="selectFirstItemIfNotFound">Optionally, indicates whether
        /// to select the first item in the <see cref="ListBox.Items"/> collection if
        /// no item with the specified <paramref name="itemData"/> value exists in the collection.
        /// <para>Default is <c>false</c>, which means nothing will be selected
        /// if the <paramref name="itemData"/> value is not found.</para></param>
        /// <returns><c>true</c> if the collection contains an item
        /// with the specified <paramref name="itemData"/> value and it is now selected
        /// or if it was the first item in the <see cref="ListBox.Items"/> collection
        /// and the <paramref name="selectFirstItemIfNotFound"/> parameter was <c>true</c>,
        /// <c>false</c> if there is no matching item and the first item wasn't selected.
        /// </returns>
        public static bool SelectItemByItemData(this ListBox listBox, int itemData, bool selectFirstItemIfNotFound = false)
        {
            if (listBox == null)
                throw new ArgumentNullException(nameof(listBox));

            ListItem listItem = null;
            listItem = listBox.SelectedItem as ListItem;
            if (listItem != null)
            {
                // Single-selection mode: assigning SelectedIndex below replaces the old selection,
                // so nothing has to be cleared first.
                if (listBox.SelectionMode == SelectionMode.One)
                {
                    if (listItem.ItemData == itemData)
                        // item is already selected
                        return false;
                }
                else if (listBox.SelectedItems.Count > 1 || listItem.ItemData != itemData)
                {
                    // multiple selected or the selected item doesn't match
                    // -> deselect all, the matching item will be selected shortly
                    listBox.ClearSelected();
                }
                else // only 1 item is selected that matches -> no work to do
                    return false;
            }

            if (listBox.Items.Count > 0)
            {
                for (int i = 0; i < listBox.Items.Count; i++)
                {
                    listItem = listBox.Items[i] as ListItem;
                    if (listItem != null && listItem.ItemData == itemData)
                    {
                        // select the matching item
                        listBox.SelectedIndex = i;
                        return true;
                    }
                }

                // The fallback selects index 0 even when that item is not a ListItem or does not
                // match.
                if (selectFirstItemIfNotFound)
                {
                    // select the first item if no match and the option is on
                    listBox.SelectedIndex = 0;
                    return true;
                }
            }

            return false;

        }

        /// <summary>
        /// Gets the item data value of the currently selected item
        /// in the <paramref name="comboBox"/> or a default value if there is no selection.
        /// </summary>
        /// <param name="comboBox">The <see cref="ComboBox"/> with a <see cref="ComboBox.Items"/> collection,
        /// populated with <see cref="ListItem"/> instances.</param>
        /// <param name="defaultValue">Optinally specifies the default value to return if there is no selection.
        /// If not specified, zero will be returned.</param>
        /// <returns>The <see cref="ListItem.ItemData"/> value, associated with the
        /// <see cref="ComboBox.SelectedItem"/>, if it exists.
        /// Otherwise, the <paramref name="defaultValue"/> will be returned.
        /// </returns>
        public static int GetSelectedItemData(this ComboBox comboBox, int defaultValue = 0)
        {
            if (comboBox == null)
                throw new ArgumentNullException(nameof(comboBox));

            var itemData = defaultValue;
            // With no selection, or when the selected item is not a ListItem, defaultValue is
            // returned unchanged.
            if (comboBox.SelectedIndex >= 0)
            {
                var listItem = comboBox.SelectedItem as ListItem;
                if (listItem != null)
                    itemData = listItem.ItemData;
            }

            return itemData;
        }

        /// <summary>
        /// Searches a <see cref="ComboBox"/> list of items for an item,
        /// with the specified <paramref name="itemData"/> value, and returns
        /// the index of the matched item.
        /// </summary>
        /// <param name="comboBox">The <see cref="ComboBox"/> with a <see cref="ComboBox.Items"/> collection,
        /// populated with <see cref="ListItem"/> instances.
        /// <para>
        /// <remarks>If the collection contains items with the same item data value,
        /// the first matching item will be returned.</remarks>
        /// </para></param>
        /// <param name="itemData">The item data value to search for.</param>
        /// <returns>The zero-based index of the first item in the collection
        /// that matches the specified <paramref name="itemData"/> value.
        /// If no matching items are found, the method returns -1.
        /// </returns>
        public static int FindItemIndexByItemData(this ComboBox comboBox, int itemData)
        {
            if (comboBox == null)
                throw new ArgumentNullException(nameof(comboBox));

            for (int i = 0; i < comboBox.Items.Count; i++)
            {
                var listItem = comboBox.Items[i] as ListItem;
                // Items that are not ListItem instances are skipped. An empty list falls through
                // to -1.
                if (listItem != null && listItem.ItemData == itemData)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Corrects the <see cref="ComboBox"/>'s drop-down list width to fit its widest item.
        /// </summary>
        /// <param name="comboBox">The <see cref="ComboBox"/> with a <see cref="ComboBox.Items"/> collection,
        /// populated with <see cref="ListItem"/> instances.</param>
        public static void CorrectDropDownWidth(this ComboBox comboBox)
        {
            // A null or empty combo box is silently ignored here rather than rejected, unlike the
            // other helpers.
            if (comboBox == null)
                return;
            if (comboBox.Items.Count == 0)
                return;

            var maxDropDownWidth = 0;
            var itemTextWidth = 0;
            // The scrollbar width is added only when the list holds more items than the drop-down
            // shows at once, because only then is a scrollbar drawn. For example, with
            // MaxDropDownItems 8 and 10 items, every measurement includes it.
            var vScrollBarWidth = comboBox.Items.Count > comboBox.MaxDropDownItems
                ? SystemInformation.VerticalScrollBarWidth : 0;

            foreach (var item in comboBox.Items)
            {
                // measure if the item text runs over the control's width
                itemTextWidth = TextRenderer.MeasureText(item.ToString(), comboBox.Font).Width
                    + vScrollBarWidth; // add the vertical scrollbar's width (if visible)
                if (itemTextWidth > maxDropDownWidth)
                    maxDropDownWidth = itemTextWidth;
            }

            // When no measurement came out above zero, DropDownWidth is left as it was.
            if (maxDropDownWidth > 0)
                comboBox.DropDownWidth = maxDropDownWidth;
        }
    }
}
