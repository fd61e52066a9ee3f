/*
 * Plain settings holder for an author change: the action to apply, which authors it targets and
 * whether matching uses case, the replacement name and initials, and the scope.
 */
namespace MinoVel
{
    /// <summary>
    /// Changes to Author names, intials, selection scope.
    /// </summary>
    class AuthorAnonymizerCtlOptions
    {
        /// <summary>
        /// Leaves every property at its default, so AuthorList, NewAuthor and NewAuthorInitials
        /// stay null until set.
        /// </summary>
        public AuthorAnonymizerCtlOptions() { }

        public AuthorAnonymizerAction Action { get; set; }

        public System.Collections.Generic.IList<string> AuthorList { get; set; }

        public bool UpdateAuthorsMatchCase { get; set; }

        public string NewAuthor { get; set; }

        public string NewAuthorInitials { get; set; }

        public AuthorAnonymizerUpdateScope Scope { get; set; }
    }
}
