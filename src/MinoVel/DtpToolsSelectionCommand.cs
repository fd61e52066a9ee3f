/*
 * Models a user-defined selection command and persists it as a text signature. The command holds a
 * name, a description, a hot key, a list of formatting actions and an optional list of real
 * values. Its signature nests each action's and each real value's own signature inside tag blocks,
 * and its equality, hash and clone logic walk the same members. Each formatting action pairs a
 * WordFormattingType with an active flag and an untyped Settings object whose runtime type depends
 * on that formatting type, so its signature, equality and clone logic each switch on the type. The
 * list manager deletes and renames list files on disk and gets the lists and their folder from
 * DtpToolsSelectionItemListHelpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Xml;

using AddinExpress.MSO;
using TenTec.Windows.iGridLib;
using JaldeNia;
using JaldeNia.Collections;
using JaldeNia.UI;
using JaldeNia.IO;

using aexLib = AddinExpress.MSO;
using transLib = JaldeNia;

namespace MinoVel
{
    #region Custom Command

    /// <summary>
    /// Represents a DtpTools custom selection command.
    /// </summary>
    internal sealed class DtpToolsSelectionCommandCustom : DtpToolsSelectionCommandBase
    {
        #region Fields

        /// <summary>
        /// Backing fields for Name and Description; they may hold null, but the property getters
        /// turn null into an empty string, so signatures and comparisons never see null.
        /// </summary>
        string _name;
        string _description;
        /// <summary>
        /// Created once and never replaced; FormattingActions returns this same list, so Clone and
        /// any caller add actions to it directly rather than assigning a new list.
        /// </summary>
        List<DtpToolsSelectionCommandFormattingAction> _formattingActions = new List<DtpToolsSelectionCommandFormattingAction>();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new, empty <see cref="DtpToolsSelectionCommandCustom"/> instance.
        /// </summary>
        public DtpToolsSelectionCommandCustom()
        {
            // RealValues starts as an empty list rather than null, but its setter is public, so
            // GetSignature, Equals, Clone and GetHashCode all still handle a null list.
            this.RealValues = new List<DtpToolsSelectionCommandRealValue>();
        }

        /// <summary>
        /// Initializes a new <see cref="DtpToolsSelectionCommandCustom"/> with the provided name, description and hot key.
        /// </summary>
        /// <param name="name">The name to assign to this instance.</param>
        /// <param name="description">The description to assign to this instance.</param>
        /// <param name="hotKey">The <see cref="HotKey"/> to assign to this instance.</param>
        public DtpToolsSelectionCommandCustom(string name, string description, HotKey hotKey): this()
        {
            // Assigned through the properties, so a null argument is stored as null but read back
            // as an empty string.
            this.Name = name;
            this.Description = description;

            this.HotKey = hotKey;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds the header from the name, the description and the hot key's persistable string,
        /// then appends the optional blocks below; with no formatting actions the result is the
        /// single header line.
        /// </summary>
        public override string GetSignature()
        {
            StringBuilder sb = new StringBuilder();

            // identifier (<[Custom]><NAME>{0}</NAME><DESC>{1}</DESC><HK>{2}</HK>
            sb.AppendFormat("<[Custom]><NAME>{0}</NAME><DESC>{1}</DESC><HK>{2}</HK>",
                            this.Name, this.Description, this.HotKey.ToPersistableString());

            // The REALVALUES block sits inside this branch, so a command with real values but no
            // formatting actions emits neither block.
            if (this._formattingActions.Count > 0)
            {
                // Puts the block on its own line after the header; each action then becomes one
                // "<ACTION>...</ACTION>" line, and the closing tag gets no trailing newline.
                sb.AppendLine();
                sb.AppendLine("<ACTIONS>");

                foreach (var action in this._formattingActions)
                {
                    sb.Append("<ACTION>");
                    sb.Append(action.GetSignature());
                    sb.AppendLine("</ACTION>");
                }

                sb.Append("</ACTIONS>");

                // once <ACTIONS> are done we create a <REALVALUES> block as well.
                // This block is optional, but it should always be there if not null.
                // This makes version checking a lot easier.
                if (this.RealValues != null && this.RealValues.Count > 0)
                {
                    // Same layout as the actions block: a line break, the opening tag, one
                    // "<REALVALUE>...</REALVALUE>" line per value, then the closing tag with no
                    // trailing newline.
                    sb.AppendLine();
                    sb.AppendLine("<REALVALUES>");

                    foreach (var realValue in this.RealValues)
                    {
                        sb.Append("<REALVALUE>");
                        sb.Append(realValue.GetSignature());
                        sb.AppendLine("</REALVALUE>");
                    }

                    sb.Append("</REALVALUES>");
                }
            }

            return sb.ToString();
        }

        #endregion

        #region Public Properties

        public override string Name
        {
            // Coalescing here also means Equals treats a null name and an empty name as the same.
            get { return this._name ?? string.Empty; }
            set { this._name = value; }
        }

        public override string Description
        {
            get { return this._description ?? string.Empty; }
            set { this._description = value; }
        }

        public override HotKey HotKey { get; set; }

        public override void ResetHotKey()
        {
            // Clearing means assigning HotKey.Empty; the property is left holding that value
            // rather than being set to null.
            this.HotKey = HotKey.Empty;
        }

        /// <summary>
        /// No setter: the live list is returned, and changes made through it are seen by
        /// GetSignature, Equals and GetHashCode.
        /// </summary>
        public override List<DtpToolsSelectionCommandFormattingAction> FormattingActions
        {
            get
            {
                return this._formattingActions;
            }
        }

        /// <summary>
        /// May be set to null; Equals then treats null as different from an empty list, even though
        /// GetSignature writes nothing for either.
        /// </summary>
        public List<DtpToolsSelectionCommandRealValue> RealValues { get; set; }

        public override DtpToolsSelectionCommandType Type
        {
            // Fixed to Custom; Equals compares this value before the cast, so a command of another
            // type is rejected without inspecting its members.
            get { return DtpToolsSelectionCommandType.Custom; }
        }

        #endregion
        
        #region Overrides

        /// <summary>
        /// Checks run in this order: null, same reference, command type, then name, description,
        /// hot key, formatting actions and real values, returning false at the first mismatch.
        /// </summary>
        public override bool Equals(DtpToolsSelectionCommandBase other)
        {
            if (other == null)
            {
                return false;
            }
            if (object.ReferenceEquals(this, other))
            {
                return true;
            }
            if (this.Type != other.Type)
            {
                return false;
            }

            // Even when the type matches, the cast can still fail for another class that reports
            // the Custom type; that case falls through to the final false.
            DtpToolsSelectionCommandCustom potential = other as DtpToolsSelectionCommandCustom;
            if (potential != null)
            {
                // Name
                if (!string.Equals(this.Name, potential.Name, StringComparison.Ordinal))
                {
                    return false;
                }

                // Description
                if (!string.Equals(this.Description, potential.Description, StringComparison.Ordinal))
                {
                    return false;
                }

                // HotKey
                if (!this.HotKey.Equals(potential.HotKey))
                {
                    return false;
                }

                // Formatting actions
                if (!this.FormattingActions.ScrambledEquals(potential.FormattingActions))
                {
                    return false;
                }

                // RealValues
                if (this.RealValues == null)
                {
                    // Two null lists count as equal; a null list against any non-null list, even
                    // an empty one, does not.
                    return potential.RealValues == null;
                }
                if (potential.RealValues == null)
                {
                    return false;
                }
                return this.RealValues.ScrambledEquals(potential.RealValues);
            }
            return false;
        }

        /// <summary>
        /// Name and Description are copied through their getters, so a null value becomes an empty
        /// string in the clone.
        /// </summary>
        public override DtpToolsSelectionCommandBase Clone()
        {
            DtpToolsSelectionCommandCustom clone = new DtpToolsSelectionCommandCustom
            {
                Name = this.Name,
                Description = this.Description,
                HotKey = this.HotKey,
            };
            // Each action is copied through its own Clone, which shares plain settings objects and
            // duplicates colour and tab settings.
            clone.FormattingActions.AddRange(from a in this.FormattingActions select a.Clone());

            // When the source list is null, the clone keeps the empty list its default constructor
            // created.
            if (this.RealValues != null)
            {
                clone.RealValues = new List<DtpToolsSelectionCommandRealValue>();
                clone.RealValues.AddRange(from v in this.RealValues select v.Clone());
            }
            return clone;
        }

        public override string ToString()
        {
            return string.Format("DtpToolsSelectionCommandCustom (Name={0})", this.Name);
        }

        // This is overriden just to comply with the compiler warning but
        // since we never put instances of this class into collection we
        // never really need this.
        public override int GetHashCode()
        {
            // Uses the usual 17/23 combining scheme. Example: after the type step the hash is 17 *
            // 23 + t = 391 + t, where t is the type's hash; each later member multiplies by 23 and
            // adds its own hash. In the default unchecked context the products wrap around instead
            // of throwing.
            int hash = 17;
            hash = hash * 23 + this.Type.GetHashCode();
            hash = hash * 23 + (this.Name == null ? 0 : this.Name.GetHashCode());
            hash = hash * 23 + (this.Description == null ? 0 : this.Description.GetHashCode());
            hash = hash * 23 + this.HotKey.GetHashCode();
            // Actions are folded in list order, so the same actions in a different order give a
            // different hash.
            foreach (DtpToolsSelectionCommandFormattingAction action in this.FormattingActions)
            {
                hash = hash * 23 + action.GetHashCode();
            }
            // This is somewhat weird, but doing it this way as opposed to double-hashing the items will
            // allow a potential hash accelerator structure to still function without null-checks all
            // over the place.
            if (this.RealValues != null)
            {
                foreach (DtpToolsSelectionCommandRealValue realValue in this.RealValues)
                {
                    hash = hash * 23 + realValue.GetHashCode();
                }
            }
            else
            {
                // The extra multiply with nothing added makes a null RealValues list hash
                // differently from an empty one, in line with Equals, which also tells them apart.
                hash = hash * 23;
            }
            return hash;
        }
        #endregion
    }

    #endregion

    #region Formatting Action

    /// <summary>
    /// A single formatting step. The runtime type of Settings is set by FormattingType: a
    /// string-like value, a float for FontSize, one of the Word*Value classes, a colour selection
    /// or tab settings. GetSignature, Equals and Clone each list the formatting types they handle,
    /// so a new WordFormattingType must be added to all three switches.
    /// </summary>
    internal class DtpToolsSelectionCommandFormattingAction : IObjectSignature, IEquatable<DtpToolsSelectionCommandFormattingAction>, ICloneable<DtpToolsSelectionCommandFormattingAction>, ICloneable
    {
        #region Properties

        /// <summary>
        /// Gets or Sets the type of formatting this instance represents.
        /// </summary>
        public WordFormattingType FormattingType { get; set; }

        /// <summary>
        /// Gets or Sets if this instance is active.
        /// </summary>
        public Boolean Active { get; set; }

        /// <summary>
        /// Gets or sets the value of this instance.
        /// </summary>
        public object Settings { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Starts with the enum name and the flag as "True" or "False". Example: FontSize, active,
        /// with Settings 12.5f gives
        /// "&lt;T&gt;FontSize&lt;/T&gt;&lt;A&gt;True&lt;/A&gt;&lt;S&gt;12.5&lt;/S&gt;".
        /// </summary>
        public string GetSignature()
        {
            string signature = string.Format("<T>{0}</T><A>{1}</A>", this.FormattingType, this.Active);

            switch (this.FormattingType)
            {
                // string FormattingValues
                case WordFormattingType.ParagraphAlignment:
                case WordFormattingType.ParagraphOutlineLevel:
                case WordFormattingType.ParagraphMirrorIndents:
                case WordFormattingType.ParagraphAutoAdjustRightIndentWithDefinedGrid:
                case WordFormattingType.ParagraphSnapToDefinedGrid:
                case WordFormattingType.ParagraphWidowOrphanControl:
                case WordFormattingType.ParagraphKeepWithNext:
                case WordFormattingType.ParagraphKeepLinesTogether:
                case WordFormattingType.ParagraphPageBreakBefore:
                case WordFormattingType.ParagraphSuppressLineNumbers:
                case WordFormattingType.ParagraphNoHyphenate:
                case WordFormattingType.ParagraphTightWrap:
                case WordFormattingType.ParagraphAsianLineBreakControlFirstLastChars:
                case WordFormattingType.ParagraphAsianLineBreakAllowWrapWithinWordForLatin:
                case WordFormattingType.ParagraphAsianLineBreakAllowHangingPunctuation:
                case WordFormattingType.ParagraphAsianCharSpacingAllowCompressLineStartPunctuation:
                case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin:
                case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers:
                case WordFormattingType.ParagraphAsianTextAlignment:
                case WordFormattingType.FontName:
                case WordFormattingType.FontNameAsian:
                case WordFormattingType.FontStyle:
                case WordFormattingType.FontUnderlineStyle:
                case WordFormattingType.FontEmphasisMark:
                case WordFormattingType.FontStrikethrough:
                case WordFormattingType.FontDoubleStrikethrough:
                case WordFormattingType.FontSuperscript:
                case WordFormattingType.FontSubscript:
                case WordFormattingType.FontSmallCaps:
                case WordFormattingType.FontAllCaps:
                case WordFormattingType.FontHidden:
                case WordFormattingType.FontScale:
                case WordFormattingType.FontSnapToDefinedGrid:
                case WordFormattingType.FontLigatures:
                case WordFormattingType.FontNumberSpacing:
                case WordFormattingType.FontNumberForms:
                case WordFormattingType.FontStylisticSets:
                case WordFormattingType.FontUseContextualAlternates:
                    // Settings is formatted with string.Format's default formatting in the current
                    // culture; a null value yields an empty "<S></S>".
                    signature += string.Format("<S>{0}</S>", this.Settings);
                    break;

                // WordMeasurementValue FormatingValues
                case WordFormattingType.ParagraphLeftIndent:
                case WordFormattingType.ParagraphRightIndent:
                case WordFormattingType.ParagraphSpacingBefore:
                case WordFormattingType.ParagraphSpacingAfter:
                    // The cast throws InvalidCastException if Settings holds any other type for
                    // these formatting types; a null value writes an empty tag.
                    signature += string.Format("<S>{0}</S>", this.Settings == null ? "" : ((WordMeasurementValue)this.Settings).GetSignature());
                    break;

                // float FormattingValues
                case WordFormattingType.FontSize:
                    // Unboxing needs exactly a boxed float, so a boxed double here would throw.
                    // The invariant culture keeps the decimal point as "." in every locale.
                    signature += string.Format("<S>{0}</S>", this.Settings == null ? "" : ((float)this.Settings).ToString(System.Globalization.CultureInfo.InvariantCulture));
                    break;

                // WordFontKerningValue FormattingValues
                case WordFormattingType.FontKerning:
                    signature += string.Format("<S>{0}</S>", this.Settings == null ? "" : ((WordFontKerningValue)this.Settings).GetSignature());
                    break;
                // WordParagraphSpecialIndentValue FormattingValues
                case WordFormattingType.ParagraphSpecialIndent:
                    signature += string.Format("<S>{0}</S>", this.Settings == null ? "" : ((WordParagraphSpecialIndentValue)this.Settings).GetSignature());
                    break;

                // WordParagraphLineSpacingValue FormattingValues
                case WordFormattingType.ParagraphLineSpacing:
                    signature += string.Format("<S>{0}</S>", this.Settings == null ? "" : ((WordParagraphLineSpacingValue)this.Settings).GetSignature());
                    break;

                case WordFormattingType.FontSpacing:
                    signature += string.Format("<S>{0}</S>", this.Settings == null ? "" : ((WordFontSpacingValue)this.Settings).GetSignature());
                    break;

                case WordFormattingType.FontPosition:
                    signature += string.Format("<S>{0}</S>", this.Settings == null ? "" : ((WordFontPositionValue)this.Settings).GetSignature());
                    break;

                // SelectedColor FormattingValues
                case WordFormattingType.FontColor:
                case WordFormattingType.FontUnderlineColor:
                    // The same "as" test guards both colour types, so a Settings value of the
                    // wrong type is written the same way as null.
                    WordColorPickerComboBox.SelectedColor selColorSettings = this.Settings as WordColorPickerComboBox.SelectedColor;
                    if (selColorSettings == null)
                    {
                        signature += "<S></S>";
                    }
                    else
                    {
                        // The identification key is appended as it is, with no "<S>" wrapper added
                        // here, unlike the other branches.
                        signature += selColorSettings.IdentificationKey;
                    }
                    break;

                // WordParagraphTabSettings FormattingValues
                case WordFormattingType.ParagraphTabs:
                    // Tab settings follow the colour pattern: an empty tag for null or a wrong
                    // type, otherwise the settings' own signature appended without an added
                    // wrapper.
                    WordTabEditingSettings tabSettings = this.Settings as WordTabEditingSettings;
                    if (tabSettings == null)
                    {
                        signature += "<S></S>";
                    }
                    else
                    {
                        signature += tabSettings.GetSignature();
                    }
                    break;
                // Any formatting type not listed above contributes only its "<T>" and "<A>" parts.
                default:
                    // ignore
                    break;
            }

            return signature;
        }

        #endregion

        #region IEquatable<DtpToolsSelectionCommandFormattingAction> Members

        /// <summary>
        /// Compares type and active flag first, then the settings; the settings comparison depends
        /// on the formatting type.
        /// </summary>
        public bool Equals(DtpToolsSelectionCommandFormattingAction other)
        {
            if (other == null)
            {
                return false;
            }
            if (object.ReferenceEquals(this, other))
            {
                return true;
            }
            if (this.FormattingType != other.FormattingType)
            {
                return false;
            }
            if (this.Active != other.Active)
            {
                return false;
            }
            // Null settings on both sides are equal; a null on only one side is unequal, whatever
            // the type.
            if (this.Settings == null)
            {
                return other.Settings == null;
            }
            if (other.Settings == null)
            {
                return false;
            }

            switch (this.FormattingType)
            {
                case WordFormattingType.ParagraphAlignment:
                case WordFormattingType.ParagraphOutlineLevel:
                case WordFormattingType.ParagraphLeftIndent:
                case WordFormattingType.ParagraphRightIndent:
                case WordFormattingType.ParagraphSpecialIndent:
                case WordFormattingType.ParagraphMirrorIndents:
                case WordFormattingType.ParagraphAutoAdjustRightIndentWithDefinedGrid:
                case WordFormattingType.ParagraphSpacingBefore:
                case WordFormattingType.ParagraphSpacingAfter:
                case WordFormattingType.ParagraphLineSpacing:
                case WordFormattingType.ParagraphSnapToDefinedGrid:
                case WordFormattingType.ParagraphTabs:
                case WordFormattingType.ParagraphWidowOrphanControl:
                case WordFormattingType.ParagraphKeepWithNext:
                case WordFormattingType.ParagraphKeepLinesTogether:
                case WordFormattingType.ParagraphPageBreakBefore:
                case WordFormattingType.ParagraphSuppressLineNumbers:
                case WordFormattingType.ParagraphNoHyphenate:
                case WordFormattingType.ParagraphTightWrap:
                case WordFormattingType.ParagraphAsianLineBreakControlFirstLastChars:
                case WordFormattingType.ParagraphAsianLineBreakAllowWrapWithinWordForLatin:
                case WordFormattingType.ParagraphAsianLineBreakAllowHangingPunctuation:
                case WordFormattingType.ParagraphAsianCharSpacingAllowCompressLineStartPunctuation:
                case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin:
                case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers:
                case WordFormattingType.ParagraphAsianTextAlignment:
                case WordFormattingType.FontStyle:
                case WordFormattingType.FontSize:
                case WordFormattingType.FontColor:
                case WordFormattingType.FontUnderlineStyle:
                case WordFormattingType.FontUnderlineColor:
                case WordFormattingType.FontEmphasisMark:
                case WordFormattingType.FontStrikethrough:
                case WordFormattingType.FontDoubleStrikethrough:
                case WordFormattingType.FontSuperscript:
                case WordFormattingType.FontSubscript:
                case WordFormattingType.FontSmallCaps:
                case WordFormattingType.FontAllCaps:
                case WordFormattingType.FontHidden:
                case WordFormattingType.FontScale:
                case WordFormattingType.FontSpacing:
                case WordFormattingType.FontPosition:
                case WordFormattingType.FontKerning:
                case WordFormattingType.FontSnapToDefinedGrid:
                case WordFormattingType.FontLigatures:
                case WordFormattingType.FontNumberSpacing:
                case WordFormattingType.FontNumberForms:
                case WordFormattingType.FontStylisticSets:
                case WordFormattingType.FontUseContextualAlternates:
                    // Delegates to the settings object's own Equals: boxed numbers compare by
                    // value (a boxed 12.5f equals another 12.5f but not a boxed double), and the
                    // Word*Value, colour and tab classes use whatever equality they define.
                    return this.Settings.Equals(other.Settings);
                case WordFormattingType.FontName:
                case WordFormattingType.FontNameAsian:
                    // Font names compare without regard to case, so "Arial" and "arial" match.
                    return string.Equals(this.Settings as string, other.Settings as string, StringComparison.OrdinalIgnoreCase);
                // A formatting type not listed above is never equal to a different instance, even
                // when both settings match.
                default:
                    // Paranoia.
                    return false;
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Any argument that is not a formatting action, including null, gives false; otherwise the
        /// typed Equals decides.
        /// </summary>
        public override bool Equals(object obj)
        {
            DtpToolsSelectionCommandFormattingAction other = obj as DtpToolsSelectionCommandFormattingAction;
            if (other == null)
            {
                return false;
            }
            return this.Equals(other);
        }

        /// <summary>
        /// The casts to object keep the null test from calling this operator again; when either
        /// side is null, the result is true only if both are null.
        /// </summary>
        public static bool operator ==(DtpToolsSelectionCommandFormattingAction item1, DtpToolsSelectionCommandFormattingAction item2)
        {
            if ((object)item1 == null || (object)item2 == null)
            {
                return object.Equals(item1, item2);
            }
            return item1.Equals(item2);
        }

        /// <summary>
        /// Mirrors the == operator, negating each branch.
        /// </summary>
        public static bool operator !=(DtpToolsSelectionCommandFormattingAction item1, DtpToolsSelectionCommandFormattingAction item2)
        {
            if ((object)item1 == null || (object)item2 == null)
            {
                return !object.Equals(item1, item2);
            }
            return !item1.Equals(item2);
        }

        public override int GetHashCode()
        {
            // Bool hashes as 0 for false and 1 for true. With f as the type's hash and s as the
            // settings' hash, an active action gives ((391 + f) * 23 + 1) * 23 + s, and null
            // settings add 0.
            return ((17 * 23 + this.FormattingType.GetHashCode()) * 23 + this.Active.GetHashCode()) * 23 + (this.Settings == null ? 0 : this.Settings.GetHashCode());
        }

        #endregion

        #region IClonable<DtpToolsSelectionCommandFormattingAction> Members

        /// <summary>
        /// Copies the flag and the type, then handles Settings by formatting type: listed types
        /// share the same Settings object with the original, colour and tab settings get their own
        /// copies, and any other type leaves the clone's Settings null.
        /// </summary>
        public DtpToolsSelectionCommandFormattingAction Clone()
        {
            DtpToolsSelectionCommandFormattingAction clone = new DtpToolsSelectionCommandFormattingAction
            {
                Active = this.Active,
                FormattingType = this.FormattingType,
            };
            switch (this.FormattingType)
            {
                case WordFormattingType.ParagraphAlignment:
                case WordFormattingType.ParagraphOutlineLevel:
                case WordFormattingType.ParagraphLeftIndent:
                case WordFormattingType.ParagraphRightIndent:
                case WordFormattingType.ParagraphSpecialIndent:
                case WordFormattingType.ParagraphMirrorIndents:
                case WordFormattingType.ParagraphAutoAdjustRightIndentWithDefinedGrid:
                case WordFormattingType.ParagraphSpacingBefore:
                case WordFormattingType.ParagraphSpacingAfter:
                case WordFormattingType.ParagraphLineSpacing:
                case WordFormattingType.ParagraphSnapToDefinedGrid:
                case WordFormattingType.ParagraphWidowOrphanControl:
                case WordFormattingType.ParagraphKeepWithNext:
                case WordFormattingType.ParagraphKeepLinesTogether:
                case WordFormattingType.ParagraphPageBreakBefore:
                case WordFormattingType.ParagraphSuppressLineNumbers:
                case WordFormattingType.ParagraphNoHyphenate:
                case WordFormattingType.ParagraphTightWrap:
                case WordFormattingType.ParagraphAsianLineBreakControlFirstLastChars:
                case WordFormattingType.ParagraphAsianLineBreakAllowWrapWithinWordForLatin:
                case WordFormattingType.ParagraphAsianLineBreakAllowHangingPunctuation:
                case WordFormattingType.ParagraphAsianCharSpacingAllowCompressLineStartPunctuation:
                case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin:
                case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers:
                case WordFormattingType.ParagraphAsianTextAlignment:
                case WordFormattingType.FontName:
                case WordFormattingType.FontNameAsian:
                case WordFormattingType.FontStyle:
                case WordFormattingType.FontSize:
                case WordFormattingType.FontUnderlineStyle:
                case WordFormattingType.FontEmphasisMark:
                case WordFormattingType.FontStrikethrough:
                case WordFormattingType.FontDoubleStrikethrough:
                case WordFormattingType.FontSuperscript:
                case WordFormattingType.FontSubscript:
                case WordFormattingType.FontSmallCaps:
                case WordFormattingType.FontAllCaps:
                case WordFormattingType.FontHidden:
                case WordFormattingType.FontScale:
                case WordFormattingType.FontSpacing:
                case WordFormattingType.FontPosition:
                case WordFormattingType.FontKerning:
                case WordFormattingType.FontSnapToDefinedGrid:
                case WordFormattingType.FontLigatures:
                case WordFormattingType.FontNumberSpacing:
                case WordFormattingType.FontNumberForms:
                case WordFormattingType.FontStylisticSets:
                case WordFormattingType.FontUseContextualAlternates:
                    // Boxed numbers and strings cannot be changed, but a Word*Value object
                    // assigned here is the same instance in both the original and the clone.
                    clone.Settings = this.Settings;
                    break;
                case WordFormattingType.FontColor:
                case WordFormattingType.FontUnderlineColor:
                    WordColorPickerComboBox.SelectedColor cSettings = this.Settings as WordColorPickerComboBox.SelectedColor;
                    // A null or wrongly typed colour value leaves the clone's Settings null.
                    if (cSettings != null)
                    {
                        clone.Settings = cSettings.Clone();
                    }
                    break;
                case WordFormattingType.ParagraphTabs:
                    WordTabEditingSettings tSettings = this.Settings as WordTabEditingSettings;
                    // As with colours, a null or wrongly typed value leaves the clone's Settings
                    // null.
                    if (tSettings != null)
                    {
                        clone.Settings = tSettings.Clone();
                    }
                    break;
            }
            return clone;
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// The non-generic interface returns the same typed clone, boxed as object.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion

    }

    #endregion

    #region List Manager

    /// <summary>
    /// Provides configuration Lists (files).
    /// </summary>
    internal class DtpToolsSelectionCommandListManager : IToolItemListManager
    {
        #region Methods

        /// <summary>
        /// Deletes the provided ToolItemList.
        /// </summary>
        /// <param name="list">The ToolItemList to delete.</param>
        /// <returns>True if the list was successfully deleted.</returns>
        public bool DeleteList(ToolItemList list)
        {
            // A null list is a caller error and throws; every other refusal below returns false
            // instead.
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }
            // Read-only and internal lists are never deleted.
            if (list.IsReadOnly || list.IsInternal)
            {
                return false;
            }
            // Without a path, or when the file is already gone, nothing is deleted and the result
            // is false.
            string path = list.FilePath;
            if (String.IsNullOrEmpty(path))
            {
                return false;
            }
            if (!File.Exists(path))
            {
                return false;
            }
            // Only the file is removed; the ToolItemList object itself keeps its FilePath and
            // Name.
            File.Delete(path);
            return true;
        }

        /// <summary>
        /// Gets the path to the folder where the configuration lists are stored.
        /// </summary>
        public string ListPath
        {
            // Recomputed by the helper on every read.
            get { return DtpToolsSelectionItemListHelpers.GetListFolderPath(); }
        }

        /// <summary>
        /// Renames the provided ToolItemList.
        /// </summary>
        /// <param name="list">The ToolItemList to rename.</param>
        /// <param name="newName">THe new name to use for the list.</param>
        /// <returns>True if the list was successfully renamed.</returns>
        public bool RenameList(ToolItemList list, string newName)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }
            // An empty name also raises ArgumentNullException, the same as a null one.
            if (String.IsNullOrEmpty(newName))
            {
                throw new ArgumentNullException("newName");
            }
            // The same refusals as DeleteList: read-only or internal lists, a missing path or a
            // missing file all return false.
            if (list.IsReadOnly || list.IsInternal)
            {
                return false;
            }
            string path = list.FilePath;
            if (String.IsNullOrEmpty(path))
            {
                return false;
            }
            if (!File.Exists(path))
            {
                return false;
            }
            // The string == compares ordinally, so a new name that differs only in letter case
            // passes this check.
            if (newName == Path.GetFileNameWithoutExtension(path))
            {
                return false;
            }
            // The new file keeps the original folder and always gets an ".xml" extension. Example:
            // "Lists\Old.xml" renamed to "New" becomes "Lists\New.xml".
            string newPath = Path.Combine(Path.GetDirectoryName(path), newName + ".xml");
            // An existing file is never overwritten; the rename is refused.
            if (File.Exists(newPath))
            {
                return false;
            }
            // Copy followed by delete; if either call throws, the exception propagates before
            // FilePath and Name are changed, so the list object keeps its old values.
            File.Copy(path, newPath);
            File.Delete(path);
            // Updated only after both file steps succeed, so the object keeps matching the file on
            // disk.
            list.FilePath = newPath;
            list.Name = newName;
            return true;
        }

        /// <summary>
        /// Each call asks the helper for the lists, so the result reflects what the helper finds at
        /// that moment.
        /// </summary>
        public List<ToolItemList> LoadConfigurationLists()
        {
            return DtpToolsSelectionItemListHelpers.GetConfigLists();
        }

        #endregion
    }

    #endregion
}
