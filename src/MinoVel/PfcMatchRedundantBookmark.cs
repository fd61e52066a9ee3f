using System;
using System.Collections.Generic;
using Word = Microsoft.Office.Interop.Word;
using JaldeNia;
using JaldeNia.Office.Word;

namespace MinoVel
{
	/// <summary>
	/// Match for a bookmark found to be redundant; it is identified by name only and has no stored
	/// range.
	/// </summary>
	internal partial class PfcMatchRedundantBookmark : PfcMatchBase
	{
		private PfcDefaultRedundantBookmarkAction _defaultAction;
		private string _bookmarkName;

		/// <summary>Constructor</summary>
		/// <param name="bookmarkName">The bookmark's name</param>
		/// <param name="defaultAction">The default action to take if possible</param>
		public PfcMatchRedundantBookmark(string bookmarkName, PfcDefaultRedundantBookmarkAction defaultAction)
		{
			// An empty or whitespace-only name is rejected with ArgumentNullException, not
			// ArgumentException.
			if (string.IsNullOrWhiteSpace(bookmarkName))
				throw new ArgumentNullException("bookmarkName");

			_bookmarkName = bookmarkName;
			_defaultAction = defaultAction;
		}

		public string BookmarkName
		{
			get
			{
				return _bookmarkName;
			}
		}

		#region Actual class implementation

		/// <summary>Gets the possible modification options for this match type, in the default order</summary>
		/// <returns>The modification options</returns>
		public static List<PfcMatchModificationOption> GetModificationOptions()
		{
			return new List<PfcMatchModificationOption>() {
				PfcModificationOptionLibrary.Instance.StandardOptionRemove,
				PfcModificationOptionLibrary.Instance.StandardOptionIgnore
			};
		}

		/// <summary>The range to use when sorting match ranges by position</summary>
		public override RangeOffsets SortingRangeOffsets { get { return new RangeOffsets(0, 0); } }

		/// <summary>Gets the type of check this match appeared in</summary>
		public override PfcCheckType CheckType { get { return PfcCheckType.RedundantBookmarks; } }

		/// <summary>Gets a description of this match</summary>
		public override string Description { get { return string.Format(Properties.Resources.PreflightChecker_Check_MatchDescription_RedundantBookmark, _bookmarkName); } }

		/// <summary>Gets the modification options applicable or available to this match</summary>
		/// <returns>The modification options</returns>
		public override List<PfcMatchModificationOption> ModificationOptions { get { return GetModificationOptions(); } }

		/// <summary>Gets the match's modification option that should be displayed in the UI</summary>
		public override PfcMatchModificationOption DefaultModificationOption
		{
			get
			{
				switch (_defaultAction)
				{
					case PfcDefaultRedundantBookmarkAction.Remove:
						return PfcModificationOptionLibrary.Instance.StandardOptionRemove;
					case PfcDefaultRedundantBookmarkAction.Ignore:
						return PfcModificationOptionLibrary.Instance.StandardOptionIgnore;
					default:
						// Unknown default actions fall back to Remove, which differs from the
						// footnote matches, whose fallback is Ignore.
						return PfcModificationOptionLibrary.Instance.StandardOptionRemove;
				}
			}
		}

		/// <summary>Checks to see if the range is still valid</summary>
		/// <param name="app">The application object</param>
		/// <returns>The verification result</returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="app"/> is null</exception>
		public override PfcMatchVerificationResult VerifyMatchRange(Word.Application app)
		{
			if (app == null)
				throw new ArgumentNullException("app");

			// The match counts as valid only while a bookmark with this name is still in the
			// active document.
			if (BookmarkExists(app))
				return PfcMatchVerificationResult.OK;
			else
				return PfcMatchVerificationResult.RangeInvalid;
		}

		private bool BookmarkExists(Word.Application app)
		{
			Word.Document doc = null;
			Word.Bookmarks bkmks = null;
			try
			{
				doc = app.ActiveDocument;
				if (doc != null)
				{
					bkmks = doc.Bookmarks;
					if (bkmks != null)
					{
						// The user's ShowHidden setting is saved and put back in the finally
						// block, so the check leaves the setting as it was.
						bool origShowHidden = bkmks.ShowHidden;
						try
						{
							// Refresh bookmark values
							bkmks.ShowHidden = false;
							// Setting ShowHidden to false and then true refreshes the collection,
							// and leaving it true lets Exists also find hidden bookmarks.
							bkmks.ShowHidden = true;

							// Check if the bookmark exists still
							if (bkmks.Exists(_bookmarkName))
								return true;
						}
						finally
						{
							bkmks.ShowHidden = origShowHidden;
						}
					}
				}
			}
			finally
			{
				// Both COM objects are released on every path, including the early return from
				// inside the inner try.
				if (bkmks != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(bkmks);
				if (doc != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(doc);
			}

			return false;
		}

		/// <summary>The certainty that this match is really correct</summary>
		/// <remarks>This is the certainty that this <i>whole check type</i> is correct, not specific to this particular match. A value of 100 represents a 100% certainty, while 0 means the really wrong things are being matched.</remarks>
		public override byte Certainty { get { return 100; } }

		/// <summary>Gets information on updating the range if it's in the given story</summary>
		/// <remarks>For this type of check this just returns null</remarks>
		/// <param name="app">The application object</param>
		/// <param name="option">The modification option being applied</param>
		/// <returns>Always <see langword="null"/></returns>
		public override RangeCorrectionInfo GetUpdateInfo(Word.Application app, int option)
		{
			// There is no range to report, so no correction preview is offered for this match
			// type.
			return null;
		}

		/// <summary>Whether this match's working range can be protected in a highlight, comments, or footnotes protection checker</summary>
		public override bool IsRangeProtectable()
		{
			return false;
		}
		#endregion
	}
}
