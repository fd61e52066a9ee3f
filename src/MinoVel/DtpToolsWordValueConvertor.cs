using System.Drawing;
using Microsoft.Office.Interop.Word;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using JaldeNia.Math;
using JaldeNia.Office.Word;
using JaldeNia.UI;
using static JaldeNia.UI.WordColorPickerComboBox;


namespace MinoVel
{
    /// <summary>
    /// Conversion utilities for values between Word VBA and TransTool's
    /// properties binding controls
    /// </summary>
    internal class DtpToolsWordValueConvertor
    {
        #region Bind-related methods to convert word vba objects into and from JaldeNia custom control bind-related objects
        public Application WordApp { get; set; }

        /// <summary>
        /// Starts at the enum's default value, so conversions that need it throw on first use until
        /// a valid unit is assigned.
        /// </summary>
        private WordMeasurementUnit _defaultWordUnit;
        private bool _checkDefaultUnit = true;

        /// <summary>
        /// Configurable default measurement value used when the WordDocument default
        /// unit is a character unit and conversion to an absolute unit (like points)
        /// is needed, or when the measurement unit saved in Options is different from
        /// Pixels (when pixels are supported) and centimeters
        /// </summary>
        public WordMeasurementUnit DefaultWordUnit {
            get { return _defaultWordUnit; }
            set {
                // Rejects any value that is not a named enum member, plus the units that cannot
                // serve as an absolute fallback: Undefined, Characters and Pixels.
                if (!Enum.IsDefined(typeof(WordMeasurementUnit), value) ||
                    value == WordMeasurementUnit.Undefined ||
                    value == WordMeasurementUnit.Characters ||
                    value == WordMeasurementUnit.Pixels) {
                        throw new ArgumentOutOfRangeException("value");
                }
                    _defaultWordUnit = value;
                    // Re-arms the one-shot validation in ThrowIfInvalidDefaultUnit so the next
                    // conversion checks the new unit.
                    _checkDefaultUnit = true;
            }
        }

        /// <summary>
        /// Convert tab stop position value from Word to DisplayUnit
        /// using DefaultWordUnit for conversion.
        ///
        /// Only Points, Centimeters and Inches are supported by DefaultWordUnit.
        /// If other units are set, exception is thrown when conversion is needed.
        /// (e.g. the WordDocument.EditDefautlUnits setting holds character measurement type
        /// while the line spacing property holds a line-absolute value)
        /// </summary>
        /// <param name="tabStopPosition">Tab stop position from a Word.TabStop property in points unit</param>
        /// <returns>Bind-related object holding converted value</returns>
        public WordMeasurementValue ConvertTabStopPositionFromWord(float tabStopPosition)
        {
            // DefaultWordUnit must be valid for the first conversion after it is set; Word
            // supplies the position in points.
            ThrowIfInvalidDefaultUnit();
            return WordMeasurementConvertor.Instance.ConvertFromPointsToUnit(tabStopPosition, DefaultWordUnit);
        }

        /// <summary>
        /// Convert tab stop position value from DisplayUnit to Word
        /// using Points for conversion.
        /// </summary>
        /// <param name="tabStopPosition">Positioning of a tabstop (valid values: [-1584, 1584])</param>
        /// <returns>Value in points for a Word.TabStops.Add() argument</returns>
        public float ConvertTabStopPositionToWord(WordMeasurementValue tabStopPosition)
        {
            // The result is in points, whatever unit the display value uses.
            return WordMeasurementConvertor.Instance.ConvertToUnit(tabStopPosition, WordMeasurementUnit.Points).Value;
        }

        /// <summary>
        /// Convert tab stop alignment value from Word attribute value to
        /// applicable display attribute value
        /// </summary>
        /// <param name="tabStopAlignment">Word attribute value</param>
        /// <returns>Tab stop alignment type for presentation</returns>
        public WordTabAlignment ConvertTabStopAlignmentFromWord(WdTabAlignment tabStopAlignment)
        {
            switch (tabStopAlignment)
            {
                case WdTabAlignment.wdAlignTabDecimal:
                    return WordTabAlignment.Decimal;
                case WdTabAlignment.wdAlignTabBar:
                    return WordTabAlignment.Bar;
                case WdTabAlignment.wdAlignTabCenter:
                    return WordTabAlignment.Center;
                case WdTabAlignment.wdAlignTabRight:
                    return WordTabAlignment.Right;
                // Any alignment not listed, including Left and List, shows as Left.
                default:
                    return WordTabAlignment.Left;
            }
        }

        /// <summary>
        /// Convert tab stop alignment value from application's display value to
        /// word's expected attribute value
        /// </summary>
        /// <param name="tabStopAlignment">Tab stop alignment type from display logic</param>
        /// <returns>Value usable within Word.TabStops.Add() method call</returns>
        public WdTabAlignment ConvertTabStopAlignmentToWord(WordTabAlignment tabStopAlignment)
        {
            switch (tabStopAlignment)
            {
                case WordTabAlignment.Decimal:
                    return WdTabAlignment.wdAlignTabDecimal;
                case WordTabAlignment.Bar:
                    return WdTabAlignment.wdAlignTabBar;
                case WordTabAlignment.Center:
                    return WdTabAlignment.wdAlignTabCenter;
                case WordTabAlignment.Right:
                    return WdTabAlignment.wdAlignTabRight;
                default:
                    // Left and any unknown alignment go to Word as left.
                    return WdTabAlignment.wdAlignTabLeft;
            }
        }

        /// <summary>
        /// Convert tab stop leader value from Word attribute value to
        /// applicable display attribute value
        /// </summary>
        /// <param name="tabStopLeader">Word attribute value</param>
        /// <returns>Tab stop leader type for presentation</returns>
        public WordTabLeader ConvertTabStopLeaderFromWord(WdTabLeader tabStopLeader)
        {
            switch (tabStopLeader)
            {
                case WdTabLeader.wdTabLeaderDashes:
                    return WordTabLeader.Dashes;
                case WdTabLeader.wdTabLeaderDots:
                    return WordTabLeader.Dots;
                case WdTabLeader.wdTabLeaderLines:
                    return WordTabLeader.Underscores;
                case WdTabLeader.wdTabLeaderMiddleDot:
                    return WordTabLeader.MiddleDots;
                default:
                    // Spaces and any leader not listed show as None. None writes back as
                    // wdTabLeaderSpaces, Word's no-leader value.
                    return WordTabLeader.None;
            }
        }

        /// <summary>
        /// Convert tab stop leader value from application's display value to
        /// word's expected attribute value
        /// </summary>
        /// <param name="tabStopLeader">Tab stop leader type from display logic</param>
        /// <returns>Value usable within Word.TabStops.Add() method call</returns>
        public WdTabLeader ConvertTabStopLeaderToWord(WordTabLeader tabStopLeader)
        {
            switch (tabStopLeader)
            {
                case WordTabLeader.Dashes:
                    return WdTabLeader.wdTabLeaderDashes;
                case WordTabLeader.Dots:
                    return WdTabLeader.wdTabLeaderDots;
                case WordTabLeader.Underscores:
                    return WdTabLeader.wdTabLeaderLines;
                case WordTabLeader.MiddleDots:
                    return WdTabLeader.wdTabLeaderMiddleDot;
                default:
                    // None and any unknown leader are written as wdTabLeaderSpaces.
                    return WdTabLeader.wdTabLeaderSpaces;
            }
        }

        /// <summary>
        /// Convert line spacing value from Word.ParagraphFormat.LineSpacingRule and
        /// Word.ParagraphFormat.LineSpacing attribute values to applicable display
        /// related attribute values.
        /// </summary>
        /// <param name="lineSpacingRule">Word.ParagraphFormat.LineSpacingRule value</param>
        /// <param name="lineSpacing">Word.ParagraphFormat.LineSpacing value (necessary
        /// for wdLineSpacingExactly, wdLineSpacingAtLeast and wdLineSpacingMultiple rule)</param>
        /// <returns>Display logic usable line spacing value combining both actual
        /// line spacing value (Word.ParagraphFormat.LineSpacing) and Word's rule for
        /// calculating paragraph height (Word.ParagraphFormat.LineSpacingRule)
        /// into an enum over those values</returns>
        public WordParagraphLineSpacingValue ConvertParagraphLineSpacingFromWord(WdLineSpacing lineSpacingRule, float lineSpacing)
        {
            // DefaultWordUnit is checked even though no branch here uses it.
            ThrowIfInvalidDefaultUnit();
            ThrowIfInvalidWordApp();

            switch (lineSpacingRule)
            {
                case WdLineSpacing.wdLineSpaceSingle:
                     return WordParagraphLineSpacingValue.Single;
                case WdLineSpacing.wdLineSpaceDouble:
                     return WordParagraphLineSpacingValue.Double;
                case WdLineSpacing.wdLineSpace1pt5:
                     return WordParagraphLineSpacingValue.OneHalfLines;
                case WdLineSpacing.wdLineSpaceExactly:
                     // Exactly and AtLeast keep Word's point value unchanged; no conversion to
                     // DefaultWordUnit is applied.
                     return new WordParagraphLineSpacingValue(lineSpacing, WordMeasurementUnit.Points, WordParagraphLineSpacingType.Exactly);
                case WdLineSpacing.wdLineSpaceAtLeast:
                     return new WordParagraphLineSpacingValue(lineSpacing, WordMeasurementUnit.Points, WordParagraphLineSpacingType.AtLeast);
                case WdLineSpacing.wdLineSpaceMultiple:
                     // Multiple spacing arrives in points and is turned into a line count, so 24
                     // pt becomes 2 lines at 12 pt per line. The Characters unit labels that line
                     // count.
                     return new WordParagraphLineSpacingValue(WordApp.PointsToLines(lineSpacing), WordMeasurementUnit.Characters, WordParagraphLineSpacingType.Multiple);
                default:
                     return WordParagraphLineSpacingValue.Single;
            }
        }

        /// <summary>
        /// Convert line spacing value from display's enum to proper Word.ParagraphFormat.LineSpacingRule
        /// and Word.ParagraphFormat.LineSpacing values using DefaultWordUnit to
        /// convert from unit to Points (for attributes that use points as input).
        /// </summary>
        /// <param name="lineSpacingValue">Line spacing logic implementation for MinoVel display</param>
        /// <returns>Tuple where first item is the Word rule for a Paragraph height and
        /// second is the Word line spacing value</returns>
        public Tuple<WdLineSpacing, float> ConvertParagraphLineSpacingToWord(WordParagraphLineSpacingValue lineSpacingValue)
        {
            // Only the Multiple branch uses WordApp, but it is checked for every call.
            ThrowIfInvalidWordApp();

            switch (lineSpacingValue.LineSpacingType)
            {
                 case WordParagraphLineSpacingType.Double:
                     // Fixed rules ignore the second item, so 0 is passed as a placeholder.
                     return new Tuple<WdLineSpacing, float>(WdLineSpacing.wdLineSpaceDouble, 0);
                 case WordParagraphLineSpacingType.OneHalfLines:
                     return new Tuple<WdLineSpacing, float>(WdLineSpacing.wdLineSpace1pt5, 0);
                 case WordParagraphLineSpacingType.Exactly:
                     // Exactly and AtLeast values are converted from whatever unit the user
                     // entered into points.
                     var exactlyValue = WordMeasurementConvertor.Instance.ConvertToUnit(lineSpacingValue.Value, WordMeasurementUnit.Points);
                     return new Tuple<WdLineSpacing, float>(WdLineSpacing.wdLineSpaceExactly, exactlyValue.Value);
                 case WordParagraphLineSpacingType.AtLeast:
                     var atLeastValue = WordMeasurementConvertor.Instance.ConvertToUnit(lineSpacingValue.Value, WordMeasurementUnit.Points);
                     return new Tuple<WdLineSpacing, float>(WdLineSpacing.wdLineSpaceAtLeast, atLeastValue.Value);
                 case WordParagraphLineSpacingType.Multiple:
                    // Reverses the Multiple conversion: the line count goes back to points, so 1.5
                    // lines becomes 18 pt. Value.Value is the raw count, with no unit conversion.
                    return new Tuple<WdLineSpacing, float>(WdLineSpacing.wdLineSpaceMultiple, WordApp.LinesToPoints(lineSpacingValue.Value.Value));
                 default:
                    // Single and any unknown type fall back to single spacing.
                    return new Tuple<WdLineSpacing, float>(WdLineSpacing.wdLineSpaceSingle, 0);
            }
        }

        /// <summary>
        /// Convert paragraph first line indent value from Word.ParagraphFormat attribute
        /// value (FirstLineIndent) to proper display value
        /// </summary>
        /// <param name="value">Value from Word.ParagraphFormat.FirstLineIndent to create display value from</param>
        /// <returns>Display utility value usable for FirstLineIndentComboBox</returns>
        public WordParagraphSpecialIndentValue ConvertParagraphFirstLineIndentFromWord(float value)
        {
            // The point value is shown in DefaultWordUnit, so DefaultWordUnit must be valid here.
            ThrowIfInvalidDefaultUnit();

            WordParagraphSpecialIndentType indentType;

            // The sign carries the indent type: negative is hanging and positive is first-line.
            // The magnitude is stored separately, so -18 pt becomes Hanging with 18 pt converted
            // to DefaultWordUnit.
            if (MathHelpers.FloatEqual(value, 0))
                indentType = WordParagraphSpecialIndentType.None;
            else
                indentType = (value < 0 ? WordParagraphSpecialIndentType.Hanging : WordParagraphSpecialIndentType.FirstLine);

            // Abs strips the sign, which now lives only in indentType; the To-Word method puts it
            // back.
            return new WordParagraphSpecialIndentValue(
                WordMeasurementConvertor.Instance.ConvertFromPointsToUnit(Math.Abs(value), DefaultWordUnit),
                indentType);
        }

        /// <summary>
        /// Convert paragraph first line indent value from FirstLineIndentComboBox's
        /// display value to Word attribute value
        /// </summary>
        /// <param name="specialIndentValue">FirstLineIndentComboBox display value</param>
        /// <returns>Value appropriate for direct Word.ParagraphFormat.FirstLineIndent write attempt</returns>
        public float ConvertParagraphFirstLineIndentToWord(WordParagraphSpecialIndentValue specialIndentValue)
        {
             // Zero returns 0 whatever the indent type, so a None entry or a zero Hanging entry
             // both clear the indent.
             if (MathHelpers.FloatEqual(specialIndentValue.Value.Value, 0))
                 return 0;

            var tmp = WordMeasurementConvertor.Instance.ConvertToUnit(specialIndentValue.Value, WordMeasurementUnit.Points);
            // Sign comes only from IndentType. Abs keeps a negative typed value from flipping the
            // direction, so Hanging 0.5 cm and Hanging -0.5 cm both give about -14.2 pt.
            if (specialIndentValue.IndentType == WordParagraphSpecialIndentType.Hanging)
                return -Math.Abs(tmp.Value);
            return Math.Abs(tmp.Value);
        }

        /// <summary>
        /// Convert paragraph first line indent value with character unit from Word.ParagraphFormat attribute
        /// value (FirstLineIndent) to proper display value
        /// </summary>
        /// <param name="value">Value from Word.ParagraphFormat.CharacterUnitFirstLineIndent to create display value from</param>
        /// <returns>Display utility value usable for FirstLineIndentComboBox</returns>
        public WordParagraphSpecialIndentValue ConvertParagraphCharacterUnitFirstLineIndentFromWord(float value)
        {
            WordParagraphSpecialIndentType indentType;

            if (MathHelpers.FloatEqual(value, 0))
                indentType = WordParagraphSpecialIndentType.None;
            else
                indentType = (value < 0 ? WordParagraphSpecialIndentType.Hanging : WordParagraphSpecialIndentType.FirstLine);

            // The signed value is kept as is, unlike the points version, which stores Abs(value).
            return new WordParagraphSpecialIndentValue(new WordMeasurementValue(value, WordMeasurementUnit.Characters), indentType);
        }

        /// <summary>
        /// Convert paragraph first line indent with character unit value from
        /// FirstLineIndentComboBox's display value to Word attribute value
        /// </summary>
        /// <param name="specialIndentValue">FirstLineIndentComboBox display value</param>
        /// <returns>Value appropriate for direct Word.ParagraphFormat.CharacterUnitFirstLineIndent write attempt</returns>
        public float ConvertParagraphCharacterUnitFirstLineIndentToWord(WordParagraphSpecialIndentValue specialIndentValue)
        {
            if (MathHelpers.FloatEqual(specialIndentValue.Value.Value, 0))
                return 0;

            WordMeasurementValue tmp;
            // Values already in characters skip the converter. Other units go through
            // ConvertToUnit to Characters.
            if (specialIndentValue.Value.Unit == WordMeasurementUnit.Characters)
                tmp = specialIndentValue.Value;
            else
                tmp = WordMeasurementConvertor.Instance.ConvertToUnit(specialIndentValue.Value, WordMeasurementUnit.Characters);

            if (specialIndentValue.IndentType == WordParagraphSpecialIndentType.Hanging)
                return -Math.Abs(tmp.Value);
            return Math.Abs(tmp.Value);
        }

        /// <summary>
        /// Convert paragraph indent value from Word.ParagraphFormat attribute
        /// value (LeftIndent/RightIndent) to proper display value
        /// </summary>
        /// <param name="indent">Value from Word.ParagraphFormat.LeftIndent/RightIndent resp. to create display value from</param>
        /// <returns>Display utility value usable for ParagraphIndentComboBox</returns>
        public WordMeasurementValue ConvertParagraphIndentFromWord(float indent)
        {
            // LeftIndent and RightIndent are in points and are shown in DefaultWordUnit.
            ThrowIfInvalidDefaultUnit();
            return WordMeasurementConvertor.Instance.ConvertFromPointsToUnit(indent, DefaultWordUnit);
        }

        /// <summary>
        /// Convert paragraph indent value from ParagraphIndentComboBox's display
        /// value to Word attribute value
        /// </summary>
        /// <param name="indentValue">ParagraphIndentComboBox display value</param>
        /// <returns>Value appropriate for direct Word.ParagraphFormat.LeftIndent/RightIndent write attempt</returns>
        public float ConvertParagraphIndentToWord(WordMeasurementValue indentValue)
        {
            // Any display unit is turned back into points for Word.
            return WordMeasurementConvertor.Instance.ConvertToUnit(indentValue, WordMeasurementUnit.Points).Value;
        }

        /// <summary>
        /// Convert paragraph before/after spacing value from Word.ParagraphFormat attribute
        /// value (SpaceBefore/SpaceAfter) to proper display value
        /// </summary>
        /// <param name="spacing">Value from Word.ParagraphFormat.SpaceBefore/SpaceAfter resp. to create
        /// display value from</param>
        /// <returns>Display utility value usable for ParagraphSpacingUnitComboBox</returns>
        public WordMeasurementValue ConvertParagraphSpacingFromWord(float spacing)
        {
            // Spacing is always shown in points, so DefaultWordUnit is not used here.
            return new WordMeasurementValue(spacing, WordMeasurementUnit.Points);
        }

        /// <summary>
        /// Convert paragraph before/after indent value from ParagraphSpacingUnitComboBox's
        /// display value to Word attribute value
        /// </summary>
        /// <param name="spacing">ParagraphSpacingUnitComboBox display value</param>
        /// <returns>Value appropriate for direct Word.ParagraphFormat.SpaceBefore/SpaceAfter
        /// write attempt</returns>
        public float ConvertParagraphSpacingToWord(WordMeasurementValue spacing)
        {
            // Any display unit is turned back into points for Word.
            return WordMeasurementConvertor.Instance.ConvertToUnit(spacing, WordMeasurementUnit.Points).Value;
        }

        /// <summary>
        /// Convert font emphasis mark value from Word attribute
        /// value to proper display-related value
        /// </summary>
        /// <param name="emphasisMark">Value from Word.Font.EmphasisMark</param>
        /// <returns>Display utility value usable font accent selection UI module</returns>
        public WordFontEmphasisMark ConvertFontEmphasisMarkFromWord(WdEmphasisMark emphasisMark)
        {
            switch (emphasisMark)
            {
                case WdEmphasisMark.wdEmphasisMarkOverSolidCircle:
                    return WordFontEmphasisMark.SolidCircleAbove;
                // OverComma is shown as WhiteCircleAbove; writing back gives OverWhiteCircle, so
                // the comma mark is not kept.
                case WdEmphasisMark.wdEmphasisMarkOverComma:
                case WdEmphasisMark.wdEmphasisMarkOverWhiteCircle:
                    return WordFontEmphasisMark.WhiteCircleAbove;
                case WdEmphasisMark.wdEmphasisMarkUnderSolidCircle:
                    return WordFontEmphasisMark.SolidCircleBelow;
                default:
                    return WordFontEmphasisMark.None;
            }
        }

        /// <summary>
        /// Convert font emphasis mark value from display logic's enum to Word's
        /// Word.Font.EmphasisMark property value
        /// </summary>
        /// <param name="emphasisMark">Emphasis mark enum from FontAccentSelectionControl</param>
        /// <returns>Word.Font.EmphasisMark property attribute value</returns>
        public WdEmphasisMark ConvertFontEmphasisMarkToWord(WordFontEmphasisMark emphasisMark)
        {
            switch (emphasisMark)
            {
                case WordFontEmphasisMark.SolidCircleAbove:
                    return WdEmphasisMark.wdEmphasisMarkOverSolidCircle;
                case WordFontEmphasisMark.WhiteCircleAbove:
                    return WdEmphasisMark.wdEmphasisMarkOverWhiteCircle;
                case WordFontEmphasisMark.SolidCircleBelow:
                    return WdEmphasisMark.wdEmphasisMarkUnderSolidCircle;
                default:
                    // None and any unknown mark become wdEmphasisMarkNone.
                    return WdEmphasisMark.wdEmphasisMarkNone;
            }
        }

        /// <summary>
        /// Convert font spacing value from Word attribute value
        /// to proper display utility value
        /// </summary>
        /// <param name="spacing">Value from Word.Font.Spacing</param>
        /// <returns>Display utility value usable for FontSpacingComboBox</returns>
        public WordFontSpacingValue ConvertFontSpacingFromWord(float spacing)
        {
            WordFontSpacingType type;
            // FloatEqual treats near-zero as Normal, so tiny rounding errors are not shown as
            // condensed or expanded. The signed point value is kept in the display value.
            if (MathHelpers.FloatEqual(spacing, 0))
                type = WordFontSpacingType.Normal;
            else
                type = (spacing < 0 ? WordFontSpacingType.Condensed : WordFontSpacingType.Expanded);

            return new WordFontSpacingValue(new WordMeasurementValue(spacing, WordMeasurementUnit.Points), type);
        }

        /// <summary>
        /// Convert font spacing value from display logic's enum to Word's
        /// Word.Font.Spacing property value
        /// </summary>
        /// <param name="spacing">Display value from FontSpacingComboBox</param>
        /// <returns>Word.Font.Spacing property attribute value</returns>
        public float ConvertFontSpacingToWord(WordFontSpacingValue spacing)
        {
            // Sign comes from Type: Condensed 1.5 gives -1.5. Normal gives 0 even when a magnitude
            // is held.
            if (spacing.Type == WordFontSpacingType.Condensed)
                return -Math.Abs(spacing.Value.Value);
            if (spacing.Type == WordFontSpacingType.Expanded)
                return Math.Abs(spacing.Value.Value);
            // Spacing is read from Value.Value without converting units, so the value is taken to
            // be in points.
            return 0;
        }

        /// <summary>
        /// Convert font position value from Word attribute value to
        /// proper display utility value
        /// </summary>
        /// <param name="value">Value from Word.Font.Position in points</param>
        /// <returns>Display utility value usable for FontPositionComboBox</returns>
        public WordFontPositionValue ConvertFontPositionFromWord(int value)
        {
            WordFontPositionType type;
            // Position is a whole number of points. Its sign picks Raised or Lowered, and the
            // signed value is kept.
            if (value == 0)
                type = WordFontPositionType.Normal;
            else
                type = (value < 0 ? WordFontPositionType.Lowered : WordFontPositionType.Raised);

            return new WordFontPositionValue(new WordMeasurementValue(value, WordMeasurementUnit.Points), type);
        }

        /// <summary>
        /// Convert font position value from display logic's enum to Word's
        /// Word.Font.Position property value
        /// </summary>
        /// <param name="value">Value from FontPositionComboBox</param>
        /// <returns>Word.Font.Position property attribute value in points</returns>
        public int ConvertFontPositionToWord(WordFontPositionValue value)
        {
            // Convert.ToInt32 rounds half to even, so 2.5 gives 2 and 3.5 gives 4 before the sign
            // is applied.
            if (value.Type == WordFontPositionType.Raised)
                return Math.Abs(Convert.ToInt32(value.Value.Value));
            if (value.Type == WordFontPositionType.Lowered)
                return -Math.Abs(Convert.ToInt32(value.Value.Value));
            return 0;
        }

        /// <summary>
        /// Convert font kerning value from Word attribute value to
        /// proper display utility value
        /// </summary>
        /// <param name="value">Value from Word.Font.Kerning</param>
        /// <returns>Display utility value usable for FontKerningComboBox</returns>
        public WordFontKerningValue ConvertFontKerningFromWord(float value)
        {
            // Kerning counts as enabled only for a positive minimum font size. 0 or negative means
            // off, but the raw value is still kept.
            return new WordFontKerningValue(value > 0, value);
        }

        /// <summary>
        /// Convert font kerning value from display logic's enum to Word's
        /// Word.Font.Kerning property value
        /// </summary>
        /// <param name="value">Value from FontKerningComboBox</param>
        /// <returns>Word.Font.Kerning property attribute value</returns>
        public float ConvertFontKerningToWord(WordFontKerningValue value)
        {
            // Disabled kerning is written as 0, whatever MinimumFontSize holds.
            if (value.Enabled) {
                return value.MinimumFontSize;
            }
            return 0;
        }

        public WordParagraphTightWrap ConvertParagraphTextboxTightWrapFromWord(int textboxTightWrap)
        {
            switch (textboxTightWrap) {
                // Integer codes for TextboxTightWrap map in order to All, FirstLastLines,
                // FirstLineOnly and LastLineOnly. 0 and any other code become None.
                case 1:
                    return WordParagraphTightWrap.All;
                case 2:
                    return WordParagraphTightWrap.FirstLastLines;
                case 3:
                    return WordParagraphTightWrap.FirstLineOnly;
                case 4:
                    return WordParagraphTightWrap.LastLineOnly;
                case 0:
                    return WordParagraphTightWrap.None;
                default:
                    //undefined
                    return WordParagraphTightWrap.None;
            }
        }

        public int ConvertParagraphTextboxTightWrapToWord(WordParagraphTightWrap textboxTightWrap)
        {
            switch (textboxTightWrap) {
                case WordParagraphTightWrap.All:
                    return 1;
                case WordParagraphTightWrap.FirstLastLines:
                    return 2;
                case WordParagraphTightWrap.FirstLineOnly:
                    return 3;
                case WordParagraphTightWrap.LastLineOnly:
                    return 4;
                default:
                    return 0;
            }
        }

        public WordParagraphAsianTextAlignment ConvertParagraphBaseLineAlignmentFromWord(WdBaselineAlignment baselineAlignment)
        {
            switch (baselineAlignment) {
                case WdBaselineAlignment.wdBaselineAlignAuto:
                    return WordParagraphAsianTextAlignment.Auto;
                case WdBaselineAlignment.wdBaselineAlignBaseline:
                    return WordParagraphAsianTextAlignment.Baseline;
                case WdBaselineAlignment.wdBaselineAlignCenter:
                    return WordParagraphAsianTextAlignment.Center;
                // FarEast50 is shown as Bottom, and ConvertParagraphBaseLineAlignmentToWord maps
                // Bottom back to it, so the round trip is stable.
                case WdBaselineAlignment.wdBaselineAlignFarEast50:
                    return WordParagraphAsianTextAlignment.Bottom;
                case WdBaselineAlignment.wdBaselineAlignTop:
                    return WordParagraphAsianTextAlignment.Top;
                default:
                    return WordParagraphAsianTextAlignment.Auto;
            }
        }

        public WdBaselineAlignment ConvertParagraphBaseLineAlignmentToWord(WordParagraphAsianTextAlignment baselineAlignment)
        {
            switch (baselineAlignment) {
                case WordParagraphAsianTextAlignment.Auto:
                    return WdBaselineAlignment.wdBaselineAlignAuto;
                case WordParagraphAsianTextAlignment.Baseline:
                    return WdBaselineAlignment.wdBaselineAlignBaseline;
                case WordParagraphAsianTextAlignment.Center:
                    return WdBaselineAlignment.wdBaselineAlignCenter;
                case WordParagraphAsianTextAlignment.Bottom:
                    return WdBaselineAlignment.wdBaselineAlignFarEast50;
                case WordParagraphAsianTextAlignment.Top:
                    return WdBaselineAlignment.wdBaselineAlignTop;
                default:
                    // Unknown values fall back to Auto, the same default used when reading.
                    return WdBaselineAlignment.wdBaselineAlignAuto;
            }
        }

        public WordParagraphAlignment ConvertParagraphAlignmentFromWord(WdParagraphAlignment paraAlignment)
        {
            switch (paraAlignment) {
                case WdParagraphAlignment.wdAlignParagraphLeft:
                    return WordParagraphAlignment.Left;
                case WdParagraphAlignment.wdAlignParagraphRight:
                    return WordParagraphAlignment.Right;
                case WdParagraphAlignment.wdAlignParagraphJustify:
                    return WordParagraphAlignment.Justified;
                case WdParagraphAlignment.wdAlignParagraphDistribute:
                    return WordParagraphAlignment.Distributed;
                case WdParagraphAlignment.wdAlignParagraphCenter:
                    return WordParagraphAlignment.Centered;
                // The Hi, Low, Med and Thai justify variants all fold into Justified, so writing
                // back gives plain wdAlignParagraphJustify and the variant is lost.
                case WdParagraphAlignment.wdAlignParagraphJustifyHi:
                case WdParagraphAlignment.wdAlignParagraphThaiJustify:
                case WdParagraphAlignment.wdAlignParagraphJustifyLow:
                case WdParagraphAlignment.wdAlignParagraphJustifyMed:
                    return WordParagraphAlignment.Justified;
                default:
                    return WordParagraphAlignment.Left;
            }
        }

        public WdParagraphAlignment ConvertParagraphAlignmentToWord(WordParagraphAlignment paraAlignment)
        {
            switch (paraAlignment) {
                case WordParagraphAlignment.Left:
                    return WdParagraphAlignment.wdAlignParagraphLeft;
                case WordParagraphAlignment.Right:
                    return WdParagraphAlignment.wdAlignParagraphRight;
                case WordParagraphAlignment.Justified:
                    return WdParagraphAlignment.wdAlignParagraphJustify;
                case WordParagraphAlignment.Distributed:
                    return WdParagraphAlignment.wdAlignParagraphDistribute;
                case WordParagraphAlignment.Centered:
                    return WdParagraphAlignment.wdAlignParagraphCenter;
                default:
                    // Unknown values fall back to left, the same default used when reading.
                    return WdParagraphAlignment.wdAlignParagraphLeft;
            }
        }

        public WordParagraphOutlineLevel ConvertParagraphOutlineLevelFromWord(WdOutlineLevel outlineLevel)
        {
            switch (outlineLevel) {
                case WdOutlineLevel.wdOutlineLevelBodyText:
                    return WordParagraphOutlineLevel.BodyText;
                case WdOutlineLevel.wdOutlineLevel1:
                    return WordParagraphOutlineLevel.Level1;
                case WdOutlineLevel.wdOutlineLevel2:
                    return WordParagraphOutlineLevel.Level2;
                case WdOutlineLevel.wdOutlineLevel3:
                    return WordParagraphOutlineLevel.Level3;
                case WdOutlineLevel.wdOutlineLevel4:
                    return WordParagraphOutlineLevel.Level4;
                case WdOutlineLevel.wdOutlineLevel5:
                    return WordParagraphOutlineLevel.Level5;
                case WdOutlineLevel.wdOutlineLevel6:
                    return WordParagraphOutlineLevel.Level6;
                case WdOutlineLevel.wdOutlineLevel7:
                    return WordParagraphOutlineLevel.Level7;
                case WdOutlineLevel.wdOutlineLevel8:
                    return WordParagraphOutlineLevel.Level8;
                case WdOutlineLevel.wdOutlineLevel9:
                    return WordParagraphOutlineLevel.Level9;
                default:
                    // Unknown levels show as body text.
                    return WordParagraphOutlineLevel.BodyText;
            }
        }

        public WdOutlineLevel ConvertParagraphOutlineLevelToWord(WordParagraphOutlineLevel outlineLevel)
        {
            switch (outlineLevel) {
                case WordParagraphOutlineLevel.BodyText:
                    return WdOutlineLevel.wdOutlineLevelBodyText;
                case WordParagraphOutlineLevel.Level1:
                    return WdOutlineLevel.wdOutlineLevel1;
                case WordParagraphOutlineLevel.Level2:
                    return WdOutlineLevel.wdOutlineLevel2;
                case WordParagraphOutlineLevel.Level3:
                    return WdOutlineLevel.wdOutlineLevel3;
                case WordParagraphOutlineLevel.Level4:
                    return WdOutlineLevel.wdOutlineLevel4;
                case WordParagraphOutlineLevel.Level5:
                    return WdOutlineLevel.wdOutlineLevel5;
                case WordParagraphOutlineLevel.Level6:
                    return WdOutlineLevel.wdOutlineLevel6;
                case WordParagraphOutlineLevel.Level7:
                    return WdOutlineLevel.wdOutlineLevel7;
                case WordParagraphOutlineLevel.Level8:
                    return WdOutlineLevel.wdOutlineLevel8;
                case WordParagraphOutlineLevel.Level9:
                    return WdOutlineLevel.wdOutlineLevel9;
                default:
                    // Unknown levels go to Word as body text.
                    return WdOutlineLevel.wdOutlineLevelBodyText;
            }
        }

        public WordFontLigatures ConvertFontLigaturesFromWord(int ligatures)
        {
            // Ligature values are bit combinations. Only 15, 12, 3 and 1 are written back, so 7
            // and 11 read as StandardAndContextual and return as 3, and 5, 9 and 13 read as
            // StandardOnly and return as 1.
            switch(ligatures)
            {
                case 15: return WordFontLigatures.All;
                case 12: return WordFontLigatures.HistoricalAndDiscretionary;
                case 3:
                case 7:
                case 11: return WordFontLigatures.StandardAndContextual;
                case 1:
                case 5:
                case 9:
                case 13: return WordFontLigatures.StandardOnly;
                // 0 and any combination not listed, such as 2 or 4, read as None.
                case 0:
                default: return WordFontLigatures.None;
            }
        }

        public int ConvertFontLigaturesToWord(WordFontLigatures ligatures)
        {
            switch(ligatures)
            {
                case WordFontLigatures.All: return 15;
                case WordFontLigatures.HistoricalAndDiscretionary: return 12;
                case WordFontLigatures.StandardAndContextual: return 3;
                case WordFontLigatures.StandardOnly: return 1;
                case WordFontLigatures.None:
                default: return 0;
            }
        }

        public WordFontNumberSpacing ConvertFontNumberSpacingFromWord(int numberSpacing)
        {
            switch(numberSpacing)
            {
                // 1 and 2 map to Proportional and Tabular; 0 and unknown codes map to Default,
                // which writes back as 0.
                case 1: return WordFontNumberSpacing.Proportional;
                case 2: return WordFontNumberSpacing.Tabular;
                case 0:
                default: return WordFontNumberSpacing.Default;
            }
        }

        public int ConvertFontNumberSpacingToWord(WordFontNumberSpacing numberSpacing)
        {
            switch(numberSpacing)
            {
                case WordFontNumberSpacing.Proportional: return 1;
                case WordFontNumberSpacing.Tabular: return 2;
                case WordFontNumberSpacing.Default:
                default: return 0;
            }
        }

        public WordFontNumberForms ConvertFontNumberFormFromWord(int numberForm)
        {
            switch(numberForm)
            {
                // 1 and 2 map to Lining and OldStyle; 0 and unknown codes map to Default, which
                // writes back as 0.
                case 1: return WordFontNumberForms.Lining;
                case 2: return WordFontNumberForms.OldStyle;
                case 0:
                default: return WordFontNumberForms.Default;
            }
        }

        public int ConvertFontNumberFormToWord(WordFontNumberForms numberForm)
        {
            switch(numberForm)
            {
                case WordFontNumberForms.Lining: return 1;
                case WordFontNumberForms.OldStyle: return 2;
                case WordFontNumberForms.Default:
                default: return 0;
            }
        }

        public WordFontStylisticSets ConvertFontStylisticSetFromWord(int stylisticSet)
        {
            switch(stylisticSet)
            {
                // Each stylistic set is one bit: Set N is 2^(N-1), so Set03 is 4 and Set20 is
                // 524288. A value with more than one bit set falls to Default.
                case 1: return WordFontStylisticSets.Set01;
                case 2: return WordFontStylisticSets.Set02;
                case 4: return WordFontStylisticSets.Set03;
                case 8: return WordFontStylisticSets.Set04;
                case 16: return WordFontStylisticSets.Set05;
                case 32: return WordFontStylisticSets.Set06;
                case 64: return WordFontStylisticSets.Set07;
                case 128: return WordFontStylisticSets.Set08;
                case 256: return WordFontStylisticSets.Set09;
                case 512: return WordFontStylisticSets.Set10;
                case 1024: return WordFontStylisticSets.Set11;
                case 2048: return WordFontStylisticSets.Set12;
                case 4096: return WordFontStylisticSets.Set13;
                case 8192: return WordFontStylisticSets.Set14;
                case 16384: return WordFontStylisticSets.Set15;
                case 32768: return WordFontStylisticSets.Set16;
                case 65536: return WordFontStylisticSets.Set17;
                case 131072: return WordFontStylisticSets.Set18;
                case 262144: return WordFontStylisticSets.Set19;
                case 524288: return WordFontStylisticSets.Set20;
                case 0:
                default: return WordFontStylisticSets.Default;
            }
        }

        public int ConvertFontStylisticSetToWord(WordFontStylisticSets stylisticSet)
        {
            switch(stylisticSet)
            {
                case WordFontStylisticSets.Set01: return 1;
                case WordFontStylisticSets.Set02: return 2;
                case WordFontStylisticSets.Set03: return 4;
                case WordFontStylisticSets.Set04: return 8;
                case WordFontStylisticSets.Set05: return 16;
                case WordFontStylisticSets.Set06: return 32;
                case WordFontStylisticSets.Set07: return 64;
                case WordFontStylisticSets.Set08: return 128;
                case WordFontStylisticSets.Set09: return 256;
                case WordFontStylisticSets.Set10: return 512;
                case WordFontStylisticSets.Set11: return 1024;
                case WordFontStylisticSets.Set12: return 2048;
                case WordFontStylisticSets.Set13: return 4096;
                case WordFontStylisticSets.Set14: return 8192;
                case WordFontStylisticSets.Set15: return 16384;
                case WordFontStylisticSets.Set16: return 32768;
                case WordFontStylisticSets.Set17: return 65536;
                case WordFontStylisticSets.Set18: return 131072;
                case WordFontStylisticSets.Set19: return 262144;
                case WordFontStylisticSets.Set20: return 524288;
                case WordFontStylisticSets.Default:
                default: return 0;
            }
        }

        /// <summary>
        /// Determine a WordFontStyle from Word.Font.Bold and Word.Font.Italic, or null
        /// if any of those values is 9999999 (mixed bold/italic state)
        /// </summary>
        /// <param name="font">Word.Font instance</param>
        /// <returns>FontStyle struct</returns>
        public WordFontStyle? GetFontStyleFromWord(Microsoft.Office.Interop.Word.Font font)
        {
            // Throws on null; reading a property on a missing font would otherwise fail less
            // clearly.
            if (font == null)
                throw new ArgumentNullException("font");

            WordFontStyle fontStyle = WordFontStyle.Regular;

            // 9999999 marks a mixed state across the font's range; no single style can describe
            // it, so null is returned for the UI to show as indeterminate.
            if (font.Bold == WordConstants.WdUndefined || font.Italic == WordConstants.WdUndefined)
                return null;

            // Word reports true as -1, so only -1 counts as set here; any other value, including
            // 0, leaves that attribute off.
            if (font.Bold == -1)
                if (font.Italic == -1)
                    fontStyle =  WordFontStyle.BoldItalic;
                else
                    fontStyle =  WordFontStyle.Bold;
            else
                if (font.Italic == -1)
                    fontStyle =  WordFontStyle.Italic;
            return fontStyle;
        }

        /// <summary>
        /// Set bold and italic properties of a Word.Font object from a WordFontStyle
        /// </summary>
        /// <param name="font">Word.Font instance</param>
        public void SetFontStyleToWord(Microsoft.Office.Interop.Word.Font font, WordFontStyle fontStyle)
        {
            // Throws on null; a null font cannot take the style.
            if (font == null)
                throw new ArgumentNullException("font");

            // Writes -1 for true and 0 for false, matching what GetFontStyleFromWord reads back.
            font.Bold = (fontStyle == WordFontStyle.Bold || fontStyle == WordFontStyle.BoldItalic) ?
                -1 : 0;
            font.Italic = (fontStyle == WordFontStyle.Italic || fontStyle == WordFontStyle.BoldItalic) ?
                -1 : 0;
        }

        /// <summary>
        /// Determine a SelectedColor that represents a WdColor value clicken
        /// up as a value for a Range.Font, Style.Font and StyleFont_Info.Color properties
        /// </summary>
        /// <param name="fontColor">Value from Range.Font, Style.Font and StyleFont_Info.Color properties</param>
        /// <returns>Color object that represents the read property</returns>
        public SelectedColor ConvertColorObjectFromWord(WdColor fontColor)
        {
            ThrowIfInvalidWordApp();

            // Undefined colours give null so the picker shows no selection. Automatic is shown as
            // black with -1, meaning there is no theme value to keep.
            ColorType fontColorType = WordColorTranslator.GetColorType(fontColor);
            if (fontColorType == ColorType.Undefined)
                return null;
            if (fontColorType == ColorType.Automatic)
                return new SelectedColor(ColorSelectorColorType.AutomaticFontColor, Color.Black, -1);
            if (fontColorType == ColorType.RGB)
                return new SelectedColor(ColorSelectorColorType.NormalColor, ColorSelector.VbaColorValueToColor((int)fontColor), -1);
            // Theme colours need the active document's theme to resolve RGB. The raw WdColor is
            // kept as the third argument so writing back restores the theme reference, not a fixed
            // RGB.
            if (fontColorType == ColorType.Theme)
            {
                Document doc = null;
                try
                {
                    // Reading ActiveDocument throws COMException when no document is open. That
                    // case is treated like a null document and returns null.
                    try
                    {
                        doc = WordApp.ActiveDocument;
                    }
                    catch (COMException)
                    {
                    }
                    if (doc != null)
                    {
                        Color fontColorRgb = WordColorTranslator.GetRgbColor(fontColor, doc);
                        return new SelectedColor(ColorSelectorColorType.NormalColor, fontColorRgb, (int)fontColor);
                    }
                    return null;
                }
                catch (Exception)
                {
                    return null;
                }
                finally
                {
                    // The document reference is released here, on every path, once the colour has
                    // been read.
                    if (doc != null)
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(doc);
                }
            }
            //no colors
            return null;
        }

        /// <summary>
        /// Convert StyleColorPickerComboBox's SelectedColor to value usable directly
        /// for Word.Range.Font, Style.Font and StyleFont_Info.Color properties
        /// </summary>
        /// <param name="fontColor">Color object</param>
        /// <returns>Value for a Word.Range.Font, Style.Font and StyleFont_Info.Color property write attempt</returns>
        public WdColor ConvertColorObjectToWord(SelectedColor fontColor)
        {
            // -1 means no theme value. Any other value is written back as is, so the theme link is
            // kept.
            if (fontColor.NonStandardColorValue != -1)
                return (WdColor)fontColor.NonStandardColorValue;
            // Plain colours are written as a VBA RGB value.
            return (WdColor)fontColor.GetVbaColorValue(false);
        }
        #endregion

        /// <summary>
        /// Validates the unit only once after each assignment, so repeated conversions skip the
        /// Enum.IsDefined lookup.
        /// </summary>
        private void ThrowIfInvalidDefaultUnit()
        {
            if (!_checkDefaultUnit)
                return;

            // The flag is cleared before the check, so an invalid unit throws only on the first
            // call; later calls skip validation until DefaultWordUnit is assigned again.
            _checkDefaultUnit = false;
            if (!Enum.IsDefined(typeof(WordMeasurementUnit), DefaultWordUnit) ||
                DefaultWordUnit == WordMeasurementUnit.Undefined ||
                DefaultWordUnit == WordMeasurementUnit.Characters ||
                DefaultWordUnit == WordMeasurementUnit.Pixels) {
                    throw new InvalidOperationException("DefaultWordUnit must be set before using DtpToolsWordValueConvertor");
            }
        }

        private void ThrowIfInvalidWordApp()
        {
            // WordApp is needed for line and point conversion and for theme colours, and is
            // checked before each such use.
            if (WordApp == null)
            {
                throw new InvalidOperationException("WordApp must be set before using DtpToolsWordValueConvertor");
            }
        }
    }
}
