/*
 * Wraps one Word TOC field reported as a false table of contents. It holds the field itself and a
 * text snapshot of the field's result, taken once in the constructor. The checker reads
 * Description, Certainty and the option list for display, then calls Update with the chosen
 * option. Update first confirms through VerifyMatchRange that the field is still a live Word
 * object, and then either unlinks the field or highlights its result. GetUpdateInfo hands out a
 * duplicate of the result range for range correction. After an unlink or ReleaseComObjects, Update
 * returns Fail for any option other than Ignore.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MinoVel
{
    /// <summary>
    /// Represents a "false table of contents - i.e. a TOC field that has been manually updated
    /// so that the Table of Contents is not up-to-date with the content it's supposed to reference.
    /// </summary>
    internal class PfcMatchFalseToc : PfcMatchBase
    {
        /// <summary>
        /// Cap on description characters. Longer result text is cut to this many characters and
        /// followed by one ellipsis character, so the description is at most 501 characters long.
        /// </summary>
        private const int MaxRetrievedTextLength = 500;
        /// <summary>
        /// Chosen by the caller and only read in DefaultModificationOption, where it is mapped to a
        /// library option.
        /// </summary>
        private PfcDefaultFalseTocAction _defaultAction;
        /// <summary>
        /// The Word field this match refers to. It is set to null after an Unlink in Update or
        /// after a successful ReleaseComObjects, and Update checks for that null before any
        /// non-Ignore option.
        /// </summary>
        private Microsoft.Office.Interop.Word.Field _tocField;
        private string _descriptionText;
        private bool _hasHyperlinkFields;
        private bool _hasPageRefFields;

        /// <summary>
        /// Initializes a new instance of the <see cref="PfcMatchFalseToc"/> class.
        /// </summary>
        /// <param name="tocField">Range object representing an entire false TOC field.</param>
        /// <param name="defaultAction">The default action for this match.</param>
        /// <param name="hasHyperlinkFields">Specifies whether the false TOC also has hyperlink fields.</param>
        /// <param name="hasPageRefFields">Specifies whether the false TOC also has page number reference fields.</param>
        public PfcMatchFalseToc(Microsoft.Office.Interop.Word.Field tocField, PfcDefaultFalseTocAction defaultAction, bool hasHyperlinkFields, bool hasPageRefFields)
        {
            _tocField = tocField;
            _defaultAction = defaultAction;
            _hasHyperlinkFields = hasHyperlinkFields;
            _hasPageRefFields = hasPageRefFields;
            
            // False TOC matches carry a fixed story index of zero rather than one passed in by the
            // caller.
            StoryIndex = 0;
            Microsoft.Office.Interop.Word.Range tocFieldResult = null;
            try
            {
                // Result returns a Range wrapper, which the finally block releases on every path,
                // including the two early returns below.
                tocFieldResult = _tocField.Result;
                string workingRangeText = tocFieldResult.Text;
                if (string.IsNullOrEmpty(workingRangeText))
                {
                    this._descriptionText = string.Empty;
                    return;
                }
                
                // Example: a 620-character result becomes its first 500 characters plus the
                // ellipsis, 501 characters in all.
                if (workingRangeText.Length > MaxRetrievedTextLength)
                {
                    this._descriptionText = workingRangeText.Substring(0, MaxRetrievedTextLength) + "…"; // Unicode Character 'HORIZONTAL ELLIPSIS' (U+2026)
                    return;
                }
                
                this._descriptionText = workingRangeText;
            }
            finally
            {
                if (tocFieldResult != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(tocFieldResult);
                }
            }
        }

        public Microsoft.Office.Interop.Word.Field TocField
        {
            get { return _tocField; }
        }

        public override Microsoft.Office.Interop.Word.Range WorkingRange
        {
            get
            {
                if (_tocField == null)
                {
                    return null;
                }
                // Each read asks Word for the field's result range again, and this getter does not
                // release that range.
                return _tocField.Result;
            }
        }

        public override JaldeNia.RangeOffsets SortingRangeOffsets
        {
            get { return new JaldeNia.RangeOffsets(0, 0); }
        }

        public override PfcCheckType CheckType
        {
            get { return PfcCheckType.FalseTocs; }
        }

        public override string Description
        {
            get { return _descriptionText; }
        }

        /// <summary>
        /// Builds a fresh list on each call, in the order convert to text, highlight, ignore.
        /// Callers can change the returned list without affecting other matches.
        /// </summary>
        public static List<PfcMatchModificationOption> GetModificationOptions()
        {
            // First option - convert to text
            // Second option - highlight in color
            // Third option - leave as is
            List<PfcMatchModificationOption> options = new List<PfcMatchModificationOption>
            {
                PfcModificationOptionLibrary.Instance.StandardOptionConvertToText,
                PfcModificationOptionLibrary.Instance.StandardOptionHighlightInColor,
                PfcModificationOptionLibrary.Instance.StandardOptionIgnore
            };
            return options;
        }

        public override List<PfcMatchModificationOption> ModificationOptions
        {
            get
            {
                return GetModificationOptions();
            }
        }

        public override PfcMatchModificationOption DefaultModificationOption
        {
            get
            {
                // Maps the configured default action onto a library option. Any value other than
                // the three checked falls back to Ignore.
                if (_defaultAction == PfcDefaultFalseTocAction.Ignore)
                {
                    return PfcModificationOptionLibrary.Instance.StandardOptionIgnore;
                }
                
                if (_defaultAction == PfcDefaultFalseTocAction.Highlight)
                {
                    return PfcModificationOptionLibrary.Instance.StandardOptionHighlightInColor;
                }
                
                if (_defaultAction == PfcDefaultFalseTocAction.ConvertToText)
                {
                    return PfcModificationOptionLibrary.Instance.StandardOptionConvertToText;
                }
                
                return PfcModificationOptionLibrary.Instance.StandardOptionIgnore;
            }
        }

        public override PfcMatchVerificationResult VerifyMatchRange(Microsoft.Office.Interop.Word.Application app)
        {
            if (app == null)
            {
                throw new System.ArgumentNullException("app");
            }
            // IsObjectValid reports whether the field still exists in the document. A field that
            // no longer exists yields RangeInvalid, and no other check is made.
            if (!app.IsObjectValid[_tocField])
            {
                return PfcMatchVerificationResult.RangeInvalid;
            }

            return PfcMatchVerificationResult.OK;
        }

        
        public override byte Certainty
        {
            get
            {
                // A declared hyperlink field doesn't always mean a false table of contents,
                // so the certainty is always 50.
                return 50;
            }
        }

        public override PfcMatchUpdateResponse Update(Microsoft.Office.Interop.Word.Application app, PfcMatchUpdateOptions options)
        {
            if (app == null)
            {
                throw new System.ArgumentNullException("app");
            }
            
            // We check for no modification early, because we know that we don't have to verify the field
            if (options.UpdateOption == PfcMatchModificationOption.STANDARD_OPT_ID_IGNORE)
            {
                // Ignore returns NoChange even when the field has already been unlinked or
                // released.
                return PfcMatchUpdateResponse.NoChange;
            }
            
            // After an unlink or ReleaseComObjects the field is null, so every option except
            // Ignore ends here with Fail.
            if (_tocField == null)
            {
                return PfcMatchUpdateResponse.Fail;
            }
            
            PfcMatchVerificationResult verifyResult = VerifyMatchRange(app);
            if (verifyResult != PfcMatchVerificationResult.OK)
            {
                // A field that no longer exists maps to RangeInvalid. Any other non-OK
                // verification result is reported as RangeModified.
                if (verifyResult == PfcMatchVerificationResult.RangeInvalid)
                {
                    return PfcMatchUpdateResponse.RangeInvalid;
                }
                // If the verifyResult says RangeDamaged, it should be resolved by the range correction process.
                return PfcMatchUpdateResponse.RangeModified;
            }
            
            // Option id 1041 calls Word's Unlink, which replaces the field with its current result
            // as plain text. The reference is then cleared because that field no longer exists.
            if (options.UpdateOption == 1041)
            {
                _tocField.Unlink();
                _tocField = null;
                
                return PfcMatchUpdateResponse.OK;
            }
            
            if (options.UpdateOption == PfcMatchModificationOption.STANDARD_OPT_ID_HIGHLIGHT_COLOR)
            {
                
                // The color comes from the false TOC check parameters. When those parameters are
                // missing, or the color is wdNoHighlight, nothing is changed, yet the update still
                // reports OK.
                PfcCheckParamsFalseTocs extraParams = options.ExtraOptions as PfcCheckParamsFalseTocs;
                if (extraParams != null)
                {
                    Microsoft.Office.Interop.Word.WdColorIndex highlightColor = (Microsoft.Office.Interop.Word.WdColorIndex)extraParams.HighlightColor;
                    if (highlightColor != Microsoft.Office.Interop.Word.WdColorIndex.wdNoHighlight)
                    {
                        Microsoft.Office.Interop.Word.Range tocFieldResult = null;
                        try
                        {
                            // The result range is released in finally, whether HighlightRange
                            // returns or throws.
                            tocFieldResult = _tocField.Result;
                            HighlightRange(tocFieldResult, highlightColor);
                        }
                        finally
                        {
                            if (tocFieldResult != null)
                            {
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(tocFieldResult);
                            }
                        }
                    }
                }
                
                
                return PfcMatchUpdateResponse.OK;
            }

            // Any option id other than Ignore, 1041 and the highlight option falls through to
            // Fail.
            return PfcMatchUpdateResponse.Fail;
        }
        
        public override JaldeNia.Office.Word.RangeCorrectionInfo GetUpdateInfo(Microsoft.Office.Interop.Word.Application app, int option)
        {
            if (app == null)
            {
                throw new System.ArgumentNullException("app");
            }
            
            // Returns null instead of correction info whenever the field can no longer be
            // verified.
            PfcMatchVerificationResult verifyResult = VerifyMatchRange(app);
            if (verifyResult != PfcMatchVerificationResult.OK)
            {
                return null;
            }
            
            Microsoft.Office.Interop.Word.Range tocFieldResult = null;
            try
            {
                tocFieldResult = _tocField.Result;
                // Duplicate gives a separate Range object, so the returned info stays usable after
                // tocFieldResult is released below. Its Text is captured at this moment.
                Microsoft.Office.Interop.Word.Range rngCopy = tocFieldResult.Duplicate;
                
                return new JaldeNia.Office.Word.RangeCorrectionInfo(rngCopy, rngCopy.Text);
            }
            finally
            {
                if (tocFieldResult != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(tocFieldResult);
                }
            }
        }
        
        
        public override void ReleaseComObjects()
        {
            if (this._tocField != null)
            {
                try
                {
                    // The field reference is cleared only when the release succeeds. If the
                    // release throws ArgumentException, the field stays set.
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(this._tocField);
                    this._tocField = null;
                }
                catch (System.ArgumentException)
                {
                    // It seems some COM wrappers can be released multiple times from different threads, so release exceptions can be ignored...
                }
            }
        }

        public override bool IsRangeProtectable()
        {
            // No need to protect ranges for this match type
            return false;
        }
    }
}
