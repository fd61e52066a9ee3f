/*
 * Loads a check profile from an XML file into a new PfcProfile and saves one back to the same
 * path. Read makes a single forward pass with an XmlReader while a BreadCrumbs object tracks the
 * chain of open elements. Text under the header elements sets the profile fields, <check> elements
 * under check-order build the run order, and <check> elements under check-settings hand their
 * children to ReadCheckParams. ReadCheckParams collects those children into a key/value
 * dictionary, and a per-check ReadCheckSettings_ method applies it to that check's parameter
 * object. Write emits the header, a de-duplicated check order and one <check> per available check,
 * each filled by the matching WriteCheckSettings_ method through shared element helpers. Paired
 * Get...String and Get...Enum methods translate between enum members and the lowercase constants,
 * so every listed value that one side writes is a value the other side matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using Microsoft.Office.Interop.Word;

using JaldeNia.Strings;
using JaldeNia.XML;
using JaldeNia.Office.Word;

namespace MinoVel
{
  /// <summary>
  /// Implements IProfileReaderWriter for PfcProfile. Its only state is FilePath, which must be set
  /// before Read or Write is called; both methods open that path directly.
  /// </summary>
  internal class PfcProfileReaderWriter : IProfileReaderWriter
  {
    // New XML-element names
    private const string CheckTabs = "tabs";
    /// <summary>
    /// Values of the type attribute on &lt;check&gt;, mapped to PfcCheckType by GetCheckTypeString
    /// and GetCheckTypeEnum. They must stay exactly as written. A file whose type text no longer
    /// matches maps to PfcCheckType.None, and Read then skips both that check's settings and its
    /// check-order entry.
    /// </summary>
    private const string CheckZeroWidthNonJoiners = "zwnj";
    private const string CheckZeroWidthSpaces = "zwsp";
    private const string CheckHiddenText = "hidden-text";
    private const string CheckHighlightedText = "highlighted-text";
    private const string CheckOptionalHyphens = "manual-hyphens";
    private const string CheckVarParas = "para-format-vatiations";
    private const string CheckFalseTocs = "false-tocs";
    private const string CheckExcessiveSpaces = "excessive-spaces";
    private const string CheckRedundantBookmarks = "redundant-bookmarks";
    private const string CheckVerticalRowSizing = "row-heights";
    private const string CheckFootnoteShiftBefore = "footnote-shift-before";
    private const string CheckFootnoteShiftAfter = "footnote-shift-after";

    /// <summary>
    /// Keys of &lt;option type=... value=...&gt; entries used only by the excessive-spaces check.
    /// ReadCheckParams lowercases option types before storing them, so these keys must stay
    /// lowercase to be matched in ReadCheckSettings_ExcessiveSpaces.
    /// </summary>
    private const string OptionRemoveSpacesIndentLine = "remove-spaces-indent-line";
    private const string OptionRemoveSpacesAtStartEnd = "remove-spaces-at-line-start-end";
    private const string OptionRemoveSpacesBeforePunct = "remove-spaces-before-punct";
    private const string OptionRemoveSpacesAfterPunct = "remove-spaces-after-punct";

    /// <summary>
    /// Action strings shared by several checks. Each per-check converter decides which of them it
    /// accepts and maps the rest to its own default, so the same file text can mean different
    /// members for different checks.
    /// </summary>
    private const string Std_Highlight = "highlight";
    private const string Std_Ignore = "ignore";
    private const string Std_Remove = "remove";

    // New XML-element values
    private const string TabAction_ReplaceOrRemove = "replace-or-remove";
    /// <summary>
    /// Check-specific action strings. Each is compared exactly, after
    /// PrepareXmlStringForEnumConversion has trimmed and lowercased the value from the file.
    /// </summary>
    private const string ZwspAction_ReplaceWithSpace = "replace-with-space";
    private const string HiddenTextAction_Unhide = "unhide";
    private const string HighlightedTextAction_ClearHighlight = "clear-highlight";
    private const string VarParasAction_NormalizeAll = "normalize-all";
    private const string VarParasAction_NormalizeSizeAndFont = "normalize-size-and-font";
    private const string VarParasAction_NormalizeSizeAndColor = "normalize-size-and-color";
    private const string VarParasAction_NormalizeFontAndColor = "normalize-font-and-color";
    private const string VarParasAction_NormalizeSize = "normalize-size";
    private const string VarParasAction_NormalizeFont = "normalize-font";
    private const string VarParasAction_NormalizeColor = "normalize-color";
    private const string FalseTocAction_ConvertToText = "convert-to-text";
    private const string RowHeightAction_FixedHeightToMinHeight = "fixed-height-to-min-height";
    private const string RowHeightAction_AutoHeight = "auto-height";
    private const string Footnote_Shift = "shift";

    /// <summary>
    /// Name of a plain child element, not an &lt;option&gt;, whose text holds the footnote
    /// punctuation characters. ReadCheckParams stores that text under the element name, which is
    /// why the same constant serves as both element name and dictionary key.
    /// </summary>
    private const string Footnote_Shift_PunctuationCharacters = "punctuation-marks";

    /// <summary>
    /// Values of the rows-to-process option of the row-heights check.
    /// </summary>
    private const string RowHeightScope_FixedHeight = "fixed-height";
    private const string RowHeightScope_FixedAndMinHeight = "fixed-and-min-height";
    private const string RowHeightScope_FixedHeightWithInvisibleText = "fixed-height-with-invisible-text";

    /// <summary>
    /// Tokens of the bookmark-types option. GetRedundantBookmarkTypesString joins them with commas,
    /// and GetRedundantBookmarkTypesEnum splits them and ORs them back into flags.
    /// </summary>
    private const string RedundantBookmarkType_Stray = "stray";
    private const string RedundantBookmarkType_Unreferenced = "unreferenced";
    private const string RedundantBookmarkType_Toc = "toc";

    /// <summary>
    /// Values of the font-size-normalization option of the paragraph-format check.
    /// </summary>
    private const string FontSizeNormalization_NormalizeOnePointDiff = "one-point-diff";
    private const string FontSizeNormalization_NormalizeTwoPointDiff = "two-point-diff";
    private const string FontSizeNormalization_NormalizeThreePointDiff = "three-point-diff";
    private const string FontSizeNormalization_NormalizeTenPercentDiff = "ten-percent-diff";
    private const string FontSizeNormalization_NormalizeTwentyPercentDiff = "twenty-percent-diff";
    private const string FontSizeNormalization_NormalizeThirtyPercentDiff = "thirty-percent-diff";
    private const string FontSizeNormalization_NormalizeFortyPercentDiff = "forty-percent-diff";

    // Profile types
    private const string ProfileType_PreCat = "pre-cat";
    /// <summary>
    /// Text of the &lt;type&gt; element. On read, only pre-cat and pre-delivery are recognised; any
    /// other text, including other itself, becomes PfcProfileType.Other.
    /// </summary>
    private const string ProfileType_PreDelivery = "pre-delivery";
    private const string ProfileType_Other = "other";

    // XML-element names (profile)
    private const string Xml_Element_Action = "action";
    /// <summary>
    /// Per-check settings written as plain elements with text content. show-list, by contrast, is
    /// written as an &lt;option&gt; with type and value attributes. ReadCheckParams gives both
    /// shapes the same dictionary key format.
    /// </summary>
    private const string Xml_Element_Color = "color";
    private const string Xml_Element_UncheckedByDefault = "uncheck-all";
    // XML-element names (profile, options)
    private const string Xml_OptionType_ShowList = "show-list";


    #region IProfileReaderWriter Members

    /// <summary>
    /// Builds a PfcProfile from the file at FilePath. Name and FileName start from the file name,
    /// and a &lt;title&gt; element, if present, overwrites Name. Settings for each recognised check
    /// go into the objects the profile returns from GetCheckSettings. Parse errors from XmlReader
    /// propagate to the caller, and the using block disposes the reader either way.
    /// </summary>
    public object Read()
    {
      // Holds the chain of open element names. Each GoForward must be matched by one GoBack,
      // either on the EndElement node or at once for an empty element, or later path comparisons
      // stop matching.
      BreadCrumbs path = new BreadCrumbs(7);

      // These defaults stand when the file lacks the matching element: no <built-in> reads as not
      // built-in, and no <id> leaves an empty id. Type is not set here, so it keeps PfcProfile's
      // own initial value unless a <type> element supplies text.
      PfcProfile profile = new PfcProfile()
      {
        BuiltInId = string.Empty,
        IsBuiltIn = false,
        Readonly = false,
        FileName = Path.GetFileName(this.FilePath),
        Name = Path.GetFileNameWithoutExtension(this.FilePath)
      };

      // The reader opens the file itself and closes it when disposed at the end of the using
      // block.
      using (XmlReader reader = XmlReader.Create(this.FilePath))
      {
        // ReadCheckParams advances this same reader, so the nodes it consumes are never seen by
        // this loop.
        while (reader.Read())
        {
          XmlNodeType nt = reader.NodeType;
          switch (nt)
          {
            //...................................................................
            case XmlNodeType.Element:

              // Element names are lowercased, so path comparisons and the check test ignore case
              // in the file. Attribute lookups such as reader["type"] below still match names
              // exactly.
              string nameEl = reader.Name.ToLowerInvariant();
              path.GoForward(nameEl);

              // Only <check> elements carry per-check data. Whether an element belongs to the
              // order list or the settings list is decided from the enclosing path string.
              if (nameEl == "check")
              {
                // Element is <check>

                string xpath = path.ToString();

                // IndexOf > 0 asks whether check-settings appears anywhere after the first
                // character of the path, as in profile/check-settings/check. A <check> elsewhere
                // falls through to the check-order test, and if that also fails it is ignored.
                if (xpath.IndexOf("check-settings", StringComparison.Ordinal) > 0)
                {
                  // Settings for the specified type of check

                  string rtv = (reader["type"] ?? string.Empty).Trim().ToLowerInvariant();
                  // A missing active attribute is converted from "no" instead of from null.
                  bool active = XmlHelpers.StringToBool(reader["active"] ?? "no");

                  PfcCheckType checkType = this.GetCheckTypeEnum(rtv);
                  // Unknown type strings map to None and get no settings object. Their child
                  // elements are then walked by this outer loop and ignored like any other
                  // unmatched element.
                  PfcCheckSettings settings = (checkType == PfcCheckType.None) ? null : profile.GetCheckSettings(checkType);

                  if (settings != null)
                  {
                    settings.IsActive = active;

                    // ReadCheckParams consumes every node up to and including this check's closing
                    // tag, popping the path for each element, including the <check> itself. When
                    // it returns, the reader sits on </check>, and the IsEmptyElement test below
                    // sees that end node, which reports false, so the path is not popped twice.
                    var prms = this.ReadCheckParams(reader, path);

                    // Each reader takes the key/value pairs gathered above and sets only the
                    // properties whose keys it knows; the other properties keep their current
                    // values.
                    switch (checkType)
                    {
                      case PfcCheckType.TabCharacters:
                        ReadCheckSettings_Tabs(prms, settings, checkType);
                        break;
                      case PfcCheckType.ZeroWidthNonJoiners:
                        ReadCheckSettings_Zwnj(prms, settings, checkType);
                        break;
                      case PfcCheckType.ZeroWidthSpaces:
                        ReadCheckSettings_Zwsp(prms, settings, checkType);
                        break;
                      case PfcCheckType.HiddenText:
                        ReadCheckSettings_HiddenText(prms, settings, checkType);
                        break;
                      case PfcCheckType.HighlightedText:
                        ReadCheckSettings_HighlightedText(prms, settings, checkType);
                        break;
                      case PfcCheckType.OptionalHyphens:
                        ReadCheckSettings_OptionalHyphens(prms, settings, checkType);
                        break;
                      case PfcCheckType.ParagraphFormatVariations:
                        ReadCheckSettings_VarParas(prms, settings, checkType);
                        break;
                      case PfcCheckType.FalseTocs:
                        ReadCheckSettings_FalseTocs(prms, settings, checkType);
                        break;
                      case PfcCheckType.ExcessiveSpaces:
                        ReadCheckSettings_ExcessiveSpaces(prms, settings, checkType);
                        break;
                      case PfcCheckType.RedundantBookmarks:
                        ReadCheckSettings_RedundantBookmarks(prms, settings, checkType);
                        break;
                      case PfcCheckType.RowHeights:
                        ReadCheckSettings_RowHeights(prms, settings, checkType);
                        break;
                      case PfcCheckType.FootnoteShiftBeforePunctuation:
                        ReadCheckSettings_FootnoteShiftBefore(prms, settings, checkType);
                        break;
                      case PfcCheckType.FootnoteShiftAfterPunctuation:
                        ReadCheckSettings_FootnoteShiftAfter(prms, settings, checkType);
                        break;
                      // A check type that has settings but no case here keeps only the IsActive
                      // value just set; its parameters are read and discarded.
                      default:
                        break;
                    }
                  }
                }
                else if (xpath.IndexOf("check-order", StringComparison.Ordinal) > 0)
                {
                  // Check order

                  string rtv = (reader["type"] ?? string.Empty).Trim().ToLowerInvariant();

                  // Entries are added in file order, and duplicates are kept. Write removes
                  // duplicates when saving.
                  PfcCheckType checkType = this.GetCheckTypeEnum(rtv);
                  if (checkType != PfcCheckType.None)
                    profile.ChecksOrder.Add(checkType);
                }
              }

              // An empty element such as <check-order/> produces no EndElement node, so its path
              // entry is popped now.
              if (reader.IsEmptyElement)
                path.GoBack();

              break;
            //...................................................................
            case XmlNodeType.Text:

              // Only text directly inside the four header elements sets profile fields; text
              // anywhere else, including under unknown checks, is ignored. XmlReader reports
              // whitespace between elements as its own node type by default, so indentation never
              // reaches this case.
              switch (path.ToString())
              {
                case "profile/title":
                  // The title is taken exactly as written, without the trimming applied to id and
                  // type below.
                  profile.Name = reader.Value;
                  break;
                case "profile/built-in":
                  profile.IsBuiltIn = reader.Value.StringToBool();
                  break;
                case "profile/id":
                  profile.BuiltInId = reader.Value.Trim();
                  break;
                case "profile/type":
                  // Only this trim is applied, and GetProfileTypeEnum compares case-sensitively,
                  // so <type>Pre-Cat</type> reads as Other.
                  profile.Type = GetProfileTypeEnum(reader.Value.Trim());
                  break;
              }

              break;
            //...................................................................
            case XmlNodeType.EndElement:
              // Pops the element that just closed, keeping the path in step with the reader.
              path.GoBack();
              break;
              //...................................................................
          }// switch
        }// while
      }// using

      return profile;
    }
    //--------------------------------------------------------------------------
    public bool Write(object profile)
    {
      // Saves the profile to FilePath, replacing any existing file, and then records the file name
      // on the profile. The argument must be a PfcProfile; null or any other type raises
      // ArgumentNullException. Every path that completes returns true, and failures surface as
      // exceptions.
      PfcProfile prof = profile as PfcProfile;
      if (prof == null) throw new ArgumentNullException("profile");

      // FileMode.Create truncates an existing file or creates a new one.
      FileStream fs = new FileStream(this.FilePath, FileMode.Create);
      var xwSettings = new XmlWriterSettings()
      {
        Indent = true,
        OmitXmlDeclaration = false,
        Encoding = System.Text.Encoding.UTF8
      };
      XmlWriter xw = XmlWriter.Create(fs, xwSettings);

      xw.WriteStartDocument();
      xw.WriteStartElement("profile");

      // Namespace
      xw.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
      xw.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");

      // Profile name
      xw.WriteStartElement("title");
      // Read restores this value into Name, overriding the name it first takes from the file name.
      xw.WriteString(prof.Name);
      xw.WriteEndElement();

      // Save <built-in>
      if (prof.IsBuiltIn)
      {
        // <built-in> is written only for built-in profiles. For any other profile the element is
        // absent and reads back as false through the default in Read.
        xw.WriteStartElement("built-in");
        xw.WriteString(prof.IsBuiltIn.BoolToString_English());
        xw.WriteEndElement();
      }
      // Save <id>
      if (prof.IsBuiltIn && !string.IsNullOrWhiteSpace(prof.BuiltInId))
      {
        // An id needs both a built-in profile and a non-blank value. A user profile's id is
        // therefore not saved and reads back as an empty string.
        xw.WriteStartElement("id");
        xw.WriteString(prof.BuiltInId);
        xw.WriteEndElement();
      }

      // Profile type
      if (prof.Type != PfcProfileType.None)
      {
        // A None type writes no <type> element, so a later Read leaves Type at PfcProfile's
        // initial value.
        xw.WriteStartElement("type");
        xw.WriteString(this.GetProfileTypeString(prof.Type));
        xw.WriteEndElement();
      }

      // Check order
      PfcHelpers.FixChecksOrder(prof);
      xw.WriteStartElement("check-order");
      // Types already written. Add returns false on a repeat, so a type listed twice is written
      // once, at its first position; for example, [Tabs, Zwsp, Tabs] is written as tabs, zwsp.
      HashSet<PfcCheckType> dict = new HashSet<PfcCheckType>();
      foreach (PfcCheckType ct in prof.ChecksOrder)
      {
        if (!dict.Add(ct)) continue;
        xw.WriteStartElement("check");
        xw.WriteAttributeString("type", this.GetCheckTypeString(ct));
        xw.WriteEndElement();
      }
      xw.WriteEndElement();//</check-order>

      // Check settings
      xw.WriteStartElement("check-settings");

      // Settings are written for the available-checks list, not for ChecksOrder, so a check can
      // have saved settings without appearing in the order, and the reverse.
      IEnumerable<PfcCheckType> enu = PfcHelpers.GetAvailableChecks();
      foreach (PfcCheckType ct in enu)
      {
        // WriteCheck writes nothing for None or for a check whose settings are null.
        this.WriteCheck(xw, ct, prof);
      }

      xw.WriteEndElement();//</check-settings>

      xw.WriteEndElement();//</profile>
      // The writer buffers its output, so Flush must come before fs.Close or the end of the
      // document never reaches the file.
      xw.Flush();
      fs.Close();

      // FileName is set only after a completed write, so a profile whose save throws keeps its
      // previous FileName.
      prof.FileName = Path.GetFileName(this.FilePath);

      return true;
    }

    /// <summary>
    /// Path used by both Read and Write; each call opens it afresh.
    /// </summary>
    public string FilePath { get; set; }

    #endregion // IProfileReaderWriter Members

    #region Private methods

    /// <summary>
    /// Must be called with the reader on an opening &lt;check&gt;. Reads forward through its
    /// children and returns them as a case-insensitive map from key to trimmed value. Two shapes
    /// are collected: &lt;option type="k" value="v"/&gt; adds k from the attributes, and
    /// &lt;name&gt;text&lt;/name&gt; adds name. Example: &lt;action&gt;Highlight&lt;/action&gt;
    /// plus &lt;option type="show-list" value="yes"/&gt; gives action=Highlight and show-list=yes.
    /// Values keep their case here; the per-check methods lowercase them where needed.
    /// </summary>
    private Dictionary<string, string> ReadCheckParams(XmlReader reader, BreadCrumbs path)
    {
      if (reader == null) throw new ArgumentNullException("reader");
      if (path == null) throw new ArgumentNullException("path");

      // Keys are lowercased when stored and the comparer ignores case, so lookups match however
      // the file spelled the names.
      var dic = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

      // Name the next Text node is stored under. It is replaced when the next element opens and is
      // not cleared at end tags.
      string optionType = null;

      while (reader.Read())
      {
        switch (reader.NodeType)
        {
          case XmlNodeType.Element:
            string nameEl = reader.Name.ToLowerInvariant();
            path.GoForward(nameEl);

            if (nameEl == "option")
            {
              // Custom option name and value

              optionType = reader["type"];
              // An option with a blank type or an empty value attribute adds nothing, so the
              // check's current value stays in place. Keys are trimmed and lowercased, but values
              // are only trimmed, so a value of spaces becomes an empty string rather than being
              // skipped.
              if (!string.IsNullOrWhiteSpace(optionType))
              {
                string optionValue = reader["value"];
                if (!string.IsNullOrEmpty(optionValue))
                  dic.Add(optionType.Trim().ToLowerInvariant(), optionValue.Trim());
              }
            }
            else
            {
              // Read the standard element's value in the text node

              optionType = nameEl;
            }
            // Empty elements have no EndElement node, so the path entry pushed above is popped
            // here. No Text node follows such an element, so a plain element like <action/> adds
            // no key.
            if (reader.IsEmptyElement)
              path.GoBack();
            break;

          case XmlNodeType.Text:
            // Text is stored under the last opened element's name. Dictionary.Add throws on a
            // repeated key, and the catch drops that exception, so the first value for a key wins;
            // two <action> elements keep the first.
            try
            {
              // Standard element's value
              if (optionType != null)
                dic.Add(optionType, reader.Value.Trim());
            }
            catch (Exception) { }
            break;

          case XmlNodeType.EndElement:
            // Every end tag pops the path. The end tag for check also ends this method and leaves
            // the reader on </check> for the caller's loop to move past.
            path.GoBack();

            if (reader.Name.ToLowerInvariant() == "check")
              return dic;
            break;
        }// switch
      }// while

      // Reached only when the document ends before a </check> end tag.
      return dic;
    }
    //--------------------------------------------------------------------------
    private void WriteCheck(XmlWriter writer, PfcCheckType checkType, PfcProfile profile)
    {
      // Writes one <check type=... active=...> element with the settings for checkType. Values
      // outside the enum throw. None, and any check for which the profile returns no settings,
      // write nothing at all, so a later Read leaves those checks as the profile creates them.
      if (!Enum.IsDefined(typeof(PfcCheckType), checkType))
        throw new ArgumentOutOfRangeException("checkType");
      if (checkType == PfcCheckType.None) return;

      PfcCheckSettings pfcSettings = profile.GetCheckSettings(checkType);
      if (pfcSettings == null) return;

      writer.WriteStartElement("check");
      writer.WriteAttributeString("type", this.GetCheckTypeString(checkType));
      writer.WriteAttributeString("active", pfcSettings.IsActive.BoolToString_English());
      // A type without a case here still gets a <check> element, carrying only the type and active
      // attributes.
      switch (checkType)
      {
        case PfcCheckType.TabCharacters:
          WriteCheckSettings_Tabs(writer, pfcSettings, checkType);
          break;
        case PfcCheckType.ZeroWidthNonJoiners:
          WriteCheckSettings_Zwnj(writer, pfcSettings, checkType);
          break;
        case PfcCheckType.ZeroWidthSpaces:
          WriteCheckSettings_Zwsp(writer, pfcSettings, checkType);
          break;
        case PfcCheckType.HiddenText:
          WriteCheckSettings_HiddenText(writer, pfcSettings, checkType);
          break;
        case PfcCheckType.HighlightedText:
          WriteCheckSettings_HighlightedText(writer, pfcSettings, checkType);
          break;
        case PfcCheckType.OptionalHyphens:
          WriteCheckSettings_OptionalHyphens(writer, pfcSettings, checkType);
          break;
        case PfcCheckType.ParagraphFormatVariations:
          WriteCheckSettings_VarParas(writer, pfcSettings, checkType);
          break;
        case PfcCheckType.FalseTocs:
          WriteCheckSettings_FalseTocs(writer, pfcSettings, checkType);
          break;
        case PfcCheckType.ExcessiveSpaces:
          WriteCheckSettings_ExcessiveSpaces(writer, pfcSettings, checkType);
          break;
        case PfcCheckType.RedundantBookmarks:
          WriteCheckSettings_RedundantBookmarks(writer, pfcSettings, checkType);
          break;
        case PfcCheckType.RowHeights:
          WriteCheckSettings_RowHeights(writer, pfcSettings, checkType);
          break;
        case PfcCheckType.FootnoteShiftBeforePunctuation:
          WriteCheckSettings_FootnoteShiftBefore(writer, pfcSettings, checkType);
          break;
        case PfcCheckType.FootnoteShiftAfterPunctuation:
          WriteCheckSettings_FootnoteShiftAfter(writer, pfcSettings, checkType);
          break;
      }
      writer.WriteEndElement();
    }
    //---------------------------- TABS ----------------------------------------
    private void ReadCheckSettings_Tabs(Dictionary<string, string> checkParams, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      // Values go into checkSettings.Parameters when it is of this check's parameter type.
      // Otherwise they go into the object returned by CheckObject.DefaultParameters, which this
      // method does not assign back to checkSettings. A missing CheckObject throws
      // InvalidOperationException, and a DefaultParameters of another type fails the cast. Every
      // ReadCheckSettings_ and WriteCheckSettings_ method below uses this same lookup with its own
      // parameter class.
      var spac = checkSettings.Parameters as PfcCheckParamsTabs;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsTabs)checkSettings.CheckObject.DefaultParameters;
      }

      // Unknown keys are ignored, so a file without a key leaves the matching property as it was.
      foreach (var kvp in checkParams)
      {
        switch (kvp.Key)
        {
          case Xml_Element_Action:
            // Normalisation lets " Highlight " match highlight. Unrecognised or empty text falls
            // back to ReplaceOrRemove.
            spac.DefaultAction = this.GetTabCheckActionEnum(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
          case Xml_Element_Color:
            // Color names go through the Word color-index helper; see GetHighlightColorInt for the
            // no-highlight case.
            spac.HighlightColor = this.GetHighlightColorInt(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
          case Xml_Element_UncheckedByDefault:
            // Unlike the enum values, this value is passed to StringToBool without the lowercase
            // step.
            spac.DefaultUncheckAll = kvp.Value.StringToBool();
            break;
        }
      }// foreach
    }
    /// <summary>
    /// Emits, as plain elements, the three settings that ReadCheckSettings_Tabs accepts:
    /// &lt;action&gt;, &lt;color&gt; and &lt;uncheck-all&gt;. The element names equal the keys that
    /// ReadCheckParams later produces.
    /// </summary>
    private void WriteCheckSettings_Tabs(XmlWriter writer, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      var spac = checkSettings.Parameters as PfcCheckParamsTabs;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsTabs)checkSettings.CheckObject.DefaultParameters;
      }
      
      this.WriteAction(writer, this.GetTabCheckActionString(spac.DefaultAction));
      this.WriteColor(writer, spac.HighlightColor);
      this.WriteDefaultUncheckAll(writer, spac.DefaultUncheckAll);
    }
    //---------------------------- ZWNJs ---------------------------------------
    private void ReadCheckSettings_Zwnj(Dictionary<string, string> checkParams, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      // Same lookup and fallback as for tabs, using PfcCheckParamsZwnj.
      var spac = checkSettings.Parameters as PfcCheckParamsZwnj;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsZwnj)checkSettings.CheckObject.DefaultParameters;
      }

      foreach (var kvp in checkParams)
      {
        switch (kvp.Key)
        {
          case Xml_Element_Action:
            // Accepts remove, highlight and ignore. Any other text, such as replace-with-space,
            // reads as Remove.
            spac.DefaultAction = this.GetZwnjCheckActionEnum(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
          case Xml_Element_Color:
            spac.HighlightColor = this.GetHighlightColorInt(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
          case Xml_Element_UncheckedByDefault:
            spac.DefaultUncheckAll = kvp.Value.StringToBool();
            break;
        }
      }// foreach
    }
    /// <summary>
    /// Writes action, color and uncheck-all, mirroring the three keys read above.
    /// </summary>
    private void WriteCheckSettings_Zwnj(XmlWriter writer, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      var spac = checkSettings.Parameters as PfcCheckParamsZwnj;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsZwnj)checkSettings.CheckObject.DefaultParameters;
      }

      this.WriteAction(writer, this.GetZwnjCheckActionString(spac.DefaultAction));
      this.WriteColor(writer, spac.HighlightColor);
      this.WriteDefaultUncheckAll(writer, spac.DefaultUncheckAll);
    }

    //---------------------------- ZWSPs ---------------------------------------
    private void ReadCheckSettings_Zwsp(Dictionary<string, string> checkParams, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      // Same lookup and fallback as for tabs, using PfcCheckParamsZwsp.
      var spac = checkSettings.Parameters as PfcCheckParamsZwsp;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsZwsp)checkSettings.CheckObject.DefaultParameters;
      }

      foreach (var kvp in checkParams)
      {
        switch (kvp.Key)
        {
          case Xml_Element_Action:
            // Four actions are accepted, replace-with-space among them. Anything else, including
            // an empty value, reads as Remove.
            spac.DefaultAction = this.GetZwspCheckActionEnum(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
          case Xml_Element_Color:
            spac.HighlightColor = this.GetHighlightColorInt(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
          case Xml_Element_UncheckedByDefault:
            spac.DefaultUncheckAll = kvp.Value.StringToBool();
            break;
        }
      }// foreach
    }
    /// <summary>
    /// Writes action, color and uncheck-all, mirroring the keys read above.
    /// </summary>
    private void WriteCheckSettings_Zwsp(XmlWriter writer, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      var spac = checkSettings.Parameters as PfcCheckParamsZwsp;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsZwsp)checkSettings.CheckObject.DefaultParameters;
      }

      this.WriteAction(writer, this.GetZwspCheckActionString(spac.DefaultAction));
      this.WriteColor(writer, spac.HighlightColor);
      this.WriteDefaultUncheckAll(writer, spac.DefaultUncheckAll);
    }
    //---------------------------- HIDDEN-TEXT ---------------------------------
    private void ReadCheckSettings_HiddenText(Dictionary<string, string> checkParams, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      // Same lookup and fallback as for tabs, using PfcCheckParamsHiddenText.
      var spac = checkSettings.Parameters as PfcCheckParamsHiddenText;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsHiddenText)checkSettings.CheckObject.DefaultParameters;
      }

      foreach (var kvp in checkParams)
      {
        switch (kvp.Key)
        {
          case Xml_Element_Action:
            // Accepts ignore, unhide and highlight; unknown text reads as Ignore.
            spac.DefaultAction = this.GetHiddenTextCheckActionEnum(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
          case Xml_Element_Color:
            spac.HighlightColor = this.GetHighlightColorInt(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
          // show-list arrives from an <option> entry, matching what WriteShowList emits.
          case Xml_OptionType_ShowList:
            spac.DefaultShowList = kvp.Value.StringToBool();
            break;
        }
      }// foreach
    }
    /// <summary>
    /// This check has no uncheck-all setting on either side, only action, color and show-list.
    /// </summary>
    private void WriteCheckSettings_HiddenText(XmlWriter writer, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      var spac = checkSettings.Parameters as PfcCheckParamsHiddenText;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsHiddenText)checkSettings.CheckObject.DefaultParameters;
      }

      this.WriteAction(writer, this.GetHiddenTextCheckActionString(spac.DefaultAction));
      this.WriteColor(writer, spac.HighlightColor);
      this.WriteShowList(writer, spac.DefaultShowList);
    }
    //---------------------------- HIGHLIGHTED-TEXT ----------------------------
    private void ReadCheckSettings_HighlightedText(Dictionary<string, string> checkParams, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      // Same lookup and fallback as for tabs, using PfcCheckParamsHighlightedText.
      var spac = checkSettings.Parameters as PfcCheckParamsHighlightedText;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsHighlightedText)checkSettings.CheckObject.DefaultParameters;
      }

      foreach (var kvp in checkParams)
      {
        switch (kvp.Key)
        {
          case Xml_Element_Action:
            // Only ignore and clear-highlight are accepted; highlight or any other text reads as
            // Ignore.
            spac.DefaultAction = this.GetHighlightedTextCheckActionEnum(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
          case Xml_OptionType_ShowList:
            spac.DefaultShowList = kvp.Value.StringToBool();
            break;
        }
      }// foreach
    }
    /// <summary>
    /// No color is stored for this check, only action and show-list.
    /// </summary>
    private void WriteCheckSettings_HighlightedText(XmlWriter writer, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      var spac = checkSettings.Parameters as PfcCheckParamsHighlightedText;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsHighlightedText)checkSettings.CheckObject.DefaultParameters;
      }

      this.WriteAction(writer, this.GetHighlightedTextCheckActionString(spac.DefaultAction));
      this.WriteShowList(writer, spac.DefaultShowList);
    }
    //---------------------------- OPTIONAL-HYPHENS ----------------------------
    private void ReadCheckSettings_OptionalHyphens(Dictionary<string, string> checkParams, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      // Same lookup and fallback as for tabs, using PfcCheckParamsOptionalHyphens.
      var spac = checkSettings.Parameters as PfcCheckParamsOptionalHyphens;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsOptionalHyphens)checkSettings.CheckObject.DefaultParameters;
      }

      foreach (var kvp in checkParams)
      {
        switch (kvp.Key)
        {
          case Xml_Element_Action:
            // Only remove and ignore are accepted; highlight or any other text reads as Remove.
            spac.DefaultAction = this.GetHyphenCheckActionEnum(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
          case Xml_OptionType_ShowList:
            spac.DefaultShowList = kvp.Value.StringToBool();
            break;
        }
      }// foreach
    }
    /// <summary>
    /// Writes action and show-list only, the two keys read above.
    /// </summary>
    private void WriteCheckSettings_OptionalHyphens(XmlWriter writer, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      var spac = checkSettings.Parameters as PfcCheckParamsOptionalHyphens;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsOptionalHyphens)checkSettings.CheckObject.DefaultParameters;
      }

      this.WriteAction(writer, this.GetHyphenCheckActionString(spac.DefaultAction));
      this.WriteShowList(writer, spac.DefaultShowList);
    }
    //---------------------------- VAR-PARAS -----------------------------------
    private void ReadCheckSettings_VarParas(Dictionary<string, string> checkParams, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      // Same lookup and fallback as for tabs, using PfcCheckParamsVarParas.
      var spac = checkSettings.Parameters as PfcCheckParamsVarParas;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsVarParas)checkSettings.CheckObject.DefaultParameters;
      }

      foreach (var kvp in checkParams)
      {
        switch (kvp.Key)
        {
          case Xml_Element_Action:
            // Nine actions are accepted; unknown text reads as Highlight, unlike most checks,
            // which fall back to a corrective action.
            spac.DefaultAction = this.GetVarParasCheckActionEnum(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
          case Xml_Element_Color:
            spac.HighlightColor = this.GetHighlightColorInt(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
          case Xml_Element_UncheckedByDefault:
            spac.DefaultUncheckAll = kvp.Value.StringToBool();
            break;
          case "font-size-normalization":
            // Arrives from an <option type="font-size-normalization">. Unknown values read as
            // NormalizeOnePointDiff.
            spac.FontSizeNormalization = this.GetFontSizeNormalizationEnum(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
        }
      }// foreach
    }
    /// <summary>
    /// Writes the three plain elements plus the normalization option, mirroring the four keys read
    /// above.
    /// </summary>
    private void WriteCheckSettings_VarParas(XmlWriter writer, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      var spac = checkSettings.Parameters as PfcCheckParamsVarParas;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsVarParas)checkSettings.CheckObject.DefaultParameters;
      }

      this.WriteAction(writer, this.GetVarParasCheckActionString(spac.DefaultAction));
      this.WriteColor(writer, spac.HighlightColor);
      this.WriteDefaultUncheckAll(writer, spac.DefaultUncheckAll);

      // Written as an <option>, so ReadCheckParams reads it back from the attributes.
      writer.WriteStartElement("option");
      writer.WriteAttributeString("type", "font-size-normalization");
      writer.WriteAttributeString("value", this.GetFontSizeNormalizationString(spac.FontSizeNormalization));
      writer.WriteEndElement();
    }
    //---------------------------- FALSE-TOCS ----------------------------------
    private void ReadCheckSettings_FalseTocs(Dictionary<string, string> checkParams, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      // Same lookup and fallback as for tabs, using PfcCheckParamsFalseTocs.
      var spac = checkSettings.Parameters as PfcCheckParamsFalseTocs;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsFalseTocs)checkSettings.CheckObject.DefaultParameters;
      }

      foreach (var kvp in checkParams)
      {
        switch (kvp.Key)
        {
          case Xml_Element_Action:
            // Accepts convert-to-text, highlight and ignore; unknown text reads as ConvertToText.
            spac.DefaultAction = this.GetFalseTocCheckActionEnum(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
          case Xml_Element_Color:
            spac.HighlightColor = this.GetHighlightColorInt(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
          case Xml_Element_UncheckedByDefault:
            spac.DefaultUncheckAll = kvp.Value.StringToBool();
            break;
        }
      }// foreach
    }
    /// <summary>
    /// Writes action, color and uncheck-all, mirroring the keys read above.
    /// </summary>
    private void WriteCheckSettings_FalseTocs(XmlWriter writer, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      var spac = checkSettings.Parameters as PfcCheckParamsFalseTocs;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsFalseTocs)checkSettings.CheckObject.DefaultParameters;
      }

      this.WriteAction(writer, this.GetFalseTocCheckActionString(spac.DefaultAction));
      this.WriteColor(writer, spac.HighlightColor);
      this.WriteDefaultUncheckAll(writer, spac.DefaultUncheckAll);
    }
    //---------------------------- EXCESSIVE-SPACES ----------------------------
    private void ReadCheckSettings_ExcessiveSpaces(Dictionary<string, string> checkParams, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      // Same lookup and fallback as for tabs, using PfcCheckParamsExcessiveSpaces.
      var spac = checkSettings.Parameters as PfcCheckParamsExcessiveSpaces;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsExcessiveSpaces)checkSettings.CheckObject.DefaultParameters;
      }

      // This check has no action or color; every setting is either a boolean or a character
      // string.
      foreach (var kvp in checkParams)
      {
        switch (kvp.Key)
        {
          case OptionRemoveSpacesIndentLine:
            spac.IndentFirstLine = kvp.Value.StringToBool();
            break;
          case OptionRemoveSpacesAtStartEnd:
            spac.RemoveAtStartEnd = kvp.Value.StringToBool();
            break;
          case OptionRemoveSpacesBeforePunct:
            spac.RemoveBeforePunctuation = kvp.Value.StringToBool();
            break;
          case "remove-spaces-before-punct-chars":
            // Only surrounding whitespace is trimmed, so leading or trailing spaces in the
            // character list are lost on reload; " .," reads back as ".,".
            spac.RemoveBeforePunctuationChars = kvp.Value.Trim();
            break;
          case OptionRemoveSpacesAfterPunct:
            spac.RemoveAfterPunctuation = kvp.Value.StringToBool();
            break;
          case "remove-spaces-after-punct-chars":
            spac.RemoveAfterPunctuationChars = kvp.Value.Trim();
            break;
          case Xml_Element_UncheckedByDefault:
            spac.DefaultUncheckAll = kvp.Value.StringToBool();
            break;
        }
      }// foreach
    }
    /// <summary>
    /// Every setting is written as an &lt;option&gt;, including uncheck-all, which other checks
    /// write as a plain element. ReadCheckParams yields the same uncheck-all key for both shapes.
    /// </summary>
    private void WriteCheckSettings_ExcessiveSpaces(XmlWriter writer, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      var spac = checkSettings.Parameters as PfcCheckParamsExcessiveSpaces;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsExcessiveSpaces)checkSettings.CheckObject.DefaultParameters;
      }

      writer.WriteStartElement("option");
      writer.WriteAttributeString("type", OptionRemoveSpacesIndentLine);
      writer.WriteAttributeString("value", spac.IndentFirstLine.BoolToString_English());
      writer.WriteEndElement();

      writer.WriteStartElement("option");
      writer.WriteAttributeString("type", OptionRemoveSpacesAtStartEnd);
      writer.WriteAttributeString("value", spac.RemoveAtStartEnd.BoolToString_English());
      writer.WriteEndElement();

      writer.WriteStartElement("option");
      writer.WriteAttributeString("type", OptionRemoveSpacesBeforePunct);
      writer.WriteAttributeString("value", spac.RemoveBeforePunctuation.BoolToString_English());
      writer.WriteEndElement();

      writer.WriteStartElement("option");
      writer.WriteAttributeString("type", "remove-spaces-before-punct-chars");
      // The raw string is written. If it is empty, ReadCheckParams later skips the empty value
      // attribute, and the property keeps whatever it held before the read.
      writer.WriteAttributeString("value", spac.RemoveBeforePunctuationChars);
      writer.WriteEndElement();

      writer.WriteStartElement("option");
      writer.WriteAttributeString("type", OptionRemoveSpacesAfterPunct);
      writer.WriteAttributeString("value", spac.RemoveAfterPunctuation.BoolToString_English());
      writer.WriteEndElement();

      writer.WriteStartElement("option");
      writer.WriteAttributeString("type", "remove-spaces-after-punct-chars");
      writer.WriteAttributeString("value", spac.RemoveAfterPunctuationChars);
      writer.WriteEndElement();

      writer.WriteStartElement("option");
      writer.WriteAttributeString("type", Xml_Element_UncheckedByDefault);
      writer.WriteAttributeString("value", spac.DefaultUncheckAll.BoolToString_English());
      writer.WriteEndElement();
    }
    //---------------------------- BOOKMARKS -----------------------------------
    private void ReadCheckSettings_RedundantBookmarks(Dictionary<string, string> checkParams, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      // Same lookup and fallback as for tabs, using PfcCheckParamsRedundantBookmarks.
      var spac = checkSettings.Parameters as PfcCheckParamsRedundantBookmarks;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsRedundantBookmarks)checkSettings.CheckObject.DefaultParameters;
      }

      foreach (var kvp in checkParams)
      {
        switch (kvp.Key)
        {
          case Xml_Element_Action:
            // Only remove and ignore are accepted; anything else reads as Remove.
            spac.DefaultAction = this.GetRedundantBookmarkCheckActionEnum(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
          case Xml_Element_UncheckedByDefault:
            spac.DefaultUncheckAll = kvp.Value.StringToBool();
            break;
          case "bookmark-types":
            // bookmark-types holds a delimited list that GetRedundantBookmarkTypesEnum turns into
            // flags.
            spac.BookmarkTypes = this.GetRedundantBookmarkTypesEnum(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
        }
      }// foreach
    }
    /// <summary>
    /// Writes action, uncheck-all and the bookmark-types option. No color is stored for this check.
    /// </summary>
    private void WriteCheckSettings_RedundantBookmarks(XmlWriter writer, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      var spac = checkSettings.Parameters as PfcCheckParamsRedundantBookmarks;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsRedundantBookmarks)checkSettings.CheckObject.DefaultParameters;
      }

      this.WriteAction(writer, this.GetRedundantBookmarkCheckActionString(spac.DefaultAction));
      this.WriteDefaultUncheckAll(writer, spac.DefaultUncheckAll);

      writer.WriteStartElement("option");
      writer.WriteAttributeString("type", "bookmark-types");
      // A flags value with none of the three known bits is written as stray, so it reads back as
      // StrayBookmarks, not None.
      writer.WriteAttributeString("value", this.GetRedundantBookmarkTypesString(spac.BookmarkTypes));
      writer.WriteEndElement();
    }
    //---------------------------- ROW-HEIGHTS (BELOW) -----------------------
    private void ReadCheckSettings_RowHeights(Dictionary<string, string> checkParams, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      // Same lookup and fallback as for tabs, using PfcCheckParamsRowHeights.
      var spac = checkSettings.Parameters as PfcCheckParamsRowHeights;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsRowHeights)checkSettings.CheckObject.DefaultParameters;
      }

      foreach (var kvp in checkParams)
      {
        switch (kvp.Key)
        {
          case Xml_Element_Action:
            // Unknown actions read as AutoHeight.
            spac.DefaultAction = this.GetRowHeightCheckActionEnum(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
          case Xml_Element_Color:
            spac.HighlightColor = this.GetHighlightColorInt(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
          case Xml_Element_UncheckedByDefault:
            spac.DefaultUncheckAll = kvp.Value.StringToBool();
            break;
          case "rows-to-process":
            // The rows-to-process option selects the scope; unknown values read as FixedHeight.
            spac.RowScope = this.GetRowHeightScopeEnum(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
        }
      }// foreach
    }
    /// <summary>
    /// Writes the three plain elements plus the rows-to-process option, mirroring the four keys
    /// read above.
    /// </summary>
    private void WriteCheckSettings_RowHeights(XmlWriter writer, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      var spac = checkSettings.Parameters as PfcCheckParamsRowHeights;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsRowHeights)checkSettings.CheckObject.DefaultParameters;
      }

      this.WriteAction(writer, this.GetRowHeightCheckActionString(spac.DefaultAction));
      this.WriteColor(writer, spac.HighlightColor);
      this.WriteDefaultUncheckAll(writer, spac.DefaultUncheckAll);

      writer.WriteStartElement("option");
      writer.WriteAttributeString("type", "rows-to-process");
      writer.WriteAttributeString("value", this.GetRowHeightScopeString(spac.RowScope));
      writer.WriteEndElement();
    }
    //---------------------------- FOOTNOTE-SHIFT-BEFORE -----------------------
    private void ReadCheckSettings_FootnoteShiftBefore(Dictionary<string, string> checkParams, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      // Same lookup and fallback as for tabs, using PfcCheckParamsFootnoteShiftBefore.
      var spac = checkSettings.Parameters as PfcCheckParamsFootnoteShiftBefore;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsFootnoteShiftBefore)checkSettings.CheckObject.DefaultParameters;
      }

      foreach (var kvp in checkParams)
      {
        switch (kvp.Key)
        {
          case Xml_Element_Action:
            // Accepts shift, highlight and ignore; unknown text reads as Shift.
            spac.DefaultAction = this.GetFootnoteShiftBeforeCheckActionEnum(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
          case Xml_Element_Color:
            spac.HighlightColor = this.GetHighlightColorInt(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
          case Xml_Element_UncheckedByDefault:
            spac.DefaultUncheckAll = kvp.Value.StringToBool();
            break;
          case Footnote_Shift_PunctuationCharacters:
            // The marks come from the text of the plain <punctuation-marks> element, trimmed at
            // both ends.
            spac.PunctuationMarks = kvp.Value.Trim();
            break;
        }
      }// foreach
    }
    /// <summary>
    /// Writes action, color, uncheck-all and the punctuation marks, mirroring the four keys read
    /// above.
    /// </summary>
    private void WriteCheckSettings_FootnoteShiftBefore(XmlWriter writer, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      var spac = checkSettings.Parameters as PfcCheckParamsFootnoteShiftBefore;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsFootnoteShiftBefore)checkSettings.CheckObject.DefaultParameters;
      }

      this.WriteAction(writer, this.GetFootnoteShiftBeforeCheckActionString(spac.DefaultAction));
      this.WriteColor(writer, spac.HighlightColor);
      this.WriteDefaultUncheckAll(writer, spac.DefaultUncheckAll);

      // Written as element text rather than as an option. An empty string leaves the element with
      // no text node, so on reload the key is absent and the property keeps its prior value.
      writer.WriteStartElement(Footnote_Shift_PunctuationCharacters);
      writer.WriteString(spac.PunctuationMarks);
      writer.WriteEndElement();
    }
    //---------------------------- FOOTNOTE-SHIFT-AFTER -----------------------
    private void ReadCheckSettings_FootnoteShiftAfter(Dictionary<string, string> checkParams, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      // Same lookup and fallback as for tabs, using PfcCheckParamsFootnoteShiftAfter; the keys
      // match the shift-before check.
      var spac = checkSettings.Parameters as PfcCheckParamsFootnoteShiftAfter;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsFootnoteShiftAfter)checkSettings.CheckObject.DefaultParameters;
      }

      foreach (var kvp in checkParams)
      {
        switch (kvp.Key)
        {
          case Xml_Element_Action:
            // Accepts shift, highlight and ignore; unknown text reads as Shift.
            spac.DefaultAction = this.GetFootnoteShiftAfterCheckActionEnum(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
          case Xml_Element_Color:
            spac.HighlightColor = this.GetHighlightColorInt(this.PrepareXmlStringForEnumConversion(kvp.Value));
            break;
          case Xml_Element_UncheckedByDefault:
            spac.DefaultUncheckAll = kvp.Value.StringToBool();
            break;
          case Footnote_Shift_PunctuationCharacters:
            spac.PunctuationMarks = kvp.Value.Trim();
            break;
        }
      }// foreach
    }
    /// <summary>
    /// Same layout as the shift-before writer, so both footnote checks share one file format.
    /// </summary>
    private void WriteCheckSettings_FootnoteShiftAfter(XmlWriter writer, PfcCheckSettings checkSettings, PfcCheckType checkType)
    {
      var spac = checkSettings.Parameters as PfcCheckParamsFootnoteShiftAfter;
      if (spac == null)
      {
        if (checkSettings.CheckObject == null) throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", checkType));
        spac = (PfcCheckParamsFootnoteShiftAfter)checkSettings.CheckObject.DefaultParameters;
      }

      this.WriteAction(writer, this.GetFootnoteShiftAfterCheckActionString(spac.DefaultAction));
      this.WriteColor(writer, spac.HighlightColor);
      this.WriteDefaultUncheckAll(writer, spac.DefaultUncheckAll);

      writer.WriteStartElement(Footnote_Shift_PunctuationCharacters);
      writer.WriteString(spac.PunctuationMarks);
      writer.WriteEndElement();
    }
    //---------------------------- WRITTING (BELOW) -----------------------------------
    private void WriteShowList(XmlWriter w, bool showList)
    {
      // Writes show-list as <option type="show-list" value=...>, the shape that ReadCheckParams
      // reads from the attributes.
      w.WriteStartElement("option");
      w.WriteAttributeString("type", Xml_OptionType_ShowList);
      w.WriteAttributeString("value", showList.BoolToString_English());
      w.WriteEndElement();
    }
    private void WriteAction(XmlWriter w, string action)
    {
      // Writes <action>text</action>, which ReadCheckParams returns under the key action.
      w.WriteStartElement(Xml_Element_Action);
      w.WriteString(action);
      w.WriteEndElement();
    }
    private void WriteColor(XmlWriter w, int color)
    {
      // Converts the stored color index to its name before writing.
      w.WriteStartElement(Xml_Element_Color);
      w.WriteString(this.GetHighlightColorString(color));
      w.WriteEndElement();
    }
    private void WriteDefaultUncheckAll(XmlWriter w, bool defaultUncheckAll)
    {
      // Written as a plain element with boolean text, which ReadCheckParams returns under the key
      // uncheck-all.
      w.WriteStartElement(Xml_Element_UncheckedByDefault);
      w.WriteString(defaultUncheckAll.BoolToString_English());
      w.WriteEndElement();
    }
    private string PrepareXmlStringForEnumConversion(string value)
    {
      // Normalises file text before it is matched against the lowercase constants: null becomes
      // empty, which each enum converter maps to its default, and " Remove " becomes remove.
      if (value == null) return string.Empty;
      return value.Trim().ToLowerInvariant();
    }

    private string GetHighlightColorString(int color)
    {
      // Maps a WdColorIndex value to the name written in the file. When the helper names it none,
      // yellow is written instead, so a no-highlight setting is saved as yellow.
      string str = WordHelpers.WdColorIndexToString((WdColorIndex)color);
      if (str == "none") return "yellow";// Not standard
      return str;
    }
    private int GetHighlightColorInt(string color)
    {
      // Reverse of GetHighlightColorString: a name the helper resolves to wdNoHighlight becomes
      // wdYellow. No highlight is therefore replaced by yellow on both read and write.
      int rtv = (int)WordHelpers.StringToWdColorIndex(color);
      if (rtv == (int)WdColorIndex.wdNoHighlight) return (int)WdColorIndex.wdYellow;// Not standard
      return rtv;
    }
    //--------------------------
    private string GetCheckTypeString(PfcCheckType type)
    {
      // An integer outside the enum throws. None, or any defined member without a case, returns an
      // empty string, which GetCheckTypeEnum maps back to None, so such a <check> is skipped on
      // read.
      if (!Enum.IsDefined(typeof(PfcCheckType), type))
        throw new ArgumentOutOfRangeException("type");
      switch (type)
      {
        case PfcCheckType.TabCharacters:
          return CheckTabs;
        case PfcCheckType.ZeroWidthNonJoiners:
          return CheckZeroWidthNonJoiners;
        case PfcCheckType.ZeroWidthSpaces:
          return CheckZeroWidthSpaces;
        case PfcCheckType.HiddenText:
          return CheckHiddenText;
        case PfcCheckType.HighlightedText:
          return CheckHighlightedText;
        case PfcCheckType.OptionalHyphens:
          return CheckOptionalHyphens;
        case PfcCheckType.ParagraphFormatVariations:
          return CheckVarParas;
        case PfcCheckType.FalseTocs:
          return CheckFalseTocs;
        case PfcCheckType.ExcessiveSpaces:
          return CheckExcessiveSpaces;
        case PfcCheckType.RedundantBookmarks:
          return CheckRedundantBookmarks;
        case PfcCheckType.RowHeights:
          return CheckVerticalRowSizing;
        case PfcCheckType.FootnoteShiftBeforePunctuation:
          return CheckFootnoteShiftBefore;
        case PfcCheckType.FootnoteShiftAfterPunctuation:
          return CheckFootnoteShiftAfter;
        default:
          return string.Empty;
      }
    }
    private PfcCheckType GetCheckTypeEnum(string type)
    {
      // Exact, case-sensitive match; Read trims and lowercases the attribute before calling. Any
      // unmatched string, including an empty one, gives None.
      switch (type)
      {
        case CheckTabs:
          return PfcCheckType.TabCharacters;
        case CheckZeroWidthNonJoiners:
          return PfcCheckType.ZeroWidthNonJoiners;
        case CheckZeroWidthSpaces:
          return PfcCheckType.ZeroWidthSpaces;
        case CheckHiddenText:
          return PfcCheckType.HiddenText;
        case CheckHighlightedText:
          return PfcCheckType.HighlightedText;
        case CheckOptionalHyphens:
          return PfcCheckType.OptionalHyphens;
        case CheckVarParas:
          return PfcCheckType.ParagraphFormatVariations;
        case CheckFalseTocs:
          return PfcCheckType.FalseTocs;
        case CheckExcessiveSpaces:
          return PfcCheckType.ExcessiveSpaces;
        case CheckRedundantBookmarks:
          return PfcCheckType.RedundantBookmarks;
        case CheckVerticalRowSizing:
          return PfcCheckType.RowHeights;
        case CheckFootnoteShiftBefore:
          return PfcCheckType.FootnoteShiftBeforePunctuation;
        case CheckFootnoteShiftAfter:
          return PfcCheckType.FootnoteShiftAfterPunctuation;
        default:
          return PfcCheckType.None;
      }
    }

    private string GetTabCheckActionString(PfcDefaultTabAction value)
    {
      // Every String/Enum pair below follows one pattern. The String side throws
      // ArgumentOutOfRangeException for integers outside the enum and maps defined but unlisted
      // members to a default. The Enum side maps unknown text to that same default, here
      // ReplaceOrRemove. For every listed member, writing and then reading returns the same
      // member.
      if (!Enum.IsDefined(typeof(PfcDefaultTabAction), value))
        throw new ArgumentOutOfRangeException("value");
      switch (value)
      {
        case PfcDefaultTabAction.ReplaceOrRemove:
          return TabAction_ReplaceOrRemove;
        case PfcDefaultTabAction.Highlight:
          return Std_Highlight;
        case PfcDefaultTabAction.Ignore:
          return Std_Ignore;
        default:
          return TabAction_ReplaceOrRemove;
      }
    }
    private PfcDefaultTabAction GetTabCheckActionEnum(string value)
    {
      // Expects normalised text: highlight gives Highlight, while an unlisted word such as remove
      // gives ReplaceOrRemove.
      switch (value)
      {
        case TabAction_ReplaceOrRemove:
          return PfcDefaultTabAction.ReplaceOrRemove;
        case Std_Highlight:
          return PfcDefaultTabAction.Highlight;
        case Std_Ignore:
          return PfcDefaultTabAction.Ignore;
        default:
          return PfcDefaultTabAction.ReplaceOrRemove;
      }
    }

    private string GetZwnjCheckActionString(PfcDefaultZwnjAction value)
    {
      // Both directions default to Remove.
      if (!Enum.IsDefined(typeof(PfcDefaultZwnjAction), value))
        throw new ArgumentOutOfRangeException("value");
      switch (value)
      {
        case PfcDefaultZwnjAction.Remove:
          return Std_Remove;
        case PfcDefaultZwnjAction.Highlight:
          return Std_Highlight;
        case PfcDefaultZwnjAction.Ignore:
          return Std_Ignore;
        default:
          return Std_Remove;
      }
    }
    private PfcDefaultZwnjAction GetZwnjCheckActionEnum(string value)
    {
      // remove, highlight and ignore are matched; any other text gives Remove.
      switch (value)
      {
        case Std_Remove:
          return PfcDefaultZwnjAction.Remove;
        case Std_Highlight:
          return PfcDefaultZwnjAction.Highlight;
        case Std_Ignore:
          return PfcDefaultZwnjAction.Ignore;
        default:
          return PfcDefaultZwnjAction.Remove;
      }
    }

    private string GetZwspCheckActionString(PfcDefaultZwspAction value)
    {
      // Four members are mapped, and both directions default to Remove.
      if (!Enum.IsDefined(typeof(PfcDefaultZwspAction), value))
        throw new ArgumentOutOfRangeException("value");
      switch (value)
      {
        case PfcDefaultZwspAction.Remove:
          return Std_Remove;
        case PfcDefaultZwspAction.ReplaceWithSpace:
          return ZwspAction_ReplaceWithSpace;
        case PfcDefaultZwspAction.Highlight:
          return Std_Highlight;
        case PfcDefaultZwspAction.Ignore:
          return Std_Ignore;
        default:
          return Std_Remove;
      }
    }
    private PfcDefaultZwspAction GetZwspCheckActionEnum(string value)
    {
      // replace-with-space is accepted only by this converter and not by the ZWNJ one.
      switch (value)
      {
        case Std_Remove:
          return PfcDefaultZwspAction.Remove;
        case ZwspAction_ReplaceWithSpace:
          return PfcDefaultZwspAction.ReplaceWithSpace;
        case Std_Highlight:
          return PfcDefaultZwspAction.Highlight;
        case Std_Ignore:
          return PfcDefaultZwspAction.Ignore;
        default:
          return PfcDefaultZwspAction.Remove;
      }
    }

    private string GetHiddenTextCheckActionString(PfcDefaultHiddenTextAction value)
    {
      // Both directions default to Ignore.
      if (!Enum.IsDefined(typeof(PfcDefaultHiddenTextAction), value))
        throw new ArgumentOutOfRangeException("value");
      switch (value)
      {
        case PfcDefaultHiddenTextAction.Ignore:
          return Std_Ignore;
        case PfcDefaultHiddenTextAction.Unhide:
          return HiddenTextAction_Unhide;
        case PfcDefaultHiddenTextAction.Highlight:
          return Std_Highlight;
        default:
          return Std_Ignore;
      }
    }
    private PfcDefaultHiddenTextAction GetHiddenTextCheckActionEnum(string value)
    {
      // unhide is matched only here; unknown text gives Ignore.
      switch (value)
      {
        case Std_Ignore:
          return PfcDefaultHiddenTextAction.Ignore;
        case HiddenTextAction_Unhide:
          return PfcDefaultHiddenTextAction.Unhide;
        case Std_Highlight:
          return PfcDefaultHiddenTextAction.Highlight;
        default:
          return PfcDefaultHiddenTextAction.Ignore;
      }
    }

    private string GetHighlightedTextCheckActionString(PfcDefaultHighlightedTextAction value)
    {
      // Only two members are mapped; both directions default to Ignore.
      if (!Enum.IsDefined(typeof(PfcDefaultHighlightedTextAction), value))
        throw new ArgumentOutOfRangeException("value");
      switch (value)
      {
        case PfcDefaultHighlightedTextAction.Ignore:
          return Std_Ignore;
        case PfcDefaultHighlightedTextAction.ClearHighlight:
          return HighlightedTextAction_ClearHighlight;
        default:
          return Std_Ignore;
      }
    }
    private PfcDefaultHighlightedTextAction GetHighlightedTextCheckActionEnum(string value)
    {
      // highlight is not matched here, so it reads as Ignore.
      switch (value)
      {
        case Std_Ignore:
          return PfcDefaultHighlightedTextAction.Ignore;
        case HighlightedTextAction_ClearHighlight:
          return PfcDefaultHighlightedTextAction.ClearHighlight;
        default:
          return PfcDefaultHighlightedTextAction.Ignore;
      }
    }

    private string GetHyphenCheckActionString(PfcDefaultHyphenAction value)
    {
      // Only two members are mapped; both directions default to Remove.
      if (!Enum.IsDefined(typeof(PfcDefaultHyphenAction), value))
        throw new ArgumentOutOfRangeException("value");
      switch (value)
      {
        case PfcDefaultHyphenAction.Remove:
          return Std_Remove;
        case PfcDefaultHyphenAction.Ignore:
          return Std_Ignore;
        default:
          return Std_Remove;
      }
    }
    private PfcDefaultHyphenAction GetHyphenCheckActionEnum(string value)
    {
      // highlight is not matched here, so it reads as Remove.
      switch (value)
      {
        case Std_Remove:
          return PfcDefaultHyphenAction.Remove;
        case Std_Ignore:
          return PfcDefaultHyphenAction.Ignore;
        default:
          return PfcDefaultHyphenAction.Remove;
      }
    }

    private string GetVarParasCheckActionString(PfcDefaultVarParasAction value)
    {
      // Nine members are mapped; both directions default to Highlight.
      if (!Enum.IsDefined(typeof(PfcDefaultVarParasAction), value))
        throw new ArgumentOutOfRangeException("value");
      switch (value)
      {
        case PfcDefaultVarParasAction.NormalizeAll:
          return VarParasAction_NormalizeAll;
        case PfcDefaultVarParasAction.NormalizeSizeAndFont:
          return VarParasAction_NormalizeSizeAndFont;
        case PfcDefaultVarParasAction.NormalizeSizeAndColor:
          return VarParasAction_NormalizeSizeAndColor;
        case PfcDefaultVarParasAction.NormalizeFontAndColor:
          return VarParasAction_NormalizeFontAndColor;
        case PfcDefaultVarParasAction.NormalizeSize:
          return VarParasAction_NormalizeSize;
        case PfcDefaultVarParasAction.NormalizeFont:
          return VarParasAction_NormalizeFont;
        case PfcDefaultVarParasAction.NormalizeColor:
          return VarParasAction_NormalizeColor;
        case PfcDefaultVarParasAction.Highlight:
          return Std_Highlight;
        case PfcDefaultVarParasAction.Ignore:
          return Std_Ignore;
        default:
          return Std_Highlight;
      }
    }
    private PfcDefaultVarParasAction GetVarParasCheckActionEnum(string value)
    {
      // Each normalize-... string selects the matching combination of size, font and color;
      // unknown text gives Highlight.
      switch (value)
      {
        case VarParasAction_NormalizeAll:
          return PfcDefaultVarParasAction.NormalizeAll;
        case VarParasAction_NormalizeSizeAndFont:
          return PfcDefaultVarParasAction.NormalizeSizeAndFont;
        case VarParasAction_NormalizeSizeAndColor:
          return PfcDefaultVarParasAction.NormalizeSizeAndColor;
        case VarParasAction_NormalizeFontAndColor:
          return PfcDefaultVarParasAction.NormalizeFontAndColor;
        case VarParasAction_NormalizeSize:
          return PfcDefaultVarParasAction.NormalizeSize;
        case VarParasAction_NormalizeFont:
          return PfcDefaultVarParasAction.NormalizeFont;
        case VarParasAction_NormalizeColor:
          return PfcDefaultVarParasAction.NormalizeColor;
        case Std_Highlight:
          return PfcDefaultVarParasAction.Highlight;
        case Std_Ignore:
          return PfcDefaultVarParasAction.Ignore;
        default:
          return PfcDefaultVarParasAction.Highlight;
      }
    }

    private string GetFalseTocCheckActionString(PfcDefaultFalseTocAction value)
    {
      // Both directions default to ConvertToText.
      if (!Enum.IsDefined(typeof(PfcDefaultFalseTocAction), value))
        throw new ArgumentOutOfRangeException("value");
      switch (value)
      {
        case PfcDefaultFalseTocAction.ConvertToText:
          return FalseTocAction_ConvertToText;
        case PfcDefaultFalseTocAction.Highlight:
          return Std_Highlight;
        case PfcDefaultFalseTocAction.Ignore:
          return Std_Ignore;
        default:
          return FalseTocAction_ConvertToText;
      }
    }
    private PfcDefaultFalseTocAction GetFalseTocCheckActionEnum(string value)
    {
      // convert-to-text, highlight and ignore are matched; anything else gives ConvertToText.
      switch (value)
      {
        case FalseTocAction_ConvertToText:
          return PfcDefaultFalseTocAction.ConvertToText;
        case Std_Highlight:
          return PfcDefaultFalseTocAction.Highlight;
        case Std_Ignore:
          return PfcDefaultFalseTocAction.Ignore;
        default:
          return PfcDefaultFalseTocAction.ConvertToText;
      }
    }

    private string GetRedundantBookmarkCheckActionString(PfcDefaultRedundantBookmarkAction value)
    {
      // Only two members are mapped; both directions default to Remove.
      if (!Enum.IsDefined(typeof(PfcDefaultRedundantBookmarkAction), value))
        throw new ArgumentOutOfRangeException("value");

      switch (value)
      {
        case PfcDefaultRedundantBookmarkAction.Remove:
          return Std_Remove;
        case PfcDefaultRedundantBookmarkAction.Ignore:
          return Std_Ignore;
        default:
          return Std_Remove;
      }
    }
    private PfcDefaultRedundantBookmarkAction GetRedundantBookmarkCheckActionEnum(string value)
    {
      // highlight is not matched here, so it reads as Remove.
      switch (value)
      {
        case Std_Remove:
          return PfcDefaultRedundantBookmarkAction.Remove;
        case Std_Ignore:
          return PfcDefaultRedundantBookmarkAction.Ignore;
        default:
          return PfcDefaultRedundantBookmarkAction.Remove;
      }
    }

    private string GetRowHeightCheckActionString(PfcDefaultRowHeightAction value)
    {
      // Both directions default to AutoHeight, not to the first listed member,
      // FixedHeightToMinHeight.
      if (!Enum.IsDefined(typeof(PfcDefaultRowHeightAction), value))
        throw new ArgumentOutOfRangeException("value");
      switch (value)
      {
        case PfcDefaultRowHeightAction.FixedHeightToMinHeight:
          return RowHeightAction_FixedHeightToMinHeight;
        case PfcDefaultRowHeightAction.AutoHeight:
          return RowHeightAction_AutoHeight;
        case PfcDefaultRowHeightAction.Highlight:
          return Std_Highlight;
        case PfcDefaultRowHeightAction.Ignore:
          return Std_Ignore;
        default:
          return RowHeightAction_AutoHeight;
      }
    }
    private PfcDefaultRowHeightAction GetRowHeightCheckActionEnum(string value)
    {
      // Unknown text, including an empty value, gives AutoHeight.
      switch (value)
      {
        case RowHeightAction_FixedHeightToMinHeight:
          return PfcDefaultRowHeightAction.FixedHeightToMinHeight;
        case RowHeightAction_AutoHeight:
          return PfcDefaultRowHeightAction.AutoHeight;
        case Std_Highlight:
          return PfcDefaultRowHeightAction.Highlight;
        case Std_Ignore:
          return PfcDefaultRowHeightAction.Ignore;
        default:
          return PfcDefaultRowHeightAction.AutoHeight;
      }
    }

    private string GetRedundantBookmarkTypesString(PfcRedundantBookmarkTypes value)
    {
      // Builds a comma-separated list from the flag bits in a fixed order (unreferenced, toc,
      // stray), whatever order the flags were set in. The comma is added only once data is
      // non-empty, so there is no leading delimiter. Unreferenced|Stray gives
      // "unreferenced,stray"; a value with no known bits gives "stray".
      string delim = ",";
      string data = string.Empty;

      if ((value & PfcRedundantBookmarkTypes.UnreferencedBookmarks) == PfcRedundantBookmarkTypes.UnreferencedBookmarks)
      {
        data = data + (data == string.Empty ? "" : delim) + RedundantBookmarkType_Unreferenced;
      }
      if ((value & PfcRedundantBookmarkTypes.TocBookmarks) == PfcRedundantBookmarkTypes.TocBookmarks)
      {
        data = data + (data == string.Empty ? "" : delim) + RedundantBookmarkType_Toc;
      }
      if ((value & PfcRedundantBookmarkTypes.StrayBookmarks) == PfcRedundantBookmarkTypes.StrayBookmarks)
      {
        data = data + (data == string.Empty ? "" : delim) + RedundantBookmarkType_Stray;
      }

      if (data == string.Empty) data = RedundantBookmarkType_Stray;
      return data;
    }
    private PfcRedundantBookmarkTypes GetRedundantBookmarkTypesEnum(string value)
    {
      // Blank input returns None before any splitting.
      if (string.IsNullOrWhiteSpace(value)) return PfcRedundantBookmarkTypes.None;
      
      value = value.Trim().ToLowerInvariant();
      // Splits on a comma, semicolon or slash together with any whitespace around it, so "toc ;
      // stray" yields toc and stray.
      string[] array = System.Text.RegularExpressions.Regex.Split(value,@"\s*[,;/]\s*");

      PfcRedundantBookmarkTypes rtv = PfcRedundantBookmarkTypes.None;

      // Each recognised token ORs its flag into the result, and unknown or empty pieces are
      // skipped. "toc ; stray" gives TocBookmarks|StrayBookmarks, "toc," gives TocBookmarks, and
      // "foo" gives None.
      foreach (string item in array)
      {
        switch(item)
        {
          case RedundantBookmarkType_Unreferenced:
            rtv |= PfcRedundantBookmarkTypes.UnreferencedBookmarks;
            break;
          case RedundantBookmarkType_Toc:
            rtv |= PfcRedundantBookmarkTypes.TocBookmarks;
            break;
          case RedundantBookmarkType_Stray:
            rtv |= PfcRedundantBookmarkTypes.StrayBookmarks;
            break;
        }
      }

      return rtv;
    }
    private string GetRowHeightScopeString(PfcDefaultRowHeightScope value)
    {
      // Three members are mapped; both directions default to FixedHeight.
      if (!Enum.IsDefined(typeof(PfcDefaultRowHeightScope), value))
        throw new ArgumentOutOfRangeException("value");

      switch (value)
      {
        case PfcDefaultRowHeightScope.FixedHeight:
          return RowHeightScope_FixedHeight;
        case PfcDefaultRowHeightScope.FixedAndMinHeight:
          return RowHeightScope_FixedAndMinHeight;
        case PfcDefaultRowHeightScope.FixedHeightWithInvisibleText:
          return RowHeightScope_FixedHeightWithInvisibleText;
        default:
          return RowHeightScope_FixedHeight;
      }
    }
    private PfcDefaultRowHeightScope GetRowHeightScopeEnum(string value)
    {
      // Unknown scope text gives FixedHeight.
      switch (value)
      {
        case RowHeightScope_FixedHeight:
          return PfcDefaultRowHeightScope.FixedHeight;
        case RowHeightScope_FixedAndMinHeight:
          return PfcDefaultRowHeightScope.FixedAndMinHeight;
        case RowHeightScope_FixedHeightWithInvisibleText:
          return PfcDefaultRowHeightScope.FixedHeightWithInvisibleText;
        default:
          return PfcDefaultRowHeightScope.FixedHeight;
      }
    }

    private string GetFontSizeNormalizationString(PfcFontSizeNormalization value)
    {
      // Three point-based and four percent-based thresholds are mapped; both directions default to
      // NormalizeOnePointDiff.
      if (!Enum.IsDefined(typeof(PfcFontSizeNormalization), value))
        throw new ArgumentOutOfRangeException("value");

      switch (value)
      {
        case PfcFontSizeNormalization.NormalizeOnePointDiff:
          return FontSizeNormalization_NormalizeOnePointDiff;
        case PfcFontSizeNormalization.NormalizeTwoPointDiff:
          return FontSizeNormalization_NormalizeTwoPointDiff;
        case PfcFontSizeNormalization.NormalizeThreePointDiff:
          return FontSizeNormalization_NormalizeThreePointDiff;
        case PfcFontSizeNormalization.NormalizeTenPercentDiff:
          return FontSizeNormalization_NormalizeTenPercentDiff;
        case PfcFontSizeNormalization.NormalizeTwentyPercentDiff:
          return FontSizeNormalization_NormalizeTwentyPercentDiff;
        case PfcFontSizeNormalization.NormalizeThirtyPercentDiff:
          return FontSizeNormalization_NormalizeThirtyPercentDiff;
        case PfcFontSizeNormalization.NormalizeFortyPercentDiff:
          return FontSizeNormalization_NormalizeFortyPercentDiff;
        default:
          return FontSizeNormalization_NormalizeOnePointDiff;
      }
    }
    private PfcFontSizeNormalization GetFontSizeNormalizationEnum(string value)
    {
      // Unknown text, including an empty value, gives NormalizeOnePointDiff.
      switch (value)
      {
        case FontSizeNormalization_NormalizeOnePointDiff:
          return PfcFontSizeNormalization.NormalizeOnePointDiff;
        case FontSizeNormalization_NormalizeTwoPointDiff:
          return PfcFontSizeNormalization.NormalizeTwoPointDiff;
        case FontSizeNormalization_NormalizeThreePointDiff:
          return PfcFontSizeNormalization.NormalizeThreePointDiff;
        case FontSizeNormalization_NormalizeTenPercentDiff:
          return PfcFontSizeNormalization.NormalizeTenPercentDiff;
        case FontSizeNormalization_NormalizeTwentyPercentDiff:
          return PfcFontSizeNormalization.NormalizeTwentyPercentDiff;
        case FontSizeNormalization_NormalizeThirtyPercentDiff:
          return PfcFontSizeNormalization.NormalizeThirtyPercentDiff;
        case FontSizeNormalization_NormalizeFortyPercentDiff:
          return PfcFontSizeNormalization.NormalizeFortyPercentDiff;
        default:
          return PfcFontSizeNormalization.NormalizeOnePointDiff;
      }
    }

    private string GetFootnoteShiftBeforeCheckActionString(PfcDefaultFootnoteShiftBeforeAction value)
    {
      // Both directions default to Shift.
      if (!Enum.IsDefined(typeof(PfcDefaultFootnoteShiftBeforeAction), value))
        throw new ArgumentOutOfRangeException("value");

      switch (value)
      {
        case PfcDefaultFootnoteShiftBeforeAction.Shift:
          return Footnote_Shift;
        case PfcDefaultFootnoteShiftBeforeAction.Highlight:
          return Std_Highlight;
        case PfcDefaultFootnoteShiftBeforeAction.Ignore:
          return Std_Ignore;
        default:
          return Footnote_Shift;
      }
    }
    private PfcDefaultFootnoteShiftBeforeAction GetFootnoteShiftBeforeCheckActionEnum(string value)
    {
      // shift, highlight and ignore are matched; anything else gives Shift.
      switch (value)
      {
        case Footnote_Shift:
          return PfcDefaultFootnoteShiftBeforeAction.Shift;
        case Std_Highlight:
          return PfcDefaultFootnoteShiftBeforeAction.Highlight;
        case Std_Ignore:
          return PfcDefaultFootnoteShiftBeforeAction.Ignore;
        default:
          return PfcDefaultFootnoteShiftBeforeAction.Shift;
      }
    }

    private string GetFootnoteShiftAfterCheckActionString(PfcDefaultFootnoteShiftAfterAction value)
    {
      // Same mapping as the shift-before converter, over its own enum; the default is Shift.
      if (!Enum.IsDefined(typeof(PfcDefaultFootnoteShiftAfterAction), value))
        throw new ArgumentOutOfRangeException("value");

      switch (value)
      {
        case PfcDefaultFootnoteShiftAfterAction.Shift:
          return Footnote_Shift;
        case PfcDefaultFootnoteShiftAfterAction.Highlight:
          return Std_Highlight;
        case PfcDefaultFootnoteShiftAfterAction.Ignore:
          return Std_Ignore;
        default:
          return Footnote_Shift;
      }
    }
    private PfcDefaultFootnoteShiftAfterAction GetFootnoteShiftAfterCheckActionEnum(string value)
    {
      // shift, highlight and ignore are matched; anything else gives Shift.
      switch (value)
      {
        case Footnote_Shift:
          return PfcDefaultFootnoteShiftAfterAction.Shift;
        case Std_Highlight:
          return PfcDefaultFootnoteShiftAfterAction.Highlight;
        case Std_Ignore:
          return PfcDefaultFootnoteShiftAfterAction.Ignore;
        default:
          return PfcDefaultFootnoteShiftAfterAction.Shift;
      }
    }

    private string GetProfileTypeString(PfcProfileType value)
    {
      // None, or any defined member without a case, returns an empty string. Write skips None
      // before calling this.
      if (!Enum.IsDefined(typeof(PfcProfileType), value))
        throw new ArgumentOutOfRangeException("value");

      switch (value)
      {
        case PfcProfileType.PreCat:
          return ProfileType_PreCat;
        case PfcProfileType.PreDelivery:
          return ProfileType_PreDelivery;
        case PfcProfileType.Other:
          return ProfileType_Other;
        default:
          return string.Empty;
      }
    }
    private PfcProfileType GetProfileTypeEnum(string value)
    {
      // Only pre-cat and pre-delivery are recognised, and case-sensitively. other, empty and
      // unknown text all become Other, so a <type> element with text never reads as None.
      switch (value)
      {
        case ProfileType_PreCat:
          return PfcProfileType.PreCat;
        case ProfileType_PreDelivery:
          return PfcProfileType.PreDelivery;
        default:
          return PfcProfileType.Other;
      }
    }

    #endregion // Private methods
  }// class
}// ns
