/*
 * Builds a lookup of named regular expressions from an XML resource embedded in the assembly and
 * tests text against them by id. The constructor reads regex elements into LibraryRegexPattern
 * objects and can rewrite each pattern through a caller-supplied function. It then reads
 * regex-group elements into LibraryRegexGroup objects that list member ids, and both kinds share
 * one dictionary keyed by id. IsMatch resolves an id to either kind, and a group matches when any
 * of its member patterns does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace JaldeNia.RegularExpressions
{
    /// <summary>
    /// A group has no pattern of its own: Value is always null, and CaseSensitive is never set, so
    /// it reads false.
    /// </summary>
    internal class LibraryRegexGroup : ILibraryRegex
    {
        public string Id { get; }

        public string Name { get; }

        public bool CaseSensitive { get; }

        public string Value => null;

        public IReadOnlyList<string> RegexIds { get; }

        public LibraryRegexGroup(string id, string name, List<string> regexIds)
        {
            Id = id;
            Name = name;
            RegexIds = regexIds;
        }
    }

    internal class LibraryRegexPattern : ILibraryRegex
    {
        public string Id { get; }

        public string Name { get; }

        public bool CaseSensitive { get; }

        public string Value { get; }

        /// <summary>
        /// Built in the constructor, so an invalid pattern throws ArgumentException while the
        /// library is loading rather than at match time.
        /// </summary>
        private Regex CompiledRegex { get; set; }

        public LibraryRegexPattern(string id, string name, bool caseSensitive, string value)
        {
            // The GUID that identifies this entry.
            Id = id;
            // The name of this regex.
            Name = name;
            CaseSensitive = caseSensitive;
            // Singleline lets '.' match newlines; entries that are not case-sensitive add
            // IgnoreCase.
            Value = value;
            // Compile the regex.
            CompiledRegex = new Regex(value, RegexOptions.Singleline | (caseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase));
        }

        public bool IsMatch(string text)
        {
            return CompiledRegex.IsMatch(text);
        }
    }

    internal class RegexLibrary
    {
        /// <summary>
        /// Holds patterns and groups together, so an id used twice, even once by each kind, makes
        /// Dictionary.Add throw and the constructor fail.
        /// </summary>
        private readonly Dictionary<string, ILibraryRegex> _regexDictionary;
        private const string _xmlResourceName = "regex-library.xml";

        public RegexLibrary() : this(null)
        {

        }

        public RegexLibrary(Func<string, string, string> regexModifier)
        {
            _regexDictionary = new Dictionary<string, ILibraryRegex>();

            // Load the in-built regex library from XML.
            XDocument xDocument = XDocument.Load(GetType().Assembly.GetManifestResourceStream("MinoVel." + _xmlResourceName));

            if (xDocument == null)
            {
                throw new Exception("Could not load the regex library XML file.");
            }

            IEnumerable<XElement> singleRegexElements = xDocument.Root.Elements("regex");
            IEnumerable<XElement> regexGroupElements = xDocument.Root.Elements("regex-group");

            // Parse all of the regex in the library.
            foreach (XElement regex in singleRegexElements)
            {
                string id = regex.Element("id")?.Value.Trim();
                string name = regex.Element("name")?.Value.Trim();
                string value = regex.Element("text")?.Value;
                XElement caseSensitiveElement = regex.Element("case-sensitive");
                // A missing case-sensitive element means case-sensitive; when the element is
                // present, only the text "yes", trimmed and in any letter case, does, and any
                // other text makes the pattern case-insensitive.
                bool isCaseSensitive = caseSensitiveElement != null ? (caseSensitiveElement.Value.Trim().ToLower() == "yes") : true;

                // Entries lacking an id or pattern text are skipped. The modifier receives the id
                // and the pattern, and its result replaces the pattern, so a null result makes the
                // Regex constructor throw.
                if (!string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(value))
                {
                    if (regexModifier != null)
                    {
                        value = regexModifier?.Invoke(id, value);
                    }

                    LibraryRegexPattern re = new LibraryRegexPattern(id, name, isCaseSensitive, value);
                    _regexDictionary.Add(id, re);
                }
            }

            // Parse all of the regex group structures in the library.
            foreach (XElement regexGroupElement in regexGroupElements)
            {
                string id = regexGroupElement.Element("id")?.Value;
                string name = regexGroupElement.Element("name")?.Value;
                // Members come from the id attribute of each child regex element; a child without
                // it adds a null entry that still counts toward the check below. Unlike pattern
                // ids, group id and name are not trimmed.
                List<string> regexIds = regexGroupElement.Elements("regex").Select(r => r.Attribute("id")?.Value.Trim()).ToList();

                if (!string.IsNullOrEmpty(id) && regexIds.Count > 0)
                {
                    LibraryRegexGroup g = new LibraryRegexGroup(id, name, regexIds);
                    _regexDictionary.Add(id, g);
                }
            }
        }

        /// <summary>
        /// Returns the pattern or group stored under the id, or null when there is none; a null id
        /// makes TryGetValue throw.
        /// </summary>
        public ILibraryRegex GetRegex(string regexGuid)
        {
            if (_regexDictionary.TryGetValue(regexGuid, out ILibraryRegex libraryRegex))
            {
                return libraryRegex;
            }
            return null;
        }

        /// <summary>
        /// Unknown ids give false. A group matches if any member that resolves to a pattern
        /// matches; members that are missing or are themselves groups are passed over, so groups do
        /// not nest.
        /// </summary>
        public bool IsMatch(string text, string regexGuid)
        {
            if (!_regexDictionary.TryGetValue(regexGuid, out ILibraryRegex libraryRegex))
            {
                return false;
            }

            // Check for a regex.
            if (libraryRegex is LibraryRegexPattern pattern)
            {
                return pattern.IsMatch(text);
            }

            // Check if this is a regex group.
            if (libraryRegex is LibraryRegexGroup regexGroup)
            {
                foreach (string id in regexGroup.RegexIds)
                {
                    if (_regexDictionary.TryGetValue(id, out ILibraryRegex g))
                    {
                        if (g is LibraryRegexPattern singleRegex)
                        {
                            if (singleRegex.IsMatch(text))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }
    }
}
