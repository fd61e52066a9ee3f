/*
 * Lays out a two-column table in which a heading spanning both columns sits above each pair of
 * formattings, and each formatting gets a check box and a multi-colour selector. The control
 * converts between those controls and a flat list of conversion settings. The getter turns every
 * selected colour of every checked formatting into one setting, the setter spreads a list back
 * over the controls by formatting type, and the constructor ends by loading the factory default
 * profile through that setter.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JaldeNia.UI;

namespace MinoVel
{
    /// <summary>
    /// The formatting-to-revisions settings: for each of the four formattings a check box and the font
    /// colours it applies to. Underlines become insertions and strike-throughs deletions.
    /// </summary>
    internal class WordRevisionFromFormattingOptionsCtl : UserControl
    {
        /// <summary>
        /// The setting's colour value for "any colour" (see WordRevisionFromFormattingConversionSetting).
        /// </summary>
        private const int AnyFontColor = 9999999;

        /// <summary>
        /// Position matters: index i pairs with texts, _checkBoxes and _colorSelectors, and indexes
        /// 0 and 1 (the underlines) become insertions while 2 and 3 become deletions.
        /// </summary>
        private static readonly WordRevisionFormattingType[] Formattings =
        {
            WordRevisionFormattingType.UnderlineSingle, WordRevisionFormattingType.UnderlineDouble,
            WordRevisionFormattingType.CrossedOutSingle, WordRevisionFormattingType.CrossedOutDouble
        };

        private readonly TableLayoutPanel _table = new TableLayoutPanel();
        private readonly CheckBox[] _checkBoxes = new CheckBox[4];
        private readonly ColorSelector[] _colorSelectors = new ColorSelector[4];

        public WordRevisionFromFormattingOptionsCtl()
        {
            string[] texts =
            {
                Properties.Resources.RevConverter_Formatting_Underline, Properties.Resources.RevConverter_Formatting_DoubleUnderline,
                Properties.Resources.RevConverter_Formatting_Strikethrough, Properties.Resources.RevConverter_Formatting_DoubleStrikethrough
            };

            _table.Dock = DockStyle.Fill;
            _table.ColumnCount = 2;
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            for (int i = 0; i < Formattings.Length; i++)
            {
                // Headings go before index 0 and index 2, and spanning both columns makes the
                // following check box start a fresh row in the first column.
                if (i % 2 == 0)
                {
                    var label = new Label()
                    {
                        AutoSize = true,
                        Text = i == 0 ? Properties.Resources.RevConverter_Label_InsertionsAndMovesTo
                            : Properties.Resources.RevConverter_Label_DeletionsAndMovesFrom
                    };
                    _table.Controls.Add(label);
                    _table.SetColumnSpan(label, 2);
                }

                _checkBoxes[i] = new CheckBox() { AutoSize = true, Text = texts[i] };
                _colorSelectors[i] = new ColorSelector() { Dock = DockStyle.Fill, MultipleColors = true };
                WordRevisionFromFormattingConvertionHelpers.InitializeColorSelector(_colorSelectors[i]);
                _table.Controls.Add(_checkBoxes[i]);
                _table.Controls.Add(_colorSelectors[i]);
            }
            Controls.Add(_table);

            // The setter runs only after every check box and selector exists, since it indexes all
            // four.
            ConversionSettings = WordRevisionFromFormattingConvertionHelpers.GetFactoryDefaultProfile().ConversionSettings;
        }

        /// <summary>
        /// One setting for each colour of each checked formatting. Setting it checks the formattings
        /// the list names and selects their colours; a null list clears everything.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<WordRevisionFromFormattingConversionSetting> ConversionSettings
        {
            get
            {
                var settings = new List<WordRevisionFromFormattingConversionSetting>();
                for (int i = 0; i < Formattings.Length; i++)
                {
                    // Unchecked formattings contribute nothing, whatever colours their selector
                    // holds.
                    if (!_checkBoxes[i].Checked) continue;

                    WordRevisionFromFormattingConvertionType revisionType = i < 2
                        ? WordRevisionFromFormattingConvertionType.Insertion : WordRevisionFromFormattingConvertionType.Deletion;
                    foreach (ColorSelector.SelectedColor color in _colorSelectors[i].SelectedColors)
                    {
                        // For example, single underline checked with red and the any-colour choice
                        // yields two settings, one with red's VBA value and one with AnyFontColor;
                        // a colour whose value comes back as -1 adds none.
                        int value = color.Type == ColorSelectorColorType.AnyColor ? AnyFontColor : color.GetVbaColorValue(false);
                        if (value != -1)
                        {
                            settings.Add(new WordRevisionFromFormattingConversionSetting(Formattings[i], revisionType, value));
                        }
                    }
                }
                return settings;
            }
            set
            {
                for (int i = 0; i < Formattings.Length; i++)
                {
                    // A null list leaves every colour list empty, so all boxes end up unchecked.
                    // The revision type stored in a setting is not read here; the getter derives
                    // it again from position.
                    List<int> colors = (value ?? new List<WordRevisionFromFormattingConversionSetting>())
                        .Where(s => s.FormattingType == Formattings[i]).Select(s => s.FontColor).ToList();
                    _checkBoxes[i].Checked = colors.Count > 0;
                    _colorSelectors[i].SelectedColors = colors.Select(ToSelectedColor).ToList();
                }
            }
        }

        /// <summary>
        /// The any-colour value is tested first, then Word's automatic colour (shown as black);
        /// everything else is read as an ordinary VBA colour value.
        /// </summary>
        private static ColorSelector.SelectedColor ToSelectedColor(int fontColor)
        {
            if (fontColor == AnyFontColor)
            {
                return new ColorSelector.SelectedColor(ColorSelectorColorType.AnyColor, Color.Transparent);
            }
            if (fontColor == ColorSelector.AutomaticColorValue)
            {
                return new ColorSelector.SelectedColor(ColorSelectorColorType.AutomaticFontColor, Color.Black);
            }
            return new ColorSelector.SelectedColor(ColorSelectorColorType.NormalColor, ColorSelector.VbaColorValueToColor(fontColor));
        }
    }
}
