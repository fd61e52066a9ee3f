/*
 * Decides whether two symbolizer profiles hold equivalent rule settings. Equal sorts each
 * profile's settings by the numeric rule type and walks both lists in step. At each position it
 * requires matching active flags and rule types. For a fixed set of rule types it also passes the
 * parameters to CompareRuleSettingParameters, which casts them to the shape that rule stores and
 * compares them. Name, file name and built-in flags take no part in the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeNia.Collections;
using JaldeNia.Languages;

namespace MinoVel
{
    internal class SymbolizerProfileComparer
    {
        #region Methods

        #region Public methods

        public bool Equal(SymbolizerProfile profile1, SymbolizerProfile profile2)
        {
            // Either side being null gives false, so two null profiles are also unequal.
            if (profile1 == null || profile2 == null)
            {
                return false;
            }

            // GetAllSettings yields dictionary values, so sorting by rule type is what puts the
            // settings of the same rule at the same index in both lists.
            var ruleSettings1 = profile1.GetAllSettings().OrderBy(GetRuleSettingSortingKey).ToList();
            var ruleSettings2 = profile2.GetAllSettings().OrderBy(GetRuleSettingSortingKey).ToList();

            if (ruleSettings1.Count != ruleSettings2.Count)
            {
                return false;
            }

            for (int i = 0; i < ruleSettings1.Count; i++)
            {
                var settings1 = ruleSettings1[i];
                var settings2 = ruleSettings2[i];

                // The active flag is checked first, so profiles differing only in whether a rule
                // is on are unequal regardless of parameters.
                if (settings1.IsActive != settings2.IsActive)
                {
                    return false;
                }

                // A setting without a rule makes the profiles unequal even when both sides lack
                // one.
                if (settings1.Rule == null || settings2.Rule == null)
                {
                    return false;
                }

                var ruleType = settings1.Rule.Type;
                if (ruleType != settings2.Rule.Type)
                {
                    return false;
                }

                // Only these rule types have their parameters compared; for any other type, equal
                // active flags and types are enough even if the Parameters objects differ.
                if (ruleType == SymbolizerRuleType.GlobalInsertSpacesAroundSlash ||
                    ruleType == SymbolizerRuleType.GlobalRemoveSpacesBeforePunct || 
                    ruleType == SymbolizerRuleType.GlobalRemoveSpacesAfterPunct || 
                    ruleType == SymbolizerRuleType.GlobalInsertSpacesAfterEndPunct || 
                    ruleType == SymbolizerRuleType.GlobalInsertSpacesBeforeBracket ||
                    ruleType == SymbolizerRuleType.GlobalInsertSpacesAfterBracket ||

                    ruleType == SymbolizerRuleType.GlobalNbspsBeforeUom ||
                    ruleType == SymbolizerRuleType.GlobalNbspsAfterNumberedNoun ||
                    ruleType == SymbolizerRuleType.GlobalNbspsAfterPreposition ||
                    ruleType == SymbolizerRuleType.GlobalNbspsBeforeParticle ||
                    ruleType == SymbolizerRuleType.GlobalNbspsBeforeTitle ||
                    ruleType == SymbolizerRuleType.GlobalNbspsInsidePhrase ||
                    ruleType == SymbolizerRuleType.GlobalNbspsReplacePhrase ||

					ruleType == SymbolizerRuleType.FreNbspPunctAndGuillemets ||
					ruleType == SymbolizerRuleType.FreNbspColon)
                {
                    if (!CompareRuleSettingParameters(ruleType, settings1.Parameters, settings2.Parameters))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        #endregion

        #region Private methods

        bool CompareRuleSettingParameters(SymbolizerRuleType ruleType, object param1, object param2)
        {
            switch (ruleType)
            {
                case SymbolizerRuleType.GlobalInsertSpacesAroundSlash:
                    // A null parameter counts as NoSpaces, so a null on one side and NoSpaces on
                    // the other compare equal.
                    var slashSettings1 = (SymbolizerSlashSpacing)(param1 ?? SymbolizerSlashSpacing.NoSpaces);
                    var slashSettings2 = (SymbolizerSlashSpacing)(param2 ?? SymbolizerSlashSpacing.NoSpaces);
                    return (slashSettings1 == slashSettings2);
                case SymbolizerRuleType.GlobalRemoveSpacesBeforePunct:
                case SymbolizerRuleType.GlobalRemoveSpacesAfterPunct:
                    // A null or non-string parameter on either side gives false, even when both
                    // are null; otherwise the strings must match exactly, including case.
                    var punctSettings1 = param1 as string;
                    var punctSettings2 = param2 as string;
                    if (punctSettings1 == null || punctSettings2 == null)
                    {
                        return false;
                    }
                    return String.Equals(punctSettings1, punctSettings2, StringComparison.Ordinal);
                case SymbolizerRuleType.GlobalNbspsBeforeUom:
                case SymbolizerRuleType.GlobalNbspsAfterNumberedNoun:
                case SymbolizerRuleType.GlobalNbspsAfterPreposition:
                case SymbolizerRuleType.GlobalNbspsBeforeParticle:
                case SymbolizerRuleType.GlobalNbspsBeforeTitle:
                case SymbolizerRuleType.GlobalNbspsInsidePhrase:
                case SymbolizerRuleType.GlobalNbspsReplacePhrase:
                    // Parameters that are null or not a phrase list give false; two lists go to
                    // ScrambledEquals.
                    var phrases1 = param1 as List<SymbolizerRulePhrase>;
                    var phrases2 = param2 as List<SymbolizerRulePhrase>;

                    if (phrases1 == null || phrases2 == null)
                    {
                        return false;
                    }
                    
                    return phrases1.ScrambledEquals(phrases2);
				case SymbolizerRuleType.FreNbspPunctAndGuillemets:
				case SymbolizerRuleType.FreNbspColon:
					// Unlike the punctuation strings above, French settings match ignoring case,
					// so "ABC" equals "abc".
					var freSettings1 = param1 as string;
					var freSettings2 = param2 as string;
					if (freSettings1 == null  || freSettings2 == null)
					{
						return false;
					}
					return String.Equals(freSettings1, freSettings2, StringComparison.OrdinalIgnoreCase);
            }

            // Rule types without a case here are treated as having equal parameters.
            return true;
        }

		int GetRuleSettingSortingKey(SymbolizerRuleSettings settings)
		{
			// A setting without a rule gets key 0 and so sorts among settings whose rule type has
			// the value 0.
			if (settings.Rule == null)
			{
				return 0;
			}

			return (int)settings.Rule.Type;
		}

        /// <summary>
        /// A null settings object or a null rule orders before a setting that has a rule; otherwise
        /// the order follows the rule type values.
        /// </summary>
        int CompareRuleSettingsByType(SymbolizerRuleSettings ruleSettings1, SymbolizerRuleSettings ruleSettings2)
        {
            if (ruleSettings1 == null)
            {
                return -1;
            }

            if (ruleSettings2 == null)
            {
                return 1;
            }

            if (ruleSettings1.Rule == null)
            {
                return -1;
            }

            if (ruleSettings2.Rule == null)
            {
                return 1;
            }

            return ruleSettings1.Rule.Type.CompareTo(ruleSettings2.Rule.Type);
        }

        #endregion

        #endregion
    }
}
