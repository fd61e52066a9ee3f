/*
 * Builds small .docx packages with the Open XML SDK: two tracked insertions by different authors,
 * one comment, a settings part, and core and extended properties. It then drives the author
 * anonymizer dialogue's non-public methods through reflection and reads each package back to check
 * what changed. ProcessFile and ExtractAuthorNames create the dialogue's nested parameter objects
 * and call its instance methods on an uninitialized dialogue, so neither its constructor nor its
 * form runs. ReadBack reopens the file read-only and copies out the values the assertions compare.
 * Every test deletes its temporary file in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Xunit;

namespace MinoVel.Tests
{
	/// <summary>
	/// The author anonymizer behind its gate: the dialogue's ProcessFile (as its processing run
	/// calls it for each temporary copy) on .docx files made here.
	/// </summary>
	public class AuthorAnonymizerTests
	{
		/// <summary>
		/// XML namespaces of the Dublin Core creator element, the package core-properties part and
		/// the extended (app) properties part. Both property parts are written and read here as raw
		/// XML with these names.
		/// </summary>
		private static readonly XNamespace Dc = "http://purl.org/dc/elements/1.1/";
		private static readonly XNamespace Cp = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties";
		private static readonly XNamespace Ep = "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties";

		/// <summary>
		/// Returns the path of a new package under a random temp name. The comment's author "anna
		/// smith" differs from the first insertion's author only in case. The core creator holds
		/// two names separated by "; ". With removePersonalInfo the settings part carries the
		/// RemovePersonalInformation element.
		/// </summary>
		private static string MakeDocx(bool removePersonalInfo = false)
		{
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".docx");
			// The file is complete on disk only once this using block disposes the package, which
			// is why the path is returned after it.
			using (var doc = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
			{
				var main = doc.AddMainDocumentPart();
				main.Document = new Document(new Body(new Paragraph(
					new InsertedRun(new Run(new Text("one"))) { Id = "1", Author = "Anna Smith" },
					new InsertedRun(new Run(new Text("two"))) { Id = "2", Author = "Bob Jones" },
					new CommentReference { Id = "0" })));
				// Comment Id "0" matches the CommentReference in the body, and the comments part
				// holds exactly one comment, as ReadBack's Single call requires.
				main.AddNewPart<WordprocessingCommentsPart>().Comments = new Comments(
					new Comment(new Paragraph(new Run(new Text("note")))) { Id = "0", Author = "anna smith", Initials = "AS" });
				var settings = new Settings();
				if (removePersonalInfo) settings.Append(new RemovePersonalInformation());
				main.AddNewPart<DocumentSettingsPart>().Settings = settings;
				WritePart(doc.AddCoreFilePropertiesPart(), new XElement(Cp + "coreProperties",
					new XElement(Dc + "creator", "Anna Smith; Bob Jones"), new XElement(Cp + "lastModifiedBy", "Bob Jones")));
				WritePart(doc.AddExtendedFilePropertiesPart(), new XElement(Ep + "Properties",
					new XElement(Ep + "Company", "Anna Smith"), new XElement(Ep + "Manager", "Bob Jones")));
			}
			return path;
		}

		/// <summary>
		/// FileMode.Create gives an empty part stream, so the saved XDocument becomes the part's
		/// whole content.
		/// </summary>
		private static void WritePart(OpenXmlPart part, XElement root)
		{
			using (Stream stream = part.GetStream(FileMode.Create))
				new XDocument(root).Save(stream);
		}

		/// <summary>
		/// Calls the dialogue's ProcessFile on the file; the dialogue itself is not shown, as
		/// ProcessFile only reads its arguments.
		/// </summary>
		private static bool ProcessFile(string path, HashSet<string> authors, string name, string initials, AuthorAnonymizerUpdateScope scope)
		{
			// The nested DocumentProcessingInfo is built through its non-public constructor and
			// gets only TemporaryFilePath. Name is passed in both the third and the fifth argument
			// slot. The returned bool is true when the file was changed.
			Type dlgType = typeof(AuthorAnonymizerDlg);
			Type infoType = dlgType.GetNestedType("DocumentProcessingInfo", BindingFlags.NonPublic);
			object info = Activator.CreateInstance(infoType, true);
			infoType.GetProperty("TemporaryFilePath").SetValue(info, path);
			try
			{
				return (bool)dlgType.GetMethod("ProcessFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(
					FormatterServices.GetUninitializedObject(dlgType), new object[] { info, authors, name, initials, name, scope });
			}
			catch (TargetInvocationException ex)
			{
				// Rethrowing the inner exception lets Assert.Throws see the dialogue's own
				// exception type instead of TargetInvocationException.
				throw ex.InnerException;
			}
		}

		/// <summary>
		/// Calls the dialogue's ExtractAuthorNames (the "add from documents" step) on the file and
		/// returns the names and the error stored for the document.
		/// </summary>
		private static string[] ExtractAuthorNames(string path, AuthorAnonymizerUpdateScope scope, out Exception error)
		{
			// Here the info gets OriginalFilePath, not TemporaryFilePath. The queue is a List of
			// the nested type, built with MakeGenericType because that type cannot be named in
			// this code.
			Type dlgType = typeof(AuthorAnonymizerDlg);
			Type infoType = dlgType.GetNestedType("DocumentProcessingInfo", BindingFlags.NonPublic);
			object info = Activator.CreateInstance(infoType, true);
			infoType.GetProperty("OriginalFilePath").SetValue(info, path);
			var queue = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(infoType));
			queue.Add(info);
			Type paramsType = dlgType.GetNestedType("ExtractAuthorNamesMethodParameters", BindingFlags.NonPublic);
			object parameters = Activator.CreateInstance(paramsType, true);
			paramsType.GetProperty("ProcessingQueue").SetValue(parameters, queue);
			paramsType.GetProperty("ProcessingScope").SetValue(parameters, scope);
			object result = dlgType.GetMethod("ExtractAuthorNames", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(
				FormatterServices.GetUninitializedObject(dlgType), new[] { parameters });
			// A failure on one document is stored on its info object rather than thrown, so it is
			// read back after the call returns.
			error = (Exception)infoType.GetProperty("Exception").GetValue(info);
			// The extracted set is sorted so the comparison does not depend on set order.
			return ((HashSet<string>)result.GetType().GetProperty("ExtractedAuthors").GetValue(result)).OrderBy(a => a).ToArray();
		}

		/// <summary>
		/// Reads the package read-only and keeps plain copies of the values the tests check.
		/// </summary>
		private class ReadBack
		{
			public string[] Insertions;
			public Comment Comment;
			public string Company, Manager, Author, LastSavedBy;
			public bool RemovePersonalInfo;

			public ReadBack(string path)
			{
				using (var doc = WordprocessingDocument.Open(path, false))
				{
					var main = doc.MainDocumentPart;
					Insertions = main.Document.Body.Descendants<InsertedRun>().Select(i => i.Author.Value).ToArray();
					// The comment is deep-cloned so its Author and Initials can still be read
					// after the package is disposed.
					Comment = (Comment)main.WordprocessingCommentsPart.Comments.Descendants<Comment>().Single().CloneNode(true);
					RemovePersonalInfo = main.DocumentSettingsPart.Settings.Elements<RemovePersonalInformation>().Any();
					XElement ext = XDocument.Load(doc.ExtendedFilePropertiesPart.GetStream()).Root;
					Company = ext.Element(Ep + "Company").Value;
					Manager = ext.Element(Ep + "Manager").Value;
					XElement core = XDocument.Load(doc.CoreFilePropertiesPart.GetStream()).Root;
					Author = core.Element(Dc + "creator").Value;
					LastSavedBy = core.Element(Cp + "lastModifiedBy").Value;
				}
			}
		}

		[Fact]
		public void AnonymizesListedAuthorInRevisionsCommentsAndProperties()
		{
			string path = MakeDocx();
			try
			{
				// As the dialogue builds the set for Update without "match case".
				var authors = new HashSet<string>(new[] { "Anna Smith" }, StringComparer.OrdinalIgnoreCase);
				// DocManager is left out, so Manager ("Bob Jones") must stay as it is.
				var scope = AuthorAnonymizerUpdateScope.Revisions | AuthorAnonymizerUpdateScope.Comments | AuthorAnonymizerUpdateScope.DocCompany
					| AuthorAnonymizerUpdateScope.DocAuthor | AuthorAnonymizerUpdateScope.DocLastSavedBy;
				// Traced against MakeDocx: the first insertion "Anna Smith" is listed, and so is
				// the comment author "anna smith", through the case-insensitive set. Both become
				// "Translator", and the initials "AS" become "T".
				Assert.True(ProcessFile(path, authors, "Translator", "T", scope));

				var doc = new ReadBack(path);
				Assert.Equal(new[] { "Translator", "Bob Jones" }, doc.Insertions);
				Assert.Equal(new[] { "Translator", "T" }, new[] { doc.Comment.Author.Value, doc.Comment.Initials.Value });
				// Company "Anna Smith" is replaced. Manager is out of scope and unchanged.
				Assert.Equal(new[] { "Translator", "Bob Jones" }, new[] { doc.Company, doc.Manager });
				// The core properties: only the listed name goes, from the author's list too.
				Assert.Equal(new[] { "Translator;Bob Jones", "Bob Jones" }, new[] { doc.Author, doc.LastSavedBy });

				// A second run finds nothing left to change.
				Assert.False(ProcessFile(path, authors, "Translator", "T", scope));
			}
			finally
			{
				// Runs whether or not an assertion failed, so no temp package is left behind.
				File.Delete(path);
			}
		}

		/// <summary>
		/// With a null author set, every value in scope is replaced whole. The
		/// RemovePersonalInformation setting goes on the first call even though only DocManager is
		/// in scope.
		/// </summary>
		[Fact]
		public void EachScopeTouchesOnlyItsPartsAndTheSettingIsAlwaysRemoved()
		{
			string path = MakeDocx(true);
			try
			{
				// Remove all (no author set): the properties in scope are replaced whole.
				Assert.True(ProcessFile(path, null, "X", "", AuthorAnonymizerUpdateScope.DocManager));
				var doc = new ReadBack(path);
				Assert.Equal(new[] { "X", "Anna Smith" }, new[] { doc.Manager, doc.Company });
				Assert.Equal(new[] { "Anna Smith", "Bob Jones" }, doc.Insertions);
				// The comment author keeps its original lower-case value, showing that Comments
				// was not applied.
				Assert.Equal("anna smith", doc.Comment.Author.Value);
				Assert.False(doc.RemovePersonalInfo);

				// Company and comment author both become "X", while insertions stay untouched
				// because Revisions is not in scope.
				Assert.True(ProcessFile(path, null, "X", "", AuthorAnonymizerUpdateScope.DocCompany | AuthorAnonymizerUpdateScope.Comments));
				doc = new ReadBack(path);
				Assert.Equal(new[] { "X", "X" }, new[] { doc.Company, doc.Comment.Author.Value });
				Assert.Equal(new[] { "Anna Smith", "Bob Jones" }, doc.Insertions);

				// The creator "Anna Smith; Bob Jones" becomes a single "X", not a per-name list as
				// in the listed-author case.
				Assert.True(ProcessFile(path, null, "X", "", AuthorAnonymizerUpdateScope.DocAuthor | AuthorAnonymizerUpdateScope.DocLastSavedBy));
				doc = new ReadBack(path);
				Assert.Equal(new[] { "X", "X", "X" }, new[] { doc.Author, doc.LastSavedBy, doc.Company });
			}
			finally
			{
				File.Delete(path);
			}
		}

		/// <summary>
		/// Runs the check that the dialogue's Next on its first page makes, in current-document mode.
		/// </summary>
		private static bool[] RemoveOnSaveOfActiveDocument(Microsoft.Office.Interop.Word.Application app)
		{
			// Unlike the helpers above, this builds a real dialogue. The optCurrentDocument radio
			// button is checked directly, so the analysis looks at the active document.
			using (var dlg = new AuthorAnonymizerDlg { AppObject = app })
			{
				Type dlgType = typeof(AuthorAnonymizerDlg);
				((System.Windows.Forms.RadioButton)dlgType.GetField("optCurrentDocument", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg)).Checked = true;
				// Creating the dialogue can install a Windows Forms synchronization context.
				// Clearing it keeps continuations inside the returned task from being posted back
				// to this thread while .Result blocks it.
				System.Threading.SynchronizationContext.SetSynchronizationContext(null);
				return ((System.Threading.Tasks.Task<List<AuthorAnonymizerDocumentAnalysisResult>>)dlgType.GetMethod(
					"AnalyzeFilesForRemovePersonalInfoOnSaveSetting", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dlg, null))
					.Result.Select(a => a.RemovePersonalInfoOnSave).ToArray();
			}
		}

		/// <summary>
		/// Two documents are checked in turn: the .docx opened first, then an .rtf copy that
		/// becomes the active document. Each time only one result comes back, for the active
		/// document.
		/// </summary>
		[Fact]
		public void CurrentDocumentModeChecksTheActiveDocumentAndLeavesItOpen()
		{
			string path = MakeDocx(true);
			// A format the add-in reads through Word (the stand-in reads the file as .docx).
			string rtfPath = Path.ChangeExtension(path, ".rtf");
			File.Copy(path, rtfPath);
			try
			{
				var app = Microsoft.Office.Interop.Word.WordStandIn.CreateApplication();
				app.Documents.Open(path);
				Assert.Equal(new[] { true }, RemoveOnSaveOfActiveDocument(app));

				var rtf = app.Documents.Open(rtfPath);
				// The edit leaves the RTF document unsaved. The checks after the analysis show it
				// was neither closed nor reloaded from disk.
				rtf.RemovePersonalInformation = true;
				rtf.Content.InsertAfter("edited");
				Assert.Equal(new[] { true }, RemoveOnSaveOfActiveDocument(app));
				// Both documents are still open, so the analysis closed neither of them.
				Assert.Equal(2, app.Documents.Count);
				Assert.EndsWith("edited", app.ActiveDocument.Content.Text.TrimEnd('\r'));
			}
			finally
			{
				File.Delete(path);
				File.Delete(rtfPath);
			}
		}

		[Fact]
		public void AuthorsAreGatheredPastACommentWithoutAnAuthor()
		{
			string path = MakeDocx();
			try
			{
				using (var doc = WordprocessingDocument.Open(path, true))
				{
					Comments comments = doc.MainDocumentPart.WordprocessingCommentsPart.Comments;
					// Setting Author to null removes the attribute, leaving a comment with no
					// author at all.
					comments.Descendants<Comment>().Single().Author = null;
					comments.Save();
				}

				Exception error;
				// The comment is skipped without recording an error, and both insertion authors
				// are still collected.
				string[] authors = ExtractAuthorNames(path, AuthorAnonymizerUpdateScope.Revisions | AuthorAnonymizerUpdateScope.Comments, out error);
				Assert.Null(error);
				Assert.Equal(new[] { "Anna Smith", "Bob Jones" }, authors);
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void CommentInitialsAreReplacedRemovedOrRefused()
		{
			string path = MakeDocx();
			try
			{
				// No new initials: the old ones go, so they cannot name the author.
				Assert.True(ProcessFile(path, null, "Translator", "", AuthorAnonymizerUpdateScope.Comments));
				// With an empty initials argument the old "AS" is removed, not kept.
				Assert.Null(new ReadBack(path).Comment.Initials);

				// The name already matches: new initials alone count as a change.
				Assert.True(ProcessFile(path, null, "Translator", "TR", AuthorAnonymizerUpdateScope.Comments));
				// Only the initials differ from the previous run, yet the call still counts as a
				// change and stores "TR".
				Assert.Equal("TR", new ReadBack(path).Comment.Initials.Value);

				// A ten-letter initials value is refused with InvalidOperationException. The next
				// line shows the file still holds "TR", so nothing was written.
				Assert.Throws<InvalidOperationException>(() => ProcessFile(path, null, "Translator", "ABCDEFGHIJ", AuthorAnonymizerUpdateScope.Comments));
				Assert.Equal("TR", new ReadBack(path).Comment.Initials.Value);
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
