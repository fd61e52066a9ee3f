/*
 * Holds the options for the dual-language assistant control. These are a hide-tool preset, a
 * table-tool preset, three text-tool presets with an index choosing one of them, and hot keys for
 * the table and text tools. It also defines the event arguments that report which shortcut command
 * was updated, checked when they are built.
 */
using System;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using JaldeNia;
using MinoVel.Properties;
using JaldeNia.UI;

namespace MinoVel
{
    /// <summary>
    /// Manages options for the WordDualLangaugeAssistantControl class
    /// </summary>
    class WordDualLanguageAssistantCtlOptions
    {
        public WordDualLanguageAssistantCtlOptions()
        {
        }

        // presets
        public DualLangAssistantHideOptions HideToolOptions { get; set; }
        public DualLangAssistantTableOptions TableToolOptions { get; set; }
        public DualLangAssistantTextOptions TextToolOptionsPreset1 { get; set; }
        public DualLangAssistantTextOptions TextToolOptionsPreset2 { get; set; }
        public DualLangAssistantTextOptions TextToolOptionsPreset3 { get; set; }

        public HotKey TableToolHotKey { get; set; }
        public HotKey TextToolHotKey { get; set; }
        public int SelectedTextPreset { get; set; } // 0, 1, 2

    }

    /// <summary>
    /// arguments for the ShortcutUpdated event.
    /// </summary>
    class DualLangAssistantShortcutUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// Rejects any value that is not a named member of DualLangAssistantShortcutCommandType,
        /// such as an out-of-range integer cast to the enum, by throwing
        /// ArgumentOutOfRangeException before the property is set.
        /// </summary>
        public DualLangAssistantShortcutUpdatedEventArgs(DualLangAssistantShortcutCommandType commandType)
        {
            if (!Enum.IsDefined(typeof(DualLangAssistantShortcutCommandType), commandType))
                throw new ArgumentOutOfRangeException("commandType");

            this.CommandType = commandType;
        }

        public DualLangAssistantShortcutCommandType CommandType { get; set; }
    }
}
