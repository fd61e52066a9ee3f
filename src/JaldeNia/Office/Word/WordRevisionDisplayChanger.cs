using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using MinoVel.Properties;
using View = Microsoft.Office.Interop.Word.View;
using Application = Microsoft.Office.Interop.Word.Application;

namespace JaldeNia.Office.Word
{
	/// <summary>
	/// This class' primary purpose is to display all revisions and comments in Word.
	/// But it provides features to "save" the current revision settings and restore later on.
	/// </summary>
	internal class WordRevisionDisplayChanger : IDisposable
	{
		/// <summary>
		/// Stays null until the first window whose settings were changed is tracked.
		/// </summary>
		private List<TrackedWindow> _trackedWindows;
		private int _wordVersion;
		private Application _wordApp;

		#region Word API constants

		private const WdRevisionsView wdRevisionsViewFinal    = WdRevisionsView.wdRevisionsViewFinal;
		private const WdRevisionsView wdRevisionsViewOriginal = WdRevisionsView.wdRevisionsViewOriginal;

		private const WdRevisionsMode wdBalloonRevisions = WdRevisionsMode.wdBalloonRevisions;
		private const WdRevisionsMode wdInLineRevisions  = WdRevisionsMode.wdInLineRevisions;
		private const WdRevisionsMode wdMixedRevisions   = WdRevisionsMode.wdMixedRevisions;

		private const int ErrorCodeTrackRevisionsUnavailable = -2146823683;

		#endregion

		public WordRevisionDisplayChanger()
		{}

		/// <summary>
		/// In silent mode no message boxes are displayed, just silently switches
		/// to a mode that displays revisions.
		/// </summary>
		public bool SilentMode { get; set; }

		/// <summary>
		/// Switches display mode on in given window of given document and stores its state
		/// so it can be restored later with RestoreRevisions()
		/// Also displays message box when Original view is used to switch to final view.
		/// </summary>
		/// <param name="document">Document.</param>
		/// <param name="wordApp">Word Application instance.</param>
		/// <param name="displayMode">display mode to display revisions like insertions, deletions, comments, etc.</param>
		/// <remarks>
		/// The code checks whether track changes are enabled.
		/// If track changes are not enabled and no revisions
		/// are in the document, this method won't do anything.
		/// </remarks>
		public void UpdateRevisionDisplay(Document document, Application wordApp, RevisionDisplayMode displayMode)
		{
			if (document == null)
				throw new ArgumentNullException(nameof(document));
			if (wordApp == null)
				throw new ArgumentNullException(nameof(wordApp));

			// Kept so the tracked windows can be validated and restored on dispose.
			_wordApp = wordApp;

			#region Check whether document has revisions at all

			// Optimization for not tracking or not having any revisions at all
			// When a document has no revisions at all, don't bother and
			// return immediately.
			// Otherwise, this could slow down the overall runtime performance.
			try
			{
				// Processing stops early only when tracking is off and the document holds zero
				// revisions. With tracking on, the display is switched even for a document with no
				// revisions.
				if (!document.TrackRevisions)
				{
					Revisions revisions = null;
					try
					{
						revisions = document.Revisions;
						if (revisions.Count == 0)
						{
							return;
						}
					}
					finally
					{
						// The Revisions collection is released on every path, including the early
						// return.
						if (revisions != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(revisions);
					}
				}
			}
			catch (COMException ex)
			{
				// Don't bother and return when track revisions
				// are not available.
				if (ex.ErrorCode == ErrorCodeTrackRevisionsUnavailable)
				{
					return;
				}

				throw;
			}

			#endregion

			Window activeWindow = null;
			View view = null;

			// The active window reference is released at the end unless
			// it is kept by a tracked window, which releases it later.
			var hasNoActivatedWindow = true;

			try
			{
				// this piece of code is very necessary and can throw exception
				// in case no document is activated and no documents have been loaded
				try
				{
					// Throws COMException when no document window exists. The early return still
					// runs the finally block, where activeWindow is null.
					activeWindow = document.ActiveWindow;
				}
				catch (COMException)
				{
					return;
				}

				// Windows are matched by reference, so a window counts as tracked only while its
				// stored reference stays the same object.
				TrackedWindow trackedWindow = FindWindow(activeWindow);

				if (trackedWindow != null)
				{
					/*
					 * If current window is tracked then just update its settings
					 */
					UpdateSettingsForTrackedWindow(trackedWindow, document, displayMode);
				}
				else
				{
					/*
					 * Current window isn't tracked yet.
					 * Get and save its current display settings (RevisionMode and ShowAll) and add window to trackedWindows
					 */

					// got previously activated window
					hasNoActivatedWindow = false;

					bool needRestoreOldView = false;

					#region Declaration / Initialization

					WdRevisionsView? originalRevisionView = null;
					WdRevisionsMode? originalRevisionMode = null;
					bool?            originalShowAll      = null;
					bool?            originalShowInsDel   = null;

					// Word 9, i.e. Word 2000
					_wordVersion = WordHelpers.GetVersion(wordApp);
					if (_wordVersion == WordConstants.Word2000)
					{
						// Word 2000 has no RevisionsMode, so ShowRevisions is recorded as balloon
						// (true) or inline (false). On restore, ShowRevisions is switched back on
						// only for balloon.
						originalRevisionMode = document.ShowRevisions ? wdBalloonRevisions : wdInLineRevisions;

						if (document.ShowRevisions)
						{
							document.ShowRevisions = false;
							needRestoreOldView     = true;
						}
					}
					else
					{
						// The View is not stored in the tracked entry. It is released in the
						// finally block, while the window itself may be kept.
						view                 = activeWindow.View;
						originalRevisionView = view.RevisionsView;
						originalRevisionMode = view.RevisionsMode;
						originalShowAll      = view.ShowRevisionsAndComments;
						originalShowInsDel   = view.ShowInsertionsAndDeletions;

						if (originalRevisionView == wdRevisionsViewOriginal)
						{
							if (!SilentMode)
							{
								MessageBox.Show(Resources._Std_Message_SwitchingFromOriginalToFinalRevMode, Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							}
							view.RevisionsView = wdRevisionsViewFinal;
							needRestoreOldView = true;
						}

						if (originalShowInsDel == false)
						{
							view.ShowInsertionsAndDeletions = true;
							needRestoreOldView              = true;
						}

						if (originalShowAll == false)
						{
							view.ShowRevisionsAndComments = true;
							needRestoreOldView            = true;
						}

						// Switch to the requested revisions mode.
						WdRevisionsMode displayModeRevId = displayMode == RevisionDisplayMode.BalloonView? wdBalloonRevisions: wdInLineRevisions;

						// An original wdMixedRevisions never equals the requested mode. For
						// example, mixed with an inline request is switched to inline and marked
						// for restore.
						if (originalRevisionMode != displayModeRevId)
						{
							view.RevisionsMode = displayModeRevId;
							needRestoreOldView = true;
						}
					}

					#endregion

					#region Tracking Window Settings

					// Add window to trackedWindows array so that it can be restored
					// when file is closed.
					if (needRestoreOldView)
					{
						if (_trackedWindows == null)
						{
							_trackedWindows = new List<TrackedWindow>();
						}

						var trackedWin = new TrackedWindow();
						trackedWin.DocumentWindow           = activeWindow;
						trackedWin.OriginalRevisionMode     = originalRevisionMode;
						trackedWin.OriginalRevisionView     = originalRevisionView;
						trackedWin.OriginalShowRevisionsAndComments = originalShowAll;
						trackedWin.OriginalShowInsertionsAndDeletions = originalShowInsDel;

						_trackedWindows.Add(trackedWin);
					}
					else
					{
						// Nothing was changed, so there is nothing to restore. The window is not
						// tracked and its reference is released in the finally block.
						hasNoActivatedWindow = true;
					}

					#endregion
				}
			}
			finally
			{
				if (hasNoActivatedWindow && activeWindow != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(activeWindow);
				}

				if (view != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(view);
				}
			}
		}

		/// <summary>
		/// Restores original revision display settings in given window.
		/// </summary>
		public void RestoreRevisions(Window window)
		{
			if (window == null)
				throw new ArgumentNullException(nameof(window));

			TrackedWindow trackedWindow = FindWindow(window);

			// If window not found as tracked, it's not initialized by this class, so nothing needs to be done.
			if (trackedWindow == null)
				return;

			RestoreOldViewSettings(trackedWindow);

			if (trackedWindow.DocumentWindow != null)
			{
				JaldeNia.Office.OfficeHelpers.ReleaseComObject(trackedWindow.DocumentWindow);
				trackedWindow.DocumentWindow = null;
			}

			_trackedWindows.Remove(trackedWindow);
		}

		/// <summary>
		/// Updates the revision display settings of a window that is already tracked.
		/// </summary>
		/// <param name="window"></param>
		/// <param name="document"></param>
		/// <param name="displayMode"></param>
		/// <remarks>
		/// The only setting that needs to be updated is displayMode.
		/// All other settings are switched to standard revision display mode (Original > Final + All Markup ON)
		/// and restored on file closing to enforce the display of revisions on all documents!
		/// </remarks>
		private void UpdateSettingsForTrackedWindow(TrackedWindow window, Document document, RevisionDisplayMode displayMode)
		{
			if (window == null)
				throw new ArgumentNullException(nameof(window));

			if (_wordVersion <= WordConstants.Word2000)
				return;

			if (_wordVersion == WordConstants.Word2000)
			{
				// Ensure revisions are not shown.
				if (document.ShowRevisions)
				{
					document.ShowRevisions = false;
					return;
				}
			}
			else
			{
				View view = null;
				try
				{
					view = window.DocumentWindow.View;

					// Ensure revisions view is set to final.
					if (view.RevisionsView == wdRevisionsViewOriginal)
					{
						if (!SilentMode)
						{
							MessageBox.Show(Resources._Std_Message_SwitchingFromOriginalToFinalRevMode, Resources.AppTitle,
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}

						view.RevisionsView = wdRevisionsViewFinal;
					}

					if (view.ShowInsertionsAndDeletions == false)
					{
						view.ShowInsertionsAndDeletions = true;
					}

					if (view.ShowRevisionsAndComments == false)
					{
						view.ShowRevisionsAndComments = true;
					}

					// Display mode on?
					WdRevisionsMode displayModeRevId = displayMode == RevisionDisplayMode.BalloonView? wdBalloonRevisions: wdInLineRevisions;
					if (view.RevisionsMode != displayModeRevId)
					{
						view.RevisionsMode = displayModeRevId;
					}
				}
				finally
				{
					// Release all references to COM objects.
					if (view != null)
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(view);
				}
			}
		}

		/// <summary>
		/// Find specified window from trackedWindows.
		/// </summary>
		/// <param name="window"></param>
		/// <returns>Returns null if window is not found</returns>
		private TrackedWindow FindWindow(Window window)
		{
			if (_trackedWindows == null || _trackedWindows.Count == 0)
			{
				return null;
			}

			// The == comparison on the Window interface is a reference comparison.
			return _trackedWindows.Find(win => win.DocumentWindow == window);
		}

		/// <summary>
		/// Restore specified window's "show markups" settings
		/// </summary>
		/// <param name="window"></param>
		private void RestoreOldViewSettings(TrackedWindow window)
		{
			if (window == null || window.DocumentWindow == null)
				return;

			Document document = null;
			View view = null;

			try
			{
				// _wordVersion comes from the latest UpdateRevisionDisplay call and is used for
				// every tracked window.
				if (_wordVersion == WordConstants.Word2000)
				{
					// Word 2000
					if (window.OriginalRevisionMode == wdBalloonRevisions)
					{
						document = window.DocumentWindow.Document;
						document.ShowRevisions = true;
					}
				}
				else
				{
					view = window.DocumentWindow.View;

					// Only values that were recorded are restored. The nullable comparison is true
					// when the current value differs from a recorded one.
					if (window.OriginalRevisionView.HasValue && view.RevisionsView != window.OriginalRevisionView)
						view.RevisionsView = window.OriginalRevisionView.Value;

					if (window.OriginalShowRevisionsAndComments.HasValue && view.ShowRevisionsAndComments != window.OriginalShowRevisionsAndComments)
						view.ShowRevisionsAndComments = window.OriginalShowRevisionsAndComments.Value;

					if (window.OriginalShowInsertionsAndDeletions.HasValue && view.ShowInsertionsAndDeletions != window.OriginalShowInsertionsAndDeletions)
					    view.ShowInsertionsAndDeletions = window.OriginalShowInsertionsAndDeletions.Value;

					if (window.OriginalRevisionMode.HasValue && view.RevisionsMode != window.OriginalRevisionMode)
						view.RevisionsMode = window.OriginalRevisionMode.Value;
				}
			}
			finally
			{
				// Release all references to COM objects.
				if (document != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(document);
				if (view != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(view);
			}
		}

		/// <summary>
		/// Restore OLD view settings in all trackedWindows and release window references.
		/// </summary>
		private void RestoreOldViewSettingsInAllTrackedWindows()
		{
			if (_trackedWindows == null || _trackedWindows.Count == 0)
			{
				return;
			}

			// _wordApp is set only by UpdateRevisionDisplay. Without it no window can be
			// validated, so nothing is restored.
			if (_wordApp == null)
			{
				return;
			}

			foreach (TrackedWindow trackedWindow in _trackedWindows)
			{
				if (trackedWindow.DocumentWindow != null)
				{
				    //Window cannot be modified after it is closed.
				    if (_wordApp.IsObjectValid[trackedWindow.DocumentWindow])
				    {
				        RestoreOldViewSettings(trackedWindow);
				    }
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(trackedWindow.DocumentWindow);
					trackedWindow.DocumentWindow = null;
				}
			}
		}

		/// <inheritdoc />
		public void Dispose()
		{
			Dispose(true);
			// The finalizer would otherwise run the restore a second time.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Restores the revision display settings in all tracked windows.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			// The restore runs at most once, and only from Dispose: the finalizer thread must not
			// touch Word's COM objects, which may already be released.
			if (_disposed)
			{
				return;
			}

			if (disposing)
			{
				RestoreOldViewSettingsInAllTrackedWindows();
			}

			_disposed = true;
		}

		private bool _disposed;

		~WordRevisionDisplayChanger()
		{
			Dispose(false);
		}

		#region Inner classes

		/// <summary>
		/// Holds one tracked window and the settings it had before this class first changed them. A
		/// null setting was not recorded and is left alone on restore.
		/// </summary>
		private class TrackedWindow
		{
			private Window _documentWindow;

			public Window DocumentWindow
			{
				get { return _documentWindow; }
				set
				{
					// Assigning releases the previously held window, so an entry holds at most one
					// window reference.
					if (_documentWindow != null)
					{
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(_documentWindow);
						_documentWindow = null;
					}

					_documentWindow = value;
				}
			}
			public WdRevisionsMode? OriginalRevisionMode { get; set; }
			public WdRevisionsView? OriginalRevisionView { get; set; }
			public bool? OriginalShowRevisionsAndComments { get; set; }

			public bool? OriginalShowInsertionsAndDeletions { get; set; }
		}

		#endregion
	}
}
