/*
 * Carries four settable flags, a mode and a color list. The list setter stores clones of each
 * assigned color in a new list, and the getter returns a fresh empty list when none is stored.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using static JaldeNia.UI.ColorSelector;

namespace MinoVel
{
    class HighlightFindRemoveCtlOptions
    {
        List<SelectedColor> _colorList = null;

        public HighlightFindRemoveCtlOptions()
        {

        }

        public bool LookInHiddenText { get; set; }
        public bool ClearExceptSelectedColors { get; set; }
        public HighlightFindRemoveCtlMode Mode { get; set; }
        public bool StartFromBeginning { get; set; }

        public List<SelectedColor> SelectedColors
        {
            get
            {
                // While nothing is stored, each read returns a new list, so additions to it are
                // discarded.
                return this._colorList ?? new List<SelectedColor>();
            }
            set
            {
                if (value == null)
                {
                    this._colorList = null;
                    return;
                }

                this._colorList = new List<SelectedColor>();

                foreach (var colorItem in value)
                {
                    this._colorList.Add(colorItem.Clone());
                }
            }
        }
    }
}
