using System.Collections.Generic;

namespace JaldeNia.XML
{
    /// <summary>
    /// Separator that <see cref="BreadCrumbs"/> puts between the element names of its path.
    /// </summary>
    internal enum PathDelimeter
    {
        Slash,
        Backslash,
        Dot
    }

    /// <summary>
    /// The path of element names down to the element a forward-only XML reader stands on:
    /// GoForward on a start element, GoBack on its end, ToString for "profile/rules/rule".
    /// </summary>
    internal class BreadCrumbs
    {
        private readonly List<string> _names;
        private readonly string _delimiter;

        public BreadCrumbs(int capacity) : this(PathDelimeter.Slash, capacity)
        {
        }

        public BreadCrumbs(PathDelimeter delimiter, int capacity = 8)
        {
            _names = new List<string>(capacity);
            _delimiter = delimiter == PathDelimeter.Backslash ? "\\" : delimiter == PathDelimeter.Dot ? "." : "/";
        }

        public int Depth
        {
            get { return _names.Count; }
        }

        public void GoForward(string name)
        {
            _names.Add(name);
        }

        /// <summary>
        /// Drops the last name; at the root it does nothing.
        /// </summary>
        public void GoBack()
        {
            if (_names.Count > 0)
            {
                _names.RemoveAt(_names.Count - 1);
            }
        }

        public override string ToString()
        {
            return string.Join(_delimiter, _names);
        }
    }
}
