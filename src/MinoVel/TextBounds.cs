using JaldeNia.DataStructures.RangeTree;

namespace MinoVel
{
	/// <summary>
	/// Plain start and end character positions of a piece of text, kept in a range tree.
	/// </summary>
	internal class TextBounds : IRangeProvider<int>
	{
		public TextBounds(int start, int end)
		{
			RangeBounds = new RangeBounds<int>(start, end);
		}

		public RangeBounds<int> RangeBounds { get; }
	}
}
