/*
 * Deletes the match's bookmark from the active document when the Remove option is chosen.
 */
using System;
using Word = Microsoft.Office.Interop.Word;

namespace MinoVel
{
	internal partial class PfcMatchRedundantBookmark
	{
		/// <summary>Deletes the bookmark from the active document when the option is Remove</summary>
		public override PfcMatchUpdateResponse Update(Word.Application app, PfcMatchUpdateOptions options)
		{
			if (app == null)
				throw new ArgumentNullException("app");
			if (options.UpdateOption == PfcMatchModificationOption.STANDARD_OPT_ID_IGNORE)
				return PfcMatchUpdateResponse.NoChange;
			if (options.UpdateOption != PfcMatchModificationOption.STANDARD_OPT_ID_REMOVE)
				return PfcMatchUpdateResponse.Fail;

			Word.Document doc = app.ActiveDocument;
			Word.Bookmarks bkmks = doc.Bookmarks;
			// Word leaves hidden bookmarks out of the collection unless ShowHidden is set, so it
			// is switched on for the search and the user's setting is put back in finally, even if
			// Delete throws.
			bool origShowHidden = bkmks.ShowHidden;
			try
			{
				bkmks.ShowHidden = true;
				foreach (Word.Bookmark bkmk in bkmks)
				{
					if (bkmk.Name == _bookmarkName)
					{
						bkmk.Delete();
						return PfcMatchUpdateResponse.OK;
					}
				}
				// No bookmark has that name any more.
				return PfcMatchUpdateResponse.RangeInvalid;
			}
			finally
			{
				bkmks.ShowHidden = origShowHidden;
				JaldeNia.Office.OfficeHelpers.ReleaseComObject(bkmks);
				JaldeNia.Office.OfficeHelpers.ReleaseComObject(doc);
			}
		}
	}
}
