/*
 * Runs a multi-item find-and-replace over a Word range. Plain items are located with Word's Find
 * object, regular-expression items with .NET Regex over each paragraph's text, and valid matches
 * are handed to a WordMultipleReplaceMatchReplacer. Added items are split by type into two lists,
 * then sorted and de-duplicated, and regex patterns are compiled once; this rebuild happens at the
 * start of Process whenever items have changed. Process first collects all plain-text matches as
 * duplicated ranges and indexes them in a range tree, then replaces regex matches paragraph by
 * paragraph while guarding the plain matches inside each paragraph, and finally replaces the
 * remaining plain matches. Counters shared across these steps record processed matches and
 * replacement outcomes, which GetReportingProcessor passes on, and an optional MultiStepProgress
 * is advanced through the preparation, search, regex and replacement phases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Word;
using JaldeNia.Common;
using JaldeNia.Office.Word;
using JaldeNia.DataStructures.RangeTree;

namespace MinoVel
{
  /// <summary>
  /// Processor which is test and use find/replace before doing the replacements.
  /// </summary>
  class WordMultipleReplaceTextItemReplaceAllProcessor : WordRangeProcessorBase
  {
    /// <summary>
    /// Optional progress sink. Every progress call in this class is guarded by
    /// IsProgressObjectEnabled, so leaving it null turns off all progress reporting without
    /// affecting the search or the replacements.
    /// </summary>
    protected JaldeNia.Progress.MultiStepProgress _progressObject;

    /// <summary>
    /// Every item added, in order, including duplicates and items of both types.
    /// RecreateUniqueItemList derives the two search lists from this list, so it remains the source
    /// of truth after rebuilds.
    /// </summary>
    private List<WordMultipleReplaceTextItem> _textItems = new List<WordMultipleReplaceTextItem>();

    #region FindItem class
    // Required for progress object status.
    private class FindItem
    {
      /// <summary>
      /// Pairs an added item with its search state for the current list: the compiled pattern
      /// (regex items only) and any error recorded while compiling or searching, which
      /// FailedItemsInfo reports.
      /// </summary>
      public WordMultipleReplaceTextItem TextItem { get; set; }

      /// <summary>
      /// Left null for plain items, for regex items with empty FindText and for patterns that
      /// failed to compile; FindRegexMatchesParagraph skips any item where it is null.
      /// </summary>
      public Regex CompiledRegex { get; set; }

      /// <summary>
      /// Set by RecreateUniqueItemList for an invalid pattern or by HandleFindError when Word
      /// rejects the Find text; items carrying an error are skipped by both search paths.
      /// </summary>
      public SearchItemError Error { get; set; }
    }
    #endregion FindItem class

    /// <summary>
    /// Plain and Word-pattern items, sorted with SearchSortCompareTo, with every later member of a
    /// run of equal items replaced by null so only the first of the run is searched. It stays null
    /// until the first rebuild.
    /// </summary>
    private List<FindItem> _uniqueTextItems = null;
    /// <summary>
    /// Regular-expression items, sorted and de-duplicated in the same way as the plain list, with
    /// their compiled patterns stored on the entries.
    /// </summary>
    private List<FindItem> _uniqueRegexItems = null;
    /// <summary>
    /// Set when items are added so the next RecreateUniqueItemList call rebuilds; while it is set,
    /// FailedItemsInfo yields nothing because the recorded errors belong to lists that are about to
    /// be replaced.
    /// </summary>
    private bool _recreateTextItemList = false;
    /// <summary>
    /// Set when any pattern fails to compile or Word rejects an item's Find text; cleared when
    /// items are added, cleared or rebuilt.
    /// </summary>
    private bool _hasFailedItems = false;
    /// <summary>
    /// True once at least one regex item has compiled. It gates the paragraph-by-paragraph regex
    /// pass and that pass's share of the progress total.
    /// </summary>
    private bool _hasValidRegex = false;

    /// <summary>
    /// Compared against WordConstants.Word2000 in Validate and passed to the match-to-range
    /// translator; the default of 0 fails validation.
    /// </summary>
    private int _wordVersion = 0;

    /// <summary>
    /// Counts each match handed to the replacer, regex and plain alike, whatever the outcome. It is
    /// never reset here, so it accumulates across Process calls.
    /// </summary>
    private int _processedCount = 0;
    /// <summary>
    /// Outcome tallies filled by HandleReplacementResult and passed to the reporting processor;
    /// like the processed count, they are not reset between runs.
    /// </summary>
    private int _rangeMismatchErrors = 0;
    private int _matchSkippedNoChange = 0;
    private int _matchUnknownFailures = 0;
    private int _matchReplaceSuccesses = 0;
    private int _matchSkippedFieldOverlap = 0;

    /// <summary>
    /// Progress ticks reserved for preparation, sized in Process as 5% of the search work.
    /// </summary>
    private int _preparationStepProgressValue = 0;
    /// <summary>
    /// Progress ticks shared out among the final plain-match replacements, sized in Process as 25%
    /// of the search work.
    /// </summary>
    private int _postprocessingStepProgressValue = 0;
    /// <summary>
    /// Paragraph count of the range when a regex pass will run, so the regex phase gets one tick
    /// per paragraph.
    /// </summary>
    private int _regexProcessingStepParaCount = 0;

    #region constrctor
    /// <summary>
    /// Initializes a new instance of the <see cref="WordMultipleReplaceTextItemReplaceAllProcessor" /> class.
    /// </summary>
    /// <param name="document">Document to be processed.</param> 
    /// <exception cref="System.ArgumentNullException">Parameter document is null.</exception>
    public WordMultipleReplaceTextItemReplaceAllProcessor(Microsoft.Office.Interop.Word.Document document)
    {
      if (document == null)
      {
        throw new ArgumentNullException("document");
      }

      // Only the protection state is taken from the document; the range to process is supplied
      // later to Process.
      IsProtectedDocument = WordHelpers.IsProtectedDocument(document);
    }
    #endregion constructor

    #region properties
    public JaldeNia.Progress.MultiStepProgress ProgressObject
    {
      get { return _progressObject; }
      set { _progressObject = value; }
    }

    /// <summary>
    /// Determines whether progress object is set.
    /// </summary>
    /// <returns></returns>
    protected bool IsProgressObjectEnabled()
    {
      return _progressObject != null;
    }

    public bool HasFailedItems
    {
      get { return _hasFailedItems; }
    }

    public IEnumerable<Tuple<WordMultipleReplaceTextItem, SearchItemError>> FailedItemsInfo
    {
      get
      {
        // Because the property is an iterator, these flags are read when enumeration starts, not
        // when the property is read.
        if (_hasFailedItems)
        {
          if (_recreateTextItemList)
          {
            yield break;
          }

          if (_uniqueTextItems != null)
          {
            foreach (var fitem in _uniqueTextItems)
            {
              // Null entries are the duplicates blanked by RecreateUniqueItemList and carry no
              // state of their own.
              if (fitem != null && fitem.Error != null)
              {
                yield return new Tuple<WordMultipleReplaceTextItem, SearchItemError>(fitem.TextItem, fitem.Error);
              }
            }
          }

          if (_uniqueRegexItems != null)
          {
            foreach (var fitem in _uniqueRegexItems)
            {
              if (fitem != null && fitem.Error != null)
              {
                yield return new Tuple<WordMultipleReplaceTextItem, SearchItemError>(fitem.TextItem, fitem.Error);
              }
            }
          }
        }
      }
    }

    public int WordVersion
    {
      get { return _wordVersion; }
      set { _wordVersion = value; }
    }

    public Microsoft.Office.Interop.Word.Application AppObject { get; set; }

    public bool DisableSmartQuotes { get; set; }

    public bool MinimizeReplacedTextLength { get; set; }

    public WordMultipleReplaceCustomReplaceSettings CustomReplacementOptions { get; set; }

    /// <summary>
    /// Builds a match processor with this processor's settings in Replace/All mode and seeds it
    /// with the outcome counters, so the results of a Process run can be reported through it.
    /// </summary>
    public WordMultipleReplaceMatchProcessor GetReportingProcessor()
    {
      var processor = new WordMultipleReplaceMatchProcessor {
        AppObject = AppObject,
        DisableSmartQuotes = DisableSmartQuotes,
        MinimizeReplacedTextLength = MinimizeReplacedTextLength,
        Action = WordMultipleReplaceMatchProcessorAction.Replace,
        CustomReplacementOptions = CustomReplacementOptions,
        Scope = WordMultipleReplaceMatchProcessorScope.All
      };

      // Argument order is successes, no-change skips, unknown failures, range mismatches and
      // field-overlap skips.
      processor.SetCounts(_matchReplaceSuccesses, _matchSkippedNoChange,
        _matchUnknownFailures, _rangeMismatchErrors, _matchSkippedFieldOverlap);

      return processor;
    }
    #endregion properties

    #region public_methods
    /// <summary>
    /// Adds the text item.
    /// </summary>
    /// <param name="item">Text item containing find/replace information.</param>
    public void AddTextItem(WordMultipleReplaceTextItem item)
    {
      if (item == null)
      {
        return;
      }

      // Marks the lists stale without rebuilding them; the rebuild happens at the start of the
      // next Process call.
      _recreateTextItemList = true;
      _hasFailedItems = false;
      _hasValidRegex = false;

      _textItems.Add(item);
    }

    /// <summary>
    /// Adds multiple text items.
    /// </summary>
    /// <param name="collection">Collection of <see cref="SearchableTextItem" /> to add.</param>
    public void AddTextItems(IEnumerable<WordMultipleReplaceTextItem> collection)
    {
      if (collection == null)
      {
        return;
      }

      _recreateTextItemList = true;
      _hasFailedItems = false;
      _hasValidRegex = false;

      _textItems.AddRange(collection);
      // Rebuilds straight away, so HasValidRegex, HasFailedItems and UniqueTextItemCount reflect
      // the new items before Process runs.
      RecreateUniqueItemList();
    }

    /// <summary>
    /// Clears the text items.
    /// </summary>
    public void ClearTextItems()
    {
      _textItems = new List<WordMultipleReplaceTextItem>();
      // Using empty rather than null lists, with the stale flag cleared, lets
      // RecreateUniqueItemList return early until items are added again.
      _uniqueTextItems = new List<FindItem>();
      _uniqueRegexItems = new List<FindItem>();
      _hasFailedItems = false;
      _hasValidRegex = false;
      _recreateTextItemList = false;
    }

    public bool HasValidRegex
    {
      get { return _hasValidRegex; }
    }

    public int ProcessedCount
    {
      get { return _processedCount; }
    }

    /// <summary>
    /// The number of text items that match and will be replaced.
    /// </summary>
    /// <returns>0 if error occurs else number of validated items.</returns>
    public int UniqueTextItemCount
    {
      get
      {
        // The list keeps null slots for duplicates, so this equals the number of plain (non-regex)
        // items, duplicates included. It is 0 before the first rebuild.
        if (_uniqueTextItems != null)
        {
          return _uniqueTextItems.Count;
        }
        return 0;
      }
    }
    #endregion public_methods

    #region ITextRangeProcessor Members


    public override bool Validate()
    {
      if (_textItems == null)
      {
        return false;
      }

      // Older Word versions are rejected. Because _wordVersion defaults to 0, validation fails
      // until WordVersion is set.
      if (_wordVersion < WordConstants.Word2000)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Uses a Find and Execute to find search string matches.
    /// </summary>
    /// <param name="range">Range that processor is to process.</param>
    /// <param name="selection">Selection being processed.</param>
    public override bool Process(Microsoft.Office.Interop.Word.Range range,
      JaldeNia.Office.Word.WordDocumentSelection selection)
    {
      // Rebuilds only if items changed since the last rebuild, so repeated Process calls reuse the
      // compiled patterns.
      RecreateUniqueItemList();

      _preparationStepProgressValue = 0;
      _postprocessingStepProgressValue = 0;
      _regexProcessingStepParaCount = 0;

      // Example: 20 plain items and a range of 100 paragraphs with a valid regex give a totalSize
      // of 120, a preparation share of 6, a post-processing share of 30 and a step total of 156.
      // Convert.ToInt32 rounds halves to even, so a totalSize of 10 gives a preparation share of
      // 0.
      if (IsProgressObjectEnabled())
      {
        int totalSize = _uniqueTextItems.Count;

        if (_hasValidRegex)
        {
          _regexProcessingStepParaCount = WordHelpers.GetParagraphCount(range);
          totalSize += _regexProcessingStepParaCount;
        }

        if (totalSize > 0)
        {
          // Allow 1 'tick' for each search option means though many steps are being reported against it (per item finding).
          _preparationStepProgressValue = Convert.ToInt32(totalSize * 0.05);

          // Holding steps against countsof items being replaced
          _postprocessingStepProgressValue = Convert.ToInt32(totalSize * 0.25);
        }
        _progressObject.SetCurrentStepTotal(totalSize + _preparationStepProgressValue + _postprocessingStepProgressValue);

        _progressObject.SetOptimumStepNotificationSize();
      }

      if (IsProgressObjectEnabled())
      {
        // Preparation counts as done before any searching starts.
        _progressObject.IncrementUpTo(_preparationStepProgressValue);
      }

      if (IsCancelled)
      {
        return false;
      }

      bool matched = ProcessMatchedRanges(range, selection);

      if (IsCancelled)
      {
        return false;
      }

      if (IsProgressObjectEnabled())
      {
        // Fills any ticks not yet reached, for example when rounding left the position short, then
        // moves the progress object to its next step.
        _progressObject.IncrementToEnd();
        _progressObject.NextStep();
      }

      // True if any plain item or regex produced a match, even when none of the replacements
      // succeeded.
      return matched;
    }
    #endregion ITextRangeProcessor Members

    /// <summary>
    /// Plain matches are collected first for the whole range, regex matches are found and replaced
    /// paragraph by paragraph next, and the surviving plain matches are replaced last. The outer
    /// finally releases every plain match range and the field objects whatever happens, including
    /// cancellation and exceptions.
    /// </summary>
    private bool ProcessMatchedRanges(Microsoft.Office.Interop.Word.Range range,
      JaldeNia.Office.Word.WordDocumentSelection selection)
    {
      // No further need for FindText translation,
      // except for strike-through helper actions
      var rangeMatches = new List<WordMultipleReplaceRangeMatch>();

      bool didTextItemsMatch = false;
      bool didRegexMatch = false;

      // One replacer is shared by the regex pass and the final plain-text loop, so both apply the
      // same options.
      var replacer = new WordMultipleReplaceMatchReplacer
      {
        AppObject = AppObject,
        CustomReplacementOptions = CustomReplacementOptions,
        Scope = WordMultipleReplaceMatchProcessorScope.All,
        MinimizeReplacedTextLength = MinimizeReplacedTextLength
      };

      // Declared outside the try so that the finally block can release its fields even if a later
      // step throws.
      RangeTree<int, WordField> storyFieldsTree = null;

      try
      {
        // Useful to create filter and correct match ranges preventing overlapping matches.
        storyFieldsTree = GetCurrentStoryFields(range, selection);

        RangeTree<int, WordMultipleReplaceRangeMatch> itemMatchRangeTree = null;
        // The count includes null duplicate slots; FindTextMatches skips those slots.
        if (_uniqueTextItems.Count > 0)
        {
          didTextItemsMatch = FindTextMatches(rangeMatches, range, selection);

          // Only a valid tree if there are multiple ranges.
          if (rangeMatches.Count > 0)
          {
            // Check all search-bound match ranges are valid (for performance reasons).
            // This will affect all one-at-a-time replaced items 
            // that occur after this point for this range.
            foreach (var match in rangeMatches)
            {
              match.IsValid = true;
            }
            // The tree lets the regex pass look up the plain matches inside each paragraph. It
            // stays null when there are no plain matches, and ProcessRegexMatches then sorts the
            // regex matches on their own.
            itemMatchRangeTree = WordMultipleReplaceRangeMatchHelpers.GetMatchesRangeTree(rangeMatches);
          }

          if (IsProgressObjectEnabled())
          {
            // Jumps to the end of the plain-search share even if some items were skipped because
            // of errors or cancellation.
            _progressObject.IncrementUpTo(_preparationStepProgressValue + _uniqueTextItems.Count);
          }
        }

        if (IsCancelled)
        {
          return false;
        }

        if (_hasValidRegex)
        {
          // Regex matches are replaced inside ProcessRegexMatches, so they change the document
          // before any plain match is replaced.
          int regexMatches = ProcessRegexMatches(range, selection, replacer, storyFieldsTree, itemMatchRangeTree);

          if (regexMatches > 0)
          {
            didRegexMatch = true;
            // The returned value counts regex matches handed to the replacer, not successful
            // replacements.
            _processedCount += regexMatches;
          }

          if (IsProgressObjectEnabled())
          {
            _progressObject.IncrementUpTo(_preparationStepProgressValue + _uniqueTextItems.Count + _regexProcessingStepParaCount);
          }
        }

        if (IsCancelled)
        {
          return false;
        }

        // There may have been filtering specific to the regex
        WordMultipleReplaceRangeMatchHelpers.SortAndFilterAllMatchesEx(rangeMatches);

        // Holds the value returned by UpdateSmartQuotesOption so the finally block can pass it
        // back and restore the option after the replacements.
        bool isSmartQuotesOptionSet = false;
        try
        {
          isSmartQuotesOptionSet = WordMultipleReplaceTextItemHelpers.
            UpdateSmartQuotesOption(AppObject, DisableSmartQuotes);

          // Process complete replacements/strike-throughs now
          double progressAdd = 0;
          if (rangeMatches.Count > 0)
          {
            // Allow one tick per match processed.
            progressAdd = Convert.ToDouble(_postprocessingStepProgressValue) / Convert.ToDouble(rangeMatches.Count);
          }
          int progressBasePosition = _preparationStepProgressValue + _uniqueTextItems.Count + _regexProcessingStepParaCount;

          int replaceCounter = 0;

          // Associates full field ranges
          CorrectFullFieldRanges(rangeMatches, storyFieldsTree);

          for (int i = 0; i < rangeMatches.Count; i++)
          {
            var rangeMatch = rangeMatches[i];

            // Matches invalidated by filtering or lacking a range are skipped, but they still
            // count toward the progress below.
            if (rangeMatch.IsValid && rangeMatch.Range != null)
            {
              if (IsCancelled)
              {
                return false;
              }

              int retainedIndex = -1;

              // Requires retained match when multiple overlapping tracked changes
              for (int j = i + 1; j < rangeMatches.Count; j++)
              {
                if (rangeMatches[j].IsValid && rangeMatches[j].Range != null)
                {
                  retainedIndex = j;
                  break;
                }
              }


              WordMatchProtector retainingRangeMatchProtect = null;

              // Check whether next match is adjacent to/ contacts i
              if (retainedIndex != -1)
              {
                WordMultipleReplaceRangeMatch retainedMatch = rangeMatches[retainedIndex];
                // Only a match that starts exactly where this one ends is wrapped before the
                // replacement and unwrapped after it. For example, matches at 10–15 and 15–20
                // qualify, but 10–15 and 16–20 do not.
                if(retainedMatch.Range.Start == rangeMatch.Range.End)
                {
                  retainingRangeMatchProtect = new WordMatchProtector(retainedMatch);
                }
              }

              // Counted as processed whatever the result; the result itself only changes the
              // outcome tallies.
              var replaceResult = replacer.Replace(rangeMatch, null);
              HandleReplacementResult(replaceResult);
              _processedCount++;

              if (retainingRangeMatchProtect != null)
              {
                retainingRangeMatchProtect.Unprotect();
              }
            }

            if (IsProgressObjectEnabled())
            {
              replaceCounter++;
              _progressObject.IncrementUpTo(progressBasePosition + Convert.ToInt32(replaceCounter * progressAdd));
            }
          }

        }
        catch (COMException) //Must set SmartQuotesAutoCorrect option correctly
        {
        }
        finally
        {
          // Runs even after a swallowed COMException or an early return on cancellation, so the
          // smart-quotes setting is always passed back.
          WordMultipleReplaceTextItemHelpers.
            UpdateSmartQuotesOption(AppObject, isSmartQuotesOptionSet);
        }
      }
      finally
      {
        // Must always release match ranges inside this function.
        foreach (WordMultipleReplaceRangeMatch rangeMatch in rangeMatches)
        {
          // A failed release of one range must not stop the remaining ranges from being released.
          try
          {
            if (rangeMatch.Range != null)
            {
              JaldeNia.Office.OfficeHelpers.ReleaseComObject(rangeMatch.Range);
            }
          }
          catch (System.Runtime.InteropServices.COMException) 
          {
          }
        }
        if (storyFieldsTree != null)
        {
          ReleaseFieldsInStoryFieldsTree(storyFieldsTree);
        }
      }

      return (didTextItemsMatch || didRegexMatch);
    }

    /// <summary>
    /// Walks the paragraphs of the range, finds regex matches in each paragraph's text, maps them
    /// to Word ranges and replaces them at once. It returns the number of matches handed to the
    /// replacer.
    /// </summary>
    private int ProcessRegexMatches(Microsoft.Office.Interop.Word.Range range,
      JaldeNia.Office.Word.WordDocumentSelection selection,
      WordMultipleReplaceMatchReplacer replacer,
      JaldeNia.DataStructures.RangeTree.RangeTree<int, WordField> storyFields,
      RangeTree<int, WordMultipleReplaceRangeMatch> textItemMatchRangeTree)
    {
      int replacedCount = 0;

      // Need to fetch prefix/suffix text per paragraph.
      WordHelpers.ChangeRangeTextRetrievalOptions(range, true, null);

      Paragraphs paragraphs = null;
      Paragraph paragraph = null;
      Microsoft.Office.Interop.Word.Range paragraphRange = null;

      // With a non-table selection, paragraphs outside it are skipped before searching. With a
      // table selection, the check is made only after a paragraph has produced matches.
      bool hasSelection = selection != null;
      bool selectionIsTable = hasSelection && selection.IsTableSelection;

      try
      {
        paragraphs = range.Paragraphs;
        System.Collections.IEnumerator e = paragraphs.GetEnumerator();
        //Iterate through
        while (e != null && e.MoveNext())
        {
          if (IsCancelled)
          {
            break;
          }

          paragraph = e.Current as Paragraph;

          if (paragraph == null)
          {
            break;
          }

          paragraphRange = paragraph.Range;
          if (paragraphRange != null)
          {
            bool paraHasSelection = true;
            bool canContinue;
            // Both continuation flags let InSelectionShrinkable end the walk once the selection
            // has been passed. They start as true so the walk continues when there is no selection
            // check.
            bool canContinueInTable = true;
            bool isEndOfRow;

            if (!selectionIsTable && hasSelection)
            {
              // Apply table filtering in FindRegexMatchesParagraph function
              paraHasSelection = selection.InSelectionShrinkable(paragraphRange, out canContinue, out isEndOfRow);
            }
            else
            {
              canContinue = true;
            }

            if (paraHasSelection)
            {
              var paraRangeMatches = FindRegexMatchesParagraph(paragraphRange);

              if (paraRangeMatches != null)
              {
                if (selectionIsTable)
                {
                  paraHasSelection = selection.InSelectionShrinkable(paragraphRange, out canContinueInTable, out isEndOfRow);
                }

                if (paraHasSelection)
                {
                  List<WordMatchProtector> otherMatchesProtect = null;

                  if (textItemMatchRangeTree != null)
                  {
                    // NOTE: does not filter own match
                    var overlappingMatches = textItemMatchRangeTree.QueryExclusive(new RangeBounds<int>(paragraphRange.Start, paragraphRange.End));

                    var allMatches = new List<WordMultipleReplaceRangeMatch>(overlappingMatches.Count + paraRangeMatches.Count);
                    allMatches.AddRange(overlappingMatches.Where(m => m.IsValid));
                    allMatches.AddRange(paraRangeMatches);
                    // Plain and regex matches go to the helper together so conflicts between the
                    // two kinds can be weighed. The regex loop below then acts on the IsValid
                    // values the helper leaves.
                    WordMultipleReplaceRangeMatchHelpers.SortAndFilterAllMatchesEx(allMatches);

                    otherMatchesProtect = new List<WordMatchProtector>(overlappingMatches.Count);
                    // Valid plain matches in the paragraph are wrapped while this paragraph's
                    // regex replacements run and are unwrapped afterwards.
                    foreach (WordMultipleReplaceRangeMatch other in overlappingMatches.Where(m => m.IsValid && m.Range != null))
                    {
                      otherMatchesProtect.Add(new WordMatchProtector(other));
                    }
                  }
                  else
                  {
                    // Sort the regexMatches only, the first position has no conflicts
                    WordMultipleReplaceRangeMatchHelpers.SortAndFilterAllMatchesEx(paraRangeMatches);
                  }

                  // Associates full field ranges
                  CorrectFullFieldRanges(paraRangeMatches, storyFields, paragraphRange);

                  // Replacement proceeds in the order left by sorting, with the same adjacency
                  // wrapping as the final plain-text loop.
                  for (int i=0; i<paraRangeMatches.Count; i++)
                  {
                    //Handle tables via retained ranges
                    WordMultipleReplaceRangeMatch rangeMatch = paraRangeMatches[i];
                    if (rangeMatch.IsValid && rangeMatch.Range != null)
                    {
                      int overlappingIndex = -1;

                      // Requires retained match when multiple overlapping tracked changes
                      for (int j = i + 1; j < paraRangeMatches.Count; j++)
                      {
                        if (paraRangeMatches[j].IsValid && paraRangeMatches[j].Range != null)
                        {
                          overlappingIndex = j;
                          break;
                        }
                      }

                      WordMatchProtector retainingRangeMatchProtect = null;

                      // Check whether next match is adjacent to/ contacts i
                      if (overlappingIndex != -1)
                      {
                        WordMultipleReplaceRangeMatch retainedMatch = paraRangeMatches[overlappingIndex];
                        if (retainedMatch.Range.Start == rangeMatch.Range.End)
                        {
                          retainingRangeMatchProtect = new WordMatchProtector(retainedMatch);
                        }
                      }

                      var replaceResult = replacer.Replace(rangeMatch, null);
                      HandleReplacementResult(replaceResult);
                      replacedCount++;

                      if (retainingRangeMatchProtect != null)
                      {
                        retainingRangeMatchProtect.Unprotect();
                      }

                      // Regex match ranges are not kept in the caller's list, so each one is
                      // released here right after its replacement.
                      if (rangeMatch.Range != null)
                      {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(rangeMatch.Range);
                        rangeMatch.Range = null;
                      }
                    }
                  }

                  if (otherMatchesProtect != null)
                  {
                    otherMatchesProtect.ForEach(p => p.Unprotect());
                  }
                }
              }
            }

            // Ends the walk once the selection check reports that no later paragraph can be inside
            // it.
            if (!canContinue)
            {
              break;
            }

            if (!canContinueInTable)
            {
              break;
            }

            // Cannot rely on the track-changes behaviour of no moving,
            // Marshalling required else we hit
            // COM object that has been separated from its underlying RCW cannot be used.
            // Trial and error showed that we need to release paragraph range before paraRangeMatches
            JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraphRange);
            paragraphRange = null;
          }

          JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraph);
          paragraph = null;

          // One tick per paragraph visited, whether or not it was searched, matching the paragraph
          // count reserved in Process.
          if (IsProgressObjectEnabled())
          {
            _progressObject.Increment();
          }
        }
      }
      finally
      {
        // Releases the objects left over when the loop exits through a break or an exception.
        if (paragraphRange != null)
        {
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraphRange);
        }

        if (paragraph != null)
        {
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraph);
        }

        if (paragraphs != null)
        {
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraphs);
        }
      }

      return replacedCount;
    }

    /// <summary>
    /// Runs every compiled, error-free regex item over one paragraph's text and returns the matches
    /// with Word ranges attached. It returns null when the text is empty, when nothing matched or
    /// when the search was cancelled.
    /// </summary>
    private List<WordMultipleReplaceRangeMatch> FindRegexMatchesParagraph(Microsoft.Office.Interop.Word.Range paraRange)
    {
      List<WordMultipleReplaceRangeMatch> paraRangeMatches = null;

      string paraText = paraRange.Text;
      WordHelpers.ParagraphTextRemoveFinalAuxiliaryChars(ref paraText);

      // A paragraph left empty after its final auxiliary characters are stripped is not searched.
      if (String.IsNullOrEmpty(paraText))
      {
        return null;
      }

      foreach (var srchItem in _uniqueRegexItems.Where(si => (si != null) && (si.Error == null) && (si.CompiledRegex != null)))
      {
        if (IsCancelled)
        {
          break;
        }

        // Each regex runs independently over the whole text, so matches from different items can
        // overlap here; ordering and conflict handling happen later.
        for (Match match = srchItem.CompiledRegex.Match(paraText); match.Success; match = match.NextMatch())
        {
          WordMultipleReplaceRangeMatch rangeMatch = null;
          // With RegexCapturingGroupIndex 2, a match in which group 2 is empty or did not take
          // part records nothing, while a match that has only groups 0 and 1 falls back to the
          // whole match.
          if (srchItem.TextItem.RegexCapturingGroupIndex > 0)
          {
            if (match.Groups.Count > srchItem.TextItem.RegexCapturingGroupIndex)
            {
              // Ends are inclusive character offsets: a group at index 4 with length 3 gives
              // MatchStart 4 and MatchEnd 6. match.Result expands substitutions such as $1 against
              // the whole match even when only the group's span is replaced.
              Group capGrp = match.Groups[srchItem.TextItem.RegexCapturingGroupIndex];

              // Only use a capturing group that matched non-empty text
              if ((capGrp.Success) && !String.IsNullOrEmpty(capGrp.Value))
              {
                // Capturing group exists so use this
                rangeMatch = new WordMultipleReplaceRangeMatch
                {
                  MatchStart = capGrp.Index,
                  MatchEnd = capGrp.Index + capGrp.Length - 1,
                  MatchText = capGrp.Value,
                  SearchItem = srchItem.TextItem,
                  // IMPORTANT: must be result of index group
                  RegexReplacement = match.Result(srchItem.TextItem.ReplacementText),
                  IsValid = true
                };
              }
            }
            else // Group does not exist, defaulted to everything
            {
              rangeMatch = new WordMultipleReplaceRangeMatch
              {
                MatchStart = match.Index,
                MatchEnd = match.Index + match.Length - 1,
                MatchText = match.Value,
                SearchItem = srchItem.TextItem,
                // IMPORTANT: must be result of index group
                RegexReplacement = match.Result(srchItem.TextItem.ReplacementText),
                IsValid = true
              };
            }
          }
          else
          {
            rangeMatch = new WordMultipleReplaceRangeMatch
            {
              MatchStart = match.Index,
              MatchEnd = match.Index + match.Length - 1,
              MatchText = match.Value,
              SearchItem = srchItem.TextItem,
              // IMPORTANT: must be result of index group
              RegexReplacement = match.Result(srchItem.TextItem.ReplacementText),
              IsValid = true
            };
          }

          if (rangeMatch != null)
          {
            if (paraRangeMatches == null)
            {
              paraRangeMatches = new List<WordMultipleReplaceRangeMatch>();
            }
            paraRangeMatches.Add(rangeMatch);
          }
        }
      }

      if (IsCancelled)
      {
        return null;
      }

      if (paraRangeMatches != null && paraRangeMatches.Count > 0)
      {
        // The matches are sorted before ranges are assigned, then all of them are marked valid for
        // translation to document ranges.
        WordMultipleReplaceRangeMatchHelpers.SortRegexMatches(paraRangeMatches);

        foreach (var match in paraRangeMatches)
        {
          match.IsValid = true;
        }
        var rangeMatches = paraRangeMatches.Cast<IMatchedTextRangeInfo>().ToList();

        // Converts each match's paragraph-relative offsets into a Range inside paraRange. Matches
        // left without a Range are skipped by the replacement loop.
        ParagraphTextMatchToRangeTranslator.SetMatchRanges(paraRange,
          AppObject, _wordVersion, rangeMatches, false, false);
      }

      return paraRangeMatches;
    }

    /// <summary>
    /// Searches the range once for each non-null, error-free plain item and appends every
    /// occurrence found to matches. It returns true when at least one item matched.
    /// </summary>
    private bool FindTextMatches(List<WordMultipleReplaceRangeMatch> matches,
      Microsoft.Office.Interop.Word.Range range, JaldeNia.Office.Word.WordDocumentSelection selection)
    {
      WordHelpers.EnableHiddenTextInRange(range);
      int matchedCount = 0;

      Microsoft.Office.Interop.Word.Range duplicate = null;
      try
      {
        foreach (var findItem in _uniqueTextItems.Where(si => (si != null && si.Error == null)))
        {
          if (IsCancelled)
          {
            break;
          }

          // Must find on a range that will not collapse.
          duplicate = range.Duplicate;

          try
          {
            if (FindTextMatchesForTextItem(findItem.TextItem, matches, duplicate, selection))
            {
              matchedCount++;
            }
          }
          catch (Exception ex)
          {
            // A handled Find error is stored on the item and the search moves on to the next item;
            // any other exception ends the whole search.
            bool wasErrorHandled = HandleFindError(ex, findItem);
            if (!wasErrorHandled)
            {
              throw;
            }
          }

          JaldeNia.Office.OfficeHelpers.ReleaseComObject(duplicate);
          duplicate = null;

          if (IsProgressObjectEnabled())
          {
            _progressObject.Increment();
          }
        }

      }
      finally
      {
        // Releases the duplicate only when an exception skipped the normal release inside the
        // loop.
        if (duplicate != null)
        {
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(duplicate);
        }
      }

      return (matchedCount > 0);
    }

    /// <summary>
    /// Drives Word's Find in a loop. Each Execute moves the range onto the next occurrence, a clone
    /// of it is stored, and the range is collapsed past it before the next Execute. It returns true
    /// if at least one occurrence was recorded.
    /// </summary>
    private bool FindTextMatchesForTextItem(WordMultipleReplaceTextItem item,
      List<WordMultipleReplaceRangeMatch> matches, Microsoft.Office.Interop.Word.Range range,
      JaldeNia.Office.Word.WordDocumentSelection selection)
    {
      Microsoft.Office.Interop.Word.Find findObject = null;
      bool newFindItemFound = false;
      bool hasSelection = selection != null;
      try
      {
        // Starts at the beginning of the range, so Find searches forward from this point.
        range.Collapse(WdCollapseDirection.wdCollapseStart);

        findObject = range.Find;
        if (findObject == null)
        {
          return false;
        }

        //first loop
        WordMultipleReplaceTextItemHelpers.SetFindObject(item, findObject);
        bool tryFind = true;
        while (tryFind)
        {
          if (IsCancelled)
          {
            break;
          }

          // Only locates text; replacement is done later by the replacer.
          findObject.Execute(Replace: WdReplace.wdReplaceNone);

          if (findObject.Found)
          {
            if (!string.IsNullOrEmpty(range.Text))
            {
              bool inSelection = true;
              if (hasSelection)
              {
                bool isTable;
                inSelection = selection.InSelection(range, out isTable);
                if (!isTable)
                {
                  break;
                }
              }

              if (inSelection)
              {
                WordMultipleReplaceRangeMatch rangeMatch = new WordMultipleReplaceRangeMatch();
                rangeMatch.Range = range.Duplicate; //Clone required
                // MatchEnd here is Word's exclusive End, unlike the inclusive ends computed for
                // regex matches.
                rangeMatch.MatchStart = range.Start;
                rangeMatch.MatchEnd = range.End;
                rangeMatch.MatchText = range.Text;
                rangeMatch.SearchItem = item;
                rangeMatch.IsValid = true;
                matches.Add(rangeMatch);
                newFindItemFound = true;
              }

              // Collapsing to the end moves the search past this occurrence. If Start lands before
              // the old End, the range has moved backwards and the loop would repeat, so the
              // search stops.
              int start = range.End;
              range.Collapse(WdCollapseDirection.wdCollapseEnd);
              if (range.Start < start)
              {
                tryFind = false;
              }
            }
            else
            {
              // For a found range whose text is empty, invalid positions end the search, a
              // non-empty span is skipped past in the same way as above, and a zero-length hit
              // ends the search because collapsing would not advance it.
              if (range.End < range.Start || range.End < 0)
              {
                tryFind = false;
              }
              else if (range.Start != range.End)
              {
                int end = range.End;
                range.Collapse(WdCollapseDirection.wdCollapseEnd);
                if (range.Start < end)
                {
                  tryFind = false;
                }
              }
              else
              {
                tryFind = false;
              }
            }
          }
          else // No more matches then break
          {
            tryFind = false;
          }

        } //while tryFind first loop

      }
      finally
      {
        if (findObject != null)
        {
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(findObject);
        }
      }

      return newFindItemFound;
    }

    /// <summary>
    /// RangeChanged and RangeDeleted share one counter, while RangeFormattingChanged and any
    /// unlisted value leave every counter unchanged.
    /// </summary>
    private void HandleReplacementResult(WordMultipleReplaceMatchReplacementResult result)
    {
      switch (result)
      {
        case WordMultipleReplaceMatchReplacementResult.Success:
          _matchReplaceSuccesses++;
          break;
        case WordMultipleReplaceMatchReplacementResult.SkippedNoChange:
          _matchSkippedNoChange++;
          break;
        case WordMultipleReplaceMatchReplacementResult.SkippedFieldOverlap:
          _matchSkippedFieldOverlap++;
          break;
        case WordMultipleReplaceMatchReplacementResult.RangeChanged:
        case WordMultipleReplaceMatchReplacementResult.RangeDeleted:
          _rangeMismatchErrors++;
          break;
        case WordMultipleReplaceMatchReplacementResult.Failure:
          _matchUnknownFailures++;
          break;
        case WordMultipleReplaceMatchReplacementResult.RangeFormattingChanged:
          break;
      }
    }

    /// <summary>
    /// Splits the added items by type, sorts each list, blanks duplicates with null and compiles
    /// the regex patterns, resetting the failure and valid-regex flags first. It does nothing if
    /// both lists exist and no items have been added since the last rebuild.
    /// </summary>
    private void RecreateUniqueItemList()
    {
      if (_uniqueTextItems != null && _uniqueRegexItems != null && !_recreateTextItemList)
      {
        return;
      }

      _hasFailedItems = false;
      _hasValidRegex = false;

      _uniqueTextItems = new List<FindItem>(_textItems.Count);
      _uniqueRegexItems = new List<FindItem>(_textItems.Count);

      foreach (var item in _textItems)
      {
        if (item.Type == SearchableTextItemType.RegularExpression)
        {
          _uniqueRegexItems.Add(new FindItem { TextItem = item });
        }
        else
        {
          _uniqueTextItems.Add(new FindItem { TextItem = item });
        }
      }

      // Example: sorted items A, A, B, B, B, C become A, null, B, null, null, C. minEqual moves
      // through 0, 2 and 5, and the loop stops once fewer than two items remain to compare.
      if (_uniqueTextItems.Count > 1)
      {
        // Sorting puts equal items next to each other, which the run scan below depends on.
        _uniqueTextItems.Sort((item1, item2) => item1.TextItem.SearchSortCompareTo(item2.TextItem));

        int minEqual = 0;
        do
        {
          FindItem item1 = _uniqueTextItems[minEqual];
          int maxEqual = minEqual;

          for (int j = minEqual + 1; j < _uniqueTextItems.Count; j++)
          {
            // Each candidate is compared with the first item of the run, and the scan ends at the
            // first item that differs.
            if (!item1.TextItem.SearchSortIsEqualTo(_uniqueTextItems[j].TextItem))
            {
              break;
            }

            _uniqueTextItems[j] = null;
            maxEqual = j;
          }

          minEqual = maxEqual + 1;
        } while (minEqual < _uniqueTextItems.Count - 1);
      }

      if (_uniqueRegexItems.Count > 1)
      {
        _uniqueRegexItems.Sort((item1, item2) => item1.TextItem.SearchSortCompareTo(item2.TextItem));

        int minEqual = 0;
        do
        {
          FindItem item1 = _uniqueRegexItems[minEqual];
          int maxEqual = minEqual;

          for (int j = minEqual + 1; j < _uniqueRegexItems.Count; j++)
          {
            if (!item1.TextItem.SearchSortIsEqualTo(_uniqueRegexItems[j].TextItem))
            {
              break;
            }

            _uniqueRegexItems[j] = null;
            maxEqual = j;
          }

          minEqual = maxEqual + 1;
        } while (minEqual < _uniqueRegexItems.Count -1);
      }

      // Compile regexes
      foreach (FindItem item in _uniqueRegexItems)
      {
        // Regex items with empty FindText get neither a compiled pattern nor an error, so the
        // regex pass skips them without any report.
        if (item != null && !String.IsNullOrEmpty(item.TextItem.FindText))
        {
          try
          {
            // Case-insensitive matching is added only when the item is not case-sensitive.
            RegexOptions options = item.TextItem.CaseSensitiveSearchEnabled
              ? RegexOptions.Compiled
              : RegexOptions.Compiled | RegexOptions.IgnoreCase;
            Regex regexMatch = new Regex(item.TextItem.FindText, options);
            item.CompiledRegex = regexMatch;
            _hasValidRegex = true;

            // A group number the pattern does not define is reset to 0 on the text item itself, so
            // the whole match is used from then on.
            if (item.TextItem.RegexCapturingGroupIndex > 0)
            {
              if (!regexMatch.GetGroupNumbers().Any(groupIndex => groupIndex == item.TextItem.RegexCapturingGroupIndex))
              {
                // Not available capture group. Reset to zero.
                item.TextItem.RegexCapturingGroupIndex = 0;
              }
            }
          }
          catch (ArgumentException)
          {
            // The Regex constructor throws ArgumentException for invalid pattern syntax; the item
            // is then marked and left without a compiled pattern.
            _hasFailedItems = true;
            item.Error = new SearchItemError(SearchItemErrorType.RegexInvalid);
          }
        }
      }

      _recreateTextItemList = false;
    }

    /// <summary>
    /// Returns true only for the listed Word COM error codes, after recording the error on the
    /// item. Anything else returns false so that FindTextMatches rethrows it.
    /// </summary>
    private bool HandleFindError(Exception ex, FindItem findItem)
    {
      if (ex == null)
      {
        throw new ArgumentNullException("ex");
      }

      if (findItem == null)
      {
        throw new ArgumentNullException("findItem");
      }

      COMException comException = ex as COMException;

      if (comException != null)
      {
        int errorCode = comException.ErrorCode;

        // The invalid-syntax and invalid-range codes both map to the same FindWhatInvalidSyntax
        // error.
        if (errorCode == WordConstants.ErrorCodeFindWhatPatternMatchExpressionInvalid || // "The text you entered contains invalid syntax."
            errorCode == WordConstants.ErrorCodeFindWhatRangeInvalid)
        {
          findItem.Error = new SearchItemError(SearchItemErrorType.FindWhatInvalidSyntax);
          _hasFailedItems = true;
          return true;
        }
        else if (errorCode == WordConstants.ErrorCodeFindWhatTooLong)//"The 'Find What' text must be 255 characters or fewer."
        {
          findItem.Error = new SearchItemError(SearchItemErrorType.FindWhatTooLong);
          _hasFailedItems = true;
          return true;
        }
      }

      return false;
    }
  }
}
