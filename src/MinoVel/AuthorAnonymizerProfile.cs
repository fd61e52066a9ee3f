/*
 * Holds one named set of anonymizer settings: the action, the authors to match, the replacement
 * name and initials, and the scope. A profile gets either an explicit name or the default name
 * from AuthorAnonymizerHelpers, and the other properties are set afterwards.
 */
using System;
using System.Collections.Generic;

namespace MinoVel
{
    class AuthorAnonymizerProfile
    {
        public AuthorAnonymizerProfile(string name)
        {
            // Both null and empty names throw ArgumentNullException.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            Name = name;
        }

        public AuthorAnonymizerProfile(bool isFactoryDefault)
        {
            IsFactoryDefault = isFactoryDefault;

            Name = AuthorAnonymizerHelpers.GetDefaultProfileName();
        }

        public bool IsFactoryDefault { get; }
        public string Name { get; }
        public AuthorAnonymizerAction Action { get; set; }

        private List<string> _authorList;
        public IList<string> AuthorList
        {
            // When unset, each call returns a fresh empty list, so items added to it are not kept.
            get { return _authorList ?? new List<string>(); }
            set
            {
                if (value == null)
                {
                    _authorList = null;
                }
                else
                {
                    // Copies the given list, so later changes to the caller's list do not reach
                    // the profile.
                    _authorList = new List<string>(value);
                }
            }
        }

        public bool UpdateAuthorsMatchCase { get; set; }
        public string NewAuthor { get; set; }
        public string NewAuthorInitials { get; set; }
        public AuthorAnonymizerUpdateScope Scope { get; set; }
    }
}
