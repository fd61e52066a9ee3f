/*
 * Pairs a checked shortcut command type with a hot key for the task pane; the type is fixed at
 * construction, while the hot key can be replaced later.
 */
using System;

namespace MinoVel
{
	#region Commands for dual-language assistant

	// Shortcut commands
	internal class DualLangAssistantShortcutCommand : ITaskPaneCommand
	{
		public DualLangAssistantShortcutCommand(DualLangAssistantShortcutCommandType commandType, JaldeNia.UI.HotKey hotKey)
		{
			// Rejects integers cast to the enum that match no named member.
			if (!Enum.IsDefined(typeof(DualLangAssistantShortcutCommandType), commandType))
				throw new ArgumentOutOfRangeException("commandType");

			CommandType = commandType;
			HotKey = hotKey;
		}

		public DualLangAssistantShortcutCommandType CommandType { get; }
		public JaldeNia.UI.HotKey HotKey { get; set; }
	}

	#endregion
}
