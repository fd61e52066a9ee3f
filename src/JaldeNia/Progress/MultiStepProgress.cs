using System;
using System.Collections.Generic;
using System.Linq;

namespace JaldeNia.Progress
{
    /// <summary>
    /// Progress made of weighted steps run one after another. Value and Total count within the
    /// current step (SetCurrentStepTotal), and GetTotalPercentInt turns a step value into the
    /// percent of the whole: the shares of the steps already passed plus the current step's share
    /// times its own completion. NextStep stays on the last step.
    /// </summary>
    internal class MultiStepProgress : SimpleProgress
    {
        private readonly List<ProgressStep> _steps = new List<ProgressStep>();
        private int _currentIndex = -1;

        public ProgressStep CurrentStep
        {
            get { return _currentIndex >= 0 ? _steps[_currentIndex] : null; }
        }

        /// <summary>
        /// The current step's value; setting it moves the value forward only.
        /// </summary>
        public int CurrentStepProgress
        {
            get { return Value; }
            set { IncrementUpTo(value); }
        }

        /// <summary>
        /// Adds a step at the end; the first step added becomes the current one.
        /// </summary>
        public void AddStep(ProgressStep step)
        {
            if (step == null)
            {
                throw new ArgumentNullException("step");
            }
            _steps.Add(step);
            if (step.EmbeddedProgress != null)
            {
                step.EmbeddedProgress.ProgressChanged += (sender, e) =>
                {
                    if (CurrentStep == step)
                    {
                        RaiseProgressChanged(Value);
                    }
                };
            }
            if (_currentIndex < 0)
            {
                SetCurrentStep(0);
            }
        }

        /// <summary>
        /// Adds a step with its key and share of the whole.
        /// </summary>
        public void AddStep(string key, double percentOfTotal)
        {
            AddStep(new ProgressStep() { Key = key, PercentOfTotal = percentOfTotal });
        }

        public string GetCurrentStepKey()
        {
            ProgressStep step = CurrentStep;
            return step != null && step.Key != null ? step.Key : string.Empty;
        }

        public void FirstStep()
        {
            if (_steps.Count > 0)
            {
                SetCurrentStep(0);
                RaiseProgressChanged(Value);
            }
        }

        public void NextStep()
        {
            if (_currentIndex + 1 < _steps.Count)
            {
                SetCurrentStep(_currentIndex + 1);
                RaiseProgressChanged(Value);
            }
        }

        /// <summary>
        /// Makes the step with the given key the current one; an unknown key changes nothing.
        /// </summary>
        public void SelectStep(string key)
        {
            int index = _steps.FindIndex(s => s.Key == key);
            if (index >= 0)
            {
                SetCurrentStep(index);
                RaiseProgressChanged(Value);
            }
        }

        /// <summary>
        /// Moves to the end of the last step, so the whole reads 100 percent.
        /// </summary>
        public void FinishAllSteps()
        {
            if (_steps.Count == 0)
            {
                return;
            }
            SetCurrentStep(_steps.Count - 1);
            if (CurrentStep.EmbeddedProgress != null)
            {
                CurrentStep.EmbeddedProgress.FinishAllSteps();
            }
            Total = 1;
            IncrementToEnd();
        }

        public void SetCurrentStepTotal(int total)
        {
            Total = total;
        }

        /// <summary>
        /// Sets the notification size so that the current step notifies about once per percent of
        /// the whole.
        /// </summary>
        public void SetOptimumStepNotificationSize()
        {
            double percent = _currentIndex >= 0 ? GetStepPercent(_currentIndex) : 100.0;
            NotificationSize = (int)(Total / System.Math.Max(1.0, percent));
        }

        public override double GetTotalPercentDouble(int value)
        {
            if (_currentIndex < 0)
            {
                return 0;
            }
            double percent = 0;
            for (int i = 0; i < _currentIndex; i++)
            {
                percent += GetStepPercent(i);
            }
            MultiStepProgress embedded = CurrentStep.EmbeddedProgress;
            double fraction = embedded != null
                ? embedded.GetTotalPercentDouble(embedded.Value) / 100.0
                : base.GetTotalPercentDouble(value) / 100.0;
            return Clamp(percent + GetStepPercent(_currentIndex) * fraction);
        }

        /// <summary>
        /// Removes every step and puts the counter back to 0.
        /// </summary>
        public override void Reset()
        {
            _steps.Clear();
            _currentIndex = -1;
            Total = 0;
            base.Reset();
        }

        /// <summary>
        /// A step's share of 100; steps without their own share split what the others leave.
        /// </summary>
        private double GetStepPercent(int index)
        {
            double own = _steps[index].PercentOfTotal;
            if (own > 0)
            {
                return own;
            }
            double assigned = _steps.Where(s => s.PercentOfTotal > 0).Sum(s => s.PercentOfTotal);
            int unassigned = _steps.Count(s => s.PercentOfTotal <= 0);
            return System.Math.Max(0.0, 100.0 - assigned) / unassigned;
        }

        private void SetCurrentStep(int index)
        {
            _currentIndex = index;
            base.Reset();
            Total = 0;
            if (_steps[index].NotificationSize > 0)
            {
                NotificationSize = _steps[index].NotificationSize;
            }
        }
    }
}
