/*
 * Finds tab characters in a Word story and reports each run of tabs and adjacent spaces as a match
 * that describes its surroundings. ConfigureFromProfile must run first to enable the check and set
 * the default action. Search jumps from tab to tab in a duplicate of the story and skips tabs
 * outside the selection or within the bounds from GetTocToaBounds. It hands every other tab to
 * GetTabSequenceInfo, which finds the run's extent, whether it starts or ends a line, and whether
 * it is valid. For valid runs, IsPrecededByPotentialBullet and
 * ExpandRangeAndCheckWhetherFollowedByProperCase inspect the text on each side, and two reporting
 * flags are set.
 */
using static System.FormattableString;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.InteropServices;

using Microsoft.Office.Interop.Word;

using JaldeNia.DataStructures.RangeTree;
using JaldeNia.Office.Word;
using JaldeNia.Strings;

//***********************************************************************
/// <summary>
///   <para>Searches for tabs in a range.</para>
/// </summary>
//***********************************************************************
namespace MinoVel
{
   using RangeTree = RangeTree<Int32, TextBounds>;

   [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is like the PfcSymbolFinder which has the same problem.")]
   internal sealed class PfcTabFinder : PfcStoryRangeAnalyzerBase
   {
      /// <summary>
      /// The most spaces allowed on each side of a tab run that sits between words; a third leading
      /// or trailing space makes the run invalid. A run that ends its line has no limit.
      /// </summary>
      private const int MaxAdjacentSpaces = 2;
      /// <summary>
      /// The most characters IsPrecededByPotentialBullet walks back over; a 16th non-break
      /// character gives false.
      /// </summary>
      private const int MaxBulletLength = 15;

      //----------
      private struct TabSequenceInfo
      {
         /// <summary>
         /// Start and End span the whole run, including extra tabs and counted spaces; End is also
         /// where Search resumes.
         /// </summary>
         public Int32 Start { get; set; }
         public Int32 End { get; set; }
         public Int32 LeadingSpaceCount { get; set; }
         public Int32 TrailingSpaceCount { get; set; }
         /// <summary>
         /// Counts the first tab plus every extra tab after it, so a built value is at least 1.
         /// </summary>
         public Int32 TabCount { get; set; }
         public Boolean AtEndOfLine { get; set; }
         public Boolean AtStartOfLine { get; set; }
         /// <summary>
         /// False when a run between words contains an extra tab or more than two spaces before or
         /// after it.
         /// </summary>
         public Boolean IsValid { get; set; }
      }

      //----------
      private Boolean _checkTabs;
      /// <summary>
      /// Seeded from the helper default and replaced by ConfigureFromProfile; every match starts
      /// with it.
      /// </summary>
      private PfcDefaultTabAction _defaultTabAction;
      /// <summary>
      /// Holds only a tab when the check is active and is empty otherwise, in which case Search
      /// returns null.
      /// </summary>
      private String _symbolString = String.Empty;

      //----------
      public Boolean IsActivated
      {
         get { return _checkTabs; }
      }

      //----------
      public PfcTabFinder(Application appObject, Int32 appVersion)
         : base(appObject, appVersion)
      {
         _defaultTabAction = PfcHelpers.GetTabsCheckDefaultAction();
      }

      //----------
      /// <summary>
      ///   <para>Validates itself. Use this before calling Process().</para>
      /// </summary>
      //----------
      public override Boolean Validate()
      {
         return IsActivated;
      }

      //----------
      public override void ConfigureFromProfile(PfcProfile profile)
      {
         if (profile == null)
         {
            throw new ArgumentNullException("profile");
         }

         PfcCheckSettings checkTabs = profile.GetCheckSettings(PfcCheckType.TabCharacters);
         _checkTabs = checkTabs.IsActive;
         PfcCheckParamsTabs tabParams = checkTabs.Parameters as PfcCheckParamsTabs;
         if (tabParams != null)
         {
            _defaultTabAction = tabParams.DefaultAction;
         }
         else
         {
            _defaultTabAction = PfcHelpers.GetTabsCheckDefaultAction();
         }

         _symbolString = String.Empty;         // Reset before configuring.
         if (_checkTabs)
         {
            _symbolString += "\t";
         }
      }

      //----------
      public override Boolean Process(Range range, WordDocumentSelection selection)
      {
         throw new InvalidOperationException("PfcTabFinder should be used by calling Search method.");
      }

      //---------- MACRO RELATED/ADDITIONAL STUFF

      // These are for reporting. Logically it makes no sense to have this
      // stuff in this class, but that's how the macro did it.
      public Boolean HasTabsAtEndOfLines { get; set; }
      /// <summary>
      /// Search only ever sets these to true and this class never clears them, so they accumulate
      /// over every Search call until a caller resets them.
      /// </summary>
      public Boolean HasTabsBetweenWords { get; set; }


      //----------
      public List<IPfcMatch> Search(Range storyRange, WordDocumentSelection selection, Int32 storyIndex)
      {
         if (storyRange == null)
         {
            throw new ArgumentNullException("storyRange");
         }

         // Null rather than an empty list when the check is inactive.
         if (_symbolString == String.Empty)   // These are saved in config, validated when saved
         {
            return null;
         }

         List<IPfcMatch> matches = new List<IPfcMatch>();
         if (IsProgressObjectEnabled())
         {
            _progressObject.SetCurrentStepTotal(storyRange.End);
            _progressObject.SetOptimumStepNotificationSize();
         }

         // Built once per story before scanning; tabs whose positions fall within these bounds are
         // not reported.
         RangeTree tocToaBounds = GetTocToaBounds(storyRange);

         Boolean hasSelection = selection != null;
         // Starts true so that without a selection the stop check after each hit never fires; with
         // a selection, InSelection updates it, and a false value ends the search after the
         // current hit.
         Boolean tabInSelection = true;
         Range storyClone = null;
         try
         {
            storyClone = storyRange.Duplicate;
            storyClone.ChangeRangeTextRetrievalOptions(includeHiddenText: false, includeFieldCodes: false);
            storyClone.Collapse(WdCollapseDirection.wdCollapseStart);
            Int32 moveResult = 0;
            while (true)
            {
               if (IsCancelled)
               {
                  break;
               }

               // Only the start moves, to the next tab; zero ends the loop at the bottom check.
               moveResult = storyClone.MoveStartUntil(_symbolString);
               if (moveResult != 0)
               {
                  if (IsProgressObjectEnabled())
                  {
                     _progressObject.IncrementUpTo(storyClone.End);
                  }

                  // Covers the tab; zero means the story end was reached.
                  moveResult = storyClone.MoveEnd(WdUnits.wdCharacter, 1);
                  if (moveResult == 0)
                  {
                     break;
                  }

                  Boolean inRange = true;
                  if (hasSelection)
                  {
                     inRange = selection.InSelection(storyClone, out tabInSelection);
                  }
                  // A tab within the bounds from GetTocToaBounds is dropped even when it lies
                  // inside the selection.
                  if (inRange && IsRangeInBounds(storyClone, tocToaBounds))
                  {
                     inRange = false;
                  }

                  // A range whose Text is not exactly one character is not analysed, and the
                  // search resumes at its end.
                  if (inRange && storyClone.Text.Length == 1)
                  {
                     TabSequenceInfo tsi = GetTabSequenceInfo(storyClone, selection);
                     if (tsi.IsValid)
                     {
                        Boolean followedByProperCase = false;
                        Boolean precededByPotentialBullet = false;

                        //------------------------------
                        // DATA COLLECTION FOR MACRO REPORTS
                        //------------------------------
                        if (tsi.AtEndOfLine)
                        {
                           HasTabsAtEndOfLines = true;
                        }
                        else
                        {
                           HasTabsBetweenWords = true;
                        }

                        //------------------------------
                        Range fullRange = storyClone.Duplicate;
                        // The match covers the whole run: in "a \t b" it spans the space, the tab
                        // and the space, with one leading and one trailing space.
                        fullRange.SetRange(tsi.Start, tsi.End);
                        // Bullet detection runs only when text precedes the run on its line, and
                        // the proper-case check only when text follows it.
                        if (!tsi.AtStartOfLine)
                        {
                           precededByPotentialBullet = IsPrecededByPotentialBullet(fullRange);
                        }
                        if (!tsi.AtEndOfLine)
                        {
                           Range followingTextRange = null;
                           try
                           {
                              followingTextRange = storyClone.Duplicate;
                              // An empty range at the run's end; the check stretches it over the
                              // next word, and it is released right after.
                              followingTextRange.SetRange(tsi.End, tsi.End);
                              followedByProperCase = ExpandRangeAndCheckWhetherFollowedByProperCase(followingTextRange);
                           }
                           finally
                           {
                              if (followingTextRange != null)
                              {
                                 JaldeNia.Office.OfficeHelpers.ReleaseComObject(followingTextRange);
                              }
                           }
                        }
                        // fullRange is passed to the match and is not released here; the space
                        // count passed is leading plus trailing spaces.
                        PfcMatchTab match = new PfcMatchTab(fullRange, fullRange.Duplicate, _defaultTabAction, precededByPotentialBullet,
                           followedByProperCase, tsi.AtEndOfLine, tsi.AtStartOfLine, tsi.TabCount, tsi.LeadingSpaceCount + tsi.TrailingSpaceCount, storyIndex);
                        matches.Add(match);
                     }
                     // Resumes after the whole run, valid or not, so extra tabs in a run are never
                     // reported on their own: in "a\t\tb" the run is invalid and both tabs are
                     // skipped.
                     storyClone.SetRange(tsi.End, tsi.End);
                  }
                  storyClone.Collapse(WdCollapseDirection.wdCollapseEnd);
               }

               if (hasSelection && !tabInSelection)
               {
                  break;
               }

               if (moveResult <= 0) break;
            }
         }
         finally
         {
            if (storyClone != null)
            {
               JaldeNia.Office.OfficeHelpers.ReleaseComObject(storyClone);
            }
         }

         if (IsProgressObjectEnabled())
         {
            _progressObject.IncrementToEnd();
            _progressObject.NextStep();
         }

         return matches;
      }

      private Boolean IsPrecededByPotentialBullet(Range tabRange)
      {
         Range bullet = null;
         try
         {
            bullet = tabRange.Duplicate;
            bullet.Collapse(WdCollapseDirection.wdCollapseStart);

            Int32 moveResult = 0;
            Int32 count = 0;
            do
            {
               moveResult = bullet.MoveStart(WdUnits.wdCharacter, -1);
               if (moveResult < 0)
               {
                  count++;

                  String text = bullet.Text;
                  if (String.IsNullOrEmpty(text))
                  {
                     return false;
                  }

                  Char startChar = text[0];
                  if (startChar == '\r' ||
                      startChar == '\f' ||
                      startChar == '\u000E' ||
                      startChar == '\a' ||
                      startChar == '\v')
                  {
                     // Break found: the range becomes an empty point just after it, the start of
                     // the candidate bullet text.
                     bullet.SetRange(bullet.End, bullet.End);
                     break;
                  }
                  else if (startChar == '\u0002')
                  {
                     return false;
                  }
                  else if (startChar == '/')
                  {
                     // A '/' with an inline shape is accepted only directly before the run, and
                     // then the answer depends only on what precedes that character, without the
                     // bullet test; any other '/' gives false.
                     if (bullet.RangeHasInlineShapes())
                     {
                        if (count == 1)
                        {
                           return IsRangePrecededByBreakOrStoryStart(bullet);
                        }
                        else
                        {
                           return false;
                        }
                     }
                     else
                     {
                        return false;
                     }
                  }
                  else if (bullet.Start + 1 != bullet.End && bullet.RangeHasFields())
                  {
                     // The step covered more than one position and contains a field.
                     return false;
                  }
                  else if (StringHelpers.IsSpace(startChar, false))
                  {
                     return false;
                  }
                  else if (count > PfcTabFinder.MaxBulletLength)
                  {
                     // count includes the character just passed, so a 16th non-break character
                     // stops the walk.
                     return false;
                  }
                  bullet.Collapse(WdCollapseDirection.wdCollapseStart);
               }
            } while (moveResult < 0);

            // count is zero only when the run already starts the story; otherwise the range is
            // stretched from the line or story start to the run's start.
            if (count > 0)
            {
               bullet.End = tabRange.Start;
               return bullet.IsPotentialBulletRange(AppObject);
            }
         }
         finally
         {
            if (bullet != null)
            {
               JaldeNia.Office.OfficeHelpers.ReleaseComObject(bullet);
            }
         }
         return false;
      }

      /// <summary>
      /// True when the character before the range is a line or paragraph break, or when there is
      /// none because the range starts the story; false when that character's text is empty.
      /// </summary>
      private Boolean IsRangePrecededByBreakOrStoryStart(Range range)
      {
         Range parent = null;
         try
         {
            parent = range.Duplicate;
            parent.Collapse(WdCollapseDirection.wdCollapseStart);
            Int32 moveResult = parent.MoveStart(WdUnits.wdCharacter, -1);
            if (moveResult < 0)
            {
               String text = parent.Text;
               if (String.IsNullOrEmpty(text))
               {
                  return false;
               }

               Char startChar = text[0];
               return (startChar == '\r' ||
                  startChar == '\f' ||
                  startChar == '\u000E' ||
                  startChar == '\a' ||
                  startChar == '\v');
            }
            else
            {
               return true;
            }
         }
         finally
         {
            if (parent != null)
            {
               JaldeNia.Office.OfficeHelpers.ReleaseComObject(parent);
            }
         }
      }

      /// <summary>
      /// Stretches the given range, which the caller owns and releases, over the next word. It
      /// reports whether that word starts with an uppercase or titlecase letter followed by a
      /// lowercase letter or by nothing. A leading '/' with an inline shape is skipped by reading
      /// the word after it. For example, "Name" gives true, "NAME" gives false, and a text of just
      /// "A" gives true.
      /// </summary>
      private Boolean ExpandRangeAndCheckWhetherFollowedByProperCase(Range range)
      {
         if (range.MoveEnd(WdUnits.wdWord, 1) == 0)
         {
            return false;
         }
         // Set after the word move so that Text leaves out hidden text and field codes.
         range.ChangeRangeTextRetrievalOptions(includeHiddenText: false, includeFieldCodes: false);
         String followingText = range.Text;
         if (String.IsNullOrEmpty(followingText))
         {
            return false;
         }
         if (followingText[0] == '/')
         {
            if (range.RangeHasInlineShapes())
            {
               range.Collapse(WdCollapseDirection.wdCollapseEnd);
               if (range.MoveEnd(WdUnits.wdWord, 1) == 0)
               {
                  return false;
               }
               followingText = range.Text;
               if (String.IsNullOrEmpty(followingText))
               {
                  return false;
               }
            }
            else
            {
               return false;
            }
         }
         UnicodeCategory category = Char.GetUnicodeCategory(followingText[0]);
         switch (category)
         {
            case UnicodeCategory.UppercaseLetter:
            case UnicodeCategory.TitlecaseLetter:
               // Text elements group a letter with its combining marks, so the second element
               // tested is the next visible character rather than a mark.
               TextElementEnumerator enumerator = StringInfo.GetTextElementEnumerator(followingText);
               Boolean isProperCase = (enumerator.MoveNext());         // Uppercase E1
               if (!isProperCase)
               {                  // No text after tab
                  return false;
               }
               if (!enumerator.MoveNext())
               {                     // E1 is all we have
                  return true;
               }
               return Char.GetUnicodeCategory(enumerator.GetTextElement()[0]) == UnicodeCategory.LowercaseLetter;

            default:
               break;
         }
         return false;
      }

      //----------
      /// <summary>
      /// <para>Finds start and end of contiguous control chars, which can have spaces in between.</para>
      /// </summary>
      //----------
      private TabSequenceInfo GetTabSequenceInfo(Range tabRange, WordDocumentSelection selection)
      {
         // The forward scan runs first, then the backward scan. Each stops at a selection
         // boundary, at a step spanning more than one position, or at non-space text.
         Int32 tabSeqStart = tabRange.Start;
         Int32 tabSeqEnd = tabRange.End;
         Boolean isValidSeq = true;
         Int32 tabCount = 0;
         Int32 trailingSpaceCount = 0;
         Boolean atEndOfLine = false;

         Boolean atStartOfLine = false;
         Int32 leadingSpaceCount = 0;
         Boolean r;
         Boolean hasSelection = selection != null;

         Range expander = null;
         try
         {
            expander = tabRange.Duplicate;
            expander.Collapse(WdCollapseDirection.wdCollapseEnd);

            Int32 moveResult = 0;
            do
            {
               // Extra tabs and spaces stretch the run; a break character, or the story end when
               // MoveEnd returns 0, marks the run as ending its line.
               moveResult = expander.MoveEnd(WdUnits.wdCharacter, 1);
               if (moveResult > 0)
               {
                  if (hasSelection && !selection.InSelection(expander, out r))
                  {
                     break;
                  }

                  if (expander.Start + 1 != expander.End)
                  {
                     break;   // No more characters
                  }

                  String text = expander.Text;
                  if (String.IsNullOrEmpty(text))
                  {
                     break;   // No more characters
                  }

                  Char c = text[0];
                  if (c == '\t')
                  {                  // We have more than one adjacent tab
                     tabSeqEnd = expander.End;
                     tabCount++;
                  }
                  else if (StringHelpers.IsSpace(c, false))
                  {                 // We have adjacent tabs and spaces; only keep it if spaces <= 2
                     tabSeqEnd = expander.End;
                     trailingSpaceCount++;
                  }
                  else if (c == '\r' || c == '\f' || c == '\u000E' ||
                     c == '\a' || c == '\v')
                  {                  // Tab at end of line
                     atEndOfLine = true;
                     break;
                  }
                  else            // We have adjacent tabs and something else
                  {
                     break;
                  }
                  expander.Collapse(WdCollapseDirection.wdCollapseEnd);
               }
               else
               {
                  // No character is left in the story, so the run ends its line, and because
                  // moveResult is 0 the loop exits.
                  atEndOfLine = true;
               }

            } while (moveResult > 0);
         }
         finally
         {
            if (expander != null)
            {
               JaldeNia.Office.OfficeHelpers.ReleaseComObject(expander);
            }
         }

         // Only runs between words are limited: "a\t\tb" and "a\t   b" are invalid, while two tabs
         // before a paragraph mark stay valid.
         if (!atEndOfLine)
         {
            if (tabCount > 0 || trailingSpaceCount > MaxAdjacentSpaces)
            {
               isValidSeq = false;
            }
         }

         // Check leading spaces (space(s) before tab(s))
         if (isValidSeq)
         {
            Int32 moveResult = 0;
            // Reset because the first finally already released it; if Duplicate throws, the
            // finally below must not release the old object again.
            expander = null;
            try
            {
               expander = tabRange.Duplicate;
               expander.Collapse(WdCollapseDirection.wdCollapseStart);
               do
               {
                  moveResult = expander.MoveStart(WdUnits.wdCharacter, -1);

                  if (moveResult < 0)
                  {
                     Boolean lastUsed;

                     if (hasSelection)
                     {
                        if (!selection.InSelection(expander, out lastUsed))
                        {
                           break;
                        }
                     }

                     if (expander.Start + 1 != expander.End)
                     {
                        break;   // No more characters
                     }

                     String text = expander.Text;
                     if (String.IsNullOrEmpty(text))
                     {
                        break;   // No more characters
                     }

                     Char c = text[0];
                     if (StringHelpers.IsSpace(c, false))
                     {
                        // Checked before counting, so a third leading space before a run between
                        // words makes it invalid; a run that ends its line accepts any number.
                        if (!atEndOfLine && leadingSpaceCount == MaxAdjacentSpaces)
                        {
                           // A leading space exceeded the max, don't include the range
                           isValidSeq = false;
                           break;
                        }
                        tabSeqStart = expander.Start;
                        leadingSpaceCount++;
                     }
                     else if (c == '\r' || c == '\f' || c == '\u000E' ||
                              c == '\a' || c == '\v')   // Reached start of line
                     {
                        atStartOfLine = true;
                        break;
                     }
                     else            // Reached other text
                     {
                        break;
                     }
                     expander.Collapse(WdCollapseDirection.wdCollapseStart);
                  }
                  else
                  {
                     // The story start with no break before the run also counts as the start of a
                     // line.
                     atStartOfLine = true;
                  }

               } while (moveResult < 0);
            }
            finally
            {
               if (expander != null)
               {
                  JaldeNia.Office.OfficeHelpers.ReleaseComObject(expander);
               }
            }
         }

         // TabCount adds the tab Search found to the extras found ahead of it. For an invalid run
         // the backward scan is skipped or cut short, so Start and LeadingSpaceCount only matter
         // when IsValid is true; Search then uses only End.
         TabSequenceInfo tsi = new TabSequenceInfo
         {
            Start = tabSeqStart,
            End = tabSeqEnd,
            IsValid = isValidSeq,
            AtEndOfLine = atEndOfLine,
            AtStartOfLine = atStartOfLine,
            LeadingSpaceCount = leadingSpaceCount,
            TabCount = 1 + tabCount,
            TrailingSpaceCount = trailingSpaceCount
         };
         return tsi;
      }
   }
}
