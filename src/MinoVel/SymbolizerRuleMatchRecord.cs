/*
 * Pairs a rule match with a visibility flag and an optional list of hidden child records, and
 * caches the match's start and length, computed from its working range and sorting offsets.
 */
using System.Collections.Generic;

namespace MinoVel
{
    class SymbolizerRuleMatchRecord
    {
        /// <summary>
        /// A value of -1 means not yet cached; Start and Length compute it on first read.
        /// </summary>
        private int _start = -1;

        private int _length;

        private ISymbolizerRuleMatch _match;

        public SymbolizerRuleMatchRecord()
        {
            IsVisible = true;
        }

        public ISymbolizerRuleMatch Match
        {
            get
            {
                return _match;
            }

            set
            {
                _match = value;
                _start = -1; // will be recached in the getter
            }
        }

        public bool IsVisible
        {
            get;
            set;
        }

        public List<SymbolizerRuleMatchRecord> HiddenMatches
        {
            get;
            set;
        }

        /// <summary>
        /// Creates the list on first use, so HiddenMatches stays null for records with no hidden
        /// children.
        /// </summary>
        public void AddHiddenMatch(SymbolizerRuleMatchRecord childMatch)
        {
            if (this.HiddenMatches == null)
            {
                HiddenMatches = new List<SymbolizerRuleMatchRecord>();
            }

            this.HiddenMatches.Add(childMatch);
        }

        public int Start
        {
            get
            {
                this.RecacheStartLength();
                return _start;
            }
        }

        public int Length
        {
            get
            {
                this.RecacheStartLength();
                return _length;
            }
        }

        /// <summary>
        /// Computes only once. The start is WorkingRange.Start plus StartOffset, and the length
        /// runs to WorkingRange.End plus EndOffset; for example, a range of 10–15 with offsets -1
        /// and +1 gives start 9 and length 7. Later changes to the range are not seen until Match
        /// is set again. With no match or no range, Start stays -1 and Length keeps its previous
        /// value.
        /// </summary>
        private void RecacheStartLength()
        {
            if (_start < 0 && _match !=null && _match.WorkingRange != null)
            {

                JaldeNia.RangeOffsets offsets = _match.SortingRangeOffsets;
                _start = _match.WorkingRange.Start + offsets.StartOffset;
                _length = _match.WorkingRange.End + offsets.EndOffset - this._start;
            }
        }
    }
}
