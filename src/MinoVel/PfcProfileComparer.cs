namespace MinoVel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// This class implements a comparer for the Preflight-Checker Tool's profile objects.
    /// </summary>
    internal class PfcProfileComparer
    {
        /// <summary>
        /// Compares the settings within two <see cref="PfcProfile"/> objects deeply.
        /// </summary>
        /// <param name="profile1">The first object to compare against.</param>
        /// <param name="profile2">The second object to compare against.</param>
        /// <returns>True if the <see cref="PfcProfile"/> objects contain the same values.</returns>
        /// <remarks>Note that this method does not care about profile name or IDs. It only compares settings.</remarks>
        public bool Equal(PfcProfile profile1, PfcProfile profile2)
        {
            // A null on either side counts as unequal, even when both are null.
            if (profile1 == null || profile2 == null)
            {
                // There's no reason a real profile should ever be null!
                return false;
            }

            // Order each profile's settings by check type so that we get an apples-to-apples comparison
            List<PfcCheckSettings> settings1 = profile1.GetAllSettings().OrderBy(this.GetCheckSettingSortingKey).ToList();
            List<PfcCheckSettings> settings2 = profile2.GetAllSettings().OrderBy(this.GetCheckSettingSortingKey).ToList();

            // Different entry counts, for example when the repository supplied a check to one
            // profile and not the other, make the profiles unequal without looking at any
            // settings.
            if (settings1.Count != settings2.Count)
            {
                return false;
            }

            // Given that the Count is the same, we can just have one loop iterator instead of dual enumerators, but it's conceptually similar
            for (int i = 0; i < settings1.Count; i++)
            {
                PfcCheckSettings settingObj1 = settings1[i];
                PfcCheckSettings settingObj2 = settings2[i];

                // The active flag is compared before the check object, so two entries that differ
                // only in activity are rejected early.
                if (settingObj1.IsActive != settingObj2.IsActive)
                {
                    return false;
                }

                // A settings entry without a check object cannot be matched by type, so it makes
                // the profiles unequal.
                if (settingObj1.CheckObject == null || settingObj2.CheckObject == null)
                {
                    // There's no reason a real profile should ever have a null check object!
                    return false;
                }

                PfcCheckType type = settingObj1.CheckObject.Type;

                // This will also serve as a check that the check type is in the other setting object!
                if (type != settingObj2.CheckObject.Type)
                {
                    return false;
                }

                // Each case casts both parameter objects to the class expected for that check. A
                // cast that fails gives null, just like missing parameters.
                switch (type)
                {
                    case PfcCheckType.TabCharacters:
                        PfcCheckParamsTabs params1 = settingObj1.Parameters as PfcCheckParamsTabs;
                        PfcCheckParamsTabs params2 = settingObj2.Parameters as PfcCheckParamsTabs;

                        // Two null parameter sets count as equal. Null on one side only is
                        // unequal; when only the second is null, the result depends on that
                        // class's Equals.
                        if (params1 != null)
                        {
                            if (!params1.Equals(params2))
                            {
                                return false;
                            }
                        }
                        else if (params2 != null)
                        {
                            return false;
                        }

                        break;
                    case PfcCheckType.ZeroWidthNonJoiners:
                        PfcCheckParamsZwnj zwnjParams1 = settingObj1.Parameters as PfcCheckParamsZwnj;
                        PfcCheckParamsZwnj zwnjParams2 = settingObj2.Parameters as PfcCheckParamsZwnj;
                        if (zwnjParams1 != null)
                        {
                            if (!zwnjParams1.Equals(zwnjParams2))
                            {
                                return false;
                            }
                        }
                        else if (zwnjParams2 != null)
                        {
                            return false;
                        }

                        break;
                    case PfcCheckType.ZeroWidthSpaces:
                        PfcCheckParamsZwsp zwspParams1 = settingObj1.Parameters as PfcCheckParamsZwsp;
                        PfcCheckParamsZwsp zwspParams2 = settingObj2.Parameters as PfcCheckParamsZwsp;
                        if (zwspParams1 != null)
                        {
                            if (!zwspParams1.Equals(zwspParams2))
                            {
                                return false;
                            }
                        }
                        else if (zwspParams2 != null)
                        {
                            return false;
                        }

                        break;
                    case PfcCheckType.HiddenText:
                        PfcCheckParamsHiddenText htParams1 = settingObj1.Parameters as PfcCheckParamsHiddenText;
                        PfcCheckParamsHiddenText htParams2 = settingObj2.Parameters as PfcCheckParamsHiddenText;
                        if (htParams1 != null)
                        {
                            if (!htParams1.Equals(htParams2))
                            {
                                return false;
                            }
                        }
                        else if (htParams2 != null)
                        {
                            return false;
                        }

                        break;
                    case PfcCheckType.HighlightedText:
                        PfcCheckParamsHighlightedText hlParams1 = settingObj1.Parameters as PfcCheckParamsHighlightedText;
                        PfcCheckParamsHighlightedText hlParams2 = settingObj2.Parameters as PfcCheckParamsHighlightedText;
                        if (hlParams1 != null)
                        {
                            if (!hlParams1.Equals(hlParams2))
                            {
                                return false;
                            }
                        }
                        else if (hlParams2 != null)
                        {
                            return false;
                        }

                        break;
                    case PfcCheckType.OptionalHyphens:
                        PfcCheckParamsOptionalHyphens ohParams1 = settingObj1.Parameters as PfcCheckParamsOptionalHyphens;
                        PfcCheckParamsOptionalHyphens ohParams2 = settingObj2.Parameters as PfcCheckParamsOptionalHyphens;
                        if (ohParams1 != null)
                        {
                            if (!ohParams1.Equals(ohParams2))
                            {
                                return false;
                            }
                        }
                        else if (ohParams2 != null)
                        {
                            return false;
                        }

                        break;
                    case PfcCheckType.ParagraphFormatVariations:
                        PfcCheckParamsVarParas vpParams1 = settingObj1.Parameters as PfcCheckParamsVarParas;
                        PfcCheckParamsVarParas vpParams2 = settingObj2.Parameters as PfcCheckParamsVarParas;
                        if (vpParams1 != null)
                        {
                            if (!vpParams1.Equals(vpParams2))
                            {
                                return false;
                            }
                        }
                        else if (vpParams2 != null)
                        {
                            return false;
                        }

                        break;
                    case PfcCheckType.FalseTocs:
                        PfcCheckParamsFalseTocs toParams1 = settingObj1.Parameters as PfcCheckParamsFalseTocs;
                        PfcCheckParamsFalseTocs toParams2 = settingObj2.Parameters as PfcCheckParamsFalseTocs;
                        if (toParams1 != null)
                        {
                            if (!toParams1.Equals(toParams2))
                            {
                                return false;
                            }
                        }
                        else if (toParams2 != null)
                        {
                            return false;
                        }

                        break;
                    case PfcCheckType.ExcessiveSpaces:
                        PfcCheckParamsExcessiveSpaces esParams1 = settingObj1.Parameters as PfcCheckParamsExcessiveSpaces;
                        PfcCheckParamsExcessiveSpaces esParams2 = settingObj2.Parameters as PfcCheckParamsExcessiveSpaces;
                        if (esParams1 != null)
                        {
                            if (!esParams1.Equals(esParams2))
                            {
                                return false;
                            }
                        }
                        else if (esParams2 != null)
                        {
                            return false;
                        }

                        break;
                    case PfcCheckType.RedundantBookmarks:
                        PfcCheckParamsRedundantBookmarks rbParams1 = settingObj1.Parameters as PfcCheckParamsRedundantBookmarks;
                        PfcCheckParamsRedundantBookmarks rbParams2 = settingObj2.Parameters as PfcCheckParamsRedundantBookmarks;
                        if (rbParams1 != null)
                        {
                            if (!rbParams1.Equals(rbParams2))
                            {
                                return false;
                            }
                        }
                        else if (rbParams2 != null)
                        {
                            return false;
                        }

                        break;
                    case PfcCheckType.RowHeights:
                        PfcCheckParamsRowHeights rowHParams1 = settingObj1.Parameters as PfcCheckParamsRowHeights;
                        PfcCheckParamsRowHeights rowHParams2 = settingObj2.Parameters as PfcCheckParamsRowHeights;
                        if (rowHParams1 != null)
                        {
                            if (!rowHParams1.Equals(rowHParams2))
                            {
                                return false;
                            }
                        }
                        else if (rowHParams2 != null)
                        {
                            return false;
                        }

                        break;
                    case PfcCheckType.FootnoteShiftBeforePunctuation:
                        PfcCheckParamsFootnoteShiftBefore fnbpParams1 = settingObj1.Parameters as PfcCheckParamsFootnoteShiftBefore;
                        PfcCheckParamsFootnoteShiftBefore fnbpParams2 = settingObj2.Parameters as PfcCheckParamsFootnoteShiftBefore;
                        if (fnbpParams1 != null)
                        {
                            if (!fnbpParams1.Equals(fnbpParams2))
                            {
                                return false;
                            }
                        }
                        else if (fnbpParams2 != null)
                        {
                            return false;
                        }

                        break;
                    case PfcCheckType.FootnoteShiftAfterPunctuation:
                        PfcCheckParamsFootnoteShiftAfter fnappParams1 = settingObj1.Parameters as PfcCheckParamsFootnoteShiftAfter;
                        PfcCheckParamsFootnoteShiftAfter fnappParams2 = settingObj2.Parameters as PfcCheckParamsFootnoteShiftAfter;
                        if (fnappParams1 != null)
                        {
                            if (!fnappParams1.Equals(fnappParams2))
                            {
                                return false;
                            }
                        }
                        else if (fnappParams2 != null)
                        {
                            return false;
                        }

                        break;
                }
            }

            // Even though we require the check types to be sorted the same way, the actual enumeration sequence might still not be the same
            // Note that the profiles should never have the same check appear more than once!
            if (!profile1.ChecksOrder.SequenceEqual(profile2.ChecksOrder))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the check settings sorting key for collection queries.
        /// </summary>
        /// <param name="settings">The check settings object whose sorting key is to be retrieved.</param>
        /// <returns>The check settings sorting key for collection queries.</returns>
        private int GetCheckSettingSortingKey(PfcCheckSettings settings)
        {
            // A missing check object sorts with key 0. Such an entry is then rejected by the null
            // check inside Equal.
            if (settings.CheckObject == null)
            {
                // This should never happen
                return 0;
            }

            // The key is the enum's integer value, so the sort follows the declaration values of
            // PfcCheckType.
            return (int)settings.CheckObject.Type;
        }

        /// <summary>
        /// Compares two check settings by the their check type for collection comparisons.
        /// </summary>
        /// <param name="ruleSettings1">The first check settings object to compare.</param>
        /// <param name="ruleSettings2">The second check settings object to compare.</param>
        /// <returns>A value less than 0 if the type of the <paramref name="ruleSettings1"/> is is considered to come before that of <paramref name="ruleSettings2"/>,
        /// 0 if the two types are thought to be the same under this comparer implementation, and otherwise greater than 0.</returns>
        /// <remarks>Null check object pointers are considered to precede any non-null pointers.</remarks>
        private int CompareCheckSettingsByType(PfcCheckSettings ruleSettings1, PfcCheckSettings ruleSettings2)
        {
            // A null first argument returns -1 even when the second is also null.
            if (ruleSettings1 == null)
            {
                return -1;
            }

            if (ruleSettings2 == null)
            {
                return 1;
            }

            // When both check objects are null this still returns -1, so the result is not
            // symmetric for that pair.
            if (ruleSettings1.CheckObject == null)
            {
                return -1;
            }

            if (ruleSettings2.CheckObject == null)
            {
                return 1;
            }

            return ruleSettings1.CheckObject.Type.CompareTo(ruleSettings2.CheckObject.Type);
        }
    }
}
