/*
 * Orders TextBounds by their RangeBounds, treating null as smaller than any instance.
 */
using System;
using System.Collections.Generic;

using ObjOpenXmlWordProcessing = DocumentFormat.OpenXml.Wordprocessing;
using ObjOpenXmlDrawing = DocumentFormat.OpenXml.Drawing;


namespace MinoVel
{
	#region TextBoundsComparer

	class TextBoundsComparer : IComparer<TextBounds>
	{
		#region IComparer<TextBounds> Members

		public int Compare(TextBounds x, TextBounds y)
		{
			if (ReferenceEquals(x, y))
			{
				return 0;
			}

			// Two nulls have already returned 0 through ReferenceEquals, so from here a single
			// null sorts before any non-null bounds.
			if (x == null)
			{
				return -1;
			}

			if (y == null)
			{
				return 1;
			}

			return x.RangeBounds.CompareTo(y.RangeBounds);
		}
		#endregion IComparer<TextBounds> Members
	}
	#endregion TextBoundsComparer
}
