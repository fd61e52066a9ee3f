/*
 * Holds one search error: a SearchItemErrorType that the setter requires to be a defined member of
 * that enum, plus an optional free-text message. The parameterless constructor leaves the type at
 * the enum's default without the check, while the typed constructor goes through the checked
 * setter.
 */
using System;
using DocumentFormat.OpenXml.Presentation;

namespace MinoVel
{
	/// <summary>
	/// Class for keeping track of errors encountered during font removal.
	/// </summary>
	class SearchItemError
	{
        #region Fields

        SearchItemErrorType _type;

        #endregion Fields

        #region Constructors

        public SearchItemError()
        {
        }

        public SearchItemError(SearchItemErrorType type)
            : this()
        {
            Type = type;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// SearchItemErrorType
        /// </summary>
        public SearchItemErrorType Type
        {
            get
            {
                return _type;
            }

            set
            {
                // Casting any integer to the enum compiles, so this check throws
                // ArgumentOutOfRangeException for a value that names no member.
                if (!Enum.IsDefined(typeof(SearchItemErrorType), value))
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                _type = value;
            }
        }

        /// <summary>
        /// Custom error message.
        /// </summary>
        public string CustomErrorMessage
        {
            get;
            set;
        }

        #endregion Public Properties
    }
}
