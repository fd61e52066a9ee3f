/*
 * Turns the string keys declared by the tool classes back into tool objects, either from a
 * lowercase Id or from a license key name, and builds the list of paid tools. Each call creates
 * new instances, so results should be compared with LicensedToolBase.Equals, which goes by type,
 * rather than by reference. An unrecognized key gives null, while a null or empty key throws, so
 * callers must handle both outcomes.
 */
using System;
using System.Collections.Generic;

namespace MinoVel {
    internal static class LicensedToolFactory {
        /// <summary>
        /// List of tools that are licensable
        /// </summary>
        public static List<LicensedToolBase> GetAllPaidTools() {
            // Builds a new list on every call, so a caller may add or remove entries without
            // affecting later calls. Every id here matches a case in CreateByProductId, so no
            // entry is null. The order follows the declaration order of the tool classes.
            var list = new List<LicensedToolBase>()
            {
                LicensedToolFactory.CreateByProductId("hideunhide"),
                LicensedToolFactory.CreateByProductId("wordhighlighter"),
                LicensedToolFactory.CreateByProductId("multiplereplace"),
                LicensedToolFactory.CreateByProductId("wordsymbolizer"),
                LicensedToolFactory.CreateByProductId("worddtptools"),
                LicensedToolFactory.CreateByProductId("wordrevassistant"),
                LicensedToolFactory.CreateByProductId("preflightchecker"),
                LicensedToolFactory.CreateByProductId("wordauthoranonymizer"),
                LicensedToolFactory.CreateByProductId("wordduallangassistant"),
            };
            return list;
        }

        /// <summary>
        /// Lowercases the input, then switches on exact lowercase ids. For example, "HideUnhide"
        /// becomes "hideunhide" and yields a new HideUnhideToolWord. An id without a case, such as
        /// a misspelling, returns null. An empty string throws ArgumentNullException just as null
        /// does.
        /// </summary>
        public static LicensedToolBase CreateByProductId(string toolId) {
            if (string.IsNullOrEmpty(toolId))
                throw new ArgumentNullException("toolId");

            // Invariant lowercasing keeps the match independent of the current culture, whose
            // casing rules for some letters can differ.
            toolId = toolId.ToLowerInvariant();
            switch (toolId) {
                case "hideunhide": {
                    return new HideUnhideToolWord();
                }
                case "wordhighlighter": {
                    return new HighlightingToolWord();
                }
                case "multiplereplace": {
                    return new MultipleReplaceWord();
                }
                case "wordsymbolizer": {
                    return new SymbolizerToolWord();
                }
                case "worddtptools": {
                    return new DtpToolsWord();
                }
                case "wordrevassistant": {
                    return new RevAssistantWord();
                }
                case "preflightchecker": {
                    return new PreflightCheckerWord();
                }
                case "wordauthoranonymizer": {
                    return new AuthorAnonymizerWord();
                }
                case "wordduallangassistant": {
                    return new DualLangAssistantWord();
                }
                default: {
                    return null;
                }
            }
        }

        /// <summary>
        /// Compares against the LicenseRegKeyName values using ordinal, case-insensitive
        /// comparison, so "highlighterword" yields a HighlightingToolWord. Names are tested in
        /// order and the first match returns. An unknown name returns null.
        /// </summary>
        public static LicensedToolBase CreateByProductRegKeyName(string toolRegKeyName) {
            if (string.IsNullOrEmpty(toolRegKeyName))
                throw new ArgumentNullException("toolRegKeyName");

            if (string.Equals(toolRegKeyName, "HideUnhide", StringComparison.OrdinalIgnoreCase)) {
                return new HideUnhideToolWord();
            } else if (string.Equals(toolRegKeyName, "HighlighterWord", StringComparison.OrdinalIgnoreCase)) {
                return new HighlightingToolWord();
            } else if (string.Equals(toolRegKeyName, "MultipleReplaceWord", StringComparison.OrdinalIgnoreCase)) {
                return new MultipleReplaceWord();
            } else if (string.Equals(toolRegKeyName, "SymbolizerWord", StringComparison.OrdinalIgnoreCase)) {
                return new SymbolizerToolWord();
            } else if (string.Equals(toolRegKeyName, "DtpToolsWord", StringComparison.OrdinalIgnoreCase)) {
                return new DtpToolsWord();
            } else if (string.Equals(toolRegKeyName, "RevAssistantWord", StringComparison.OrdinalIgnoreCase)) {
                return new RevAssistantWord();
            } else if (string.Equals(toolRegKeyName, "PreflightCheckerWord", StringComparison.OrdinalIgnoreCase)) {
                return new PreflightCheckerWord();
            } else if (string.Equals(toolRegKeyName, "AuthorAnonymizerWord", StringComparison.OrdinalIgnoreCase)) {
                return new AuthorAnonymizerWord();
            } else if (string.Equals(toolRegKeyName, "DualLangAssistantWord", StringComparison.OrdinalIgnoreCase)) {
                return new DualLangAssistantWord();
            } else {
                return null;
            }
        }
    }
}
