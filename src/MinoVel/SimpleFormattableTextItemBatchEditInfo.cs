using System;

using JaldeNia.Common;

namespace MinoVel
{
    /// <summary>
    /// Class for storing "simple" settings of a batch edit operation based on IBatchEditor
    /// interface.
    /// </summary>
    internal class SimpleFormattableTextItemBatchEditInfo
    {
        /// <summary>
        /// Gets or sets searchable text item type
        /// </summary>
        public SearchableTextItemType? Type { get; set; }

        /// <summary>
        /// Gets or sets case sensitivity flag for this search
        /// </summary>
        public bool? CaseSensitive { get; set; }

        /// <summary>
        /// Gets or sets whole words only flag
        /// </summary>
        public bool? FindWholeWords { get; set; }

        /// <summary>
        /// Gets or sets wildcards flag
        /// </summary>
        public bool? UseWordWildcards { get; set; }
    }
}
