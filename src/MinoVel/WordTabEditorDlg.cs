/*
 * Loads a WordTabEditingSettings into check boxes, a text box and a grid, and builds a new
 * settings object from those controls when OK is clicked. The TabEditingSettings setter shows the
 * stored default tab stop, held in points, in Word's unit. TryReadSettings parses the text back
 * through TryParseValue. It converts the default tab stop to points, while each custom tab
 * position goes to AddTab in the unit that was typed. Alignment and leader cells are matched to
 * the static enum arrays by list index. Invalid input shows a message and keeps the dialog open.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace MinoVel
{
    /// <summary>
    /// Edits the tab stops a DTP command sets on paragraphs (WordTabEditingSettings): clear all,
    /// the default tab stop and the custom tab stops. Positions are typed with their unit ("1.5 cm");
    /// a bare number is in Word's measurement unit.
    /// </summary>
    internal partial class WordTabEditorDlg : Form
    {
        /// <summary>
        /// Kept in the same order as the localized items the constructor adds to colAlignment and
        /// colLeader, because a combo item's index picks the enum here and the reverse.
        /// </summary>
        private static readonly WordTabAlignment[] Alignments = { WordTabAlignment.Left, WordTabAlignment.Center, WordTabAlignment.Right, WordTabAlignment.Decimal, WordTabAlignment.Bar };
        private static readonly WordTabLeader[] Leaders = { WordTabLeader.None, WordTabLeader.Dots, WordTabLeader.Dashes, WordTabLeader.Underscores, WordTabLeader.MiddleDots };

        /// <summary>
        /// OnOkClick replaces this with a new instance rather than changing the one the caller
        /// passed in.
        /// </summary>
        private WordTabEditingSettings _settings;

        public WordTabEditorDlg()
        {
            InitializeComponent();
            this.colAlignment.Items.AddRange(
                Properties.Resources.Formatting_Para_TabAlignment_Option_Left, Properties.Resources.Formatting_Para_TabAlignment_Option_Center,
                Properties.Resources.Formatting_Para_TabAlignment_Option_Right, Properties.Resources.Formatting_Para_TabAlignment_Option_Decimal,
                Properties.Resources.Formatting_Para_TabAlignment_Option_Bar);
            this.colLeader.Items.AddRange(
                Properties.Resources.Formatting_Para_TabLeader_Option_None, Properties.Resources.Formatting_Para_TabLeader_Option_Dots,
                Properties.Resources.Formatting_Para_TabLeader_Option_Dashes, Properties.Resources.Formatting_Para_TabLeader_Option_Underscores,
                Properties.Resources.Formatting_Para_TabLeader_Option_MiddleDots);
            // A new grid row starts with the first item of each list, Left alignment and no
            // leader.
            this.gridTabs.DefaultValuesNeeded += (sender, e) =>
            {
                e.Row.Cells[this.colAlignment.Index].Value = this.colAlignment.Items[0];
                e.Row.Cells[this.colLeader.Index].Value = this.colLeader.Items[0];
            };
            this.chkSetTabDefaults.CheckedChanged += (sender, e) => this.txtDefaultTabStop.Enabled = this.chkSetTabDefaults.Checked;
            this.chkModify.CheckedChanged += (sender, e) => this.gridTabs.Enabled = this.chkModify.Checked;
            this.btnOK.Click += OnOkClick;
            // Setting the property here fills the controls, so the dialog shows consistent
            // defaults even if the caller never sets it.
            TabEditingSettings = new WordTabEditingSettings();
        }

        /// <summary>
        /// The settings shown; after OK, a new instance with what the user set.
        /// </summary>
        public WordTabEditingSettings TabEditingSettings
        {
            get { return _settings; }
            set
            {
                if (value == null) throw new ArgumentNullException("value");
                _settings = value;
                this.chkClearAll.Checked = value.ClearAllTabStops;
                this.chkSetTabDefaults.Checked = value.SetDefaultTabStops;
                // The default tab stop is stored in points and shown in Word's unit. For example,
                // 36 points shows as 1.27 cm when Word uses centimetres.
                this.txtDefaultTabStop.Text = value.SetDefaultTabStops ? FormatValue(ConvertFromPoints(value.DefaultTabStop)) : string.Empty;
                this.txtDefaultTabStop.Enabled = value.SetDefaultTabStops;
                this.chkModify.Checked = value.CustomTabs.Count > 0;
                this.gridTabs.Enabled = this.chkModify.Checked;
                this.gridTabs.Rows.Clear();
                foreach (WordTab tab in value.CustomTabs)
                {
                    // Array.IndexOf gives -1 for an enum value missing from the array, and
                    // Math.Max turns that into the first item.
                    this.gridTabs.Rows.Add(FormatValue(tab.Position),
                        this.colAlignment.Items[Math.Max(0, Array.IndexOf(Alignments, tab.Alignment))],
                        this.colLeader.Items[Math.Max(0, Array.IndexOf(Leaders, tab.Leader))]);
                }
            }
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            WordTabEditingSettings settings;
            // Commits a cell still being edited; otherwise its typed text would be missing from
            // the cell values TryReadSettings reads.
            this.gridTabs.EndEdit();
            if (!TryReadSettings(out settings))
            {
                MessageBox.Show(Properties.Resources._Std_Message_InvalidOptions, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Reached only after a successful read, so a failed read leaves _settings and
            // DialogResult as they were.
            _settings = settings;
            DialogResult = DialogResult.OK;
        }

        private bool TryReadSettings(out WordTabEditingSettings settings)
        {
            settings = new WordTabEditingSettings { ClearAllTabStops = this.chkClearAll.Checked, SetDefaultTabStops = this.chkSetTabDefaults.Checked };
            WordMeasurementValue value;
            if (settings.SetDefaultTabStops)
            {
                // The default tab stop must be positive, while the custom positions below allow
                // zero.
                if (!TryParseValue(this.txtDefaultTabStop.Text, out value) || value.Value <= 0)
                {
                    return false;
                }
                settings.DefaultTabStop = WordMeasurementConvertor.Instance.ConvertToUnit(value, WordMeasurementUnit.Points).Value;
            }
            // With the Modify box unchecked, the result carries no custom tabs even if the grid
            // still holds rows.
            if (!this.chkModify.Checked)
            {
                return true;
            }
            foreach (DataGridViewRow row in this.gridTabs.Rows)
            {
                // Skips the grid's empty placeholder row at the bottom, which holds no tab.
                if (row.IsNewRow)
                {
                    continue;
                }
                if (!TryParseValue(Convert.ToString(row.Cells[this.colPosition.Index].Value), out value) || value.Value < 0)
                {
                    return false;
                }
                // A cell value not among the items gives -1 and falls back to the first entry of
                // the array.
                int alignment = Math.Max(0, this.colAlignment.Items.IndexOf(row.Cells[this.colAlignment.Index].Value));
                int leader = Math.Max(0, this.colLeader.Items.IndexOf(row.Cells[this.colLeader.Index].Value));
                settings.AddTab(value, Alignments[alignment], Leaders[leader]);
            }
            return true;
        }

        private static bool TryParseValue(string text, out WordMeasurementValue value)
        {
            float number;
            value = WordMeasurementValue.Zero;
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }
            // A bare number is parsed in the current culture and takes DefaultUnit. For example,
            // "1,5" in a culture with a decimal comma becomes 1.5 in Word's unit. Any other text
            // must carry its own unit for WordMeasurementValue.Parse.
            if (float.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out number))
            {
                value = new WordMeasurementValue(number, DefaultUnit);
                return true;
            }
            try
            {
                value = WordMeasurementValue.Parse(text, CultureInfo.CurrentCulture);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        private static string FormatValue(WordMeasurementValue value)
        {
            // Rounds to two decimals before formatting, so 1.2699 cm shows as 1.27 cm.
            return new WordMeasurementValue((float)Math.Round(value.Value, 2), value.Unit).ToString();
        }

        private static WordMeasurementValue ConvertFromPoints(float points)
        {
            return WordMeasurementConvertor.Instance.ConvertFromPointsToUnit(points, DefaultUnit);
        }

        /// <summary>
        /// Word's measurement unit; points when no Word application is set.
        /// </summary>
        private static WordMeasurementUnit DefaultUnit
        {
            get
            {
                try
                {
                    // Not cached: each use of DefaultUnit asks the convertor again.
                    return WordMeasurementConvertor.Instance.GetDefaultUnit();
                }
                catch (InvalidOperationException)
                {
                    return WordMeasurementUnit.Points;
                }
            }
        }
    }
}
