using System;
using System.IO;
using System.Collections.Generic;
using DocumentFormat.OpenXml.Packaging;
using JaldeNia.OpenXml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using PermissionEnd = DocumentFormat.OpenXml.Wordprocessing.PermEnd;
using PermissionStart = DocumentFormat.OpenXml.Wordprocessing.PermStart;
using System.Xml.Linq;

namespace MinoVel
{
    /// <summary>
    /// Visitor implementation that updates the authors of revisions.
    ///
    /// A visitor instance is expected to be used for a single document, not for multiple documents.
    /// (This aspect was inspired by the corresponding code examples in the "Open XML SDK" description.)
    /// </summary>
    internal sealed class AuthorAnonymizerOpenXmlRevisionAuthorUpdater : AuthorAnonymizerOpenXmlPartVisitorBase
    {
        /// <summary>
        /// The counters accumulate across every part visited, which is why one instance must serve
        /// only one document.
        /// </summary>
        private int _processedRevisions = 0;
        private int _updatedRevisions = 0;
        private HashSet<string> _updatableAuthors;
        public HashSet<string> UpdatableAuthors
        {
            // When nothing has been assigned, the getter returns a new empty set each time. Adding
            // to the returned set then has no effect, so assign a set instead.
            get { return _updatableAuthors ?? new HashSet<string>(); }
            set { _updatableAuthors = value; }
        }

        public string NewAuthorName { get; set; }
        public int ProcessedRevisions { get { return _processedRevisions; } }
        public int UpdatedRevisions { get { return _updatedRevisions; } }

        public override bool Visit(OpenXmlCompositeElement part)
        {
            // Checked on every visit, not at configuration time, because NewAuthorName is a
            // settable property. An empty name would otherwise blank out revision authors.
            ThrowIfInvalidConfiguration();

            int revisionsCountForCurrentPart = ProcessDocumentPartRevisionAuthors(part);
            _processedRevisions += revisionsCountForCurrentPart;
            // The return value only reports whether this part had any revisions with an author.
            // Use ChangesMade or UpdatedRevisions to know whether anything was written.
            return revisionsCountForCurrentPart > 0;
        }

        public override bool ChangesMade { get { return _updatedRevisions > 0; } }

        /// <summary>
        /// Called once for each revision author attribute found by
        /// ProcessDocumentPartRevisionAuthors. Returning "true" makes the caller count the revision
        /// as processed, whether it was updated or not.
        /// </summary>
        public override bool ProcessAuthorValue(StringValue value)
        {
            string authorVal = value.Value;
            if (authorVal == null)
            {
                // just to be sure: this should not happen, but if it happens, then this method was apparently called
                // with wrong assumptions, so we return "false" at this point to indicate that "authorAttribute"
                // could not be processed
                return false;
            }

            // An author that already equals NewAuthorName (ordinal, case-sensitive) is left alone
            // and not counted, so ChangesMade stays false when nothing really changed. "true" is
            // still returned, so the revision counts as processed.
            if (!string.Equals(authorVal, NewAuthorName, StringComparison.Ordinal) && IsAuthorValid(authorVal))
            {
                value.Value = NewAuthorName;
                _updatedRevisions++;
            }
            return true;
        }

        private void ThrowIfInvalidConfiguration()
        {
            if (string.IsNullOrEmpty(NewAuthorName))
            {
                throw new InvalidOperationException(
                    nameof(AuthorAnonymizerOpenXmlRevisionAuthorUpdater) + ".NewAuthorName must not be empty.");
            }
        }

        private bool IsAuthorValid(string authorName)
        {
            if (string.IsNullOrWhiteSpace(authorName))
            {
                return false;
            }

            // A null or empty set means every author that is not blank gets updated, so an empty
            // profile list anonymizes all revisions.
            if (_updatableAuthors == null || _updatableAuthors.Count == 0)
            {
                return true;
            }

            // Matching uses the trimmed name, but the attribute is replaced whole. For example, "
            // Anna " in the document matches "Anna" in the set and becomes NewAuthorName.
            return _updatableAuthors.Contains(authorName.Trim());
        }
    }

    /// <summary>
    /// Visitor implementation that updates the authors of comments.
    ///
    /// A visitor instance is expected to be used for a single document, not for multiple documents.
    /// (This aspect was inspired by the corresponding code examples in the "Open XML SDK" description.)
    /// </summary>
    internal sealed class AuthorAnonymizerOpenXmlCommentAuthorUpdater : IOpenXmlCompositeElementVisitor
    {
        private int _processedComments;
        private int _updatedComments;
        private HashSet<string> _updatableAuthors;
        public HashSet<string> UpdatableAuthors
        {
            // A new empty set is returned when nothing is assigned, so changes to the getter's
            // result are lost.
            get { return _updatableAuthors ?? new HashSet<string>(); }
            set { _updatableAuthors = value; }
        }

        public string NewAuthorName { get; set; }
        public string NewAuthorInitials { get; set; }
        public int ProcessedComments { get { return _processedComments; } }
        public int UpdatedComments { get { return _updatedComments; } }

        public bool Visit(OpenXmlCompositeElement part)
        {
            ThrowIfInvalidConfiguration();

            int commentsCountForCurrentPart = ProcessDocumentPartCommentAuthors(part);
            _processedComments += commentsCountForCurrentPart;
            return commentsCountForCurrentPart > 0;
        }

        public bool ChangesMade { get { return _updatedComments > 0; } }

        /// <summary>
        /// Returns "false" only for comments without a usable author. Those comments are not
        /// counted as processed. Comments whose author is not in scope still return "true".
        /// </summary>
        private bool ProcessComment(Comment comment)
        {
            if (comment.Author == null)
            {
                return false;
            }
            string authorValue = comment.Author.Value;
            if (string.IsNullOrEmpty(authorValue))
            {
                return false;
            }

            if (IsAuthorValid(authorValue))
            {
                bool changed = false;
                // The name and the initials are compared independently. A comment whose name
                // already matches can still be counted as updated when only its initials differ.
                if (!string.Equals(authorValue, NewAuthorName, StringComparison.Ordinal))
                {
                    comment.Author.Value = NewAuthorName;
                    changed = true;
                }
                // When no new initials are configured, existing initials are removed rather than
                // kept, so they cannot still identify the original author.
                if (comment.Initials != null)
                {
                    if (string.IsNullOrEmpty(NewAuthorInitials))
                    {
                        comment.Initials = null;
                        changed = true;
                    }
                    else if (!string.Equals(comment.Initials.Value, NewAuthorInitials, StringComparison.Ordinal))
                    {
                        comment.Initials.Value = NewAuthorInitials;
                        changed = true;
                    }
                }
                else
                {
                    // Initials are only added when the comment had none and new initials are
                    // configured. Null stays null when both are empty.
                    if (!string.IsNullOrEmpty(NewAuthorInitials))
                    {
                        comment.Initials = new StringValue(NewAuthorInitials);
                        changed = true;
                    }
                }
                // A comment counts once in UpdatedComments even if both the name and the initials
                // changed.
                if (changed)
                {
                    _updatedComments++;
                }
            }

            return true;
        }

        private int ProcessDocumentPartCommentAuthors(OpenXmlCompositeElement part)
        {
            int commentsCountForCurrentPart = 0;

            if (part != null)
            {
                // Only "Comment" elements are visited, so the caller passes the Comments root of
                // the comments part.
                foreach (var comment in part.Descendants<Comment>())
                {
                    if (ProcessComment(comment))
                    {
                        commentsCountForCurrentPart++;
                    }
                }
            }

            return commentsCountForCurrentPart;
        }

        private void ThrowIfInvalidConfiguration()
        {
            if (string.IsNullOrEmpty(NewAuthorName))
            {
                throw new InvalidOperationException(
                    nameof(AuthorAnonymizerOpenXmlCommentAuthorUpdater) + ".NewAuthorName must not be empty.");
            }

            // Initials longer than 9 characters are rejected before any comment is touched. For
            // example, "ABCDEFGHIJ" (10 characters) throws, while "ABCDEFGHI" passes.
            if (!string.IsNullOrEmpty(NewAuthorInitials))
            {
                if (NewAuthorInitials.Length > 9)
                {
                    throw new InvalidOperationException(
                        nameof(AuthorAnonymizerOpenXmlCommentAuthorUpdater) + ".NewAuthorInitials must not contain more than 9 characters.");
                }
            }
        }

        private bool IsAuthorValid(string authorName)
        {
            if (string.IsNullOrWhiteSpace(authorName))
            {
                return false;
            }

            if (_updatableAuthors == null || _updatableAuthors.Count == 0)
            {
                return true;
            }

            return _updatableAuthors.Contains(authorName.Trim());
        }
    }

    /// <summary>
    /// Visitor implementation that extracts the authors of comments.
    ///
    /// A visitor instance is expected to be used for a single document, not for multiple documents.
    /// (This aspect was inspired by the corresponding code examples in the "Open XML SDK" description.)
    /// </summary>
    internal sealed class AuthorAnonymizerOpenXmlCommentAuthorExtractor : AuthorAnonymizerOpenXmlPartVisitorBase
    {
        private int _processedComments = 0;
        /// <summary>
        /// Ordinal comparison keeps names that differ only in case as separate entries. For
        /// example, "anna" and "Anna" both appear.
        /// </summary>
        private HashSet<string> _extractedAuthors = new HashSet<string>(StringComparer.Ordinal);

        public HashSet<string> ExtractedAuthors { get { return _extractedAuthors; } }
        public int ProcessedComments { get { return _processedComments; } }

        public override bool Visit(OpenXmlCompositeElement part)
        {
            int commentsCountForCurrentPart = ProcessDocumentPartCommentAuthors(part);
            _processedComments += commentsCountForCurrentPart;
            return commentsCountForCurrentPart > 0;
        }

        /// <summary>
        /// Extractors never modify the document, so ProcessDocument never saves because of them.
        /// </summary>
        public override bool ChangesMade { get { return false; } }

        public override bool ProcessAuthorValue(StringValue value)
        {
            string authorVal = value.Value;
            // Missing or empty authors are neither collected nor counted.
            if (string.IsNullOrEmpty(authorVal))
            {
                return false;
            }

            // Names are stored trimmed, so " Anna" and "Anna" collapse to one entry. This matches
            // the trimmed lookup the updaters use.
            _extractedAuthors.Add(authorVal.Trim());
            return true;
        }

        private int ProcessDocumentPartCommentAuthors(OpenXmlCompositeElement part)
        {
            int commentsCountForCurrentPart = 0;

            if (part != null)
            {
                // for comments, we are only interested in the Word processing comments, which are
                // all decribed by "Comment" elements (comments in headers or footers are not supported)
                foreach (var comment in part.Descendants<Comment>())
                {
                    // Reuses ProcessAuthorValue, so comments are collected with the same trimming
                    // rules as revisions.
                    if (comment.Author != null && ProcessAuthorValue(comment.Author))
                    {
                        commentsCountForCurrentPart++;
                    }
                }
            }

            return commentsCountForCurrentPart;
        }
    }

    /// <summary>
    /// Visitor implementation that extracts the authors of revisions.
    ///
    /// A visitor instance is expected to be used for a single document, not for multiple documents.
    /// (This aspect was inspired by the corresponding code examples in the "Open XML SDK" description.)
    /// </summary>
    internal sealed class AuthorAnonymizerOpenXmlRevisionAuthorExtractor : AuthorAnonymizerOpenXmlPartVisitorBase
    {
        private int _processedRevisions = 0;
        private HashSet<string> _extractedAuthors = new HashSet<string>(StringComparer.Ordinal);

        public HashSet<string> ExtractedAuthors { get { return _extractedAuthors; } }
        public int ProcessedRevisions { get { return _processedRevisions; } }

        public override bool ChangesMade { get { return false; } }

        public override bool Visit(OpenXmlCompositeElement part)
        {
            // Counts accumulate over the body, headers, footers, endnotes and footnotes of one
            // document.
            int revisionsCountForCurrentPart = ProcessDocumentPartRevisionAuthors(part);
            _processedRevisions += revisionsCountForCurrentPart;
            return revisionsCountForCurrentPart > 0;
        }

        public override bool ProcessAuthorValue(StringValue value)
        {
            string authorVal = value.Value;
            if (string.IsNullOrEmpty(authorVal))
            {
                return false;
            }

            // Trimmed names let the collected list feed directly into an updater's
            // UpdatableAuthors.
            _extractedAuthors.Add(authorVal.Trim());
            return true;
        }
    }

    /// <summary>
    /// A type that visits a Microsoft Word file and processes all authors that occur in revisions,
    /// comments or certain document properties, possibly updating the author information.
    ///
    /// For an instance of this class, properties like <see cref="RevisionProcessor"/> or <see cref="Scope"/>
    /// should be set before <see cref="ProcessDocument"/> is called. At least, the <see cref="RevisionProcessor"/>
    /// object should be set.
    ///
    /// An instance should be used to process only a single document. Repeated use of an instance may
    /// have unwanted accumulation effects, depending on the implementation used for <see cref="RevisionProcessor"/>
    /// and <see cref="CommentProcessor"/> objects.
    /// </summary>
    internal class AuthorAnonymizerOpenXmlProcessor
    {
        /// <summary>
        /// The updater implementation used to process revisions.
        /// Should be non-<code>null</code>.
        /// </summary>
        public IOpenXmlCompositeElementVisitor RevisionProcessor { get; set; }
        /// <summary>
        /// The updater implementation used to process comments.
        /// May be <code>null</code> to prevent processing of comments.
        /// </summary>
        public IOpenXmlCompositeElementVisitor CommentProcessor { get; set; }
        /// <summary>
        /// The updater visitor object used to process document settings.
        /// May be <code>null</code> to prevent processing of document settings.
        /// </summary>
        public IOpenXmlPartVisitor DocumentSettingsPartProcessor { get; set; }
        /// <summary>
        /// The updater visitor object used to process core file properties.
        /// May be <code>null</code> to prevent processing of core file properties.
        /// </summary>
        public IOpenXmlPartVisitor CoreFilePropertiesPartProcessor { get; set; }
        /// <summary>
        /// The updater visitor object used to process extended file properties.
        /// May be <code>null</code> to prevent processing of extended file properties.
        /// </summary>
        public IOpenXmlPartVisitor ExtendedFilePropertiesPartProcessor { get; set; }
        /// <summary>
        /// Defaults to no flags set. In that state only settings visitors run, and they do not
        /// depend on Scope.
        /// </summary>
        public AuthorAnonymizerUpdateScope Scope { get; set; }

        public bool ProcessDocument(string filePath)
        {
            bool changesMade = false;

            // Opened writable because the visitors modify parts in place. Disposing the document
            // flushes part changes to the package.
            using (WordprocessingDocument document = WordprocessingDocument.Open(filePath, true))
            {
                // Without a main part there are no revisions, comments or settings to visit.
                // Package properties are then left untouched too.
                if (document.MainDocumentPart == null)
                {
                    // there is nothing to do
                    return false;
                }

                // Settings are visited before anything else and regardless of Scope. The only gate
                // is whether a processor is set.
                if (DocumentSettingsPartProcessor != null)
                {
                    var docSettingsPart = document.MainDocumentPart.DocumentSettingsPart;
                    if (docSettingsPart != null)
                    {
                        DocumentSettingsPartProcessor.Visit(docSettingsPart);
                        changesMade |= DocumentSettingsPartProcessor.ChangesMade;
                    }
                }

                // Both a processor and the Revisions flag are required. Scope is a flag set, so
                // each area is tested separately.
                if ((RevisionProcessor != null) && ((Scope & AuthorAnonymizerUpdateScope.Revisions) == AuthorAnonymizerUpdateScope.Revisions))
                {
                    // trigger the visitor for the document body that is the main part of the document
                    RevisionProcessor.Visit(document.MainDocumentPart.Document.Body);

                    // trigger the visitor for any found header part
                    foreach (HeaderPart headerPart in document.MainDocumentPart.HeaderParts)
                    {
                        RevisionProcessor.Visit(headerPart.Header);
                    }

                    // trigger the visitor for any found footer part
                    foreach (FooterPart footerPart in document.MainDocumentPart.FooterParts)
                    {
                        RevisionProcessor.Visit(footerPart.Footer);
                    }

                    if (document.MainDocumentPart.EndnotesPart != null)
                    {
                        // the "EndnotesPart" part has just a single "Endnotes" child element
                        RevisionProcessor.Visit(document.MainDocumentPart.EndnotesPart.Endnotes);
                    }

                    if (document.MainDocumentPart.FootnotesPart != null)
                    {
                        // the "FootnotesPart" part has just a single "Footnotes" child element
                        RevisionProcessor.Visit(document.MainDocumentPart.FootnotesPart.Footnotes);
                    }

                    // ChangesMade is read once, after all parts have been visited, because the
                    // visitor's counters span the whole document.
                    changesMade |= RevisionProcessor.ChangesMade;
                }

                if ((CommentProcessor != null) && ((Scope & AuthorAnonymizerUpdateScope.Comments) == AuthorAnonymizerUpdateScope.Comments))
                {
                    WordprocessingCommentsPart commentsPart = document.MainDocumentPart.WordprocessingCommentsPart;
                    if (commentsPart != null)
                    {
                        // Only the main comments part is visited, so comments in headers or
                        // footers are not handled here.
                        CommentProcessor.Visit(commentsPart.Comments);
                        changesMade |= CommentProcessor.ChangesMade;
                    }
                }

                if (CoreFilePropertiesPartProcessor != null)
                {
                    // Either flag enables the visit. Which property is changed is left to the part
                    // processor itself.
                    if (((Scope & AuthorAnonymizerUpdateScope.DocAuthor) == AuthorAnonymizerUpdateScope.DocAuthor)
                        || ((Scope & AuthorAnonymizerUpdateScope.DocLastSavedBy) == AuthorAnonymizerUpdateScope.DocLastSavedBy))
                    {
                        CoreFilePropertiesPart coreFilePropertiesPart = document.CoreFilePropertiesPart;
                        if (coreFilePropertiesPart != null)
                        {
                            CoreFilePropertiesPartProcessor.Visit(coreFilePropertiesPart);
                            changesMade |= CoreFilePropertiesPartProcessor.ChangesMade;
                        }
                    }
                }

                if (ExtendedFilePropertiesPartProcessor != null)
                {
                    // The same rule applies to company and manager: either flag triggers a visit
                    // of the extended properties part.
                    if (((Scope & AuthorAnonymizerUpdateScope.DocCompany) == AuthorAnonymizerUpdateScope.DocCompany)
                        || ((Scope & AuthorAnonymizerUpdateScope.DocManager) == AuthorAnonymizerUpdateScope.DocManager))
                    {
                        ExtendedFilePropertiesPart extendedFilePropertiesPart = document.ExtendedFilePropertiesPart;
                        if (extendedFilePropertiesPart != null)
                        {
                            ExtendedFilePropertiesPartProcessor.Visit(extendedFilePropertiesPart);
                            changesMade |= ExtendedFilePropertiesPartProcessor.ChangesMade;
                        }
                    }
                }

                // Only the main document part is saved explicitly. Parts written through streams
                // are committed when the document is disposed.
                if (changesMade)
                {
                    // the document has been changed, so we have to make sure that all unsaved changes are actually written
                    // to the file
                    document.MainDocumentPart.Document.Save();
                }

                // True when any enabled processor reported a change. Extractors and the checker
                // never report one.
                return changesMade;
            }
        }
    }

    /// <summary>
    /// Helper class for the Author Anonymizer that abstracts away the processing of revisions.
    /// </summary>
    internal abstract class AuthorAnonymizerOpenXmlPartVisitorBase : IOpenXmlCompositeElementVisitor
    {
        public abstract bool Visit(OpenXmlCompositeElement part);
        public abstract bool ChangesMade { get; }
        public abstract bool ProcessAuthorValue(StringValue value);

        /// <summary>
        /// Helper method to evaluate an <see cref="OpenXmlCompositeElement"/> (e.g. a document part like a header or a footer)
        /// and perform the predefined operation on each revision author that is found.
        /// </summary>
        /// <param name="part">The document part to evaluate.</param>
        /// <returns>The number of author values (revisions) that have been processed.</returns>
        protected int ProcessDocumentPartRevisionAuthors(OpenXmlCompositeElement part)
        {
            // The count covers author attributes that ProcessAuthorValue accepted, across all
            // revision element types in this part.
            int revisionsCountForCurrentPart = 0;

            if (part != null)
            {
                // ECMA-376 1st edition class sectPrChange, according to section 2.13.2.31
                foreach (var sectionPropertiesChange in part.Descendants<SectionPropertiesChange>())
                {
                    if (ProcessAuthorValue(sectionPropertiesChange.Author))
                    {
                        revisionsCountForCurrentPart++;
                    }
                }

                // ECMA-376 1st edition class rPrChange, according to section 2.13.2.29
                foreach (var runPropertiesChange in part.Descendants<RunPropertiesChange>())
                {
                    if (ProcessAuthorValue(runPropertiesChange.Author))
                    {
                        revisionsCountForCurrentPart++;
                    }
                }

                // ECMA-376 1st edition class pPrChange, according to section 2.13.2.28
                foreach (var paragraphPropertiesChange in part.Descendants<ParagraphPropertiesChange>())
                {
                    if (ProcessAuthorValue(paragraphPropertiesChange.Author))
                    {
                        revisionsCountForCurrentPart++;
                    }
                }

                // ECMA-376 1st edition class rPrChange, according to section 2.13.2.25
                foreach (var paragraphMarkRunPropertiesChange in part.Descendants<ParagraphMarkRunPropertiesChange>())
                {
                    if (ProcessAuthorValue(paragraphMarkRunPropertiesChange.Author))
                    {
                        revisionsCountForCurrentPart++;
                    }
                }

                // ECMA-376 1st edition class tblPrChange, according to section 2.13.2.39
                foreach (var tablePropertiesChange in part.Descendants<TablePropertiesChange>())
                {
                    if (ProcessAuthorValue(tablePropertiesChange.Author))
                    {
                        revisionsCountForCurrentPart++;
                    }
                }

                // ECMA-376 1st edition class trPrChange, according to section 2.13.2.40
                foreach (var tableRowPropertiesChange in part.Descendants<TableRowPropertiesChange>())
                {
                    if (ProcessAuthorValue(tableRowPropertiesChange.Author))
                    {
                        revisionsCountForCurrentPart++;
                    }
                }

                // ECMA-376 1st edition class tcPrChange, according to section 2.13.2.41
                foreach (var tableCellPropertiesChange in part.Descendants<TableCellPropertiesChange>())
                {
                    if (ProcessAuthorValue(tableCellPropertiesChange.Author))
                    {
                        revisionsCountForCurrentPart++;
                    }
                }

                // ECMA-376 1st edition class del, according to section 2.13.3.3
                foreach (var del in part.Descendants<Deleted>())
                {
                    if (ProcessAuthorValue(del.Author))
                    {
                        revisionsCountForCurrentPart++;
                    }
                }

                // ECMA-376 1st edition class del, according to section 2.13.3.3
                foreach (var runDel in part.Descendants<DeletedRun>())
                {
                    if (ProcessAuthorValue(runDel.Author))
                    {
                        revisionsCountForCurrentPart++;
                    }
                }

                // ECMA-376 1st edition class del, according to section 2.13.3.3
                foreach (var mathDel in part.Descendants<DeletedMathControl>())
                {
                    if (ProcessAuthorValue(mathDel.Author))
                    {
                        revisionsCountForCurrentPart++;
                    }
                }

                // ECMA-376 1st edition class cellDel, according to section 2.13.6.2
                foreach (var cellDel in part.Descendants<CellDeletion>())
                {
                    if (ProcessAuthorValue(cellDel.Author))
                    {
                        revisionsCountForCurrentPart++;
                    }
                }

                // ECMA-376 1st edition class del, according to section 2.13.3.3
                foreach (var mathControlDel in part.Descendants<DeletedMathControl>())
                {
                    if (ProcessAuthorValue(mathControlDel.Author))
                    {
                        revisionsCountForCurrentPart++;
                    }
                }

                // ECMA-376 1st edition class ins, according to section 2.13.3.4
                foreach (var ins in part.Descendants<Inserted>())
                {
                    if (ProcessAuthorValue(ins.Author))
                    {
                        revisionsCountForCurrentPart++;
                    }
                }

                // ECMA-376 1st edition class ins, according to section 2.13.3.4
                foreach (var runIns in part.Descendants<InsertedRun>())
                {
                    if (ProcessAuthorValue(runIns.Author))
                    {
                        revisionsCountForCurrentPart++;
                    }
                }

                // ECMA-376 1st edition class ins, according to section 2.13.3.4
                foreach (var mathIns in part.Descendants<InsertedMathControl>())
                {
                    if (ProcessAuthorValue(mathIns.Author))
                    {
                        revisionsCountForCurrentPart++;
                    }
                }

                // ECMA-376 1st edition class cellIns, according to section 2.13.6.1
                foreach (var cellIns in part.Descendants<CellInsertion>())
                {
                    if (ProcessAuthorValue(cellIns.Author))
                    {
                        revisionsCountForCurrentPart++;
                    }
                }

                // ECMA-376 1st edition class ins, according to section 2.13.3.4
                foreach (var mathControlIns in part.Descendants<InsertedMathControl>())
                {
                    if (ProcessAuthorValue(mathControlIns.Author))
                    {
                        revisionsCountForCurrentPart++;
                    }
                }

                // ECMA-376 1st edition class moveFrom, according to section 2.13.5.3
                foreach (var moveFrom in part.Descendants<MoveFrom>())
                {
                    if (ProcessAuthorValue(moveFrom.Author))
                    {
                        revisionsCountForCurrentPart++;
                    }
                }

                // ECMA-376 1st edition class moveFrom, according to section 2.13.5.3
                foreach (var runMoveFrom in part.Descendants<MoveFromRun>())
                {
                    if (ProcessAuthorValue(runMoveFrom.Author))
                    {
                        revisionsCountForCurrentPart++;
                    }
                }

                // ECMA-376 1st edition class moveFrom, according to section 2.13.5.3
                foreach (var mathMoveFrom in part.Descendants<MoveFromMathControl>())
                {
                    if (ProcessAuthorValue(mathMoveFrom.Author))
                    {
                        revisionsCountForCurrentPart++;
                    }
                }

                // ECMA-376 1st edition class moveTo, according to section 2.13.5.4
                foreach (var moveTo in part.Descendants<MoveTo>())
                {
                    if (ProcessAuthorValue(moveTo.Author))
                    {
                        revisionsCountForCurrentPart++;
                    }
                }

                // ECMA-376 1st edition class moveTo, according to section 2.13.5.4
                foreach (var runMoveTo in part.Descendants<MoveToRun>())
                {
                    if (ProcessAuthorValue(runMoveTo.Author))
                    {
                        revisionsCountForCurrentPart++;
                    }
                }

                // ECMA-376 1st edition class moveTo, according to section 2.13.5.4
                foreach (var mathMoveTo in part.Descendants<MoveToMathControl>())
                {
                    if (ProcessAuthorValue(mathMoveTo.Author))
                    {
                        revisionsCountForCurrentPart++;
                    }
                }
            }

            return revisionsCountForCurrentPart;
        }
    }

    /// <summary>
    /// Helper class to remove document personal information from a word document. This implementation is not threadsafe.
    ///
    /// An instance of this class should visit at most one document part or one document.
    /// </summary>
    internal class AuthorAnonymizerOpenXmlRemovePersonalInfoRemover : IOpenXmlPartVisitor
    {
        private bool _changesMade;

        /// <summary>
        /// Reports whether the setting was present before removal, so callers can tell the user.
        /// </summary>
        public bool DocumentRemovePersonalInformation { get; private set; }

        /// <summary>
        /// Processes the 'removePersonalInformation' element. Will remove the element if exists.
        /// </summary>
        /// <param name="part">The part where the 'removePersonalInformation' element should be</param>
        public bool Visit(OpenXmlPart part)
        {
            // The element is looked up directly under the settings root in the WordprocessingML
            // main namespace, using LINQ to XML rather than the typed settings class.
            XNamespace xmlns = @"http://schemas.openxmlformats.org/wordprocessingml/2006/main";
            XDocument xDoc = part.GetXDocument();
            XElement rootEl = xDoc.Root;
            // An empty part counts as visited without any change.
            if (rootEl == null)
            {
                return true;
            }
            XElement removePersonalInformationElement = rootEl.Element(xmlns + "removePersonalInformation");
            if (removePersonalInformationElement != null)
            {
                DocumentRemovePersonalInformation = true;
                // Removing the element turns off Word's option to strip personal information on
                // save, so later saves keep the names this tool wrote.
                removePersonalInformationElement.Remove();
                _changesMade = true;

                // update the package
                using (Stream partStream = part.GetStream(FileMode.Create, FileAccess.Write))
                using (System.Xml.XmlWriter partXmlWriter = System.Xml.XmlWriter.Create(partStream))
                    xDoc.Save(partXmlWriter);
            }

            return true;
        }

        public bool ChangesMade
        {
            get { return _changesMade; }
        }
    }

    /// <summary>
    /// Helper class to check for document personal information. This implementation is not threadsafe,
    /// but otherwise stateless.
    /// </summary>
    internal class AuthorAnonymizerOpenXmlRemovePersonalInfoChecker : IOpenXmlPartVisitor
    {
        /// <summary>
        /// Set when the settings root contains removePersonalInformation.
        /// </summary>
        public bool DocumentRemovePersonalInformation { get; private set; }

        /// <summary>
        /// Checks whether the 'removePersonalInformation' element exists.
        /// </summary>
        /// <param name="part">The part where the 'removePersonalInformation' element should be</param>
        public bool Visit(OpenXmlPart part)
        {
            XNamespace xmlns = @"http://schemas.openxmlformats.org/wordprocessingml/2006/main";
            XDocument xDoc = part.GetXDocument();
            XElement rootEl = xDoc.Root;
            if (rootEl == null)
            {
                return true;
            }
            XElement removePersonalInformationElement = rootEl.Element(xmlns + "removePersonalInformation");
            if (removePersonalInformationElement != null)
            {
                // The part is rewritten here with its content unchanged, since nothing is removed.
                DocumentRemovePersonalInformation = true;

                // update the package
                using (Stream partStream = part.GetStream(FileMode.Create, FileAccess.Write))
                using (System.Xml.XmlWriter partXmlWriter = System.Xml.XmlWriter.Create(partStream))
                    xDoc.Save(partXmlWriter);
            }

            return true;
        }

        public bool ChangesMade
        {
            // Always false, because this visitor is meant only to inspect the setting.
            get { return false; }
        }
    }

}
