/*
 * Records a Word range's character span when it is constructed. Unprotect later resets Start so
 * the range regains that span, keeping its current End.
 */
using System;
using Microsoft.Office.Interop.Word;
using MinoVel;
using Range = Microsoft.Office.Interop.Word.Range;

namespace JaldeNia.Office.Word
{
	internal class WordRangeProtector
	{
		private int _protectedRangeStartEndDiff = 0;

		private WordRangeProtector()
		{
		}

		public WordRangeProtector(Range range)
		{
			if (range == null) {
				throw new ArgumentNullException("range");
			}
			this.ProtectedRange = range;
			_protectedRangeStartEndDiff = range.End - range.Start;
		}

		public void Unprotect()
		{
			if (this.ProtectedRange == null) {
				return;
			}

			// Nothing changes when the span is unchanged, so Start is moved only after a size
			// change.
			if ((this.ProtectedRange.End - this.ProtectedRange.Start) !=
				_protectedRangeStartEndDiff)
			{
				this.ProtectedRange.Start = this.ProtectedRange.End -
					_protectedRangeStartEndDiff;
			}
		}

		public Range ProtectedRange { get; private set; }
	}
}
