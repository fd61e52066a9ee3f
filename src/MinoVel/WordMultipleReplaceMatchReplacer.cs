/*
 * Carries out one match's text replacement or formatting inside a Word document. Replace first
 * computes the replacement text, using the custom-formatting variant when custom options are set.
 * InternalReplace then confirms the range still exists and still holds the matched text. Next it
 * decides whether text must change and which formatting and highlight apply, and refuses ranges
 * that overlap fields. The work is then routed to ReplaceOne, to
 * ReplaceUsingInternalReplacementMethod or to ApplyFormattingToRange. AppObject, Scope,
 * CustomReplacementOptions and MinimizeReplacedTextLength must be set before Replace is called,
 * since the Word calls depend on them.
 */
using JaldeNia.Office.Word;
using WdColorIndex = Microsoft.Office.Interop.Word.WdColorIndex;

namespace MinoVel {

   /// <summary>
   ///   Represents a class that performs a single replacement where matches are <see cref="WordMultipleReplaceRangeMatch"/> instances.
   /// </summary>
   internal class WordMultipleReplaceMatchReplacer {
      private WordMultipleReplaceCustomReplaceSettings _customReplacementOptions;
      /// <summary>
      /// Kept in step with _customReplacementOptions by the property setter; it is true exactly
      /// when options are non-null.
      /// </summary>
      private bool _useCustomReplacementOptions;
      private WordMultipleReplaceMatchProcessorScope _scope;
      private Microsoft.Office.Interop.Word.Application _appObject;


      /// <summary>
      ///   Gets or sets a value that specifies the scope of the process object which this instance will execute.
      /// </summary>
      /// <value>
      ///   The scope.
      /// </value>
      public WordMultipleReplaceMatchProcessorScope Scope {
         get { return _scope; }
         set {
            var isDefined = System.Enum.IsDefined(typeof(WordMultipleReplaceMatchProcessorScope), value);
            if (!isDefined) {
               throw new System.ArgumentOutOfRangeException("value");
            }
            this._scope = value;
         }
      }

      /// <summary>
      /// Gets or sets the custom replacement options.
      /// </summary>
      /// <value>
      /// The custom replacement options.
      /// </value>
      public WordMultipleReplaceCustomReplaceSettings CustomReplacementOptions {
         get { return _customReplacementOptions; }
         set {
            _customReplacementOptions = value;
            // Assigning null switches off the custom path everywhere in this class, not just the
            // stored options.
            _useCustomReplacementOptions = _customReplacementOptions != null;
         }
      }

      /// <summary>
      /// Gets or sets the application object.
      /// </summary>
      /// <value>
      /// The application object.
      /// </value>
      public Microsoft.Office.Interop.Word.Application AppObject {
         get { return _appObject; }
         set { _appObject = value; }
      }

      /// <summary>
      /// Gets or sets a value that indicates whether to minimize the length of the modified text during replacements.
      /// </summary>
      /// <value>
      /// <c>true</c> if the length of the modified text should be minimized during replacements; otherwise, <c>false</c>.
      /// </value>
      /// <remarks>
      /// When enabled, this option minimizes the length of the replacement text by reducing unnecessary modifications, 
      /// which can be useful for certain formats such as HTML to avoid issues with deleted <c>&lt;a&gt;</c> tags.
      /// </remarks>
      public bool MinimizeReplacedTextLength { get; set; }

      ///  <summary>
      /// Replaces the specified instance.
      ///  </summary>
      ///  <param name="match">The match.</param>
      ///  <param name="customReplacementText">The custom replacement text.</param>
      /// <returns>
      ///   A <see cref="WordMultipleReplaceMatchReplacementResult"/> value that indicates the result.
      /// </returns>
      public WordMultipleReplaceMatchReplacementResult Replace(WordMultipleReplaceRangeMatch match, string customReplacementText = null) {
         // A null match throws here, whereas InternalReplace reports Failure for the same input.
         if (match == null) {
            throw new System.ArgumentNullException("match");
         }
         // Search items that are not WordMultipleReplaceTextItem get Failure before any
         // replacement text is computed.
         var item = match.SearchItem as WordMultipleReplaceTextItem;
         if (item == null) {
            return WordMultipleReplaceMatchReplacementResult.Failure;
         }
         string replacementText;
         bool hasPotentialFieldContent;
         if (_useCustomReplacementOptions) {
            WordFindReplaceFontFormatting newFormatting;
            WdColorIndex? newHighlightColor;

            // The custom new formatting and highlight are resolved here only so the text helper
            // can take them into account. InternalReplace resolves them again for the formatting
            // it applies.
            WordMultipleReplaceCustomReplaceSettingsHelpers.GetNewFormatting(_customReplacementOptions, item, out newFormatting, out newHighlightColor);

            replacementText = WordMultipleReplaceRangeMatchHelpers.GetReplacementTextForCustomFormatting(match, _appObject, newFormatting, newHighlightColor, customReplacementText, out hasPotentialFieldContent);
         } else {
            // Both helpers also report through hasPotentialFieldContent whether the text may carry
            // field content.
            replacementText = WordMultipleReplaceRangeMatchHelpers.GetReplacementText(match, _appObject, customReplacementText, out hasPotentialFieldContent);
         }
         try {
            // The field-content flag is passed as doNotReplaceText, so when it is set the range
            // text stays as it is and only formatting or highlighting can change. Supplying custom
            // text marks the text as user text, which changes case handling downstream.
            return InternalReplace(match, replacementText, hasPotentialFieldContent, customReplacementText != null);
         } catch (System.Runtime.InteropServices.COMException) {
            return WordMultipleReplaceMatchReplacementResult.Failure;
         }
      }

      ///  <summary>
      /// Replaces the specified instance.
      ///  </summary>
      ///  <param name="match">The match.</param>
      ///  <param name="replacementText">The replacement text.</param>
      ///  <param name="doNotReplaceText">if set to <see langword="true" /> the text is not replaced but the formatting may be applied.</param>
      ///  <param name="isUserReplacementText">if set to <see langword="true" /> the replacement text comes from the user.</param>
      /// <returns>
      ///   A <see cref="WordMultipleReplaceMatchReplacementResult"/> value that indicates the result.
      /// </returns>
      private WordMultipleReplaceMatchReplacementResult InternalReplace(WordMultipleReplaceRangeMatch match, string replacementText, bool doNotReplaceText = false, bool isUserReplacementText = false) {
         if (match == null) {
            return WordMultipleReplaceMatchReplacementResult.Failure;
         }
         // IsObjectValid detects a range that Word has invalidated, for example because an earlier
         // replacement removed it. This result is counted as a range mismatch.
         if (match.Range == null || !this._appObject.IsObjectValid[match.Range]) {
            return WordMultipleReplaceMatchReplacementResult.RangeDeleted;
         }

         var item = match.SearchItem as WordMultipleReplaceTextItem;
         if (item == null) {
            return WordMultipleReplaceMatchReplacementResult.Failure;
         }
         // Compares the range's current text with the text recorded at search time, so that a
         // match altered by earlier edits is never overwritten.
         if (!JaldeNia.Office.Word.WordHelpers.RangeTextEquals(match.Range, match.MatchText)) {
            return WordMultipleReplaceMatchReplacementResult.RangeChanged;
         }
         // Text is replaced only when it is not suppressed and the helper finds the range text
         // should change.
         var replaceText = !doNotReplaceText && WordMultipleReplaceTextItemHelpers.ShouldReplaceRangeText(item, replacementText, match.Range.Text);
         WdColorIndex? newHighlightColor;
         newHighlightColor = null;
         WordFindReplaceFontFormatting newFormatting = null;
         // An empty replacement forces a replacement (a deletion) unless suppressed, and skips
         // resolving formatting because no text would remain to format.
         if (string.IsNullOrEmpty(replacementText) && !doNotReplaceText) {
            replaceText = true;
         } else if (_useCustomReplacementOptions) {
            WordMultipleReplaceCustomReplaceSettingsHelpers.GetNewFormatting(_customReplacementOptions, item, out newFormatting, out newHighlightColor);
         } else {
            if (item.HasReplacementFormatting) {
               newFormatting = item.ReplacementFormatting;
            }
            if (item.HighlightColor != WdColorIndex.wdNoHighlight) {
               newHighlightColor = item.HighlightColor;
            }
         }
         // With no text change, no formatting and no highlight, nothing is touched and the caller
         // counts it as skipped.
         if (!replaceText && newFormatting == null && !newHighlightColor.HasValue) {
            return WordMultipleReplaceMatchReplacementResult.SkippedNoChange;
         }

         // Plain text items may take the ReplaceOne path; other item types always replace through
         // the internal method.
         if (item.Type == SearchableTextItemType.Text) {
            if (replaceText) {
               var appendFormatting = true;
               // This applies only in Selected scope with non-empty user text. If adapting that
               // text to the found text's case would change it, appendFormatting becomes false and
               // the internal method is used instead. With Mixed case, or when adaptation leaves
               // the string unchanged, ReplaceOne is kept.
               if (this.Scope == WordMultipleReplaceMatchProcessorScope.Selected) {
                  if (isUserReplacementText && !string.IsNullOrEmpty(replacementText)) {
                     var foundRangeCase = JaldeNia.Office.Word.WordRangeReplacer.GetFoundTextCase(match.MatchText);
                     if (foundRangeCase != JaldeNia.Office.Word.WordFoundRangeReplacementCase.Mixed) {
                        var ajustedReplacementText = AppFindReplaceHelpers.AdaptReplacementTextCaseWithSpecialCodes(replacementText, foundRangeCase);
                        if (ajustedReplacementText != replacementText) {
                           appendFormatting = false;
                        }
                     }
                  }
               }
               // The range contains fields and is not itself a field (an always-visible field does
               // not count as one). Such a range is skipped before any edit, so field structure is
               // left alone.
               if (JaldeNia.Office.Word.WordFieldHelpers.RangeGetInternalFieldInfo(match.Range) != JaldeNia.Office.Word.WordRangeInternalFieldResult.NoInternalFields
                  && !JaldeNia.Office.Word.WordFieldHelpers.RangeIsFieldExceptAlwaysVisibleField(match.Range)) {
                  return WordMultipleReplaceMatchReplacementResult.SkippedFieldOverlap;
               }
               if (appendFormatting) {
                  // Passing true with a possibly null newFormatting leaves the choice of
                  // formatting to ReplaceOne.
                  var replaceResult = WordMultipleReplaceTextItemHelpers.ReplaceOne(item, match.Range, replacementText, useCustomReplacementFormatting: true, customReplacementFormatting: newFormatting);
                  // Highlighting is applied only after a successful replacement and only if text
                  // remains; an empty range has nothing to highlight.
                  if (replaceResult && newHighlightColor.HasValue && !string.IsNullOrEmpty(match.Range.Text)) {
                     match.Range.HighlightColorIndex = newHighlightColor.Value;
                  }
                  if (!replaceResult) {
                     return WordMultipleReplaceMatchReplacementResult.Failure;
                  }
                  return WordMultipleReplaceMatchReplacementResult.Success;
               }
               // Case adaptation applies only to text that is not user text, for items searched
               // without case sensitivity, and only when the found text's case is not Mixed.
               if (!isUserReplacementText && !item.CaseSensitiveSearchEnabled) {
                  var varCase2 = JaldeNia.Office.Word.WordRangeReplacer.GetFoundTextCase(match.MatchText);
                  if (varCase2 != JaldeNia.Office.Word.WordFoundRangeReplacementCase.Mixed) {
                     replacementText = AppFindReplaceHelpers.AdaptReplacementTextCaseWithSpecialCodes(replacementText, varCase2);
                  }
               }
               return ReplaceUsingInternalReplacementMethod(match, replacementText, newFormatting, newHighlightColor);
            }
            // The item needs no text change, so only the resolved formatting and highlight are
            // applied.
            return ApplyFormattingToRange(match, newFormatting, newHighlightColor);

         } else if (replaceText) {
            if (JaldeNia.Office.Word.WordFieldHelpers.RangeGetInternalFieldInfo(match.Range) != JaldeNia.Office.Word.WordRangeInternalFieldResult.NoInternalFields
               && !JaldeNia.Office.Word.WordFieldHelpers.RangeIsFieldExceptAlwaysVisibleField(match.Range)) {
               return WordMultipleReplaceMatchReplacementResult.SkippedFieldOverlap;
            }
            // Uses the same case rule as the text-item branch above.
            if (!isUserReplacementText && !item.CaseSensitiveSearchEnabled) {
               var varCase2 = JaldeNia.Office.Word.WordRangeReplacer.GetFoundTextCase(match.MatchText);
               if (varCase2 != JaldeNia.Office.Word.WordFoundRangeReplacementCase.Mixed) {
                  replacementText = AppFindReplaceHelpers.AdaptReplacementTextCaseWithSpecialCodes(replacementText, varCase2);
               }
            }
            return ReplaceUsingInternalReplacementMethod(match, replacementText, newFormatting, newHighlightColor);
         }

         // Non-text items with no text change fall through to formatting only.
         return ApplyFormattingToRange(match, newFormatting, newHighlightColor);
      }

      /// <summary>
      ///   Replaces using internal replacement method.
      /// </summary>
      /// <param name="match">The match.</param>
      /// <param name="replacementText">The replacement text.</param>
      /// <param name="newFormatting">The new formatting.</param>
      /// <param name="newHighlightColor">Color of the new highlight.</param>
      /// <returns></returns>
      private WordMultipleReplaceMatchReplacementResult ReplaceUsingInternalReplacementMethod(WordMultipleReplaceRangeMatch match, string replacementText, WordFindReplaceFontFormatting newFormatting, WdColorIndex? newHighlightColor) {
         bool replaceResult;
         WordProtectedRange protectedStartRange = null;
         WordProtectedRange protectedEndRange = null;
         Microsoft.Office.Interop.Word.Range rangeForReplace = null;
         bool rangeIsFieldResult = false;
         try {
            // Two markers are created around the match and collapsed to points. After the
            // replacement, their positions are read to reset match.Range to the span the new text
            // occupies.
            protectedStartRange = new WordProtectedRange(match.Range, 1, 0);
            protectedStartRange.CollapseToStart();
            protectedEndRange = new WordProtectedRange(match.Range, 0, 1);
            protectedEndRange.CollapseToEnd();
            // For a field range, a duplicate shrunk by ShrinkRangeToFieldResult is edited, so
            // match.Range itself is not narrowed. The duplicate is released in the finally block.
            if (JaldeNia.Office.Word.WordFieldHelpers.RangeIsFieldExceptAlwaysVisibleField(match.Range)) {
               rangeForReplace = match.Range.Duplicate;
               JaldeNia.Office.Word.WordFieldHelpers.ShrinkRangeToFieldResult(rangeForReplace);
               rangeIsFieldResult = true;
            } else {
               rangeForReplace = match.Range;
            }
            // ReplaceRangeWithFormatting is used when MinimizeReplacedTextLength is true and
            // ReplaceRangeFully otherwise. Either way, special replacement sequences are first
            // converted to literal text.
            if (this.MinimizeReplacedTextLength) {
               replaceResult = JaldeNia.Office.Word.WordRangeReplacer.ReplaceRangeWithFormatting(rangeForReplace, AppFindReplaceHelpers.ConvertSpecialReplacementSequencesToText(replacementText));
            } else {
               replaceResult = JaldeNia.Office.Word.WordRangeReplacer.ReplaceRangeFully(rangeForReplace, AppFindReplaceHelpers.ConvertSpecialReplacementSequencesToText(replacementText));
            }
            // Formatting runs only after a successful replacement. The markers are released first
            // and match.Range is reset between them, so the formatting covers the new text rather
            // than the old bounds.
            if ((replaceResult) && ((newFormatting != null) || (newHighlightColor != null))) {
               protectedStartRange.Unprotect();
               protectedEndRange.Unprotect();
               match.Range.SetRange(protectedStartRange.Range.Start, protectedEndRange.Range.End);
               return ApplyFormattingToRange(match, newFormatting, newHighlightColor);
            }
         } finally {
            if (protectedStartRange != null) {
               protectedStartRange.Dispose();
            }
            if (protectedEndRange != null) {
               protectedEndRange.Dispose();
            }
            // Only the duplicate created for a field is released; match.Range belongs to the
            // caller and is left alone.
            if ((rangeIsFieldResult) && (rangeForReplace != null)) {
               JaldeNia.Office.OfficeHelpers.ReleaseComObject(rangeForReplace);
            }
         }
         // Reached when no formatting was requested or when the replacement failed.
         return replaceResult ? WordMultipleReplaceMatchReplacementResult.Success : WordMultipleReplaceMatchReplacementResult.Failure;
      }

      /// <summary>
      /// Applies the formatting to range.
      /// </summary>
      /// <param name="match">The match.</param>
      /// <param name="newFormatting">The new formatting.</param>
      /// <param name="newHighlightColor">Color of the new highlight.</param>
      /// <returns></returns>
      private WordMultipleReplaceMatchReplacementResult ApplyFormattingToRange(WordMultipleReplaceRangeMatch match, WordFindReplaceFontFormatting newFormatting, WdColorIndex? newHighlightColor) {
         if (newFormatting != null) {
            // An empty range (for example, after replacing with an empty string) gets Failure
            // instead of formatting.
            if (string.IsNullOrEmpty(match.Range.Text)) {
               return WordMultipleReplaceMatchReplacementResult.Failure;
            }
            newFormatting.ApplyFormatting(match.Range);
         }
         // The text is checked again because formatting may have been applied just before; a
         // failure here returns after that formatting already took effect.
         if (newHighlightColor != null) {
            if (string.IsNullOrEmpty(match.Range.Text)) {
               return WordMultipleReplaceMatchReplacementResult.Failure;
            }
            match.Range.HighlightColorIndex = newHighlightColor.Value;
         }
         return WordMultipleReplaceMatchReplacementResult.Success;
      }
   }
}
