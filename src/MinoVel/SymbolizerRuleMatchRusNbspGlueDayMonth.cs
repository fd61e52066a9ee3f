using System;
using System.Collections.Generic;
using System.Linq;
using Word = Microsoft.Office.Interop.Word;

using JaldeNia;
using JaldeNia.Strings;
using JaldeNia.Office.Word;

namespace MinoVel
{
  /// <summary>
  /// Represents an instance of a potential replacement "спаивание дня месяца"
  /// with the same goal in mind: make "(начало) день месяц" notation nonbreaking
  /// ============
  /// Это общее правило.
  /// ============
  /// </summary>
  class SymbolizerRuleMatchRusNbspGlueDayMonth : SymbolizerRuleMatchBase
  {
    // How many white space characters foreshorten the current match offset?
    private int _precedingSpaceCount;

    // What's the day of month?
    private string _phrase;

    // For sorting purposes
    private int _startSortingRangeOffset;
    private int _endSortingRangeOffset;

    /// <summary>
    /// Instantiates the class instance
    /// </summary>
    /// <param name="workingRange">The range of the full match of the rule (including the string to be replaced per se). NB: this range is NOT ORIENTED - start may be greater than end</param>
    /// <param name="precedingSpaceCount">How many white space characters precede the month (thus, invalidating the acutal match location)</param>
    /// <param name="phrase">The word signifying the day of a month</param>
    public SymbolizerRuleMatchRusNbspGlueDayMonth(Word.Range workingRange, Word.Range contextRange, int precedingSpaceCount, string phrase)
      :base(workingRange, contextRange)
    {
      if (string.IsNullOrEmpty(phrase))
        throw new ArgumentNullException("phrase");

      // The match is collapsed to its start, the point just before the month; the spaces before it
      // are found again from this point when needed.
      this._workingRange.SetRange(this._workingRange.Start, this._workingRange.Start);

      this.SetSortingRangeOffsets(this._workingRange, this._contextRange, ref this._startSortingRangeOffset, ref this._endSortingRangeOffset);

      this._phrase = phrase;
      this._precedingSpaceCount = precedingSpaceCount;
    }

    #region Properties

    public override RangeOffsets SortingRangeOffsets
    {
      get { return new RangeOffsets(_startSortingRangeOffset, _endSortingRangeOffset); }
    }

    /// <summary>
    /// The change goes in front of the phrase: the spaces between the day number and the month.
    /// </summary>
    public override MatchModificationSide ModificationSide
    {
      get { return MatchModificationSide.InsertBefore; }
    }

    /// <summary>
    /// Gets the type of the rule (this one's RusNbspGlueDayMonth)
    /// </summary>
    public override SymbolizerRuleType Rule
    {
      get { return SymbolizerRuleType.RusNbspGlueDayMonth; }
    }

    /// <summary>
    /// Gets the original phrase matched by the rule (this one's the "fore bit")
    /// </summary>
    public override string Phrase
    {
      get { return this._phrase; }
    }

    /// <summary>
    /// Gets the replacement for the original phrase
    /// </summary>
    public override string ReplacementPhrase
    {
      get { return StringHelpers.NBSP + this._phrase; }
    }

    /// <summary>
    /// Gets the human-readable description of the rule match
    /// </summary>
    public override string Description
    {
      get { return string.Format( Properties.Resources.Symbolizer_Rule_MatchDescription_RusNbspGlueDayMonth_Tpl, this._phrase); }
    }

    public override List<SymbolizerRuleMatchModificationOption> ModificationOptions
    {
      get 
      { 
        List<SymbolizerRuleMatchModificationOption> r = new List<SymbolizerRuleMatchModificationOption>();

        // Introduce standard options
        r.Add(SymbolizerModificationOptionLibrary.Instance.StandardOptionKeepUnchanged);
        r.Add(SymbolizerModificationOptionLibrary.Instance.StandardOptionUseNbsp);

        // It makes little senses to insert extra space after preceding space when it's already done
        if (this._precedingSpaceCount != 1)
          r.Add(SymbolizerModificationOptionLibrary.Instance.StandardOptionUseRegularSpace);

        return r; 
      }
    }

    public override SymbolizerRuleMatchModificationOption DefaultModificationOption
    {
      get { return SymbolizerModificationOptionLibrary.Instance.StandardOptionUseNbsp; }
    }

    #endregion
    #region Verification

    public override SymbolizerMatchVerificationResult VerifyMatchRange(Word.Application app)
    {
      if (app == null)
        throw new ArgumentNullException("app");

      // If the working range is broken, bail out early
      if (this._workingRange == null || !app.get_IsObjectValid(this._workingRange))
        return SymbolizerMatchVerificationResult.RangeInvalid;

      // Get stuff preceding the range. 3 is taken as maxCharCount that has ever been seen for now.
      string precedingText = WordHelpers.GetPreviousText(this._workingRange, 4);
      if (string.IsNullOrEmpty(precedingText))
        return SymbolizerMatchVerificationResult.RangeModified;

      // Scan from the rightmost char for spaces and digits.
      // No more than 3 spaces may present (as a horribly exotic variant used by some older printed manuals,
      // also matching +1 if the spaces in question have a tendency to be over- or underexpressed (I know about that).
      int MAX_CHARS = 3;
      int currTextPosition = precedingText.Length - 1;
      int spaceCount = 0; // Of found white space characters
      // The count stops at MAX_CHARS + 1, so any run longer than 3 shows up as 4 and is rejected
      // below.
      for (; currTextPosition >= 0 && StringHelpers.IsSpace(precedingText[currTextPosition], false) && spaceCount < MAX_CHARS + 1; spaceCount++, currTextPosition--) ;
      
      // This rule needs at least one space; a day number placed directly against the month fails
      // here.
      if (spaceCount == 0 || spaceCount > MAX_CHARS)
        return SymbolizerMatchVerificationResult.RangeModified;

      // The character before the spaces must be a digit, the last digit of the day number.
      if (currTextPosition < 0 || !Char.IsDigit(precedingText[currTextPosition]))
        return SymbolizerMatchVerificationResult.RangeModified;

      // Only zero versus non-zero is compared, so a changed count of 1 to 3 spaces still passes.
      if (System.Math.Sign(spaceCount) != System.Math.Sign(this._precedingSpaceCount))
        return SymbolizerMatchVerificationResult.RangeModified;

      return SymbolizerMatchVerificationResult.OK;
    }

    #endregion

    #region Certainty
    public override byte Certainty
    {
      get { return 100; }
    }
    #endregion

    #region Correction

    /// <summary>
    /// Applies corrective treatment to the text within the matched range.
    /// </summary>
    /// <param name="app">MS Word aplication object (needed for range management, results of which can't be stored beyond a short stub of code)</param>
    /// <param name="options">Method and behavior options</param>
    /// <returns></returns>
    public override SymbolizerMatchCorrectionResponse Correct(Word.Application app, SymbolizerMatchCorrectionOptions options)
    {
      if (app == null)
        throw new ArgumentNullException("app");

      // We support only a small number of solutions for the choice at hand.
      if (options.CorrectionOption == 0)
        return SymbolizerMatchCorrectionResponse.NoChange;
      else if (options.CorrectionOption != 1028 && options.CorrectionOption != 2056)
        return SymbolizerMatchCorrectionResponse.Fail;

      // The workign hands are empty at this point
      if (this._workingRange == null)
        return SymbolizerMatchCorrectionResponse.Fail;

      {
        SymbolizerMatchVerificationResult verificationResult = this.VerifyMatchRange(app);
        if (verificationResult == SymbolizerMatchVerificationResult.RangeInvalid)
          return SymbolizerMatchCorrectionResponse.RangeInvalid;
        else if (verificationResult != SymbolizerMatchVerificationResult.OK)
          return SymbolizerMatchCorrectionResponse.RangeModified;
      }

      // Get ahold of the preceding spaces
      Word.Range spacesRange = null;
      Word.Range highlightRange = null;
      try
      {
        spacesRange = this.GetPrecedingSpacesRange();

        // Nothing to do anymore, cut this operation short
        if (spacesRange == null)
          return SymbolizerMatchCorrectionResponse.Fail;

        // Skip the range if it's an internal field
        {
          WordRangeInternalFieldResult internalFieldInfo = WordFieldHelpers.RangeGetInternalFieldInfo(spacesRange, false);
          if (internalFieldInfo != WordRangeInternalFieldResult.NoInternalFields)
            return SymbolizerMatchCorrectionResponse.SkippedFieldOverlap;
        }

        // Apply highlights if needed
        if (options.ApplyHighlights)
        {
          // Look for highlight range
          highlightRange = this.GetHighlightRange(spacesRange, 1, 1);

          // Apply Highlights
          this.HighlightRange(highlightRange, options);
        }

        // Replace the range with the new value
        WordRangeReplacer.ReplaceRange(spacesRange, (options.CorrectionOption == 2056) ? " " : StringHelpers.NBSP);

        return SymbolizerMatchCorrectionResponse.OK;
      }
      finally
      {
        if (highlightRange != null)
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(highlightRange);

        if (spacesRange != null)
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(spacesRange);
      }
    }

    public override RangeCorrectionInfo GetCorrectionInfo(Word.Application app, int option)
    {
      if (app == null)
        throw new ArgumentNullException("app");

      switch (option)
      {
        case 0:
        case 1028:
        case 2056:
          if (this.VerifyMatchRange(app) != SymbolizerMatchVerificationResult.OK)
            return null;

          Word.Range r = this.GetPrecedingSpacesRange();
          if (option == 0)
            return new RangeCorrectionInfo(r, r.Text);
          else
            return new RangeCorrectionInfo(r, (option == 2056) ? " " : StringHelpers.NBSP);
      }

      return null;
    }

    #endregion
    #region Helpers

    /// <summary>
    /// Retrieves a range containing white space characters (though only pure white spaces are allowed,
    /// tabs, returns, linefeeds, and other fancies are not welcome).
    /// </summary>
    /// <returns></returns>
    private Word.Range GetPrecedingSpacesRange()
    {
      // Looks back over at most 3 space characters, the same limit the verification allows.
      return WordHelpers.GetPrecedingRange(this._workingRange, StringHelpers.GetSpaceCharacters(true), 3);
    }
    #endregion

  }
}
