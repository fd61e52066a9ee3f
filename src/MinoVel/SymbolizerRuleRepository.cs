/*
 * Keeps one shared rule object for each symbolizer rule type and looks rules up either by a text
 * identifier or by a SymbolizerRuleType value. The private constructor fills two dictionaries: one
 * maps each identifier constant to a rule type, and the other maps each rule type to a single rule
 * instance created at that moment. GetById translates the identifier through the first dictionary
 * and then passes the type to GetByType, which reads the second. Both dictionaries are built once,
 * when Instance is first read, and the same rule objects are then returned to every caller.
 */
using System;
using System.Collections.Generic;

namespace MinoVel {
    class SymbolizerRuleRepository {
        /// <summary>
        /// Private, so rules are only reached through Instance. Both tables are built here with
        /// Dictionary.Add, which throws ArgumentException on a repeated key, so a copied identifier
        /// string or a type added twice makes the first read of Instance throw instead of silently
        /// overwriting an entry.
        /// </summary>
        private SymbolizerRuleRepository() {
            CreateIdHashTable();
            CreateRules();
        }

        /// <summary>
        /// Builds the repository the first time it is read and returns that same object on every
        /// later read, so every caller shares one set of rule instances.
        /// </summary>
        public static SymbolizerRuleRepository Instance {
            get {
                if (instance == null) {
                    instance = new SymbolizerRuleRepository();
                }
                return instance;
            }
        }

        /// <summary>
        /// Resolves an identifier in two steps, first string to type, then type to rule, so the
        /// identifier table and the rule table must stay in step. The string key uses the
        /// dictionary's default comparer, which is case-sensitive and exact: "symbol_lte" gives the
        /// GlobalSymbolsLessThanOrEqual rule, while "Symbol_LTE" or an unknown identifier gives
        /// null, not an exception.
        /// </summary>
        public ISymbolizerRule GetById(string id) {
            // An empty string is rejected the same way as null, with ArgumentNullException, so
            // callers cannot use an empty identifier to mean no rule.
            if (string.IsNullOrEmpty(id)) {
                throw new ArgumentNullException("id");
            }
            SymbolizerRuleType tempType;
            if (_hashTable.TryGetValue(id, out tempType)) {
                // Every type stored in _hashTable also has an entry in _rules, so a recognised
                // identifier always yields a non-null rule as long as the two tables are extended
                // together.
                return GetByType(tempType);
            }
            return null;
        }

        /// <summary>
        /// Returns the shared instance registered for the type, or null for a defined enum value
        /// that has no registered rule.
        /// </summary>
        public ISymbolizerRule GetByType(SymbolizerRuleType type) {
            // Enum.IsDefined rejects values cast from integers that match no named member, for
            // example (SymbolizerRuleType)999, with ArgumentOutOfRangeException before the
            // dictionary is searched.
            if (!Enum.IsDefined(typeof(SymbolizerRuleType), type)) {
                throw new ArgumentOutOfRangeException("type");
            }
            ISymbolizerRule rule;
            if (_rules.TryGetValue(type, out rule)) {
                return rule;
            }
            return null;
        }

        /// <summary>
        /// Registers 35 rules, one instance per type. Each instance lives as long as the
        /// repository, so any state a rule keeps is shared by everyone who gets it through GetById
        /// or GetByType.
        /// </summary>
        private void CreateRules() {
            _rules = new Dictionary<SymbolizerRuleType, ISymbolizerRule>();

            _rules.Add(SymbolizerRuleType.GlobalReplaceExcessiveSpaces, new SymbolizerRuleGlobalReplaceExcessiveSpaces());
            _rules.Add(SymbolizerRuleType.GlobalRemoveSpacesIndentLine, new SymbolizerRuleGlobalRemoveSpacesIndentLine());
            _rules.Add(SymbolizerRuleType.GlobalRemoveSpacesAtStartEnd, new SymbolizerRuleGlobalRemoveSpacesAtStartEnd());
            _rules.Add(SymbolizerRuleType.GlobalRemoveSpacesBeforePunct, new SymbolizerRuleGlobalRemoveSpacesBeforePunct());
            _rules.Add(SymbolizerRuleType.GlobalRemoveSpacesAfterPunct, new SymbolizerRuleGlobalRemoveSpacesAfterPunct());
            _rules.Add(SymbolizerRuleType.GlobalInsertSpacesAfterEndPunct, new SymbolizerRuleGlobalInsertSpacesAfterEndPunct());
            // The enum member is singular (Bracket) while the class name is plural; the key is
            // what GetByType searches on.
            _rules.Add(SymbolizerRuleType.GlobalInsertSpacesBeforeBracket, new SymbolizerRuleGlobalInsertSpacesBeforeBrackets());
            _rules.Add(SymbolizerRuleType.GlobalInsertSpacesAfterBracket, new SymbolizerRuleGlobalInsertSpacesAfterBrackets());
            _rules.Add(SymbolizerRuleType.GlobalInsertSpacesAroundSlash, new SymbolizerRuleGlobalInsertSpacesAroundSlash());
            
            _rules.Add(SymbolizerRuleType.GlobalNbspsBeforeUom, new SymbolizerRuleGlobalNbspBeforeUom());
            _rules.Add(SymbolizerRuleType.GlobalNbspsAfterNumberedNoun, new SymbolizerRuleGlobalNbspAfterNumberedNoun());
            _rules.Add(SymbolizerRuleType.GlobalNbspsAfterPreposition, new SymbolizerRuleGlobalNbspAfterPreposition());
            _rules.Add(SymbolizerRuleType.GlobalNbspsBeforeParticle, new SymbolizerRuleGlobalNbspBeforeParticle());
            _rules.Add(SymbolizerRuleType.GlobalNbspsBeforeTitle, new SymbolizerRuleGlobalNbspBeforeTitle());
            _rules.Add(SymbolizerRuleType.GlobalNbspsInsidePhrase, new SymbolizerRuleGlobalNbspInsidePhrase());
            _rules.Add(SymbolizerRuleType.GlobalNbspsReplacePhrase, new SymbolizerRuleGlobalNbspReplacePhrase());
            
            _rules.Add(SymbolizerRuleType.GlobalSymbolsDegreeSign, new SymbolizerRuleGlobalSymbolsDegreeSign());
            _rules.Add(SymbolizerRuleType.GlobalSymbolsMultiplicationSign, new SymbolizerRuleGlobalSymbolsMultiplicationSign());
            _rules.Add(SymbolizerRuleType.GlobalSymbolsTrademarkSign, new SymbolizerRuleGlobalSymbolsTrademarkSign());
            _rules.Add(SymbolizerRuleType.GlobalSymbolsRegisteredMark, new SymbolizerRuleGlobalSymbolsRegisteredMark());
            _rules.Add(SymbolizerRuleType.GlobalSymbolsCopyrightSign, new SymbolizerRuleGlobalSymbolsCopyrightSign());
            _rules.Add(SymbolizerRuleType.GlobalSymbolsFractionSigns, new SymbolizerRuleGlobalSymbolsFractionSigns());
            _rules.Add(SymbolizerRuleType.GlobalSymbolsLessThanOrEqual, new SymbolizerRuleGlobalSymbolsLessThanOrEqual());
            _rules.Add(SymbolizerRuleType.GlobalSymbolsMoreThanOrEqual, new SymbolizerRuleGlobalSymbolsMoreThanOrEqual());
            _rules.Add(SymbolizerRuleType.GlobalSymbolsEllipsis, new SymbolizerRuleGlobalSymbolsEllipsis());
            
            _rules.Add(SymbolizerRuleType.EngNbspGlueDayMonth, new SymbolizerRuleEngNbspGlueDayMonth());

            _rules.Add(SymbolizerRuleType.RusNbspGlueDayMonth, new SymbolizerRuleRusNbspGlueDayMonth());
            _rules.Add(SymbolizerRuleType.RusNbspGlueYearAbbrevToDate, new SymbolizerRuleRusNbspGlueYearAbbrevToDate());
            _rules.Add(SymbolizerRuleType.RusNbspGlueYearAbbrevToYear, new SymbolizerRuleRusNbspGlueYearAbbrevToYear());
            _rules.Add(SymbolizerRuleType.RusNbspGlueInitials, new SymbolizerRuleRusNbspGlueInitials());
            _rules.Add(SymbolizerRuleType.RusSymbolNumber, new SymbolizerRuleRusSymbolNumber());

            _rules.Add(SymbolizerRuleType.FreNbspPunctAndGuillemets, new SymbolizerRuleFreNbspPunctAndGuillemets());
            _rules.Add(SymbolizerRuleType.FreNbspColon, new SymbolizerRuleFreNbspColon());

            _rules.Add(SymbolizerRuleType.JpFwToHf, new SymbolizerRuleJpFwToHf());

            // Registered last but looked up by key, so its position has no effect on lookups.
            _rules.Add(SymbolizerRuleType.GlobalNbspAsThousandSeparator, new SymbolizerRuleGlobalNbspAsThousandSeparator());

        }

        /// <summary>
        /// Maps each of the 35 identifier constants to its rule type. A new rule needs a constant,
        /// an entry here and an entry in CreateRules; an identifier added here without a rule in
        /// CreateRules makes GetById return null for it.
        /// </summary>
        private void CreateIdHashTable() {
            _hashTable = new Dictionary<string, SymbolizerRuleType>();
            _hashTable.Add(GlobalRuleId_ReplaceExcessiveSpaces, SymbolizerRuleType.GlobalReplaceExcessiveSpaces);
            _hashTable.Add(GlobalRuleId_RemoveSpacesIndentLine, SymbolizerRuleType.GlobalRemoveSpacesIndentLine);
            _hashTable.Add(GlobalRuleId_RemoveSpacesAtStartEnd, SymbolizerRuleType.GlobalRemoveSpacesAtStartEnd);
            _hashTable.Add(GlobalRuleId_RemoveSpacesBeforePunct, SymbolizerRuleType.GlobalRemoveSpacesBeforePunct);
            _hashTable.Add(GlobalRuleId_RemoveSpacesAfterPunct, SymbolizerRuleType.GlobalRemoveSpacesAfterPunct);
            _hashTable.Add(GlobalRuleId_InsertSpacesAfterEndPunct, SymbolizerRuleType.GlobalInsertSpacesAfterEndPunct);
            // The constant is named with Brackets but maps to the singular
            // GlobalInsertSpacesBeforeBracket member, which is the key used in CreateRules.
            _hashTable.Add(GlobalRuleId_InsertSpacesBeforeBrackets, SymbolizerRuleType.GlobalInsertSpacesBeforeBracket);
            _hashTable.Add(GlobalRuleId_InsertSpacesAfterBrackets, SymbolizerRuleType.GlobalInsertSpacesAfterBracket);
            _hashTable.Add(GlobalRuleId_InsertSpacesAroundSlash, SymbolizerRuleType.GlobalInsertSpacesAroundSlash);
            _hashTable.Add(GlobalRuleId_NbspBeforeUom, SymbolizerRuleType.GlobalNbspsBeforeUom);
            _hashTable.Add(GlobalRuleId_NbspAfterNumberedNoun, SymbolizerRuleType.GlobalNbspsAfterNumberedNoun);
            _hashTable.Add(GlobalRuleId_NbspAfterPreposition, SymbolizerRuleType.GlobalNbspsAfterPreposition);
            _hashTable.Add(GlobalRuleId_NbspBeforeParticle, SymbolizerRuleType.GlobalNbspsBeforeParticle);
            _hashTable.Add(GlobalRuleId_NbspBeforeTitle, SymbolizerRuleType.GlobalNbspsBeforeTitle);
            _hashTable.Add(GlobalRuleId_NbspInsidePhrase, SymbolizerRuleType.GlobalNbspsInsidePhrase);
            _hashTable.Add(GlobalRuleId_NbspReplacePhrase, SymbolizerRuleType.GlobalNbspsReplacePhrase);
            _hashTable.Add(GlobalRuleId_SymbolsDegreeSign, SymbolizerRuleType.GlobalSymbolsDegreeSign);
            _hashTable.Add(GlobalRuleId_SymbolsMultiplicationSign, SymbolizerRuleType.GlobalSymbolsMultiplicationSign);
            _hashTable.Add(GlobalRuleId_SymbolsTrademarkSign, SymbolizerRuleType.GlobalSymbolsTrademarkSign);
            _hashTable.Add(GlobalRuleId_SymbolsRegisteredMark, SymbolizerRuleType.GlobalSymbolsRegisteredMark);
            _hashTable.Add(GlobalRuleId_SymbolsCopyrightSign, SymbolizerRuleType.GlobalSymbolsCopyrightSign);
            _hashTable.Add(GlobalRuleId_SymbolsFractionSigns, SymbolizerRuleType.GlobalSymbolsFractionSigns);
            _hashTable.Add(GlobalRuleId_SymbolsLessThanOrEqual, SymbolizerRuleType.GlobalSymbolsLessThanOrEqual);
            _hashTable.Add(GlobalRuleId_SymbolsMoreThanOrEqual, SymbolizerRuleType.GlobalSymbolsMoreThanOrEqual);
            _hashTable.Add(GlobalRuleId_SymbolsEllipsis, SymbolizerRuleType.GlobalSymbolsEllipsis);
            
            _hashTable.Add(LangRuleId_Eng_NbspGlueDayMonth, SymbolizerRuleType.EngNbspGlueDayMonth);

            _hashTable.Add(LangRuleId_Rus_NbspGlueDayMonth, SymbolizerRuleType.RusNbspGlueDayMonth);
            _hashTable.Add(LangRuleId_Rus_NbspGlueYearAbbrevToDate, SymbolizerRuleType.RusNbspGlueYearAbbrevToDate);
            _hashTable.Add(LangRuleId_Rus_NbspGlueYearAbbrevToYear, SymbolizerRuleType.RusNbspGlueYearAbbrevToYear);
            _hashTable.Add(LangRuleId_Rus_NbspGlueInitials, SymbolizerRuleType.RusNbspGlueInitials);
            _hashTable.Add(LangRuleId_Rus_SymbolNumber, SymbolizerRuleType.RusSymbolNumber);

            _hashTable.Add(LangRuleId_Fre_NbspPunctAndGuillemets, SymbolizerRuleType.FreNbspPunctAndGuillemets);
            _hashTable.Add(LangRuleId_Fre_NbspColon, SymbolizerRuleType.FreNbspColon);

            _hashTable.Add(LangRuleId_Jp_FwToHf, SymbolizerRuleType.JpFwToHf);

            // This identifier constant has the LangRuleId prefix but maps to the Global-prefixed
            // rule type.
            _hashTable.Add(LangRuleId_NbspAsThousandSeparator, SymbolizerRuleType.GlobalNbspAsThousandSeparator);

        }

        #region Identifiers of symbolizer rules
        /// <summary>
        /// GetById compares these strings exactly, so changing the text of one means callers
        /// passing the old text get null.
        /// </summary>
        public const string GlobalRuleId_ReplaceExcessiveSpaces = "replace_excessive_spaces_with_one_space";
        public const string GlobalRuleId_RemoveSpacesIndentLine = "remove_spaces_and_indent_first_line";
        public const string GlobalRuleId_RemoveSpacesAtStartEnd = "remove_spaces_at_line_start_or_end";
        public const string GlobalRuleId_RemoveSpacesBeforePunct = "remove_spaces_before_punct";
        public const string GlobalRuleId_RemoveSpacesAfterPunct = "remove_spaces_after_punct";
        public const string GlobalRuleId_InsertSpacesAfterEndPunct = "insert_spaces_after_end_punct";
        public const string GlobalRuleId_InsertSpacesBeforeBrackets = "insert_spaces_before_brackets";
        public const string GlobalRuleId_InsertSpacesAfterBrackets = "insert_spaces_after_brackets";
        public const string GlobalRuleId_InsertSpacesAroundSlash = "insert_spaces_around_slash";
        public const string GlobalRuleId_NbspBeforeUom = "nbsp_before_uom";
        public const string GlobalRuleId_NbspAfterNumberedNoun = "nbsp_after_numbered_noun";
        public const string GlobalRuleId_NbspAfterPreposition = "nbsp_after_preposition";
        public const string GlobalRuleId_NbspBeforeParticle = "nbsp_before_particle";
        public const string GlobalRuleId_NbspBeforeTitle = "nbsp_before_title";
        public const string GlobalRuleId_NbspInsidePhrase = "nbsp_inside_phrase";
        public const string GlobalRuleId_NbspReplacePhrase = "nbsp_replace_phrase";
        public const string GlobalRuleId_SymbolsDegreeSign = "symbol_degree_sign";
        public const string GlobalRuleId_SymbolsMultiplicationSign = "symbol_multiplication_sign";
        /// <summary>
        /// The stored text uses short forms ("tm", "r", "c") that differ from the constant names,
        /// and lookups use the text, not the constant name.
        /// </summary>
        public const string GlobalRuleId_SymbolsTrademarkSign = "symbol_tm_sign";
        public const string GlobalRuleId_SymbolsRegisteredMark = "symbol_r_sign";
        public const string GlobalRuleId_SymbolsCopyrightSign = "symbol_c_sign";
        public const string GlobalRuleId_SymbolsFractionSigns = "symbol_fractions";
        public const string GlobalRuleId_SymbolsLessThanOrEqual = "symbol_lte";
        public const string GlobalRuleId_SymbolsMoreThanOrEqual = "symbol_gte";
        public const string GlobalRuleId_SymbolsEllipsis = "symbol_ellipsis";
        public const string LangRuleId_NbspAsThousandSeparator = "nbsp_thousand_separator";
        public const string LangRuleId_Eng_NbspGlueDayMonth = "en_nbsp_glue_day_and_month";
        public const string LangRuleId_Rus_NbspGlueDayMonth = "ru_nbsp_glue_day_and_month";
        public const string LangRuleId_Rus_NbspGlueYearAbbrevToDate = "ru_nbsp_glue_year_abbrev_to_date";
        public const string LangRuleId_Rus_NbspGlueYearAbbrevToYear = "ru_nbsp_glue_year_abbrev_to_year";
        public const string LangRuleId_Rus_NbspGlueInitials = "ru_nbsp_glue_initials";
        public const string LangRuleId_Rus_SymbolNumber = "ru_symbol_number";
        public const string LangRuleId_Fre_NbspPunctAndGuillemets = "fr_nbsp_final_punct_and_guillemets";
        public const string LangRuleId_Fre_NbspColon = "fr_nbsp_colon";
        /// <summary>
        /// The stored text ends in "hw" while the constant name ends in "Hf"; GetById only sees the
        /// string value.
        /// </summary>
        public const string LangRuleId_Jp_FwToHf = "jp_fw_to_hw";

        #endregion Identifiers of symbolizer rules

        #region Fields

        /// <summary>
        /// Null until Instance is first read; after that it holds the one repository object that
        /// Instance returns.
        /// </summary>
        private static SymbolizerRuleRepository instance;

        /// <summary>
        /// Identifier-to-type table, filled only by CreateIdHashTable and read only by GetById.
        /// </summary>
        Dictionary<string, SymbolizerRuleType> _hashTable;
        /// <summary>
        /// Type-to-rule table holding the single instance of each rule, filled only by CreateRules
        /// and read only by GetByType.
        /// </summary>
        Dictionary<SymbolizerRuleType, ISymbolizerRule> _rules;

        #endregion
    }
}
