/*
 * Carries one non-null text item to an edit handler, which sets IsUpdated to report that the item
 * changed.
 */
using System;

namespace MinoVel {
    internal class EditWordMultipleReplaceTextItemActionEventArgs : EventArgs {

        public EditWordMultipleReplaceTextItemActionEventArgs(
            WordMultipleReplaceTextItem textItem) {

            if (textItem == null) {
                throw new ArgumentNullException("textItem");
            }

            Item = textItem;
            // Starts false so the caller can tell an untouched event from one the handler marked
            // as changed.
            IsUpdated = false;
        }

        public WordMultipleReplaceTextItem Item {
            get;
            private set;
        }

        public bool IsUpdated {
            get;
            set;
        }
    }
}
