/*
 * Builds the built-in "(default)" symbolizer profile. When UseFile is set and a saved "(default)"
 * profile file exists in the profile folder, Create returns that file's profile instead.
 * Otherwise, on first use it parses the embedded phrase XML into seven per-type lists held in
 * fields. It then fills a new profile with settings for each global, language and special rule,
 * and the phrase-based rules get those lists by type code. The lists are loaded once per factory
 * instance, and the same list objects are passed as Parameters to every profile it builds
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using JaldeNia;
using JaldeNia.XML;

namespace MinoVel
{
    /// <summary>
    /// Provides default profiles with default phrases.
    /// </summary>
    class SymbolizerDefaultProfileFactory
    {
        /// <summary>
        /// The resource lookup prefixes this name with "MinoVel.", so the embedded file must
        /// be under that namespace.
        /// </summary>
        private const string _xmlResourceName = "symbolizer-default-phrases.xml";
        /// <summary>
        /// These seven lists stay null until ReadPhrasesFromResource runs. Create takes a null
        /// _phrasesUom to mean nothing has been loaded yet, so the lists are filled once and reused
        /// by later calls.
        /// </summary>
        private List<SymbolizerRulePhrase> _phrasesUom;
        private List<SymbolizerRulePhrase> _phrasesTitle;
        private List<SymbolizerRulePhrase> _phrasesNumbered;
        private List<SymbolizerRulePhrase> _phrasesNbspBefore;
        private List<SymbolizerRulePhrase> _phrasesNbspAfter;
        private List<SymbolizerRulePhrase> _phrasesNbspInside;
        private List<SymbolizerRulePhrase> _phrasesReplaced;

        /// <summary>
        /// When true, Create first tries the saved "(default)" profile file. It builds the profile
        /// in code only if there is no file or reading it does not yield a SymbolizerProfile.
        /// </summary>
        public bool UseFile { get; set; }

        public SymbolizerProfile Create()
        {
            if (this.UseFile)
            {
                SymbolizerProfile profileFile = this.ReadFromDefaultProfileFile();
                if (profileFile != null)
                {
                    return profileFile;
                }
            }

            // Checking only _phrasesUom is enough because ReadPhrasesFromResource assigns all
            // seven lists together before it reads anything.
            if (_phrasesUom == null)
            {
                this.ReadPhrasesFromResource();
            }

            SymbolizerProfile profile = new SymbolizerProfile();
            // Each profile this method builds gets the same fixed name, built-in flag and
            // BuiltInId. That lets other code recognise it as the built-in default.
            profile.Name = "(default)";
            profile.IsBuiltIn = true;
            profile.BuiltInId = "e84eab68-007b-44f5-bf91-85737f4992ba";

            // add all rules
            // global rules
            profile.SetRuleSettings(SymbolizerRuleType.GlobalReplaceExcessiveSpaces,
                new SymbolizerRuleSettings() { IsActive = true });
            profile.SetRuleSettings(SymbolizerRuleType.GlobalRemoveSpacesIndentLine,
                new SymbolizerRuleSettings() { IsActive = false });
            profile.SetRuleSettings(SymbolizerRuleType.GlobalRemoveSpacesAtStartEnd,
                new SymbolizerRuleSettings() { IsActive = true });
            // For these two space-removal rules, Parameters is a plain string of characters. The
            // slash rule below stores a SymbolizerSlashSpacing value and the phrase rules store
            // lists, so the type of Parameters depends on the rule.
            profile.SetRuleSettings(SymbolizerRuleType.GlobalRemoveSpacesBeforePunct,
                new SymbolizerRuleSettings() { IsActive = true, Parameters=")],.?!;:»…" });
            profile.SetRuleSettings(SymbolizerRuleType.GlobalRemoveSpacesAfterPunct,
                new SymbolizerRuleSettings() { IsActive = true, Parameters = "([¡¿«" });
            profile.SetRuleSettings(SymbolizerRuleType.GlobalInsertSpacesAfterEndPunct,
                new SymbolizerRuleSettings() { IsActive = true });
            profile.SetRuleSettings(SymbolizerRuleType.GlobalInsertSpacesBeforeBracket,
                new SymbolizerRuleSettings() { IsActive = true });
            profile.SetRuleSettings(SymbolizerRuleType.GlobalInsertSpacesAfterBracket,
                new SymbolizerRuleSettings() { IsActive = true });

            // The slash rule starts inactive, with NoSpaces as its stored choice.
            profile.SetRuleSettings(SymbolizerRuleType.GlobalInsertSpacesAroundSlash,
                new SymbolizerRuleSettings() { IsActive = false, Parameters=SymbolizerSlashSpacing.NoSpaces });

            // Each phrase-based rule gets the field list for its type code, for example "uom"
            // gives _phrasesUom. The entries were filled by ReadPhrasesFromResource above.
            profile.SetRuleSettings(SymbolizerRuleType.GlobalNbspsBeforeUom,
                new SymbolizerRuleSettings() { IsActive = true, Parameters = this.GetListForTypeCode("uom") });
            profile.SetRuleSettings(SymbolizerRuleType.GlobalNbspsAfterNumberedNoun,
                new SymbolizerRuleSettings() { IsActive = true, Parameters = this.GetListForTypeCode("num") });
            profile.SetRuleSettings(SymbolizerRuleType.GlobalNbspsInsidePhrase,
                new SymbolizerRuleSettings() { IsActive = false, Parameters = this.GetListForTypeCode("inside") });
            profile.SetRuleSettings(SymbolizerRuleType.GlobalNbspsBeforeTitle,
                new SymbolizerRuleSettings() { IsActive = true, Parameters = this.GetListForTypeCode("title") });
            profile.SetRuleSettings(SymbolizerRuleType.GlobalNbspsAfterPreposition, 
                new SymbolizerRuleSettings() { IsActive = false, Parameters = this.GetListForTypeCode("after") });
            profile.SetRuleSettings(SymbolizerRuleType.GlobalNbspsBeforeParticle, 
                new SymbolizerRuleSettings() { IsActive = false, Parameters = this.GetListForTypeCode("before") });
            // The "rep" list holds only phrases that had a non-empty replacement in the XML.
            // Phrases without one are dropped while reading.
            profile.SetRuleSettings(SymbolizerRuleType.GlobalNbspsReplacePhrase,
                new SymbolizerRuleSettings() { IsActive = false, Parameters = this.GetListForTypeCode("rep") });

            profile.SetRuleSettings(SymbolizerRuleType.GlobalSymbolsDegreeSign, new SymbolizerRuleSettings() { IsActive = true });
            profile.SetRuleSettings(SymbolizerRuleType.GlobalSymbolsMultiplicationSign, new SymbolizerRuleSettings() { IsActive = true });
            profile.SetRuleSettings(SymbolizerRuleType.GlobalSymbolsTrademarkSign, new SymbolizerRuleSettings() { IsActive = true });
            profile.SetRuleSettings(SymbolizerRuleType.GlobalSymbolsRegisteredMark, new SymbolizerRuleSettings() { IsActive = true });
            profile.SetRuleSettings(SymbolizerRuleType.GlobalSymbolsCopyrightSign, new SymbolizerRuleSettings() { IsActive = true });
            profile.SetRuleSettings(SymbolizerRuleType.GlobalSymbolsFractionSigns, new SymbolizerRuleSettings() { IsActive = true });
            profile.SetRuleSettings(SymbolizerRuleType.GlobalSymbolsLessThanOrEqual, new SymbolizerRuleSettings() { IsActive = true });
            profile.SetRuleSettings(SymbolizerRuleType.GlobalSymbolsMoreThanOrEqual, new SymbolizerRuleSettings() { IsActive = true });
            profile.SetRuleSettings(SymbolizerRuleType.GlobalSymbolsEllipsis, new SymbolizerRuleSettings() { IsActive = true });

            // language rules
            profile.SetRuleSettings(SymbolizerRuleType.EngNbspGlueDayMonth, new SymbolizerRuleSettings() { IsActive = true });
            profile.SetRuleSettings(SymbolizerRuleType.RusNbspGlueDayMonth, new SymbolizerRuleSettings() { IsActive = true });
            profile.SetRuleSettings(SymbolizerRuleType.RusNbspGlueYearAbbrevToDate, new SymbolizerRuleSettings() { IsActive = true });
            profile.SetRuleSettings(SymbolizerRuleType.RusNbspGlueYearAbbrevToYear, new SymbolizerRuleSettings() { IsActive = true });
            profile.SetRuleSettings(SymbolizerRuleType.RusNbspGlueInitials, new SymbolizerRuleSettings() { IsActive = false });
            profile.SetRuleSettings(SymbolizerRuleType.RusSymbolNumber, new SymbolizerRuleSettings() { IsActive = false });
            profile.SetRuleSettings(SymbolizerRuleType.FreNbspPunctAndGuillemets, new SymbolizerRuleSettings() { IsActive = true });
            profile.SetRuleSettings(SymbolizerRuleType.FreNbspColon, new SymbolizerRuleSettings() { IsActive = true });
            

            // TLS Special rules
            profile.SetRuleSettings(SymbolizerRuleType.JpFwToHf,
                new SymbolizerRuleSettings() { IsActive = false, Parameters=SymbolizerHelpers.GetDefaultOptions_JpFwToHf() });
            // The thousand-separator rule is set in a separate method, which fills Parameters with
            // a language list string from SymbolizerHelpers.
            this.SetRuleSettings_GlobalNbspAsThousandSeparator(profile);

            return profile;
        }

        /// <summary>
        /// The file name is "(default)" plus the helper's profile extension, so it matches the
        /// built-in profile's name. Returns null when the file is absent, and also when Read
        /// returns something other than a SymbolizerProfile, because of the "as" cast.
        /// </summary>
        private SymbolizerProfile ReadFromDefaultProfileFile()
        {
            string folderPath = SymbolizerHelpers.GetProfileFolderPath();
            string filePath = Path.Combine(folderPath, "(default)." + SymbolizerHelpers.GetProfileFileExtension());
            if (File.Exists(filePath))
            {
                SymbolizerProfileReaderWriter reader = new SymbolizerProfileReaderWriter();
                reader.FilePath = filePath;
                return reader.Read() as SymbolizerProfile;
            }

            return null;
        }

        /// <summary>
        /// Gets the phrases from embedded file "symbolizer-default-phrases.xml" into properties of this object.
        /// </summary>
        private void ReadPhrasesFromResource()
        {
            // Every call replaces all seven lists with new empty ones before the resource stream
            // is opened.
            _phrasesUom = new List<SymbolizerRulePhrase>();
            _phrasesTitle = new List<SymbolizerRulePhrase>();
            _phrasesNumbered = new List<SymbolizerRulePhrase>();
            _phrasesNbspBefore = new List<SymbolizerRulePhrase>();
            _phrasesNbspAfter = new List<SymbolizerRulePhrase>();
            _phrasesNbspInside = new List<SymbolizerRulePhrase>();
            _phrasesReplaced = new List<SymbolizerRulePhrase>();

            Stream xmlStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MinoVel." + _xmlResourceName);
            if (xmlStream == null)
            {
                // A missing embedded resource is treated as an error, not as an empty phrase set.
                throw new InvalidOperationException("No resource loaded.");
            }

            // The breadcrumbs track the open element path, and their ToString is compared below
            // against paths such as "phrases/phrase/text". GoForward adds each start element and
            // GoBack removes it at the end element.
            var breadcrumbs = new BreadCrumbs(3);

            // read xml here
            List<SymbolizerRulePhrase> currentPhraseList = null;
            string currentPhraseText = null;
            string currentReplacement = null;
            string currentLanguage = null;
            bool matchCase = true;

            System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(xmlStream);
            while (xmlReader.Read())
            {
                switch (xmlReader.NodeType)
                {
                    case System.Xml.XmlNodeType.Element:
                        // Element names are lower-cased so that the lower-case paths in the switch
                        // below match whatever the case of the XML tags.
                        breadcrumbs.GoForward(xmlReader.Name.ToLowerInvariant());
                        break;
                    case System.Xml.XmlNodeType.Text:
                        switch (breadcrumbs.ToString())
                        {
                            case "phrases/phrase/type":
                                // A type code with no matching list gives null, so that phrase is
                                // discarded when it ends. A type text that trims to empty makes
                                // GetListForTypeCode throw ArgumentNullException.
                                currentPhraseList = this.GetListForTypeCode(xmlReader.Value.Trim());
                                break;
                            case "phrases/phrase/text":
                                currentPhraseText = xmlReader.Value.Trim();
                                break;
                            case "phrases/phrase/replacement":
                                currentReplacement = xmlReader.Value.Trim();
                                break;
                            case "phrases/phrase/case":
                                // Unlike the other values, the case text is not trimmed before
                                // XmlHelpers.StringToBool converts it.
                                matchCase = XmlHelpers.StringToBool(xmlReader.Value);
                                break;
                            case "phrases/phrase/lang":
                                currentLanguage = xmlReader.Value.Trim();
                                break;
                        }
                        break;
                    case System.Xml.XmlNodeType.EndElement:
                        breadcrumbs.GoBack();
                        // After GoBack, the path equals "phrases" only when a phrase element
                        // directly under the root has just closed. Closing </text> leaves
                        // "phrases/phrase", so nothing happens, but closing </phrase> leaves
                        // "phrases" and the gathered values are stored as one phrase.
                        if (breadcrumbs.ToString() == "phrases")
                        {
                            // that means we have reached the end of element
                            if (currentPhraseList != null && !String.IsNullOrEmpty(currentPhraseText))
                            {
                                // A missing lang, or "all" in any letter case, is stored as an
                                // empty string. So "ALL" becomes "", and any other value is kept
                                // as trimmed.
                                string currLang = (currentLanguage == null || currentLanguage.Equals("all", StringComparison.OrdinalIgnoreCase)) ? String.Empty : currentLanguage;
                                // A reference comparison identifies the "rep" list. Its phrases
                                // need a non-empty replacement, and every other list ignores any
                                // replacement that was read.
                                if (object.ReferenceEquals(_phrasesReplaced, currentPhraseList))
                                {
                                    // add new phrase with change
                                    if (!String.IsNullOrEmpty(currentReplacement))
                                    {
                                        currentPhraseList.Add(new SymbolizerRulePhrase(currentPhraseText, currentReplacement, currLang, matchCase));
                                    }
                                }
                                else
                                {
                                    // regular phrase
                                    currentPhraseList.Add(new SymbolizerRulePhrase(currentPhraseText, currLang, matchCase));
                                }
                            }

                            // then clear all variables
                            currentPhraseList = null;
                            // Clearing these values keeps a phrase that lacks an element from
                            // inheriting the previous phrase's value.
                            currentPhraseText = null;
                            currentReplacement = null;
                            currentLanguage = null;
                        }
                        break;
                }
            }
            xmlReader.Close();
        }

        /// <summary>
        /// Maps the type codes used both in the XML type elements and in Create to the field lists,
        /// using exact case-sensitive matches. Null or empty throws, and an unknown code returns
        /// null. Before the phrases are loaded, every known code also returns null, because the
        /// fields are still unset.
        /// </summary>
        private List<SymbolizerRulePhrase> GetListForTypeCode(string typeCode)
        {
            if (String.IsNullOrEmpty(typeCode))
            {
                throw new ArgumentNullException("typeCode");
            }

            switch (typeCode)
            {
                case "inside":
                    return _phrasesNbspInside;
                case "num":
                    return _phrasesNumbered;
                case "rep":
                    return _phrasesReplaced;
                case "title":
                    return _phrasesTitle;
                case "uom":
                    return _phrasesUom;
                case "before":
                    return _phrasesNbspBefore;
                case "after":
                    return _phrasesNbspAfter;
            }
            return null;
        }

        /// <summary>
        /// Throws on a null profile. Otherwise the rule is always stored as active, with the
        /// helper's language list string as its parameters.
        /// </summary>
        private void SetRuleSettings_GlobalNbspAsThousandSeparator(SymbolizerProfile profile)
        {
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }

            string optionString = SymbolizerHelpers.GetNbspAsThousandSeparatorLanguageList();
            profile.SetRuleSettings(SymbolizerRuleType.GlobalNbspAsThousandSeparator,
                new SymbolizerRuleSettings() { IsActive = true, Parameters = optionString });
        }

    }
}
