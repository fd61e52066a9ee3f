/*
 * Remembers how many characters a matched range spans when it is constructed. Unprotect later
 * restores that span by moving Start relative to the current End.
 */
using System;
using Microsoft.Office.Interop.Word;
using MinoVel;
using Range = Microsoft.Office.Interop.Word.Range;

namespace JaldeNia.Office.Word
{
	internal class WordMatchProtector
	{
		private int _protectedRangeStartEndDiff = 0;

		private WordMatchProtector()
		{
		}

		public WordMatchProtector(IMatchedTextRangeInfo match)
		{
			if (match == null) {
				throw new ArgumentNullException("match");
			}
			this.ProtectedMatch = match;
			// For example, Start 10 and End 15 store a span of 5.
			_protectedRangeStartEndDiff = match.Range.End - match.Range.Start;
		}

		public void Unprotect()
		{
			if (this.ProtectedMatch == null) {
				return;
			}

			if (
				(this.ProtectedMatch.Range.End - this.ProtectedMatch.Range.Start) !=
				_protectedRangeStartEndDiff)
			{
				// End stays fixed: with a stored span of 5 and a range now 12..20, Start becomes
				// 15.
				this.ProtectedMatch.Range.Start = this.ProtectedMatch.Range.End -
					_protectedRangeStartEndDiff;
			}
		}

		public IMatchedTextRangeInfo ProtectedMatch { get; private set; }
	}
}
