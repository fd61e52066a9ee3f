namespace MinoVel
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// This class represents a profile of settings managed by the Preflight-Checker Tool.
    /// </summary>
    internal class PfcProfile
    {
        /// <summary>
        /// This holds one settings object per check type that the repository could supply. Only
        /// construction adds entries; later calls only change entries that already exist.
        /// </summary>
        private Dictionary<PfcCheckType, PfcCheckSettings> _checkSettings;

        private bool _builtIn = false;
        private PfcProfileType _type;
        private List<PfcCheckType> _checksOrder;

        private bool _readonly = false;
        private string _name;

        /// <summary>
        /// Initializes a new instance of the <see cref="PfcProfile"/> class.
        /// </summary>
        public PfcProfile()
        {
            // The dictionary is filled here so the settings lookups work as soon as the profile
            // exists.
            this.CreateCheckSettingsDictionary();
            this._type = PfcHelpers.GetDefaultProfileType();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the profile is built-in.
        /// </summary>
        /// <value>
        /// A value indicating whether the profile is built-in.
        /// </value>
        public bool IsBuiltIn
        {
            get { return this._builtIn; }
            set { this._builtIn = value; }
        }

        /// <summary>
        /// Gets or sets the built-in ID string that identified the profile if <see cref="IsBuiltIn"/> is <c>true</c>.
        /// </summary>
        /// <value>The built-in ID string that identified the profile.</value>
        /// <remarks>This property is not used for custom profiles.</remarks>
        public string BuiltInId { get; set; }

        /// <summary>
        /// Gets or sets the name of the file where the profile is serialized.
        /// </summary>
        /// <value>
        /// The name of the file where the profile is serialized.
        /// </value>
        /// <remarks>
        /// This property is not used for built-in profiles.
        /// </remarks>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the profile is specific to the document, or global.
        /// </summary>
        /// <value>
        /// A value indicating whether the profile is specific to the document, or global.
        /// </value>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <paramref name="value"/> is not a member of the <see cref="PfcProfileType"/> enumeration.
        /// </exception>
        public PfcProfileType Type
        {
            get 
            { 
                return this._type; 
            }

            set
            {
                if (!Enum.IsDefined(typeof(PfcProfileType), value))
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                this._type = value;
            }
        }

        /// <summary>
        /// Gets or sets a list of the types of checks, indicating the order in which they will be run.
        /// </summary>
        /// <value>
        /// A list of the types of checks, indicating the order in which they will be run.
        /// </value>
        public List<PfcCheckType> ChecksOrder
        {
            get
            {
                // The list is created on first read, so this getter never returns null.
                if (this._checksOrder == null)
                {
                    this._checksOrder = new List<PfcCheckType>();
                }

                return this._checksOrder;
            }

            set
            {
                // Assigning null stores an empty list, which keeps the getter's never-null rule.
                this._checksOrder = value ?? new List<PfcCheckType>();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the profile is readonly.
        /// </summary>
        /// <value>
        /// A value indicating whether the profile is readonly.
        /// </value>
        public bool Readonly
        {
            get { return this._readonly; }
            set { this._readonly = value; }
        }

        /// <summary>
        /// Gets or sets the name of the profile.
        /// </summary>
        /// <value>
        /// The name of the profile.
        /// </value>
        /// <exception cref="System.ArgumentException"><paramref name="value"/> contains invalid characters.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="value"/> is null.</exception>
        public string Name
        {
            get
            {
                // An unset name reads as an empty string, never null.
                return this._name ?? string.Empty;
            }

            set
            {
                // Null, empty and whitespace-only names are all rejected here with the same
                // exception type.
                if (string.IsNullOrWhiteSpace(value))
                {
                    throw new ArgumentNullException("value");
                }

                // The name is tested against the characters that are not allowed in file names, so
                // a path separator also fails.
                if (ContainsInvalidPathChars(value))
                {
                    throw new ArgumentException("Profile name contains illegal characters.", "value");
                }

                // The value is trimmed after validation, so " Draft " is stored as "Draft".
                this._name = value.Trim();
            }
        }

        /// <summary>
        /// Gets the settings for a particular type of check.
        /// </summary>
        /// <param name="type">The check type whose setings are required.</param>
        /// <returns>The settings for the requeted check type, if successful; otherwise <c>null</c>.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="type"/> is not a valid member of the <see cref="PfcCheckType"/> enumeration.</exception>
        public PfcCheckSettings GetCheckSettings(PfcCheckType type)
        {
            // An undefined enum value throws, while a defined type with no entry returns null.
            if (!Enum.IsDefined(typeof(PfcCheckType), type))
            {
                throw new ArgumentOutOfRangeException("type");
            }

            PfcCheckSettings returnValue;
            if (this._checkSettings.TryGetValue(type, out returnValue))
            {
                return returnValue;
            }

            return null;
        }

        /// <summary>
        /// Sets a check's stored settings.
        /// </summary>
        /// <param name="type">The type of check whose settings are to be modified.</param>
        /// <param name="settings">The new value for the check's stored settings.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="type"/> is not a valid member of the <see cref="PfcCheckType"/> enumeration.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="settings"/> is null.</exception>
        public void SetCheckSettings(PfcCheckType type, PfcCheckSettings settings)
        {
            if (!Enum.IsDefined(typeof(PfcCheckType), type))
            {
                throw new ArgumentOutOfRangeException("type");
            }

            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            PfcCheckSettings ruleSettings;
            // A type with no entry is ignored without an error. The stored object is kept and only
            // its two fields are overwritten, so the passed-in object itself is never stored.
            if (this._checkSettings.TryGetValue(type, out ruleSettings))
            {
                ruleSettings.IsActive = settings.IsActive;
                ruleSettings.Parameters = settings.Parameters;
            }
        }

        /// <summary>
        /// Gets all the settings object contained within this profile.
        /// </summary>
        /// <returns>An enumeration of all the settings object contained within this profile.</returns>
        public IEnumerable<PfcCheckSettings> GetAllSettings()
        {
            // This returns the dictionary's own value collection rather than a separate list.
            return this._checkSettings.Values;
        }

        /// <summary>
        /// Sets whether a specific check will is active or not.
        /// </summary>
        /// <param name="checkType">The check whose status is to be modified.</param>
        /// <param name="isActive">If set to <c>true</c>, the check will be will be marked as active; otherwise it will be marked as not active.</param>
        public void SetCheckActiveStatus(PfcCheckType checkType, bool isActive)
        {
            // An undefined check type still throws through GetCheckSettings. A defined type with
            // no entry is ignored.
            PfcCheckSettings settingsObj = this.GetCheckSettings(checkType);
            if (settingsObj == null)
            {
                return;
            }

            settingsObj.IsActive = isActive;
        }

        /// <summary>
        /// Determines whether a specifc check is active or not.
        /// </summary>
        /// <param name="checkType">The check whose status is to be checked.</param>
        /// <returns><c>true</c> if the check is active; otherwise false.</returns>
        public bool IsCheckActive(PfcCheckType checkType)
        {
            PfcCheckSettings settingsObj = this.GetCheckSettings(checkType);
            // A check with no entry counts as inactive.
            if (settingsObj == null)
            {
                return false;
            }

            return settingsObj.IsActive;
        }

        #region Private Methods

        private void CreateCheckSettingsDictionary()
        {
            // The order of these additions does not matter when comparing profiles, because the
            // comparer sorts by check type.
            this._checkSettings = new Dictionary<PfcCheckType, PfcCheckSettings>();

            // Populate the list with the default settings
            this.AddDefaultCheckSettings(PfcCheckType.TabCharacters);
            this.AddDefaultCheckSettings(PfcCheckType.ZeroWidthNonJoiners);
            this.AddDefaultCheckSettings(PfcCheckType.ZeroWidthSpaces);
            this.AddDefaultCheckSettings(PfcCheckType.HiddenText);
            this.AddDefaultCheckSettings(PfcCheckType.HighlightedText);
            this.AddDefaultCheckSettings(PfcCheckType.OptionalHyphens);
            this.AddDefaultCheckSettings(PfcCheckType.ParagraphFormatVariations);
            this.AddDefaultCheckSettings(PfcCheckType.FalseTocs);
            this.AddDefaultCheckSettings(PfcCheckType.ExcessiveSpaces);
            this.AddDefaultCheckSettings(PfcCheckType.RedundantBookmarks);
            this.AddDefaultCheckSettings(PfcCheckType.RowHeights);
            this.AddDefaultCheckSettings(PfcCheckType.FootnoteShiftBeforePunctuation);
            this.AddDefaultCheckSettings(PfcCheckType.FootnoteShiftAfterPunctuation);
        }

        private void AddDefaultCheckSettings(PfcCheckType checkType)
        {
            PfcCheckSettings settingsObj = this.GetDefaultSettings(checkType);
            // A type that the repository cannot supply is left out. A profile may then hold fewer
            // entries, and lookups for that type return null.
            if (settingsObj != null)
            {
                this._checkSettings.Add(checkType, settingsObj);
            }
        }

        private PfcCheckSettings GetDefaultSettings(PfcCheckType checkType)
        {
            if (!Enum.IsDefined(typeof(PfcCheckType), checkType))
            {
                throw new ArgumentOutOfRangeException("checkType");
            }

            IPfcCheck checkObj = PfcCheckRepository.Instance.GetByType(checkType);
            if (checkObj == null)
            {
                return null;
            }

            return new PfcCheckSettings()
            {
                CheckObject = checkObj,
                IsActive = checkObj.DefaultActive,
                Parameters = checkObj.DefaultParameters
            };
        }

        private bool ContainsInvalidPathChars(string text)
        {
            // An empty or null text has no invalid characters. The Name setter already rejects
            // such values before this is called.
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            char[] illegalChars = Path.GetInvalidFileNameChars();
            return (text.IndexOfAny(illegalChars) > -1);
        }

        #endregion
    }
}
