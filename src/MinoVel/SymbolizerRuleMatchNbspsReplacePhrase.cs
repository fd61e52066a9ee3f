using System;
using System.Collections.Generic;
using Word = Microsoft.Office.Interop.Word;

using JaldeNia;
using JaldeNia.Strings;
using JaldeNia.Office.Word;

namespace MinoVel
{
  class SymbolizerRuleMatchNbspsReplacePhrase : SymbolizerRuleMatchBase
  {
    // The phrase to match and replace
    private string _phrase;

    private string _replacementText;

    /// <summary>
    /// Set when two whitespace characters appear in a row anywhere in the matched text.
    /// </summary>
    private bool _hasMoreThanOneSpace;

    /// <summary>
    /// Instantiates the class instance
    /// </summary>
    /// <param name="workingRange"></param>
    /// <param name="phrase"></param>
    /// <param name="replacementText"></param>
    public SymbolizerRuleMatchNbspsReplacePhrase(Word.Range workingRange, string phrase, string replacementText)
      : base(workingRange, null)
    {
      if (string.IsNullOrEmpty(phrase))
        throw new ArgumentNullException("phrase");

      this._phrase = phrase;
      this._replacementText = replacementText;

      bool hasOneRegularSpace = false;
      string matchText = workingRange.Text;

      // Look for grubbiness (унеборство)
      if (!string.IsNullOrEmpty(matchText))
      {
        for (int i = 0; i < matchText.Length; i++)
        {
          if ( Char.IsWhiteSpace(matchText[i]) )
          {
            if (hasOneRegularSpace)
            {
              this._hasMoreThanOneSpace = true;
              break;
            }
            else
              hasOneRegularSpace = true;
          }
          else
          {
            // Any non-whitespace character resets the run, so only adjacent whitespace sets the
            // flag.
            hasOneRegularSpace = false;
          }
        }
      }

      this._verificationText = workingRange.Text;
    }    

    #region Properties

    /// <summary>
    /// Gets the type of the rule (this one's GlobalNbspsReplacePhrase)
    /// </summary>
    public override SymbolizerRuleType Rule
    {
      get { return SymbolizerRuleType.GlobalNbspsReplacePhrase; }
    }

    /// <summary>
    /// Gets the original phrase matched by the rule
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
      // For example, a replacement of "и т. д." is shown as "и<NBSP>т.<NBSP>д.".
      get { return StringHelpers.CompactSpaces(this._replacementText, StringHelpers.NBSP); }
    }

    /// <summary>
    /// Gets the human-readable description of the rule match
    /// </summary>
    public override string Description
    {
      get { return string.Format(Properties.Resources.Symbolizer_Rule_MatchDescription_NbspReplacePhrase_Tpl, 
        // Don't transform NBSPs for convenience's sake
        StringHelpers.ConvertNonPrintingSymbols(this._phrase, false, false, false, false, false), StringHelpers.ConvertNonPrintingSymbols(StringHelpers.CompactSpaces(this._replacementText, StringHelpers.NBSP), false, false, false, false, false)); }
    }

    public override List<SymbolizerRuleMatchModificationOption> ModificationOptions
    {
      get
      {
        List<SymbolizerRuleMatchModificationOption> r = new List<SymbolizerRuleMatchModificationOption>();

        // Introduce standard options
        r.Add(SymbolizerModificationOptionLibrary.Instance.StandardOptionKeepUnchanged);
        // The default option is also entry 1; entry 2, regular spaces, is offered only when the
        // original has doubled whitespace.
        r.Add(this.DefaultModificationOption);

        // If the original text has more than one regular space in it, offer a stripping option
        if (this._hasMoreThanOneSpace)
          r.Add(SymbolizerModificationOptionLibrary.Instance.QueryTemplatedOption(2, SymbolizerRuleType.GlobalNbspsReplacePhrase, this._replacementText,
            string.Format(Properties.Resources.Symbolizer_RuleOption_NbspReplacePhrase_RegularSpaces_Tpl, this._replacementText)));

        return r;
      }
    }

    public override SymbolizerRuleMatchModificationOption DefaultModificationOption
    {
      get 
      {
        return SymbolizerModificationOptionLibrary.Instance.QueryTemplatedOption(1, SymbolizerRuleType.GlobalNbspsReplacePhrase, this._replacementText ,
          string.Format(Properties.Resources.Symbolizer_RuleOption_NbspReplacePhrase_NBSP_Tpl, this._replacementText));
      }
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

      if ( WordHelpers.RangeTextEquals(this._workingRange, this._verificationText) )
        return SymbolizerMatchVerificationResult.OK;

      return SymbolizerMatchVerificationResult.RangeModified;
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
      else if (options.CorrectionOption != 1 && options.CorrectionOption != 2)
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

      // At this point, allow a corrective action if either full or partial field overlap is detected.
      // The trouble is that we can't always be sure that we're safe in the process, so make sure we're aware of the field-related results later on.
      bool fieldOverlapCorrectionOn = false;

      {
        // Unlike the other rules, a field inside the range does not always mean a skip; some field
        // layouts are allowed through.
        WordRangeInternalFieldResult partialInternalFieldInfo = WordFieldHelpers.RangeGetInternalFieldInfo(this._workingRange, false);

        if (partialInternalFieldInfo != WordRangeInternalFieldResult.NoInternalFields)
        {
          fieldOverlapCorrectionOn = WordFieldHelpers.RangeIsFieldExceptAlwaysVisibleField(this._workingRange);

          // If no dice, return
          if (!fieldOverlapCorrectionOn)
            return SymbolizerMatchCorrectionResponse.SkippedFieldOverlap;
        }
      }

      Word.Range replRange = null;
      Word.Range highlightRange = null;
      try
      {
        // Apply highlights if needed
        if (options.ApplyHighlights)
        {
          // Look for highlight range
          highlightRange = this.GetHighlightRange(this._workingRange, 0, 0);

          // Apply Highlights
          this.HighlightRange(highlightRange, options);
        }

        // Get the replacement text ready
        string originalReplText = StringHelpers.CompactSpaces(this._replacementText, (options.CorrectionOption == 2) ? " " : StringHelpers.NBSP);

        // If an partial overlap exists and the replacement's been deemed safe, shrink the search range in accordance with possible field entries
        replRange = this._workingRange.Duplicate;
        // Replacement is narrowed to the field's result text, so the field's code stays in place.
        if (fieldOverlapCorrectionOn)
          WordFieldHelpers.ShrinkRangeToFieldResult(replRange);

        // Perform replacement
        WordRangeReplacer.ReplaceRangeWithFormatting(replRange, originalReplText);

        return SymbolizerMatchCorrectionResponse.OK;
      }
      finally
      {
        if (highlightRange != null)
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(highlightRange);
        if (replRange != null)
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(replRange);
      }
    }

    public override RangeCorrectionInfo GetCorrectionInfo(Word.Application app, int option)
    {
      if (app == null)
        throw new ArgumentNullException("app");

      switch (option)
      {
        case 0:
        case 1:
        case 2:
          if (this.VerifyMatchRange(app) != SymbolizerMatchVerificationResult.OK)
            return null;

          // Get the replacement text ready
          string originalReplText = StringHelpers.CompactSpaces(this._replacementText, (option == 2) ? " " : StringHelpers.NBSP);

          // The returned range is a duplicate, so the caller owns it and must release it.
          if (option == 0)
            return new RangeCorrectionInfo(this._workingRange.Duplicate, this._workingRange.Text);
          else
            return new RangeCorrectionInfo(this._workingRange.Duplicate, originalReplText);
      }

      return null;
    }

    #endregion

  }
}
