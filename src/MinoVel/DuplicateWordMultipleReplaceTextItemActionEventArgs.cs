/*
 * Carries the single text item a duplicate action applies to, and throws ArgumentNullException at
 * construction so Item is never null.
 */
using System;

namespace MinoVel {
    internal class DuplicateWordMultipleReplaceTextItemActionEventArgs : EventArgs {

        public DuplicateWordMultipleReplaceTextItemActionEventArgs(
            WordMultipleReplaceTextItem textItem) {

            if (textItem == null) {
                throw new ArgumentNullException("textItem");
            }

            Item = textItem;
        }

        public WordMultipleReplaceTextItem Item {
            get;
            private set;
        }
    }
}
