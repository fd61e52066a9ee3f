/*
 * Carries the non-null list of items to remove. Because it derives from CancelEventArgs, a handler
 * can set Cancel, which starts false, to signal that the removal should not proceed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace MinoVel {
    internal class RemoveWordMultipleReplaceTextItemActionEventArgs : CancelEventArgs {

        public RemoveWordMultipleReplaceTextItemActionEventArgs(
            List<WordMultipleReplaceTextItem> textItems) {

            if (textItems == null) {
                throw new ArgumentNullException("textItems");
            }

            Items = textItems;
            Cancel = false;
        }

        public List<WordMultipleReplaceTextItem> Items {
            get;
            private set;
        }
    }
}
