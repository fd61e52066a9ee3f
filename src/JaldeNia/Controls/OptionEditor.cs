using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JaldeNia.UI;

namespace JaldeNia.Controls
{
    /// <summary>
    /// A panel of option controls built in code: check boxes, labels, text boxes, drop-down lists
    /// and highlight colour pickers, stacked in rows, each parameter read and written through
    /// Values by its name. The first check box added is the main switch: while it is unchecked,
    /// the controls not added with allowEditAlways are disabled. A check box's dependent controls
    /// are enabled only while it is checked.
    /// </summary>
    internal class OptionEditor : UserControl
    {
        /// <summary>
        /// The parameter values by name: a bool for a check box, a string for a text box, the
        /// item's int for a drop-down list and the WdColorIndex for a colour picker (0 for none).
        /// </summary>
        internal class OptionValues
        {
            private readonly OptionEditor _editor;

            public OptionValues(OptionEditor editor)
            {
                _editor = editor;
            }

            public object this[string paramName]
            {
                get { return _editor.GetValue(_editor.GetOption(paramName).Control); }
                set
                {
                    _editor._changing = true;
                    try
                    {
                        _editor.SetValue(_editor.GetOption(paramName).Control, value);
                    }
                    finally
                    {
                        _editor._changing = false;
                    }
                    _editor.UpdateEnabledStates();
                }
            }
        }

        /// <summary>
        /// A control with its place and its enabling rules.
        /// </summary>
        private class Option
        {
            public string Name;
            public Control Control;
            public bool AllowEditAlways;
            public bool EnableByDefault = true;
            public string[] DependentControls;
            public bool SameRowAsNext;
            public bool Stretch;
        }

        private readonly List<Option> _options = new List<Option>();
        private bool _changing;

        public event EventHandler<EventArgs> ParamValueChanged;

        public OptionEditor()
        {
            Values = new OptionValues(this);
        }

        public OptionValues Values { get; private set; }

        protected static List<Tuple<int, string>> GetComboBoxItemList<TEnumType>(TEnumType[] enumValues,
            Func<TEnumType, string> enumConverter, bool addItemNumbering = false) where TEnumType : struct, IConvertible
        {
            return ListHelpers.GetComboBoxItemList(enumValues, enumConverter, addItemNumbering);
        }

        protected virtual void OnParamValueChanged()
        {
            if (_changing) return;

            ParamValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <param name="indentLevel">Pixels above the control.</param>
        /// <param name="rightIndent">Pixels the control is moved right.</param>
        /// <param name="allowEditAlways">Whether the control stays enabled while the main check box is unchecked.</param>
        /// <param name="dependentControls">Names of the controls enabled only while this box is checked.</param>
        /// <param name="toolTip">A tooltip text for the box.</param>
        /// <param name="indentNextRow">False to put the next control on the same row, right of this one.</param>
        /// <param name="bold">Whether the text is bold.</param>
        /// <param name="width">A fixed width; 0 sizes the box to its text.</param>
        /// <param name="stretch">Whether the box reaches the right edge.</param>
        protected void AddCheckbox(string paramName, string text, bool defaultValue, bool enableByDefault, int indentLevel, int rightIndent,
            bool allowEditAlways, string[] dependentControls = null, string toolTip = null, bool indentNextRow = true, bool bold = false,
            int width = 0, bool stretch = false)
        {
            var checkBox = new CheckBox { Text = text, Checked = defaultValue, AutoSize = width <= 0 && !stretch };
            if (width > 0) checkBox.Width = width;
            if (bold) checkBox.Font = new Font(Font, FontStyle.Bold);
            if (!string.IsNullOrEmpty(toolTip)) new ToolTip().SetToolTip(checkBox, toolTip);
            checkBox.CheckedChanged += (sender, e) => { UpdateEnabledStates(); OnParamValueChanged(); };
            Add(new Option { Name = paramName, Control = checkBox, EnableByDefault = enableByDefault, AllowEditAlways = allowEditAlways,
                DependentControls = dependentControls, SameRowAsNext = !indentNextRow, Stretch = stretch }, indentLevel, rightIndent);
        }

        protected void AddLabel(string paramName, string text, int indentLevel, int rightIndent)
        {
            Add(new Option { Name = paramName, Control = new Label { Text = text, AutoSize = true }, Stretch = false }, indentLevel, rightIndent);
        }

        protected void AddTextbox(string paramName, string defaultValue, int indentLevel, int rightIndent, bool allowEditAlways = false,
            int width = 0, bool stretch = true)
        {
            var textBox = new TextBox { Text = defaultValue };
            if (width > 0) textBox.Width = width;
            textBox.TextChanged += (sender, e) => OnParamValueChanged();
            Add(new Option { Name = paramName, Control = textBox, AllowEditAlways = allowEditAlways, Stretch = stretch && width <= 0 }, indentLevel, rightIndent);
        }

        protected void AddCombobox(string paramName, List<Tuple<int, string>> items, int defaultValue, int indentLevel, int rightIndent,
            bool allowEditAlways = false, bool bold = false, int width = 0, bool stretch = true)
        {
            var comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            if (width > 0) comboBox.Width = width;
            if (bold) comboBox.Font = new Font(Font, FontStyle.Bold);
            foreach (var item in items) comboBox.Items.Add(new ListItem(item.Item2, item.Item1));
            comboBox.SelectItemByItemData(defaultValue, true);
            comboBox.SelectedIndexChanged += (sender, e) => OnParamValueChanged();
            Add(new Option { Name = paramName, Control = comboBox, AllowEditAlways = allowEditAlways, Stretch = stretch && width <= 0 }, indentLevel, rightIndent);
        }

        /// <param name="defaultValue">A WdColorIndex; 0 or less for no colour.</param>
        protected void AddHighlightColorSelector(string paramName, int indentLevel, int rightIndent, int defaultValue, bool allowEditAlways,
            bool useDoNotHighlight, bool useHighlightColorAny, bool bold, int width, bool stretch)
        {
            var picker = new WordColorPickerComboBox { Mode = ColorSelectorMode.WordHighlightColors, UseDoNotHighlight = useDoNotHighlight,
                UseHighlightColorAny = useHighlightColorAny };
            if (width > 0) picker.Width = width;
            if (bold) picker.Font = new Font(Font, FontStyle.Bold);
            SetValue(picker, defaultValue);
            picker.SelectedIndexChanged += (sender, e) => OnParamValueChanged();
            Add(new Option { Name = paramName, Control = picker, AllowEditAlways = allowEditAlways, Stretch = stretch && width <= 0 }, indentLevel, rightIndent);
        }

        private void Add(Option option, int topMargin, int leftMargin)
        {
            option.Control.Margin = new Padding(leftMargin, topMargin, 0, 2);
            option.Control.Enabled = option.EnableByDefault;
            _options.Add(option);
            Controls.Add(option.Control);
            UpdateEnabledStates();
            PerformLayout();
        }

        private Option GetOption(string paramName)
        {
            Option option = _options.FirstOrDefault(o => o.Name == paramName);
            if (option == null) throw new ArgumentOutOfRangeException("paramName", paramName);
            return option;
        }

        private object GetValue(Control control)
        {
            if (control is CheckBox) return ((CheckBox)control).Checked;
            if (control is WordColorPickerComboBox)
            {
                var color = ((WordColorPickerComboBox)control).SelectedColors;
                return color == null ? 0 : System.Math.Max(0, color.GetVbaColorValue(true));
            }
            if (control is ComboBox) return ((ComboBox)control).GetSelectedItemData();
            return control.Text;
        }

        private void SetValue(Control control, object value)
        {
            if (control is CheckBox)
            {
                ((CheckBox)control).Checked = Convert.ToBoolean(value);
            }
            else if (control is WordColorPickerComboBox)
            {
                var picker = (WordColorPickerComboBox)control;
                int colorIndex = Convert.ToInt32(value);
                ColorSelectorColorType type = colorIndex > 0 ? ColorSelectorColorType.NormalColor
                    : picker.UseDoNotHighlight ? ColorSelectorColorType.DoNotHighlight : ColorSelectorColorType.AnyColor;
                picker.SelectedColors = new WordColorPickerComboBox.SelectedColor(type, ColorSelector.WordColorIndexToColor(colorIndex));
            }
            else if (control is ComboBox)
            {
                ((ComboBox)control).SelectItemByItemData(Convert.ToInt32(value), true);
            }
            else
            {
                control.Text = Convert.ToString(value);
            }
        }

        private void UpdateEnabledStates()
        {
            var main = _options.Select(o => o.Control).OfType<CheckBox>().FirstOrDefault();
            bool mainOn = main == null || main.Checked;
            var disabledByDependency = new HashSet<string>(_options.Where(o => o.DependentControls != null && !((CheckBox)o.Control).Checked)
                .SelectMany(o => o.DependentControls));
            foreach (Option option in _options)
            {
                if (option.Control == main) continue;

                option.Control.Enabled = option.EnableByDefault && (mainOn || option.AllowEditAlways) && !disabledByDependency.Contains(option.Name);
            }
        }

        /// <summary>
        /// Stacks the controls in rows, each under the lowest control of the row above; a
        /// stretching control reaches the right edge. The panel's height follows the last row.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            int rowTop = Padding.Top, rowBottom = Padding.Top, x = Padding.Left;
            bool sameRow = false;
            foreach (Option option in _options)
            {
                Control control = option.Control;
                if (!sameRow)
                {
                    rowTop = rowBottom;
                    x = Padding.Left;
                }
                int left = x + control.Margin.Left;
                int maxWidth = System.Math.Max(20, ClientSize.Width - Padding.Right - left);
                if (option.Stretch)
                {
                    control.Width = maxWidth;
                }
                else if (control is Label || control is CheckBox)
                {
                    control.MaximumSize = new Size(maxWidth, 0);
                }
                control.Location = new Point(left, rowTop + control.Margin.Top);
                rowBottom = System.Math.Max(sameRow ? rowBottom : 0, control.Bottom + control.Margin.Bottom);
                x = control.Right + control.Margin.Right + 4;
                sameRow = option.SameRowAsNext;
            }
            int height = rowBottom + Padding.Bottom;
            if (Height != height) Height = height;
        }
    }
}
