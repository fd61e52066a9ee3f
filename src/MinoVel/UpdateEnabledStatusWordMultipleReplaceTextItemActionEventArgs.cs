/*
 * Carries the requested enabled state and the non-null items it applies to. Cancel is inherited
 * from CancelEventArgs and starts false, so a handler can signal that the change should not
 * proceed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace MinoVel {
    internal class UpdateEnabledStatusWordMultipleReplaceTextItemActionEventArgs : CancelEventArgs {

        public UpdateEnabledStatusWordMultipleReplaceTextItemActionEventArgs(
            bool enabled, IEnumerable<WordMultipleReplaceTextItem> textItems) {

            if (textItems == null) {
                throw new ArgumentNullException("textItems");
            }

            Items = textItems;
            Enabled = enabled;
            Cancel = false;
        }

        public IEnumerable<WordMultipleReplaceTextItem> Items {
            get;
            private set;
        }

        /// <summary>
        /// The private setter fixes the requested state at construction, so handlers cannot alter
        /// it.
        /// </summary>
        public bool Enabled {
            get;
            private set;
        }
    }
}
