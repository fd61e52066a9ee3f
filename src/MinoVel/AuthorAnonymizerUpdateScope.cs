using System;

namespace MinoVel
{
    /// <summary>
    /// Where the author anonymizer looks for authors; flags combine.
    /// </summary>
    [Flags]
    internal enum AuthorAnonymizerUpdateScope
    {
        None = 0,
        Revisions = 1,
        Comments = 2,
        /// <summary>Core file property dc:creator.</summary>
        DocAuthor = 4,
        /// <summary>Core file property cp:lastModifiedBy.</summary>
        DocLastSavedBy = 8,
        /// <summary>Extended file property Company.</summary>
        DocCompany = 16,
        /// <summary>Extended file property Manager.</summary>
        DocManager = 32
    }
}
