using System;
using System.Collections.Generic;
using System.IO;
using JaldeNia.Collections;
using JaldeNia.Languages;

namespace MinoVel
{
	/// <summary>
	/// Named set of typography rule settings. Every slot is created in the constructor and is never
	/// added or removed later. Callers only change the active flag and parameters of existing
	/// entries.
	/// </summary>
	internal class SymbolizerProfile
	{
		#region Fields

		Dictionary<SymbolizerRuleType, SymbolizerRuleSettings> _ruleSettings;

		bool _builtIn;

		string _name;

		#endregion

		#region Constructors

        public SymbolizerProfile()
        {
            // Fills one entry per known rule type. Each starts inactive with null parameters, so a
            // new profile has every rule switched off.
            CreateRuleSettingsDictionary();
        }

		#endregion

		#region Properties

        public bool IsDefault
        {
            // A profile named "(default)" in any letter case counts as the default profile, and so
            // is always treated as built in.
            get { return String.Equals(Name, "(default)", StringComparison.OrdinalIgnoreCase); }
        }

        public bool IsBuiltIn
        {
            // The default profile reports built in even when the flag is false. Setting the
            // property to false does not change that.
            get { return _builtIn || IsDefault; }
            set { _builtIn = value; }
        }

        public string BuiltInId
        {
            get;
            set;
        }

		public string FileName
		{
			get;
			set;
		}

		public string Name
		{
			// Returns an empty string until a name is assigned, so callers never get null.
			get { return _name ?? String.Empty; }
			set
			{
				// Empty or whitespace-only names are rejected. This check runs before trimming, so
				// the stored name is never empty.
				if (String.IsNullOrWhiteSpace(value))
				{
					throw new ArgumentNullException("value");
				}

				// Names may not contain file-name characters that the system rejects. The check
				// runs on the untrimmed value.
				if (ContainsInvalidPathChars(value))
				{
					throw new ArgumentException("Profile name contains illegal characters.", "value");
				}

				_name = value.Trim();
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Gets language-specific rule settings that are not mutually exclusive 
		/// and thus are repeated in language groups, filtered by language.
		/// It means, that a collection of settings will not necessarily contain a group for every
		/// passed language - only those that the filter matches.
		/// </summary>
		/// <param name="language"></param>
		/// <returns></returns>
		public List<Tuple<string, SymbolizerRuleSettings>> GetNonMutuallyExclusiveLanguageSpecificRuleSettings(string language)
		{
			// A language can add several entries with the same code, one per active rule. For
			// example, "ru" with three active rules gives three "ru" tuples. Inactive rules add
			// nothing, so the result can be empty.
			var settings = new List<Tuple<string, SymbolizerRuleSettings>>();

			// Glue Day-Month
            if (LanguageHelpers.IsLanguageFilterMatch(language, "en") && IsRuleActive(SymbolizerRuleType.EngNbspGlueDayMonth))
			{
                settings.Add(new Tuple<string, SymbolizerRuleSettings>("en", GetRuleSettings(SymbolizerRuleType.EngNbspGlueDayMonth)));
			}

			// Glue Year-Abbrev-Date to Date
            if (LanguageHelpers.IsLanguageFilterMatch(language, "ru"))
			{
                if (IsRuleActive(SymbolizerRuleType.RusNbspGlueDayMonth))
                {
                    settings.Add(new Tuple<string, SymbolizerRuleSettings>("ru", GetRuleSettings(SymbolizerRuleType.RusNbspGlueDayMonth)));
                }

                if (IsRuleActive(SymbolizerRuleType.RusNbspGlueYearAbbrevToDate))
                {
                    settings.Add(new Tuple<string, SymbolizerRuleSettings>("ru", GetRuleSettings(SymbolizerRuleType.RusNbspGlueYearAbbrevToDate)));
                }

				// Glue Year-Abbrev-Year to Year
                if (IsRuleActive(SymbolizerRuleType.RusNbspGlueYearAbbrevToYear))
                {
                    settings.Add(new Tuple<string, SymbolizerRuleSettings>("ru", GetRuleSettings(SymbolizerRuleType.RusNbspGlueYearAbbrevToYear)));
                }

                if (IsRuleActive(SymbolizerRuleType.RusNbspGlueInitials))
				{
                    settings.Add(new Tuple<string, SymbolizerRuleSettings>("ru", GetRuleSettings(SymbolizerRuleType.RusNbspGlueInitials)));
				}

                if (IsRuleActive(SymbolizerRuleType.RusSymbolNumber))
                {
                    settings.Add(new Tuple<string, SymbolizerRuleSettings>("ru", GetRuleSettings(SymbolizerRuleType.RusSymbolNumber)));
                }
			}

            if (LanguageHelpers.IsLanguageFilterMatch(language, "ja"))
            {
                if (IsRuleActive(SymbolizerRuleType.JpFwToHf))
                {
                    settings.Add(new Tuple<string, SymbolizerRuleSettings>("ja", GetRuleSettings(SymbolizerRuleType.JpFwToHf)));
                }               
            }

			return settings;
		}
		
		/// <summary>
		/// Gets a list of language codes that have language-specific rule settings associated with them.
		/// </summary>
		/// <returns></returns>
		public List<string> GetLanguageSpecificRuleLanguageCodes()
		{
            // A new list is built on each call, so callers may change it freely.
            return new List<string> 
			{
                "en", 
                "ru", 
                "fr",
				"fr-ca",
                "ja"
			};
		}

        /// <summary>
        /// Gets rule settings for the given rule type.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
		public SymbolizerRuleSettings GetRuleSettings(SymbolizerRuleType type)
        {
            // Undefined values cast to the enum are rejected with an exception. A defined type
            // that has no entry returns null instead.
            if (!Enum.IsDefined(typeof(SymbolizerRuleType), type))
            {
                throw new ArgumentOutOfRangeException("type");
            }

			SymbolizerRuleSettings value;
            if (_ruleSettings.TryGetValue(type, out value))
            {
				return value;
            }

			return null;
        }

        /// <summary>
        /// Sets rule settings for the given key (rule type)
        /// </summary>
        /// <param name="type"></param>
        /// <param name="settings"></param>
        public void SetRuleSettings(SymbolizerRuleType type, SymbolizerRuleSettings settings)
        {
            if (!Enum.IsDefined(typeof(SymbolizerRuleType), type))
            {
                throw new ArgumentOutOfRangeException("type");
            }

            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

			SymbolizerRuleSettings existingSettings;

			// A type with no entry is silently ignored. Only the existing entry is changed and it
			// keeps its own rule instance. Parameters is assigned by reference, so the incoming
			// object is shared.
			if (_ruleSettings.TryGetValue(type, out existingSettings))
			{
				// Allow only active status and parameters to be changed (incoming Value may have a reference to different rule instance)
				existingSettings.IsActive = settings.IsActive;
				existingSettings.Parameters = settings.Parameters;
			}
        }

		/// <summary>
		/// Gets all settings contained in the profile.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<SymbolizerRuleSettings> GetAllSettings()
		{
			// Returns the live dictionary values, so changes to these items change the profile.
			return _ruleSettings.Values;
		}

		/// <summary>
		/// Sets a rule active status.
		/// </summary>
		/// <param name="ruleType"></param>
		/// <param name="isActive"></param>
		public void SetRuleActiveStatus(SymbolizerRuleType ruleType, bool isActive)
		{
			var ruleSettings = GetRuleSettings(ruleType);
			// Rule types that have no entry are ignored and nothing is thrown.
			if (ruleSettings == null)
			{
				return;
			}

			ruleSettings.IsActive = isActive;
		}

        /// <summary>
        /// Checks whether a rule of a given type is active.
        /// </summary>
        /// <param name="ruleType"></param>
        /// <returns></returns>
		public bool IsRuleActive(SymbolizerRuleType ruleType)
		{
			var ruleSettings = GetRuleSettings(ruleType);
			if (ruleSettings == null)
			{
				// A missing entry counts as inactive.
				return false;
			}

			return ruleSettings.IsActive;
		}

		#region Private methods

        /// <summary>
        /// Creates rule settings dictionary.
        /// </summary>
		void CreateRuleSettingsDictionary()
        {
            // The order of these calls sets the insertion order only. The comparer sorts by rule
            // type, so equality does not depend on it.
            _ruleSettings = new Dictionary<SymbolizerRuleType, SymbolizerRuleSettings>();

            // Global rule settings
            AddEmptyRuleSettings(SymbolizerRuleType.GlobalReplaceExcessiveSpaces);
            AddEmptyRuleSettings(SymbolizerRuleType.GlobalRemoveSpacesIndentLine);
            AddEmptyRuleSettings(SymbolizerRuleType.GlobalRemoveSpacesAtStartEnd);
			AddEmptyRuleSettings(SymbolizerRuleType.GlobalRemoveSpacesBeforePunct);
			AddEmptyRuleSettings(SymbolizerRuleType.GlobalRemoveSpacesAfterPunct);
			AddEmptyRuleSettings(SymbolizerRuleType.GlobalInsertSpacesAfterEndPunct);
			AddEmptyRuleSettings(SymbolizerRuleType.GlobalInsertSpacesBeforeBracket);
			AddEmptyRuleSettings(SymbolizerRuleType.GlobalInsertSpacesAfterBracket);
            AddEmptyRuleSettings(SymbolizerRuleType.GlobalInsertSpacesAroundSlash);

			// Global NBSP rule settings
			AddEmptyRuleSettings(SymbolizerRuleType.GlobalNbspsBeforeUom);
			AddEmptyRuleSettings(SymbolizerRuleType.GlobalNbspsAfterNumberedNoun);
			AddEmptyRuleSettings(SymbolizerRuleType.GlobalNbspsAfterPreposition);
			AddEmptyRuleSettings(SymbolizerRuleType.GlobalNbspsBeforeParticle);
			AddEmptyRuleSettings(SymbolizerRuleType.GlobalNbspsBeforeTitle);
			AddEmptyRuleSettings(SymbolizerRuleType.GlobalNbspsInsidePhrase);
			AddEmptyRuleSettings(SymbolizerRuleType.GlobalNbspsReplacePhrase);

			// Global symbols rule settings
			AddEmptyRuleSettings(SymbolizerRuleType.GlobalSymbolsDegreeSign);
            AddEmptyRuleSettings(SymbolizerRuleType.GlobalSymbolsMultiplicationSign);
            AddEmptyRuleSettings(SymbolizerRuleType.GlobalSymbolsTrademarkSign);
            AddEmptyRuleSettings(SymbolizerRuleType.GlobalSymbolsRegisteredMark);
            AddEmptyRuleSettings(SymbolizerRuleType.GlobalSymbolsCopyrightSign);
            AddEmptyRuleSettings(SymbolizerRuleType.GlobalSymbolsFractionSigns);
            AddEmptyRuleSettings(SymbolizerRuleType.GlobalSymbolsLessThanOrEqual);
            AddEmptyRuleSettings(SymbolizerRuleType.GlobalSymbolsMoreThanOrEqual);
			AddEmptyRuleSettings(SymbolizerRuleType.GlobalSymbolsEllipsis);

			// English language rule settings
			AddEmptyRuleSettings(SymbolizerRuleType.EngNbspGlueDayMonth);

			// Russian language rule settings
			AddEmptyRuleSettings(SymbolizerRuleType.RusNbspGlueDayMonth);
			AddEmptyRuleSettings(SymbolizerRuleType.RusNbspGlueYearAbbrevToDate);
			AddEmptyRuleSettings(SymbolizerRuleType.RusNbspGlueYearAbbrevToYear);
			AddEmptyRuleSettings(SymbolizerRuleType.RusNbspGlueInitials);
			AddEmptyRuleSettings(SymbolizerRuleType.RusSymbolNumber);

			// French language rule settings
			AddEmptyRuleSettings(SymbolizerRuleType.FreNbspPunctAndGuillemets);
			AddEmptyRuleSettings(SymbolizerRuleType.FreNbspColon);

			// Japanese language rule settings
			AddEmptyRuleSettings(SymbolizerRuleType.JpFwToHf);

			// Global other rule settings
			AddEmptyRuleSettings(SymbolizerRuleType.GlobalNbspAsThousandSeparator);
        }

		void AddEmptyRuleSettings(SymbolizerRuleType ruleType)
		{
			var emptySettings = GetEmptySettings(ruleType);
			// Rule types the repository does not provide are left out of the profile.
			// GetRuleSettings then returns null for them.
			if (emptySettings == null)
			{
				return;
			}

			// Dictionary.Add throws if a type is added twice. Each type must appear only once in
			// the list above.
			_ruleSettings.Add(ruleType, emptySettings);
		}
		
		/// <summary>
		/// Creates new rule settings for a given rule type.
		/// </summary>
		/// <param name="ruleType"></param>
		/// <returns></returns>
		SymbolizerRuleSettings GetEmptySettings(SymbolizerRuleType ruleType)
		{
			if (!Enum.IsDefined(typeof(SymbolizerRuleType), ruleType))
			{
				throw new ArgumentOutOfRangeException("ruleType");
			}

			// Get rule instance
			ISymbolizerRule rule = SymbolizerRuleRepository.Instance.GetByType(ruleType);
			if (rule == null)
			{
				return null;
			}

			return new SymbolizerRuleSettings
			{
				Rule = rule,
				IsActive = false,
				Parameters = null
			};
		}

		/// <summary>
		/// Checks whether the given text contains invalid path characters
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		bool ContainsInvalidPathChars(string text)
		{
			// Null or empty text has no invalid characters. The Name setter has already rejected
			// these values.
			if (String.IsNullOrEmpty(text))
			{
				return false;
			}

			var invalidChars = Path.GetInvalidFileNameChars();
			return (text.IndexOfAny(invalidChars) > -1);
		}		
		#endregion

		#endregion
	}
}
