/*
 * Carries a non-null list of text items to a batch-edit handler. The handler can set Updated and
 * supply UpdateInfo to report what the edit changed.
 */
using System;
using System.Collections.Generic;

namespace MinoVel {
    internal class BatchEditWordMultipleReplaceTextItemActionEventArgs : EventArgs {

        public BatchEditWordMultipleReplaceTextItemActionEventArgs(
            List<WordMultipleReplaceTextItem> textItems) {

            if (textItems == null) {
                throw new ArgumentNullException("textItems");
            }

            Items = textItems;
            Updated = false;
        }

        public List<WordMultipleReplaceTextItem> Items {
            get;
            private set;
        }

        /// <summary>
        /// Starts false in the constructor and is set by a handler to signal that the batch edit
        /// took effect.
        /// </summary>
        public bool Updated {
            get;
            set;
        }

        public WordMultipleReplaceTextItemBatchEditInfo UpdateInfo {
            get;
            set;
        }
    }
}
