/*
 * Holds the settings for processing the shapes in a Word range: a shape processor, an inline shape
 * processor, a progress object, an exit-on-success flag and a cancellation token. The token is
 * kept in step with both processors. Setting the token pushes it to whichever processors are
 * already assigned, and assigning a processor copies the current token into it, so these can be
 * set in any order. CountShapes reads a range's ShapeRange, hands it to the ShapeRange overload,
 * and releases the COM object afterwards.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Office.Interop.Word;
using JaldeNia.Progress;

namespace JaldeNia.Office.Word
{
    partial class WordRangeShapeProcessor
    {
        IWordShapeProcessor _shapeProcessor;
        IWordInlineShapeProcessor _inlineShapeProcessor;

        bool _exitOnSuccess;

        protected ISimpleProgress _progressObject;

        /// <summary>
        /// Until a token is assigned this is the default token, which never signals cancellation,
        /// so IsCancelled stays false.
        /// </summary>
        CancellationToken _cancellationToken;

        public bool IsCancelled
        {
            // NOTE: CancellationToken may need to be initialized. But not for now: CancellationToken.None is valid and cannot be cancelled.
            get { return this.CancellationToken.IsCancellationRequested; }
        }

        public CancellationToken CancellationToken
        {
            get { return _cancellationToken; }
            set
            {
                // Processors assigned after this point get the token from their own setters.
                _cancellationToken = value;

                if (_shapeProcessor != null)
                {
                    _shapeProcessor.CancellationToken = value;
                }

                if (_inlineShapeProcessor != null)
                {
                    _inlineShapeProcessor.CancellationToken = value;
                }
            }
        }

        public ISimpleProgress ProgressObject { get { return _progressObject; } set { _progressObject = value; } }

        /// <summary>
        /// Progress reporting is on only when a progress object has been assigned; null turns it
        /// off.
        /// </summary>
        protected bool IsProgressObjectEnabled()
        {
            return _progressObject != null;
        }

        public bool ExitOnSuccess
        {
            get { return _exitOnSuccess; }
            set { _exitOnSuccess = value; }
        }

        public IWordShapeProcessor ShapeProcessor
        {
            get { return _shapeProcessor; }

            set
            {
                _shapeProcessor = value;

                if (_shapeProcessor != null)
                {
                    _shapeProcessor.CancellationToken = _cancellationToken;
                }
            }
        }

        public IWordInlineShapeProcessor InlineShapeProcessor
        {
            get { return _inlineShapeProcessor; }

            set
            {
                _inlineShapeProcessor = value;

                if (_inlineShapeProcessor != null)
                {
                    _inlineShapeProcessor.CancellationToken = _cancellationToken;
                }
            }
        }

        public static int CountShapes(Range range)
        {
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            ShapeRange shapes = null;

            // Returns 0 when ShapeRange is null or reading it throws a COMException.
            try
            {
                shapes = range.ShapeRange;

                if (shapes != null)
                {
                    return CountShapes(shapes);
                }
            }
            catch (COMException)
            {
                // Text frames are converted to shapes, but are not identified by shape type. COMException: 'Document must contain one selection.'
                shapes = null;
            }
            finally
            {
                // This release also runs on the successful path, after the overload has already
                // produced the count.
                if (shapes != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(shapes);
                }
            }

            return 0;
        }
    }
}
