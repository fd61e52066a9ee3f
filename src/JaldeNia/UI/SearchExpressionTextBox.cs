/*
 * Wraps an inner TextBox and two step buttons in one user control whose height follows the text
 * box's preferred height. Each button click changes FontSizeDifference by one, writes it to the
 * registry once SetRegistrySettings has given a location, and then raises TextSizeChanged. Every
 * change of mode, step or control font goes through UpdateTextFont, which rebuilds the inner font,
 * resets the height and lays the children out again. OnLayout puts the text box on the left and
 * stacks the two buttons in a 22-pixel column on the right. Text, selection and focus pass
 * straight through to the inner box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace JaldeNia.UI
{
    /// <summary>
    /// The text box of a search or replacement expression, with two small buttons that make its
    /// text larger or smaller. The size step (FontSizeDifference) can be kept in the registry; a
    /// regex shows in a fixed-width font.
    /// </summary>
    internal class SearchExpressionTextBox : UserControl
    {
        /// <summary>
        /// Texts the host sets in its own language.
        /// </summary>
        internal class SearchExpressionTextBoxLocalizableStrings
        {
            /// <summary>
            /// The control whose tooltips are refreshed whenever a tip text is set here.
            /// </summary>
            private readonly SearchExpressionTextBox _owner;
            private string _increaseTip, _decreaseTip;

            public SearchExpressionTextBoxLocalizableStrings(SearchExpressionTextBox owner)
            {
                _owner = owner;
            }

            public string IncreaseFontSizeButtonTip
            {
                get { return _increaseTip; }
                // Setting a tip refreshes the tooltips at once, so texts and ToolTipControl may be
                // set in either order; the later of the two applies the texts.
                set { _increaseTip = value; _owner.UpdateTooltips(); }
            }

            public string DecreaseFontSizeButtonTip
            {
                get { return _decreaseTip; }
                set { _decreaseTip = value; _owner.UpdateTooltips(); }
            }
        }

        /// <summary>
        /// Upper bound of FontSizeDifference; the lower bound, -4, is written in its setter.
        /// </summary>
        private const int MaxFontSizeDifference = 12;

        private readonly TextBox _textBox = new TextBox();
        private readonly Button _btnIncrease = new Button();
        private readonly Button _btnDecrease = new Button();
        private SearchExpressionTextBoxMode _mode;
        /// <summary>
        /// Always within -4 to 12, because only the FontSizeDifference setter writes it.
        /// </summary>
        private int _fontSizeDifference;
        private ToolTip _toolTip;
        /// <summary>
        /// Registry location given by SetRegistrySettings; while the value name or key path is
        /// empty, SaveRegistrySettings writes nothing.
        /// </summary>
        private string _regValueName, _regKeyPath;
        private RegistryHive _regHive = RegistryHive.CurrentUser;

        /// <summary>
        /// Hides the inherited event; the constructor raises this one from the inner box's
        /// TextChanged, with this control as sender.
        /// </summary>
        public new event EventHandler<EventArgs> TextChanged;

        /// <summary>
        /// Raised only by the two buttons, after the new step is stored; setting FontSizeDifference
        /// in code or reading it from the registry does not raise it.
        /// </summary>
        public event EventHandler<EventArgs> TextSizeChanged;

        public SearchExpressionTextBox()
        {
            // Created before anything else, so UpdateTooltips, which its setters call, can always
            // read it.
            LocalizableStrings = new SearchExpressionTextBoxLocalizableStrings(this);

            InitButton(_btnIncrease, "A+", 1);
            InitButton(_btnDecrease, "A-", -1);
            _textBox.TextChanged += (sender, e) => TextChanged?.Invoke(this, e);
            Controls.Add(_textBox);
            Controls.Add(_btnIncrease);
            Controls.Add(_btnDecrease);
            // Gives the inner box its first font and sets this control's height from it.
            UpdateTextFont();
        }

        private void InitButton(Button button, string text, int step)
        {
            button.Text = text;
            button.FlatStyle = FlatStyle.Flat;
            // The caption font is fixed, so the buttons keep their size when the control's font or
            // step changes.
            button.Font = new Font(FontFamily.GenericSansSerif, 6.5f);
            // The buttons stay out of the tab order, so tabbing reaches only the text box.
            button.TabStop = false;
            button.Click += (sender, e) =>
            {
                // The setter clamps the value, so a click past a limit leaves it at -4 or 12 but
                // still saves and raises TextSizeChanged.
                FontSizeDifference += step;
                SaveRegistrySettings();
                TextSizeChanged?.Invoke(this, EventArgs.Empty);
            };
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SearchExpressionTextBoxLocalizableStrings LocalizableStrings { get; private set; }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedText
        {
            get { return _textBox.SelectedText; }
            set { _textBox.SelectedText = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionStart
        {
            get { return _textBox.SelectionStart; }
            set { _textBox.SelectionStart = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionLength
        {
            get { return _textBox.SelectionLength; }
            set { _textBox.SelectionLength = value; }
        }

        [DefaultValue(SearchExpressionTextBoxMode.Text)]
        public SearchExpressionTextBoxMode Mode
        {
            get { return _mode; }
            set { _mode = value; UpdateTextFont(); }
        }

        /// <summary>
        /// Points added to the control's font size for the text, from -4 to 12.
        /// </summary>
        [DefaultValue(0)]
        public int FontSizeDifference
        {
            get { return _fontSizeDifference; }
            set
            {
                // Clamped to -4..12; for example, 15 becomes 12 and -7 becomes -4.
                _fontSizeDifference = System.Math.Max(-4, System.Math.Min(MaxFontSizeDifference, value));
                UpdateTextFont();
            }
        }

        /// <summary>
        /// Null means the buttons show no tooltips; assigning a ToolTip applies the current tip
        /// texts to it.
        /// </summary>
        [DefaultValue(null)]
        public ToolTip ToolTipControl
        {
            get { return _toolTip; }
            set { _toolTip = value; UpdateTooltips(); }
        }

        /// <summary>
        /// Reads FontSizeDifference from hive\keyPath\valueName (when there) and keeps later
        /// changes there.
        /// </summary>
        public void SetRegistrySettings(string valueName, string keyPath, RegistryHive hive = RegistryHive.CurrentUser)
        {
            // Stored before reading, so later button clicks save to the same place.
            _regValueName = valueName;
            _regKeyPath = keyPath;
            _regHive = hive;

            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            using (RegistryKey key = baseKey.OpenSubKey(keyPath))
            {
                // A missing key or value leaves FontSizeDifference as it is.
                object value = key == null ? null : key.GetValue(valueName);
                // Only a value read back as int, as a DWORD is, gets used; the setter then clamps
                // it, so a stored 20 becomes 12.
                if (value is int) FontSizeDifference = (int)value;
            }
        }

        private void SaveRegistrySettings()
        {
            if (string.IsNullOrEmpty(_regValueName) || string.IsNullOrEmpty(_regKeyPath)) return;

            // CreateSubKey opens the key, or creates it along with any missing parent keys.
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(_regHive, RegistryView.Default))
            using (RegistryKey key = baseKey.CreateSubKey(_regKeyPath))
            {
                key.SetValue(_regValueName, _fontSizeDifference, RegistryValueKind.DWord);
            }
        }

        private void UpdateTooltips()
        {
            if (_toolTip == null) return;

            _toolTip.SetToolTip(_btnIncrease, LocalizableStrings.IncreaseFontSizeButtonTip);
            _toolTip.SetToolTip(_btnDecrease, LocalizableStrings.DecreaseFontSizeButtonTip);
        }

        private void UpdateTextFont()
        {
            // Regex mode takes the generic monospace family; text mode keeps the family of the
            // control's own font.
            FontFamily family = _mode == SearchExpressionTextBoxMode.Regex ? FontFamily.GenericMonospace : Font.FontFamily;
            // The size is the control font's size plus the step, never below 4 points: a 9-point
            // font with step -4 gives 5, and a 6-point font with step -4 gives 4 rather than 2.
            _textBox.Font = new Font(family, System.Math.Max(4f, Font.SizeInPoints + _fontSizeDifference), FontStyle.Regular, GraphicsUnit.Point);
            // The control takes the inner box's height, so the box is neither clipped nor followed
            // by empty space.
            Height = _textBox.PreferredHeight;
            PerformLayout();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            UpdateTextFont();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            int buttonWidth = 22;
            // The increase button gets the top half and the decrease button the rest; a height of
            // 21 splits into 10 and 11 pixels.
            int half = ClientSize.Height / 2;
            // The text box keeps at least 20 pixels of width, even when that pushes the buttons
            // past the right edge.
            _textBox.SetBounds(0, 0, System.Math.Max(20, ClientSize.Width - buttonWidth), ClientSize.Height);
            _btnIncrease.SetBounds(_textBox.Right, 0, buttonWidth, half);
            _btnDecrease.SetBounds(_textBox.Right, half, buttonWidth, ClientSize.Height - half);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Focus given to the user control is passed on to the inner box, so typing goes there.
            _textBox.Focus();
        }
    }
}
