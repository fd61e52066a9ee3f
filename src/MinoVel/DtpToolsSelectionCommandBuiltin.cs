/*
 * Represents a built-in command identified by a string id. The constructor rejects a null or empty
 * id, stores it exactly as given, then fills Name and Description from resources by matching a
 * normalized copy of the id against known ids. Equality and the hash code depend only on the
 * command type and the id, compared case-insensitively; Name, Description and HotKey play no part.
 * Clone makes a shallow copy, and FormattingActions is always null for this type.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using JaldeNia;
using JaldeNia.UI;
using MinoVel.Properties;

#endregion

namespace MinoVel
{
  /// <summary>
  /// Builtin selection command
  /// </summary>
  internal sealed class DtpToolsSelectionCommandBuiltin : DtpToolsSelectionCommandBase
  {
    #region Fields (3)

    private string _id;
    private string _name;
    private string _description;

    #endregion

    #region Constructors (1)

    /// <summary>
    /// Builtin selection command
    /// </summary>
    /// <param name="id">Identifier of a command</param>
    public DtpToolsSelectionCommandBuiltin(string id)
    {
      // An empty id is rejected as well as a null one, and both cases throw ArgumentNullException.
      if (String.IsNullOrEmpty(id))
      {
        throw new ArgumentNullException("id");
      }
      // The stored id keeps its original case and any surrounding spaces. Only the resource lookup
      // trims it, so " a" and "a" get the same name but compare unequal.
      _id = id;

      SetParamsById(id);
    }

    #endregion

    #region IObjectSignature Members

    /// <summary>
    /// Gets a string that unambiguously identifies the object
    /// </summary>
    public override string GetSignature()
    {
      // The signature is built from the id alone, in its stored case.
      return String.Format("<[BuiltIn]><ID>{0}</ID>", Id);
    }

    #endregion

    #region DtpToolsSelectionCommandBase Members

    /// <summary>
    /// Command type
    /// </summary>
    public override DtpToolsSelectionCommandType Type
    {
      get { return DtpToolsSelectionCommandType.BuiltIn; }
    }

    /// <summary>
    /// Identifier of a command
    /// </summary>
    public string Id
    {
      get { return _id; }
    }

    /// <summary>
    /// Name
    /// </summary>
    public override string Name
    {
      // A null backing field reads as an empty string. An id that matches no case in SetParamsById
      // therefore yields an empty Name and Description rather than null.
      get { return _name ?? String.Empty; }
      set { _name = value; }
    }

    /// <summary>
    /// Description
    /// </summary>
    public override string Description
    {
      get { return _description ?? String.Empty; }
      set { _description = value; }
    }

    /// <summary>
    /// Hotkey
    /// </summary>
    public override HotKey HotKey { get; set; }

    /// <summary>
    /// Resets hotkey to default
    /// </summary>
    public override void ResetHotKey()
    {
      // Resetting sets HotKey.Empty; no default is looked up per id.
      HotKey = HotKey.Empty;
    }

    /// <summary>
    /// Selection formatting actions
    /// </summary>
    public override List<DtpToolsSelectionCommandFormattingAction> FormattingActions
    {
      // Built-in commands carry no formatting action list, so callers receive null, not an empty
      // list.
      get { return null; }
    }

    /// <summary>
    /// Indicates whether the current instance equals to another one
    /// </summary>
    /// <param name="other">Another instance</param>
    public override bool Equals(DtpToolsSelectionCommandBase other)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      if (Type != other.Type)
      {
        return false;
      }

      DtpToolsSelectionCommandBuiltin cmd = other as DtpToolsSelectionCommandBuiltin;
      // The ids are compared with OrdinalIgnoreCase, so "TOC-Convert-To-Text" equals
      // "toc-convert-to-text". The other instance must also be a DtpToolsSelectionCommandBuiltin.
      return cmd != null && String.Equals(Id, cmd.Id, StringComparison.OrdinalIgnoreCase);
    }

    public override DtpToolsSelectionCommandBase Clone()
    {
      // MemberwiseClone copies the id, name, description and hotkey fields shallowly into a new
      // instance.
      return (DtpToolsSelectionCommandBuiltin)MemberwiseClone();
    }

    public override string ToString()
    {
      return String.Format("DtpToolsSelectionCommandBuiltin (Id={0})", Id);
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    public override int GetHashCode()
    {
      int code = 17;
      code = code * 23 + Type.GetHashCode();
      // The id is hashed with the same case-insensitive comparer that Equals uses, so equal ids
      // produce equal hashes. The constants 17 and 23 combine the type and id hashes.
      code = code * 23 + (Id == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(Id));

      return code;
    }
    #endregion

    #region Private Methods (1)

    private void SetParamsById(string id)
    {
      if (id == null)
      {
        return;
      }

      // The lookup uses a trimmed, lower-invariant local copy. For example, "
      // Field-Convert-To-Text " matches the field-convert-to-text case, and the _id field is left
      // unchanged.
      id = id.Trim().ToLowerInvariant();

      // Ids not listed here fall through with no default branch, leaving Name and Description
      // unset.
      switch (id)
      {
        case "paragraph-shading-reset":
          {
            Name = Resources.DtpTools_BuiltinCommand_Name_ParagraphShadingReset;
            Description = Resources.DtpTools_BuiltinCommand_Desc_ParagraphShadingReset;
            break;
          }
        case "font-formatting-reset":
          {
            Name = Resources.DtpTools_BuiltinCommand_Name_FontFormattingReset;
            Description = Resources.DtpTools_BuiltinCommand_Desc_FontFormattingReset;
            break;
          }
        case "text-shading-reset":
          {
            Name = Resources.DtpTools_BuiltinCommand_Name_TextShadingReset;
            Description = Resources.DtpTools_BuiltinCommand_Desc_TextShadingReset;
            break;
          }
        case "paragraph-and-font-formatting-reset":
          {
            Name = Resources.DtpTools_BuiltinCommand_Name_ParagraphAndFontFormattingReset;
            Description = Resources.DtpTools_BuiltinCommand_Desc_ParagraphAndFontFormattingReset;
            break;
          }
        case "toc-convert-to-text":
          {
            Name = Resources.DtpTools_BuiltinCommand_Name_TocConvertToText;
            Description = Resources.DtpTools_BuiltinCommand_Desc_TocConvertToText;
            break;
          }
        case "field-convert-to-text":
          {
            Name = Resources.DtpTools_BuiltinCommand_Name_FieldConvertToText;
            Description = Resources.DtpTools_BuiltinCommand_Desc_FieldConvertToText;
            break;
          }
        case "numbered-list-items-convert-to-text":
          {
            Name = Resources.DtpTools_BuiltinCommand_Name_NumberedListItemsConvertToText;
            Description = Resources.DtpTools_BuiltinCommand_Desc_NumberedListItemsConvertToText;
            break;
          }
        case "hyperlink-convert-to-text":
          {
            Name = Resources.DtpTools_BuiltinCommand_Name_HyperlinkConvertToText;
            Description = Resources.DtpTools_BuiltinCommand_Desc_HyperlinkConvertToText;
            break;
          }
        case "bookmarks-remove-all-selected":
          {
            Name = Resources.DtpTools_BuiltinCommand_Name_BookmarksRemoveAllSelected;
            Description = Resources.DtpTools_BuiltinCommand_Desc_BookmarksRemoveAllSelected;
            break;
          }
        case "textboxes-move-text-out":
          {
            Name = Resources.DtpTools_BuiltinCommand_Name_TextboxesMoveTextOut;
            Description = Resources.DtpTools_BuiltinCommand_Desc_TextboxesMoveTextOut;
            break;
          }
      }
    }

    #endregion
  }
}
