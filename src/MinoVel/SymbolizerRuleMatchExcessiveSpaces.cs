/*
 * Holds one match of the excessive-spaces rule: the space count, the context flags, whether an
 * indent option may be offered, the default option type, and a snapshot of the range text taken at
 * construction. Description and ModificationOptions both read the context flags to pick a message
 * template and the set of options to offer, and DefaultModificationOption picks from that set by
 * type. Correct and GetCorrectionInfo both first check, through VerifyMatchRange, that the range
 * still holds the snapshot text, and then map the chosen option type to the text that replaces the
 * run. The single-indent option works differently: it measures how wide the spaces are, adds that
 * width to the paragraph's first-line indent, and then deletes the spaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Word;
using JaldeNia.Math;
using JaldeNia.Office.Word;
using JaldeNia.Strings;
using MinoVel.Properties;

namespace MinoVel
{
  /**
   * Represents an instance of a rule which matches strings of more than one space
   * in the Word document for which a single space seems to make more sense.
   */
  internal class SymbolizerRuleMatchExcessiveSpaces : SymbolizerRuleMatchBase
  {
    /// <summary>
    /// The no-break space written by the SHORTEN_TO_NBSP option.
    /// </summary>
    private const string ENG_CHAR_NBSP = "\u00A0";

    /// <summary>
    /// Bit flags that can be combined; every test masks out one flag, so more than one can be set
    /// at once, and whichever is checked first decides the result.
    /// </summary>
    private ExcessiveSpaceType _excessiveSpaceType;
    private int _spaceCount;
    private bool _indentOption;
    /// <summary>
    /// An option Type number that DefaultModificationOption looks up among the offered options; if
    /// that type is not offered, the default is null.
    /// </summary>
    private int _defaultOption;

    /**
     * Creates a new instance of SymbolizerRuleMatchExcessiveSpaces
     * 
     * @param workingRange        The range with more than one space
     * @param contextRange        The same range as the 'range' parameter, but with
     *                            a little more padding of text around the edges (so that
     *                            the rule program can respond based on surrounding text)
     * @param spaceCount          The number of spaces found in the match. Note, this is not
     *                            the count of any other characters or anything else, just the
     *                            count of spaces
     * @param excessiveSpaceType  Flags indicating the context in which the spaces are located
     * @param indentOption        Whether the offer-to-replace-with-indent option should be
     *                            provided (applies to space/tab/nbsp leading spaces only)
     * @param defaultOption       The option from SymbolizerRuleType which should be the default
     *                            value of the modification dropdown.
     */
    public SymbolizerRuleMatchExcessiveSpaces(Range workingRange, 
      Range contextRange, int spaceCount, 
      ExcessiveSpaceType excessiveSpaceType, bool indentOption,
      int defaultOption) : base(workingRange, contextRange)
    {
      _spaceCount = spaceCount;
      _excessiveSpaceType = excessiveSpaceType;
      _indentOption = indentOption;
      _defaultOption = defaultOption;

      // Snapshot of the matched text. VerifyMatchRange compares the live range against it, so any
      // edit inside the range after matching turns the match into RangeModified.
      _verificationText = workingRange.Text;
    }

    public override SymbolizerRuleType Rule
    {
      get
      {
        return SymbolizerRuleType.GlobalReplaceExcessiveSpaces;
      }
    }

    public override string Phrase
    {
      get
      {
        // Comes from GetWorkingRangeText rather than from the stored snapshot, so the option list
        // built from it follows the range's current text.
        return this.GetWorkingRangeText();
      }
    }

    public override string ReplacementPhrase
    {
      get
      {
        // Always a single space, whichever option is chosen; the text that Correct actually writes
        // depends on the option.
        return " ";
      }
    }

    public override string Description
    {
      get
      {
        // Flags are tested in a fixed order: ParaStart, ParaEnd, LineStart, LineEnd, AfterPunct,
        // BeforePunct. For example, ParaStart combined with AfterPunct gives the paragraph-start
        // text.
        if ((_excessiveSpaceType & ExcessiveSpaceType.ParaStart) 
          == ExcessiveSpaceType.ParaStart)
        {
          return string.Format(
            Properties.Resources.Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesStartPara_Tpl,
            _spaceCount
          );
        }
        else if ((_excessiveSpaceType & ExcessiveSpaceType.ParaEnd) 
          == ExcessiveSpaceType.ParaEnd)
        {
          return string.Format(
            Properties.Resources.Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesEndPara_Tpl,
            _spaceCount
          );    
        }
        else if ((_excessiveSpaceType & ExcessiveSpaceType.LineStart)
          == ExcessiveSpaceType.LineStart)
        {
          return string.Format(
            Properties.Resources.Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesStartLine_Tpl,
            _spaceCount
          );
        }
        else if ((_excessiveSpaceType & ExcessiveSpaceType.LineEnd)
          == ExcessiveSpaceType.LineEnd)
        {
          return string.Format(
            Properties.Resources.Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesEndLine_Tpl,
            _spaceCount
          );
        }
        else if ((_excessiveSpaceType & ExcessiveSpaceType.AfterPunct) 
          == ExcessiveSpaceType.AfterPunct)
        {
          // Stays empty when there is no context range or its text is empty, so the template is
          // then formatted with an empty string.
          string punctuation = string.Empty;
          if (_contextRange != null)
          {
            string contexText = GetContextRangeText();
            if (!string.IsNullOrEmpty(contexText))
            {
              // For spaces after punctuation, the mark is taken to be the first character of the
              // context text.
              punctuation = contexText[0].ToString();
            }
          }
          return string.Format(
            Properties.Resources.Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesAfterPunct_Tpl,
            punctuation
          );
        }
        else if ((_excessiveSpaceType & ExcessiveSpaceType.BeforePunct) 
        == ExcessiveSpaceType.BeforePunct)
        {
          string punctuation = string.Empty;
          if (_contextRange != null)
          {
            string contexText = GetContextRangeText();
            if (!string.IsNullOrEmpty(contexText))
            {
              // For spaces before punctuation, the mark is taken to be the last character of the
              // context text.
              punctuation = contexText.Substring(contexText.Length - 1);
            }
          }
          return string.Format(
            Properties.Resources.Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesBeforePunct_Tpl,
            punctuation
          );
        }
        // None of the tested flags is set, so the generic template with the space count is used.
        return string.Format(
          Properties.Resources.Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_ExcessiveSpaces_Tpl,
          _spaceCount
        );
      }
    }
    
    public override List<SymbolizerRuleMatchModificationOption> ModificationOptions
    {
      get
      {
        List<SymbolizerRuleMatchModificationOption> ret = new List<SymbolizerRuleMatchModificationOption>();

        ret.Add(SymbolizerModificationOptionLibrary.Instance.StandardOptionKeepUnchanged);

        // Read once, so every check below sees the same text.
        string phrase = this.Phrase;
        // Offered only when the run has more than one character; for this option Correct keeps the
        // run's first character.
        if (phrase.Length > 1)
        {
          ret.Add(SymbolizerModificationOptionLibrary.Instance.QueryOption(
            SymbolizerModificationOptionLibrary.OPTION_TYPE_SHORTEN_TO_SPACE, 
            SymbolizerRuleType.GlobalReplaceExcessiveSpaces)
          );
        }

        // Offered when the run starts with something other than a plain space. For a run starting
        // with a no-break space, shortening to space would keep that no-break space, while this
        // option writes a plain " ".
        if (phrase.Length > 1 && phrase[0] != ' ')
        {
          ret.Add(SymbolizerModificationOptionLibrary.Instance.QueryOption(
            SymbolizerModificationOptionLibrary.OPTION_TYPE_SHORTEN_TO_SPACE_LEFT, 
            SymbolizerRuleType.GlobalReplaceExcessiveSpaces)
          );
        }

        // Tab and line-break options are left out when the run touches the start or end of a line
        // or paragraph.
        if (!this.IsSpaceAtStartEndOfParaOrLine())
        {
          ret.Add(SymbolizerModificationOptionLibrary.Instance.QueryOption(
            SymbolizerModificationOptionLibrary.OPTION_TYPE_SHORTEN_TO_TAB, 
            SymbolizerRuleType.GlobalReplaceExcessiveSpaces)
          );

          // The line break is also left out when the run sits before punctuation.
          if ((_excessiveSpaceType & ExcessiveSpaceType.BeforePunct) 
          != ExcessiveSpaceType.BeforePunct)
          {
            ret.Add(SymbolizerModificationOptionLibrary.Instance.QueryOption(
              SymbolizerModificationOptionLibrary.OPTION_TYPE_SHORTEN_TO_LINE, 
              SymbolizerRuleType.GlobalReplaceExcessiveSpaces)
            );
          }
        }

        // Unlike the tab option, the paragraph mark is still offered at a line start or end, but
        // not at a paragraph start or end, nor before punctuation.
        if ((_excessiveSpaceType & ExcessiveSpaceType.ParaStart) 
        != ExcessiveSpaceType.ParaStart
        && (_excessiveSpaceType & ExcessiveSpaceType.ParaEnd)
        != ExcessiveSpaceType.ParaEnd
        && (_excessiveSpaceType & ExcessiveSpaceType.BeforePunct)
        != ExcessiveSpaceType.BeforePunct)
        {
          ret.Add(SymbolizerModificationOptionLibrary.Instance.QueryOption(
            SymbolizerModificationOptionLibrary.OPTION_TYPE_SHORTEN_TO_PARA, 
            SymbolizerRuleType.GlobalReplaceExcessiveSpaces)
          );
        }

        // Removing the run entirely is offered in every case.
        ret.Add(SymbolizerModificationOptionLibrary.Instance.QueryOption(
          SymbolizerModificationOptionLibrary.OPTION_TYPE_SHORTEN_TO_NOTHING, 
          SymbolizerRuleType.GlobalReplaceExcessiveSpaces)
        );
            
        // The indent option needs both the constructor flag and the ParaStart flag.
        if (_indentOption 
        && (_excessiveSpaceType & ExcessiveSpaceType.ParaStart) 
        == ExcessiveSpaceType.ParaStart)
        {
          ret.Add(SymbolizerModificationOptionLibrary.Instance.QueryOption(
            SymbolizerModificationOptionLibrary.OPTION_TYPE_REPLACE_WITH_SINGLE_INDENT, 
            SymbolizerRuleType.GlobalReplaceExcessiveSpaces)
          );
        }
        
        if (phrase.Length > 1)
        {
          ret.Add(SymbolizerModificationOptionLibrary.Instance.QueryOption(
            SymbolizerModificationOptionLibrary.OPTION_TYPE_SHORTEN_TO_NBSP, 
            SymbolizerRuleType.GlobalReplaceExcessiveSpaces)
          );
        }

        return ret;
      }
    }

    public override SymbolizerRuleMatchModificationOption DefaultModificationOption
    {
      get
      {
        // Returns the first offered option whose Type equals _defaultOption, or null. The list is
        // rebuilt on each call, so the result can change with the current phrase length.
        return (from opt in this.ModificationOptions
                where opt.Type == _defaultOption
                select opt).FirstOrDefault();
      }
    }

    /**
     * Determines whether this match instance is still valid, probably because some
     * text within it has changed.    
     */
    public override SymbolizerMatchVerificationResult VerifyMatchRange(Application app)
    {
      if (app == null)
      {
        throw new ArgumentNullException("app");
      }
      if (!app.get_IsObjectValid(_workingRange))
      {
        return SymbolizerMatchVerificationResult.RangeInvalid;
      }
      // The range is still valid but its text differs from the snapshot taken at construction.
      if (!WordHelpers.RangeTextEquals(_workingRange, _verificationText))
      {
        return SymbolizerMatchVerificationResult.RangeModified;
      }
      return SymbolizerMatchVerificationResult.OK;
    }

    /**
     * Returns an integer from 0 to 100 reflecting the program's confidence that this 
     * match is an error. Higher numbers mean higher confidence.
     */
    public override byte Certainty
    {
      get
      {
        return 100;
      }
    }

    /**
     * Applies a correction to this rule match.
     * If the correction succeeds, all changes are highlighted.
     * 
     * If option is 0 (no change), no change is made to the document.
     * 
     * The option parameter is one of the Type members of the
     * SymbolizerRuleMatchModificationOption instance returned from ModificationOptions.
     * If the option is 0 (no change), nothing is changed. If the method fails or succeeds,
     * an appropriate correction response will be returned.
     */
    public override SymbolizerMatchCorrectionResponse Correct(Application app, 
      SymbolizerMatchCorrectionOptions options)
    {
      if (app == null)
      {
        throw new ArgumentNullException("app");
      }
      // Option 0 means keep unchanged and returns before any validation.
      if (options.CorrectionOption == 0) {
        return SymbolizerMatchCorrectionResponse.NoChange;
      }

      if (_workingRange == null) {
        return SymbolizerMatchCorrectionResponse.Fail;
      }

      // Verification runs before any edit, so a changed or deleted range is never rewritten.
      SymbolizerMatchVerificationResult verificationResult = this.VerifyMatchRange(app);
      if (verificationResult != SymbolizerMatchVerificationResult.OK) {
        if (verificationResult == SymbolizerMatchVerificationResult.RangeInvalid)
        {
          return SymbolizerMatchCorrectionResponse.RangeInvalid;
        }
        return SymbolizerMatchCorrectionResponse.RangeModified;
      }

      Range replacementRange = null;
      Range hlRange = null;
      try
      {
        string replacement;

        int hlLead;
        int hlTrail;
        // Each option sets the replacement text and the lead and trail counts that
        // GetHighlightRange receives.
        switch (options.CorrectionOption)
        {
          case SymbolizerModificationOptionLibrary.OPTION_TYPE_SHORTEN_TO_SPACE:
            // Keeps the run's first character; for a run of a no-break space followed by spaces,
            // the result is that single no-break space.
            replacement = _workingRange.Text.Substring(0, 1);
            hlLead = 1;
            hlTrail = 1;
            break;
          case SymbolizerModificationOptionLibrary.OPTION_TYPE_SHORTEN_TO_SPACE_LEFT:
            replacement = " ";
            hlLead = 1;
            hlTrail = 1;
            break;
          case SymbolizerModificationOptionLibrary.OPTION_TYPE_SHORTEN_TO_TAB:
            replacement = "\t";
            hlLead = 1;
            hlTrail = 1;
            break;
          case SymbolizerModificationOptionLibrary.OPTION_TYPE_SHORTEN_TO_LINE:
            replacement = '\v'.ToString();
            hlLead = 1;
            hlTrail = 1;
            break;
          case SymbolizerModificationOptionLibrary.OPTION_TYPE_SHORTEN_TO_PARA:
            replacement = '\r'.ToString();
            hlLead = 1;
            hlTrail = 1;
            break;
          case SymbolizerModificationOptionLibrary.OPTION_TYPE_SHORTEN_TO_NOTHING:
            replacement = string.Empty;
        
            // At a start position there is nothing before the run to highlight, so lead is 0. At
            // an end position trail is 0. Start flags are tested before end flags.
            if ((_excessiveSpaceType & ExcessiveSpaceType.ParaStart) == ExcessiveSpaceType.ParaStart 
              || (_excessiveSpaceType & ExcessiveSpaceType.LineStart) == ExcessiveSpaceType.LineStart)
            {
              hlLead = 0;
              hlTrail = 1;
            }
            else if ((_excessiveSpaceType & ExcessiveSpaceType.ParaEnd) == ExcessiveSpaceType.ParaEnd
              || (_excessiveSpaceType & ExcessiveSpaceType.LineEnd) == ExcessiveSpaceType.LineEnd)
            {
              hlLead = 1;
              hlTrail = 0;
            }
            else
            {
              hlLead = 1;
              hlTrail = 1;
            }
            break;
          case SymbolizerModificationOptionLibrary.OPTION_TYPE_REPLACE_WITH_SINGLE_INDENT:
            replacement = "";
            hlLead = 0;
            hlTrail = 1;
            break;
          case SymbolizerModificationOptionLibrary.OPTION_TYPE_SHORTEN_TO_NBSP:
            replacement = ENG_CHAR_NBSP;
            hlLead = 1;
            hlTrail = 1;
            break;
          default:
            return SymbolizerMatchCorrectionResponse.Fail;
        }

        // Works on a duplicate, so the object released in finally is not _workingRange itself.
        replacementRange = _workingRange.Duplicate;
        // Runs that overlap Word fields are skipped and not replaced.
        if (WordFieldHelpers.RangeGetInternalFieldInfo(replacementRange, false) 
          != WordRangeInternalFieldResult.NoInternalFields)
        {
          return SymbolizerMatchCorrectionResponse.SkippedFieldOverlap;
        }

        // The highlight is placed before the text is replaced.
        if (options.ApplyHighlights)
        {
          hlRange = this.GetHighlightRange(replacementRange, hlLead, hlTrail);
          this.HighlightRange(hlRange, options);
        }
        if (options.CorrectionOption 
          == SymbolizerModificationOptionLibrary.OPTION_TYPE_REPLACE_WITH_SINGLE_INDENT)
        {
          this.RemoveSpacesAndIndentParagraph(replacementRange);
        }
        else
        {
          WordRangeReplacer.ReplaceRange(replacementRange, replacement);
        }
        return SymbolizerMatchCorrectionResponse.OK;
      }
      finally
      {
        if (null != hlRange)
        {
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(hlRange);
        }
        if (null != replacementRange)
        {
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(replacementRange);
        }
      }
    }

    /**
     * Gets a correction info instances appropriate for the requested option (as a restire
     * action). If the correction can not be applied to the current range, returns
     * null.
     */
    public override RangeCorrectionInfo GetCorrectionInfo(Application app, int option)
    {
      if (app == null)
      {
        throw new ArgumentNullException("app");
      }
      // Returns null when the match no longer verifies, as it does for an unknown option.
      if (this.VerifyMatchRange(app) != SymbolizerMatchVerificationResult.OK)
      {
        return null;
      }
      string replacement;
      switch (option)
      {
        case 0:
          // Option 0 records the current text, so applying this info restores the run as it is
          // now.
          replacement = _workingRange.Text;
          break;
        case SymbolizerModificationOptionLibrary.OPTION_TYPE_SHORTEN_TO_SPACE:
          replacement = _workingRange.Text.Substring(0, 1);
          break;
        case SymbolizerModificationOptionLibrary.OPTION_TYPE_SHORTEN_TO_SPACE_LEFT:
          replacement = " ";
          break;
        case SymbolizerModificationOptionLibrary.OPTION_TYPE_SHORTEN_TO_TAB:
          replacement = "\t";
          break;
        case SymbolizerModificationOptionLibrary.OPTION_TYPE_SHORTEN_TO_LINE:
          replacement = '\v'.ToString();
          break;
        case SymbolizerModificationOptionLibrary.OPTION_TYPE_SHORTEN_TO_PARA:
          replacement = '\r'.ToString();
          break;
        case SymbolizerModificationOptionLibrary.OPTION_TYPE_SHORTEN_TO_NOTHING:
          replacement = string.Empty;
          break;
        // Only the empty replacement is recorded; the first-line indent change made by Correct is
        // not part of this info.
        case SymbolizerModificationOptionLibrary.OPTION_TYPE_REPLACE_WITH_SINGLE_INDENT:
          replacement = "";
          break;
        case SymbolizerModificationOptionLibrary.OPTION_TYPE_SHORTEN_TO_NBSP:
          replacement = ENG_CHAR_NBSP;
          break;
        default:
          return null;
      }
      return new RangeCorrectionInfo(_workingRange.Duplicate, replacement);
    }

    /// <summary>
    /// True when any one of the four line or paragraph start and end flags is set.
    /// </summary>
    private bool IsSpaceAtStartEndOfParaOrLine()
    {
      if ((_excessiveSpaceType & ExcessiveSpaceType.ParaStart)
        == ExcessiveSpaceType.ParaStart) 
      {
        return true;
      }
      if ((_excessiveSpaceType & ExcessiveSpaceType.ParaEnd)
        == ExcessiveSpaceType.ParaEnd)
      {
        return true;
      }
      if ((_excessiveSpaceType & ExcessiveSpaceType.LineStart)
        == ExcessiveSpaceType.LineStart)
      {
        return true;
      }
      if ((_excessiveSpaceType & ExcessiveSpaceType.LineEnd)
        == ExcessiveSpaceType.LineEnd)
      {
        return true;
      }
      return false;
    }

    /**
     * Replaces the spaces from the document, and indents the paragraph by a single
     * normal tab-width.
     */
    private void RemoveSpacesAndIndentParagraph(
      Range spaceRange)
    {
      Range spaceBegin = null;
      Range spaceEnd = null;
      Paragraphs para = null;
      Paragraph subPara = null;
      ParagraphFormat subParaFormat = null;
      try
      {
        // spaceBegin is collapsed to the end of the run, so beginOffset is the horizontal position
        // just after the spaces.
        spaceBegin = spaceRange.Duplicate;
        spaceBegin.Collapse(WdCollapseDirection.wdCollapseEnd);
        float beginOffset = (float)spaceBegin.get_Information(
          WdInformation.wdHorizontalPositionRelativeToTextBoundary);

        // spaceEnd is collapsed to the start of the run, so endOffset is the position just before
        // the spaces; the difference between the two is the width of the spaces in points.
        spaceEnd = spaceRange.Duplicate;
        spaceEnd.Collapse(WdCollapseDirection.wdCollapseStart);
        float endOffset = (float)spaceEnd.get_Information(
          WdInformation.wdHorizontalPositionRelativeToTextBoundary);

        // A zero width leaves the document unchanged: the spaces are not removed and the indent is
        // not moved.
        if (MathHelpers.FloatEqual(beginOffset, endOffset))
        {
          return;
        }


        para = spaceRange.Paragraphs;
        // Word collections are 1-based, so this is the first paragraph that the run touches.
        subPara = para[1];
        subParaFormat = subPara.Format;

        float indentBefore = subParaFormat.FirstLineIndent;
     
        // Adds the spaces' width to the first-line indent so the text keeps its place once the
        // spaces are gone; for example, beginOffset 54 and endOffset 18 raise an indent of 0 to 36
        // points.
        subParaFormat.FirstLineIndent = 
          indentBefore + (beginOffset - endOffset);
        
        // The spaces are deleted only after the indent has been adjusted.
        WordRangeReplacer.ReplaceRange(spaceRange, string.Empty);
      }
      finally
      {
        // Each COM object acquired above is released here, including on the early return.
        if (null != subParaFormat)
        {
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(subParaFormat);
        }
        if (null != subPara)
        {
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(subPara);
        }
        if (null != para)
        {
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(para);
        }
        if (null != spaceBegin)
        {
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(spaceBegin);
        }
        if (null != spaceEnd)
        {
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(spaceEnd);
        }
      }
    }
  }
}
