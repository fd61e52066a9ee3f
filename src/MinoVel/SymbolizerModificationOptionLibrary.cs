/*
 * Holds one shared catalogue of the choices offered for symbolizer rule matches, each a
 * SymbolizerRuleMatchModificationOption pairing a numeric type with a prompt string from the
 * resources. The first read of Instance runs the constructor, which builds five standalone
 * standard options and then fills a fixed table keyed by (type, rule type) that QueryOption only
 * reads. A second table keyed by (type, rule type, symbol) starts empty and is filled on demand by
 * QueryTemplatedOption, so after the first request a key keeps returning the same object. Neither
 * table is cleared by this class, and all state lives in the one instance.
 */
using System;
using System.Collections.Generic;

namespace MinoVel
{
    partial class SymbolizerModificationOptionLibrary
    {
        /// <summary>
        /// Null until the first read of Instance, which then stores the library here and returns it
        /// on later reads.
        /// </summary>
        private static SymbolizerModificationOptionLibrary instance;

        /// <summary>
        /// These five standard options are built in CreateStandardOptions and reached only through
        /// their properties; they are not entries of _options, so QueryOption never returns them.
        /// </summary>
        private SymbolizerRuleMatchModificationOption _standardOptionKeepUnchanged;
        private SymbolizerRuleMatchModificationOption _standardOptionUseNbsp;
        private SymbolizerRuleMatchModificationOption _standardOptionUseRegularSpace;
        private SymbolizerRuleMatchModificationOption _standardOptionInsertSpace;
        private SymbolizerRuleMatchModificationOption _standardOptionInsertNbsp;

        /// <summary>
        /// Fixed table filled only during construction; the rule type is part of the key because
        /// the same OPTIONn number is reused across rules, e.g. OPTION1 is registered for
        /// RusSymbolNumber, JpFwToHf and GlobalReplaceExcessiveSpaces.
        /// </summary>
        private Dictionary<Tuple<int, SymbolizerRuleType>, SymbolizerRuleMatchModificationOption> _options;
        /// <summary>
        /// Cache of options created on demand; the symbol is part of the key so one rule type and
        /// option type can have a separate option, with its own prompt, per symbol.
        /// </summary>
        private Dictionary<Tuple<int, SymbolizerRuleType, string>, SymbolizerRuleMatchModificationOption> _templatedOptions;
        
        /// <summary>
        /// Each OPTIONn has exactly one bit set, from OPTION1 = 1 up to OPTION8 = 128, so every one
        /// is positive and passes the type &gt;= 0 check in the query methods.
        /// </summary>
        public const int OPTION1 = 0b00000001;
        public const int OPTION2 = 0b00000010;
        public const int OPTION3 = 0b00000100;
        public const int OPTION4 = 0b00001000;
        public const int OPTION5 = 0b00010000;
        public const int OPTION6 = 0b00100000;
        public const int OPTION7 = 0b01000000;
        public const int OPTION8 = 0b10000000;
        
        /// <summary>
        /// Zero has no bits set, so it equals none of the OPTIONn values; it is the type of the
        /// standard keep-unchanged option.
        /// </summary>
        public const int OPTION_KEEPUNCHANGED = 0;

        /// <summary>
        /// The order matters: both dictionaries must exist before the Create methods call Add on
        /// them. Dictionary.Add throws ArgumentException on a repeated key, so registering the same
        /// (type, rule type) pair twice across these methods would make the first read of Instance
        /// fail.
        /// </summary>
        private SymbolizerModificationOptionLibrary()
        {
            CreateStandardOptions();

            _options = new Dictionary<Tuple<int, SymbolizerRuleType>, SymbolizerRuleMatchModificationOption>();
            _templatedOptions = new Dictionary<Tuple<int, SymbolizerRuleType, string>, SymbolizerRuleMatchModificationOption>();
            CreateGlobalRuleOptions_Spaces();
            CreateGlobalRuleOptions_NBSP();
            CreateGlobalRuleOptions_Symbols();
            CreateLanguageRuleOptions();
        }

        /// <summary>
        /// Each of the five standard properties returns the object made once in
        /// CreateStandardOptions, so repeated reads give the same reference.
        /// </summary>
        public SymbolizerRuleMatchModificationOption StandardOptionKeepUnchanged
        {
            get
            {
                return _standardOptionKeepUnchanged;
            }
        }

        public SymbolizerRuleMatchModificationOption StandardOptionUseNbsp
        {
            get
            {
                return _standardOptionUseNbsp;
            }
        }

        public SymbolizerRuleMatchModificationOption StandardOptionUseRegularSpace
        {
            get
            {
                return _standardOptionUseRegularSpace;
            }
        }

        public SymbolizerRuleMatchModificationOption StandardOptionInsertSpace
        {
            get
            {
                return _standardOptionInsertSpace;
            }
        }

        public SymbolizerRuleMatchModificationOption StandardOptionInsertNbsp
        {
            get
            {
                return _standardOptionInsertNbsp;
            }
        }

        /// <summary>
        /// Looks up an option registered at construction for exactly this type and rule type. An
        /// unregistered pair gives null rather than an exception, e.g. (OPTION4, RusSymbolNumber)
        /// returns null because only OPTION1 to OPTION3 exist for that rule, while invalid
        /// arguments throw.
        /// </summary>
        public SymbolizerRuleMatchModificationOption QueryOption(int type, SymbolizerRuleType ruleType)
        {
            if (_options == null)
                return null;

            if (type < 0)
                throw new ArgumentOutOfRangeException("type");
            // Enum.IsDefined rejects values not named in SymbolizerRuleType, such as integers cast
            // to the enum, and None is rejected explicitly even though it is defined.
            if (!Enum.IsDefined(typeof(SymbolizerRuleType), ruleType) || ruleType == SymbolizerRuleType.None)
                throw new ArgumentOutOfRangeException("ruleType");

            Tuple<int, SymbolizerRuleType> key = new Tuple<int, SymbolizerRuleType>(type, ruleType);
            SymbolizerRuleMatchModificationOption retVal;
            if (_options.TryGetValue(key, out retVal))
                return retVal;

            return null;
        }

        /// <summary>
        /// Returns the cached option for (type, rule type, symbol), creating and storing one with
        /// the given prompt on the first request. The prompt only counts on that first request: a
        /// later call with the same key but a different prompt gets the earlier object with its
        /// original prompt, though the prompt is still validated on every call.
        /// </summary>
        public SymbolizerRuleMatchModificationOption QueryTemplatedOption(int type, SymbolizerRuleType ruleType, string symbol, string prompt)
        {
            if (_templatedOptions == null)
                return null;

            if (type < 0)
                throw new ArgumentOutOfRangeException("type");
            if (!Enum.IsDefined(typeof(SymbolizerRuleType), ruleType) || ruleType == SymbolizerRuleType.None)
                throw new ArgumentOutOfRangeException("ruleType");
            // Empty strings are rejected like null, and both are reported as
            // ArgumentNullException.
            if (string.IsNullOrEmpty(symbol))
                throw new ArgumentNullException("symbol");
            if (string.IsNullOrEmpty(prompt))
                throw new ArgumentNullException("prompt");

            // Tuple compares its items by value, so a fresh key with equal type, rule type and
            // symbol finds the existing entry; the symbol is matched with default string equality,
            // which is case-sensitive.
            Tuple<int, SymbolizerRuleType, string> key = new Tuple<int, SymbolizerRuleType, string>(type, ruleType, symbol);
            SymbolizerRuleMatchModificationOption retVal;

            if (!_templatedOptions.TryGetValue(key, out retVal))
            {
                // The new option's type is the caller's number exactly as given; it is not checked
                // against the OPTIONn constants.
                retVal = new SymbolizerRuleMatchModificationOption(type, prompt);
                
                // Storing the new object makes later calls with this key return it instead of
                // building another.
                _templatedOptions.Add(key, retVal);
            }

            return retVal;
        }

        /// <summary>
        /// Builds the library on a read that finds the field null and returns the stored instance
        /// otherwise.
        /// </summary>
        public static SymbolizerModificationOptionLibrary Instance
        {
            get
            {
                if (instance == null)
                    instance = new SymbolizerModificationOptionLibrary();

                return instance;
            }
        }

        /// <summary>
        /// Must run before anything reads the StandardOption properties, which would otherwise
        /// return null; the constructor calls it first. The types given here are fixed literals and
        /// none of them equals an OPTIONn constant.
        /// </summary>
        private void CreateStandardOptions()
        {
            _standardOptionKeepUnchanged = new SymbolizerRuleMatchModificationOption(type: OPTION_KEEPUNCHANGED, prompt: Properties.Resources.Symbolizer_RuleOption_Standard_KeepUnchanged);
            _standardOptionUseNbsp = new SymbolizerRuleMatchModificationOption(type: 0b0000010000000100, prompt: Properties.Resources.Symbolizer_RuleOption_Standard_UseNbsp);
            _standardOptionUseRegularSpace = new SymbolizerRuleMatchModificationOption(type: 0b0000100000001000, prompt: Properties.Resources.Symbolizer_RuleOption_Standard_UseRegularSpace);
            _standardOptionInsertSpace = new SymbolizerRuleMatchModificationOption(type: 0b0001000000010000, prompt: Properties.Resources.Symbolizer_RuleOption_InsertSpaces_Space);
            _standardOptionInsertNbsp = new SymbolizerRuleMatchModificationOption(type: 0b0010000000100000, prompt: Properties.Resources.Symbolizer_RuleOption_InsertSpaces_Nbsp);
        }

        /// <summary>
        /// Registers language-specific choices: one for RusNbspGlueInitials, three (OPTION1 to
        /// OPTION3) for RusSymbolNumber and one for JpFwToHf. Each entry's key number equals the
        /// option's own type, so the number a caller passes to QueryOption is the type of the
        /// option it gets back.
        /// </summary>
        private void CreateLanguageRuleOptions()
        {
            _options.Add(new Tuple<int, SymbolizerRuleType>(OPTION1,
                                                            SymbolizerRuleType.RusNbspGlueInitials),
                         new SymbolizerRuleMatchModificationOption(type: OPTION1,
                                                                   prompt: Properties.Resources.Symbolizer_RuleOption_RusNbspGlueInitials_Nbsp));

            _options.Add(new Tuple<int, SymbolizerRuleType>(OPTION1,
                                                            SymbolizerRuleType.RusSymbolNumber),
                         new SymbolizerRuleMatchModificationOption(type: OPTION1,
                                                                   prompt: Properties.Resources.Symbolizer_RuleOption_RusSymbolNumber_OrigSpace));

            _options.Add(new Tuple<int, SymbolizerRuleType>(OPTION2,
                                                            SymbolizerRuleType.RusSymbolNumber),
                         new SymbolizerRuleMatchModificationOption(type: OPTION2,
                                                                   prompt: Properties.Resources.Symbolizer_RuleOption_RusSymbolNumber_Nbsp));

            _options.Add(new Tuple<int, SymbolizerRuleType>(OPTION3,
                                                            SymbolizerRuleType.RusSymbolNumber),
                         new SymbolizerRuleMatchModificationOption(type: OPTION3,
                                                                   prompt: Properties.Resources.Symbolizer_RuleOption_RusSymbolNumber_NoSpace));

            _options.Add(new Tuple<int, SymbolizerRuleType>(OPTION1,
                                                            SymbolizerRuleType.JpFwToHf),
                         new SymbolizerRuleMatchModificationOption(type: OPTION1,
                                                                   prompt: Properties.Resources.Symbolizer_RuleOption_JpFwToHf));
        }

        private void CreateGlobalRuleOptions_NBSP()
        {
        }

        /// <summary>
        /// Registers all eight OPTIONn values for GlobalReplaceExcessiveSpaces and OPTION1 to
        /// OPTION4 for GlobalInsertSpacesAroundSlash; the two rules reuse the same numbers without
        /// clashing because the rule type differs in the key.
        /// </summary>
        private void CreateGlobalRuleOptions_Spaces()
        {
            _options.Add(new Tuple<int, SymbolizerRuleType>(OPTION1,
                                                            SymbolizerRuleType.GlobalReplaceExcessiveSpaces),
                         new SymbolizerRuleMatchModificationOption(type: OPTION1,
                                                                   prompt: Properties.Resources.Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Space));

            _options.Add(new Tuple<int, SymbolizerRuleType>(OPTION2,
                                                            SymbolizerRuleType.GlobalReplaceExcessiveSpaces),
                         new SymbolizerRuleMatchModificationOption(type: OPTION2,
                                                                   prompt: Properties.Resources.Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_RegularSpace));

            _options.Add(new Tuple<int, SymbolizerRuleType>(OPTION3,
                                                            SymbolizerRuleType.GlobalReplaceExcessiveSpaces),
                         new SymbolizerRuleMatchModificationOption(type: OPTION3,
                                                                   prompt: Properties.Resources.Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Tab));

            _options.Add(new Tuple<int, SymbolizerRuleType>(OPTION4,
                                                            SymbolizerRuleType.GlobalReplaceExcessiveSpaces),
                         new SymbolizerRuleMatchModificationOption(type: OPTION4,
                                                                   prompt: Properties.Resources.Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Linebreak));

            _options.Add(new Tuple<int, SymbolizerRuleType>(OPTION5,
                                                            SymbolizerRuleType.GlobalReplaceExcessiveSpaces),
                         new SymbolizerRuleMatchModificationOption(type: OPTION5,
                                                                   prompt: Properties.Resources.Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Parabreak));

            _options.Add(new Tuple<int, SymbolizerRuleType>(OPTION6,
                                                            SymbolizerRuleType.GlobalReplaceExcessiveSpaces),
                         new SymbolizerRuleMatchModificationOption(type: OPTION6,
                                                                   prompt: Properties.Resources.Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Blank));

            _options.Add(new Tuple<int, SymbolizerRuleType>(OPTION7,
                                                            SymbolizerRuleType.GlobalReplaceExcessiveSpaces),
                         new SymbolizerRuleMatchModificationOption(type: OPTION7,
                                                                   prompt: Properties.Resources.Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Indent));

            _options.Add(new Tuple<int, SymbolizerRuleType>(OPTION8,
                                                            SymbolizerRuleType.GlobalReplaceExcessiveSpaces),
                         new SymbolizerRuleMatchModificationOption(type: OPTION8,
                                                                   prompt: Properties.Resources.Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Nbsp));

            _options.Add(new Tuple<int, SymbolizerRuleType>(OPTION1,
                                                            SymbolizerRuleType.GlobalInsertSpacesAroundSlash),
                         new SymbolizerRuleMatchModificationOption(type: OPTION1,
                                                                   prompt: Properties.Resources.Symbolizer_RuleOption_GlobalInsertSpacesAroundSlash_Spaces));
            _options.Add(new Tuple<int, SymbolizerRuleType>(OPTION2,
                                                            SymbolizerRuleType.GlobalInsertSpacesAroundSlash),
                         new SymbolizerRuleMatchModificationOption(type: OPTION2,
                                                                   prompt: Properties.Resources.Symbolizer_RuleOption_GlobalInsertSpacesAroundSlash_Nbsps));
            _options.Add(new Tuple<int, SymbolizerRuleType>(OPTION3,
                                                            SymbolizerRuleType.GlobalInsertSpacesAroundSlash),
                         new SymbolizerRuleMatchModificationOption(type: OPTION3,
                                                                   prompt: Properties.Resources.Symbolizer_RuleOption_GlobalInsertSpacesAroundSlash_RemoveSpaces));
            _options.Add(new Tuple<int, SymbolizerRuleType>(OPTION4,
                                                            SymbolizerRuleType.GlobalInsertSpacesAroundSlash),
                         new SymbolizerRuleMatchModificationOption(type: OPTION4,
                                                                   prompt: Properties.Resources.Symbolizer_RuleOption_GlobalInsertSpacesAroundSlash_RemoveSpacesZwspAfter));
        }

        /// <summary>
        /// Registers three choices, OPTION1 to OPTION3, for GlobalSymbolsDegreeSign, with each
        /// key's number matching the option's type as in the other registration methods.
        /// </summary>
        private void CreateGlobalRuleOptions_Symbols()
        {
            _options.Add(new Tuple<int, SymbolizerRuleType>(OPTION1,
                                                            SymbolizerRuleType.GlobalSymbolsDegreeSign),
                         new SymbolizerRuleMatchModificationOption(type: OPTION1,
                                                                   prompt: Properties.Resources.Symbolizer_RuleOption_SymbolDegreeSign_OrigSpacing));

            _options.Add(new Tuple<int, SymbolizerRuleType>(OPTION2,
                                                            SymbolizerRuleType.GlobalSymbolsDegreeSign),
                         new SymbolizerRuleMatchModificationOption(type: OPTION2,
                                                                   prompt: Properties.Resources.Symbolizer_RuleOption_SymbolDegreeSign_Nbsp));

            _options.Add(new Tuple<int, SymbolizerRuleType>(OPTION3,
                                                            SymbolizerRuleType.GlobalSymbolsDegreeSign),
                         new SymbolizerRuleMatchModificationOption(type: OPTION3,
                                                                   prompt: Properties.Resources.Symbolizer_RuleOption_SymbolDegreeSign_NoSpace));
        }
    }
}
