using System;

namespace JaldeNia.Office.Word
{
    using Math = System.Math;
    using Word = Microsoft.Office.Interop.Word;

    /// <summary>
    /// This class is used to wrap a range during operations on it which may modify its bounds in undesired ways.
    /// It offers a way to protect those boundaries in the underlying Word.Range. 
    /// This way, you can move your Range's start/end boundaries without affecting it's historical start/end
    /// and thus unintentionally expanding them.
    /// </summary>
    internal class WordProtectedRange : IDisposable
    {
        private Word.Range _range;
        private int _protectionStartOffset;
        private int _protectionEndOffset;
        private bool _isAtStoryStart;
        private bool _isAtStoryEnd;
        private bool _disposed;

        private WordProtectedRange()
        {
        }

        public WordProtectedRange(Word.Range range, int startOffset, int endOffset)
        {
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            this.InitializeFromRange(range);
            this.Protect(startOffset, endOffset);
        }

        /// <summary>
        /// Underlying Word.Range object.
        /// Since this object can't ever know if what you're going to do to the object it wraps,
        /// it provides public accessor to the Range object.
        /// But remember this doesn't mean that the Range provided
        /// by this property is properly secured. e.g. the range could be collapsed to end in that case
        /// Unprotected won't be able to properly unwind start protection offset since the underlying Range's
        /// start and end will be same!.
        /// So if you call Range.Collapse(wdCollapseEnd) on the returned Range here,
        /// you must also call CollapseToEnd() on this instance as well.
        /// </summary>
        public Word.Range Range
        {
            get
            {
                return _range;
            }
        }

        /// <summary>
        /// Collapses the underlying Range's Start and End boundaries to the current start of the range.
        /// </summary>
        public void CollapseToStart()
        {
            if (this._range == null)
            {
                throw new InvalidOperationException("Range is null");
            }

            try
            {
                this._range.Collapse(Word.WdCollapseDirection.wdCollapseStart);
                // The end padding no longer exists after collapsing to the start, so Unprotect
                // must not try to pull End back.
                this._protectionEndOffset = 0;
                this._isAtStoryEnd = false;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
            }
        }

        /// <summary>
        /// Collapses the underlying Range's Start and End boundaries to the current end of the range.
        /// </summary>
        public void CollapseToEnd()
        {
            if (this._range == null)
            {
                throw new InvalidOperationException("Range is null");
            }

            try
            {
                this._range.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                // The start padding no longer exists after collapsing to the end, so Unprotect
                // must not try to push Start forward.
                this._protectionStartOffset = 0;
                this._isAtStoryStart = false;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
            }
        }

        public void Unprotect()
        {
            // Nothing was widened, so no COM calls are needed.
            if (_protectionStartOffset == 0 &&
                _protectionEndOffset == 0 &&
                _isAtStoryStart == false &&
                _isAtStoryEnd == false)
            {
                return;
            }

            if (this._range == null)
            {
                return;
            }

            if (_isAtStoryStart == true)
            {
                _range.Start = 0;
                _protectionStartOffset = 0;
            }
            else
            {
                if (_protectionStartOffset > 0)
                {
                    //move forward
                    _range.MoveStart(Word.WdUnits.wdCharacter, _protectionStartOffset);
                    _protectionStartOffset = 0;
                }
            }

            if (_isAtStoryEnd == true)
            {
                _range.End = _range.StoryLength;
                _protectionEndOffset = 0;
            }
            else
            {
                if (_protectionEndOffset > 0)
                {
                    _range.MoveEnd(Word.WdUnits.wdCharacter, -_protectionEndOffset);
                    _protectionEndOffset = 0;
                }
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed == true)
            {
                return;
            }

            // Disposing releases the range without calling Unprotect first.
            Reset();
            _disposed = true;
        }

        private void Protect(int startOffset, int endOffset)
        {
            if (this._range == null)
            {
                return;
            }

            if (startOffset == 0 && endOffset == 0)
            {
                throw new ArgumentException("You must specify startOffset or endOffset.");
            }

            //startOffset needs to be negative regardless of it's direction otherwise Word will move the range boundaries.
            //so we negate the value if it's positive.
            if (startOffset > 0)
            {
                // The sign is ignored, so 3 and -3 both widen the range by 3 characters backward.
                startOffset *= -1;
            }

            //we must protect an offset of zero, lower bound is zero
            //regardless it sill gets collapsed to the end-of-document marker (\f).
            if (endOffset < 0)
            {
                // A negative end offset is treated as zero, so the range is never shrunk.
                endOffset = 0;
            }

            if (startOffset < 0)
            {
                int orgStart = _range.Start;
                // MoveStart returns the count actually moved, negative when moving backward, and
                // stops at the story start. For example, asking for -5 with only 2 characters
                // before the range returns -2, so 2 is recorded.
                startOffset = this._range.MoveStart(Word.WdUnits.wdCharacter, startOffset);
                _protectionStartOffset = Math.Abs(startOffset);
                // An unmoved Start means the range already began at the story start. Unprotect
                // then sets Start to 0 instead of moving it forward.
                if (orgStart == this._range.Start)
                {
                    _isAtStoryStart = true;
                }
            }
            if (endOffset > 0)
            {
                // MoveEnd can move fewer characters than requested near the story end, so the
                // returned count is what gets stored.
                int orgEnd = _range.End;
                endOffset = _range.MoveEnd(Word.WdUnits.wdCharacter, endOffset);
                _protectionEndOffset = endOffset;
                // An unmoved End means the range already ended at the story end. Unprotect
                // then sets End to StoryLength instead of moving it back by the stored count.
                if (orgEnd == _range.End)
                {
                    _isAtStoryEnd = true;
                }
            }
        }

        private void InitializeFromRange(Word.Range range)
        {
            this.Reset();
            // The work is done on a duplicate, so the caller's range never moves. This instance
            // owns the duplicate and releases it in Reset.
            this._range = range.Duplicate;
        }

        private void Reset()
        {
            if (this._range == null)
            {
                return;
            }

            // After this, _range is null, so repeated Reset calls do nothing.
            JaldeNia.Office.OfficeHelpers.ReleaseComObject(this._range);
            this._range = null;
            this._protectionStartOffset = 0;
            this._protectionEndOffset = 0;
            this._isAtStoryStart = false;
            this._isAtStoryEnd = false;
        }

        ~WordProtectedRange()
        {
            Dispose(false);
        }
    }
}
