/*
 * Checks the progress counters: when SimpleProgress notifies, how MultiStepProgress turns step
 * values into percents of the whole, how an embedded progress fills its step, and how per-document
 * steps add up across documents.
 */
using System.Collections.Generic;
using JaldeNia.Progress;
using Xunit;

namespace MinoVel.Tests
{
	public class ProgressTests
	{
		[Fact]
		public void SimpleProgressNotifiesEveryNotificationSizeAndAtTheEnd()
		{
			// Ten units with a notice every four: the nine increments notify at 4 and 8.
			var progress = new SimpleProgress(10) { NotificationSize = 4 };
			var values = new List<int>();
			progress.ProgressChanged += (s, e) => values.Add(e.Value);
			for (int i = 0; i < 9; i++)
				progress.Increment();
			// The value is already 9, so IncrementUpTo(3) adds no notice. Reaching the end adds
			// 10.
			progress.IncrementUpTo(3);
			progress.IncrementToEnd();
			Assert.Equal(new[] { 4, 8, 10 }, values);
		}

		[Fact]
		public void StepValuesMapToThePercentOfTheWholeAndUnsharedStepsSplitTheRest()
		{
			var progress = new MultiStepProgress();
			progress.AddStep(new ProgressStep { Key = "a", PercentOfTotal = 20 });
			// Step a takes 20%, and b and c have no share, so they split the other 80 as 40 each.
			progress.AddStep(new ProgressStep { Key = "b" });
			progress.AddStep(new ProgressStep { Key = "c" });
			progress.FirstStep();
			progress.SetCurrentStepTotal(10);
			// 5 of 10 in a gives 20 × 0.5 = 10. Then 2 of 4 in b gives 20 + 40 × 0.5 = 40.
			Assert.Equal(10, progress.GetTotalPercentInt(5));
			progress.NextStep();
			progress.SetCurrentStepTotal(4);
			Assert.Equal(40, progress.GetTotalPercentInt(2));
			progress.NextStep();
			// NextStep past the last step stays on "c".
			progress.NextStep();
			Assert.Equal("c", progress.GetCurrentStepKey());
			progress.FinishAllSteps();
			Assert.Equal(100, progress.GetTotalPercentInt(progress.Value));
		}

		[Fact]
		public void EmbeddedProgressFillsItsStep()
		{
			var inner = new MultiStepProgress();
			inner.AddStep(new ProgressStep { Key = "x", PercentOfTotal = 50 });
			inner.AddStep(new ProgressStep { Key = "y", PercentOfTotal = 50 });
			var outer = new MultiStepProgress();
			outer.AddStep(new ProgressStep { Key = "pre", PercentOfTotal = 40 });
			outer.AddStep(new ProgressStep { Key = "inner", PercentOfTotal = 60, EmbeddedProgress = inner });
			var percents = new List<int>();
			outer.ProgressChanged += (s, e) => percents.Add(outer.GetTotalPercentInt(e.Value));
			// Selecting "inner" reports 40, the completed "pre" step. Finishing x, half of inner,
			// adds 60 × 0.5 = 30, for 70.
			outer.SelectStep("inner");
			inner.NextStep();
			Assert.Equal(new[] { 40, 70 }, percents);
		}

		[Fact]
		public void MultiDocumentProgressReportsThePercentOfAllDocuments()
		{
			var progress = new MultiDocumentProgress(4);
			progress.AddDocumentStep(new ProgressStep { Key = "s1", PercentOfTotal = 50 });
			progress.AddDocumentStep(new ProgressStep { Key = "s2", PercentOfTotal = 50 });
			int last = -1;
			progress.ProgressChanged += (s, e) => last = e.Value;
			// The index is zero-based: two documents done give 50%. After one of two steps, 50 +
			// 25 × 0.5 = 62.5 is reported as 62, and finishing the document gives 75.
			progress.StartDocument(2);
			progress.GoToNextDocumentStep();
			Assert.Equal(62, last);
			progress.FinishCurrentDocument();
			Assert.Equal(75, last);
		}
	}
}
