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
  /// Selection command base
  /// </summary>
  internal abstract class DtpToolsSelectionCommandBase : IObjectSignature, IDtpToolsSelectionCommand, IEquatable<DtpToolsSelectionCommandBase>,
    ICloneable<DtpToolsSelectionCommandBase>
  {
    #region IObjectSignature Members

    /// <summary>
    /// Gets a string that unambiguously identifies the object
    /// </summary>
    public abstract string GetSignature();

    #endregion

    #region ITaskPaneCommand Members

    /// <summary>
    /// Command type
    /// </summary>
    public abstract DtpToolsSelectionCommandType Type { get; }

    /// <summary>
    /// Name
    /// </summary>
    public abstract string Name { get; set; }

    /// <summary>
    /// Description
    /// </summary>
    public abstract string Description { get; set; }

    /// <summary>
    /// Hotkey
    /// </summary>
    public abstract HotKey HotKey { get; set; }

    /// <summary>
    /// Resets hotkey to default
    /// </summary>
    public abstract void ResetHotKey();

    #endregion

    #region IDtpToolsSelectionCommand Members

    /// <summary>
    /// Selection formatting actions
    /// </summary>
    public abstract List<DtpToolsSelectionCommandFormattingAction> FormattingActions { get; }

    #endregion

    #region IEquatable<DtpToolsSelectionCommandBase> Members

    /// <summary>
    /// Indicates whether the current instance equals to another one
    /// </summary>
    /// <param name="other">Another instance</param>
    public virtual bool Equals(DtpToolsSelectionCommandBase other)
    {
      // A null argument is never equal, so this overload can be called without a prior null check.
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // Commands of different types are never equal, even if they share a name or hotkey.
      if (Type != other.Type)
      {
        return false;
      }

      // The BuiltIn type counts only when the instance is actually the builtin class; the
      // comparison itself is left to that class.
      if (Type == DtpToolsSelectionCommandType.BuiltIn && (this is DtpToolsSelectionCommandBuiltin))
      {
        return ((DtpToolsSelectionCommandBuiltin) this).Equals(other);
      }

      if (Type == DtpToolsSelectionCommandType.Custom && (this is DtpToolsSelectionCommandCustom))
      {
        return ((DtpToolsSelectionCommandCustom) this).Equals(other);
      }

      // A type with no matching class, or a class that reports a different type, is never equal to
      // another instance except by reference.
      return false;
    }

    #endregion

    #region ICloneable<DtpToolsSelectionCommandBase> Members

    /// <summary>
    /// Clones the current instance
    /// </summary>
    public abstract DtpToolsSelectionCommandBase Clone();

    #endregion

    #region ICloneable Members

    /// <summary>
    /// Clones the current instance
    /// </summary>
    object ICloneable.Clone()
    {
      // Non-generic callers still receive the strongly typed copy.
      return Clone();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Converts to string
    /// </summary>
    public override string ToString()
    {
      if (Type == DtpToolsSelectionCommandType.BuiltIn && (this is DtpToolsSelectionCommandBuiltin))
      {
        return ((DtpToolsSelectionCommandBuiltin) this).ToString();
      }

      if (Type == DtpToolsSelectionCommandType.Custom && (this is DtpToolsSelectionCommandCustom))
      {
        return ((DtpToolsSelectionCommandCustom) this).ToString();
      }

      // Fallback for a type not matched to its class; it shows only the type.
      return String.Format("DtpToolsSelectionCommandBase: type={0}", Type);
    }

    /// <summary>
    /// Indicates whether the current object equals to another one
    /// </summary>
    /// <param name="obj">Another object</param>
    public override bool Equals(object obj)
    {
      // Objects that are not commands, and null, compare unequal.
      DtpToolsSelectionCommandBase other = obj as DtpToolsSelectionCommandBase;
      if (other == null)
      {
        return false;
      }
      return Equals(other);
    }

    /// <summary>
    /// Indicates whether the first instance is equal to the second one
    /// </summary>
    public static bool operator ==(DtpToolsSelectionCommandBase item1, DtpToolsSelectionCommandBase item2)
    {
      // ReferenceEquals is used so this check does not call the operator recursively;
      // Object.Equals then gives true only when both sides are null.
      if (ReferenceEquals(item1, null) || ReferenceEquals(item2, null))
      {
        return Object.Equals(item1, item2);
      }
      return item1.Equals(item2);
    }

    /// <summary>
    /// Indicates whether the first instance is not equal to the second one
    /// </summary>
    public static bool operator !=(DtpToolsSelectionCommandBase item1, DtpToolsSelectionCommandBase item2)
    {
      // Mirrors the equality operator so that a != b is always the negation of a == b.
      if (ReferenceEquals(item1, null) || ReferenceEquals(item2, null))
      {
        return !Object.Equals(item1, item2);
      }
      return !item1.Equals(item2);
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    public override int GetHashCode()
    {
      if (Type == DtpToolsSelectionCommandType.BuiltIn && (this is DtpToolsSelectionCommandBuiltin))
      {
        return ((DtpToolsSelectionCommandBuiltin) this).GetHashCode();
      }

      if (Type == DtpToolsSelectionCommandType.Custom && (this is DtpToolsSelectionCommandCustom))
      {
        return ((DtpToolsSelectionCommandCustom) this).GetHashCode();
      }

      // Matches the reference-only equality that Equals falls back to for unmatched types.
      return base.GetHashCode();
    }

    #endregion
  }
}
