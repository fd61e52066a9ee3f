using System.Threading;
using Microsoft.Office.Interop.Word;

namespace JaldeNia.Office.Word
{
	/// <summary>
	/// WordInlineShapeProcessorBase is a base class for
	/// IWordInlineShapeProcessor implementations.
	/// </summary>
	internal class WordInlineShapeProcessorBase : IWordInlineShapeProcessor
	{
		/// <summary>
		/// WordInlineShapeProcessorBase is a base implementation that may be
		/// overriden. 
		/// </summary>
		/// <returns><c>true</c>, on success, <c>false</c> otherwise</returns>
		public virtual bool Process(InlineShape inlineShape)
		{
			// The base does nothing and reports failure, so subclasses must override Process to
			// handle a shape.
			return false;
		}

		/// <summary>
		/// Checks whether the implementation is valid or not.
		/// WordInlineShapeProcessorBase is a base implementation that may be
		/// overriden.
		/// </summary>
		/// <returns><c>true</c>, on success, <c>false</c> otherwise</returns>
		public virtual bool Validate()
		{
			return true;
		}

		public bool IsCancelled {
			// Reads the token, so a default token, which can never be cancelled, always reports
			// false.
			get { return CancellationToken.IsCancellationRequested; }
		}

		public virtual CancellationToken CancellationToken { get; set; }
	}
}
