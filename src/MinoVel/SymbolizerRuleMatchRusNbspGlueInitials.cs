using System;
using System.Collections.Generic;
using Word = Microsoft.Office.Interop.Word;

using JaldeNia;
using JaldeNia.Strings;
using JaldeNia.Office.Word;

namespace MinoVel
{
  /// <summary>
  /// Represents an instance of a potential replacement "спаивание инициалов"
  /// with the same goal in mind: make "Фамилия Имя Отчество" notation nonbreaking
  /// ============
  /// Это общее правило.
  /// ============
  /// </summary>
  class SymbolizerRuleMatchRusNbspGlueInitials : SymbolizerRuleMatchBase
  {
    // The original full text for the match (to be retained in the end)
    private string _matchText;

    // Stored for future correction
    private int _collapseDistance;

    // For sorting purposes
    private int _startSortingRangeOffset;
    private int _endSortingRangeOffset;

    /// <summary>
    /// Instantiates the class instance
    /// </summary>
    /// <param name="workingRange">The range of the full match of the rule (including the string to be replaced per se, which is "fore bit"). NB: this range is NOT ORIENTED - start may be greater than end</param>
    /// <param name="contextRange">The range of the entire document for reference</param>
    /// <param name="matchText">The original string of text to be replaced per se</param>
    public SymbolizerRuleMatchRusNbspGlueInitials(Word.Range workingRange, Word.Range contextRange, string matchText)
      : base(workingRange, contextRange)
    {
      if (string.IsNullOrEmpty(matchText))
        throw new ArgumentNullException("matchText");

      // The full match length is kept so GetOriginalMatchRange can rebuild the original span after
      // the working range is collapsed below.
      this._collapseDistance = workingRange.End - workingRange.Start;
      // Snapshot of the matched text, compared later to detect edits made between detection and
      // correction.
      this._verificationText = workingRange.Text;

      // Collapse to a point one character past the match start; GetOriginalMatchRange subtracts
      // that 1 again, so both offsets must change together.
      this._workingRange.SetRange(this._workingRange.Start + 1, this._workingRange.Start + 1);

      // Sorting offsets are taken from the collapsed point, not from the full match.
      this.SetSortingRangeOffsets(this._workingRange, this._contextRange, ref this._startSortingRangeOffset, ref this._endSortingRangeOffset);
      
      this._matchText = matchText;
    }

    #region Properties

    public override RangeOffsets SortingRangeOffsets
    {
      get { return new RangeOffsets(_startSortingRangeOffset, _endSortingRangeOffset); }
    }

    /// <summary>
    /// Gets the type of the rule (this one's RusNbspGlueInitials)
    /// </summary>
    public override SymbolizerRuleType Rule
    {
      get { return SymbolizerRuleType.RusNbspGlueInitials; }
    }

    /// <summary>
    /// Gets the original phrase matched by the rule (this one's the "fore bit")
    /// </summary>
    public override string Phrase
    {
      get { return this._matchText; }
    }

    /// <summary>
    /// Gets the replacement for the original phrase
    /// </summary>
    public override string ReplacementPhrase
    {
      // For example, "А. С. Пушкин" would become "А.<NBSP>С.<NBSP>Пушкин", with each run of spaces
      // compacted into one NBSP.
      get { return StringHelpers.CompactSpaces(this._matchText, StringHelpers.NBSP); }
    }

    /// <summary>
    /// Gets the human-readable description of the rule match
    /// </summary>
    public override string Description
    {
      get { return Properties.Resources.Symbolizer_Rule_MatchDescription_RusNbspInitials; }
    }

    public override List<SymbolizerRuleMatchModificationOption> ModificationOptions
    {
      get
      {
        return new List<SymbolizerRuleMatchModificationOption>
        {
          SymbolizerModificationOptionLibrary.Instance.StandardOptionKeepUnchanged,
          SymbolizerModificationOptionLibrary.Instance.StandardOptionUseNbsp
        };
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

      Word.Range currOriginalRange = null;
      try
      {
        currOriginalRange = this.GetOriginalMatchRange();

        // Verify the text is unchanged
        if (WordHelpers.RangeTextEquals(currOriginalRange, this._verificationText))
          return SymbolizerMatchVerificationResult.OK;
        else
          return SymbolizerMatchVerificationResult.RangeModified;
      }
      finally
      {
        if (currOriginalRange != null)
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(currOriginalRange);
      }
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
        // Re-verify first: the document may have been edited since the match was found, and
        // correcting stale text would overwrite the wrong characters.
        SymbolizerMatchVerificationResult verificationResult = this.VerifyMatchRange(app);
        if (verificationResult == SymbolizerMatchVerificationResult.RangeInvalid)
          return SymbolizerMatchCorrectionResponse.RangeInvalid;
        else if (verificationResult != SymbolizerMatchVerificationResult.OK)
          return SymbolizerMatchCorrectionResponse.RangeModified;
      }

      // Get ahold of the original portion within the working range
      Word.Range origRange = null;
      Word.Range highlightRange = null;
      try
      {
        origRange = this.GetOriginalMatchRange();

        // Nothing to do anymore, cut this operation short
        if (origRange == null)
          return SymbolizerMatchCorrectionResponse.Fail;

        // Skip the range if it's an internal field
        {
          // A field inside the span means the visible text may not be the field code, so the match
          // is skipped rather than replaced.
          WordRangeInternalFieldResult internalFieldInfo = WordFieldHelpers.RangeGetInternalFieldInfo(origRange, false);
          if (internalFieldInfo != WordRangeInternalFieldResult.NoInternalFields)
            return SymbolizerMatchCorrectionResponse.SkippedFieldOverlap;
        }

        // Apply highlights if needed
        if (options.ApplyHighlights)
        {
          // Look for highlight range
          highlightRange = this.GetHighlightRange(origRange, 0, 0);

          // Apply Highlights
          this.HighlightRange(highlightRange, options);
        }

        // Save the position of the replacement for range update
        int currEndMatchPoint = origRange.End;

        // Collapse the original range to the start to ensure proper search behavior inside of it
        origRange.Collapse(Word.WdCollapseDirection.wdCollapseStart);

        // Initialize replacement indicator
        bool replacementMade = false;

        // Each pass moves to the next full stop, replaces the whitespace after it with one NBSP
        // and continues from the end of that replacement.
        int nextMatchPoint; // To store match found
        do
        {
          // Try to find the full stop
          nextMatchPoint = origRange.MoveStartUntil(".", Word.WdConstants.wdForward);

          // Check if a full stop has been found;
          if (nextMatchPoint > 0)
          {
            // If the remaining range ends before the currently found full stop, it's not between two sentences.
            if (origRange.End > currEndMatchPoint - 1)
              break;

            // Push through the initial point
            origRange.MoveStart(Word.WdUnits.wdCharacter, 1);

            // Expand range forward to cover ALL white space characters
            int whiteSpaceCharsMatched;
            // Takes at most 2 whitespace characters after the full stop; a longer run leaves the
            // extra characters in place.
            WordHelpers.MoveEndForwardBy(origRange, StringHelpers.GetSpaceCharacters(false), 2, out whiteSpaceCharsMatched);

            // Check if the range has to be replaced in the first place
            if (origRange.Text != StringHelpers.NBSP)
            {
              // Get the original length before Replacement
              int origRangeLengthBeforeReplace = origRange.End - origRange.Start;

              // Specify the replacement string
              WordRangeReplacer.ReplaceRange(origRange, StringHelpers.NBSP);

              // Update where the search should end
              currEndMatchPoint += StringHelpers.NBSP.Length - origRangeLengthBeforeReplace;

              // Indicate that a replacement has been made
              replacementMade = true;
            }

            // Collapse the range to the end again so the search is allowed to marvelously continue
            origRange.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
          }
        }
        while (nextMatchPoint > 0);

        // NoChange means every full stop was already followed by a single NBSP.
        return (replacementMade ? SymbolizerMatchCorrectionResponse.OK : SymbolizerMatchCorrectionResponse.NoChange);
      }
      finally
      {
        if (highlightRange != null)
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(highlightRange);

        if (origRange != null)
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(origRange);
      }
    }

    /// <summary>
    /// Returns null for an unknown option or a stale match; the caller gets a preview range and
    /// text without any edit being made.
    /// </summary>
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

          Word.Range r = this.GetOriginalMatchRange();
          if (option == 0)
            return new RangeCorrectionInfo(r, r.Text);
          else
            return new RangeCorrectionInfo(r, this.GetNewText());
      }

      return null;
    }

    #endregion
    #region Helpers

    /// <summary>
    /// Rebuilds the original span from the collapsed point: step back the 1 added in the
    /// constructor, then take _collapseDistance characters.
    /// </summary>
    private Word.Range GetOriginalMatchRange()
    {
      Word.Range r = this._workingRange.Duplicate;
      r.SetRange(r.Start - 1, r.Start - 1 + this._collapseDistance);
      return r;
    }

    /// <summary>
    /// Builds the text Correct would produce. For example, "И.  Иванов" gives
    /// "И.&lt;NBSP&gt;Иванов": the whitespace after each full stop is swapped for one NBSP.
    /// </summary>
    private string GetNewText()
    {
      string r = string.Empty;

      if (string.IsNullOrEmpty(this._matchText))
        return r;

      int startPos = 0;
      int foundPos = this._matchText.IndexOf('.');

      // The condition is > 0, so a full stop at index 0 is never glued.
      while (foundPos > 0)
      {
        // Get forward of the found point to look for extra whitespaces
        int forwardPos = foundPos + 1;
        // Unlike Correct, which takes at most 2 whitespace characters, this skips every whitespace
        // character after the full stop.
        while (forwardPos < this._matchText.Length && StringHelpers.IsSpace(this._matchText[forwardPos], false))
          forwardPos++;

        // Glue the stuff
        r = r + this._matchText.Substring(startPos, foundPos - startPos + 1) + StringHelpers.NBSP;

        startPos = forwardPos;
        foundPos = this._matchText.IndexOf('.', forwardPos);
      }

      // Remainder
      if (startPos < this._matchText.Length)
        r = r + this._matchText.Substring(startPos);

      return r;
    }
    #endregion

  }
}
