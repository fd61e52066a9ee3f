/*
 * Stores the settings for a hide operation: a Word highlight colour (yellow by default) and an
 * operation kind (HideExceptText by default). Clone makes a memberwise copy, and because both
 * settings are enums the copy shares no state with the original.
 */
using System;
using Microsoft.Office.Interop.Word;
using JaldeNia;

namespace MinoVel
{
	internal class DualLangAssistantHideOptions : ICloneable<DualLangAssistantHideOptions>, ICloneable
	{
		private HideUnhideAction _operation;

		public DualLangAssistantHideOptions()
		{
			this.HighlightColor = WdColorIndex.wdYellow;
			this.Operation = HideUnhideAction.HideExceptText;
		}

		public WdColorIndex HighlightColor { get; set; }

		public HideUnhideAction Operation
		{
			get { return _operation; }
			set 
			{
				if(!Enum.IsDefined(typeof(HideUnhideAction), value))
					throw new ArgumentOutOfRangeException("value");

				// Undefined, None and Unhide values all throw, so only the other defined hide
				// kinds can be stored.
				if((value == HideUnhideAction.None) || (value == HideUnhideAction.Unhide))
					throw new ArgumentOutOfRangeException("value", "This type of operation is not supported.");

				_operation = value; 
			}
		}

		object ICloneable.Clone()
		{
			return this.Clone();
		}

		public DualLangAssistantHideOptions Clone()
		{
			return (DualLangAssistantHideOptions)this.MemberwiseClone();
		}
	}
}
