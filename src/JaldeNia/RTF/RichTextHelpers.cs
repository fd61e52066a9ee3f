using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace JaldeNia.RTF
{
    /// <summary>
    /// Содержит вспомогательные методы и расширения для работы с элементом управления RichTextBox.
    /// </summary>
    public static class RichTextHelpers
    {
        /// <summary>
        /// Вспомогательный статический метод для генерации RTF-кода для морфологии.
        /// Теперь обрабатывает сложный случай с тремя колонками.
        /// </summary>
        public static string GenerateMorphologyRtf(string fixedPart, string variablePart, string frozenPart, bool isFixed, string fontName, float fontSize, Color defaultForeColor)
        {
            // With no fixed part, nothing is generated, even when a variable or frozen part is
            // present.
            if (fixedPart == null || fixedPart.Length == 0) { return string.Empty; }

            // Логика для placeholder `_`
            if (!isFixed)
            {
                // When the pattern is not fixed, an empty variable part becomes "_" so that a
                // highlighted placeholder run still appears.
                if (string.IsNullOrEmpty(variablePart)) { variablePart = "_"; }
            }
            else // Если шаблон фиксированный
            {
                // A fixed pattern never gets a highlighted run, whatever variable part was passed
                // in.
                variablePart = ""; // Переменная часть не нужна
            }

            var rtfGenerator = new SimpleRtfGenerator();
            rtfGenerator.FontName = "Arial";
            rtfGenerator.FontSize = fontSize;
            rtfGenerator.DefaultForeColor = defaultForeColor; // Оригинальный цвет для фиксированной части

            // Добавляем цвета в таблицу цветов генератора
            rtfGenerator.AddColor(255, 0, 0);   // Красный (colorIndex=1)
            // The order of these AddColor calls fixes the indices used by the highlighted run
            // below: red is added first and yellow second, so reordering them would swap the
            // colours that index 1 and index 2 point to.
            rtfGenerator.AddColor(255, 255, 0); // Желтый (colorIndex=2)

            // Добавляем фрагмент 1: fixedPart (первый)
            // Используем defaultForeColor для фиксированных частей
            rtfGenerator.AddRun(fixedPart, false, false, false, 0, 0);

            // Добавляем фрагмент 2: variablePart (второй) - только если есть содержимое
            if (!string.IsNullOrEmpty(variablePart))
            {
                // Indices 1 and 2 must match the order of the AddColor calls above.
                rtfGenerator.AddRun(variablePart, true, false, true, 1, 2); // red=true, yellow=true, colorIndex=1 (red), highlightColorIndex=2 (yellow)
            }

            // Добавляем фрагмент 3: frozenPart (третий) - только если есть содержимое
            if (!string.IsNullOrEmpty(frozenPart))
            {
                // Используем defaultForeColor для фиксированных частей
                rtfGenerator.AddRun(frozenPart, false, false, false, 0, 0);
            }

            // Генерируем полный RTF-документ
            return rtfGenerator.GetRtf();
        }

        /// <summary>
        /// Применяет эффект надстрочного знака к выделенному тексту в элементе RichTextBox.
        /// </summary>
        /// <param name="richTextbox">Элемент RichTextBox, в котором применяется эффект.</param>
        /// <exception cref="ArgumentNullException">Выбрасывается, если richTextbox равен null.</exception>
        public static void SuperscriptSelection(this RichTextBox richTextbox)
        {
            if (richTextbox == null)
            {
                throw new ArgumentNullException(nameof(richTextbox));
            }

            // Сохраняем оригинальный размер шрифта
            var originalFontSize = richTextbox.Font.Size;

            // Создаем новый шрифт с уменьшенным размером для надстрочного знака
            var smallerFont = new Font(richTextbox.Font.FontFamily, originalFontSize * 0.75f);

            // Устанавливаем смещение для надстрочного знака (поднимаем вверх)
            var offset = (int)(originalFontSize * 0.5);

            // Применяем изменения к выделенному тексту
            richTextbox.SelectionCharOffset = offset; // Положительное значение поднимает текст вверх
            // Size and offset come from the control's base Font, not the current selection font.
            // At 12pt this gives a 9pt font raised by 6; at 9pt the offset truncates from 4.5 to
            // 4. Applying it twice does not shrink the text further.
            richTextbox.SelectionFont = smallerFont;
        }

        /// <summary>
        /// Применяет эффект подстрочного знака к выделенному тексту в элементе RichTextBox.
        /// </summary>
        /// <param name="richTextbox">Элемент RichTextBox, в котором применяется эффект.</param>
        /// <exception cref="ArgumentNullException">Выбрасывается, если richTextbox равен null.</exception>
        public static void SubscriptSelection(this RichTextBox richTextbox)
        {
            if (richTextbox == null)
            {
                throw new ArgumentNullException(nameof(richTextbox));
            }

            // Сохраняем оригинальный размер шрифта
            var originalFontSize = richTextbox.Font.Size;

            // Создаем новый шрифт с уменьшенным размером для подстрочного знака
            var smallerFont = new Font(richTextbox.Font.FontFamily, originalFontSize * 0.75f);

            // Устанавливаем смещение для подстрочного знака (опускаем вниз)
            var offset = (int)(originalFontSize * 0.5);

            // Применяем изменения к выделенному тексту
            richTextbox.SelectionCharOffset = -offset; // Отрицательное значение опускает текст вниз
            // This uses the same sizing as superscript, but the offset is negated: at 12pt the
            // text is lowered by 6 with a 9pt font.
            richTextbox.SelectionFont = smallerFont;
        }
    }
}
