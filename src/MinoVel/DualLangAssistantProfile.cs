/*
 * Groups one named set of assistant settings: table and hide options, three text presets, and hot
 * keys for the table and text tools. The options and hot keys stay null until a caller assigns
 * them.
 */
using System;
using Microsoft.Office.Interop.Word;
using JaldeNia;
using JaldeNia.UI;

namespace MinoVel
{
	internal class DualLangAssistantProfile
	{
		public DualLangAssistantProfile(string name)
		{
			if (string.IsNullOrEmpty(name))
				throw new ArgumentNullException("name");

			this.Name = name;
		}

		/// <summary>
		/// This is the only constructor that sets IsFactoryDefault; the name always comes from the
		/// helper's default profile name, whatever the flag.
		/// </summary>
		public DualLangAssistantProfile(bool isFactoryDefault)
		{
			this.IsFactoryDefault = isFactoryDefault;
			this.Name = DualLangAssistantHelpers.GetDefaultProfileName();
		}

		public bool IsFactoryDefault { get; private set; }
		public string Name { get; set; }
		public DualLangAssistantTableOptions TableToolOptions { get; set; }
		public DualLangAssistantTextOptions TextToolOptionsPreset1 { get; set; }
		public DualLangAssistantTextOptions TextToolOptionsPreset2 { get; set; }
		public DualLangAssistantTextOptions TextToolOptionsPreset3 { get; set; }
		public DualLangAssistantHideOptions HideToolOptions { get; set; }
		public HotKey TableToolHotKey { get; set; }
		public HotKey TextToolHotKey { get; set; }
	}
}
