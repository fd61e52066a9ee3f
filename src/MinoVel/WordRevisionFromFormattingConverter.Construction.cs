using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using JaldeNia.Office.Word;

namespace MinoVel
{
	internal partial class WordRevisionFromFormattingConverter
	{
		/// <summary>
		/// The converter works on one document of one Word application: it switches the document's
		/// change tracking and the application's cut-and-paste options while converting.
		/// </summary>
		public WordRevisionFromFormattingConverter(Application appObject, Document document)
		{
			if (appObject == null)
				throw new ArgumentNullException("appObject");
			if (document == null)
				throw new ArgumentNullException("document");

			AppObject = appObject;
			AppVersion = WordHelpers.GetVersion(appObject);
			_document = document;
			_userConversionSettings = new List<WordRevisionFromFormattingConversionSetting>();
			_originalColorsAssigned = new HashSet<int>();
			_highlightColors = new[] { WdColorIndex.wdYellow, WdColorIndex.wdBrightGreen, WdColorIndex.wdTurquoise, WdColorIndex.wdPink };
		}
	}
}
