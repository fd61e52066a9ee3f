/*
 * Records the paragraph count of each Word range it processes, then turns those counts into
 * progress steps weighted by their share of the total. Process must run for every range before
 * ConfigureProgressObject, since each call appends one count in order. Process always returns
 * true.
 */
namespace JaldeNia.Office.Word
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Microsoft.Office.Interop.Word;

	using JaldeNia.Progress;


	internal class WordProgressObjectSetupRangeProcessor : WordRangeProcessorBase
	{
		public override bool Process(Microsoft.Office.Interop.Word.Range range, WordDocumentSelection selection)
		{
			var paraCount = WordHelpers.GetParagraphCount(range);

			this._stepCounts.Add(paraCount);

			return true;
		}

		public void ConfigureProgressObject(MultiStepProgress progressObject)
		{
			if (progressObject == null)
			{
				throw new ArgumentNullException("progressObject");
			}

			if (this._stepCounts.Count == 0)
			{
				return;
			}

			// The sum is cast to Double so the percentage is not integer-divided. For counts 30
			// and 10 the total is 40, giving main_0 at 75 and main_1 at 25. A zero total adds no
			// steps.
			var total = (Double)(this._stepCounts.Sum());
			if (total > 0.0)
			{
				for (int i = 0; i < this._stepCounts.Count; i++)
				{
					var step =
						new ProgressStep()
						{
							Key = "main_" + i,
							PercentOfTotal = this._stepCounts[i] * 100 / total
						};

					progressObject.AddStep(step);
				}
			}
		}



		private List<Int32> _stepCounts = new List<Int32>();
	}
}
