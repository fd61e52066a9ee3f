namespace JaldeNia.UI
{
	/// <summary>
	/// General purpose list item for list controls.
	/// </summary>
	internal class ListItem
	{
		/// <summary>
		/// Gets or sets the item's 'display' text.
		/// </summary>
		public string Text
		{
			// Null is stored as given, so ToString can return null.
			get
			{ return _text; }

			set
			{ _text = value; }
		}

		/// <summary>
		/// Gets or sets the item's 'value' text.
		/// </summary>
		public int ItemData
		{ get; set; }

		/// <summary>
		/// Gets or sets optional, extra item data.
		/// </summary>
		public string ExtraData1
		{ get; set; }

		/// <summary>
		/// Gets or sets optional, extra item data.
		/// </summary>
		public string ExtraData2
		{ get; set; }


		/// <summary>
		/// Constructor.
		/// </summary>
		public ListItem()
		{ }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="text">The item's 'display' text.</param>
		public ListItem(string text)
		{ _text = text; }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="text">The item's 'display' text.</param>
		/// <param name="itemData">The item's 'value' text.</param>
		public ListItem(string text, int itemData)
			: this(text)
		{ this.ItemData = itemData; }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="text">The item's 'display' text.</param>
		/// <param name="itemData">The item's 'value' text.</param>
		/// <param name="extraData1">Optional, extra item data.</param>
		public ListItem(string text, int itemData, string extraData1)
			: this(text, itemData)
		{ this.ExtraData1 = extraData1; }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="text">The item's 'display' text.</param>
		/// <param name="itemData">The item's 'value' text.</param>
		/// <param name="extraData1">Optional, extra item data.</param>
		/// <param name="extraData2">Optional, extra item data.</param>
		public ListItem(string text, int itemData, string extraData1, string extraData2)
			: this(text, itemData)
		{
			// Chains to the two-argument constructor and sets both extra values itself; the result
			// is the same as going through the three-argument one.
			this.ExtraData1 = extraData1;
			this.ExtraData2 = extraData2;
		}

		/// <summary>
		/// Overrides the ToString() method.
		/// </summary>
		/// <returns>The item's text.</returns>
		public override string ToString()
		{
			// List controls show this text when no DisplayMember is set.
			return _text;
		}

		/// <summary>
		/// Starts as an empty string, not null, so an item made with the parameterless constructor
		/// displays blank.
		/// </summary>
		private string _text = string.Empty;
	}
}
