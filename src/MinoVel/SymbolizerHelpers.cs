/*
 * Static helpers for symbolizer profiles: they find, load, name, order and copy profiles, and they
 * pick which rule settings apply to a given set of target languages. GetAllProfiles reads every
 * profile file from the user profile folder and adds a built-in default when no loaded profile is
 * named DefaultProfileKey. The naming, file-name and comparison helpers then treat that default
 * specially. CopyProfileRules passes a fixed list of rule types through CopyProfileRule, which
 * builds fresh settings and clones phrase lists. The language helpers read one static table of
 * mutually exclusive rules, filled by the static constructor, and parse comma-separated language
 * lists held in rule parameters. Two switch tables give each rule type a numeric order value and a
 * localized group title.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using JaldeNia.Languages;
using JaldeNia.IO;


namespace MinoVel
{
    internal static class SymbolizerHelpers
    {
        #region Constants

        /// <summary>
        /// Profile name that marks the default profile. GetAllProfiles, GetProfileUiDescription and
        /// CompareProfileNames all compare profile.Name with this value using ordinary
        /// case-sensitive string equality.
        /// </summary>
        public const string DefaultProfileKey = "(default)";
        public const string DefaultProfileId = "e84eab68-007b-44f5-bf91-85737f4992ba";

        /// <summary>
        /// Option tokens for the JpFwToHf rule. GetDefaultOptions_JpFwToHf joins all five with
        /// commas into the default parameter string.
        /// </summary>
        public const string FwToHwOptionLetters = "letters";
        public const string FwToHwOptionDigits = "digits";
        public const string FwToHwOptionCurrency = "currency";
        public const string FwToHwOptionMainPunct = "punct";
        public const string FwToHwOptionOther = "other";
        
        #endregion


        #region Properties

        /// <summary>
        /// Table of rule pairs that must not both be returned for the same language set. It is
        /// filled in the static constructor and only read afterwards, by
        /// GetMutuallyExclusiveLanguageSpecificRuleSettings.
        /// </summary>
        private static List<MutuallyExclusiveRuleSettings> _mutuallyExclusiveRules;

        /// <summary>
        /// Subfolder name that GetProfileFolderPath resolves through AppHelpers.GetUserFolderPath.
        /// </summary>
        private static readonly string ProfileFolderName = "Symbolizer Profiles";
        public static string LastSelectedPhraseLanguage = "";

        #endregion


        #region Constructor

        /// <summary>
        /// Runs once before the first member access, so the table is populated before any lookup
        /// reads it.
        /// </summary>
        static SymbolizerHelpers()
        {
            // Each entry pairs a generic side (Rule1 with Langs1) with a specific side (Rule2 with
            // Langs2). Langs1[0] and Langs2[0] become the language keys of returned results, so
            // each list needs at least one code.
            _mutuallyExclusiveRules = new List<MutuallyExclusiveRuleSettings>();
            
            // This rule overrides the global FreNbspPunctAndGuillemets
            _mutuallyExclusiveRules.Add(new MutuallyExclusiveRuleSettings
            {
                Langs1 = new List<string> { "fr" },
                Rule1 = SymbolizerRuleType.FreNbspPunctAndGuillemets,

                Langs2 = new List<string> { "fr-ca" },
                Rule2 = SymbolizerRuleType.FreNbspColon,

                Type = SymbolizerMutuallyExclusiveRuleType.SpecificLangOverridesGenericLang
            });
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Returns at most one entry per table rule. It returns the specific rule when that rule is
        /// active and a requested language matches Langs2. Otherwise it returns the generic rule
        /// when that rule is active and a requested language, or its generic form, matches Langs1.
        /// Each entry pairs the table's first language code with the profile's settings for the
        /// chosen rule. Example: for ["fr", "fr-ca"] with both French rules active, only ("fr-ca",
        /// FreNbspColon settings) comes back, because the specific branch wins and the generic
        /// branch is never checked.
        /// </summary>
        public static List<Tuple<string, SymbolizerRuleSettings>> GetMutuallyExclusiveLanguageSpecificRuleSettings(this SymbolizerProfile profile, List<string> languages)
        {
            if (profile == null)
                throw new ArgumentNullException("profile");
            if (languages == null)
                throw new ArgumentNullException("languages");

            // An empty language list returns an empty result before any profile lookup.
            var result = new List<Tuple<string, SymbolizerRuleSettings>>();
            if (languages.Count == 0)
                return result;

            foreach (var rule in _mutuallyExclusiveRules)
            {
                // Entries of any other type are skipped and add nothing to the result.
                if (rule.Type == SymbolizerMutuallyExclusiveRuleType.SpecificLangOverridesGenericLang)
                {
                    // One matching language is enough. The match ignores case, so "FR-CA" also
                    // selects the specific rule.
                    if (profile.IsRuleActive(rule.Rule2) && languages.Any(l => rule.IsLangInLangs2(l)))
                    {
                        result.Add(new Tuple<string, SymbolizerRuleSettings>(rule.Langs2[0], profile.GetRuleSettings(rule.Rule2)));
                    }
                    else
                    {
                        // Reached when the specific rule is inactive or no language matches
                        // Langs2. Example: ["fr-ca"] with FreNbspColon inactive falls through to
                        // here. If the generic form of "fr-ca" is "fr", it yields the
                        // FreNbspPunctAndGuillemets settings.
                        foreach (var lang in languages)
                        {
                            var genLang = LanguageHelpers.GetGenericLanguage(lang);
                            // The generic form is only tried when it differs from the input, so a
                            // code that is already generic is checked once.
                            if (rule.IsLangInLangs1(lang) || ((genLang != lang) && rule.IsLangInLangs1(genLang)))
                            {
                                if (profile.IsRuleActive(rule.Rule1))
                                {
                                    result.Add(new Tuple<string, SymbolizerRuleSettings>(rule.Langs1[0], profile.GetRuleSettings(rule.Rule1)));
                                    // Stops after the first match, so several matching languages
                                    // still yield a single entry for this rule. If Rule1 is
                                    // inactive, nothing is added and the loop runs on without
                                    // effect.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        
        /// <summary>
        /// Picks one of three resource templates. The default profile shows the localized default
        /// name instead of its stored Name. Other built-in profiles use the built-in template with
        /// their own name, and user profiles use the plain template.
        /// </summary>
        public static string GetProfileUiDescription(SymbolizerProfile profile, bool forPanelSelector = false)
        {
            if (profile == null)
                throw new ArgumentNullException("profile");

            if (profile.Name == DefaultProfileKey)
                return string.Format(Properties.Resources.Symbolizer_ProfileNameTpl_Builtin, Properties.Resources._DefaultProfileName);
            
            if (profile.IsBuiltIn)
                return string.Format(Properties.Resources.Symbolizer_ProfileNameTpl_Builtin, profile.Name);

            return string.Format(Properties.Resources.Symbolizer_ProfileNameTpl, profile.Name);
        }
        
        /// <summary>
        /// An explicit FileName wins. Otherwise the name is built from the profile name, so "Legal"
        /// becomes "Legal.xml", with the characters of Name used as they are.
        /// </summary>
        public static string GetProfileFileName(SymbolizerProfile profile)
        {
            if (profile == null)
                throw new System.ArgumentNullException("profile");

            if (!string.IsNullOrEmpty(profile.FileName))
                return profile.FileName;

            return profile.Name + "." + GetProfileFileExtension();
        }
        
        /// <summary>
        /// Returns one entry per requested language whose code appears, ignoring case, in the
        /// comma-separated list stored as the GlobalNbspAsThousandSeparator parameter. Each entry
        /// is paired with that rule's settings. Example: parameter "FR,DE" and languages ["fr",
        /// "en"] give [("fr", settings)]. Missing settings, an inactive rule or a non-string
        /// parameter leave the code set empty, so the result is empty.
        /// </summary>
        public static List<Tuple<string, SymbolizerRuleSettings>> GetNbspAsThousandSeparatorRuleSettings(this SymbolizerProfile profile, List<string> languages)
        {
            if (profile == null)
                throw new ArgumentNullException("profile");
            if (languages == null)
                throw new ArgumentNullException("languages");

            var result = new List<Tuple<string, SymbolizerRuleSettings>>();
            if (languages.Count == 0)
                return result;

            // The set ignores case, so upper-case codes written by
            // GetNbspAsThousandSeparatorLanguageList still match lower-case requested codes.
            var userLangCodes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var ruleSettings = profile.GetRuleSettings(SymbolizerRuleType.GlobalNbspAsThousandSeparator);
            if (ruleSettings != null && ruleSettings.IsActive)
            {
                var langList = ruleSettings.Parameters as string;
                if (langList != null)
                {
                    // Empty items from doubled or trailing commas are dropped. Other items are
                    // stored exactly as split, with no spaces trimmed.
                    foreach (var item in langList.Split(new char[] { ',' }))
                    {
                        if (!string.IsNullOrEmpty(item))
                            userLangCodes.Add(item);
                    }
                }
            }

            // Input order is kept, and a language listed twice is returned twice.
            foreach (var lang in languages)
            {
                if (userLangCodes.Contains(lang))
                    result.Add(new Tuple<string, SymbolizerRuleSettings>(lang, profile.GetRuleSettings(SymbolizerRuleType.GlobalNbspAsThousandSeparator)));
            }

            return result;
        }
        
        /// <summary>
        /// Builds a comma-separated, upper-cased list of each known language whose thousand
        /// separator is exactly one no-break space, in the order the provider returns them.
        /// Example: matching languages "fr" and "ru" give "FR,RU". This is the format
        /// GetNbspAsThousandSeparatorRuleSettings parses. Returns an empty string when
        /// AppHelpers.Languages is null or nothing matches.
        /// </summary>
        public static string GetNbspAsThousandSeparatorLanguageList()
        {
            var result = new StringBuilder(200);

            var langInfoProvider = AppHelpers.Languages;
            if (langInfoProvider != null)
            {
                var nbsp = "\u00A0";
                var hasAdded = false;

                foreach (var lang in langInfoProvider.GetAll())
                {
                    if (lang.ThousandSeparator == nbsp)
                    {
                        // The flag puts a comma only between entries, never before the first one.
                        if (hasAdded)
                            result.Append(",");
                        result.Append(lang.Code.ToUpperInvariant());
                        hasAdded = true;
                    }
                }
            }
            return result.ToString();
        }
        
        /// <summary>
        /// Loads each profile file with the profile extension from the profile folder and keeps
        /// only objects that read back as SymbolizerProfile. A null or empty file list still ends
        /// with the default profile added below.
        /// </summary>
        public static List<SymbolizerProfile> GetAllProfiles()
        {
            var fileNames = FileFolderHelpers.GetDirectoryFilesSimple(GetProfileFolderPath(), GetProfileFileExtension());
            
            var profiles = new List<SymbolizerProfile>();
            if (fileNames != null && (fileNames.Count > 0))
            {
                // One reader is reused for all files; only FilePath changes between reads.
                var readerWriter = new SymbolizerProfileReaderWriter();
                foreach (var fileName in fileNames)
                {
                    readerWriter.FilePath = fileName;
                    var profile = readerWriter.Read() as SymbolizerProfile;
                    if (profile != null)
                        profiles.Add(profile);
                }
            }

            // If no loaded profile is named DefaultProfileKey, a default is created with UseFile
            // turned off and put at index 0, so the returned list is never empty. A default loaded
            // from disk keeps its position from the file list instead.
            if (profiles.FirstOrDefault(p => p.Name == DefaultProfileKey) == null)
            {
                var builder = new SymbolizerDefaultProfileFactory();
                builder.UseFile = false;
                profiles.Insert(0, builder.Create());
            }
            
            return profiles;
        }
        
        /// <summary>
        /// Wraps the localized default name in square brackets with a space inside each bracket.
        /// </summary>
        public static string GetDefaultProfileTitle()
        {
	        return "[ " + Properties.Resources._DefaultProfileName + " ]";
        }
        
        /// <summary>
        /// Comparison for sorting profiles. The default profile comes first, and built-ins come
        /// before user profiles. Built-ins are ordered by name, with an empty name first and the
        /// rest compared under the invariant culture. Two user profiles compare equal, which leaves
        /// their relative order to the sort that uses this comparer. Example: built-ins "B" and "A"
        /// give a positive result, which puts "A" first.
        /// </summary>
        public static int CompareProfileNames(SymbolizerProfile profile1, SymbolizerProfile profile2)
        {
            if (profile1.Name == DefaultProfileKey)
                return -1;
            if (profile2.Name == DefaultProfileKey)
                return 1;

            if (profile1.IsBuiltIn && profile2.IsBuiltIn)
            {
                if (string.IsNullOrEmpty(profile1.Name))
                {
                    if (string.IsNullOrEmpty(profile2.Name))
                        return 0;
                    else
                        return -1;
                }
                else
                {
                    if (string.IsNullOrEmpty(profile2.Name))
                        return 1;
                    else
                        return String.Compare(profile1.Name, profile2.Name, StringComparison.InvariantCulture);
                }
            }
            else if (profile1.IsBuiltIn)
                return -1;
            else if (profile2.IsBuiltIn)
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// The folder path is resolved on each call rather than cached.
        /// </summary>
        public static string GetProfileFolderPath()
        {
            return AppHelpers.GetUserFolderPath(ProfileFolderName);
        }
        
        /// <summary>
        /// The extension has no dot. GetProfileFileName adds the dot itself, and
        /// GetDirectoryFilesSimple receives the extension as given.
        /// </summary>
        public static string GetProfileFileExtension()
        {
            return "xml";
        }

        /// <summary>
        /// Copies the 35 listed rule types one by one through CopyProfileRule. A rule type whose
        /// source settings are null is skipped and keeps its current target settings. A rule type
        /// not in this list is not copied.
        /// </summary>
        public static void CopyProfileRules(SymbolizerProfile sourceProfile, SymbolizerProfile targetProfile)
        {
            if (sourceProfile == null)
                throw new ArgumentNullException("sourceProfile");
            if (targetProfile == null)
                throw new ArgumentNullException("targetProfile");

            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalReplaceExcessiveSpaces);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalRemoveSpacesIndentLine);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalRemoveSpacesAtStartEnd);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalRemoveSpacesBeforePunct);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalRemoveSpacesAfterPunct);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalInsertSpacesAfterEndPunct);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalInsertSpacesBeforeBracket);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalInsertSpacesAfterBracket);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalInsertSpacesAroundSlash);

            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalNbspsBeforeUom);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalNbspsAfterNumberedNoun);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalNbspsBeforeTitle);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalNbspsAfterPreposition);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalNbspsBeforeParticle);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalNbspsInsidePhrase);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalNbspsReplacePhrase);
            

            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalSymbolsDegreeSign);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalSymbolsMultiplicationSign);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalSymbolsTrademarkSign);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalSymbolsRegisteredMark);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalSymbolsCopyrightSign);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalSymbolsFractionSigns);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalSymbolsLessThanOrEqual);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalSymbolsMoreThanOrEqual);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalSymbolsEllipsis);


            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.EngNbspGlueDayMonth);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.RusNbspGlueDayMonth);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.RusNbspGlueYearAbbrevToDate);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.RusNbspGlueYearAbbrevToYear);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.RusNbspGlueInitials);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.RusSymbolNumber);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.FreNbspPunctAndGuillemets);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.FreNbspColon);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.JpFwToHf);
            CopyProfileRule(sourceProfile, targetProfile, SymbolizerRuleType.GlobalNbspAsThousandSeparator);
        }


        /// <summary>
        /// Replaces the target's settings for one rule with a new object. The new object carries
        /// the source's IsActive flag and a copy of the parameters in the type that rule uses.
        /// Rules whose case sets no parameter keep whatever parameters a new SymbolizerRuleSettings
        /// starts with.
        /// </summary>
        public static void CopyProfileRule(SymbolizerProfile sourceProfile, SymbolizerProfile targetProfile, SymbolizerRuleType ruleType)
        {
            if (sourceProfile == null)
                throw new ArgumentNullException("sourceProfile");
            if (targetProfile == null)
                throw new ArgumentNullException("targetProfile");
            // Any value that is not a declared SymbolizerRuleType member throws before either
            // profile is touched.
            if (!Enum.IsDefined(typeof(SymbolizerRuleType), ruleType))
                throw new System.ArgumentOutOfRangeException("ruleType");
            
            var sourceSettings = sourceProfile.GetRuleSettings(ruleType);
            if (sourceSettings != null)
            {
                // A new settings object is built instead of passing the source object on, so later
                // changes to the target's settings object leave the source's object unchanged.
                var targetSettings = new SymbolizerRuleSettings();
                targetSettings.IsActive = sourceSettings.IsActive;

                switch (ruleType)
                {
                    //------------------------------
                    // List of Symbolizer rules
                    
                    case SymbolizerRuleType.GlobalReplaceExcessiveSpaces:
                        break;
                    case SymbolizerRuleType.GlobalRemoveSpacesIndentLine:
                        break;
                    case SymbolizerRuleType.GlobalRemoveSpacesAtStartEnd:
                        break;
                    case SymbolizerRuleType.GlobalRemoveSpacesBeforePunct:
                        // The punctuation list is copied as a string. A non-string parameter
                        // becomes null through the as cast.
                        targetSettings.Parameters = sourceSettings.Parameters as string;
                        break;
                    case SymbolizerRuleType.GlobalRemoveSpacesAfterPunct:
                        targetSettings.Parameters = sourceSettings.Parameters as string;
                        break;
                    case SymbolizerRuleType.GlobalInsertSpacesAfterEndPunct:
                        break;
                    case SymbolizerRuleType.GlobalInsertSpacesBeforeBracket:
                        break;
                    case SymbolizerRuleType.GlobalInsertSpacesAfterBracket:
                        break;
                    case SymbolizerRuleType.GlobalInsertSpacesAroundSlash:
                        // A null parameter falls back to NoSpaces. A non-null value is unboxed, so
                        // it must already be a boxed SymbolizerSlashSpacing, or the cast throws
                        // InvalidCastException.
                        targetSettings.Parameters = (SymbolizerSlashSpacing)(sourceSettings.Parameters ?? SymbolizerSlashSpacing.NoSpaces);
                        break;
                    
                    case SymbolizerRuleType.GlobalNbspsBeforeUom:
                    case SymbolizerRuleType.GlobalNbspsAfterNumberedNoun:
                    case SymbolizerRuleType.GlobalNbspsAfterPreposition:
                    case SymbolizerRuleType.GlobalNbspsBeforeParticle:
                    case SymbolizerRuleType.GlobalNbspsBeforeTitle:
                    case SymbolizerRuleType.GlobalNbspsInsidePhrase:
                    case SymbolizerRuleType.GlobalNbspsReplacePhrase:
                    {
                        // Each phrase is cloned into a new list, so adding or removing target
                        // phrases does not change the source list. If the parameter is null or not
                        // a phrase list, the target gets no phrase parameter.
                        var phrases = sourceSettings.Parameters as List<SymbolizerRulePhrase>;
                        if (phrases != null)
                        {
                            var newPhrases = new List<SymbolizerRulePhrase>();
                            foreach (var phrase in phrases)
                            {
                                newPhrases.Add(phrase.Clone());
                            }
                            targetSettings.Parameters = newPhrases;
                        }
                        break;
                    }
                    
                    case SymbolizerRuleType.GlobalSymbolsDegreeSign:
                        break;
                    case SymbolizerRuleType.GlobalSymbolsMultiplicationSign:
                        break;
                    case SymbolizerRuleType.GlobalSymbolsTrademarkSign:
                        break;
                    case SymbolizerRuleType.GlobalSymbolsRegisteredMark:
                        break;
                    case SymbolizerRuleType.GlobalSymbolsCopyrightSign:
                        break;
                    case SymbolizerRuleType.GlobalSymbolsFractionSigns:
                        break;
                    case SymbolizerRuleType.GlobalSymbolsLessThanOrEqual:
                        break;
                    case SymbolizerRuleType.GlobalSymbolsMoreThanOrEqual:
                        break;
                    case SymbolizerRuleType.GlobalSymbolsEllipsis:
                        break;

                    case SymbolizerRuleType.EngNbspGlueDayMonth:
                        break;
                    case SymbolizerRuleType.FreNbspPunctAndGuillemets:
                        break;
                    case SymbolizerRuleType.FreNbspColon:
                        break;
                    case SymbolizerRuleType.RusNbspGlueDayMonth:
                        break;
                    case SymbolizerRuleType.RusNbspGlueYearAbbrevToDate:
                        break;
                    case SymbolizerRuleType.RusNbspGlueYearAbbrevToYear:
                        break;
                    case SymbolizerRuleType.RusNbspGlueInitials:
                        break;
                    case SymbolizerRuleType.RusSymbolNumber:
                        break;
                    
                    // Holds the comma-separated option tokens, in the same form that
                    // GetDefaultOptions_JpFwToHf produces.
                    case SymbolizerRuleType.JpFwToHf:
                        targetSettings.Parameters = sourceSettings.Parameters as string;
                        break;
                    
                    // Holds the comma-separated language codes that
                    // GetNbspAsThousandSeparatorRuleSettings parses.
                    case SymbolizerRuleType.GlobalNbspAsThousandSeparator:
                        targetSettings.Parameters = sourceSettings.Parameters as string;
                        break;

                    default:
                        break;
                }

                targetProfile.SetRuleSettings(ruleType, targetSettings);
            }
        }


        /// <summary>
        /// Returns "letters,digits,currency,punct,other", all five option tokens in declaration
        /// order.
        /// </summary>
        public static string GetDefaultOptions_JpFwToHf()
        {
            var items = new string[] { FwToHwOptionLetters, FwToHwOptionDigits, FwToHwOptionCurrency, FwToHwOptionMainPunct, FwToHwOptionOther };
            return string.Join(",", items);
        }

        /// <summary>
        /// Maps each rule type to a fixed number in bands: 0 for None, 1 to 4 for space removal,
        /// and 101 to 104 for space insertion. No-break space rules get 201 to 207, symbols 301 to
        /// 309, and the thousand separator 5001. Language rules get 1001 to 1205, with English,
        /// French and Russian each in their own hundred. The symbol band follows its own order, not
        /// the order used in CopyProfileRules. Types with no case, such as
        /// GlobalRemoveSpacesAfterPunct and JpFwToHf, get the largest value, 100000.
        /// </summary>
        public static int GetMatchRuleOrderValue(SymbolizerRuleType ruleType)
        {
            switch (ruleType)
            {
                case SymbolizerRuleType.None:
                    return 0;
                case SymbolizerRuleType.GlobalReplaceExcessiveSpaces:
                    return 1;
                case SymbolizerRuleType.GlobalRemoveSpacesIndentLine:
                    return 2;
                case SymbolizerRuleType.GlobalRemoveSpacesAtStartEnd:
                    return 3;
                case SymbolizerRuleType.GlobalRemoveSpacesBeforePunct:
                    return 4;
                
                case SymbolizerRuleType.GlobalInsertSpacesAfterEndPunct:
                    return 101;
                case SymbolizerRuleType.GlobalInsertSpacesBeforeBracket:
                    return 102;
                case SymbolizerRuleType.GlobalInsertSpacesAfterBracket:
                    return 103;
                case SymbolizerRuleType.GlobalInsertSpacesAroundSlash:
                    return 104;
                
                case SymbolizerRuleType.GlobalNbspsBeforeUom:
                    return 201;
                case SymbolizerRuleType.GlobalNbspsAfterNumberedNoun:
                    return 202;
                case SymbolizerRuleType.GlobalNbspsBeforeTitle:
                    return 203;
                case SymbolizerRuleType.GlobalNbspsAfterPreposition:
                    return 204;
                case SymbolizerRuleType.GlobalNbspsBeforeParticle:
                    return 205;
                case SymbolizerRuleType.GlobalNbspsInsidePhrase:
                    return 206;
                case SymbolizerRuleType.GlobalNbspsReplacePhrase:
                    return 207;
                
                case SymbolizerRuleType.GlobalSymbolsDegreeSign:
                    return 301;
                case SymbolizerRuleType.GlobalSymbolsMultiplicationSign:
                    return 302;
                case SymbolizerRuleType.GlobalSymbolsLessThanOrEqual:
                    return 303;
                case SymbolizerRuleType.GlobalSymbolsMoreThanOrEqual:
                    return 304;
                case SymbolizerRuleType.GlobalSymbolsEllipsis:
                    return 305;
                case SymbolizerRuleType.GlobalSymbolsFractionSigns:
                    return 306;
                case SymbolizerRuleType.GlobalSymbolsTrademarkSign:
                    return 307;
                case SymbolizerRuleType.GlobalSymbolsRegisteredMark:
                    return 308;
                case SymbolizerRuleType.GlobalSymbolsCopyrightSign:
                    return 309;
                
                case SymbolizerRuleType.EngNbspGlueDayMonth:
                    return 1001;
                case SymbolizerRuleType.FreNbspPunctAndGuillemets:
                    return 1101;
                case SymbolizerRuleType.FreNbspColon:
                    return 1102;
                case SymbolizerRuleType.RusNbspGlueDayMonth:
                    return 1201;
                case SymbolizerRuleType.RusNbspGlueYearAbbrevToDate:
                    return 1202;
                case SymbolizerRuleType.RusNbspGlueYearAbbrevToYear:
                    return 1203;
                case SymbolizerRuleType.RusNbspGlueInitials:
                    return 1204;
                case SymbolizerRuleType.RusSymbolNumber:
                    return 1205;
                
                case SymbolizerRuleType.GlobalNbspAsThousandSeparator:
                    return 5001;

                default:
                    return 100000;
            }
        }
        /// <summary>
        /// Returns the localized group title for a rule type. None, the four space-removal types
        /// (indent, start and end, before and after punctuation) and any undeclared value fall to
        /// the default and get an empty string.
        /// </summary>
        public static string GetMatchRuleGroupingText(SymbolizerRuleType ruleType)
        {
            switch (ruleType)
            {
                case SymbolizerRuleType.GlobalReplaceExcessiveSpaces:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_ReplaceExcessiveSpaces;
                case SymbolizerRuleType.GlobalInsertSpacesAfterEndPunct:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_MissingSpacesEndPunct;
                case SymbolizerRuleType.GlobalInsertSpacesBeforeBracket:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_MissingSpacesBeforeOpeningBracket;
                case SymbolizerRuleType.GlobalInsertSpacesAfterBracket:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_MissingSpacesAfterClosingBracket;
                case SymbolizerRuleType.GlobalInsertSpacesAroundSlash:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_WrongSpacingAroundSlash;

                case SymbolizerRuleType.GlobalNbspsBeforeUom:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_NbspsBeforeUom;
                case SymbolizerRuleType.GlobalNbspsAfterNumberedNoun:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_NbspsAfterNumberedNoun;
                case SymbolizerRuleType.GlobalNbspsBeforeTitle:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_NbspsBeforeTitle;
                case SymbolizerRuleType.GlobalNbspsAfterPreposition:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_NbspsAfterPreposition;
                case SymbolizerRuleType.GlobalNbspsBeforeParticle:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_NbspsBeforeWord;
                case SymbolizerRuleType.GlobalNbspsInsidePhrase:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_NbspsInsidePhrase;
                case SymbolizerRuleType.GlobalNbspsReplacePhrase:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_NbspsReplace;

                case SymbolizerRuleType.GlobalSymbolsDegreeSign:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_SymbolsDegreeSign;
                case SymbolizerRuleType.GlobalSymbolsMultiplicationSign:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_SymbolsMultiplicationSign;
                case SymbolizerRuleType.GlobalSymbolsLessThanOrEqual:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_SymbolsLessThanEqual;
                case SymbolizerRuleType.GlobalSymbolsMoreThanOrEqual:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_SymbolsMoreThanEqual;
                case SymbolizerRuleType.GlobalSymbolsEllipsis:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_SymbolsDotsToEllipsis;
                case SymbolizerRuleType.GlobalSymbolsFractionSigns:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_SymbolsFractions;
                case SymbolizerRuleType.GlobalSymbolsTrademarkSign:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_SymbolsTrademark;
                case SymbolizerRuleType.GlobalSymbolsRegisteredMark:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_SymbolsRegisteredMark;
                case SymbolizerRuleType.GlobalSymbolsCopyrightSign:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_SymbolsCopyright;

                case SymbolizerRuleType.EngNbspGlueDayMonth:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_Eng_NbspGlueDayMonth;
                case SymbolizerRuleType.FreNbspPunctAndGuillemets:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_Fre_NbspFinalPunctAndGuillemets;
                case SymbolizerRuleType.FreNbspColon:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_Fre_NbspColon;
                case SymbolizerRuleType.RusNbspGlueDayMonth:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_Rus_NbspGlueDayMonth;
                case SymbolizerRuleType.RusNbspGlueYearAbbrevToDate:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_Rus_NbspGlueYearAbbrevToDate;
                case SymbolizerRuleType.RusNbspGlueYearAbbrevToYear:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_Rus_NbspGlueYearAbbrevToYear;
                case SymbolizerRuleType.RusNbspGlueInitials:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_Rus_NbspGlueInitials;
                case SymbolizerRuleType.RusSymbolNumber:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_Rus_SymbolNumber;
                
                case SymbolizerRuleType.JpFwToHf:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_Ja_FwToHf;

                case SymbolizerRuleType.GlobalNbspAsThousandSeparator:
                    return Properties.Resources.Symbolizer_RuleGroupTitle_NbspAsThousandSeparator;

                default:
                    return string.Empty;
            }
        }

        #endregion


        #region Nested Types

        /// <summary>
        /// One pairing of a generic rule and its languages (Rule1, Langs1) with a more specific
        /// rule and its languages (Rule2, Langs2). Type tells
        /// GetMutuallyExclusiveLanguageSpecificRuleSettings how the two sides compete.
        /// </summary>
        private class MutuallyExclusiveRuleSettings
        {
            public SymbolizerMutuallyExclusiveRuleType Type { get; set; }

            public SymbolizerRuleType Rule1 { get; set; }
            public List<string> Langs1 { get; set; }

            public SymbolizerRuleType Rule2 { get; set; }
            public List<string> Langs2 { get; set; }

            public bool IsLangInLangs1(string language)
            {
                return FindLanguage(Langs1, language);
            }

            public bool IsLangInLangs2(string language)
            {
                return FindLanguage(Langs2, language);
            }

            /// <summary>
            /// Ordinal membership test that ignores case, done through LINQ Contains, so "FR-CA"
            /// matches "fr-ca". It does no generic-language fallback; the caller tries the generic
            /// form itself.
            /// </summary>
            private bool FindLanguage(List<string> list, string language)
            {
                return list.Contains(language, StringComparer.OrdinalIgnoreCase);
            }
        }

        #endregion
    }
}
