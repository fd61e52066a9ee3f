/*
 * Holds one named section of tabulated data, with flags, a name, a description and a list of items
 * that can produce a signature. The list is created on first use, either by reading Items or by
 * calling AddItem. RemoveDuplicates then removes items whose signature repeats an earlier one.
 * IsNameEqual matches names ordinally, ignoring case.
 */
namespace JaldeNia.IO
{
	using System;
	using System.Collections.Generic;

	using MinoVel;


	/// <summary>
	/// Encapsulates one named section of a tabulated data file.
	/// </summary>
	internal class TabulatedDataManagerSection<T>
		where T : IObjectSignature
	{
		public Boolean ContainsItems
		{
			get;
			set;
		}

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

		public String Name
		{
			get
			{
				return this._name ?? String.Empty;
			}
			set
			{
				this._name = value;
			}
		}

		public String DisplayName
		{
			get;
			set;
		}

		public String Description
		{
			get
			{
				return this._description ?? String.Empty;
			}
			set
			{
				this._description = value;
			}
		}

		public List<T> Items
		{
			get
			{
				if (this._items == null)
				{
					this._items = new List<T>();
				}

				return this._items;
			}
		}

		/// <summary>
		/// Name is never null, so a null argument always compares unequal.
		/// </summary>
		public Boolean IsNameEqual(String name)
		{
			return String.Compare(this.Name, name, StringComparison.OrdinalIgnoreCase) == 0;
		}
		public void RemoveDuplicates()
		{
			// With fewer than two items there is nothing to remove, and this guard also lets the
			// do-while read index 0 safely.
			if (this._items == null || this._items.Count < 2)
			{
				return;
			}

			var hs = new HashSet<String>();
			var i = 0;
			String key;
			do
			{
				key = this._items[i].GetSignature();
				// The first occurrence is kept. After a removal i stays put because the next item
				// shifts into that slot. For signatures A,B,A,C, index 2 is removed and C is then
				// checked at index 2, giving A,B,C.
				if (!hs.Add(key))
				{
					this._items.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
			while (i < this._items.Count);
		}

		public void AddItem(T item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			if (this._items == null)
			{
				this._items = new List<T>();
			}

			this._items.Add(item);
		}
		private String _name;
		private String _description;
		private List<T> _items;
	}
}
