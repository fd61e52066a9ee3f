/*
 * Writes the XML markup of a Word range, selection or whole document to a file so it can be
 * inspected. Each save method checks its arguments and reads the markup. When no path is given, it
 * builds one in the document's own folder from the current local time, so the document must
 * already have been saved. The WordOpenXML reads are late-bound by property name, and a null
 * result writes nothing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

using Microsoft.Office.Interop.Word;

using JaldeNia.Office.Word;

namespace MinoVel {
	/// <summary>
	/// Debugging helpers.
	/// </summary>
	internal static class WordDebuggingHelpers {
		public static void SaveRangeXml(Document document, Range range, string filePath = null)
		{
			if (document == null)
				throw new ArgumentNullException("document");
			if (range == null)
				throw new ArgumentNullException("range");

			// Passing false asks Word for the full Word XML markup rather than data only.
			string xml = range.get_XML(false);
			
			if (string.IsNullOrEmpty(filePath))
			{
				string folderPath = document.Path;
				if (string.IsNullOrEmpty(folderPath))
					throw new InvalidOperationException("The document must be saved in order to save range XML to its folder.");
				
				// Hyphens stand in for colons, which Windows file names reject, so 14:05:09
				// becomes "14-05-09". Two saves within the same second share a name, and the later
				// one overwrites the earlier.
				string fileName = DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".xml";
				filePath = Path.Combine(folderPath, fileName);
			}

			File.WriteAllText(filePath, xml);
		}

		public static void SaveRangeWordOpenXml(Document document, Range range, string filePath = null)
		{
			if (document == null)
				throw new ArgumentNullException("document");
			if (range == null)
				throw new ArgumentNullException("range");

			// The property is looked up by name at run time, so a Word object without it fails at
			// call time rather than at compile time.
			object xml = range.GetType().InvokeMember("WordOpenXML", BindingFlags.GetProperty, null, range, null);
			if (xml == null)
				return;

			if (string.IsNullOrEmpty(filePath))
			{
				string folderPath = document.Path;
				if (string.IsNullOrEmpty(folderPath))
					throw new InvalidOperationException("The document must be saved in order to save range XML to its folder.");

				string fileName = DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".xml";
				filePath = Path.Combine(folderPath, fileName);
			}

			// A result that is not a string writes an empty file rather than throwing.
			File.WriteAllText(filePath, xml as string ?? string.Empty);
		}
		
		public static void SaveDocumentWordOpenXml(Document document, string filePath = null)
		{
			if (document == null)
				throw new ArgumentNullException("document");

			object xml = document.GetType().InvokeMember("WordOpenXML", BindingFlags.GetProperty, null, document, null);
			if (xml == null)
				return;

			if (string.IsNullOrEmpty(filePath))
			{
				string folderPath = document.Path;
				if (string.IsNullOrEmpty(folderPath))
					throw new InvalidOperationException("The document must be saved in order to save range XML to its folder.");

				string fileName = DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".xml";
				filePath = Path.Combine(folderPath, fileName);
			}

			File.WriteAllText(filePath, xml as string ?? string.Empty);
		}
		
		/// <summary>
		/// The document only supplies the default folder, and nothing checks that the selection
		/// belongs to it.
		/// </summary>
		public static void SaveSelectionWordOpenXml(Selection selection, Document document, string filePath = null)
		{
			if (selection == null)
				throw new ArgumentNullException("selection");
			if (document == null)
				throw new ArgumentNullException("document");

			object xml = selection.GetType().InvokeMember("WordOpenXML", BindingFlags.GetProperty, null, selection, null);
			if (xml == null)
				return;

			if (string.IsNullOrEmpty(filePath))
			{
				string folderPath = document.Path;
				if (string.IsNullOrEmpty(folderPath))
					throw new InvalidOperationException("The document must be saved in order to save range XML to its folder.");

				string fileName = DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".xml";
				filePath = Path.Combine(folderPath, fileName);
			}

			File.WriteAllText(filePath, xml as string ?? string.Empty);
		}

		/// <summary>
		/// Calls to this method, including evaluation of their arguments, are dropped from builds
		/// that do not define DEBUG.
		/// </summary>
		[Conditional("DEBUG")]
		public static void DebugWordDocumentSelection(WordDocumentSelection selectionObj)
		{
			if (selectionObj == null)
				throw new ArgumentNullException("selectionObj");
		}
	}
}
