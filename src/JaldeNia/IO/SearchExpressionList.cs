/*
 * Holds the settings of one search expression list: flags, name, display name, file path,
 * description and list type. Name, FilePath and Description refuse null when set and read back as
 * an empty string when unset. Type accepts only values defined in SearchExpressionListType.
 * ToString gives a fixed resource string for a new list and otherwise the display name.
 */
namespace JaldeNia.IO
{
	using System;


	internal class SearchExpressionList
	{
		public Boolean IsReadOnly
		{
			get;
			set;
		}

		public Boolean IsInternal
		{
			get;
			set;
		}

		public Boolean IsDirty
		{
			get;
			set;
		}

		public String Name
		{
			get
			{
				return this._name ?? String.Empty;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				this._name = value;
			}
		}

		public String DisplayName
		{
			get;
			set;
		}

		public String FilePath
		{
			get
			{
				return this._filepath ?? String.Empty;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				this._filepath = value;
			}
		}

		public String Description
		{
			get
			{
				return this._description ?? String.Empty;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				this._description = value;
			}
		}

		public SearchExpressionListType Type
		{
			get
			{
				return this._type;
			}
			set
			{
				// Enum.IsDefined rejects integers cast to the enum that match no declared member.
				if (!Enum.IsDefined(typeof(SearchExpressionListType), value))
				{
					throw new ArgumentOutOfRangeException("value");
				}
				this._type = value;
			}
		}

		public override String ToString()
		{
			if (this._type == SearchExpressionListType.NewList)
			{
				return MinoVel.Properties.Resources._SearchExpressionList_New;
			}

			// DisplayName has no null check, so a null display name falls back to Name, which is
			// itself empty when unset.
			return this.DisplayName ?? this.Name;
		}

		private String _name;
		private String _filepath;
		private String _description;
		private SearchExpressionListType _type;
	}



}
