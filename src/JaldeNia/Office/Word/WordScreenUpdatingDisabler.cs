/*
 * Turns off Word's screen redraw and shows the wait cursor while the object lives, then turns
 * redraw back on and restores the normal cursor on Dispose, so it fits a using block. Any
 * COMException in either step is swallowed, and the System object fetched each time is released in
 * finally.
 */
using System;
using System.Runtime.InteropServices;

namespace JaldeNia.Office.Word
{
    using Word = Microsoft.Office.Interop.Word;
    class WordScreenUpdatingDisabler : IDisposable
    {
        bool _disposed;
        Word.Application _app;

        public WordScreenUpdatingDisabler(Word.Application app)
        {
            // With a null app, _app stays null, so Dispose later only marks the object disposed.
            if (app == null)
                return;

            Word.System winsys = null;

            // _app is set before the try, so Dispose still restores ScreenUpdating even if setting
            // the cursor threw.
            _app = app;
            try
            {
                _app.ScreenUpdating = false;
                winsys = app.System;
                if (winsys != null)
                    winsys.Cursor = Word.WdCursorType.wdCursorWait;
            }
            catch (COMException)
            {
                //MSWord may lock up during this
            }
            finally
            {
                if (winsys != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(winsys);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // This guard makes a second Dispose call do nothing.
            if (_disposed)
                return;

            if (disposing)
            {
                if (_app != null)
                {
                    Word.System winsys = null;
                    try
                    {
                        _app.ScreenUpdating = true;
                        winsys = _app.System;
                        if (winsys != null)
                            winsys.Cursor = Word.WdCursorType.wdCursorNormal;
                    }
                    catch (COMException)
                    {
                        //MSWord may lock up during this
                    }
                    finally
                    {
                        if (winsys != null)
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(winsys);
                    }
                }
                _app = null;
            }
            _disposed = true;
        }
    }
}
