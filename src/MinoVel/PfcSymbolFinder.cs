/*
 * Finds zero-width non-joiner (U+200C) and zero-width space (U+200B) characters in a Word story
 * and turns each hit into a match object. ConfigureFromProfile must run first. It reads which of
 * the two checks are active and their default actions, and builds the set of characters that
 * Search looks for. Search walks a duplicate of the story from start to end, jumping to each next
 * target character, filtering by the optional selection and reporting progress on the way. Process
 * throws on every call.
 */
using static System.FormattableString;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Microsoft.Office.Interop.Word;

using JaldeNia.Office.Word;

namespace MinoVel
{
   //***********************************************************************
   /// <summary>
   ///   <para>Searches for zero-width non-joiners (ZWNJ) and
   ///   zero-width space (ZWSP) characters in a Word range.</para>
   /// </summary>
   //***********************************************************************
   internal class PfcSymbolFinder : PfcStoryRangeAnalyzerBase
   {
      //----------
      private Boolean _checkZwnj;
      private Boolean _checkZwsp;
      /// <summary>
      /// Seeded from the helper defaults in the constructor and replaced by ConfigureFromProfile;
      /// each new match starts with the matching action.
      /// </summary>
      private PfcDefaultZwnjAction _defaultZwnjAction;
      private PfcDefaultZwspAction _defaultZwspAction;
      /// <summary>
      /// The set of characters Search jumps to; it stays empty until ConfigureFromProfile enables
      /// at least one check.
      /// </summary>
      private String _symbolString = String.Empty;

      //----------
      public Boolean IsActivated
      {
         get { return _checkZwnj || _checkZwsp; }
      }

      //----------
      public PfcSymbolFinder(Application appObject, Int32 appVersion)
         : base(appObject, appVersion)
      {
         _defaultZwnjAction = PfcHelpers.GetZwnjCheckDefaultAction();
         _defaultZwspAction = PfcHelpers.GetZwspCheckDefaultAction();
      }

      //----------
      /// <summary>
      ///   <para>Validates itself. Use this before calling Process().</para>
      /// </summary>
      //----------
      public override Boolean Validate()
      {
         // False when neither check is active, the same case in which Search returns null.
         return IsActivated;
      }

      //----------
      public override void ConfigureFromProfile(PfcProfile profile)
      {
         if (profile == null)
         {
            throw new ArgumentNullException("profile");
         }

         // If the parameter object is missing or of another type, the helper default is used, so
         // an action from an earlier profile is not kept.
         PfcCheckSettings checkZwnj = profile.GetCheckSettings(PfcCheckType.ZeroWidthNonJoiners);
         _checkZwnj = checkZwnj.IsActive;
         PfcCheckParamsZwnj zwnjParams = checkZwnj.Parameters as PfcCheckParamsZwnj;
         if (zwnjParams != null)
         {
            _defaultZwnjAction = zwnjParams.DefaultAction;
         }
         else
         {
            _defaultZwnjAction = PfcHelpers.GetZwnjCheckDefaultAction();
         }

         PfcCheckSettings checkZwsp = profile.GetCheckSettings(PfcCheckType.ZeroWidthSpaces);
         _checkZwsp = checkZwsp.IsActive;
         PfcCheckParamsZwsp zwspParams = checkZwsp.Parameters as PfcCheckParamsZwsp;
         if (zwspParams != null)
         {
            _defaultZwspAction = zwspParams.DefaultAction;
         }
         else
         {
            _defaultZwspAction = PfcHelpers.GetZwspCheckDefaultAction();
         }

         // Rebuilt from scratch so that a profile disabling a check removes its character; with
         // both checks active, MoveStartUntil stops at whichever character comes first.
         _symbolString = String.Empty;          // Reset before configuring.
         if (_checkZwnj)
         {
            _symbolString += "\u200C";
         }
         if (_checkZwsp)
         {
            _symbolString += "\u200B";
         }
      }

      //----------
      public override Boolean Process(Range range, WordDocumentSelection selection)
      {
         // Matches come only from Search, so this override throws on every call.
         throw new InvalidOperationException("PfcSymbolFinder should be used by calling Search method.");
      }

      //----------
      public List<IPfcMatch> Search(Range storyRange, WordDocumentSelection selection, Int32 storyIndex)
      {
         if (storyRange == null)
         {
            throw new ArgumentNullException("storyRange");
         }

         // Returns null rather than an empty list when no check is active, so callers must handle
         // both.
         if (_symbolString == String.Empty)  // These are saved in config, validated when saved
         {
            return null;
         }
         List<IPfcMatch> matches = new List<IPfcMatch>();
         if (IsProgressObjectEnabled())
         {
            // Progress is counted in character positions: the story's end position is the step
            // total, and each hit advances progress to its own end.
            _progressObject.SetCurrentStepTotal(storyRange.End);
            _progressObject.SetOptimumStepNotificationSize();
         }

         Boolean hasSelection = selection != null;
         Range storyClone = null;
         try
         {
            storyClone = storyRange.Duplicate;
            // Hidden text and field codes are left out of Text; collapsing to the start gives an
            // empty range from which each jump begins.
            storyClone.ChangeRangeTextRetrievalOptions(includeHiddenText: false, includeFieldCodes: false);
            storyClone.Collapse(WdCollapseDirection.wdCollapseStart);
            Int32 moveResult = 0;
            while (true)
            {
               if (IsCancelled)
               {
                  break;
               }

               // Only the start moves forward, to the next character in the set; a zero result is
               // treated as no further symbol and ends the loop at the bottom check.
               moveResult = storyClone.MoveStartUntil(_symbolString);
               if (moveResult != 0)
               {
                  if (IsProgressObjectEnabled())
                  {
                     _progressObject.IncrementUpTo(storyClone.End);
                  }

                  // Stretches the range over the found character; zero means the story end was
                  // reached, so the loop stops.
                  moveResult = storyClone.MoveEnd(WdUnits.wdCharacter, 1);
                  if (moveResult == 0)
                  {
                     break;
                  }

                  Boolean inRange = true;
                  if (hasSelection)
                  {
                     Boolean symbolInRange;
                     // The return value decides whether this hit is kept, while a false out flag
                     // ends the whole search because no later hit is expected inside the
                     // selection.
                     inRange = selection.InSelection(storyClone, out symbolInRange);
                     if (!symbolInRange)
                     {
                        break;          // No need to search further
                     }
                  }

                  if (inRange)
                  {
                     String activeText = storyClone.Text;
                     // Only a one-character range is reported, and its character decides between a
                     // ZWSP and a ZWNJ match with the matching default action.
                     Char startChar = activeText.Length > 0 ? activeText[0] : '\0';
                     if (activeText.Length == 1)
                     {
                        Range fullRange = null;
                        IPfcMatch match = null;
                        if (startChar == '\u200B')
                        {
                           fullRange = storyClone.Duplicate;
                           if (fullRange != null)
                           {
                              // Both range arguments are fresh duplicates, so the match shares
                              // nothing with storyClone, which keeps moving and is released below.
                              match = new PfcMatchZwsp(fullRange, storyClone.Duplicate, _defaultZwspAction, storyIndex);
                           }
                        }
                        else if (startChar == '\u200C')
                        {
                           fullRange = storyClone.Duplicate;
                           if (fullRange != null)
                           {
                              match = new PfcMatchZwnj(fullRange, storyClone.Duplicate, _defaultZwnjAction, storyIndex);
                           }
                        }
                        if (match != null)
                        {
                           matches.Add(match);
                        }
                     }
                  }
                  // The next jump starts just after the found character.
                  storyClone.Collapse(WdCollapseDirection.wdCollapseEnd);
               }

               // After a hit, moveResult holds the positive MoveEnd result, so the loop goes on;
               // it is zero only when MoveStartUntil found nothing.
               if (moveResult <= 0) break;
            }
         }
         finally
         {
            if (storyClone != null)
            {
               // storyClone is a COM object created here and is released on every exit path,
               // including cancellation and exceptions.
               JaldeNia.Office.OfficeHelpers.ReleaseComObject(storyClone);
            }
         }

         if (IsProgressObjectEnabled())
         {
            // Completes the step even after cancellation or an early stop, then moves progress on
            // to the next step.
            _progressObject.IncrementToEnd();
            _progressObject.NextStep();
         }
         return matches;
      }
   }
}
