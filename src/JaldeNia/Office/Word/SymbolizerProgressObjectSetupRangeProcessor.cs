using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Word;
using TenTec.Windows.iGridLib;
using JaldeNia.Progress;
using MinoVel;

namespace JaldeNia.Office.Word
{
	/// <summary>
	/// A range processor to be used as part of <see cref="SymbolizerRangeProcessor"/>'s 
	/// initialization to calculate processing-dependent steps to be added to 
	/// a <see cref="Progress.MultiStepProgress"/> object.
	/// </summary>
	internal class SymbolizerProgressObjectSetupRangeProcessor : WordRangeProcessorBase
	{
		private List<int> _stepCounts;

		/// <summary>
		/// Initializes a new instance of the <see cref="SymbolizerProgressObjectSetupRangeProcessor"/> class.
		/// </summary>
		public SymbolizerProgressObjectSetupRangeProcessor()
		{
			_stepCounts = new List<int>();
		}

		/// <summary>
		/// Processes the specified range.
		/// </summary>
		/// <param name="range">The range.</param>
		/// <param name="selection">The selection.</param>
		/// <returns>Not used</returns>
		public override bool Process(Range range, WordDocumentSelection selection)
		{
			int count = WordHelpers.GetParagraphCount(range);
			_stepCounts.Add(count);

			return true;
		}
		
		/// <summary>
		/// Configures the progress object with the specified processor's properties.
		/// </summary>
		/// <param name="progressObject">The progress object.</param>
		/// <param name="symbolizerRangeProcessor">The symbolizer range processor.</param>
		public void ConfigureProgressObject(MultiStepProgress progressObject, SymbolizerRangeProcessor symbolizerRangeProcessor)
		{
			if (progressObject == null)
			{
				throw new ArgumentNullException("progressObject");
			}
			if (symbolizerRangeProcessor == null)
			{
				throw new ArgumentNullException("symbolizerRangeProcessor");
			}
			if (_stepCounts.Count == 0)
			{
				return;
			}

			// Total paragraph count across all stories; each story's share of the bar is
			// proportional to its paragraph count.
			double numMainSteps = _stepCounts.Sum();
			int count = 0;

			double mainStepSliceSpace = 0;
			double mainStepSliceNonPara = 0;

			if (symbolizerRangeProcessor.UseSpaceFinder)
			{
				count++;
			}
			if (symbolizerRangeProcessor.UseSymbolFinder)
			{
				count++;
			}
			if (symbolizerRangeProcessor.UseTextFinder)
			{
				count++;
			}
			if (symbolizerRangeProcessor.UseParaProcessor)
			{
				count++;
			}

			// Without any active sub-step, each story gets a single step weighted by its paragraph
			// share.
			if (count == 0)
			{
				// in theory this will not come up
				for (int i = 0; i < _stepCounts.Count; i++)
				{
					progressObject.AddStep(
					new ProgressStep()
					{
						Key = "main_" + i.ToString(),
						PercentOfTotal = _stepCounts[i] * 100
									/ numMainSteps
					});
				}
			}
			else
			{
				// The paragraph processor gets a fixed share of each story's slice, and the
				// remaining active finders split the rest evenly. For example, with four active
				// parts it takes 0.50 and the other three get 0.50 / 3 each.
				if (symbolizerRangeProcessor.UseParaProcessor)
				{
					switch(count)
					{
						case 1:
							mainStepSliceNonPara = 1;
							break;
						case 2:
							mainStepSliceNonPara = 0.75;
							mainStepSliceSpace = 0.25;
							break;
						default:
							mainStepSliceNonPara = 0.50;
							mainStepSliceSpace = 0.50 / (count - 1);
							break;
					}
				}
				else
				{
					// Without the paragraph processor the active finders share each story's slice
					// equally.
					mainStepSliceSpace = 1.0 / count;
				}

				// If no story has paragraphs, the per-story percentages would divide by zero, so
				// one step takes the whole bar.
				if (numMainSteps > 0)
				{
					double pc;
					for (int i = 0; i < _stepCounts.Count; i++)
					{
						
						// For example, 40 of 200 paragraphs gives 20 percent for this story, which
						// is then split between its active parts.
						pc = _stepCounts[i] * 100 / numMainSteps;
						
						if (symbolizerRangeProcessor.UseSpaceFinder)
						{
							progressObject.AddStep(new ProgressStep()
							{
								Key = "main_" + i.ToString() + "_space",
								PercentOfTotal = pc * mainStepSliceSpace
							});
						}
						if (symbolizerRangeProcessor.UseSymbolFinder)
						{
							progressObject.AddStep(new ProgressStep()
							{
								Key = "main_" + i.ToString() + "_symbol",
								PercentOfTotal = pc * mainStepSliceSpace
							});
						}
						if (symbolizerRangeProcessor.UseTextFinder)
						{
							progressObject.AddStep(new ProgressStep()
							{
								Key = "main_" + i.ToString() + "_text",
								PercentOfTotal = pc * mainStepSliceSpace
							});
						}
						if (symbolizerRangeProcessor.UseParaProcessor)
						{
							progressObject.AddStep(new ProgressStep()
							{
								Key = "main_" + i.ToString() + "_para",
								PercentOfTotal = pc * mainStepSliceNonPara
							});
						}
					}
				}
				else
				{
					// in theory this will not come up
					progressObject.AddStep(new ProgressStep()
					{
						Key = "main",
						PercentOfTotal = 100
					});
				}
			}
		}
	}
}
