/*
 * Checks interval queries on a RangeTree of TextBounds: inclusive queries count ranges that only
 * touch at an end, exclusive ones do not, and results follow later adds and removes.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeNia.DataStructures.RangeTree;
using Xunit;

namespace MinoVel.Tests
{
	public class RangeTreeTests
	{
		/// <summary>
		/// Reads the arguments as start, end pairs, so an odd count fails at the last index.
		/// </summary>
		private static RangeTree<int, TextBounds> Tree(params int[] bounds)
		{
			var tree = new RangeTree<int, TextBounds>(new TextBoundsComparer());
			for (int i = 0; i < bounds.Length; i += 2)
				tree.Add(new TextBounds(bounds[i], bounds[i + 1]));
			return tree;
		}

		private static List<int> Starts(IEnumerable<TextBounds> items) => items.Select(b => b.RangeBounds.Start).OrderBy(s => s).ToList();

		[Fact]
		public void RangeQueryFindsEveryOverlapIncludingTouchingEnds()
		{
			var tree = Tree(0, 5, 10, 20, 12, 14, 30, 40, 5, 10);
			// Query 10–13 meets [5,10] at its end, [10,20] and [12,14], but not [0,5].
			Assert.Equal(new[] { 5, 10, 12 }, Starts(tree.Query(new RangeBounds<int>(10, 13))));
			Assert.Equal(new[] { 0, 5 }, Starts(tree.Query(5)));
			Assert.False(tree.HasQueryResults(new RangeBounds<int>(21, 29)));
		}

		[Fact]
		public void ExclusiveQueryIgnoresRangesThatOnlyTouch()
		{
			var tree = Tree(0, 5, 5, 10, 10, 20);
			// Only [5,10] shares more than an end point with 5–10, and 19–25 overlaps [10,20] on
			// 19–20.
			Assert.Equal(new[] { 5 }, Starts(tree.QueryExclusive(new RangeBounds<int>(5, 10))));
			Assert.Empty(tree.QueryExclusive(10));
			Assert.True(tree.HasQueryExclusiveResults(new RangeBounds<int>(19, 25)));
		}

		[Fact]
		public void QueriesSeeItemsAddedOrRemovedAfterTheLastQuery()
		{
			var tree = Tree(0, 5);
			Assert.False(tree.HasQueryResults(50));
			var late = new TextBounds(45, 55);
			tree.Add(late);
			Assert.Same(late, tree.Query(50).Single());
			tree.Remove(late);
			Assert.Empty(tree.Query(50));
		}
	}
}
