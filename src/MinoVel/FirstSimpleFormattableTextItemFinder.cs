using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using JaldeNia.Common;
using JaldeNia.Office.Word;
using JaldeNia.Progress;
using Microsoft.Office.Interop.Word;

namespace MinoVel
{
  /// <summary>
  /// Word range processor finding first text match of 
  /// simple formattable text item in ranges of document's found seatches.
  /// </summary>
  /// <seealso cref="JaldeNia.Office.Word.WordDocument.FoundSearches"/>
  /// <seealso cref="JaldeNia.Office.Word.WordDocument.ForEachFoundSearchRange(JaldeNia.Office.Word.WordRangeProcessorBase)"/>
  internal class FirstSimpleFormattableTextItemFinder : WordRangeProcessorBase
  {
    protected MultiStepProgress _progressObject;

    private int _wordVersion;

    private SearchableTextItemType _textItemType;

    private List<SimpleFormattableTextItem> _textItems = new List<SimpleFormattableTextItem>();

    private List<FindItem> _uniqueTextItems;

    private List<FindItem> _uniqueRegexItems;

    private bool _recreateTextItemList;

    private bool _hasFailedItems;

    private bool _hasValidRegex;

    private Range _firstMatchRange;

    private SimpleFormattableTextItem _firstMatchTextItem;

    /// <summary>
    /// Gets or sets text matching progress object.
    /// </summary>
    public MultiStepProgress ProgressObject
    {
      get
      {
        return _progressObject;
      }
      set
      {
        _progressObject = value;
      }
    }

    protected bool IsProgressObjectEnabled()
    {
      return _progressObject != null;
    }

    /// <summary>
    /// Gets or sets version of Microsoft Word to interact with.
    /// </summary>
    public int WordVersion
    {
      get
      {
        return _wordVersion;
      }
      set
      {
        _wordVersion = value;
      }
    }

    /// <summary>
    /// Gets or sets object that represents the Microsoft Word application.
    /// </summary>
    /// <remarks>
    /// Word application instance doesn't have to be a top level application
    /// - it can also be even an add-in instance running in the specific document context.
    /// </remarks>
    public Microsoft.Office.Interop.Word.Application AppObject { get; set; }

    /// <summary>
    /// Gets or sets type of searchable text items to match.
    /// </summary>
    public SearchableTextItemType TextItemType
    {
      get
      {
        return _textItemType;
      }
      set
      {
        if (!Enum.IsDefined(typeof(SearchableTextItemType), value))
          throw new ArgumentOutOfRangeException("value");

        _textItemType = value;
      }
    }

    /// <summary>
    /// Gets unique text item count for built list.
    /// </summary>
    public int UniqueTextItemCount
    {
      get
      {
        if (_uniqueTextItems != null)
          return _uniqueTextItems.Count;
        else
          return 0;
      }
    }

    /// <summary>
    /// Gets a True value if built list has failed items.
    /// </summary>
    public bool HasFailedItems
    {
      get
      {
        return _hasFailedItems;
      }
    }

    /// <summary>
    /// Gets an enumerable collection of failed items
    /// from built internal list with a brief info about failure.
    /// </summary>
    public IEnumerable<Tuple<SimpleFormattableTextItem, SearchItemError>> FailedItemsInfo
    {
      get
      {
        if (_hasFailedItems)
        {
          // While a rebuild is pending the lists do not match the current items, so no failures
          // are reported.
          if (_recreateTextItemList)
          {
            yield break;
          }

          if (_uniqueTextItems != null)
          {
            foreach (var item in _uniqueTextItems)
            {
              if ((item != null) && (item.Error != null))
              {
                yield return new Tuple<SimpleFormattableTextItem, SearchItemError>(item.TextItem, item.Error);
              }
            }
          }
          if (_uniqueRegexItems != null)
          {
            foreach (var item in _uniqueRegexItems)
            {
              if ((item != null) && (item.Error != null))
              {
                yield return new Tuple<SimpleFormattableTextItem, SearchItemError>(item.TextItem, item.Error);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Gets a True value if built list has at least 1 valid regular expression.
    /// </summary>
    public bool HasValidRegex
    {
      get
      {
        return _hasValidRegex;
      }
    }

    /// <summary>
    /// Adds 0 or more unique and not empty text items of simple formattable items to list.
    /// </summary>
    /// <param name="collection">
    /// Collection of unique and not empty simple formattable text items to add.
    /// </param>
    /// <remarks>
    /// Manipulation with list recreates
    /// internal list in order to prepare it for processing by ForEachSearch method.
    /// </remarks>
    public void AddTextItems(IEnumerable<SimpleFormattableTextItem> collection)
    {
      if (collection == null)
        return;

      _recreateTextItemList = true;
      _hasFailedItems = false;
      _hasValidRegex = false;
      _textItems.AddRange(collection);

      RecreateUniqueItemList();
    }

    /// <summary>
    /// Clears list of unique simple formattable text items.
    /// </summary>
    public void ClearTextItems()
    {
      // Fresh empty lists are assigned instead of null, so Process can read their counts right
      // away without a rebuild.
      _textItems = new List<SimpleFormattableTextItem>();
      _uniqueTextItems = new List<FindItem>();
      _uniqueRegexItems = new List<FindItem>();
      _hasFailedItems = false;
      _hasValidRegex = false;
      _recreateTextItemList = false;
    }

    #region FirstMatch property etc.

    /// <summary>
    /// Gets or sets first match range.
    /// </summary>
    /// <remarks>
    /// When setting a new value to the property
    /// make sure that current value of the property is released
    /// (call <see cref="System.Runtime.InteropServices.Marshal.ReleaseComObject"/> for COM object).
    /// Alternatively you can just set the value to null - then some code will be executed internally
    /// that will release the stored value automatically.
    /// </remarks>
    public Range FirstMatch
    {
      get
      {
        return _firstMatchRange;
      }
      set
      {
        // Setting null releases the stored COM range; setting another value does not release the
        // old one, so the caller must release it first.
        if (value == null)
        {
          if (_firstMatchRange != null)
          {
            JaldeNia.Office.OfficeHelpers.ReleaseComObject(_firstMatchRange);
            _firstMatchRange = null;
          }
        }
        else
        {
          _firstMatchRange = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets first match text item.
    /// </summary>
    public SimpleFormattableTextItem FirstMatchTextItem
    {
      get
      {
        return _firstMatchTextItem;
      }
      set
      {
        _firstMatchTextItem = value;
      }
    }

    #endregion

    /// <summary>
    /// Processes found searches of Word document
    /// in order to find first text match for internal list of unique simple formattable text items.
    /// </summary>
    /// <param name="range">
    /// Current match range of processed search.
    /// </param>
    /// <param name="selection">
    /// Object that encapsulates methods and properties used to manipulate
    /// selection of opened Microsoft Word document.
    /// </param>
    /// <returns>
    /// True if range is set to a nonempty valid first match range.
    /// </returns>
    /// <seealso cref="JaldeNia.Office.Word.WordDocument.ForEachFoundSearchRange(JaldeNia.Office.Word.WordRangeProcessorBase)"/>
    public override bool Process(Range range, WordDocumentSelection selection)
    {
      SimpleRangeMatch match;

      if (_textItemType == SearchableTextItemType.Text)
      {
        // The unique lists exist only after AddTextItems or ClearTextItems has run; before that
        // this would fail on a null list.
        if (_uniqueTextItems.Count > 0)
        {
          match = FindFirstTextMatch(range);

          if (match != null)
          {
            // The previous match range is released before it is replaced so its COM reference is
            // not leaked.
            if (_firstMatchRange != null)
            {
              JaldeNia.Office.OfficeHelpers.ReleaseComObject(_firstMatchRange);
              _firstMatchRange = null;
            }
            _firstMatchTextItem = null;

            _firstMatchRange = match.Range;
            _firstMatchTextItem = match.SearchItem as SimpleFormattableTextItem;
            return true;
          }
        }
      }
      else if (_textItemType == SearchableTextItemType.RegularExpression)
      {
        if (_hasValidRegex)
        {
          match = FindFirstRegexMatchInParagraph(range);

          if (match != null)
          {
            if (_firstMatchRange != null)
            {
              JaldeNia.Office.OfficeHelpers.ReleaseComObject(_firstMatchRange);
              _firstMatchRange = null;
            }
            _firstMatchTextItem = null;

            _firstMatchRange = match.Range;
            _firstMatchTextItem = match.SearchItem as SimpleFormattableTextItem;
            return true;
          }
        }
      }

      return false;
    }

    private SimpleRangeMatch FindFirstTextMatch(Range range)
    {
      List<SimpleRangeMatch> matches = new List<SimpleRangeMatch>();
      var processResult = 0;
      Range matchRange = null;

      // Each text item searches its own duplicate of the range, so the caller's range is never
      // moved or collapsed by Find; the duplicate is released after each item and the finally
      // block releases it if an item throws.
      try
      {
        // Set match range and all possible matches for all text items.
        foreach (var findItem in _uniqueTextItems.Where(si =>
        {
          return ((si != null) && (si.Error == null));
        }))
        {
          // Check if the process has been cancelled.
          if (IsCancelled)
          {
            ReleaseAllMatches(matches);
            return null;
          }

          matchRange = range.Duplicate;
          try
          {
            if (FindFirstTextMatchForTextItem(findItem.TextItem, matches, matchRange))
            {
              processResult += 1;
            }
          }
          catch (Exception ex)
          {
            // Only known Word Find syntax and length errors are recorded on the item and skipped;
            // any other exception ends the whole search for this range.
            if (!HandleFindError(ex, findItem))
            {
              throw;
            }
          }

          JaldeNia.Office.OfficeHelpers.ReleaseComObject(matchRange);
          matchRange = null;

          if (IsProgressObjectEnabled())
            _progressObject.Increment();
        }
      }
      finally
      {
        if (matchRange != null)
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(matchRange);
      }

      // Sorting matches.
      if (matches.Count > 1)
      {
        // After sorting, index 0 holds the earliest match; every other range is released below so
        // only the returned match still owns a COM object.
        matches.Sort(MatchedTextRangeInfoHelpers.CompareMatches);
      }

      // Check if the process has been cancelled.
      if (IsCancelled)
      {
        ReleaseAllMatches(matches);
        return null;
      }

      // Return found match if found one.
      if (matches.Count > 0)
      {
        SimpleRangeMatch firstMatch = matches[0];
        if (matches.Count > 1)
        {
          SimpleRangeMatch rangeMatch;
          for (int i = 1; i < matches.Count; i++)
          {
            rangeMatch = matches[i];
            if (rangeMatch.Range != null)
            {
              JaldeNia.Office.OfficeHelpers.ReleaseComObject(rangeMatch.Range);
              rangeMatch.Range = null;
            }
          }
        }
        return firstMatch;
      }
      else
      {
        return null;
      }
    }

    private void ReleaseAllMatches(List<SimpleRangeMatch> matches)
    {
      if (matches == null)
        return;

      foreach (var match in matches)
      {
        if (match.Range != null)
        {
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(match.Range);
          match.Range = null;
        }
      }
    }

    private bool FindFirstTextMatchForTextItem(SimpleFormattableTextItem item, List<SimpleRangeMatch> matches, Range range)
    {
      // The end is saved before collapsing because Find moves the range onto each hit; a hit
      // ending past this value lies outside the searched range.
      int rangeEnd = range.End;

      // Collapse found range of document search to start.
      range.Collapse(Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseStart);

      var find = range.Find;
      if (find == null)
        return false;
      var matchFound = false;

      try
      {
        // Apply settings to Find object for given text item.
        find.ClearAllFuzzyOptions();
        find.ClearFormatting();
        find.Forward = true;
        // wdFindStop keeps Find from wrapping back to the document start, which would otherwise
        // report matches before the searched range.
        find.Wrap = Microsoft.Office.Interop.Word.WdFindWrap.wdFindStop;

        if (item.UseWordWildcardsSearchEnabled)
        {
          // Word wildcard mode does not allow whole-word matching, and wildcard patterns are case
          // sensitive by themselves, so both options are switched off here.
          find.MatchWildcards = true;
          find.MatchWholeWord = false;
          find.MatchCase = false;
        }
        else
        {
          find.MatchWildcards = false;
          find.MatchWholeWord = item.FindWholeWordsSearchEnabled;
          find.MatchCase = item.CaseSensitiveSearchEnabled;
        }
        find.Text = item.FindText;

        // Loop until cancel execution, no further match
        // or a match found after the end of searched range.
        for (var keepLooping = true; keepLooping; )
        {
          // Check if the process has been cancelled.
          if (IsCancelled)
            break;

          find.Execute(
            Replace: Microsoft.Office.Interop.Word.WdReplace.wdReplaceNone
            );

          // Stop the loop if a match was not found.
          if (find.Found == false)
            break;

          // Stop the loop if found after searched text,
          // otherwise following processing would be useless.
          if (range.End > rangeEnd)
            break;

          // Add match if its range isn't empty.
          if (!string.IsNullOrEmpty(range.Text))
          {
            // Save information of possible match.
            SimpleRangeMatch item1 = new SimpleRangeMatch();

            item1.Range = range.Duplicate;
            item1.MatchStart = range.Start;
            item1.MatchEnd = range.End;
            item1.SearchItem = item;
            item1.IsValid = true;
            matches.Add(item1);
            matchFound = true;
            // Only the first nonempty hit per item is kept; the earliest over all items is chosen
            // later by sorting.
            break;
          }
          else if ((range.End < range.Start) || (range.End < 0))
          {
            // Finish the loop if there is End less than Start
            // or End below zero.
            break;
          }
          else if (range.Start != range.End)
          {
            // An empty-text hit that still spans characters is skipped by moving past it; if the
            // collapse does not advance, the loop stops to avoid running forever.
            int oldEnd;

            // Collapse current range to end to continue searching after it.
            oldEnd = range.End;
            range.Collapse(Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseEnd);

            // Finish the loop if the collapse failed (this prevents an infinite loop).
            if (range.Start < oldEnd)
              break;
          }
          else // range.Start == range.End
          {
            // Finish the loop if there is an empty range.
            break;
          }
        } // for (var keepLooping = true; keepLooping; )
      }
      finally
      {
        JaldeNia.Office.OfficeHelpers.ReleaseComObject(find);
      }

      return matchFound;
    }

    private SimpleRangeMatch FindFirstRegexMatchInParagraph(Range paraRange)
    {
      // For optimization purposes field of this local object
      // is initialized only if there is first match found
      // in any matching regular expression for paragraph text.
      // Otherwise the object is just null.
      List<SimpleRangeMatch> matches = null;
      SimpleRangeMatch firstMatch = null;
      string text = paraRange.Text;

      // Remove final auxiliary chars from paragraph's text.
      WordHelpers.ParagraphTextRemoveFinalAuxiliaryChars(ref text);

      if (!string.IsNullOrWhiteSpace(text))
      {
        foreach (var findItem in _uniqueRegexItems.Where(si =>
        {
          return ((si != null) && (si.Error == null)
            && (si.CompiledRegex != null));
        }))
        {
          // Check if the process has been cancelled.
          if (IsCancelled)
          {
            return null;
          }

          Match match = findItem.CompiledRegex.Match(text);
          if (match.Success)
          {
            SimpleRangeMatch item = null;

            // A group index greater than zero asks for that group's span; an unmatched or empty
            // group gives no match for this item.
            if (findItem.TextItem.RegexCapturingGroupIndex > 0)
            {
              if (match.Groups.Count > findItem.TextItem.RegexCapturingGroupIndex)
              {
                Group findGroup = match.Groups[findItem.TextItem.RegexCapturingGroupIndex];
                if (findGroup.Success && !string.IsNullOrEmpty(findGroup.Value))
                {
                  item = new SimpleRangeMatch()
                  {
                    MatchStart = findGroup.Index,
                    MatchEnd = findGroup.Index + findGroup.Length - 1,
                    MatchText = findGroup.Value,
                    SearchItem = findItem.TextItem,
                    IsValid = true
                  };
                }
              }
              else
              {
                item = new SimpleRangeMatch()
                {
                  MatchStart = match.Index,
                  MatchEnd = match.Index + match.Length - 1,
                  MatchText = match.Value,
                  SearchItem = findItem.TextItem,
                  IsValid = true
                };
              }
            }
            else
            {
              item = new SimpleRangeMatch()
              {
                MatchStart = match.Index,
                MatchEnd = match.Index + match.Length - 1,
                MatchText = match.Value,
                SearchItem = findItem.TextItem,
                IsValid = true
              };
            }

            if (item != null)
            {
              if (matches == null)
                matches = new List<SimpleRangeMatch>();

              matches.Add(item);
            }
          }
        }

        if ((matches != null) && (matches.Count > 0))
        {
          // Sort and filter regular expression matches to get
          // a collection of valid and ordered regular expression matches.
          SimpleRangeMatchHelpers.SortAndFilterRegexMatches(matches);

          // Prepare a collection of matches to process.
          List<IMatchedTextRangeInfo> matchesToProcess = new List<IMatchedTextRangeInfo>(1);

          // Add first match from collection of valid ordered regular expression matches
          // for further processing (as an IMatchedTextRangeInfo object).
          matchesToProcess.Add(matches[0]);

          // Find possible range and set it for required match item.
          ParagraphTextMatchToRangeTranslator.SetMatchRanges(
            paraRange,
            AppObject,
            _wordVersion,
            matchesToProcess,
            false,
            true);

          firstMatch = matches[0];
        } // If there are possible regex matches for paragraph text.
      } // If paragraph has text

      // Increment progress (if progress is enabled).
      if (IsProgressObjectEnabled())
        _progressObject.Increment();

      return firstMatch;
    }

    private void RecreateUniqueItemList()
    {
      // The lists are rebuilt only when both exist and a change has been flagged; AddTextItems
      // always sets that flag before calling here.
      if ((_uniqueTextItems != null)
        && (_uniqueRegexItems != null)
        && (_recreateTextItemList == false))
      {
        return;
      }

      _hasFailedItems = false;
      _hasValidRegex = false;

      _uniqueTextItems = new List<FindItem>(_textItems.Count);
      _uniqueRegexItems = new List<FindItem>(_textItems.Count);
      // Items are split by their own Type, not by TextItemType; anything that is not
      // RegularExpression goes to the plain text list.
      foreach (var item in _textItems)
      {
        if (item.Type == SearchableTextItemType.RegularExpression)
        {
          _uniqueRegexItems.Add(
            new FindItem()
            {
              TextItem = item
            });
        }
        else
        {
          _uniqueTextItems.Add(
            new FindItem()
            {
              TextItem = item
            });
        }
      }
      if (_uniqueTextItems.Count > 1)
      {
        // Sort unique text items
        // using search sort comparing of SimpleFormattableTextItem in order
        // to get effective removing of duplicates.
        _uniqueTextItems.Sort(
          delegate(FindItem item1, FindItem item2)
          {
            return item1.TextItem.SearchSortCompareTo(item2.TextItem);
          });
        // Within each run of equal items only the first is kept and the rest become null, so list
        // counts include the nulled duplicates and every reader must skip nulls.
        for (int i = 0; i < _uniqueTextItems.Count;)
        {
          FindItem item = _uniqueTextItems[i];
          int j = i;
          for (int k = i + 1; k < _uniqueTextItems.Count; ++k)
          {
            if (!item.TextItem.SearchSortIsEqualTo(_uniqueTextItems[k].TextItem))
              break;
            _uniqueTextItems[k] = null;
            j = k;
          }
          i = j + 1;
        }
      }
      if (_uniqueRegexItems.Count > 1)
      {
        // Sort unique regular expression items
        // using search sort comparing of SimpleFormattableTextItem in order
        // to get effective removing of duplicates.
        _uniqueRegexItems.Sort(
          delegate(FindItem item1, FindItem item2)
          {
            return item1.TextItem.SearchSortCompareTo(item2.TextItem);
          });
        for (int i = 0; i < _uniqueRegexItems.Count;)
        {
          FindItem item = _uniqueRegexItems[i];
          int j = i;
          for (int k = i + 1; k < _uniqueRegexItems.Count; ++k)
          {
            if (!item.TextItem.SearchSortIsEqualTo(_uniqueRegexItems[k].TextItem))
              break;
            _uniqueRegexItems[k] = null;
            j = k;
          }
          i = j + 1;
        }
      }

      // Trying to compile all possible regular expression items
      // and mark those that fail.
      foreach (var item in _uniqueRegexItems)
      {
        // Blank patterns are neither compiled nor marked as failed, so they are simply never
        // searched.
        if ((item != null) && !string.IsNullOrWhiteSpace(item.TextItem.FindText))
        {
          try
          {
            // Trying to compile.
            Regex compiledRegex = new Regex(
              item.TextItem.FindText,
              RegexOptions.Compiled
              | (!item.TextItem.CaseSensitiveSearchEnabled ? RegexOptions.IgnoreCase : RegexOptions.None)
              );
            item.CompiledRegex = compiledRegex;

            // A pattern that compiles counts as valid even if its group index is reset below.
            _hasValidRegex = true;

            // Check capture group index.
            if ((item.TextItem.RegexCapturingGroupIndex > 0)
              && (!compiledRegex.GetGroupNumbers().Any(groupIndex =>
              {
                return (groupIndex == item.TextItem.RegexCapturingGroupIndex);
              })))
            {
              // Reset to whole expression if something goes wrong.
              item.TextItem.RegexCapturingGroupIndex = 0;
            }
          }
          catch (ArgumentException)
          {
            _hasFailedItems = true;
            item.Error = new SearchItemError(SearchItemErrorType.RegexInvalid);
          }
        }
      }

      _recreateTextItemList = false;
    }

    private class FindItem
    {
      public SimpleFormattableTextItem TextItem { get; set; }

      /// <summary>
      /// Used for internal Regex compiled items,
      /// otherwise not used.
      /// </summary>
      public Regex CompiledRegex { get; set; }

      public SearchItemError Error { get; set; }
    }

    private bool HandleFindError(Exception ex, FindItem findItem)
    {
      if (ex == null)
        throw new ArgumentNullException("ex");
      if (findItem == null)
        throw new ArgumentNullException("findItem");

      System.Runtime.InteropServices.COMException comEx =
        ex as System.Runtime.InteropServices.COMException;

      if (comEx != null)
      {
        // These are Word COM error codes for invalid find text; each marks the item so it is
        // skipped in later searches.
        switch (comEx.ErrorCode)
        {
        case WordConstants.ErrorCodeFindWhatPatternMatchExpressionInvalid: // "Star (*) and question mark (?) wildcard characters must be at the beginning or end of a string",
        case WordConstants.ErrorCodeFindWhatRangeInvalid: // "Wildcards are not in VBA Syntax or syntax of version of Word prior to Word 97"
          findItem.Error = new SearchItemError(SearchItemErrorType.FindWhatInvalidSyntax);

          // Set flag of failed items (to show error dialog after a long process).
          _hasFailedItems = true;
          return true; // Error handled

        case WordConstants.ErrorCodeFindWhatTooLong: // "Search text can contain no more than 255 characters",
          findItem.Error = new SearchItemError(SearchItemErrorType.FindWhatTooLong);

          // Set flag of failed items (to show error dialog after a long process).
          _hasFailedItems = true;
          return true; // Error handled
        }
      }

      // Error is not handled.
      return false;
    }
  } // class

  /// <summary>
  /// Represents a few helper functions for %SimpleFormattableTextItem queue list processing.
  /// </summary>
  internal static class HideUnhideHelpers
  {
    /// <summary>
    /// Gets path to configuration folder.
    /// </summary>
    /// <returns>
    /// Path of folder which contains configuration list files.
    /// </returns>
    /// <seealso cref="SimpleFormattableTextItemHelpers.GetListFolderPath"/>
    public static string GetConfigFolderPath()
    {
      return SimpleFormattableTextItemHelpers.GetListFolderPath();
    }
  } // class

  /// <summary>
  /// Base class for range processors
  /// performing hide/unhide operations.
  /// </summary>
  internal abstract class HideUnhideRangeProcessorBase : WordRangeProcessorBase
  {
    protected HiddenTextFormatting _hiddenTextFormatting = HiddenTextFormatting.HiddenFormatting;

    protected MultiStepProgress _progressObject;

    /// <summary>
    /// Gets or sets hidden text formatting type.
    /// </summary>
    public HiddenTextFormatting HiddenTextFormatting
    {
      get
      {
        return _hiddenTextFormatting;
      }
      set
      {
        if (!Enum.IsDefined(typeof(HiddenTextFormatting), value))
          throw new ArgumentOutOfRangeException("value");
        // None is a defined value but is not accepted, because a processor here must always hide
        // or unhide.
        if (value == HiddenTextFormatting.None)
          throw new ArgumentOutOfRangeException("value");

        _hiddenTextFormatting = value;
      }
    }

    /// <summary>
    /// Gets or sets progress object to update while processing.
    /// </summary>
    public MultiStepProgress ProgressObject
    {
      get
      {
        return _progressObject;
      }
      set
      {
        _progressObject = value;
      }
    }

    protected bool IsProgressObjectEnabled()
    {
      return _progressObject != null;
    }

    /// <summary>
    /// Unlocks all content controls for the specified range
    /// using late binding with reflection.
    /// </summary>
    /// <param name="range">
    /// Word range that contains a collection of content controls to unlock.
    /// </param>
    /// <param name="selection">
    /// Special object that helps to get information about current selection of Word document.
    /// This parameter is optional and can be null.
    /// </param>
    protected void InternalUnlockContentControls(Microsoft.Office.Interop.Word.Range range,
      WordDocumentSelection selection)
    {
      if (range == null)
        throw new ArgumentNullException("range");

      bool applyToSelection = (selection != null);

      object contentControls = null;
      object contentControl = null;
      try
      {
        // The content-control members are reached through reflection by name rather than typed
        // interop members.
        contentControls = range.GetType().InvokeMember(
          "ContentControls",
          System.Reflection.BindingFlags.GetProperty,
          null,
          range,
          null);
        if (contentControls == null)
          return;

        var contentControlsCount = contentControls.GetType().InvokeMember(
          "Count",
          System.Reflection.BindingFlags.GetProperty,
          null,
          contentControls,
          null);
        if (contentControlsCount == null)
          return;

        int count = (int)contentControlsCount;
        if (count == 0)
          return;

        // Word collections are 1-based, so the index runs from 1 through Count inclusive.
        for (int contentControlIndex = 1; contentControlIndex <= count; contentControlIndex++)
        {
          contentControl = contentControls.GetType().InvokeMember(
            "Item",
            System.Reflection.BindingFlags.InvokeMethod,
            null,
            contentControls,
            new object[] { contentControlIndex });

          if (contentControl != null)
          {
            try
            {
              bool applyToThisControl = true;

              if (applyToSelection)
              {
                // Check if Range property of current content control isn't in range
                // of selection. If it is we ignore threatment of this content control.
                //
                // Use wrapper "reflection trick"
                // in order to support both Office 2003 and 2007, 2010
                // without breaking ability to run as a 32 bit process
                // under 64 bit Windows 7.

                var innerContentControlRange = contentControl.GetType().InvokeMember(
                  "Range",
                  System.Reflection.BindingFlags.GetProperty,
                  null,
                  contentControl,
                  null);
                if (innerContentControlRange != null)
                {
                  bool inSelection;

                  applyToThisControl = selection.InSelection((Microsoft.Office.Interop.Word.Range)innerContentControlRange,
                    out inSelection);

                  // Check if selection state is unavailable at the moment
                  // and interrupt further range process in that case.
                  if (!inSelection)
                  {
                    break;
                  }
                }
              }

              if (applyToThisControl)
              {
                UnlockContentControl(contentControl);
              }
            }
            finally
            {
              // Each control is released right after use; the outer finally only covers a control
              // fetched just before an exception.
              JaldeNia.Office.OfficeHelpers.ReleaseComObject(contentControl);
              contentControl = null;
            }
          }
        }
      }
      finally
      {
        if (contentControl != null)
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(contentControl);
        if (contentControls != null)
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(contentControls);
      }
    }

    private void UnlockContentControl(object contentControl)
    {
      if (contentControl == null)
        return;

      // Setting LockContents to false lets the control's contents be reformatted, such as hidden
      // or shown.
      contentControl.GetType().InvokeMember(
        "LockContents",
        System.Reflection.BindingFlags.SetProperty,
        null,
        contentControl,
        new object[] { false });
    }
  } // class
} // namespace
