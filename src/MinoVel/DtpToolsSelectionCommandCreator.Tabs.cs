using System.Collections.Generic;
using Word = Microsoft.Office.Interop.Word;

namespace MinoVel {
    internal partial class DtpToolsSelectionCommandCreator {
        /// <summary>
        /// The tab stops of a paragraph format as the command editor shows them: the document's
        /// default tab stop (in points, not set by the command) and each tab stop in the default
        /// unit, with Word's position in points kept as its real value under the tab's number
        /// (from 1). Null tab stops give none.
        /// </summary>
        private WordTabEditingSettings GetParaFormatTabEditingSettings(Word.TabStops tabs, float defaultTab, WordMeasurementUnit defaultUnit,
            out List<DtpToolsSelectionCommandRealValue> realValues) {
            var settings = new WordTabEditingSettings { DefaultTabStop = defaultTab };
            realValues = new List<DtpToolsSelectionCommandRealValue>();
            if (tabs == null) {
                return settings;
            }
            for (int i = 1; i <= tabs.Count; i++) {
                Word.TabStop tab = null;
                try {
                    tab = tabs[i];
                    float position = tab.Position;
                    var value = WordMeasurementConvertor.Instance.ConvertFromPointsToUnit(position, defaultUnit);
                    settings.AddTab(new WordTab(value, _valueConvertor.ConvertTabStopAlignmentFromWord(tab.Alignment),
                        _valueConvertor.ConvertTabStopLeaderFromWord(tab.Leader)));
                    realValues.Add(new DtpToolsSelectionCommandRealValue {
                        FormattingType = WordFormattingType.ParagraphTabs, WordValue = position, ConvertedValue = value, ExtraKey = i });
                } finally {
                    if (tab != null) {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(tab);
                    }
                }
            }
            return settings;
        }
    }
}
