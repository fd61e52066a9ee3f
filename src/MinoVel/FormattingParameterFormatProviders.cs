/*
 * Turns Word formatting values into readable, localized strings for display, with one formatter
 * class per value type. Each class returns itself from GetFormat for ICustomFormatter, so
 * string.Format with an instance routes arguments to its Format method. Each Format returns null
 * unless the provider passed in is the same instance, which leaves other providers to default
 * formatting. Font position, spacing, line spacing and special indent hand the work to static
 * GetReadableText methods on their value types. Kerning, tab settings and underline style build
 * their text from resource strings. Tab editing settings produce a multi-line summary that
 * converts the default tab stop from points into the default measurement unit.
 */
using System.Globalization;
using System.Text;
using Microsoft.Office.Interop.Word;
using JaldeNia.Strings;
using MinoVel;

namespace MinoVel
{
  class WordFontKerningFormatProvider : System.IFormatProvider, System.ICustomFormatter
  {
    public object GetFormat(System.Type formatType)
    {
      if (formatType == typeof(System.ICustomFormatter))
      {
        return this;
      }
      return null;
    }

    public string Format(string format, object arg, System.IFormatProvider formatProvider)
    {
      // This is a reference comparison, as in the other providers, and null here leaves the
      // argument to default formatting.
      if (!this.Equals(formatProvider))
      {
        return null;
      }
      // Disabled kerning shows the fixed None text and ignores the minimum size. Enabled kerning
      // puts the minimum font size, formatted for the current culture, into the Other template.
      var fontKerning = (WordFontKerningValue)arg;
      if (!fontKerning.Enabled)
      {
        return Properties.Resources.Formatting_Font_Kerning_Format_None;
      }
      return string.Format(Properties.Resources.Formatting_Font_Kerning_Format_Other, fontKerning.MinimumFontSize.ToString(CultureInfo.CurrentCulture));
    }
  }

  class WordFontPositionValueFormatProvider : System.IFormatProvider, System.ICustomFormatter
  {
    public object GetFormat(System.Type formatType)
    {
      if (formatType == typeof(System.ICustomFormatter))
      {
        return this;
      }
      return null;
    }

    public string Format(string format, object arg, System.IFormatProvider formatProvider)
    {
      if (!this.Equals(formatProvider))
      {
        return null;
      }
      // The cast throws InvalidCastException for any other argument type, and the readable text
      // comes wholly from the value type.
      return WordFontPositionValue.GetReadableText((WordFontPositionValue)arg);
    }
  }

  class WordFontSpacingValueFormatProvider : System.IFormatProvider, System.ICustomFormatter
  {
    public object GetFormat(System.Type formatType)
    {
      if (formatType == typeof(System.ICustomFormatter))
      {
        return this;
      }
      return null;
    }

    public string Format(string format, object arg, System.IFormatProvider formatProvider)
    {
      if (!this.Equals(formatProvider))
      {
        return null;
      }
      return WordFontSpacingValue.GetReadableText((WordFontSpacingValue)arg);
    }
  }
  class WordParagraphLineSpacingValueFormatProvider : System.IFormatProvider, System.ICustomFormatter
  {
    public object GetFormat(System.Type formatType)
    {
      if (formatType == typeof(System.ICustomFormatter))
      {
        return this;
      }
      return null;
    }

    public string Format(string format, object arg, System.IFormatProvider formatProvider)
    {
      if (!this.Equals(formatProvider))
      {
        return null;
      }
      return WordParagraphLineSpacingValue.GetReadableText((WordParagraphLineSpacingValue)arg);
    }
  }
  class WordParagraphSpecialIndentValueFormatProvider : System.IFormatProvider, System.ICustomFormatter
  {
    public object GetFormat(System.Type formatType)
    {
      if (formatType == typeof(System.ICustomFormatter))
      {
        return this;
      }
      return null;
    }

    public string Format(string format, object arg, System.IFormatProvider formatProvider)
    {
      if (!this.Equals(formatProvider))
      {
        return null;
      }
      return WordParagraphSpecialIndentValue.GetReadableText((WordParagraphSpecialIndentValue)arg);
    }
  }

  class WordTabEditingSettingsFormatProvider : System.IFormatProvider, System.ICustomFormatter
  {
    public object GetFormat(System.Type formatType)
    {
      if (formatType == typeof(System.ICustomFormatter))
      {
        return this;
      }
      return null;
    }

    public string Format(string format, object arg, System.IFormatProvider formatProvider)
    {
      if (!this.Equals(formatProvider))
      {
        return null;
      }

      // Because of the as cast, a null argument or one of another type yields an empty string
      // rather than an exception.
      var settings = arg as WordTabEditingSettings;
      if (settings == null)
      {
        return string.Empty;
      }

      var result = new StringBuilder();
      // The clear-all line is always written first, so every non-empty result starts with it.
      // Later sections each begin with a line break, so the result has no trailing newline.
      result.AppendFormat(Properties.Resources.TabEditingSettings_Option_ClearAll, StringHelpers.BoolToString_English(settings.ClearAllTabStops));
      if (settings.SetDefaultTabStops)
      {
        result.AppendLine();
        // DefaultTabStop is taken as points and converted through the shared convertor to the
        // default unit before display.
        var value = new WordMeasurementValue(settings.DefaultTabStop, WordMeasurementUnit.Points);
        var valueInDefaultUnits = WordMeasurementConvertor.Instance.ConvertToDefaultUnit(value);
        // Rounding to two decimals trims float noise from the conversion, so 1.2700001 becomes
        // 1.27. Math.Round works on double here, so the result is converted back to float.
        valueInDefaultUnits.Value = System.Convert.ToSingle(System.Math.Round(valueInDefaultUnits.Value, 2));
        result.AppendFormat(Properties.Resources.TabEditingSettings_Option_SetTabDefaults, valueInDefaultUnits);
      }
      // The custom tab section and its header are written only when at least one tab exists.
      if (settings.CustomTabs.Count > 0)
      {
        result.AppendLine();
        // AppendLine ends the header with a line break, so the first tab line follows directly
        // without the separator that comes before later tabs.
        result.AppendLine(Properties.Resources.TabEditingSettings_SetTabStops);
        for (int i = 0; i < settings.CustomTabs.Count; i++)
        {
          WordTab tabStop = settings.CustomTabs[i];
          if (i > 0)
          {
            result.AppendLine();
          }
          // Tabs are numbered from 1 in list order. Position is passed as stored, and alignment
          // and leader are turned into names by the helpers below.
          result.AppendFormat(Properties.Resources.TabEditingSettings_CustomTabStop_Format, i + 1, tabStop.Position, TabAlignmentToString(tabStop.Alignment), TabLeaderToString(tabStop.Leader));
        }
      }

      return result.ToString();
    }

    /// <summary>
    /// Maps a leader to its localized name. Any value not listed gives an empty string, leaving
    /// that slot blank in the tab line.
    /// </summary>
    private string TabLeaderToString(WordTabLeader tabLeader)
    {
      switch (tabLeader)
      {
        case WordTabLeader.None:
          {
            return Properties.Resources.Formatting_Para_TabLeader_Option_None;
          }
        case WordTabLeader.Dots:
          {
            return Properties.Resources.Formatting_Para_TabLeader_Option_Dots;
          }
        case WordTabLeader.Dashes:
          {
            return Properties.Resources.Formatting_Para_TabLeader_Option_Dashes;
          }
        case WordTabLeader.Underscores:
          {
            return Properties.Resources.Formatting_Para_TabLeader_Option_Underscores;
          }
        case WordTabLeader.MiddleDots:
          {
            return Properties.Resources.Formatting_Para_TabLeader_Option_MiddleDots;
          }
        default:
          return string.Empty;
      }
    }

    /// <summary>
    /// Maps an alignment to its localized name in the same way, and unlisted values give an empty
    /// string.
    /// </summary>
    private string TabAlignmentToString(WordTabAlignment tabAlignment)
    {
      switch (tabAlignment)
      {
        case WordTabAlignment.Left:
          {
            return Properties.Resources.Formatting_Para_TabAlignment_Option_Left;
          }
        case WordTabAlignment.Center:
          {
            return Properties.Resources.Formatting_Para_TabAlignment_Option_Center;
          }
        case WordTabAlignment.Right:
          {
            return Properties.Resources.Formatting_Para_TabAlignment_Option_Right;
          }
        case WordTabAlignment.Bar:
          {
            return Properties.Resources.Formatting_Para_TabAlignment_Option_Bar;
          }
        case WordTabAlignment.Decimal:
          {
            return Properties.Resources.Formatting_Para_TabAlignment_Option_Decimal;
          }
        default:
          return string.Empty;
      }
    }
  }

  class WordUnderlineStyleFormatProvider : System.IFormatProvider, System.ICustomFormatter
  {
    public object GetFormat(System.Type formatType)
    {
      if (formatType == typeof(System.ICustomFormatter))
      {
        return this;
      }
      return null;
    }

    public string Format(string format, object arg, System.IFormatProvider formatProvider)
    {
      if (!this.Equals(formatProvider))
      {
        return null;
      }

      // The as cast to a nullable enum gives null both for a null argument and for an argument of
      // another type.
      WdUnderline? toFormat = arg as WdUnderline?;
      if (toFormat == null)
      {
        // Both of those cases are shown as the None option inside the usual template, the same
        // text that wdUnderlineNone produces.
        return string.Format(Properties.Resources.Formatting_Font_UnderlineStyle_Format, Properties.Resources.Formatting_Font_UnderlineStyle_Option_None);
      }

      string formattedValue;
      switch (toFormat.Value)
      {
        case WdUnderline.wdUnderlineNone:
          {
            formattedValue = Properties.Resources.Formatting_Font_UnderlineStyle_Option_None;
            break;
          }
        case WdUnderline.wdUnderlineWords:
          {
            // Words-only underline reads its text from a resource outside the
            // Formatting_Font_UnderlineStyle_Option_ group.
            formattedValue = Properties.Resources._UnderlineStyleCombo_WordsOnly;
            break;
          }
        case WdUnderline.wdUnderlineSingle:
          {
            formattedValue = Properties.Resources.Formatting_Font_UnderlineStyle_Option_Single;
            break;
          }
        case WdUnderline.wdUnderlineDouble:
          {
            formattedValue = Properties.Resources.Formatting_Font_UnderlineStyle_Option_Double;
            break;
          }
        case WdUnderline.wdUnderlineThick:
          {
            formattedValue = Properties.Resources.Formatting_Font_UnderlineStyle_Option_Thick;
            break;
          }
        case WdUnderline.wdUnderlineDotted:
          {
            formattedValue = Properties.Resources.Formatting_Font_UnderlineStyle_Option_Dotted;
            break;
          }
        case WdUnderline.wdUnderlineDottedHeavy:
          {
            formattedValue = Properties.Resources.Formatting_Font_UnderlineStyle_Option_DottedHeavy;
            break;
          }
        case WdUnderline.wdUnderlineDash:
          {
            formattedValue = Properties.Resources.Formatting_Font_UnderlineStyle_Option_Dash;
            break;
          }
        case WdUnderline.wdUnderlineDashLong:
          {
            formattedValue = Properties.Resources.Formatting_Font_UnderlineStyle_Option_DashLong;
            break;
          }
        case WdUnderline.wdUnderlineDashLongHeavy:
          {
            formattedValue = Properties.Resources.Formatting_Font_UnderlineStyle_Option_DashLongHeavy;
            break;
          }
        case WdUnderline.wdUnderlineDashHeavy:
          {
            formattedValue = Properties.Resources.Formatting_Font_UnderlineStyle_Option_DashHeavy;
            break;
          }
        case WdUnderline.wdUnderlineDotDash:
          {
            formattedValue = Properties.Resources.Formatting_Font_UnderlineStyle_Option_DotDash;
            break;
          }
        case WdUnderline.wdUnderlineDotDashHeavy:
          {
            formattedValue = Properties.Resources.Formatting_Font_UnderlineStyle_Option_DotDashHeavy;
            break;
          }
        case WdUnderline.wdUnderlineDotDotDash:
          {
            formattedValue = Properties.Resources.Formatting_Font_UnderlineStyle_Option_DotDotDash;
            break;
          }
        case WdUnderline.wdUnderlineDotDotDashHeavy:
          {
            formattedValue = Properties.Resources.Formatting_Font_UnderlineStyle_Option_DotDotDashHeavy;
            break;
          }
        case WdUnderline.wdUnderlineWavy:
          {
            formattedValue = Properties.Resources.Formatting_Font_UnderlineStyle_Option_Wavy;
            break;
          }
        case WdUnderline.wdUnderlineWavyHeavy:
          {
            formattedValue = Properties.Resources.Formatting_Font_UnderlineStyle_Option_WavyHeavy;
            break;
          }
        case WdUnderline.wdUnderlineWavyDouble:
          {
            formattedValue = Properties.Resources.Formatting_Font_UnderlineStyle_Option_WavyDouble;
            break;
          }
        // An underline style missing from this switch returns an empty string on its own, not
        // wrapped in the template.
        default:
          return string.Empty;
      }

      // Each listed style's name is placed into the shared underline template.
      return string.Format(Properties.Resources.Formatting_Font_UnderlineStyle_Format, formattedValue);
    }
  }
}
