using System;
using System.Collections.Generic;

namespace JaldeNia.IO
{
	/// <summary>
	/// Comparer for the ToolItemList class.
	/// </summary>
	/// <remarks>New list is always sorted to the top of a list for ease of use, and configuration based lists are always sorted at the top before
	/// list shipped with this application is sorted alphabetically (by display name) below. See Sort extension method.</remarks>
	internal class ToolItemListComparer : IComparer<ToolItemList>
	{
		/// <summary>
		/// Compares and sorts list of ToolItemList. The new list is always sorted at the top of the list for ease of use. Configuration
		/// lists are always sorted before the internal lists shipped with this application. Lists of the same type are sorted by name.
		/// </summary>
		/// <param name="obj1">The first list to compare.</param>
		/// <param name="obj2">The second list to compare.</param>
		/// <returns>0 if list object are equal, 1 if obj1 list should be located below obj2, and -1 if obj1 list should be located
		/// above obj2.</returns>
		public int Compare(ToolItemList obj1, ToolItemList obj2)
		{
			// Sort formula:
			// New lists always at top for ease of use.
			// Else config list always before internal list.
			// Then config list by name sorted.
			// Then internal list by name sorted.
			if (obj1 == null) {
				// Null entries sort before all non-null lists.
				return (obj2 == null) ? 0 : -1;
			}
			if (obj2 == null) {
				return 1;
			}
			// Type decides order before name: new list first, then configuration lists, then all
			// others.
			if (obj1.Type != obj2.Type) {
				if (obj1.Type == ToolItemListType.NewList) {
					return -1;
				}
				if (obj2.Type == ToolItemListType.NewList) {
					return 1;
				}
				if (obj1.Type == ToolItemListType.ConfigurationList) {
					return -1;
				}
				if (obj2.Type == ToolItemListType.ConfigurationList) {
					return 1;
				}
			}
			// Items of the same type are ordered by the name shown to the user, falling back to
			// Name.
			return string.Compare(obj1.DisplayName ?? obj1.Name, obj2.DisplayName ?? obj2.Name, StringComparison.OrdinalIgnoreCase);
		}
	}

	/// <summary>
	/// Defines a tool item list.
	/// </summary>
	internal class ToolItemList : ICloneable<ToolItemList>, System.ICloneable
	{
		private string _name;
		private string _filepath;
		private string _description;
		private ToolItemListType _type;

		/// <summary>
		/// When true this list does not need to be written when file is saved.
		/// </summary>
		public bool IsReadOnly { get; set; }

		/// <summary>
		/// When true this list is an internal/default list that does not need to be saved when it is changed.
		/// </summary>
		public bool IsInternal { get; set; }

		/// <summary>
		/// When true this list is dirty/modified and needs to be saved.
		/// </summary>
		public bool IsDirty { get; set; }

		/// <summary>
		/// The name of a tool item list.
		/// </summary>
		public string Name
		{
			get
			{
				return _name ?? string.Empty;
			}
			set
			{
				if (value == null) {
					throw new System.ArgumentNullException("value");
				}
				_name = value;
			}
		}

		/// <summary>
		/// The display name of the tool item list is displayed in lieu of the name when available.
		/// </summary>
		public string DisplayName { get; set; }

		/// <summary>
		/// The file path of a tool item list.
		/// </summary>
		public string FilePath
		{
			get
			{
				return _filepath ?? string.Empty;
			}
			set
			{
				if (value == null) {
					throw new System.ArgumentNullException("value");
				}
				_filepath = value;
			}
		}

		/// <summary>
		/// The description of a tool item list.
		/// </summary>
		public string Description
		{
			get
			{
				return _description ?? string.Empty;
			}
			set
			{
				if (value == null) {
					throw new System.ArgumentNullException("value");
				}
				_description = value;
			}
		}

		/// <summary>
		/// The type of tool item list.
		/// </summary>
		public ToolItemListType Type
		{
			get
			{
				return _type;
			}
			set
			{
				// Rejects values not defined in the enum, such as casts from arbitrary integers.
				if (!Enum.IsDefined(typeof(ToolItemListType), value)) {
					throw new ArgumentOutOfRangeException("value");
				}
				_type = value;
			}
		}

		/// <summary>
		/// Returns the new list text if the ToolItemList Type value is NewList. Otherwise returns the DisplayName
		/// value when set, or else the Name property value, which is String.Empty by default.
		/// </summary>
		/// <returns>The display name of the ToolItemList if set, otherwise the regular list name is returned. And
		/// if the name is also not set then an empty string is returned.</returns>
		public override string ToString()
		{
			if (_type == ToolItemListType.NewList) {
				return MinoVel.Properties.Resources._ToolItemList_New;
			}
			// A DisplayName set to an empty string is shown as-is rather than falling back to
			// Name.
			return DisplayName ?? Name;
		}

		/// <summary>
		/// Clone, as well as build our own strongly typed Clone.
		/// </summary>
		/// <returns>The cloned object</returns>
		public ToolItemList Clone()
		{
			// Shallow copy; all fields are strings, flags or an enum, so the clone shares no
			// mutable state.
			return (ToolItemList)this.MemberwiseClone();
		}
		object ICloneable.Clone()
		{
			return this.Clone();
		}
	}
}
