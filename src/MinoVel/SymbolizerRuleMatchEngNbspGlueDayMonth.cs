using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using JaldeNia;
using JaldeNia.Office.Word;
using JaldeNia.Strings;
using MinoVel.Properties;

namespace MinoVel
{
  /**
   * Represents an instance of a rule which matches a day and month where an individual
   * space should probably be replaced with an \u00A0 space (glues day and month together)
   */
  internal class SymbolizerRuleMatchEngNbspGlueDayMonth : SymbolizerRuleMatchBase
  {
    /// <summary>
    /// Non-breaking space that glues the day to the month, written by the nbsp option and appended
    /// or prepended in ReplacementPhrase.
    /// </summary>
    private const string ENG_CHAR_NBSP = "\u00A0";
    /// <summary>
    /// Bounds the text read on either side of the collapsed point. It allows up to three spaces
    /// plus the one character that must follow or precede them.
    /// </summary>
    private const int ENG_INTER_WORD_SEARCH_RADIUS = 4;
    /// <summary>
    /// Correct and GetCorrectionInfo accept only these two option types besides 0. They must equal
    /// the Type values of the library's nbsp and regular-space options.
    /// </summary>
    private const int OPTION_TYPE_USE_NBSP = 1028;
    private const int OPTION_TYPE_USE_SPACE = 2056;

    /// <summary>
    /// Number of spaces at match time. Verification compares only its sign with the current count,
    /// never its exact value.
    /// </summary>
    private int _spaceCount;
    private string _phrase;
    private bool _dayAfterMonth;
    private int _startSortingRangeOffset;
    private int _endSortingRangeOffset;

    /**
     * Creates a new instance of SymbolizerRuleMatchEngNbspGlueDayMonth
     * 
     * @param workingRange      The range which matches the phrase which the rule has found the need
     *                          to flag for change, and stores the location of the possibly errant space.
     *                            
     * @param contextRange      The range which is both passed to the matching engine, 
     *                            and contains the workingRange
     *                            
     * @param spaceCount        The number of individual spaces found before/after the day in this rule.
     *                            Note that this should just be the count of the individual spaces.
     *                            
     * @param phrase            The phrase combining the space to be changed with the month/day/day of week as appropriate
     *                            
     * @param dayAfterMonth     True if the day appears after the month (ie "June 18"). False if 
     *                            it appears before the month (ex: "18 June")
     */
    public SymbolizerRuleMatchEngNbspGlueDayMonth(Range workingRange, Range contextRange, int spaceCount, 
      string phrase, bool dayAfterMonth)
      : base(workingRange, contextRange)
    {
      // An empty phrase would make ReplacementPhrase just the nbsp and Description meaningless, so
      // it is rejected along with null.
      if (string.IsNullOrEmpty(phrase))
      {
        throw new ArgumentNullException("phrase");
      }
      
      // Collapsing leaves a zero-width point on the side where the spaces are scanned. It must
      // happen before the sorting offsets are taken, so that they describe that point and not the
      // whole phrase.
      if (dayAfterMonth)
      {
        _workingRange.Collapse(WdCollapseDirection.wdCollapseEnd);
      }
      else
      {
        _workingRange.Collapse(WdCollapseDirection.wdCollapseStart);
      }

      // Offsets are cached as integers now, so sorting does not need to query the range again
      // later.
      this.SetSortingRangeOffsets(_workingRange, _contextRange, 
        ref _startSortingRangeOffset, ref _endSortingRangeOffset
      );
      _phrase = phrase;
      _spaceCount = spaceCount;
      _dayAfterMonth = dayAfterMonth;
    }

    /**
     * Returns the range offsets which should be used to sort this match.
     * These offsets are the character positions in the document of the start
     * and end of the replacement range (also described in 
     * SymbolizerRuleMatchBase.GetStandardSortingRangeOffsets)
     */
    public override RangeOffsets SortingRangeOffsets
    {
      get
      {
        // Built from the offsets cached at construction. It does not track later edits to the
        // document.
        return new RangeOffsets(_startSortingRangeOffset, _endSortingRangeOffset);
      }
    }

    /**
     * Returns the modification side the day/month/dayOfWeek being corrected.
     * 
     * If the day or dayOfWeek might be after the month (ie "June 18"), this will
     * be "after". Otherwise (if the day appears first, ie "18 June"), this will
     * be "before"
     */
    public override MatchModificationSide ModificationSide
    {
      get
      {
        if (_dayAfterMonth)
        {
          return MatchModificationSide.InsertAfter;
        }
        return MatchModificationSide.InsertBefore;
      }
    }

    /**
     * Returns SymbolizerRuleType.EngNbspGlueDayMonth
     */
    public override SymbolizerRuleType Rule
    {
      get
      {
        return SymbolizerRuleType.EngNbspGlueDayMonth;
      }
    }

    /**
     * Returns the matched phrase.
     */
    public override string Phrase
    {
      get
      {
        return _phrase;
      }
    }

    /**
     * Returns the matched phrase with the char 0xA0 appended (if the day follows
     * the month) or prepended (if the day precedes the month).
     * 
     * This phrase may not match the actual range in its entirety.
     */
    public override string ReplacementPhrase
    {
      get
      {
        if (_dayAfterMonth)
        {
          return _phrase + ENG_CHAR_NBSP;
        }
        return ENG_CHAR_NBSP + _phrase;
      }
    }

    /**
     * Returns a user-displayable description of this match, formatted with
     * the phrase which was matched (Phrase).
     */
    public override string Description
    {
      get
      {
        return string.Format(
          Properties.Resources.Symbolizer_Rule_MatchDescription_EngNbspGlueDayMonth_Tpl,
          _phrase);
      }
    }

    /**
     * Returns a list of corrections which the user might apply to this match.
     * Each correction option should return an appropriate value as a response on
     * calls to Correct().
     *
     * The list returned may not be consistent between matches created by the same
     * rule.
     */
    public override List<SymbolizerRuleMatchModificationOption> ModificationOptions
    {
      get
      {
        List<SymbolizerRuleMatchModificationOption> ret = new List<SymbolizerRuleMatchModificationOption>();

        ret.Add(SymbolizerModificationOptionLibrary.Instance.StandardOptionKeepUnchanged);
        ret.Add(SymbolizerModificationOptionLibrary.Instance.StandardOptionUseNbsp);

        // With exactly one space, a regular space would leave the text unchanged, so that option
        // is only offered for other counts.
        if (_spaceCount != 1)
        {
          ret.Add(SymbolizerModificationOptionLibrary.Instance.StandardOptionUseRegularSpace);
        }

        return ret;
      }
    }

    /**
     * Returns the default modification option to apply to this rule. Should not be null.
     */
    public override SymbolizerRuleMatchModificationOption DefaultModificationOption
    {
      get
      {
        // Always present in ModificationOptions, so the default can always be found in the list.
        return SymbolizerModificationOptionLibrary.Instance.StandardOptionUseNbsp;
      }
    }

    /**
     * Determines whether this match instance is still valid, probably because some
     * text within it has changed.
     * 
     * In this special case, only the modification range
     * is verified. The actual phrase verification is done as part of the match code.
     * 
     * As part of the range testing, this also verifies that the matching space is actually
     * a space (and not something else)
     */
    public override SymbolizerMatchVerificationResult VerifyMatchRange(Application app)
    {
      if (app == null)
      {
        throw new ArgumentNullException("app");
      }
      // Checked first, because reading the text around a deleted range would throw.
      if (!app.get_IsObjectValid(_workingRange))
      {
        return SymbolizerMatchVerificationResult.RangeInvalid;
      }

      int spaceCount;
      if (_dayAfterMonth)
      {
        // Verify there is still a number immediately following the separator

        if (VerifyFollowingContext(out spaceCount))
        {
          // Only the sign is compared. A run that grew or shrank within 1 to 3 spaces still
          // verifies OK, but a stored count of 0 never matches, because a successful scan finds at
          // least one space.
          if (Math.Sign(spaceCount) != Math.Sign(_spaceCount))
          {
            return SymbolizerMatchVerificationResult.RangeModified;
          }
          return SymbolizerMatchVerificationResult.OK;
        }
      }
      else
      {
        // Verify the match still has a letter or digit immediately preceding the separator
          
        if (VerifyPreviousContext(out spaceCount))
        {
          if (Math.Sign(spaceCount) != Math.Sign(_spaceCount))
          {
            return SymbolizerMatchVerificationResult.RangeModified;
          }
          return SymbolizerMatchVerificationResult.OK;
        }
      }

      // Reached when the surrounding context no longer shows 1 to 3 spaces followed by a digit, or
      // preceded by a letter or digit.
      return SymbolizerMatchVerificationResult.RangeModified;
    }

    /**
     * Returns an integer from 0 to 100 reflecting the program's confidence that this 
     * match is an error.
     * 
     * Higher numbers mean higher confidence. This value should not change between instances
     * created by the same rule.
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
      // Option 0 means keep unchanged. It returns before verification, so it succeeds even on a
      // deleted range.
      if (options.CorrectionOption == 0) {
        return SymbolizerMatchCorrectionResponse.NoChange;      
      }

      if (options.CorrectionOption != 
        OPTION_TYPE_USE_NBSP 
        && options.CorrectionOption != OPTION_TYPE_USE_SPACE)
      {
        return SymbolizerMatchCorrectionResponse.Fail;
      }
      if (_workingRange == null) {
        return SymbolizerMatchCorrectionResponse.Fail;
      }

      // The range is re-verified immediately before editing, so a fix is never applied to text the
      // user has changed since the scan.
      SymbolizerMatchVerificationResult verificationResult = this.VerifyMatchRange(app);
      if (verificationResult != SymbolizerMatchVerificationResult.OK) {
        if (verificationResult == SymbolizerMatchVerificationResult.RangeInvalid) 
        {
          return SymbolizerMatchCorrectionResponse.RangeInvalid;
        }
        return SymbolizerMatchCorrectionResponse.RangeModified;
      }

      Range modificationRange = null;
      Range hlRange = null;
      try
      {
        if (_dayAfterMonth)
        {
          modificationRange = this.GetFollowingSpacesRange();
        }
        else
        {
          modificationRange = this.GetPrecedingSpacesRange();
        }
        if (null != modificationRange)
        {
          // Replacing text that overlaps a field could corrupt the field, so such matches are
          // skipped and left untouched.
          if (WordFieldHelpers.RangeGetInternalFieldInfo(
            modificationRange, false) != WordRangeInternalFieldResult.NoInternalFields)
          {
            return SymbolizerMatchCorrectionResponse.SkippedFieldOverlap;
          }
        
          if (options.ApplyHighlights)
          {
            // Highlighting happens before the replacement and covers one character on each side of
            // the spaces, so the highlight survives the spaces being swapped.
            hlRange = this.GetHighlightRange(modificationRange, 1, 1);
            this.HighlightRange(hlRange, options);
          }

          WordRangeReplacer.ReplaceRange(
            modificationRange, options.CorrectionOption 
              == OPTION_TYPE_USE_SPACE 
              ? " " : ENG_CHAR_NBSP
          );
          
          return SymbolizerMatchCorrectionResponse.OK;
        }
      }
      finally
      {
        // Only the ranges created here are released. _workingRange belongs to the base class and
        // stays alive for later verification.
        if (null != hlRange)
        {
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(hlRange);
        }
        if (null != modificationRange)
        {
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(modificationRange);
        }
      }

      // Reached only when no run of spaces was found beside the working point.
      return SymbolizerMatchCorrectionResponse.Fail;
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
      switch (option)
      {
        case 0:
        case OPTION_TYPE_USE_NBSP:
        case OPTION_TYPE_USE_SPACE:
          // A changed or deleted range yields null rather than a correction that points at the
          // wrong text.
          if (this.VerifyMatchRange(app) != SymbolizerMatchVerificationResult.OK)
          {
            break;
          }
          Range modificationRange;
          if (_dayAfterMonth)
          {
            modificationRange = GetFollowingSpacesRange();
          }
          else
          {
            modificationRange = GetPrecedingSpacesRange();
          }
          if (option == 0)
          {
            // Option 0 records the current text, so that a restore can put back exactly what was
            // there.
            return new RangeCorrectionInfo(modificationRange, modificationRange.Text);
          }
          return new RangeCorrectionInfo(modificationRange,
            option == OPTION_TYPE_USE_SPACE 
              ? " " : ENG_CHAR_NBSP);
      }
      return null;
    }

    /// <summary>
    /// Succeeds when 1 to 3 spaces follow the working point and a digit comes next. For example, "
    /// 18" gives spaceCount 1 and true, while "    5" reaches 4 and fails.
    /// </summary>
    private bool VerifyFollowingContext(out int spaceCount)
    {
      spaceCount = 0;

      string followingText = WordHelpers.GetFollowingText(_workingRange, 
      ENG_INTER_WORD_SEARCH_RADIUS);
      if (string.IsNullOrEmpty(followingText))
      {
        return false;
      }

      int i = 0;
      // The loop stops one character before the end, so that a character is always left for the
      // digit check.
      int end = followingText.Length - 1;
      int max = ENG_INTER_WORD_SEARCH_RADIUS - 1;
      // The count may reach max + 1 (4), so that a run that is too long is caught by the check
      // below rather than silently truncated.
      while (i < end && StringHelpers.IsSpace(followingText[i], false) && spaceCount < max + 1)
      {
        i++;
        spaceCount++;
      }
      if (spaceCount == 0 || spaceCount > max)
      {
        // If the number of spaces following the separator is more/less than is being used
        // to match the target phrase, the context has probably changed between
        // the initial match and the current execution
        return false;
      }
      if (i > end || !char.IsDigit(followingText[i]))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// This is the mirror of VerifyFollowingContext. It scans backwards from the working point,
    /// allows 1 to 3 spaces, and then requires a letter or digit, because a month name or a digit
    /// may precede them.
    /// </summary>
    private bool VerifyPreviousContext(out int spaceCount)
    {
      spaceCount = 0;

      string previousText = WordHelpers.GetPreviousText(_workingRange, 
        ENG_INTER_WORD_SEARCH_RADIUS);
      if (string.IsNullOrEmpty(previousText))
      {
        return false;
      }

      int i = previousText.Length - 1;
      int max = ENG_INTER_WORD_SEARCH_RADIUS - 1;
      while (i >= 0 && StringHelpers.IsSpace(previousText[i], false) && spaceCount < max + 1)
      {
        i--;
        spaceCount++;
      }
      if (spaceCount == 0 || spaceCount > max)
      {
        // If the number of spaces preceding the word is more/less than is being used
        // to match the target phrase, the context has probably changed between
        // the initial match and the current execution
        return false;
      }
      // An i below 0 means the whole text read was spaces, with nothing before them to glue.
      if (i < 0 || !char.IsLetterOrDigit(previousText[i]))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// The limit of 3 matches the maximum that verification accepts, so the range replaced is the
    /// same run that was verified.
    /// </summary>
    private Range GetPrecedingSpacesRange()
    {
      return WordHelpers.GetPrecedingRange(_workingRange, 
        StringHelpers.GetSpaceCharacters(false), 
        ENG_INTER_WORD_SEARCH_RADIUS - 1
      );
    }

    private Range GetFollowingSpacesRange()
    {
      return WordHelpers.GetFollowingRange(_workingRange,
        StringHelpers.GetSpaceCharacters(false), 
        ENG_INTER_WORD_SEARCH_RADIUS - 1
      );
    }
  }
}
