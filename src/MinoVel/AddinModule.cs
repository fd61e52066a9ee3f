using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using AddinExpress.WD;
using AddinExpress.MSO;
using Office = Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;
using JaldeNia.Common;
using JaldeNia.UI;
using JaldeNia.Office;
using JaldeNia.Office.Word;

namespace MinoVel
{
    [System.Runtime.InteropServices.GuidAttribute("1C5F841D-C0E2-4838-A150-53F0FF434480")]
    [System.Runtime.InteropServices.ProgIdAttribute("MinoVel.AddinModule")]
    public class AddinModule : ADXAddinModule
    {
        IRibbonUI _ribbonUI;
        bool _invalidatingRibbon;
        const int _minPanelWidth = 150;
        List<ADXKeyboardShortcut> _shortcuts;
        List<AppToolShortcutBinding> _shortcutBindings;
        BuiltInShortcutManager _builtInShortcutManager;
        const int AllocatedShortcutCount = 30;
        int _lastSetShortcutIndex = -1;
        const int FirstToolPaneShortcutIndex = 0;
        const int FirstBuiltInShortcutIndex = 25;

        AppTool[] _shortcutEnabledTools = new AppTool[] {
            AppTool.DtpToolsWord,
            AppTool.DualLangAssistantWord,
        };

        public AddinModule()
        {
            Application.EnableVisualStyles();

            this.InitializeComponent();

            this.HideVersionDependentTools();

            this.AddinInitialize += OnAddinInitialize;

            this.AllocateShortcuts();

            this.AddinStartupComplete += (sender, args) =>
            {
                AppHelpers.WordApp = this.HostApplication as Word.Application;
            };

            this.OfficeColorSchemeChanged += OnOfficeColorSchemeChanged;

        }

        internal bool PanelInitializing { get; set; }

        internal bool InvalidatingRibbonControl
        {
            get { return _invalidatingRibbon; }
        }

        internal bool IsBuiltInShortcut(HotKeyEx shortcut)
        {
            return _builtInShortcutManager.IsShortcutRegistered(shortcut);
        }

        internal List<AddinExpress.MSO.ADXKeyboardShortcut> GetPreallocatedBuiltInShortcuts()
        {
            return _shortcuts.Skip(FirstBuiltInShortcutIndex).ToList();
        }

        internal bool IsBuiltInShortcut(HotKey shortcut)
        {
            var builtInShortcut = new HotKeyEx(
                shortcut.KeyCode,
                shortcut.Control,
                shortcut.Alt,
                shortcut.Shift,
                false);
            return _builtInShortcutManager.IsShortcutRegistered(builtInShortcut);
        }

        internal bool ReregisterShortcuts()
        {
            UnregisterAllShortcuts();
            RegisterToolPaneShortcuts(AppTool.None);
            return true;
        }
        internal void NotifyTaskPaneActiveChanged(AppTool toolId, bool isActive)
        {
            if (_shortcutEnabledTools.Contains(toolId))
                this.UpdateToolPaneShortcuts(toolId, isActive);
        }

        internal void UpdateRibbonToggleButton(string buttonId)
        {
            if (buttonId == null)
                return;
            if (_ribbonUI != null)
            {
                _invalidatingRibbon = true;
                _ribbonUI.InvalidateControl(buttonId);
                _invalidatingRibbon = false;
            }
        }

        private void LocalizeUi()
        {
            try
            {
                // RIBBON LABELS
                // RibbonGroup (CAT)
                this.adxRibbonGroupCAT.Caption = Properties.Resources.Ribbon_GroupTitle_CAT;
                AdxHelpers.LocalizeRibbonButton(
                    this.ttRibbonButtonHideUnhide,
                    Properties.Resources.Tool_HideUnhide_Title,
                    Properties.Resources.Tool_HideUnhide_Tooltip);

                // RibbonGroup (QA)
                this.adxRibbonGroupQA.Caption = Properties.Resources.Ribbon_GroupTitle_QA; ;
                AdxHelpers.LocalizeRibbonButton(
                    this.ttRibbonButtonWordPreflightChecker,
                    Properties.Resources.Tool_PreflightChecker_Title,
                    Properties.Resources.Tool_PreflightChecker_Tooltip);
                AdxHelpers.LocalizeRibbonButton(
                    this.ttRibbonButtonHighlightTool,
                    Properties.Resources.Tool_HighlightingTool_Title,
                    Properties.Resources.Tool_HighlightingTool_Tooltip);
                AdxHelpers.LocalizeRibbonButton(
                    this.ttRibbonButtonWordMultipleReplace,
                    Properties.Resources.Tool_MultipleReplace_Title,
                    Properties.Resources.Tool_MultipleReplace_Tooltip);
                AdxHelpers.LocalizeRibbonButton(
                    this.ttRibbonButtonWordSymbolizer,
                    Properties.Resources.Tool_Symbolizer_Title,
                    Properties.Resources.Tool_Symbolizer_Tooltip);

                // RibbonGroup (DTP)
                this.adxRibbonGroupDtp.Caption = Properties.Resources.Ribbon_GroupTitle_DTP;

                AdxHelpers.LocalizeRibbonButton(
                    this.ttRibbonButtonDtpTools,
                    Properties.Resources.Tool_DtpTools_Title,
                    Properties.Resources.Tool_DtpTools_Tooltip);

                // RibbonGroup (Track changes)
                this.adxRibbonGroupTrackChanges.Caption = Properties.Resources.Ribbon_GroupTitle_TrackChanges;

                AdxHelpers.LocalizeRibbonButton(
                    this.ttRibbonButtonRevisionTool,
                    Properties.Resources.Tool_WordRevAssistant_Title,
                    Properties.Resources.Tool_WordRevAssistant_Tooltip);

                // RibbonGroup (Doc Processing)
                this.adxRibbonGroupDocProcessing.Caption = Properties.Resources.Ribbon_GroupTitle_DocProcessing;

                AdxHelpers.LocalizeRibbonButton(
                    this.ttRibbonButtonBatchProcess,
                    Properties.Resources.Tool_BatchTool_Title,
                    Properties.Resources.Tool_BatchTool_Tooltip);
                AdxHelpers.LocalizeRibbonButton(
                    this.ttRibbonButtonAuthorAnonymizer,
                    Properties.Resources.Tool_AuthorAnonymizer_Title,
                    Properties.Resources.Tool_AuthorAnonymizer_Tooltip);
                
                // RibbonGroup (Dual language)
                this.adxRibbonGroupDualLang.Caption = Properties.Resources.Ribbon_GroupTitle_DualLanguage;
                AdxHelpers.LocalizeRibbonButton(
                    this.ttRibbonButtonDualLangAssistant,
                    Properties.Resources.Tool_DualLanguageAssistant_Title_Short,
                    Properties.Resources.Tool_DualLanguageAssistant_Tooltip);


                // RibbonGroup (Misc)
                this.adxRibbonGroupMiscTools.Caption = Properties.Resources.Ribbon_GroupTitle_Misc;

                AdxHelpers.LocalizeRibbonButton(
                    this.ttRibbonButtonFindSelection,
                    Properties.Resources.Tool_SelectionFinder_Title,
                    Properties.Resources.Tool_SelectionFinder_Tooltip);

                // RibbonGroup (Help)
                this.adxRibbonGroupHelp.Caption = Properties.Resources.Ribbon_GroupTitle_More;
                AdxHelpers.LocalizeRibbonButton(
                    this.ttRibbonButtonAbout,
                    Properties.Resources.About_Title,
                    Properties.Resources.About_Tooltip);
                AdxHelpers.LocalizeRibbonButton(
                    this.ttRibbonButtonConfig,
                    Properties.Resources.Configure_Title,
                    Properties.Resources.Configure_Tooltip);

                // COMMAND BARS LABELS
                // JaldeNia commandBar
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxCmdBarButtonHideUnhide,
                    Properties.Resources.Tool_HideUnhide_Title,
                    Properties.Resources.Tool_HideUnhide_Tooltip);
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxCmdBarButtonWordMultipleReplace,
                    Properties.Resources.Tool_MultipleReplace_Title,
                    Properties.Resources.Tool_MultipleReplace_Tooltip);
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxCmdBarButtonWordSymbolizer,
                    Properties.Resources.Tool_Symbolizer_Title,
                    Properties.Resources.Tool_Symbolizer_Tooltip);
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxCmdBarButtonHighlightingTool,
                    Properties.Resources.Tool_HighlightingTool_Title,
                    Properties.Resources.Tool_HighlightingTool_Tooltip);
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxCmdBarButtonDtpTools,
                    Properties.Resources.Tool_DtpTools_Title,
                    Properties.Resources.Tool_DtpTools_Tooltip);
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxCmdBarButtonRevAssistant,
                    Properties.Resources.Tool_WordRevAssistant_Title,
                    Properties.Resources.Tool_WordRevAssistant_Tooltip);
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxCmdBarButtonWordPreflightChecker,
                    Properties.Resources.Tool_PreflightChecker_Title,
                    Properties.Resources.Tool_PreflightChecker_Tooltip);
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxCmdBarButtonBatchProcessing,
                    Properties.Resources.Tool_BatchTool_Title,
                    Properties.Resources.Tool_BatchTool_Tooltip);
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxCmdBarButtonAuthorAnonymizer,
                    Properties.Resources.Tool_AuthorAnonymizer_Title,
                    Properties.Resources.Tool_AuthorAnonymizer_Tooltip);
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxCmdBarButtonDualLangAssistant,
                    Properties.Resources.Tool_DualLanguageAssistant_Title_Short,
                    Properties.Resources.Tool_DualLanguageAssistant_Tooltip);
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxCmdBarButtonAbout,
                    Properties.Resources.About_Title,
                    Properties.Resources.About_Tooltip);
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxCmdBarButtonConfigure,
                    Properties.Resources.Configure_Title,
                    Properties.Resources.Configure_Tooltip);

                this.adxCmdBarPopupMiscTools.Caption = Properties.Resources.Ribbon_GroupTitle_Misc;
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxCmdBarButtonFindSelection,
                    Properties.Resources.Tool_SelectionFinder_Title,
                    Properties.Resources.Tool_SelectionFinder_Tooltip);

                // Menu bar
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxMenuButtonHideUnhide,
                    Properties.Resources.Tool_HideUnhide_Title,
                    Properties.Resources.Tool_HideUnhide_Tooltip);
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxMenuButtonWordMultipleReplace,
                    Properties.Resources.Tool_MultipleReplace_Title,
                    Properties.Resources.Tool_MultipleReplace_Tooltip);
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxMenuButtonWordSymbolizer,
                    Properties.Resources.Tool_Symbolizer_Title,
                    Properties.Resources.Tool_Symbolizer_Tooltip);
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxMenuButtonHighlightingTool,
                    Properties.Resources.Tool_HighlightingTool_Title,
                    Properties.Resources.Tool_HighlightingTool_Tooltip);
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxMenuButtonDtpTools,
                    Properties.Resources.Tool_DtpTools_Title,
                    Properties.Resources.Tool_DtpTools_Tooltip);
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxMenuButtonRevAssistant,
                    Properties.Resources.Tool_WordRevAssistant_Title,
                    Properties.Resources.Tool_WordRevAssistant_Tooltip);
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxMenuButtonWordPreflightChecker,
                    Properties.Resources.Tool_PreflightChecker_Title,
                    Properties.Resources.Tool_PreflightChecker_Tooltip);
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxMenuButtonBatchProcessing,
                    Properties.Resources.Tool_BatchTool_Title,
                    Properties.Resources.Tool_BatchTool_Tooltip);
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxMenuButtonAuthorAnonymizer,
                    Properties.Resources.Tool_AuthorAnonymizer_Title,
                    Properties.Resources.Tool_AuthorAnonymizer_Tooltip);
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxMenuButtonDualLangAssistant,
                    Properties.Resources.Tool_DualLanguageAssistant_Title,
                    Properties.Resources.Tool_DualLanguageAssistant_Tooltip);
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxMenuButtonAbout,
                    Properties.Resources.About_Title,
                    Properties.Resources.About_Tooltip);
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxMenuButtonConfigure,
                    Properties.Resources.Configure_Title,
                    Properties.Resources.Configure_Tooltip);
                AdxHelpers.LocalizeCommandBarButton(
                    this.adxMenuButtonFindSelection,
                    Properties.Resources.Tool_SelectionFinder_Title,
                    Properties.Resources.Tool_SelectionFinder_Tooltip);

            }
            catch (Exception) // Do not propagate cosmetic exceptions
            {
#if DEBUG
                System.Diagnostics.Debugger.Break();
#endif
            }
        }

        public static AddinModule CurrentInstance
        {
            get
            {
                return ADXAddinModule.CurrentInstance as AddinModule;
            }
        }

        public Word._Application WordApp
        {
            get { return this.HostApplication as Word._Application; }
        }

        public override System.ComponentModel.IContainer GetContainer()
        {
            if (this.components == null)
            {
                this.components = new System.ComponentModel.Container();
            }
            return this.components;
        }

        [System.Runtime.InteropServices.ComRegisterFunction()]
        public static void AddinRegister(Type t)
        {
            ADXAddinModule.ADXRegister(t);
        }

        [System.Runtime.InteropServices.ComUnregisterFunction()]
        public static void AddinUnregister(Type t)
        {
            ADXAddinModule.ADXUnregister(t);
        }

        public override void UninstallControls()
        {
            base.UninstallControls();
        }

        #region AddinCallableMethods

        public void About()
        {
            this.OpenAboutDialogue();
        }
        public void ProcessMultipleDocuments()
        {
            this.OpenBatchTool();
        }
        public void AuthorAnonymizer()
        {
            if (!AppHelpers.IsFeatureAvailable(AppFeature.FullVersion))
                return;

            this.OpenAuthorAnonymizer();
            LatestUpdatesNotifier.Instance.CheckForUpdates(false);
        }
        public void HideUnhide()
        {
            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.HideUnhideToolWord), this, true, _minPanelWidth);
                LatestUpdatesNotifier.Instance.CheckForUpdates(false);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        public void HighlightingTool()
        {
            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.HighlightingToolWord), this, true, _minPanelWidth);
                LatestUpdatesNotifier.Instance.CheckForUpdates(false);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        public void MultipleFindReplace()
        {
            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.MultipleReplaceWord), this, true, _minPanelWidth);
                LatestUpdatesNotifier.Instance.CheckForUpdates(false);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        public void TypographyTool()
        {
            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.SymbolizerToolWord), this, true, _minPanelWidth);
                LatestUpdatesNotifier.Instance.CheckForUpdates(false);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        public void DtpTools()
        {
            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.DtpToolsWord), this, true, _minPanelWidth);
                LatestUpdatesNotifier.Instance.CheckForUpdates(false);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }

        }

        public void TrackedChangesAssistant()
        {
            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.RevAssistantWord), this, true, _minPanelWidth);
                LatestUpdatesNotifier.Instance.CheckForUpdates(false);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        public void PreflightChecker()
        {
            if (!AppHelpers.IsFeatureAvailable(AppFeature.FullVersion))
                return;

            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.PreflightCheckerWord), this, true, _minPanelWidth);
                LatestUpdatesNotifier.Instance.CheckForUpdates(false);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        public void DualLanguageAssistant()
        {
            if (!AppHelpers.IsFeatureAvailable(AppFeature.FullVersion))
                return;

            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.DualLangAssistantWord), this, true, _minPanelWidth);
                LatestUpdatesNotifier.Instance.CheckForUpdates(false);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        public void FindSelection()
        {
            try
            {
                var selectionFinder = new WordSelectionFinder
                {
                    BlinkingDelay = 400, // 400ms*3 ~= 1.2sec
                    BlinkingRepetitions = 3,
                    RangeWidthPoints = 30
                };
                selectionFinder.FindSelection((Word.Application)this.WordApp);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        #endregion AddinCallableMethods

        #region AddinPrivateMethods

        private ADXWordTaskPanesCollectionItem GetTaskPaneCollectionItem(AppTool tool)
        {
            switch (tool)
            {
                case AppTool.HideUnhideToolWord:
                    return _adxWordTaskPanesCollectionItem1;
                case AppTool.HighlightingToolWord:
                    return _adxWordTaskPanesCollectionItem2;
                case AppTool.MultipleReplaceWord:
                    return _adxWordTaskPanesCollectionItem3;
                case AppTool.SymbolizerToolWord:
                    return _adxWordTaskPanesCollectionItem4;
                case AppTool.DtpToolsWord:
                    return _adxWordTaskPanesCollectionItem5;
                case AppTool.RevAssistantWord:
                    return _adxWordTaskPanesCollectionItem6;
                case AppTool.PreflightCheckerWord:
                    return _adxWordTaskPanesCollectionItem7;
                case AppTool.DualLangAssistantWord:
                    return _adxWordTaskPanesCollectionItem8;
                default:
                    throw new ArgumentOutOfRangeException("tool");
            }
        }

        private void HideVersionDependentTools()
        {
            // Every v2 tool to hide of disable in v1
            bool preflightChecker = false;
            bool authorAnonymizer = false;
            bool dualLangGroup = false;
            bool showConfig = false;
            

            if (AppHelpers.GetVersionMajor() >= 2)
            {
                preflightChecker = true;
                authorAnonymizer = true;
                dualLangGroup = true;
                showConfig = true;
            }

            // Ribbon bar
            ttRibbonButtonWordPreflightChecker.Visible = preflightChecker;
            this.adxCmdBarButtonWordPreflightChecker.Visible = preflightChecker;
            this.adxMenuButtonWordPreflightChecker.Visible = preflightChecker;
            ttRibbonButtonAuthorAnonymizer.Visible = authorAnonymizer;
            this.adxCmdBarButtonAuthorAnonymizer.Visible = authorAnonymizer;
            this.adxMenuButtonAuthorAnonymizer.Visible = authorAnonymizer;

            // Dual Language group
            adxRibbonGroupDualLang.Visible = dualLangGroup;
            ttRibbonButtonDualLangAssistant.Visible = dualLangGroup;
            this.adxCmdBarButtonDualLangAssistant.Visible = dualLangGroup;
            this.adxMenuButtonDualLangAssistant.Visible = dualLangGroup;

            // Configuration
            ttRibbonButtonConfig.Visible = showConfig;
            this.adxCmdBarButtonConfigure.Visible = showConfig;
            this.adxMenuButtonConfigure.Visible = showConfig;
        }

        private void OnOfficeColorSchemeChanged(object sender, OfficeColorScheme theme)
        {
            // Propagate the Office theme only to loaded tools.
            foreach (var item in this.adxWordTaskPanesManager1.Items)
            {
                var taskPaneCollectionItem = item as ADXWordTaskPanesCollectionItem;
                if (taskPaneCollectionItem != null)
                {
                    var taskPaneInstance = taskPaneCollectionItem.CurrentTaskPaneInstance as ITaskPaneColorUpdate;
                    if (taskPaneInstance != null)
                    {
                        taskPaneInstance.Update(theme);
                    }
                }
            }
        }

        private void AllocateShortcuts()
        {
            // The first slots are used by the task-pane shortcuts, the remaining ones
            // are preallocated for the built-in shortcuts.
            _shortcuts = new List<ADXKeyboardShortcut>(AllocatedShortcutCount);
            for (int i = 0; i < AllocatedShortcutCount; i++)
            {
                var shortcut = new ADXKeyboardShortcut(this.GetContainer());
                if (i < FirstBuiltInShortcutIndex)
                {
                    shortcut.Action += OnAdxKeyboardShortcutAction;
                }
                shortcut.ShortcutText = "";
                shortcut.SupportedApps = ADXOfficeHostApp.ohaWord;
                shortcut.Enabled = false;
                _shortcuts.Add(shortcut);
            }
        }

        private void UpdateToolPaneShortcuts(AppTool toolId, bool isActive)
        {
            if (isActive)
            {
                this.UnregisterAllShortcuts();
                this.RegisterToolPaneShortcuts(toolId);
                return;
            }
            this.UnregisterAllShortcuts();
        }

        private void UnregisterAllShortcuts()
        {
            if (_lastSetShortcutIndex < 0)
            {
                return;
            }

            for (int i = 0; i < FirstBuiltInShortcutIndex; i++)
            {
                _shortcuts[i].Enabled = false;
            }
            _lastSetShortcutIndex = -1;
            this.HandleShortcuts = _builtInShortcutManager.HasActiveShortcuts();
            if (_shortcutBindings != null)
            {
                _shortcutBindings.Clear();
            }
        }

        private void RegisterToolPaneShortcuts(AppTool toolId)
        {
            bool fallbackProtected = false;
            this.HandleShortcuts = false;

            var tools = toolId == AppTool.None ? _shortcutEnabledTools : new[] { toolId };
            foreach (AppTool tool in tools)
            {
                var collectionItem = this.GetTaskPaneCollectionItem(tool);
                if (!collectionItem.Enabled)
                    continue;

                var taskPaneInstance = collectionItem.CurrentTaskPaneInstance;
                if (taskPaneInstance == null || !taskPaneInstance.Visible || !taskPaneInstance.Active)
                    continue;

                var commandManager = taskPaneInstance as ITaskPaneCommandManager;
                if (commandManager == null)
                    continue;

                fallbackProtected = true;
                var commands = commandManager.GetCommands();
                if (commands == null)
                    break;

                var registeredHotKeys = new HashSet<HotKey>();
                foreach (ITaskPaneCommand command in commands)
                {
                    if (command.HotKey.IsEmpty || registeredHotKeys.Contains(command.HotKey))
                        continue;

                    registeredHotKeys.Add(command.HotKey);
                    string hotKeyText = command.HotKey.ToPersistableString();
                    if (_lastSetShortcutIndex < 0)
                    {
                        _lastSetShortcutIndex = FirstToolPaneShortcutIndex;
                    }
                    else
                    {
                        _lastSetShortcutIndex++;
                    }
                    if (_lastSetShortcutIndex >= FirstBuiltInShortcutIndex)
                        break;

                    _shortcuts[_lastSetShortcutIndex].ShortcutText = hotKeyText;
                    _shortcuts[_lastSetShortcutIndex].SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaWord;
                    _shortcuts[_lastSetShortcutIndex].Enabled = true;

                    if (_shortcutBindings == null)
                    {
                        _shortcutBindings = new List<AppToolShortcutBinding>();
                    }
                    _shortcutBindings.Add(new AppToolShortcutBinding(
                        tool,
                        _shortcuts[_lastSetShortcutIndex],
                        command));
                }
                break;
            }

            if (fallbackProtected)
            {
                this.HandleShortcuts = true;
                return;
            }

            this.HandleShortcuts = _builtInShortcutManager.HasActiveShortcuts();
        }



        private void OnBuiltInShortcutFired(object sender, BuiltInShortcutFiredEventArgs e)
        {
            if (e.Shortcut.Command == BuiltInShortcutCommand.FocusActiveToolPanel)
            {
                this.FocusActiveTaskPane();
            }
        }

        private void FocusActiveTaskPane()
        {
            foreach (var item in this.adxWordTaskPanesManager1.Items)
            {
                var collectionItem = item as ADXWordTaskPanesCollectionItem;
                if (collectionItem == null || !collectionItem.Enabled)
                    continue;

                var taskPaneInstance = collectionItem.CurrentTaskPaneInstance;
                if (taskPaneInstance == null || !taskPaneInstance.Visible || !taskPaneInstance.Active)
                    continue;

                taskPaneInstance.Focus();
                return;
            }
        }

        private void OnAdxKeyboardShortcutAction(object sender)
        {
            if (_shortcutBindings == null)
            {
                return;
            }
            var shortcut = sender as AddinExpress.MSO.ADXKeyboardShortcut;
            if (shortcut == null)
            {
                return;
            }
            var binding = _shortcutBindings.FirstOrDefault(
                b => ReferenceEquals(b.Shortcut, shortcut));
            if (binding == null)
            {
                return;
            }
            var command = binding.ToolCommand;
            if (command == null)
            {
                return;
            }
            if (binding.Shortcut.ShortcutText != command.HotKey.ToPersistableString())
            {
                return;
            }

            var collectionItem = GetTaskPaneCollectionItem(binding.Tool);
            if (WordHelpers.IsWordDocumentFocused(this.HostApplication as Word.Application) ||
                AdxHelpers.IsTaskPaneFocused(collectionItem, this))
            {
                var commandManager = collectionItem.CurrentTaskPaneInstance as ITaskPaneCommandManager;
                if (commandManager != null)
                {
                    commandManager.RunCommand(command);
                }
            }
            else
            {
                // Pass the keystroke on to the focused window without handling it again here.
                string sendKeysCode = command.HotKey.GetSendKeysCode();
                if (string.IsNullOrEmpty(sendKeysCode))
                {
                    return;
                }

                try
                {
                    this.HandleShortcuts = false;
                    SendKeys.SendWait(sendKeysCode);
                }
                finally
                {
                    this.HandleShortcuts = true;
                }
            }
        }

        private void OnRibbonButtonHideUnhidePropertyChangingImpl(ADXRibbonPropertyChangingEventArgs e)
        {
            if (e.PropertyType == ADXRibbonControlPropertyType.ribCPressed)
            {
                var wtp = this.GetTaskPaneCollectionItem(AppTool.HideUnhideToolWord);
                if (!wtp.Enabled)
                {
                    e.Value = false;
                    return;
                }
                var wtpInstance = wtp.CurrentTaskPaneInstance as HideUnhideWizardTaskPane;
                if (wtpInstance == null)
                {
                    e.Value = false;
                    return;
                }
                e.Value = wtpInstance.IsPaneVisible;
            }
        }

        private void OnRibbonButtonHighlightingToolPropertyChangingImpl(ADXRibbonPropertyChangingEventArgs e)
        {
            if (e.PropertyType == ADXRibbonControlPropertyType.ribCPressed)
            {
                var wtp = this.GetTaskPaneCollectionItem(AppTool.HighlightingToolWord);
                if (!wtp.Enabled)
                {
                    e.Value = false;
                    return;
                }
                var wtpInstance = wtp.CurrentTaskPaneInstance as HighlightingToolTaskPane;
                if (wtpInstance == null)
                {
                    e.Value = false;
                    return;
                }
                e.Value = wtpInstance.IsPaneVisible;
            }
        }

        private void OnRibbonButtonWordMultipleReplacePropertyChangingImpl(ADXRibbonPropertyChangingEventArgs e)
        {
            if (e.PropertyType == ADXRibbonControlPropertyType.ribCPressed)
            {
                var wtp = this.GetTaskPaneCollectionItem(AppTool.MultipleReplaceWord);
                if (!wtp.Enabled)
                {
                    e.Value = false;
                    return;
                }
                var wtpInstance = wtp.CurrentTaskPaneInstance as WordMultipleReplaceTaskPane;
                if (wtpInstance == null)
                {
                    e.Value = false;
                    return;
                }
                e.Value = wtpInstance.IsPaneVisible;
            }
        }

        private void OnRibbonButtonWordSymbolizerPropertyChangingImpl(ADXRibbonPropertyChangingEventArgs e)
        {
            if (e.PropertyType == ADXRibbonControlPropertyType.ribCPressed)
            {
                var wtp = this.GetTaskPaneCollectionItem(AppTool.SymbolizerToolWord);
                if (!wtp.Enabled)
                {
                    e.Value = false;
                    return;
                }
                var wtpInstance = wtp.CurrentTaskPaneInstance as WordSymbolizerTaskPane;
                if (wtpInstance == null)
                {
                    e.Value = false;
                    return;
                }
                e.Value = wtpInstance.IsPaneVisible;
            }
        }

        private void OnRibbonButtonWordDtpToolsPropertyChangingImpl(ADXRibbonPropertyChangingEventArgs e)
        {
            if (e.PropertyType == ADXRibbonControlPropertyType.ribCPressed)
            {
                var wtp = this.GetTaskPaneCollectionItem(AppTool.DtpToolsWord);
                if (!wtp.Enabled)
                {
                    e.Value = false;
                    return;
                }
                var wtpInstance = wtp.CurrentTaskPaneInstance as DtpToolsTaskPane;
                if (wtpInstance == null)
                {
                    e.Value = false;
                    return;
                }
                e.Value = wtpInstance.IsPaneVisible;
            }
        }

        private void OnRibbonButtonWordRevAssistantPropertyChangingImpl(ADXRibbonPropertyChangingEventArgs e)
        {
            if (e.PropertyType == ADXRibbonControlPropertyType.ribCPressed)
            {
                var wtp = this.GetTaskPaneCollectionItem(AppTool.RevAssistantWord);
                if (!wtp.Enabled)
                {
                    e.Value = false;
                    return;
                }
                var wtpInstance = wtp.CurrentTaskPaneInstance as WordRevAssistantTaskPane;
                if (wtpInstance == null)
                {
                    e.Value = false;
                    return;
                }
                e.Value = wtpInstance.IsPaneVisible;
            }
        }

        private void OnRibbonButtonWordPreflightCheckerPropertyChangingImpl(ADXRibbonPropertyChangingEventArgs e)
        {
            if (e.PropertyType == ADXRibbonControlPropertyType.ribCPressed)
            {
                var wtp = this.GetTaskPaneCollectionItem(AppTool.PreflightCheckerWord);
                if (!wtp.Enabled)
                {
                    e.Value = false;
                    return;
                }
                var wtpInstance = wtp.CurrentTaskPaneInstance as WordPreflightCheckerTaskPane;
                if (wtpInstance == null)
                {
                    e.Value = false;
                    return;
                }
                e.Value = wtpInstance.IsPaneVisible;
            }

        }

        private void OnRibbonButtonWordDualLangAssistantPropertyChangingImpl(ADXRibbonPropertyChangingEventArgs e)
        {
            if (e.PropertyType == ADXRibbonControlPropertyType.ribCPressed)
            {
                var wtp = this.GetTaskPaneCollectionItem(AppTool.DualLangAssistantWord);
                if (!wtp.Enabled)
                {
                    e.Value = false;
                    return;
                }
                var wtpInstance = wtp.CurrentTaskPaneInstance as WordDualLanguageAssistantTaskPane;
                if (wtpInstance == null)
                {
                    e.Value = false;
                    return;
                }
                e.Value = wtpInstance.IsPaneVisible;
            }

        }

        private void OpenBatchTool()
        {
            DpiAwareness.SetCorrectThreadDpiAwarenessContext();
            DialogueOpener.OpenBatchTool(LicensedToolHostApplication.Word, this.WordApp);
        }

        private void OpenOptionsWindow()
        {
            DpiAwareness.SetCorrectThreadDpiAwarenessContext();
            DialogueOpener.OpenOptionsWindow(this.WordApp, _builtInShortcutManager);
        }

        private void OpenAuthorAnonymizer()
        {
            if (!LicenseValidator.Instance.Validate(new AuthorAnonymizerWord()))
                return;

            DpiAwareness.SetCorrectThreadDpiAwarenessContext();
            DialogueOpener.OpenAuthorAnonymizerTool(this.WordApp);
        }

        [System.Diagnostics.Conditional("DEBUG")]
        private void TestRoutines()
        {
            var testsForm = new TestsForm4();
            testsForm.ShowDialog();
            testsForm.Dispose();
        }

        private void OpenAboutDialogue()
        {
            DpiAwareness.SetCorrectThreadDpiAwarenessContext();
            var aboutForm = new AboutBox();

            // Set current Word window as owner
            var curWordWindow = WordHelpers.GetActiveWordWindowHandle(this.WordApp as Word.Application);
            aboutForm.ParentApplicationWindowHandle = curWordWindow;

            aboutForm.ShowDialog();
            aboutForm.Dispose();
        }

        private void OnDocumentChangeImpl()
        {
            bool shortcutsUpdated = false;
            foreach (var tool in _shortcutEnabledTools)
            {
                var collectionItem = this.GetTaskPaneCollectionItem(tool);
                if (AdxHelpers.IsTaskPaneActive(collectionItem, this))
                {
                    this.UpdateToolPaneShortcuts(tool, true);
                    shortcutsUpdated = true;
                    break;
                }
            }
            if (!shortcutsUpdated)
            {
                this.UnregisterAllShortcuts();
            }
        }

        private void OnDocumentBeforeCloseImpl(ADXHostBeforeActionEventArgs e)
        {
            var doc = e.HostObject as Word.Document;
            if (doc != null)
            {
                if (DocumentProgressRegistrar.Instance.IsRegistered(WordHelpers.GetFullDocumentPath(doc)))
                {
                    if (System.Windows.Forms.MessageBox.Show(
                        Properties.Resources.Warning_ClosedDocumentInProgress,
                        Properties.Resources.AppTitle,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning) == DialogResult.No)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        #endregion AddinPrivateMethods

        #region ADX Events

        private void OnAddinInitialize(object sender, EventArgs eventArgs)
        {
            // This localizes all ribbon button labels and their attached tooltip
            LocalizeUi();
            _builtInShortcutManager = new BuiltInShortcutManager(this);
            _builtInShortcutManager.BuiltInShortcutFired += OnBuiltInShortcutFired;
            this.HandleShortcuts = _builtInShortcutManager.HasActiveShortcuts();
        }

        #region Ribbon


        void OnRibbonButtonFindSelectionClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            this.FindSelection();
        }

        void OnRibbonButtonAuthorAnonymizerClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            try
            {
                this.OpenAuthorAnonymizer();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        void OnRibbonButtonBatchToolClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            try
            {
                this.OpenBatchTool();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        void OnRibbonButtonHideUnhideClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.HideUnhideToolWord), this, pressed, _minPanelWidth);
                if (pressed)
                {
                    LatestUpdatesNotifier.Instance.CheckForUpdates(false);
                }
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        void OnRibbonButtonHighlightingToolClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.HighlightingToolWord), this, pressed, _minPanelWidth);
                if (pressed)
                {
                    LatestUpdatesNotifier.Instance.CheckForUpdates(false);
                }
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        void OnRibbonButtonWordMultipleReplaceClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.MultipleReplaceWord), this, pressed, _minPanelWidth);
                if (pressed)
                {
                    LatestUpdatesNotifier.Instance.CheckForUpdates(false);
                }
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        void OnRibbonButtonWordSymbolizerClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.SymbolizerToolWord), this, pressed, _minPanelWidth);
                if (pressed)
                {
                    LatestUpdatesNotifier.Instance.CheckForUpdates(false);
                }
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        void OnRibbonButtonWordDtpToolsClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.DtpToolsWord), this, pressed, _minPanelWidth);
                if (pressed)
                {
                    LatestUpdatesNotifier.Instance.CheckForUpdates(false);
                }
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        void OnRibbonButtonWordRevAssistantClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.RevAssistantWord), this, pressed, _minPanelWidth);
                if (pressed)
                {
                    LatestUpdatesNotifier.Instance.CheckForUpdates(false);
                }
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        void OnRibbonButtonWordPreflightCheckerClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.PreflightCheckerWord), this, pressed, _minPanelWidth);
                if (pressed)
                {
                    LatestUpdatesNotifier.Instance.CheckForUpdates(false);
                }
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        void OnRibbonButtonWordDualLangAssistantClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.DualLangAssistantWord), this, pressed, _minPanelWidth);
                if (pressed)
                {
                    LatestUpdatesNotifier.Instance.CheckForUpdates(false);
                }
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        void OnRibbonButtonAboutClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            try
            {
                this.OpenAboutDialogue();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        void OnRibbonButtonConfigureClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            try
            {
                this.OpenOptionsWindow();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        #endregion Ribbon

        #region Menu and Command bars

        void OnCommandBarButtonAuthorAnonymizerClick(object sender)
        {
            try
            {
                this.OpenAuthorAnonymizer();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        void OnCommandBarButtonFindSelectionClick(object sender)
        {
            this.FindSelection();
        }
        void OnCommandBarButtonBatchToolClick(object sender)
        {
            try
            {
                this.OpenBatchTool();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        void OnCommandBarButtonHideUnhideClick(object sender)
        {
            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.HideUnhideToolWord), this, true, _minPanelWidth);
                LatestUpdatesNotifier.Instance.CheckForUpdates(false);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        void OnCommandBarButtonHighlightingToolClick(object sender)
        {
            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.HighlightingToolWord), this, true, _minPanelWidth);
                LatestUpdatesNotifier.Instance.CheckForUpdates(false);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        void OnCommandBarButtonWordMultipleReplaceClick(object sender)
        {
            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.MultipleReplaceWord), this, true, _minPanelWidth);
                LatestUpdatesNotifier.Instance.CheckForUpdates(false);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        void OnCommandBarButtonWordSymbolizerClick(object sender)
        {
            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.SymbolizerToolWord), this, true, _minPanelWidth);
                LatestUpdatesNotifier.Instance.CheckForUpdates(false);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        void OnCommandBarButtonWordDtpToolsClick(object sender)
        {
            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.DtpToolsWord), this, true, _minPanelWidth);
                LatestUpdatesNotifier.Instance.CheckForUpdates(false);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        void OnCommandBarButtonWordRevAssistantClick(object sender)
        {
            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.RevAssistantWord), this, true, _minPanelWidth);
                LatestUpdatesNotifier.Instance.CheckForUpdates(false);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        void OnCommandBarButtonWordPreflightCheckerClick(object sender)
        {
            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.PreflightCheckerWord), this, true, _minPanelWidth);
                LatestUpdatesNotifier.Instance.CheckForUpdates(false);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        void OnCommandBarButtonWordDualLangAssistantClick(object sender)
        {
            try
            {
                AdxHelpers.ShowHideWordTaskPane(this.GetTaskPaneCollectionItem(AppTool.DualLangAssistantWord), this, true, _minPanelWidth);
                LatestUpdatesNotifier.Instance.CheckForUpdates(false);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        void OnCommandBarButtonAboutClick(object sender)
        {
            try
            {
                this.OpenAboutDialogue();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        void OnCommandBarButtonConfigureClick(object sender)
        {
            try
            {
                this.OpenOptionsWindow();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        #endregion Menu and Command bars

        #region Custom Ribbon

        private void OnRibbonButtonHideUnhidePropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {
            try
            {
                this.OnRibbonButtonHideUnhidePropertyChangingImpl(e);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnRibbonButtonHighlightingToolPropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {
            try
            {
                this.OnRibbonButtonHighlightingToolPropertyChangingImpl(e);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnRibbonButtonWordMultipleReplacePropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {
            try
            {
                this.OnRibbonButtonWordMultipleReplacePropertyChangingImpl(e);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnRibbonButtonWordSymbolizerPropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {
            try
            {
                this.OnRibbonButtonWordSymbolizerPropertyChangingImpl(e);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnRibbonButtonWordDtpToolsPropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {
            try
            {
                this.OnRibbonButtonWordDtpToolsPropertyChangingImpl(e);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnRibbonButtonWordRevAssistantPropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {
            try
            {
                this.OnRibbonButtonWordRevAssistantPropertyChangingImpl(e);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnRibbonButtonWordPreflightCheckerPropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {
            try
            {
                this.OnRibbonButtonWordPreflightCheckerPropertyChangingImpl(e);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnRibbonButtonWordDualLangAssistantPropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {
            try
            {
                this.OnRibbonButtonWordDualLangAssistantPropertyChangingImpl(e);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }
        #endregion Custom Ribbon

        #region init and close events

        void OnAddinStartupComplete(object sender, EventArgs e)
        {
        }

        private void OnDocumentBeforeClose(object sender, AddinExpress.MSO.ADXHostBeforeActionEventArgs e)
        {
            try
            {
                this.OnDocumentBeforeCloseImpl(e);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnDocumentChange(object sender, EventArgs e)
        {
            try
            {
                this.OnDocumentChangeImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        #endregion init and close events

        #region Ribbon interface implementation

        private void RibbonLoaded(object sender, AddinExpress.MSO.IRibbonUI ribbon)
        {
            _ribbonUI = ribbon;
        }

        #endregion Ribbon interface implementation

        #endregion ADX Events

        #region Errors Handling

        void AddinOnError(AddinExpress.MSO.ADXErrorEventArgs e)
        {
            if (e.ADXError != null)
            {
                AppExceptionHandler.HandleException(e.ADXError);
                e.Handled = true;
            }
        }

        void OnTaskPaneManagerError(object sender, AddinExpress.WD.ADXErrorEventArgs e)
        {
            if (e.Exception != null)
            {
                AppExceptionHandler.HandleException(e.Exception);
                e.Handled = true;
            }
        }

        #endregion Errors Handling

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region AddinExpress MSO Generated Code Region (ADX Add-in), BEGIN

        private System.ComponentModel.IContainer components;
        private AddinExpress.WD.ADXWordTaskPanesManager adxWordTaskPanesManager1;
        private AddinExpress.WD.ADXWordTaskPanesCollectionItem _adxWordTaskPanesCollectionItem1;
        private AddinExpress.MSO.ADXRibbonTab adxRibbonTab1;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupCAT;
        private AddinExpress.MSO.ADXRibbonBox adxRibbonBox1;
        private AddinExpress.MSO.ADXRibbonButton ttRibbonButtonHideUnhide;
        private AddinExpress.MSO.ADXWordAppEvents adxWordAppEvents1;
        private System.Windows.Forms.ImageList imageList1;
        private AddinExpress.MSO.ADXCommandBar adxCommandBar1;
        private AddinExpress.MSO.ADXCommandBarButton adxCmdBarButtonHideUnhide;
        private AddinExpress.MSO.ADXMainMenu adxMainMenu1;
        private AddinExpress.MSO.ADXCommandBarPopup adxMenuBarPopupJaldeNia;
        private AddinExpress.MSO.ADXCommandBarButton adxMenuButtonHideUnhide;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupQA;
        private AddinExpress.MSO.ADXRibbonBox adxRibbonBox2;
        private AddinExpress.MSO.ADXRibbonButton ttRibbonButtonHighlightTool;
        private AddinExpress.WD.ADXWordTaskPanesCollectionItem _adxWordTaskPanesCollectionItem2;
        private AddinExpress.MSO.ADXCommandBarButton adxCmdBarButtonHighlightingTool;
        private AddinExpress.MSO.ADXCommandBarButton adxMenuButtonHighlightingTool;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupHelp;
        private AddinExpress.MSO.ADXRibbonBox adxRibbonBox3;
        private AddinExpress.MSO.ADXRibbonButton ttRibbonButtonAbout;
        private AddinExpress.MSO.ADXCommandBarButton adxCmdBarButtonAbout;
        private AddinExpress.MSO.ADXCommandBarButton adxMenuButtonAbout;
        private AddinExpress.MSO.ADXRibbonButton ttRibbonButtonWordMultipleReplace;
        private AddinExpress.WD.ADXWordTaskPanesCollectionItem _adxWordTaskPanesCollectionItem3;
        private AddinExpress.MSO.ADXCommandBarButton adxCmdBarButtonWordMultipleReplace;
        private AddinExpress.MSO.ADXCommandBarButton adxMenuButtonWordMultipleReplace;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupMiscTools;
        private AddinExpress.MSO.ADXRibbonBox adxRibbonBox4;
        private AddinExpress.MSO.ADXRibbonButton ttRibbonButtonFindSelection;
        private AddinExpress.MSO.ADXCommandBarPopup adxCmdBarPopupMiscTools;
        private AddinExpress.MSO.ADXCommandBarButton adxCmdBarButtonFindSelection;
        private AddinExpress.MSO.ADXCommandBarButton adxMenuButtonFindSelection;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupDocProcessing;
        private AddinExpress.MSO.ADXRibbonBox adxRibbonBox5;
        private AddinExpress.MSO.ADXRibbonButton ttRibbonButtonBatchProcess;
        private AddinExpress.MSO.ADXCommandBarButton adxCmdBarButtonBatchProcessing;
        private AddinExpress.MSO.ADXCommandBarButton adxMenuButtonBatchProcessing;
        private AddinExpress.MSO.ADXRibbonButton ttRibbonButtonWordSymbolizer;
        private AddinExpress.WD.ADXWordTaskPanesCollectionItem _adxWordTaskPanesCollectionItem4;
        private AddinExpress.MSO.ADXCommandBarButton adxCmdBarButtonWordSymbolizer;
        private AddinExpress.MSO.ADXCommandBarButton adxMenuButtonWordSymbolizer;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupDtp;
        private AddinExpress.MSO.ADXRibbonBox adxRibbonBox6;
        private AddinExpress.MSO.ADXRibbonButton ttRibbonButtonDtpTools;
        private AddinExpress.WD.ADXWordTaskPanesCollectionItem _adxWordTaskPanesCollectionItem5;
        private AddinExpress.MSO.ADXCommandBarButton adxCmdBarButtonDtpTools;
        private AddinExpress.MSO.ADXCommandBarButton adxMenuButtonDtpTools;
        private AddinExpress.WD.ADXWordTaskPanesCollectionItem _adxWordTaskPanesCollectionItem6;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupTrackChanges;
        private AddinExpress.MSO.ADXRibbonBox adxRibbonBox7;
        private AddinExpress.MSO.ADXRibbonButton ttRibbonButtonRevisionTool;
        private AddinExpress.MSO.ADXCommandBarButton adxCmdBarButtonRevAssistant;
        private AddinExpress.MSO.ADXCommandBarButton adxMenuButtonRevAssistant;
        private AddinExpress.MSO.ADXRibbonButton ttRibbonButtonWordPreflightChecker;
        private AddinExpress.WD.ADXWordTaskPanesCollectionItem _adxWordTaskPanesCollectionItem7;
        private AddinExpress.MSO.ADXCommandBarButton adxCmdBarButtonWordPreflightChecker;
        private AddinExpress.MSO.ADXCommandBarButton adxMenuButtonWordPreflightChecker;
        private AddinExpress.MSO.ADXRibbonBox adxRibbonBox8;
        private AddinExpress.MSO.ADXRibbonButton ttRibbonButtonAuthorAnonymizer;
        private AddinExpress.MSO.ADXCommandBarButton adxCmdBarButtonAuthorAnonymizer;
        private AddinExpress.MSO.ADXCommandBarButton adxMenuButtonAuthorAnonymizer;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupDualLang;
        private AddinExpress.MSO.ADXRibbonBox adxRibbonBoxDualLang;
        private AddinExpress.MSO.ADXRibbonButton ttRibbonButtonDualLangAssistant;
        private AddinExpress.WD.ADXWordTaskPanesCollectionItem _adxWordTaskPanesCollectionItem8;
        private AddinExpress.MSO.ADXCommandBarButton adxCmdBarButtonDualLangAssistant;
        private AddinExpress.MSO.ADXCommandBarButton adxMenuButtonDualLangAssistant;
        private AddinExpress.MSO.ADXRibbonButton ttRibbonButtonConfig;
        private AddinExpress.MSO.ADXCommandBarButton adxCmdBarButtonConfigure;
        private AddinExpress.MSO.ADXCommandBarButton adxMenuButtonConfigure;

        //NOTE: The following procedure is required by the ADX Add-in Express
        //It can be modified using the ADX Add-in Express for MSO Add-ins Designer only
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(global::MinoVel.AddinModule));
            this.adxWordTaskPanesManager1 = new AddinExpress.WD.ADXWordTaskPanesManager(this.components);
            this._adxWordTaskPanesCollectionItem1 = new AddinExpress.WD.ADXWordTaskPanesCollectionItem(this.components);
            this._adxWordTaskPanesCollectionItem2 = new AddinExpress.WD.ADXWordTaskPanesCollectionItem(this.components);
            this._adxWordTaskPanesCollectionItem3 = new AddinExpress.WD.ADXWordTaskPanesCollectionItem(this.components);
            this._adxWordTaskPanesCollectionItem4 = new AddinExpress.WD.ADXWordTaskPanesCollectionItem(this.components);
            this._adxWordTaskPanesCollectionItem5 = new AddinExpress.WD.ADXWordTaskPanesCollectionItem(this.components);
            this._adxWordTaskPanesCollectionItem6 = new AddinExpress.WD.ADXWordTaskPanesCollectionItem(this.components);
            this._adxWordTaskPanesCollectionItem7 = new AddinExpress.WD.ADXWordTaskPanesCollectionItem(this.components);
            this._adxWordTaskPanesCollectionItem8 = new AddinExpress.WD.ADXWordTaskPanesCollectionItem(this.components);
            this.adxRibbonTab1 = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroupCAT = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonBox1 = new AddinExpress.MSO.ADXRibbonBox(this.components);
            this.ttRibbonButtonHideUnhide = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupQA = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonBox2 = new AddinExpress.MSO.ADXRibbonBox(this.components);
            this.ttRibbonButtonWordPreflightChecker = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.ttRibbonButtonWordMultipleReplace = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.ttRibbonButtonHighlightTool = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.ttRibbonButtonWordSymbolizer = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupDualLang = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonBoxDualLang = new AddinExpress.MSO.ADXRibbonBox(this.components);
            this.ttRibbonButtonDualLangAssistant = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupDtp = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonBox6 = new AddinExpress.MSO.ADXRibbonBox(this.components);
            this.ttRibbonButtonDtpTools = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupTrackChanges = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonBox7 = new AddinExpress.MSO.ADXRibbonBox(this.components);
            this.ttRibbonButtonRevisionTool = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupDocProcessing = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonBox5 = new AddinExpress.MSO.ADXRibbonBox(this.components);
            this.ttRibbonButtonBatchProcess = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonBox8 = new AddinExpress.MSO.ADXRibbonBox(this.components);
            this.ttRibbonButtonAuthorAnonymizer = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupMiscTools = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonBox4 = new AddinExpress.MSO.ADXRibbonBox(this.components);
            this.ttRibbonButtonFindSelection = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupHelp = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonBox3 = new AddinExpress.MSO.ADXRibbonBox(this.components);
            this.ttRibbonButtonConfig = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.ttRibbonButtonAbout = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxWordAppEvents1 = new AddinExpress.MSO.ADXWordAppEvents(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.adxCommandBar1 = new AddinExpress.MSO.ADXCommandBar(this.components);
            this.adxCmdBarButtonHideUnhide = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCmdBarButtonWordMultipleReplace = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCmdBarButtonWordPreflightChecker = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCmdBarButtonWordSymbolizer = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCmdBarButtonHighlightingTool = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCmdBarButtonDualLangAssistant = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCmdBarButtonDtpTools = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCmdBarButtonRevAssistant = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCmdBarButtonBatchProcessing = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCmdBarButtonAuthorAnonymizer = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCmdBarPopupMiscTools = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
            this.adxCmdBarButtonFindSelection = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCmdBarButtonConfigure = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxCmdBarButtonAbout = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxMainMenu1 = new AddinExpress.MSO.ADXMainMenu(this.components);
            this.adxMenuBarPopupJaldeNia = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
            this.adxMenuButtonHideUnhide = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxMenuButtonWordMultipleReplace = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxMenuButtonWordPreflightChecker = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxMenuButtonWordSymbolizer = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxMenuButtonHighlightingTool = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxMenuButtonDualLangAssistant = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxMenuButtonDtpTools = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxMenuButtonRevAssistant = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxMenuButtonBatchProcessing = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxMenuButtonAuthorAnonymizer = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxMenuButtonFindSelection = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxMenuButtonConfigure = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.adxMenuButtonAbout = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            // 
            // adxWordTaskPanesManager1
            // 
            this.adxWordTaskPanesManager1.Items.Add(this._adxWordTaskPanesCollectionItem1);
            this.adxWordTaskPanesManager1.Items.Add(this._adxWordTaskPanesCollectionItem2);
            this.adxWordTaskPanesManager1.Items.Add(this._adxWordTaskPanesCollectionItem3);
            this.adxWordTaskPanesManager1.Items.Add(this._adxWordTaskPanesCollectionItem4);
            this.adxWordTaskPanesManager1.Items.Add(this._adxWordTaskPanesCollectionItem5);
            this.adxWordTaskPanesManager1.Items.Add(this._adxWordTaskPanesCollectionItem6);
            this.adxWordTaskPanesManager1.Items.Add(this._adxWordTaskPanesCollectionItem7);
            this.adxWordTaskPanesManager1.Items.Add(this._adxWordTaskPanesCollectionItem8);
            this.adxWordTaskPanesManager1.ADXError += new AddinExpress.WD.ADXErrorEventHandler(this.OnTaskPaneManagerError);
            this.adxWordTaskPanesManager1.SetOwner(this);
            // 
            // _adxWordTaskPanesCollectionItem1
            // 
            this._adxWordTaskPanesCollectionItem1.AllowedDropPositions = AddinExpress.WD.ADXWordAllowedDropPositions.toLeft | AddinExpress.WD.ADXWordAllowedDropPositions.toRight;
            this._adxWordTaskPanesCollectionItem1.AlwaysShowHeader = true;
            this._adxWordTaskPanesCollectionItem1.CloseButton = true;
            this._adxWordTaskPanesCollectionItem1.DefaultRegionState = AddinExpress.WD.ADXRegionState.rsNormal;
            this._adxWordTaskPanesCollectionItem1.Enabled = false;
            this._adxWordTaskPanesCollectionItem1.IsDragDropAllowed = true;
            this._adxWordTaskPanesCollectionItem1.Position = AddinExpress.WD.ADXWordTaskPanePosition.wtpRight;
            this._adxWordTaskPanesCollectionItem1.TaskPaneClassName = "MinoVel.HideUnhideWizardTaskPane";
            // 
            // _adxWordTaskPanesCollectionItem2
            // 
            this._adxWordTaskPanesCollectionItem2.AllowedDropPositions = AddinExpress.WD.ADXWordAllowedDropPositions.toLeft | AddinExpress.WD.ADXWordAllowedDropPositions.toRight;
            this._adxWordTaskPanesCollectionItem2.AlwaysShowHeader = true;
            this._adxWordTaskPanesCollectionItem2.CloseButton = true;
            this._adxWordTaskPanesCollectionItem2.DefaultRegionState = AddinExpress.WD.ADXRegionState.rsNormal;
            this._adxWordTaskPanesCollectionItem2.Enabled = false;
            this._adxWordTaskPanesCollectionItem2.IsDragDropAllowed = true;
            this._adxWordTaskPanesCollectionItem2.Position = AddinExpress.WD.ADXWordTaskPanePosition.wtpRight;
            this._adxWordTaskPanesCollectionItem2.TaskPaneClassName = "MinoVel.HighlightingToolTaskPane";
            // 
            // _adxWordTaskPanesCollectionItem3
            // 
            this._adxWordTaskPanesCollectionItem3.AllowedDropPositions = AddinExpress.WD.ADXWordAllowedDropPositions.toLeft | AddinExpress.WD.ADXWordAllowedDropPositions.toRight;
            this._adxWordTaskPanesCollectionItem3.AlwaysShowHeader = true;
            this._adxWordTaskPanesCollectionItem3.CloseButton = true;
            this._adxWordTaskPanesCollectionItem3.DefaultRegionState = AddinExpress.WD.ADXRegionState.rsNormal;
            this._adxWordTaskPanesCollectionItem3.Enabled = false;
            this._adxWordTaskPanesCollectionItem3.IsDragDropAllowed = true;
            this._adxWordTaskPanesCollectionItem3.Position = AddinExpress.WD.ADXWordTaskPanePosition.wtpRight;
            this._adxWordTaskPanesCollectionItem3.TaskPaneClassName = "MinoVel.WordMultipleReplaceTaskPane";
            // 
            // _adxWordTaskPanesCollectionItem4
            // 
            this._adxWordTaskPanesCollectionItem4.AllowedDropPositions = AddinExpress.WD.ADXWordAllowedDropPositions.toLeft | AddinExpress.WD.ADXWordAllowedDropPositions.toRight;
            this._adxWordTaskPanesCollectionItem4.AlwaysShowHeader = true;
            this._adxWordTaskPanesCollectionItem4.CloseButton = true;
            this._adxWordTaskPanesCollectionItem4.DefaultRegionState = AddinExpress.WD.ADXRegionState.rsNormal;
            this._adxWordTaskPanesCollectionItem4.Enabled = false;
            this._adxWordTaskPanesCollectionItem4.IsDragDropAllowed = true;
            this._adxWordTaskPanesCollectionItem4.Position = AddinExpress.WD.ADXWordTaskPanePosition.wtpRight;
            this._adxWordTaskPanesCollectionItem4.TaskPaneClassName = "MinoVel.WordSymbolizerTaskPane";
            // 
            // _adxWordTaskPanesCollectionItem5
            // 
            this._adxWordTaskPanesCollectionItem5.AllowedDropPositions = AddinExpress.WD.ADXWordAllowedDropPositions.toLeft | AddinExpress.WD.ADXWordAllowedDropPositions.toRight;
            this._adxWordTaskPanesCollectionItem5.AlwaysShowHeader = true;
            this._adxWordTaskPanesCollectionItem5.CloseButton = true;
            this._adxWordTaskPanesCollectionItem5.DefaultRegionState = AddinExpress.WD.ADXRegionState.rsNormal;
            this._adxWordTaskPanesCollectionItem5.Enabled = false;
            this._adxWordTaskPanesCollectionItem5.IsDragDropAllowed = true;
            this._adxWordTaskPanesCollectionItem5.Position = AddinExpress.WD.ADXWordTaskPanePosition.wtpRight;
            this._adxWordTaskPanesCollectionItem5.TaskPaneClassName = "MinoVel.DtpToolsTaskPane";
            // 
            // _adxWordTaskPanesCollectionItem6
            // 
            this._adxWordTaskPanesCollectionItem6.AllowedDropPositions = AddinExpress.WD.ADXWordAllowedDropPositions.toLeft | AddinExpress.WD.ADXWordAllowedDropPositions.toRight;
            this._adxWordTaskPanesCollectionItem6.AlwaysShowHeader = true;
            this._adxWordTaskPanesCollectionItem6.CloseButton = true;
            this._adxWordTaskPanesCollectionItem6.DefaultRegionState = AddinExpress.WD.ADXRegionState.rsNormal;
            this._adxWordTaskPanesCollectionItem6.Enabled = false;
            this._adxWordTaskPanesCollectionItem6.IsDragDropAllowed = true;
            this._adxWordTaskPanesCollectionItem6.Position = AddinExpress.WD.ADXWordTaskPanePosition.wtpRight;
            this._adxWordTaskPanesCollectionItem6.TaskPaneClassName = "MinoVel.WordRevAssistantTaskPane";
            // 
            // _adxWordTaskPanesCollectionItem7
            // 
            this._adxWordTaskPanesCollectionItem7.AllowedDropPositions = AddinExpress.WD.ADXWordAllowedDropPositions.toLeft | AddinExpress.WD.ADXWordAllowedDropPositions.toRight;
            this._adxWordTaskPanesCollectionItem7.AlwaysShowHeader = true;
            this._adxWordTaskPanesCollectionItem7.CloseButton = true;
            this._adxWordTaskPanesCollectionItem7.DefaultRegionState = AddinExpress.WD.ADXRegionState.rsNormal;
            this._adxWordTaskPanesCollectionItem7.Enabled = false;
            this._adxWordTaskPanesCollectionItem7.IsDragDropAllowed = true;
            this._adxWordTaskPanesCollectionItem7.Position = AddinExpress.WD.ADXWordTaskPanePosition.wtpRight;
            this._adxWordTaskPanesCollectionItem7.TaskPaneClassName = "MinoVel.WordPreflightCheckerTaskPane";
            // 
            // _adxWordTaskPanesCollectionItem8
            // 
            this._adxWordTaskPanesCollectionItem8.AllowedDropPositions = AddinExpress.WD.ADXWordAllowedDropPositions.toLeft | AddinExpress.WD.ADXWordAllowedDropPositions.toRight;
            this._adxWordTaskPanesCollectionItem8.AlwaysShowHeader = true;
            this._adxWordTaskPanesCollectionItem8.CloseButton = true;
            this._adxWordTaskPanesCollectionItem8.DefaultRegionState = AddinExpress.WD.ADXRegionState.rsNormal;
            this._adxWordTaskPanesCollectionItem8.Enabled = false;
            this._adxWordTaskPanesCollectionItem8.IsDragDropAllowed = true;
            this._adxWordTaskPanesCollectionItem8.Position = AddinExpress.WD.ADXWordTaskPanePosition.wtpRight;
            this._adxWordTaskPanesCollectionItem8.TaskPaneClassName = "MinoVel.WordDualLanguageAssistantTaskPane";
            // 
            // adxRibbonTab1
            // 
            this.adxRibbonTab1.Caption = "JaldeNia+";
            this.adxRibbonTab1.Controls.Add(this.adxRibbonGroupCAT);
            this.adxRibbonTab1.Controls.Add(this.adxRibbonGroupQA);
            this.adxRibbonTab1.Controls.Add(this.adxRibbonGroupDualLang);
            this.adxRibbonTab1.Controls.Add(this.adxRibbonGroupDtp);
            this.adxRibbonTab1.Controls.Add(this.adxRibbonGroupTrackChanges);
            this.adxRibbonTab1.Controls.Add(this.adxRibbonGroupDocProcessing);
            this.adxRibbonTab1.Controls.Add(this.adxRibbonGroupMiscTools);
            this.adxRibbonTab1.Controls.Add(this.adxRibbonGroupHelp);
            this.adxRibbonTab1.Id = "adxRibbonTab_7f07c66cf83f49d1b85c163edc120de7";
            this.adxRibbonTab1.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            // 
            // adxRibbonGroupCAT
            // 
            this.adxRibbonGroupCAT.Caption = "CAT";
            this.adxRibbonGroupCAT.Controls.Add(this.adxRibbonBox1);
            this.adxRibbonGroupCAT.Id = "adxRibbonGroup_446d279eb4e04a01845d14c46e796079";
            this.adxRibbonGroupCAT.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupCAT.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            // 
            // adxRibbonBox1
            // 
            this.adxRibbonBox1.Controls.Add(this.ttRibbonButtonHideUnhide);
            this.adxRibbonBox1.Id = "adxRibbonBox_170927045bc7452d86a6ccdc14b98d84";
            this.adxRibbonBox1.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            // 
            // ttRibbonButtonHideUnhide
            // 
            this.ttRibbonButtonHideUnhide.Caption = "Hide / Unhide Text";
            this.ttRibbonButtonHideUnhide.Glyph = global::MinoVel.Properties.Resources.hideunhide_32x32;
            this.ttRibbonButtonHideUnhide.Id = "adxRibbonButton_dd92173cdfe042849a125ed532489702";
            this.ttRibbonButtonHideUnhide.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ttRibbonButtonHideUnhide.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            this.ttRibbonButtonHideUnhide.Size = AddinExpress.MSO.ADXRibbonXControlSize.rbxcsLarge;
            this.ttRibbonButtonHideUnhide.ToggleButton = true;
            this.ttRibbonButtonHideUnhide.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRibbonButtonHideUnhideClick);
            this.ttRibbonButtonHideUnhide.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.OnRibbonButtonHideUnhidePropertyChanging);
            // 
            // adxRibbonGroupQA
            // 
            this.adxRibbonGroupQA.Caption = "QA";
            this.adxRibbonGroupQA.Controls.Add(this.adxRibbonBox2);
            this.adxRibbonGroupQA.Id = "adxRibbonGroup_0692abf979c54dcdb2140d6ed0bb330b";
            this.adxRibbonGroupQA.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupQA.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            // 
            // adxRibbonBox2
            // 
            this.adxRibbonBox2.Controls.Add(this.ttRibbonButtonWordPreflightChecker);
            this.adxRibbonBox2.Controls.Add(this.ttRibbonButtonWordMultipleReplace);
            this.adxRibbonBox2.Controls.Add(this.ttRibbonButtonHighlightTool);
            this.adxRibbonBox2.Controls.Add(this.ttRibbonButtonWordSymbolizer);
            this.adxRibbonBox2.Id = "adxRibbonBox_c05c147f056641cf8f3cb78e99465588";
            this.adxRibbonBox2.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            // 
            // ttRibbonButtonWordPreflightChecker
            // 
            this.ttRibbonButtonWordPreflightChecker.Caption = "Pre-flight Checker";
            this.ttRibbonButtonWordPreflightChecker.Glyph = global::MinoVel.Properties.Resources.checklist_32;
            this.ttRibbonButtonWordPreflightChecker.Id = "adxRibbonButton_43432ce71a8f4139aa06a1ba966be755";
            this.ttRibbonButtonWordPreflightChecker.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ttRibbonButtonWordPreflightChecker.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            this.ttRibbonButtonWordPreflightChecker.Size = AddinExpress.MSO.ADXRibbonXControlSize.rbxcsLarge;
            this.ttRibbonButtonWordPreflightChecker.ToggleButton = true;
            this.ttRibbonButtonWordPreflightChecker.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRibbonButtonWordPreflightCheckerClick);
            this.ttRibbonButtonWordPreflightChecker.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.OnRibbonButtonWordPreflightCheckerPropertyChanging);
            // 
            // ttRibbonButtonWordMultipleReplace
            // 
            this.ttRibbonButtonWordMultipleReplace.Caption = "Multiple Find and Replace";
            this.ttRibbonButtonWordMultipleReplace.Glyph = global::MinoVel.Properties.Resources.replace_32x32;
            this.ttRibbonButtonWordMultipleReplace.Id = "adxRibbonButton_8c469f80eb4f42ab8b85385b24ae73a9";
            this.ttRibbonButtonWordMultipleReplace.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ttRibbonButtonWordMultipleReplace.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            this.ttRibbonButtonWordMultipleReplace.Size = AddinExpress.MSO.ADXRibbonXControlSize.rbxcsLarge;
            this.ttRibbonButtonWordMultipleReplace.ToggleButton = true;
            this.ttRibbonButtonWordMultipleReplace.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRibbonButtonWordMultipleReplaceClick);
            this.ttRibbonButtonWordMultipleReplace.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.OnRibbonButtonWordMultipleReplacePropertyChanging);
            // 
            // ttRibbonButtonHighlightTool
            // 
            this.ttRibbonButtonHighlightTool.Caption = "Highlighting Tool";
            this.ttRibbonButtonHighlightTool.Glyph = global::MinoVel.Properties.Resources.if_highlighter_text_32;
            this.ttRibbonButtonHighlightTool.Id = "adxRibbonButton_bb602a715f4745a7b30025ee7a4b9029";
            this.ttRibbonButtonHighlightTool.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ttRibbonButtonHighlightTool.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            this.ttRibbonButtonHighlightTool.Size = AddinExpress.MSO.ADXRibbonXControlSize.rbxcsLarge;
            this.ttRibbonButtonHighlightTool.ToggleButton = true;
            this.ttRibbonButtonHighlightTool.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRibbonButtonHighlightingToolClick);
            this.ttRibbonButtonHighlightTool.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.OnRibbonButtonHighlightingToolPropertyChanging);
            // 
            // ttRibbonButtonWordSymbolizer
            // 
            this.ttRibbonButtonWordSymbolizer.Caption = "Symbolizer";
            this.ttRibbonButtonWordSymbolizer.Glyph = global::MinoVel.Properties.Resources.symbolizer_32x32;
            this.ttRibbonButtonWordSymbolizer.Id = "adxRibbonButton_bce12ea0275f408a9f0a3747bdfed65e";
            this.ttRibbonButtonWordSymbolizer.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ttRibbonButtonWordSymbolizer.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            this.ttRibbonButtonWordSymbolizer.Size = AddinExpress.MSO.ADXRibbonXControlSize.rbxcsLarge;
            this.ttRibbonButtonWordSymbolizer.ToggleButton = true;
            this.ttRibbonButtonWordSymbolizer.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRibbonButtonWordSymbolizerClick);
            this.ttRibbonButtonWordSymbolizer.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.OnRibbonButtonWordSymbolizerPropertyChanging);
            // 
            // adxRibbonGroupDualLang
            // 
            this.adxRibbonGroupDualLang.Caption = "Dual Language";
            this.adxRibbonGroupDualLang.Controls.Add(this.adxRibbonBoxDualLang);
            this.adxRibbonGroupDualLang.Id = "adxRibbonGroup_09c5573974754174bedc96ab5d910c88";
            this.adxRibbonGroupDualLang.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupDualLang.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            // 
            // adxRibbonBoxDualLang
            // 
            this.adxRibbonBoxDualLang.Controls.Add(this.ttRibbonButtonDualLangAssistant);
            this.adxRibbonBoxDualLang.Id = "adxRibbonBox_0c4d53cfb9a3407d84953cfe5fb0acc5";
            this.adxRibbonBoxDualLang.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            // 
            // ttRibbonButtonDualLangAssistant
            // 
            this.ttRibbonButtonDualLangAssistant.Caption = "Dual Language Assistant";
            this.ttRibbonButtonDualLangAssistant.Glyph = global::MinoVel.Properties.Resources.dual_language_32;
            this.ttRibbonButtonDualLangAssistant.Id = "adxRibbonButton_7d58414d1f524560916305dca90fcde0";
            this.ttRibbonButtonDualLangAssistant.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ttRibbonButtonDualLangAssistant.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            this.ttRibbonButtonDualLangAssistant.Size = AddinExpress.MSO.ADXRibbonXControlSize.rbxcsLarge;
            this.ttRibbonButtonDualLangAssistant.ToggleButton = true;
            this.ttRibbonButtonDualLangAssistant.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRibbonButtonWordDualLangAssistantClick);
            this.ttRibbonButtonDualLangAssistant.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.OnRibbonButtonWordDualLangAssistantPropertyChanging);
            // 
            // adxRibbonGroupDtp
            // 
            this.adxRibbonGroupDtp.Caption = "DTP";
            this.adxRibbonGroupDtp.Controls.Add(this.adxRibbonBox6);
            this.adxRibbonGroupDtp.Id = "adxRibbonGroup_a5656e9f289b46fab908f8869f5d0ece";
            this.adxRibbonGroupDtp.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupDtp.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            // 
            // adxRibbonBox6
            // 
            this.adxRibbonBox6.Controls.Add(this.ttRibbonButtonDtpTools);
            this.adxRibbonBox6.Id = "adxRibbonBox_1f8d4148f1cd420f8b128c0458e9fd96";
            this.adxRibbonBox6.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            // 
            // ttRibbonButtonDtpTools
            // 
            this.ttRibbonButtonDtpTools.Caption = "DTP Tools";
            this.ttRibbonButtonDtpTools.Glyph = global::MinoVel.Properties.Resources.dtptools_32;
            this.ttRibbonButtonDtpTools.Id = "adxRibbonButton_0ebae837522142bda5bc9f6eee68c352";
            this.ttRibbonButtonDtpTools.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ttRibbonButtonDtpTools.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            this.ttRibbonButtonDtpTools.Size = AddinExpress.MSO.ADXRibbonXControlSize.rbxcsLarge;
            this.ttRibbonButtonDtpTools.ToggleButton = true;
            this.ttRibbonButtonDtpTools.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRibbonButtonWordDtpToolsClick);
            this.ttRibbonButtonDtpTools.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.OnRibbonButtonWordDtpToolsPropertyChanging);
            // 
            // adxRibbonGroupTrackChanges
            // 
            this.adxRibbonGroupTrackChanges.Caption = "Track Changes";
            this.adxRibbonGroupTrackChanges.Controls.Add(this.adxRibbonBox7);
            this.adxRibbonGroupTrackChanges.Id = "adxRibbonGroup_ebd78957d68547f091aa996498c99960";
            this.adxRibbonGroupTrackChanges.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupTrackChanges.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            // 
            // adxRibbonBox7
            // 
            this.adxRibbonBox7.Controls.Add(this.ttRibbonButtonRevisionTool);
            this.adxRibbonBox7.Id = "adxRibbonBox_82a45a883adc41579c9640440b6542e3";
            this.adxRibbonBox7.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            // 
            // ttRibbonButtonRevisionTool
            // 
            this.ttRibbonButtonRevisionTool.Caption = "Revision Count Tool";
            this.ttRibbonButtonRevisionTool.Glyph = global::MinoVel.Properties.Resources.track_changes_32;
            this.ttRibbonButtonRevisionTool.Id = "adxRibbonButton_4e122272b0674df6a327a8aec455bacf";
            this.ttRibbonButtonRevisionTool.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ttRibbonButtonRevisionTool.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            this.ttRibbonButtonRevisionTool.Size = AddinExpress.MSO.ADXRibbonXControlSize.rbxcsLarge;
            this.ttRibbonButtonRevisionTool.ToggleButton = true;
            this.ttRibbonButtonRevisionTool.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRibbonButtonWordRevAssistantClick);
            this.ttRibbonButtonRevisionTool.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.OnRibbonButtonWordRevAssistantPropertyChanging);
            // 
            // adxRibbonGroupDocProcessing
            // 
            this.adxRibbonGroupDocProcessing.Caption = "Document Processing";
            this.adxRibbonGroupDocProcessing.Controls.Add(this.adxRibbonBox5);
            this.adxRibbonGroupDocProcessing.Controls.Add(this.adxRibbonBox8);
            this.adxRibbonGroupDocProcessing.Id = "adxRibbonGroup_ce7e62e357ff44928b6cc8efb502ee61";
            this.adxRibbonGroupDocProcessing.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupDocProcessing.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            // 
            // adxRibbonBox5
            // 
            this.adxRibbonBox5.Controls.Add(this.ttRibbonButtonBatchProcess);
            this.adxRibbonBox5.Id = "adxRibbonBox_62d61ac856eb411c8d84e05f0ce6e33c";
            this.adxRibbonBox5.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            // 
            // ttRibbonButtonBatchProcess
            // 
            this.ttRibbonButtonBatchProcess.Caption = "Process multiple documents";
            this.ttRibbonButtonBatchProcess.Glyph = global::MinoVel.Properties.Resources.multi_doc_plus_gears_32;
            this.ttRibbonButtonBatchProcess.Id = "adxRibbonButton_eff2d6f37f224a0eb42604eb13ace847";
            this.ttRibbonButtonBatchProcess.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ttRibbonButtonBatchProcess.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            this.ttRibbonButtonBatchProcess.Size = AddinExpress.MSO.ADXRibbonXControlSize.rbxcsLarge;
            this.ttRibbonButtonBatchProcess.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRibbonButtonBatchToolClick);
            // 
            // adxRibbonBox8
            // 
            this.adxRibbonBox8.Controls.Add(this.ttRibbonButtonAuthorAnonymizer);
            this.adxRibbonBox8.Id = "adxRibbonBox_6a80f0aed5d0488a8067e6bd43d4ddfd";
            this.adxRibbonBox8.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            // 
            // ttRibbonButtonAuthorAnonymizer
            // 
            this.ttRibbonButtonAuthorAnonymizer.Caption = "Author Anonymizer";
            this.ttRibbonButtonAuthorAnonymizer.Glyph = global::MinoVel.Properties.Resources.anonymize_48;
            this.ttRibbonButtonAuthorAnonymizer.Id = "adxRibbonButton_cb60b09e67824262ab7e92d0f00c00c3";
            this.ttRibbonButtonAuthorAnonymizer.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ttRibbonButtonAuthorAnonymizer.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            this.ttRibbonButtonAuthorAnonymizer.Size = AddinExpress.MSO.ADXRibbonXControlSize.rbxcsLarge;
            this.ttRibbonButtonAuthorAnonymizer.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRibbonButtonAuthorAnonymizerClick);
            // 
            // adxRibbonGroupMiscTools
            // 
            this.adxRibbonGroupMiscTools.Caption = "Miscellaneous";
            this.adxRibbonGroupMiscTools.Controls.Add(this.adxRibbonBox4);
            this.adxRibbonGroupMiscTools.Id = "adxRibbonGroup_0ce790fea2cb461faa0cd252cca95bc1";
            this.adxRibbonGroupMiscTools.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupMiscTools.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            // 
            // adxRibbonBox4
            // 
            this.adxRibbonBox4.Controls.Add(this.ttRibbonButtonFindSelection);
            this.adxRibbonBox4.Id = "adxRibbonBox_6b1e267e1f0240e4a984dd054dcaeacb";
            this.adxRibbonBox4.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            // 
            // ttRibbonButtonFindSelection
            // 
            this.ttRibbonButtonFindSelection.Caption = "Find Selection";
            this.ttRibbonButtonFindSelection.Glyph = global::MinoVel.Properties.Resources.find_selection;
            this.ttRibbonButtonFindSelection.Id = "adxRibbonButton_49e36ce820454a2faa5e86c4d395ea9f";
            this.ttRibbonButtonFindSelection.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ttRibbonButtonFindSelection.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            this.ttRibbonButtonFindSelection.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRibbonButtonFindSelectionClick);
            // 
            // adxRibbonGroupHelp
            // 
            this.adxRibbonGroupHelp.Caption = "More";
            this.adxRibbonGroupHelp.Controls.Add(this.adxRibbonBox3);
            this.adxRibbonGroupHelp.Id = "adxRibbonGroup_7630bd7f5d6f45a3bf29b9f18fbf09ad";
            this.adxRibbonGroupHelp.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupHelp.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            // 
            // adxRibbonBox3
            // 
            this.adxRibbonBox3.BoxStyle = AddinExpress.MSO.ADXRibbonXBoxStyle.rbxbsHorizontal;
            this.adxRibbonBox3.Controls.Add(this.ttRibbonButtonConfig);
            this.adxRibbonBox3.Controls.Add(this.ttRibbonButtonAbout);
            this.adxRibbonBox3.Id = "adxRibbonBox_bf921ee5cacd4081b5e73be1038d26ec";
            this.adxRibbonBox3.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            // 
            // ttRibbonButtonConfig
            // 
            this.ttRibbonButtonConfig.Caption = "Configure...";
            this.ttRibbonButtonConfig.Id = "adxRibbonButton_fea6f3437f644d2caac30a9548a26693";
            this.ttRibbonButtonConfig.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ttRibbonButtonConfig.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            this.ttRibbonButtonConfig.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRibbonButtonConfigureClick);
            // 
            // ttRibbonButtonAbout
            // 
            this.ttRibbonButtonAbout.Caption = "About JaldeNia+";
            this.ttRibbonButtonAbout.Id = "adxRibbonButton_ce1977f202be4a7b81884712bbbfc851";
            this.ttRibbonButtonAbout.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ttRibbonButtonAbout.Ribbons = AddinExpress.MSO.ADXRibbons.rbWord;
            this.ttRibbonButtonAbout.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.OnRibbonButtonAboutClick);
            // 
            // adxWordAppEvents1
            // 
            this.adxWordAppEvents1.DocumentBeforeClose += new AddinExpress.MSO.ADXHostBeforeAction_EventHandler(this.OnDocumentBeforeClose);
            this.adxWordAppEvents1.DocumentChange += new System.EventHandler(this.OnDocumentChange);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "hideunhide1.bmp");
            this.imageList1.Images.SetKeyName(1, "if_highlighter_text.bmp");
            this.imageList1.Images.SetKeyName(2, "replace_16x16_magenta.bmp");
            this.imageList1.Images.SetKeyName(3, "find_selection_16x16_magenta.bmp");
            this.imageList1.Images.SetKeyName(4, "multiple-documents_plus_gears_16x16_magenta.bmp");
            this.imageList1.Images.SetKeyName(5, "symbolizer_16x16_magenta.bmp");
            this.imageList1.Images.SetKeyName(6, "dtptools-16_magenta.bmp");
            this.imageList1.Images.SetKeyName(7, "revtool_16x16_magenta.bmp");
            this.imageList1.Images.SetKeyName(8, "checklist_16_magenta.bmp");
            this.imageList1.Images.SetKeyName(9, "anonymize-magenta.bmp");
            this.imageList1.Images.SetKeyName(10, "duallang-magenta.bmp");
            // 
            // adxCommandBar1
            // 
            this.adxCommandBar1.CommandBarName = "JaldeNia+";
            this.adxCommandBar1.CommandBarTag = "8a9522e4-00f3-4751-a675-707229747c36";
            this.adxCommandBar1.Controls.Add(this.adxCmdBarButtonHideUnhide);
            this.adxCommandBar1.Controls.Add(this.adxCmdBarButtonWordMultipleReplace);
            this.adxCommandBar1.Controls.Add(this.adxCmdBarButtonWordPreflightChecker);
            this.adxCommandBar1.Controls.Add(this.adxCmdBarButtonWordSymbolizer);
            this.adxCommandBar1.Controls.Add(this.adxCmdBarButtonHighlightingTool);
            this.adxCommandBar1.Controls.Add(this.adxCmdBarButtonDualLangAssistant);
            this.adxCommandBar1.Controls.Add(this.adxCmdBarButtonDtpTools);
            this.adxCommandBar1.Controls.Add(this.adxCmdBarButtonRevAssistant);
            this.adxCommandBar1.Controls.Add(this.adxCmdBarButtonBatchProcessing);
            this.adxCommandBar1.Controls.Add(this.adxCmdBarButtonAuthorAnonymizer);
            this.adxCommandBar1.Controls.Add(this.adxCmdBarPopupMiscTools);
            this.adxCommandBar1.Controls.Add(this.adxCmdBarButtonConfigure);
            this.adxCommandBar1.Controls.Add(this.adxCmdBarButtonAbout);
            this.adxCommandBar1.SupportedApps = ((AddinExpress.MSO.ADXOfficeHostApp)((((AddinExpress.MSO.ADXOfficeHostApp.ohaExcel | AddinExpress.MSO.ADXOfficeHostApp.ohaWord) 
            | AddinExpress.MSO.ADXOfficeHostApp.ohaPowerPoint) 
            | AddinExpress.MSO.ADXOfficeHostApp.ohaVisio)));
            this.adxCommandBar1.UpdateCounter = 57;
            // 
            // adxCmdBarButtonHideUnhide
            // 
            this.adxCmdBarButtonHideUnhide.Caption = "Hide / Unhide Text";
            this.adxCmdBarButtonHideUnhide.ControlTag = "5cb9dcc5-748f-4869-8a66-6d9a7fa6ae75";
            this.adxCmdBarButtonHideUnhide.Image = 0;
            this.adxCmdBarButtonHideUnhide.ImageList = this.imageList1;
            this.adxCmdBarButtonHideUnhide.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxCmdBarButtonHideUnhide.Style = AddinExpress.MSO.ADXMsoButtonStyle.ADXmsoButtonIconAndCaption;
            this.adxCmdBarButtonHideUnhide.UpdateCounter = 19;
            this.adxCmdBarButtonHideUnhide.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonHideUnhideClick);
            // 
            // adxCmdBarButtonWordMultipleReplace
            // 
            this.adxCmdBarButtonWordMultipleReplace.Caption = "Multiple Find and Replace";
            this.adxCmdBarButtonWordMultipleReplace.ControlTag = "c428b42a-c98f-469d-a70f-92dd62836646";
            this.adxCmdBarButtonWordMultipleReplace.Image = 2;
            this.adxCmdBarButtonWordMultipleReplace.ImageList = this.imageList1;
            this.adxCmdBarButtonWordMultipleReplace.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxCmdBarButtonWordMultipleReplace.Style = AddinExpress.MSO.ADXMsoButtonStyle.ADXmsoButtonIconAndCaption;
            this.adxCmdBarButtonWordMultipleReplace.UpdateCounter = 8;
            this.adxCmdBarButtonWordMultipleReplace.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonWordMultipleReplaceClick);
            // 
            // adxCmdBarButtonWordPreflightChecker
            // 
            this.adxCmdBarButtonWordPreflightChecker.Caption = "Pre-flight Checker";
            this.adxCmdBarButtonWordPreflightChecker.ControlTag = "51be924e-0e89-4749-bc70-09158b4e1b64";
            this.adxCmdBarButtonWordPreflightChecker.Image = 8;
            this.adxCmdBarButtonWordPreflightChecker.ImageList = this.imageList1;
            this.adxCmdBarButtonWordPreflightChecker.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxCmdBarButtonWordPreflightChecker.Style = AddinExpress.MSO.ADXMsoButtonStyle.ADXmsoButtonIconAndCaption;
            this.adxCmdBarButtonWordPreflightChecker.UpdateCounter = 8;
            this.adxCmdBarButtonWordPreflightChecker.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonWordPreflightCheckerClick);
            // 
            // adxCmdBarButtonWordSymbolizer
            // 
            this.adxCmdBarButtonWordSymbolizer.Caption = "Symbolizer";
            this.adxCmdBarButtonWordSymbolizer.ControlTag = "7b6741f7-67c7-4fff-b740-f7ef25d252aa";
            this.adxCmdBarButtonWordSymbolizer.Image = 5;
            this.adxCmdBarButtonWordSymbolizer.ImageList = this.imageList1;
            this.adxCmdBarButtonWordSymbolizer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxCmdBarButtonWordSymbolizer.Style = AddinExpress.MSO.ADXMsoButtonStyle.ADXmsoButtonIconAndCaption;
            this.adxCmdBarButtonWordSymbolizer.UpdateCounter = 8;
            this.adxCmdBarButtonWordSymbolizer.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonWordSymbolizerClick);
            // 
            // adxCmdBarButtonHighlightingTool
            // 
            this.adxCmdBarButtonHighlightingTool.Caption = "Highlighting Tool";
            this.adxCmdBarButtonHighlightingTool.ControlTag = "93d0fc4b-db85-493e-b4be-4ecc5adead16";
            this.adxCmdBarButtonHighlightingTool.Image = 1;
            this.adxCmdBarButtonHighlightingTool.ImageList = this.imageList1;
            this.adxCmdBarButtonHighlightingTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxCmdBarButtonHighlightingTool.Style = AddinExpress.MSO.ADXMsoButtonStyle.ADXmsoButtonIconAndCaption;
            this.adxCmdBarButtonHighlightingTool.UpdateCounter = 9;
            this.adxCmdBarButtonHighlightingTool.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonHighlightingToolClick);
            // 
            // adxCmdBarButtonDualLangAssistant
            // 
            this.adxCmdBarButtonDualLangAssistant.BeginGroup = true;
            this.adxCmdBarButtonDualLangAssistant.Caption = "Dual Language Assistant";
            this.adxCmdBarButtonDualLangAssistant.ControlTag = "663aef20-3607-4a3f-8fcf-53f31754f131";
            this.adxCmdBarButtonDualLangAssistant.Image = 10;
            this.adxCmdBarButtonDualLangAssistant.ImageList = this.imageList1;
            this.adxCmdBarButtonDualLangAssistant.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxCmdBarButtonDualLangAssistant.Style = AddinExpress.MSO.ADXMsoButtonStyle.ADXmsoButtonIconAndCaption;
            this.adxCmdBarButtonDualLangAssistant.UpdateCounter = 10;
            this.adxCmdBarButtonDualLangAssistant.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonWordDualLangAssistantClick);
            // 
            // adxCmdBarButtonDtpTools
            // 
            this.adxCmdBarButtonDtpTools.BeginGroup = true;
            this.adxCmdBarButtonDtpTools.Caption = "DTP Tools";
            this.adxCmdBarButtonDtpTools.ControlTag = "3a914539-faf8-49f7-a389-a49c0f3fe7fd";
            this.adxCmdBarButtonDtpTools.Image = 6;
            this.adxCmdBarButtonDtpTools.ImageList = this.imageList1;
            this.adxCmdBarButtonDtpTools.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxCmdBarButtonDtpTools.Style = AddinExpress.MSO.ADXMsoButtonStyle.ADXmsoButtonIconAndCaption;
            this.adxCmdBarButtonDtpTools.UpdateCounter = 9;
            this.adxCmdBarButtonDtpTools.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonWordDtpToolsClick);
            // 
            // adxCmdBarButtonRevAssistant
            // 
            this.adxCmdBarButtonRevAssistant.BeginGroup = true;
            this.adxCmdBarButtonRevAssistant.Caption = "Tracked Changes Assistant";
            this.adxCmdBarButtonRevAssistant.ControlTag = "bc034778-6a27-46dd-ad99-40d38d4025c1";
            this.adxCmdBarButtonRevAssistant.Image = 7;
            this.adxCmdBarButtonRevAssistant.ImageList = this.imageList1;
            this.adxCmdBarButtonRevAssistant.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxCmdBarButtonRevAssistant.Style = AddinExpress.MSO.ADXMsoButtonStyle.ADXmsoButtonIconAndCaption;
            this.adxCmdBarButtonRevAssistant.UpdateCounter = 10;
            this.adxCmdBarButtonRevAssistant.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonWordRevAssistantClick);
            // 
            // adxCmdBarButtonBatchProcessing
            // 
            this.adxCmdBarButtonBatchProcessing.BeginGroup = true;
            this.adxCmdBarButtonBatchProcessing.Caption = "Process multiple documents";
            this.adxCmdBarButtonBatchProcessing.ControlTag = "1b7b4cd5-0a02-4d82-bb7e-3ceff4d5e28b";
            this.adxCmdBarButtonBatchProcessing.Image = 4;
            this.adxCmdBarButtonBatchProcessing.ImageList = this.imageList1;
            this.adxCmdBarButtonBatchProcessing.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxCmdBarButtonBatchProcessing.Style = AddinExpress.MSO.ADXMsoButtonStyle.ADXmsoButtonIconAndCaption;
            this.adxCmdBarButtonBatchProcessing.UpdateCounter = 9;
            this.adxCmdBarButtonBatchProcessing.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonBatchToolClick);
            // 
            // adxCmdBarButtonAuthorAnonymizer
            // 
            this.adxCmdBarButtonAuthorAnonymizer.Caption = "Author Anonymizer";
            this.adxCmdBarButtonAuthorAnonymizer.ControlTag = "2043781b-c243-4128-b832-5143a253b1d1";
            this.adxCmdBarButtonAuthorAnonymizer.Image = 9;
            this.adxCmdBarButtonAuthorAnonymizer.ImageList = this.imageList1;
            this.adxCmdBarButtonAuthorAnonymizer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxCmdBarButtonAuthorAnonymizer.Style = AddinExpress.MSO.ADXMsoButtonStyle.ADXmsoButtonIconAndCaption;
            this.adxCmdBarButtonAuthorAnonymizer.UpdateCounter = 8;
            this.adxCmdBarButtonAuthorAnonymizer.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonAuthorAnonymizerClick);
            // 
            // adxCmdBarPopupMiscTools
            // 
            this.adxCmdBarPopupMiscTools.BeginGroup = true;
            this.adxCmdBarPopupMiscTools.Caption = "Miscellaneous";
            this.adxCmdBarPopupMiscTools.Controls.Add(this.adxCmdBarButtonFindSelection);
            this.adxCmdBarPopupMiscTools.ControlTag = "3708386e-e004-49e0-9666-da9eddf86dc6";
            this.adxCmdBarPopupMiscTools.UpdateCounter = 3;
            // 
            // adxCmdBarButtonFindSelection
            // 
            this.adxCmdBarButtonFindSelection.Caption = "Find Selection";
            this.adxCmdBarButtonFindSelection.ControlTag = "eef09761-34f4-4a07-b6b9-e23bede0c084";
            this.adxCmdBarButtonFindSelection.Image = 3;
            this.adxCmdBarButtonFindSelection.ImageList = this.imageList1;
            this.adxCmdBarButtonFindSelection.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxCmdBarButtonFindSelection.UpdateCounter = 7;
            this.adxCmdBarButtonFindSelection.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonFindSelectionClick);
            // 
            // adxCmdBarButtonConfigure
            // 
            this.adxCmdBarButtonConfigure.BeginGroup = true;
            this.adxCmdBarButtonConfigure.Caption = "Configure...";
            this.adxCmdBarButtonConfigure.ControlTag = "42ac94ab-975f-4092-88a9-97192cc01a95";
            this.adxCmdBarButtonConfigure.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxCmdBarButtonConfigure.UpdateCounter = 5;
            this.adxCmdBarButtonConfigure.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonConfigureClick);
            // 
            // adxCmdBarButtonAbout
            // 
            this.adxCmdBarButtonAbout.Caption = "About";
            this.adxCmdBarButtonAbout.ControlTag = "4be367f5-3cff-40bf-af8a-1da32030c17f";
            this.adxCmdBarButtonAbout.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxCmdBarButtonAbout.UpdateCounter = 8;
            this.adxCmdBarButtonAbout.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonAboutClick);
            // 
            // adxMainMenu1
            // 
            this.adxMainMenu1.CommandBarName = "Menu Bar";
            this.adxMainMenu1.CommandBarTag = "c96037ee-43a4-40f1-866b-0b4789d1f9c1";
            this.adxMainMenu1.Controls.Add(this.adxMenuBarPopupJaldeNia);
            this.adxMainMenu1.SupportedApp = AddinExpress.MSO.ADXOfficeHostApp.ohaWord;
            this.adxMainMenu1.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaWord;
            this.adxMainMenu1.UpdateCounter = 20;
            // 
            // adxMenuBarPopupJaldeNia
            // 
            this.adxMenuBarPopupJaldeNia.Caption = "JaldeNia+";
            this.adxMenuBarPopupJaldeNia.Controls.Add(this.adxMenuButtonHideUnhide);
            this.adxMenuBarPopupJaldeNia.Controls.Add(this.adxMenuButtonWordMultipleReplace);
            this.adxMenuBarPopupJaldeNia.Controls.Add(this.adxMenuButtonWordPreflightChecker);
            this.adxMenuBarPopupJaldeNia.Controls.Add(this.adxMenuButtonWordSymbolizer);
            this.adxMenuBarPopupJaldeNia.Controls.Add(this.adxMenuButtonHighlightingTool);
            this.adxMenuBarPopupJaldeNia.Controls.Add(this.adxMenuButtonDualLangAssistant);
            this.adxMenuBarPopupJaldeNia.Controls.Add(this.adxMenuButtonDtpTools);
            this.adxMenuBarPopupJaldeNia.Controls.Add(this.adxMenuButtonRevAssistant);
            this.adxMenuBarPopupJaldeNia.Controls.Add(this.adxMenuButtonBatchProcessing);
            this.adxMenuBarPopupJaldeNia.Controls.Add(this.adxMenuButtonAuthorAnonymizer);
            this.adxMenuBarPopupJaldeNia.Controls.Add(this.adxMenuButtonFindSelection);
            this.adxMenuBarPopupJaldeNia.Controls.Add(this.adxMenuButtonConfigure);
            this.adxMenuBarPopupJaldeNia.Controls.Add(this.adxMenuButtonAbout);
            this.adxMenuBarPopupJaldeNia.ControlTag = "3f1d5b13-d460-48fd-b0e2-60bce419a529";
            this.adxMenuBarPopupJaldeNia.UpdateCounter = 5;
            // 
            // adxMenuButtonHideUnhide
            // 
            this.adxMenuButtonHideUnhide.Caption = "Hide / Unhide Text";
            this.adxMenuButtonHideUnhide.ControlTag = "a0ee2ca8-50cc-45c8-b7c6-3057d5d9a941";
            this.adxMenuButtonHideUnhide.Image = 0;
            this.adxMenuButtonHideUnhide.ImageList = this.imageList1;
            this.adxMenuButtonHideUnhide.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxMenuButtonHideUnhide.Style = AddinExpress.MSO.ADXMsoButtonStyle.ADXmsoButtonIconAndCaption;
            this.adxMenuButtonHideUnhide.UpdateCounter = 10;
            this.adxMenuButtonHideUnhide.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonHideUnhideClick);
            // 
            // adxMenuButtonWordMultipleReplace
            // 
            this.adxMenuButtonWordMultipleReplace.Caption = "Multiple Find and Replace";
            this.adxMenuButtonWordMultipleReplace.ControlTag = "7d5c9f7b-e0e9-4d80-aea4-21236812efb9";
            this.adxMenuButtonWordMultipleReplace.Image = 2;
            this.adxMenuButtonWordMultipleReplace.ImageList = this.imageList1;
            this.adxMenuButtonWordMultipleReplace.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxMenuButtonWordMultipleReplace.Style = AddinExpress.MSO.ADXMsoButtonStyle.ADXmsoButtonIconAndCaption;
            this.adxMenuButtonWordMultipleReplace.UpdateCounter = 8;
            this.adxMenuButtonWordMultipleReplace.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonWordMultipleReplaceClick);
            // 
            // adxMenuButtonWordPreflightChecker
            // 
            this.adxMenuButtonWordPreflightChecker.Caption = "Pre-flight Checker";
            this.adxMenuButtonWordPreflightChecker.ControlTag = "e3ca7920-b5e7-4236-b906-021f20bab3ef";
            this.adxMenuButtonWordPreflightChecker.Image = 8;
            this.adxMenuButtonWordPreflightChecker.ImageList = this.imageList1;
            this.adxMenuButtonWordPreflightChecker.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxMenuButtonWordPreflightChecker.Style = AddinExpress.MSO.ADXMsoButtonStyle.ADXmsoButtonIconAndCaption;
            this.adxMenuButtonWordPreflightChecker.UpdateCounter = 8;
            this.adxMenuButtonWordPreflightChecker.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonWordPreflightCheckerClick);
            // 
            // adxMenuButtonWordSymbolizer
            // 
            this.adxMenuButtonWordSymbolizer.Caption = "Symbolizer";
            this.adxMenuButtonWordSymbolizer.ControlTag = "5c2dff94-6743-42d6-b4cd-cf46922c3446";
            this.adxMenuButtonWordSymbolizer.Image = 5;
            this.adxMenuButtonWordSymbolizer.ImageList = this.imageList1;
            this.adxMenuButtonWordSymbolizer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxMenuButtonWordSymbolizer.Style = AddinExpress.MSO.ADXMsoButtonStyle.ADXmsoButtonIconAndCaption;
            this.adxMenuButtonWordSymbolizer.UpdateCounter = 8;
            this.adxMenuButtonWordSymbolizer.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonWordSymbolizerClick);
            // 
            // adxMenuButtonHighlightingTool
            // 
            this.adxMenuButtonHighlightingTool.Caption = "Highlighting Tool";
            this.adxMenuButtonHighlightingTool.ControlTag = "1396d24b-6e17-4fe5-9a16-58a1a1211160";
            this.adxMenuButtonHighlightingTool.Image = 1;
            this.adxMenuButtonHighlightingTool.ImageList = this.imageList1;
            this.adxMenuButtonHighlightingTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxMenuButtonHighlightingTool.Style = AddinExpress.MSO.ADXMsoButtonStyle.ADXmsoButtonIconAndCaption;
            this.adxMenuButtonHighlightingTool.UpdateCounter = 8;
            this.adxMenuButtonHighlightingTool.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonHighlightingToolClick);
            // 
            // adxMenuButtonDualLangAssistant
            // 
            this.adxMenuButtonDualLangAssistant.BeginGroup = true;
            this.adxMenuButtonDualLangAssistant.Caption = "Dual Language Document Assistant";
            this.adxMenuButtonDualLangAssistant.ControlTag = "4bb02026-4398-422d-bdf6-3663a6871c93";
            this.adxMenuButtonDualLangAssistant.Image = 10;
            this.adxMenuButtonDualLangAssistant.ImageList = this.imageList1;
            this.adxMenuButtonDualLangAssistant.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxMenuButtonDualLangAssistant.Style = AddinExpress.MSO.ADXMsoButtonStyle.ADXmsoButtonIconAndCaption;
            this.adxMenuButtonDualLangAssistant.UpdateCounter = 9;
            this.adxMenuButtonDualLangAssistant.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonWordDualLangAssistantClick);
            // 
            // adxMenuButtonDtpTools
            // 
            this.adxMenuButtonDtpTools.BeginGroup = true;
            this.adxMenuButtonDtpTools.Caption = "DTP Tools";
            this.adxMenuButtonDtpTools.ControlTag = "3c0d316c-57c7-4d30-ab49-531953222231";
            this.adxMenuButtonDtpTools.Image = 6;
            this.adxMenuButtonDtpTools.ImageList = this.imageList1;
            this.adxMenuButtonDtpTools.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxMenuButtonDtpTools.Style = AddinExpress.MSO.ADXMsoButtonStyle.ADXmsoButtonIconAndCaption;
            this.adxMenuButtonDtpTools.UpdateCounter = 9;
            this.adxMenuButtonDtpTools.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonWordDtpToolsClick);
            // 
            // adxMenuButtonRevAssistant
            // 
            this.adxMenuButtonRevAssistant.BeginGroup = true;
            this.adxMenuButtonRevAssistant.Caption = "Tracked Changes Assistant";
            this.adxMenuButtonRevAssistant.ControlTag = "f07611eb-29ff-434b-bbd5-d0e03b04e06c";
            this.adxMenuButtonRevAssistant.Image = 7;
            this.adxMenuButtonRevAssistant.ImageList = this.imageList1;
            this.adxMenuButtonRevAssistant.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxMenuButtonRevAssistant.Style = AddinExpress.MSO.ADXMsoButtonStyle.ADXmsoButtonIconAndCaption;
            this.adxMenuButtonRevAssistant.UpdateCounter = 9;
            this.adxMenuButtonRevAssistant.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonWordRevAssistantClick);
            // 
            // adxMenuButtonBatchProcessing
            // 
            this.adxMenuButtonBatchProcessing.BeginGroup = true;
            this.adxMenuButtonBatchProcessing.Caption = "Process multiple documents";
            this.adxMenuButtonBatchProcessing.ControlTag = "0f010f83-2269-4139-a2b0-c0a3c872b3b8";
            this.adxMenuButtonBatchProcessing.Image = 4;
            this.adxMenuButtonBatchProcessing.ImageList = this.imageList1;
            this.adxMenuButtonBatchProcessing.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxMenuButtonBatchProcessing.Style = AddinExpress.MSO.ADXMsoButtonStyle.ADXmsoButtonIconAndCaption;
            this.adxMenuButtonBatchProcessing.UpdateCounter = 9;
            this.adxMenuButtonBatchProcessing.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonBatchToolClick);
            // 
            // adxMenuButtonAuthorAnonymizer
            // 
            this.adxMenuButtonAuthorAnonymizer.Caption = "Author Anonymizer";
            this.adxMenuButtonAuthorAnonymizer.ControlTag = "1bccc5c0-3eb7-4967-87c7-262df61552ee";
            this.adxMenuButtonAuthorAnonymizer.Image = 9;
            this.adxMenuButtonAuthorAnonymizer.ImageList = this.imageList1;
            this.adxMenuButtonAuthorAnonymizer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxMenuButtonAuthorAnonymizer.Style = AddinExpress.MSO.ADXMsoButtonStyle.ADXmsoButtonIconAndCaption;
            this.adxMenuButtonAuthorAnonymizer.UpdateCounter = 8;
            this.adxMenuButtonAuthorAnonymizer.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonAuthorAnonymizerClick);
            // 
            // adxMenuButtonFindSelection
            // 
            this.adxMenuButtonFindSelection.BeginGroup = true;
            this.adxMenuButtonFindSelection.Caption = "Find Selection";
            this.adxMenuButtonFindSelection.ControlTag = "d2d7ff09-75fc-47c4-b2ee-e7a09d5ab8f1";
            this.adxMenuButtonFindSelection.Image = 3;
            this.adxMenuButtonFindSelection.ImageList = this.imageList1;
            this.adxMenuButtonFindSelection.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.adxMenuButtonFindSelection.UpdateCounter = 8;
            this.adxMenuButtonFindSelection.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonFindSelectionClick);
            // 
            // adxMenuButtonConfigure
            // 
            this.adxMenuButtonConfigure.BeginGroup = true;
            this.adxMenuButtonConfigure.Caption = "Configure...";
            this.adxMenuButtonConfigure.ControlTag = "07c62045-8d63-48dc-9829-444b1144e8c9";
            this.adxMenuButtonConfigure.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxMenuButtonConfigure.UpdateCounter = 5;
            this.adxMenuButtonConfigure.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonConfigureClick);
            // 
            // adxMenuButtonAbout
            // 
            this.adxMenuButtonAbout.Caption = "About";
            this.adxMenuButtonAbout.ControlTag = "2e2241b6-4965-4f50-9fec-4d11e5e6ba12";
            this.adxMenuButtonAbout.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxMenuButtonAbout.UpdateCounter = 8;
            this.adxMenuButtonAbout.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.OnCommandBarButtonAboutClick);
            // 
            // AddinModule
            // 
            this.AddinName = "MinoVel";
            this.Namespace = "JaldeNia";
            this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaWord;
            this.AddinStartupComplete += new AddinExpress.MSO.ADXEvents_EventHandler(this.OnAddinStartupComplete);
            this.OnError += new AddinExpress.MSO.ADXError_EventHandler(this.AddinOnError);
            this.OnRibbonLoaded += new AddinExpress.MSO.ADXRibbonLoaded_EventHandler(this.RibbonLoaded);

        }
        #endregion AddinExpress MSO Generated Code, END
    }
}
