/*
 * Describes each add-in tool as a set of fixed keys and labels. An abstract base declares whether
 * a license is needed, the lookup keys, the display title, the host application and a
 * documentation path, and ten subclasses return constants for each of them. The instances hold no
 * fields, so any two objects of one subclass are interchangeable, and the static Equals compares
 * tools by runtime type alone. Each tool has three string keys (Id, LicenseRegKeyName and
 * SettingsRegKeyPath) that differ in spelling and case, so a caller must use the one its lookup
 * expects; LicensedToolFactory maps the first two back to instances.
 */
using System;

namespace MinoVel {
    /// <summary>
    /// Every member is an abstract getter that the subclasses answer with a constant, so a tool's
    /// identity comes only from its concrete type.
    /// </summary>
    internal abstract class LicensedToolBase {
        /// <summary>
        /// Among the subclasses here, only DocumentProcessingToolWord returns false.
        /// </summary>
        public abstract bool RequiresLicense { get; }

        /// <summary>
        /// Lowercase key. CreateByProductId lowercases its input before matching, so an Id written
        /// with capitals could never be matched there.
        /// </summary>
        public abstract string Id { get; }

        /// <summary>
        /// Each subclass returns the AppTool member that has its own class name.
        /// </summary>
        public abstract AppTool EnumId { get; }

        public abstract string Title { get; }

        /// <summary>
        /// Mixed-case key that CreateByProductRegKeyName matches ignoring case. It is not always
        /// the last segment of SettingsRegKeyPath: MultipleReplaceWord has MultipleReplaceWord here
        /// but Word\MultipleFindReplace there.
        /// </summary>
        public abstract string LicenseRegKeyName { get; }

        /// <summary>
        /// A two-segment, backslash-separated path written as a verbatim string so the backslash
        /// stays literal.
        /// </summary>
        public abstract string SettingsRegKeyPath { get; }

        public abstract LicensedToolHostApplication HostApplication { get; }

        /// <summary>
        /// Relative path under /docs/minovel/ with no scheme or host, so it must be joined to a
        /// base address before use.
        /// </summary>
        public abstract string Url { get; }

        /// <summary>
        /// Tools are equal when they share a runtime type, because subclasses carry no per-instance
        /// data. A null on either side gives false, so two nulls compare unequal. Example: two
        /// separate HideUnhideToolWord objects from CreateByProductId("hideunhide") compare true,
        /// while HideUnhideToolWord against HighlightingToolWord compares false. Being static, it
        /// is reached as LicensedToolBase.Equals(a, b) and leaves the instance Equals untouched.
        /// </summary>
        public static bool Equals(LicensedToolBase tool1, LicensedToolBase tool2) {
            if (tool1 == null || tool2 == null)
                return false;
            // Shortcut for the same object; the type comparison below would give the same answer.
            if (object.ReferenceEquals(tool1, tool2))
                return true;

            Type tool1Type = tool1.GetType();
            Type tool2Type = tool2.GetType();
            // Exact type match: an instance of a class derived from a tool type would not equal
            // the parent type.
            return tool1Type == tool2Type;
        }
    }

    /// <summary>
    /// Represents paid Word tool
    /// </summary>
    class HideUnhideToolWord : LicensedToolBase {
        public override bool RequiresLicense {
            get { return true; }
        }

        public override string Id {
            // The three keys differ only in case and prefix here: hideunhide, HideUnhide and
            // Word\HideUnhide.
            get { return "hideunhide"; }
        }

        public override AppTool EnumId {
            get { return AppTool.HideUnhideToolWord; }
        }

        public override string Title {
            get { return "Hide / Unhide Text"; }
        }

        public override string LicenseRegKeyName {
            get { return @"HideUnhide"; }
        }

        public override string SettingsRegKeyPath {
            get { return @"Word\HideUnhide"; }
        }
        
        public override LicensedToolHostApplication HostApplication {
            get { return LicensedToolHostApplication.Word; }
        }

        public override string Url {
            get { return "/docs/minovel/word-hide-unhide"; }
        }
    }

    /// <summary>
    /// Represents paid Word tool
    /// </summary>
    class HighlightingToolWord : LicensedToolBase {
        public override bool RequiresLicense {
            get { return true; }
        }

        public override string Id {
            // The word order is reversed relative to LicenseRegKeyName (wordhighlighter against
            // HighlighterWord), so neither key can be derived from the other.
            get { return "wordhighlighter"; }
        }

        public override AppTool EnumId {
            get { return AppTool.HighlightingToolWord; }
        }

        public override string Title {
            get { return "Highlighting Tool"; }
        }

        public override string LicenseRegKeyName {
            get { return @"HighlighterWord"; }
        }

        public override string SettingsRegKeyPath {
            // Unlike most tools here, the settings segment keeps the Word suffix of the license
            // key name.
            get { return @"Word\HighlighterWord"; }
        }

        public override LicensedToolHostApplication HostApplication {
            get { return LicensedToolHostApplication.Word; }
        }

        public override string Url {
            get { return "/docs/minovel/word-highlighter"; }
        }
    }

    /// <summary>
    /// A paid tool whose settings segment (MultipleFindReplace) differs from its license key name,
    /// so the two keys must not be built from each other.
    /// </summary>
    class MultipleReplaceWord : LicensedToolBase {
        public override bool RequiresLicense {
            get { return true; }
        }

        public override string Id {
            get { return "multiplereplace"; }
        }

        public override AppTool EnumId {
            get { return AppTool.MultipleReplaceWord; }
        }

        public override string Title {
            get { return "Multiple Find and Replace"; }
        }

        public override string LicenseRegKeyName {
            get { return @"MultipleReplaceWord"; }
        }

        public override string SettingsRegKeyPath {
            get { return @"Word\MultipleFindReplace"; }
        }

        public override LicensedToolHostApplication HostApplication {
            get { return LicensedToolHostApplication.Word; }
        }

        public override string Url {
            get { return "/docs/minovel/word-multiplefindreplace"; }
        }
    }

    /// <summary>
    /// Follows the pattern shared by several tools here: Id is "word" plus a lowercase stem,
    /// LicenseRegKeyName is the stem plus "Word", and the settings segment is the bare stem.
    /// </summary>
    class SymbolizerToolWord : LicensedToolBase {
        public override bool RequiresLicense {
            get { return true; }
        }

        public override string Id {
            get { return "wordsymbolizer"; }
        }

        public override AppTool EnumId {
            get { return AppTool.SymbolizerToolWord; }
        }

        public override string Title {
            get { return "Spacing, Punctuation and Symbol Correction Tool"; }
        }

        public override string LicenseRegKeyName {
            get { return @"SymbolizerWord"; }
        }

        public override string SettingsRegKeyPath {
            get { return @"Word\Symbolizer"; }
        }

        public override LicensedToolHostApplication HostApplication {
            get { return LicensedToolHostApplication.Word; }
        }

        public override string Url {
            get { return "/docs/minovel/word-symbolizer"; }
        }
    }

    /// <summary>
    /// Same key pattern as SymbolizerToolWord: worddtptools, DtpToolsWord and Word\DtpTools.
    /// </summary>
    class DtpToolsWord : LicensedToolBase {
        public override bool RequiresLicense {
            get { return true; }
        }

        public override string Id {
            get { return "worddtptools"; }
        }

        public override AppTool EnumId {
            get { return AppTool.DtpToolsWord; }
        }

        public override string Title {
            get { return "DTP Tools"; }
        }

        public override string LicenseRegKeyName {
            get { return @"DtpToolsWord"; }
        }

        public override string SettingsRegKeyPath {
            get { return @"Word\DtpTools"; }
        }

        public override LicensedToolHostApplication HostApplication {
            get { return LicensedToolHostApplication.Word; }
        }

        public override string Url {
            get { return "/docs/minovel/word-dtptools"; }
        }
    }

    /// <summary>
    /// Same key pattern as SymbolizerToolWord, with the stem RevAssistant.
    /// </summary>
    class RevAssistantWord : LicensedToolBase {
        public override bool RequiresLicense {
            get { return true; }
        }

        public override string Id {
            get { return "wordrevassistant"; }
        }

        public override AppTool EnumId {
            get { return AppTool.RevAssistantWord; }
        }

        public override string Title {
            get { return "Tracked Changes Assistant"; }
        }

        public override string LicenseRegKeyName {
            get { return @"RevAssistantWord"; }
        }

        public override string SettingsRegKeyPath {
            get { return @"Word\RevAssistant"; }
        }

        public override LicensedToolHostApplication HostApplication {
            get { return LicensedToolHostApplication.Word; }
        }

        public override string Url {
            get { return "/docs/minovel/word-revassistant"; }
        }
    }

    /// <summary>
    /// Its Id has no "word" prefix, yet LicenseRegKeyName still carries the Word suffix, so Ids are
    /// not all built the same way.
    /// </summary>
    class PreflightCheckerWord : LicensedToolBase {
        public override bool RequiresLicense {
            get { return true; }
        }

        public override string Id {
            get { return "preflightchecker"; }
        }

        public override AppTool EnumId {
            get { return AppTool.PreflightCheckerWord; }
        }

        public override string Title {
            get { return "Pre-flight Checker"; }
        }

        public override string LicenseRegKeyName {
            get { return @"PreflightCheckerWord"; }
        }

        public override string SettingsRegKeyPath {
            get { return @"Word\PreflightChecker"; }
        }

        public override LicensedToolHostApplication HostApplication {
            get { return LicensedToolHostApplication.Word; }
        }

        public override string Url {
            get { return "/docs/minovel/word-preflightchecker"; }
        }
    }

    /// <summary>
    /// Same key pattern as SymbolizerToolWord, with the stem AuthorAnonymizer.
    /// </summary>
    class AuthorAnonymizerWord : LicensedToolBase {
        public override bool RequiresLicense {
            get { return true; }
        }

        public override string Id {
            get { return "wordauthoranonymizer"; }
        }

        public override AppTool EnumId {
            get { return AppTool.AuthorAnonymizerWord; }
        }

        public override string Title {
            get { return "Author Anonymizer"; }
        }

        public override string LicenseRegKeyName {
            get { return @"AuthorAnonymizerWord"; }
        }

        public override string SettingsRegKeyPath {
            get { return @"Word\AuthorAnonymizer"; }
        }

        public override LicensedToolHostApplication HostApplication {
            get { return LicensedToolHostApplication.Word; }
        }

        public override string Url {
            get { return "/docs/minovel/word-authoranonymizer"; }
        }
    }

    class DualLangAssistantWord : LicensedToolBase {
        public override bool RequiresLicense {
            get { return true; }
        }

        public override string Id {
            get { return "wordduallangassistant"; }
        }

        public override AppTool EnumId {
            get { return AppTool.DualLangAssistantWord; }
        }

        public override string Title {
            get { return "Dual Language Document Assistant"; }
        }

        public override string LicenseRegKeyName {
            get { return @"DualLangAssistantWord"; }
        }

        public override string SettingsRegKeyPath {
            get { return @"Word\DualLangAssistant"; }
        }

        public override LicensedToolHostApplication HostApplication {
            get { return LicensedToolHostApplication.Word; }
        }

        public override string Url {
            // The Url slug spells out duallanguageassistant, while the Id and both keys use the
            // shorter DualLang stem.
            get { return "/docs/minovel/word-duallanguageassistant"; }
        }
    }
    /// <summary>
    /// The only tool here whose RequiresLicense is false, and GetAllPaidTools leaves it out.
    /// </summary>
    class DocumentProcessingToolWord : LicensedToolBase {
        public override bool RequiresLicense {
            get { return false; }
        }

        public override string Id {
            get { return "worddocprocessingtool"; }
        }

        public override AppTool EnumId {
            get { return AppTool.DocumentProcessingToolWord; }
        }

        public override string Title {
            get { return "Document Processing Tool"; }
        }

        public override string LicenseRegKeyName {
            get { return @"DocumentProcessingToolWord"; }
        }

        public override string SettingsRegKeyPath {
            get { return @"Word\DocumentProcessingTool"; }
        }

        public override LicensedToolHostApplication HostApplication {
            get { return LicensedToolHostApplication.Word; }
        }

        public override string Url {
            get { return "/docs/minovel/word-document-processing-tool"; }
        }
    }
}
