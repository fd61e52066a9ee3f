/*
 * Loads and saves a text-formatting profile as an XML file at FilePath. Read walks the document
 * once with a forward-only XmlReader and tracks the open element path in a breadcrumb stack, so
 * each text node is routed by its full path. Phrase lists are handed to ReadRulePhrases on the
 * same reader, and after the loop defaults are filled in for slash, thousand-separator and
 * full-width settings the file did not supply. Write emits the profile, title, an optional
 * built-in flag and id, then the global-rules and language-rules sections, using one helper per
 * rule shape. Two switch tables translate between rule types and type attribute strings, and two
 * more between slash spacing values and their text.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

using JaldeNia.Strings;
using JaldeNia.XML;

namespace MinoVel
{
    /// <summary>
    /// Implements IProfileReaderWriter for SymbolizerProfile. Read expects the XML layout that
    /// Write produces, so a change to one side needs the matching change on the other.
    /// </summary>
    class SymbolizerProfileReaderWriter : IProfileReaderWriter
    {
        /// <summary>
        /// Values of the rule element's type attribute. Read trims and lowercases the attribute
        /// before matching, so these must stay lowercase. Renaming one makes files that use the old
        /// string load that rule as unknown.
        /// </summary>
        private const string GlobalReplaceExcessiveSpaces = "replace-excessive-spaces";                 // [x]
        private const string GlobalRemoveSpacesIndentLine = "remove-spaces-indent-line";                // [x]
        private const string GlobalRemoveSpacesAtStartEnd = "remove-spaces-at-line-start-end";          // [x]
        private const string GlobalRemoveSpacesBeforePunct = "remove-spaces-before-punct";              // [x]
        private const string GlobalRemoveSpacesAfterPunct = "remove-spaces-after-punct";                // [x]
        private const string GlobalInsertSpacesAfterEndPunct = "insert-spaces-after-end-punct";         // [x]
        private const string GlobalInsertSpacesBeforeBrackets = "insert-spaces-before-brackets";
        private const string GlobalInsertSpacesAfterBrackets = "insert-spaces-after-brackets";
        /// <summary>
        /// Older name of the slash rule. GetRuleTypeEnum still maps it to the same rule type as
        /// GlobalSpacesAroundSlash, but GetRuleTypeString only returns the newer name, so a profile
        /// loaded from an old file is saved under the new one.
        /// </summary>
        private const string GlobalInsertSpacesAroundSlashDeprecated = "insert-spaces-around-slash";  // Deprecated
        private const string GlobalSpacesAroundSlash = "spaces-around-slash";                           // [x]
        private const string GlobalNbspsBeforeUom = "nbsb-before-uom";                                  // [x]
        private const string GlobalNbspsAfterNumberedNoun = "nbsp-after-numbered-noun";                 // [x]
        private const string GlobalNbspsAfterPreposition = "nbsp-after-word";                           // [x]
        private const string GlobalNbspsBeforeParticle = "nsbp-before-word";                            // [x]
        private const string GlobalNbspsBeforeTitle = "nbsp-before-title";                              // [x]
        private const string GlobalNbspsInsidePhrase = "nbsp-inside-phrase";                            // [x]
        private const string GlobalNbspsReplacePhrase = "nbsp-replace-phrase";
        private const string GlobalSymbolsDegreeSign = "symbol-degree-sign";                            // [x]
        private const string GlobalSymbolsMultiplicationSign = "symbol-multiplication-sign";            // [x]
        private const string GlobalSymbolsTrademarkSign = "symbol-trademark-sign";                      // [x]
        private const string GlobalSymbolsRegisteredMark = "symbol-registered-sign";                    // [x]
        private const string GlobalSymbolsCopyrightSign = "symbol-copyright-sign";                      // [x]
        private const string GlobalSymbolsFractionSigns = "symbol-fraction-signs";                      // [x]
        private const string GlobalSymbolsLessThanOrEqual = "symbol-lte";                               // [x]
        private const string GlobalSymbolsMoreThanOrEqual = "symbol-gte";                               // [x]
        private const string GlobalSymbolsEllipsis = "symbol-ellipsis";                                 // [x]
        private const string EngNbspGlueDayMonth = "eng-nbsp-glue-day-month";                           // [x]
        private const string RusNbspGlueDayMonth = "rus-nbsp-glue-day-month";                           // [x]
        private const string RusNbspGlueYearAbbrevToDate = "rus-nbsp-year-abbrev-date";                 // [x]
        private const string RusNbspGlueYearAbbrevToYear = "rus-nbsp-year-abbrev-year";                 // [x]
        private const string RusNbspGlueInitials = "rus-nbsp-initials";                                 // [x]
        private const string RusSymbolNumber = "rus-symbol-number";                                     // [x]
        private const string FreNbspPunctAndGuillemets = "fr-nbsp-final-punct-and-guillemets";          // [x]
        private const string FreNbspColon = "fr-ca-nbsp-colon";                                         // [x]
        private const string JpFwToHf = "ja-fw-to-hw";
        private const string GlobalNbspAsThousandSeparator = "nbsp-thousand-separator";
        /// <summary>
        /// Text stored in the slash rule's value element. GetSlashValueFromString and
        /// GetSlashValueFromEnum translate these to and from SymbolizerSlashSpacing, and unknown
        /// text is read as NoSpaces.
        /// </summary>
        private const string SlashOptionNoSpaces = "nospaces";
        private const string SlashOptionNoSpacesZwspAfter = "nospaces-zero-width-space-after";
        private const string SlashOptionSpacesBothSides = "spaces-both-sides";
        
        /// <summary>
        /// Full path of the profile file, which must be set before Read or Write. Read takes the
        /// initial profile name from it (the file name without extension), and both methods store
        /// the bare file name in the profile.
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// Builds a SymbolizerProfile in one streaming pass. A rule element sets ruleType and
        /// ruleSettings, and these stay in effect for the value and phrases elements that follow it
        /// until the next rule element replaces them.
        /// </summary>
        public object Read()
        {
            // Stack of open element names. Each push in this method and in ReadRulePhrases is
            // matched by a pop on the end node, or at once for an empty element, because an empty
            // element yields no EndElement node.
            BreadCrumbs path = new BreadCrumbs(7);

            // Starts as a user profile named after the file: profiles/Tight.xml gives Name Tight
            // and FileName Tight.xml. A title, built-in or id element in the file overrides these.
            SymbolizerProfile profile = new SymbolizerProfile()
                                        {
                                            BuiltInId = string.Empty,
                                            IsBuiltIn = false,
                                            FileName = Path.GetFileName(this.FilePath),
                                            Name = Path.GetFileNameWithoutExtension(this.FilePath)
                                        };

            // Current rule context, shared by the Element and Text branches below. It is null
            // while inside a rule whose type is unknown or has no settings in the profile, and
            // then that rule's value and phrases content is skipped.
            SymbolizerRuleSettings ruleSettings = null;
            SymbolizerRuleType ruleType = SymbolizerRuleType.None;

            // Activity of the slash rule under its old and new type names. Each stays null unless
            // that name occurs in the file, and the two are compared only after the loop.
            bool? isDeprecatedSlashRuleActive = null;
            bool? isSlashRuleActive = null;
            // Each flag is set when the file supplies a value for its rule. Rules whose flag is
            // still false get defaults after the loop.
            bool isSlashRuleSettingsFound = false;
            bool isThousandSeparatorSettingsFound = false;
            bool isJpFwToHfSettingsFound = false;

            // The reader is disposed when the using block ends, including when a parse error
            // throws out of the loop.
            using (XmlReader reader = XmlReader.Create(this.FilePath))
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:

                            // Names are compared in lowercase, so <Rule> and <rule> are handled
                            // alike, and path records the lowercased name.
                            string elementName = reader.Name.ToLowerInvariant();
                            path.GoForward(elementName);

                            if (elementName == "rule")
                            {
                                // Get rule type and activity

                                string type = (reader["type"] ?? string.Empty).Trim().ToLowerInvariant();
                                // A missing type attribute becomes an empty string, which
                                // GetRuleTypeEnum maps to None. A missing active attribute is read
                                // as no.
                                bool active = XmlHelpers.StringToBool(reader["active"] ?? "no");

                                ruleType = GetRuleTypeEnum(type);

                                // An unknown type clears ruleSettings, so values and phrases under
                                // it are not applied to the previous rule's settings.
                                if (ruleType != SymbolizerRuleType.None)
                                {
                                    // The settings object is taken from the profile and changed in
                                    // place. If the profile has none for this type, ruleSettings
                                    // is null and the rule's content is ignored.
                                    ruleSettings = profile.GetRuleSettings(ruleType);

                                    if (ruleSettings != null)
                                    {
                                        ruleSettings.IsActive = active;

                                        // Both slash type names land on the same settings object,
                                        // so whichever rule element comes last sets IsActive. The
                                        // flags recorded here let the check after the loop give
                                        // the newer name priority.
                                        if (ruleType == SymbolizerRuleType.GlobalInsertSpacesAroundSlash)
                                        {
                                            // Slash Around Rule Workaround

                                            if (type == GlobalInsertSpacesAroundSlashDeprecated)
                                            {
                                                isDeprecatedSlashRuleActive = active;
                                            }
                                            else if (type == GlobalSpacesAroundSlash)
                                            {
                                                isSlashRuleActive = active;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    ruleSettings = null;
                                }
                            }
                            else if (elementName == "phrases" &&
                                     path.ToString() == "profile/global-rules/rule/settings/phrases" &&
                                     ruleSettings != null)
                            {
                                // Only phrase-based rules read a list, and only under
                                // global-rules, as the path test requires. The list replaces
                                // Parameters, so phrases in the file fully override the profile's
                                // list. ReadRulePhrases consumes the reader through the closing
                                // phrases node and pops it from path, so this loop resumes after
                                // the list.
                                if (ruleType == SymbolizerRuleType.GlobalNbspsBeforeUom ||
                                    ruleType == SymbolizerRuleType.GlobalNbspsAfterNumberedNoun ||
                                    ruleType == SymbolizerRuleType.GlobalNbspsBeforeTitle ||
                                    ruleType == SymbolizerRuleType.GlobalNbspsAfterPreposition ||
                                    ruleType == SymbolizerRuleType.GlobalNbspsBeforeParticle ||
                                    ruleType == SymbolizerRuleType.GlobalNbspsInsidePhrase ||
                                    ruleType == SymbolizerRuleType.GlobalNbspsReplacePhrase)
                                {
                                    List<SymbolizerRulePhrase> phrases = ReadRulePhrases(reader, path, ruleType);

                                    ruleSettings.Parameters = phrases;
                                }
                            }

                            // An element such as <rule type="x" active="yes"/> produces no
                            // EndElement node, so its name is popped here. After ReadRulePhrases
                            // the reader sits on an end node, for which IsEmptyElement is false,
                            // so nothing extra is popped.
                            if (reader.IsEmptyElement)
                            {
                                path.GoBack();
                            }

                            break;

                        case XmlNodeType.Text:

                            // Text is matched by its full element path, so the same element name
                            // elsewhere, such as a title inside a rule, is ignored.
                            switch (path.ToString())
                            {
                                case "profile/title":
                                    // The title is stored as read, without trimming, and replaces
                                    // the name taken from the file path.
                                    profile.Name = reader.Value;
                                    break;

                                case "profile/built-in":
                                    profile.IsBuiltIn = StringHelpers.StringToBool(reader.Value);
                                    break;

                                case "profile/id":
                                    profile.BuiltInId = reader.Value.Trim(); // Trim is required
                                    break;

                                // Both sections share one handler, so a value is applied by rule
                                // type whichever section holds it. For rule types not tested
                                // below, the value is ignored.
                                case "profile/global-rules/rule/settings/value":
                                case "profile/language-rules/rule/settings/value":

                                    if (ruleSettings != null)
                                    {
                                        // The punctuation rules keep their value as a trimmed
                                        // string. No found flag is set for them, so without a
                                        // value they keep whatever Parameters the profile already
                                        // had.
                                        if (ruleType == SymbolizerRuleType.GlobalRemoveSpacesAfterPunct ||
                                            ruleType == SymbolizerRuleType.GlobalRemoveSpacesBeforePunct)
                                        {
                                            // Remove Spaces After/Before Punct

                                            ruleSettings.Parameters = reader.Value.Trim();
                                        }
                                        else if (ruleType == SymbolizerRuleType.GlobalNbspAsThousandSeparator)
                                        {
                                            // NBSP as 1000th Separator

                                            ruleSettings.Parameters = reader.Value.Trim();
                                            // Marks the value as found so the default language
                                            // list is not applied after the loop.
                                            isThousandSeparatorSettingsFound = true;
                                        }
                                        else if (ruleType == SymbolizerRuleType.GlobalInsertSpacesAroundSlash)
                                        {
                                            // Slash Around

                                            ruleSettings.Parameters = GetSlashValueFromString(reader.Value.Trim());
                                            // Slash text is converted to the enum: "
                                            // Spaces-Both-Sides " trims and lowercases to
                                            // spaces-both-sides and gives SpacesBothSides, while
                                            // any unknown text gives NoSpaces.
                                            isSlashRuleSettingsFound = true;
                                        }
                                        else if (ruleType == SymbolizerRuleType.JpFwToHf)
                                        {
                                            // JP FW to HF

                                            ruleSettings.Parameters = reader.Value.Trim();
                                            isJpFwToHfSettingsFound = true;
                                        }
                                    }

                                    break;
                            }

                            break;

                        case XmlNodeType.EndElement:

                            // Pops the element that this node closes. ReadRulePhrases does the
                            // same for the nodes it consumes, so path stays aligned with the
                            // reader.
                            path.GoBack();
                            break;
                    }
                }
            }

            // Assign default 

            if (!isSlashRuleSettingsFound)
            {
                // Without a slash value in the file, Parameters becomes SpacesBothSides. Write
                // falls back to NoSpaces only when Parameters is null, so this default is what a
                // later save stores.
                ruleSettings = profile.GetRuleSettings(SymbolizerRuleType.GlobalInsertSpacesAroundSlash);

                if (ruleSettings != null)
                {
                    ruleSettings.Parameters = SymbolizerSlashSpacing.SpacesBothSides;
                }
            }

            if (!isThousandSeparatorSettingsFound)
            {
                // A value element with no text produces no Text node and therefore counts as
                // absent, so this rule then receives the list from SymbolizerHelpers.
                ruleSettings = profile.GetRuleSettings(SymbolizerRuleType.GlobalNbspAsThousandSeparator);

                if (ruleSettings != null)
                {
                    ruleSettings.Parameters = SymbolizerHelpers.GetNbspAsThousandSeparatorLanguageList();
                }
            }

            if (!isJpFwToHfSettingsFound)
            {
                // Same fallback for the full-width rule: without a text value it receives the
                // options from SymbolizerHelpers.
                ruleSettings = profile.GetRuleSettings(SymbolizerRuleType.JpFwToHf);

                if (ruleSettings != null)
                {
                    ruleSettings.Parameters = SymbolizerHelpers.GetDefaultOptions_JpFwToHf();
                }
            }

            // Get activity from deprecated rule

            if (isDeprecatedSlashRuleActive != null && isSlashRuleActive != null)
            {
                // Reached only when the file contains both slash type names, and the newer
                // element's activity wins. For example, spaces-around-slash active=no followed by
                // insert-spaces-around-slash active=yes leaves IsActive true after the loop, and
                // this step resets it to false.
                ruleSettings = profile.GetRuleSettings(SymbolizerRuleType.GlobalInsertSpacesAroundSlash);

                if (ruleSettings != null)
                {
                    ruleSettings.IsActive = isSlashRuleActive.Value;
                }
            }
            
            // The match is exact and case-sensitive, and it is made on the final name, whether
            // that came from the title element or the file name.
            if (profile.Name == "(default)")
            {
                // Not safe
                // The first created profile has the name "(default)".
                // If the user renamed it, manage the built-in flag and ID is impossible.
                
                profile.BuiltInId = "e84eab68-007b-44f5-bf91-85737f4992ba";
                profile.IsBuiltIn = true;
            }

            return profile;
        }

        /// <summary>
        /// Serialises the profile to FilePath, replacing any existing file, and returns true
        /// whenever no exception is thrown. The argument must be a SymbolizerProfile: null or any
        /// other type yields ArgumentNullException before the file is opened.
        /// </summary>
        public bool Write(object profile)
        {
            SymbolizerProfile sprofile = profile as SymbolizerProfile;

            if (sprofile == null)
            {
                throw new System.ArgumentNullException("profile");
            }

            // FileMode.Create creates the file, or truncates an existing one, before anything is
            // written.
            FileStream stream = new FileStream(this.FilePath, FileMode.Create);

            // The output is indented UTF-8 and includes an XML declaration.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = false;
            settings.Encoding = System.Text.Encoding.UTF8;

            XmlWriter writer = XmlWriter.Create(stream, settings);

            writer.WriteStartDocument();

            writer.WriteStartElement("profile");

            // Declares the xsi and xsd namespace prefixes on the root element. Read does not look
            // at them.
            writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
            writer.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");

            writer.WriteStartElement("title");
            writer.WriteString(sprofile.Name);
            writer.WriteEndElement();

            // built-in is written only for built-in profiles, and id only when it is also
            // non-blank. Read's defaults when these elements are absent are false and an empty id.
            if (sprofile.IsBuiltIn)
            {
                writer.WriteStartElement("built-in");
                writer.WriteString(StringHelpers.BoolToString_English(sprofile.IsBuiltIn));
                writer.WriteEndElement();

                if (!string.IsNullOrWhiteSpace(sprofile.BuiltInId))
                {
                    writer.WriteStartElement("id");
                    writer.WriteString(sprofile.BuiltInId);
                    writer.WriteEndElement();
                }
            }

            // The call order here sets the rule order in the file. Read depends on order only for
            // the two slash names, and only the newer slash name is written.
            writer.WriteStartElement("global-rules");

            this.AddSimpleRule(writer, SymbolizerRuleType.GlobalReplaceExcessiveSpaces, sprofile);
            this.AddSimpleRule(writer, SymbolizerRuleType.GlobalRemoveSpacesIndentLine, sprofile);
            this.AddSimpleRule(writer, SymbolizerRuleType.GlobalRemoveSpacesAtStartEnd, sprofile);
            this.AddRuleWithTextParam(writer, SymbolizerRuleType.GlobalRemoveSpacesBeforePunct, sprofile);
            this.AddRuleWithTextParam(writer, SymbolizerRuleType.GlobalRemoveSpacesAfterPunct, sprofile);
            this.AddSimpleRule(writer, SymbolizerRuleType.GlobalInsertSpacesAfterEndPunct, sprofile);
            this.AddSimpleRule(writer, SymbolizerRuleType.GlobalInsertSpacesBeforeBracket, sprofile);
            this.AddSimpleRule(writer, SymbolizerRuleType.GlobalInsertSpacesAfterBracket, sprofile);
            this.AddSlashRule(writer, sprofile);
            this.AddRuleWithPhrases(writer, SymbolizerRuleType.GlobalNbspsBeforeUom, sprofile);
            this.AddRuleWithPhrases(writer, SymbolizerRuleType.GlobalNbspsAfterNumberedNoun, sprofile);
            this.AddRuleWithPhrases(writer, SymbolizerRuleType.GlobalNbspsAfterPreposition, sprofile);
            this.AddRuleWithPhrases(writer, SymbolizerRuleType.GlobalNbspsBeforeParticle, sprofile);
            this.AddRuleWithPhrases(writer, SymbolizerRuleType.GlobalNbspsBeforeTitle, sprofile);
            this.AddRuleWithPhrases(writer, SymbolizerRuleType.GlobalNbspsInsidePhrase, sprofile);
            this.AddRuleWithPhrases(writer, SymbolizerRuleType.GlobalNbspsReplacePhrase, sprofile);
            this.AddSimpleRule(writer, SymbolizerRuleType.GlobalSymbolsDegreeSign, sprofile);
            this.AddSimpleRule(writer, SymbolizerRuleType.GlobalSymbolsMultiplicationSign, sprofile);
            this.AddSimpleRule(writer, SymbolizerRuleType.GlobalSymbolsTrademarkSign, sprofile);
            this.AddSimpleRule(writer, SymbolizerRuleType.GlobalSymbolsRegisteredMark, sprofile);
            this.AddSimpleRule(writer, SymbolizerRuleType.GlobalSymbolsCopyrightSign, sprofile);
            this.AddSimpleRule(writer, SymbolizerRuleType.GlobalSymbolsFractionSigns, sprofile);
            this.AddSimpleRule(writer, SymbolizerRuleType.GlobalSymbolsLessThanOrEqual, sprofile);
            this.AddSimpleRule(writer, SymbolizerRuleType.GlobalSymbolsMoreThanOrEqual, sprofile);
            this.AddSimpleRule(writer, SymbolizerRuleType.GlobalSymbolsEllipsis, sprofile);

            writer.WriteEndElement();

            // The full-width and thousand-separator rules are written under language-rules. Read
            // accepts value elements under either section, so where they are placed does not
            // affect loading.
            writer.WriteStartElement("language-rules");

            this.AddSimpleRule(writer, SymbolizerRuleType.EngNbspGlueDayMonth, sprofile);
            this.AddSimpleRule(writer, SymbolizerRuleType.RusNbspGlueDayMonth, sprofile);
            this.AddSimpleRule(writer, SymbolizerRuleType.RusNbspGlueYearAbbrevToDate, sprofile);
            this.AddSimpleRule(writer, SymbolizerRuleType.RusNbspGlueYearAbbrevToYear, sprofile);
            this.AddSimpleRule(writer, SymbolizerRuleType.RusNbspGlueInitials, sprofile);
            this.AddSimpleRule(writer, SymbolizerRuleType.RusSymbolNumber, sprofile);
            this.AddSimpleRule(writer, SymbolizerRuleType.FreNbspPunctAndGuillemets, sprofile);
            this.AddSimpleRule(writer, SymbolizerRuleType.FreNbspColon, sprofile);
            this.AddRuleWithTextParam(writer, SymbolizerRuleType.JpFwToHf, sprofile);
            this.AddRuleWithTextParam(writer, SymbolizerRuleType.GlobalNbspAsThousandSeparator, sprofile);

            writer.WriteEndElement();

            writer.WriteEndElement(); // profile

            // Flush pushes the XmlWriter's buffered output into the stream before the stream is
            // closed. Closing first would lose the buffered tail of the document.
            writer.Flush();

            stream.Close();

            // FileName is updated only after the write completes, so writing to a new path
            // repoints the profile's file reference. Name is left as it is.
            sprofile.FileName = Path.GetFileName(this.FilePath);

            return true;
        }

        /// <summary>
        /// Collects phrase elements until the end of the enclosing phrases element, which the
        /// caller has already entered and pushed onto path. Returns the list when it meets the
        /// closing phrases node, or null if the document ends first. Each phrase starts new at its
        /// phrase tag and is added at its end tag, so a field missing from the file keeps the
        /// default of a new SymbolizerRulePhrase.
        /// </summary>
        private List<SymbolizerRulePhrase> ReadRulePhrases(XmlReader reader, BreadCrumbs path, SymbolizerRuleType ruleType)
        {
            if (reader == null)
            {
                throw new System.ArgumentNullException("reader");
            }

            if (path == null)
            {
                throw new System.ArgumentNullException("path");
            }

            // Rejects integers cast to the enum that match no member. None passes this check.
            if (!System.Enum.IsDefined(typeof(SymbolizerRuleType), ruleType))
            {
                throw new System.ArgumentOutOfRangeException("ruleType");
            }

            List<SymbolizerRulePhrase> list = new List<SymbolizerRulePhrase>();

            SymbolizerRulePhrase phrase = null;
            // Name of the most recently opened element, used to decide which phrase field a text
            // node fills.
            string element = null;

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:

                        element = reader.Name.ToLowerInvariant();
                        path.GoForward(element);

                        if (element == "phrase")
                        {
                            // A phrase tag discards any unfinished phrase and starts a fresh one.
                            phrase = new SymbolizerRulePhrase();
                        }

                        if (reader.IsEmptyElement)
                        {
                            path.GoBack();
                        }

                        break;

                    case XmlNodeType.Text:

                        // Text outside a phrase, or after the phrase has been added to the list,
                        // is ignored.
                        if (phrase != null)
                        {
                            switch (element)
                            {
                                case "text":

                                    phrase.Text = reader.Value.Trim();
                                    break;

                                case "replacement":

                                    // Replacement text is kept only for the replace-phrase rule
                                    // and dropped for other rules. This matches Write, which emits
                                    // the element only for that rule.
                                    if (ruleType == SymbolizerRuleType.GlobalNbspsReplacePhrase)
                                    {
                                        // Replacement phrases only

                                        phrase.ReplacementText = reader.Value.Trim();
                                    }

                                    break;

                                case "lang":

                                    // Language codes are trimmed and lowercased: " DE-de " becomes
                                    // de-de.
                                    phrase.Language = reader.Value.Trim().ToLowerInvariant();
                                    break;

                                case "case-sensitive":

                                    phrase.CaseSensitive = XmlHelpers.StringToBool(reader.Value);
                                    break;
                            }
                        }

                        break;

                    case XmlNodeType.EndElement:

                        // Pops before testing the name, so the closing phrases node is also
                        // removed from path. The caller then finds the reader on an end node and
                        // does not pop again.
                        path.GoBack();

                        string name = reader.Name.ToLowerInvariant();

                        if (name == "phrase")
                        {
                            if (phrase != null)
                            {
                                list.Add(phrase);
                                phrase = null;
                            }
                        }
                        else if (name == "phrases")
                        {
                            return list;
                        }

                        break;
                }
            }

            // Reached only if the document ends before a closing phrases element. The caller then
            // stores this null as the rule's Parameters.
            return null;
        }

        /// <summary>
        /// Writes &lt;rule type=... active=.../&gt; with no settings. Undefined enum values throw.
        /// For None, and for rule types with no settings in the profile, nothing is written and the
        /// rule is absent from the file.
        /// </summary>
        private void AddSimpleRule(XmlWriter writer, SymbolizerRuleType ruleType, SymbolizerProfile profile)
        {
            if (!System.Enum.IsDefined(typeof(SymbolizerRuleType), ruleType))
            {
                throw new System.ArgumentOutOfRangeException("ruleType");
            }

            if (ruleType == SymbolizerRuleType.None)
            {
                return;
            }

            SymbolizerRuleSettings ruleSettings = profile.GetRuleSettings(ruleType);

            if (ruleSettings == null)
            {
                return;
            }

            writer.WriteStartElement("rule");

            writer.WriteAttributeString("type", GetRuleTypeString(ruleType));
            // Activity is written by StringHelpers.BoolToString_English and read back by
            // XmlHelpers.StringToBool, so the two helpers must agree on the words used.
            writer.WriteAttributeString("active", StringHelpers.BoolToString_English(ruleSettings.IsActive));

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the rule with one settings/value child holding Parameters as text, which is the
        /// shape Read looks for under rule/settings/value.
        /// </summary>
        private void AddRuleWithTextParam(XmlWriter writer, SymbolizerRuleType ruleType, SymbolizerProfile profile)
        {
            if (!System.Enum.IsDefined(typeof(SymbolizerRuleType), ruleType))
            {
                throw new System.ArgumentOutOfRangeException("ruleType");
            }

            if (ruleType == SymbolizerRuleType.None)
            {
                return;
            }

            SymbolizerRuleSettings ruleSettings = profile.GetRuleSettings(ruleType);

            if (ruleSettings == null)
            {
                return;
            }

            // Parameters that is null or not a string is written as an empty value, and Read
            // treats that as no value. The thousand-separator and full-width rules then get their
            // defaults, and the punctuation rules keep the profile's existing Parameters.
            string value = ruleSettings.Parameters as string ?? string.Empty;

            writer.WriteStartElement("rule");

            writer.WriteAttributeString("type", GetRuleTypeString(ruleType));
            writer.WriteAttributeString("active", StringHelpers.BoolToString_English(ruleSettings.IsActive));

            writer.WriteStartElement("settings");
            writer.WriteStartElement("value");
            // WriteValue escapes characters such as < and & as entities, so any punctuation list
            // is stored verbatim.
            writer.WriteValue(value);
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the slash rule under its newer type name, with its spacing option as text. No
        /// range check is needed here because the rule type is fixed.
        /// </summary>
        private void AddSlashRule(XmlWriter writer, SymbolizerProfile profile)
        {
            SymbolizerRuleSettings ruleSettings = profile.GetRuleSettings(SymbolizerRuleType.GlobalInsertSpacesAroundSlash);

            if (ruleSettings == null)
            {
                return;
            }

            // Parameters must be null or a boxed SymbolizerSlashSpacing. Null is written as
            // nospaces, and any other type makes the unboxing cast throw InvalidCastException.
            SymbolizerSlashSpacing value = (SymbolizerSlashSpacing)((ruleSettings.Parameters ??
                                                                     SymbolizerSlashSpacing.NoSpaces));

            writer.WriteStartElement("rule");

            writer.WriteAttributeString("type", GetRuleTypeString(SymbolizerRuleType.GlobalInsertSpacesAroundSlash));
            writer.WriteAttributeString("active", StringHelpers.BoolToString_English(ruleSettings.IsActive));

            writer.WriteStartElement("settings");
            writer.WriteStartElement("value");
            writer.WriteValue(GetSlashValueFromEnum(value));
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes a phrase-based rule. The settings element always appears, but it holds a phrases
        /// element only when Parameters is a non-empty List&lt;SymbolizerRulePhrase&gt;; any other
        /// Parameters produces an empty settings element.
        /// </summary>
        private void AddRuleWithPhrases(XmlWriter writer, SymbolizerRuleType ruleType, SymbolizerProfile profile)
        {
            if (!System.Enum.IsDefined(typeof(SymbolizerRuleType), ruleType))
            {
                throw new System.ArgumentOutOfRangeException("ruleType");
            }

            if (ruleType == SymbolizerRuleType.None)
            {
                return;
            }

            SymbolizerRuleSettings ruleSettings = profile.GetRuleSettings(ruleType);

            if (ruleSettings == null)
            {
                return;
            }

            List<SymbolizerRulePhrase> phrases = ruleSettings.Parameters as List<SymbolizerRulePhrase>;
            // Only the replace-phrase rule carries replacement text, mirroring the check in
            // ReadRulePhrases.
            bool isPhraseReplacement = (ruleType == SymbolizerRuleType.GlobalNbspsReplacePhrase);

            writer.WriteStartElement("rule");

            writer.WriteAttributeString("type", GetRuleTypeString(ruleType));
            writer.WriteAttributeString("active", StringHelpers.BoolToString_English(ruleSettings.IsActive));

            writer.WriteStartElement("settings");

            if (phrases != null && phrases.Count > 0)
            {
                writer.WriteStartElement("phrases");

                foreach (SymbolizerRulePhrase phrase in phrases)
                {
                    // Children are written in the order text, replacement, lang, case-sensitive.
                    // ReadRulePhrases matches them by element name, so reading does not depend on
                    // this order.
                    writer.WriteStartElement("phrase");

                    writer.WriteStartElement("text");
                    writer.WriteValue(phrase.Text);
                    writer.WriteEndElement();

                    if (isPhraseReplacement)
                    {
                        writer.WriteStartElement("replacement");
                        writer.WriteValue(phrase.ReplacementText);
                        writer.WriteEndElement();
                    }

                    writer.WriteStartElement("lang");
                    writer.WriteValue(phrase.Language);
                    writer.WriteEndElement();

                    writer.WriteStartElement("case-sensitive");
                    writer.WriteValue(StringHelpers.BoolToString_English(phrase.CaseSensitive));
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /// <summary>
        /// Maps a rule type to its type attribute string. Undefined values throw, and None or any
        /// member without a case returns an empty string.
        /// </summary>
        private string GetRuleTypeString(SymbolizerRuleType type)
        {
            if (!System.Enum.IsDefined(typeof(SymbolizerRuleType), type))
            {
                throw new System.ArgumentOutOfRangeException("type");
            }

            string value;

            switch (type)
            {
                case SymbolizerRuleType.GlobalReplaceExcessiveSpaces:
                    value = GlobalReplaceExcessiveSpaces;
                    break;

                case SymbolizerRuleType.GlobalRemoveSpacesIndentLine:
                    value = GlobalRemoveSpacesIndentLine;
                    break;

                case SymbolizerRuleType.GlobalRemoveSpacesAtStartEnd:
                    value = GlobalRemoveSpacesAtStartEnd;
                    break;

                case SymbolizerRuleType.GlobalRemoveSpacesBeforePunct:
                    value = GlobalRemoveSpacesBeforePunct;
                    break;

                case SymbolizerRuleType.GlobalRemoveSpacesAfterPunct:
                    value = GlobalRemoveSpacesAfterPunct;
                    break;

                case SymbolizerRuleType.GlobalInsertSpacesAfterEndPunct:
                    value = GlobalInsertSpacesAfterEndPunct;
                    break;

                case SymbolizerRuleType.GlobalInsertSpacesBeforeBracket:
                    value = GlobalInsertSpacesBeforeBrackets;
                    break;

                case SymbolizerRuleType.GlobalInsertSpacesAfterBracket:
                    value = GlobalInsertSpacesAfterBrackets;
                    break;

                // The deprecated slash name is never produced, so saving converts older files to
                // the newer name.
                case SymbolizerRuleType.GlobalInsertSpacesAroundSlash:
                    value = GlobalSpacesAroundSlash;
                    break;

                case SymbolizerRuleType.GlobalNbspsBeforeUom:
                    value = GlobalNbspsBeforeUom;
                    break;

                case SymbolizerRuleType.GlobalNbspsAfterNumberedNoun:
                    value = GlobalNbspsAfterNumberedNoun;
                    break;

                case SymbolizerRuleType.GlobalNbspsAfterPreposition:
                    value = GlobalNbspsAfterPreposition;
                    break;

                case SymbolizerRuleType.GlobalNbspsBeforeParticle:
                    value = GlobalNbspsBeforeParticle;
                    break;

                case SymbolizerRuleType.GlobalNbspsBeforeTitle:
                    value = GlobalNbspsBeforeTitle;
                    break;

                case SymbolizerRuleType.GlobalNbspsInsidePhrase:
                    value = GlobalNbspsInsidePhrase;
                    break;

                case SymbolizerRuleType.GlobalNbspsReplacePhrase:
                    value = GlobalNbspsReplacePhrase;
                    break;

                case SymbolizerRuleType.GlobalSymbolsDegreeSign:
                    value = GlobalSymbolsDegreeSign;
                    break;

                case SymbolizerRuleType.GlobalSymbolsMultiplicationSign:
                    value = GlobalSymbolsMultiplicationSign;
                    break;

                case SymbolizerRuleType.GlobalSymbolsTrademarkSign:
                    value = GlobalSymbolsTrademarkSign;
                    break;

                case SymbolizerRuleType.GlobalSymbolsRegisteredMark:
                    value = GlobalSymbolsRegisteredMark;
                    break;

                case SymbolizerRuleType.GlobalSymbolsCopyrightSign:
                    value = GlobalSymbolsCopyrightSign;
                    break;

                case SymbolizerRuleType.GlobalSymbolsFractionSigns:
                    value = GlobalSymbolsFractionSigns;
                    break;

                case SymbolizerRuleType.GlobalSymbolsLessThanOrEqual:
                    value = GlobalSymbolsLessThanOrEqual;
                    break;

                case SymbolizerRuleType.GlobalSymbolsMoreThanOrEqual:
                    value = GlobalSymbolsMoreThanOrEqual;
                    break;

                case SymbolizerRuleType.GlobalSymbolsEllipsis:
                    value = GlobalSymbolsEllipsis;
                    break;

                case SymbolizerRuleType.EngNbspGlueDayMonth:
                    value = EngNbspGlueDayMonth;
                    break;

                case SymbolizerRuleType.RusNbspGlueDayMonth:
                    value = RusNbspGlueDayMonth;
                    break;

                case SymbolizerRuleType.RusNbspGlueYearAbbrevToDate:
                    value = RusNbspGlueYearAbbrevToDate;
                    break;

                case SymbolizerRuleType.RusNbspGlueYearAbbrevToYear:
                    value = RusNbspGlueYearAbbrevToYear;
                    break;

                case SymbolizerRuleType.RusNbspGlueInitials:
                    value = RusNbspGlueInitials;
                    break;

                case SymbolizerRuleType.RusSymbolNumber:
                    value = RusSymbolNumber;
                    break;

                case SymbolizerRuleType.FreNbspPunctAndGuillemets:
                    value = FreNbspPunctAndGuillemets;
                    break;

                case SymbolizerRuleType.FreNbspColon:
                    value = FreNbspColon;
                    break;

                case SymbolizerRuleType.JpFwToHf:
                    value = JpFwToHf;
                    break;

                case SymbolizerRuleType.GlobalNbspAsThousandSeparator:
                    value = GlobalNbspAsThousandSeparator;
                    break;

                default:
                    value = string.Empty;
                    break;
            }

            return value;
        }

        /// <summary>
        /// Inverse of GetRuleTypeString using exact, case-sensitive matches. Read passes the
        /// attribute trimmed and lowercased, and anything unmatched, including an empty string,
        /// returns None.
        /// </summary>
        private SymbolizerRuleType GetRuleTypeEnum(string type)
        {
            SymbolizerRuleType enumValue;

            switch (type)
            {
                case GlobalReplaceExcessiveSpaces:
                    enumValue = SymbolizerRuleType.GlobalReplaceExcessiveSpaces;
                    break;

                case GlobalRemoveSpacesIndentLine:
                    enumValue = SymbolizerRuleType.GlobalRemoveSpacesIndentLine;
                    break;

                case GlobalRemoveSpacesAtStartEnd:
                    enumValue = SymbolizerRuleType.GlobalRemoveSpacesAtStartEnd;
                    break;

                case GlobalRemoveSpacesBeforePunct:
                    enumValue = SymbolizerRuleType.GlobalRemoveSpacesBeforePunct;
                    break;

                case GlobalRemoveSpacesAfterPunct:
                    enumValue = SymbolizerRuleType.GlobalRemoveSpacesAfterPunct;
                    break;

                case GlobalInsertSpacesAfterEndPunct:
                    enumValue = SymbolizerRuleType.GlobalInsertSpacesAfterEndPunct;
                    break;

                case GlobalInsertSpacesBeforeBrackets:
                    enumValue = SymbolizerRuleType.GlobalInsertSpacesBeforeBracket;
                    break;

                case GlobalInsertSpacesAfterBrackets:
                    enumValue = SymbolizerRuleType.GlobalInsertSpacesAfterBracket;
                    break;

                // Both slash names return the same rule type. Read tells them apart by comparing
                // the type string itself.
                case GlobalInsertSpacesAroundSlashDeprecated:
                    // Deprecated

                    enumValue = SymbolizerRuleType.GlobalInsertSpacesAroundSlash;
                    break;

                case GlobalSpacesAroundSlash:
                    // New

                    enumValue = SymbolizerRuleType.GlobalInsertSpacesAroundSlash;
                    break;

                case GlobalNbspsBeforeUom:
                    enumValue = SymbolizerRuleType.GlobalNbspsBeforeUom;
                    break;

                case GlobalNbspsAfterNumberedNoun:
                    enumValue = SymbolizerRuleType.GlobalNbspsAfterNumberedNoun;
                    break;

                case GlobalNbspsAfterPreposition:
                    enumValue = SymbolizerRuleType.GlobalNbspsAfterPreposition;
                    break;

                case GlobalNbspsBeforeParticle:
                    enumValue = SymbolizerRuleType.GlobalNbspsBeforeParticle;
                    break;

                case GlobalNbspsBeforeTitle:
                    enumValue = SymbolizerRuleType.GlobalNbspsBeforeTitle;
                    break;

                case GlobalNbspsInsidePhrase:
                    enumValue = SymbolizerRuleType.GlobalNbspsInsidePhrase;
                    break;

                case GlobalNbspsReplacePhrase:
                    enumValue = SymbolizerRuleType.GlobalNbspsReplacePhrase;
                    break;

                case GlobalSymbolsDegreeSign:
                    enumValue = SymbolizerRuleType.GlobalSymbolsDegreeSign;
                    break;

                case GlobalSymbolsMultiplicationSign:
                    enumValue = SymbolizerRuleType.GlobalSymbolsMultiplicationSign;
                    break;

                case GlobalSymbolsTrademarkSign:
                    enumValue = SymbolizerRuleType.GlobalSymbolsTrademarkSign;
                    break;

                case GlobalSymbolsRegisteredMark:
                    enumValue = SymbolizerRuleType.GlobalSymbolsRegisteredMark;
                    break;

                case GlobalSymbolsCopyrightSign:
                    enumValue = SymbolizerRuleType.GlobalSymbolsCopyrightSign;
                    break;

                case GlobalSymbolsFractionSigns:
                    enumValue = SymbolizerRuleType.GlobalSymbolsFractionSigns;
                    break;

                case GlobalSymbolsLessThanOrEqual:
                    enumValue = SymbolizerRuleType.GlobalSymbolsLessThanOrEqual;
                    break;

                case GlobalSymbolsMoreThanOrEqual:
                    enumValue = SymbolizerRuleType.GlobalSymbolsMoreThanOrEqual;
                    break;

                case GlobalSymbolsEllipsis:
                    enumValue = SymbolizerRuleType.GlobalSymbolsEllipsis;
                    break;

                case EngNbspGlueDayMonth:
                    enumValue = SymbolizerRuleType.EngNbspGlueDayMonth;
                    break;

                case RusNbspGlueDayMonth:
                    enumValue = SymbolizerRuleType.RusNbspGlueDayMonth;
                    break;

                case RusNbspGlueYearAbbrevToDate:
                    enumValue = SymbolizerRuleType.RusNbspGlueYearAbbrevToDate;
                    break;

                case RusNbspGlueYearAbbrevToYear:
                    enumValue = SymbolizerRuleType.RusNbspGlueYearAbbrevToYear;
                    break;

                case RusNbspGlueInitials:
                    enumValue = SymbolizerRuleType.RusNbspGlueInitials;
                    break;

                case RusSymbolNumber:
                    enumValue = SymbolizerRuleType.RusSymbolNumber;
                    break;

                case FreNbspPunctAndGuillemets:
                    enumValue = SymbolizerRuleType.FreNbspPunctAndGuillemets;
                    break;

                case FreNbspColon:
                    enumValue = SymbolizerRuleType.FreNbspColon;
                    break;

                case JpFwToHf:
                    enumValue = SymbolizerRuleType.JpFwToHf;
                    break;

                case GlobalNbspAsThousandSeparator:
                    enumValue = SymbolizerRuleType.GlobalNbspAsThousandSeparator;
                    break;

                default:
                    enumValue = SymbolizerRuleType.None;
                    break;
            }

            return enumValue;
        }

        /// <summary>
        /// Parses a slash option without regard to case. Null or empty input throws
        /// ArgumentNullException, and unknown text falls back to NoSpaces.
        /// </summary>
        private SymbolizerSlashSpacing GetSlashValueFromString(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new System.ArgumentNullException("value");
            }

            SymbolizerSlashSpacing enumValue;

            switch (value.ToLowerInvariant())
            {
                case SlashOptionNoSpaces:
                    enumValue = SymbolizerSlashSpacing.NoSpaces;
                    break;

                case SlashOptionNoSpacesZwspAfter:
                    enumValue = SymbolizerSlashSpacing.NoSpacesZeroWidthSpaceAfter;
                    break;

                case SlashOptionSpacesBothSides:
                    enumValue = SymbolizerSlashSpacing.SpacesBothSides;
                    break;

                default:
                    enumValue = SymbolizerSlashSpacing.NoSpaces;
                    break;
            }

            return enumValue;
        }

        /// <summary>
        /// Inverse of GetSlashValueFromString. A value outside the three known members is written
        /// as nospaces, so it reads back as NoSpaces.
        /// </summary>
        private string GetSlashValueFromEnum(SymbolizerSlashSpacing value)
        {
            string stringValue;

            switch (value)
            {
                case SymbolizerSlashSpacing.NoSpaces:
                    stringValue = SlashOptionNoSpaces;
                    break;

                case SymbolizerSlashSpacing.NoSpacesZeroWidthSpaceAfter:
                    stringValue = SlashOptionNoSpacesZwspAfter;
                    break;

                case SymbolizerSlashSpacing.SpacesBothSides:
                    stringValue = SlashOptionSpacesBothSides;
                    break;

                default:
                    stringValue = SlashOptionNoSpaces;
                    break;
            }

            return stringValue;
        }
    }
}
