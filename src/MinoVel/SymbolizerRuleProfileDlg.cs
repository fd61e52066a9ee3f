/*
 * Edits a list of symbolizer rule profiles in one dialog. The left list holds one ProfileListItem
 * per profile, and selecting an item loads that profile's rule settings into the checkboxes,
 * phrase-list editors and language-rule grid on the right. User edits come back through
 * OnSimpleSettingChanged and the grid commit handlers, which map the sending control or row to a
 * SymbolizerRuleType, write into the selected profile's rule settings and record the profile in a
 * set of updated profiles. Save writes only the recorded profiles that are still listed, each to a
 * file named after the profile. A shared _changing flag makes every change handler and SetDirty
 * return early while code itself fills controls or rearranges the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using iGrid = TenTec.Windows.iGridLib.iGrid;
using iGCellStyle = TenTec.Windows.iGridLib.iGCellStyle;
using iGCellType = TenTec.Windows.iGridLib.iGCellType;
using iGCol = TenTec.Windows.iGridLib.iGCol;
using iGColHdrStyle = TenTec.Windows.iGridLib.iGColHdrStyle;
using iGContentAlignment = TenTec.Windows.iGridLib.iGContentAlignment;
using iGRow = TenTec.Windows.iGridLib.iGRow;
using iGRowType = TenTec.Windows.iGridLib.iGRowType;
using iGSelectionMode = TenTec.Windows.iGridLib.iGSelectionMode;
using iGBool = TenTec.Windows.iGridLib.iGBool;
using iGSortType = TenTec.Windows.iGridLib.iGSortType;
using iGStyleBase = TenTec.Windows.iGridLib.iGStyleBase;
using iGRowResizeMode = TenTec.Windows.iGridLib.iGRowResizeMode;
using iGAfterCommitEditEventArgs = TenTec.Windows.iGridLib.iGAfterCommitEditEventArgs;
using iGBeforeCommitEditEventArgs = TenTec.Windows.iGridLib.iGBeforeCommitEditEventArgs;
using iGAfterCommitEditEventHandler = TenTec.Windows.iGridLib.iGAfterCommitEditEventHandler;
using iGBeforeCommitEditEventHandler = TenTec.Windows.iGridLib.iGBeforeCommitEditEventHandler;

using JaldeNia.UI;

namespace MinoVel
{

    internal partial class SymbolizerRuleProfileDlg : Form
    {

        #region members

        /// <summary>
        /// Set by the Load handler; LayoutControls returns at once while this is false, so Resize,
        /// SplitterMoved and tab events raised during construction do not position controls before
        /// the form has loaded.
        /// </summary>
        private bool _isFormLoaded = false;

        /// <summary>
        /// True once any edit has been recorded; ConfirmDialogueClose prompts before closing only
        /// while this is set, and SetDirtyOff clears it after a save or when a removal leaves no
        /// updated profiles.
        /// </summary>
        private bool _isDirty = false;

        /// <summary>
        /// Set to true whenever a profile file is written by Save or deleted by Remove, and read by
        /// callers through ChangesMade; nothing in this class sets it back to false.
        /// </summary>
        private bool _changesMade = false;

        /// <summary>
        /// This keeps track of changes and is used to avoid setting 'dirty' flag if value is the same.
        /// </summary>
        private object fOldValue;

        /// <summary>
        /// Re-entrancy guard: while true, SwitchSelectedProfile, SetDirty and
        /// OnSimpleSettingChanged return immediately, so filling controls from a profile or editing
        /// the list in code neither writes values back nor marks anything dirty. Every setter wraps
        /// its work in try/finally so an exception cannot leave it stuck on.
        /// </summary>
        private bool _changing = false;

        /// <summary>
        /// Lets OnFormClosing skip the unsaved-changes prompt when the close was started by setting
        /// DialogResult from the Save or Close handlers, which have already decided about unsaved
        /// data.
        /// </summary>
        private bool _closingFromCode = false;

        /// <summary>
        /// Profiles edited since the last save, created lazily by SetDirty and emptied by
        /// SetDirtyOff. It may still hold a profile that has since been removed from the list;
        /// GetUpdatedProfiles filters those out.
        /// </summary>
        private HashSet<SymbolizerProfile> _updatedProfiles = null;

        /// <summary>
        /// Backing field for ConfirmImmediately; also checked by Save and Close to choose between
        /// OK/Cancel behaviour and the plain Save/Close behaviour.
        /// </summary>
        private bool _confirmImmediately = false;
        #endregion

        #region initialization

        /// <summary>
        /// Builds the dialog in a fixed order: designer controls, localized texts, minimum size,
        /// fonts, the language grid, phrase-editor providers, event wiring, and only then the
        /// profile list. Loading the profiles last means the list's selection handler and all
        /// setting handlers are already attached when the first profile is shown.
        /// </summary>
        public SymbolizerRuleProfileDlg()
        {
            // Must come first: every later statement uses controls that only exist after the
            // designer code has created them.
            InitializeComponent();

            // Mouse-wheel scrolling on the first tab is passed to a grid only when its vertical
            // scroll bar is showing; otherwise the page scrolls. The page's handle is taken once
            // the page makes it with the form: forced here, before the form's, it left the page's
            // controls undrawn under Mono.
            var wheelScrollPreventer = new PanelMouseWheelScrollPreventer
            (
                this,
                (ctl) =>
                {
                    // The predicate receives the control under the mouse wheel; only an iGrid
                    // qualifies, and only while its vertical scroll bar is visible.
                    var grid = ctl as iGrid;
                    // When this returns false the wheel message is left to scroll the tab page
                    // instead, so a grid with nothing to scroll does not swallow the wheel.
                    return (grid != null && grid.VScrollBar.Visible);
                }
            );
            tabPage1.HandleCreated += (sender, args) => wheelScrollPreventer.AssignHandle(tabPage1.Handle);

            //Disable save buttn until profile is changed
            btnSave.Enabled = false;

            //Hide the language rule -specific controls until implemented to be usable
            lblLangFilter.Visible = false;
            cboLangFilter.Visible = false;

            // Replaces the designer's English texts with resource strings before any measuring, so
            // that the autosizing done later in LayoutControls measures the localized captions.
            LocalizeUi();

            //Get approximate size of frame and padding around splitter container
            Size borderDiff = new Size(this.Width - this.ClientSize.Width, this.Height - this.ClientSize.Height);
            // Together with the frame size this gives the form's minimum size: the two panel
            // minimums plus frame, splitter and margins. For example, with a 16-pixel frame width,
            // a 4-pixel splitter and 3-pixel margins on each side, the minimum width is 100 + 400
            // + 16 + 4 + 6 = 526, and the height is 400 plus the frame and vertical margin.
            Size splitterContainerPadding = new Size(ctlSplitContainer.SplitterWidth + ctlSplitContainer.Margin.Horizontal, ctlSplitContainer.Margin.Vertical);

            //Calculate and set control's minimum size
            this.MinimumSize = new Size(ctlSplitContainer.Panel1MinSize + ctlSplitContainer.Panel2MinSize + borderDiff.Width + splitterContainerPadding.Width, 400 + borderDiff.Height + splitterContainerPadding.Height);

            //Change some labels to bold to make them stand out
            lblSpaces.Font = new Font(this.Font, FontStyle.Bold);
            // Each bold font is a new Font built from the form's own font, so the section captions
            // keep the form's family and size and differ only in weight.
            lblMissingSpaces.Font = new Font(this.Font, FontStyle.Bold);
            lblNbsps.Font = new Font(this.Font, FontStyle.Bold);
            lblTypographicalSymbols.Font = new Font(this.Font, FontStyle.Bold);

            //Make 'Save' button font bold to make it stand out
            btnSave.Font = new Font(this.Font, FontStyle.Bold);

            //Make sure that some checkboxes are disabled if first checkbox is not checked
            EnableDisableExcessiveSpaceControls(chkExcessiveSpaces.Checked);

            //Prepare language-specific grid (currently only add static list of language rules)
            InitializeLanguageRuleGrid();

            //Get language info provider and assigns it to the phrase list editors
            var langInfo = AppHelpers.Languages;
            // Only direct children of the first tab page are searched; all seven phrase-list
            // editors are added straight to tabPage1, so each receives the shared language
            // provider here.
            foreach (var ctl in tabPage1.Controls.OfType<SymbolizerSettingCheckboxPhraselist>())
            {
                ctl.LanguageInfoProvider = langInfo;
            }
            

            #region event handlers
            // The flag is set before the first layout pass; LayoutControls ignores every call made
            // before this point.
            Load += (sender, args) =>
            {
                _isFormLoaded = true;
                LayoutControls();
            };

            // Moving the splitter changes both panels' widths, so every control is positioned
            // again.
            ctlSplitContainer.SplitterMoved += (sender, args) =>
            {
                LayoutControls();
            };

            // Resizing the form changes the panel and tab sizes, so the whole layout is
            // recomputed.
            Resize += (sender, args) =>
            {
                LayoutControls();
            };

            // LayoutControlsTab1 and LayoutControlsTab2 measure ctlTabs.SelectedTab, so switching
            // tabs triggers a new layout with the newly selected page's size.
            ctlTabs.SelectedIndexChanged += (sender, args) =>
            {
                LayoutControls();
            };

            // This handler is separate from the setting handler bound later and is not guarded by
            // _changing, so the four dependent controls follow the checkbox even while a profile
            // is being loaded in code.
            chkExcessiveSpaces.CheckedChanged += (sender, args) =>
            {
                //Make sure that some checkboxes are disabled if first checkbox is not checked
                EnableDisableExcessiveSpaceControls(chkExcessiveSpaces.Checked);
            };

            // User selection of another profile reloads all editors; while _changing is set the
            // call inside returns at once, so code that alters the list must call
            // SwitchSelectedProfile itself afterwards.
            lstProfiles.SelectedIndexChanged += (sender, args) =>
            {
                SwitchSelectedProfile();
            };

            // Routes every rule control on the first tab to the single OnSimpleSettingChanged
            // handler, which works out the rule from the sender.
            BindParameterControlEventHandlers();

            // Each button handler is a thin wrapper that forwards to its Impl method inside a
            // try/catch, so an exception in a file or dialog operation is reported by
            // AppExceptionHandler instead of escaping the event.
            btnClose.Click += OnCloseButtonClick;
            btnAddProfile.Click += OnAddButtonClick;
            btnRenameProfile.Click += OnRenameButtonClick;
            btnDuplicateProfile.Click += OnDuplicateButtonClick;
            btnRemoveProfile.Click += OnRemoveButtonClick;
            btnCopyLists.Click += OnCopyDataButtonClick;
            btnHelp.Click += OnHelpButtonClicked;
            btnSave.Click += OnSaveButtonClick;

            // The closing handler catches title-bar and keyboard closes that bypass the Close
            // button and still asks about unsaved changes.
            FormClosing += OnFormClosing;

            #endregion

            // ReadProfiles returns every stored profile; LoadProfilesList throws if the list is
            // null or empty, and it puts the default profile first before selecting it.
            var profiles = ReadProfiles();
            LoadProfilesList(profiles);
        }

        #endregion

        #region properties

        /// <summary>
        /// true if any profiles were saved or deleted in this dialog
        /// </summary>
        public bool ChangesMade
        {
            // Lets the caller decide after the dialog closes whether stored profiles changed on
            // disk and need to be read again.
            get { return _changesMade; }
        }

        /// <summary>
        /// When true, dialog does not have 'Save' button, and remains open until is accepted or cancelled
        /// Default is False
        /// </summary>
        public bool ConfirmImmediately
        {
            get { return _confirmImmediately; }
            set
            {
                // Only a real change relabels the buttons: true turns Save into OK and Close into
                // Cancel, false restores Save and Close. The flag also changes what the Save and
                // Close handlers do once the dialog is open.
                if (value != _confirmImmediately)
                {
                    _confirmImmediately = value;
                    if (_confirmImmediately)
                    {
                        btnSave.Text = Properties.Resources.Button_OK;
                        btnClose.Text = Properties.Resources.Button_Cancel;
                    }
                    else
                    {
                        btnSave.Text = Properties.Resources.Button_Save;
                        btnClose.Text = Properties.Resources.Button_Close;
                    }
                }
            }
        }

        /// <summary>
        /// Selects the profile from a given profile name. Does nothing if specified profile does not exist.
        /// If profile switches using this method, profile selection switched automatically (but not other steps)
        /// </summary>
        /// <param name="profileName"></param>
        public void SetSelectedProfile(String profileName)
        {
            // Null or empty names leave the selection as it is.
            if (String.IsNullOrEmpty(profileName))
            {
                return;
            }

            bool hasSwitched = false;
            // Compares against each profile's Name, ignoring case, not against the list's display
            // text; the default profile is shown under its title but still matches the name
            // "(default)".
            for (int pos = 0; pos < lstProfiles.Items.Count; pos++)
            {
                var item = lstProfiles.Items[pos] as ProfileListItem;
                if (item != null && item.ProfileObject != null && String.Equals(item.ProfileObject.Name, profileName, StringComparison.OrdinalIgnoreCase))
                {
                    // If the matching profile is already selected nothing changes, hasSwitched
                    // stays false and the editors are not reloaded.
                    if (lstProfiles.SelectedIndex != pos)
                    {
                        lstProfiles.SelectedIndex = pos;
                        hasSwitched = true;
                    }
                    // The first match ends the search, so with two names differing only in case
                    // the earlier list entry wins.
                    break;
                }
            }

            if (hasSwitched)
            {
                //ListBox.SelectedIndex does not switch profile in code
                SwitchSelectedProfile();
            }
        }

        /// <summary>
        /// Gets list of all profiles managed by this dialog.
        /// IMPORTANT: Dlalog does not control profile persistence
        /// </summary>
        public List<SymbolizerProfile> Profiles
        {
            get
            {
                // Builds a new list on each call, but the profile objects in it are the same ones
                // the editors write into, so the caller sees every unsaved edit made in this
                // dialog.
                return lstProfiles.Items.Cast<ProfileListItem>()
                    .Where(item => item != null)
                    .Select(item => item.ProfileObject)
                    .ToList();
            }
        }

        #endregion

        #region UI event handlers

        /// <summary>
        /// Wraps the save so a failed file write is reported; if Write throws partway through, the
        /// profiles already written stay written, SetDirtyOff is not reached and Save stays
        /// enabled.
        /// </summary>
        private void OnSaveButtonClick(Object sender, EventArgs eventArgs)
        {
            try
            {
                OnSaveButtonClickImpl();
            }
            catch (Exception exc)
            {
                AppExceptionHandler.HandleException(exc);
            }
        }

        /// <summary>
        /// Writes only profiles recorded by SetDirty that are still in the list, then clears the
        /// dirty state, and in confirm-immediately mode closes the dialog with OK.
        /// </summary>
        private void OnSaveButtonClickImpl()
        {
            //Save changes
            //  Get list of profiles that need to be updated or created
            var profilesToUpdate = GetUpdatedProfiles();

            //  Make sure there is at least one profile to save
            if (profilesToUpdate == null || profilesToUpdate.Count == 0)
            {
                //Nothing to do
                SetDirtyOff();
                // SetDirty may have been called with no profile, so the dirty flag can be on with
                // nothing to write; it is cleared here so the Save button turns off.
                return;
            }

            //  Create a writer object
            var writer = new SymbolizerProfileReaderWriter();
            // Each path is the profile folder, the profile name, a dot and the profile extension;
            // for a profile named Legal and an extension of xml the file is Legal.xml in that
            // folder.
            String folderPath;

            //  Loop through the array of profiles, have the writer write profile to file
            foreach(var prf in profilesToUpdate)
            {
                //Construct profile file path
                folderPath = System.IO.Path.Combine(SymbolizerHelpers.GetProfileFolderPath(), prf.Name) + "." + SymbolizerHelpers.GetProfileFileExtension();
                // One writer is reused for all profiles; FilePath is reset before each Write so
                // every profile goes to its own file.
                writer.FilePath = folderPath;
                writer.Write(prf);
                // Set inside the loop, so it turns on only if at least one profile was actually
                // written.
                _changesMade = true;
            }
            //  Set isDirty to false

            SetDirtyOff();

            // In confirm-immediately mode a successful save also accepts the dialog.
            if (_confirmImmediately)
            {
                try
                {
                    // Setting DialogResult on a modal form closes it; the flag makes OnFormClosing
                    // skip the unsaved-changes prompt for this close, and the finally block clears
                    // it afterwards.
                    _closingFromCode = true;
                    DialogResult = DialogResult.OK;
                }
                finally
                {
                    _closingFromCode = false;
                }
            }
        }


        /// <summary>
        /// Called for user selection changes and explicitly after code changes the list; it is a
        /// no-op while _changing is set, which is why list edits made under that flag end with an
        /// explicit call.
        /// </summary>
        private void SwitchSelectedProfile()
        {
            if (_changing)
            {
                return;
            }

            // LoadSelectedProfileData expects a selected profile; every caller reaches here with
            // an item selected or returns earlier.
            LoadSelectedProfileData();
            EnableDisableControlsOnProfileChange();
        }

        /// <summary>
        /// Enables/disables various buttons based on what profile is currently selected
        /// </summary>
        private void EnableDisableControlsOnProfileChange()
        {
            // The default profile is recognised by its Name "(default)", not by the title shown in
            // the list.
            var selProfile = GetSelectedProfile();

            bool isSelectedProfileAvailable = (selProfile != null);

            bool isDefaultProfileSelected = (selProfile != null && selProfile.Name == "(default)");

            // The default profile cannot be renamed or removed, but it can be duplicated and used
            // with the phrase-copy dialog; with no selection all four buttons are disabled.
            btnRenameProfile.Enabled = isSelectedProfileAvailable && !isDefaultProfileSelected;
            btnRemoveProfile.Enabled = isSelectedProfileAvailable && !isDefaultProfileSelected;
            btnCopyLists.Enabled = isSelectedProfileAvailable;
            btnDuplicateProfile.Enabled = isSelectedProfileAvailable;
        }

        /// <summary>
        /// Controls with a checkbox and content subscribe to both events, so toggling the box and
        /// editing the text or phrase list each write the rule back. The degree and multiplication
        /// controls only report their checkbox.
        /// </summary>
        private void BindParameterControlEventHandlers()
        {
            #region Misc symbols event handlers
            chkExcessiveSpaces.CheckedChanged += OnSimpleSettingChanged;
            chkSpacesIndentStart.CheckedChanged += OnSimpleSettingChanged;
            chkSpacesRemoveStartEnd.CheckedChanged += OnSimpleSettingChanged;
            ctlSpacesRemoveBeforePunct.CheckboxCheckedChanged += OnSimpleSettingChanged;
            ctlSpacesRemoveBeforePunct.TextboxTextChanged += OnSimpleSettingChanged;
            ctlSpacesRemoveAfterPunct.CheckboxCheckedChanged += OnSimpleSettingChanged;
            ctlSpacesRemoveAfterPunct.TextboxTextChanged += OnSimpleSettingChanged;
            chkSpacesAfterEndPunct.CheckedChanged += OnSimpleSettingChanged;
            chkSpacesBeforeBrackets.CheckedChanged += OnSimpleSettingChanged;
            chkSpacesAfterBrackets.CheckedChanged += OnSimpleSettingChanged;
            chkSpacesAroundSlash.CheckedChanged += OnSimpleSettingChanged;

            ctlNbspBeforeUom.CheckboxCheckedChanged += OnSimpleSettingChanged;
            ctlNbspBeforeUom.PhraseListChanged += OnSimpleSettingChanged;
            ctlNbspBeforeNumber.CheckboxCheckedChanged += OnSimpleSettingChanged;
            ctlNbspBeforeNumber.PhraseListChanged += OnSimpleSettingChanged;
            ctlNbspGlueWordToFollowing.CheckboxCheckedChanged += OnSimpleSettingChanged;
            ctlNbspGlueWordToFollowing.PhraseListChanged += OnSimpleSettingChanged;
            ctlNbspGlueWordToPreceding.CheckboxCheckedChanged += OnSimpleSettingChanged;
            ctlNbspGlueWordToPreceding.PhraseListChanged += OnSimpleSettingChanged;
            ctlNbspGlueWordToNameTitle.CheckboxCheckedChanged += OnSimpleSettingChanged;
            ctlNbspGlueWordToNameTitle.PhraseListChanged += OnSimpleSettingChanged;
            ctlNbspGlueWordsTogether.CheckboxCheckedChanged += OnSimpleSettingChanged;
            ctlNbspGlueWordsTogether.PhraseListChanged += OnSimpleSettingChanged;
            ctlNbspReplacePhrase.CheckboxCheckedChanged += OnSimpleSettingChanged;
            ctlNbspReplacePhrase.PhraseListChanged += OnSimpleSettingChanged;
            ctlDegreeSign.CheckboxCheckedChanged += OnSimpleSettingChanged;
            ctlMultiplicationSign.CheckboxCheckedChanged += OnSimpleSettingChanged;

            chkTrademarkSign.CheckedChanged += OnSimpleSettingChanged;
            chkRegisteredMark.CheckedChanged += OnSimpleSettingChanged;
            chkCopyrightSign.CheckedChanged += OnSimpleSettingChanged;
            chkFractionSigns.CheckedChanged += OnSimpleSettingChanged;
            chkLessThanOrEqual.CheckedChanged += OnSimpleSettingChanged;
            chkMoreThanOrEqual.CheckedChanged += OnSimpleSettingChanged;
            chkEllipsis.CheckedChanged += OnSimpleSettingChanged;
            #endregion
        }

        /// <summary>
        /// Returns true when there is nothing unsaved or the user answers Yes; nothing is saved
        /// here, so Yes means the unsaved edits are dropped with the dialog.
        /// </summary>
        private bool ConfirmDialogueClose()
        {
            if (_isDirty)
            {
                var choice = MessageBox.Show(Properties.Resources.Symbolizer_ProfileMgr_Prompt_UnsavedChangesCloseDialogue, Properties.Resources.AppTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (choice == DialogResult.Yes)
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Merges phrase lists produced by the phrase-copy dialog into the listed profiles: for
        /// each incoming profile it finds the listed profile with the same name, appends phrases
        /// for each of the seven non-breaking-space rules, marks that profile dirty and refreshes
        /// the visible editor if it is the selected profile.
        /// </summary>
        private void CommitNewProfileData(List<SymbolizerProfile> newData)
        {
            if (newData == null || newData.Count == 0)
            {
                return;
            }

            // Only these seven phrase-list rules take part in copying; other rule types in the
            // incoming profiles are ignored.
            var copiedRuleTypeIDs = new[]{
                SymbolizerRuleType.GlobalNbspsBeforeUom, 
                SymbolizerRuleType.GlobalNbspsAfterNumberedNoun, 
                SymbolizerRuleType.GlobalNbspsBeforeTitle,
                SymbolizerRuleType.GlobalNbspsAfterPreposition, 
                SymbolizerRuleType.GlobalNbspsBeforeParticle,
                SymbolizerRuleType.GlobalNbspsInsidePhrase,
                SymbolizerRuleType.GlobalNbspsReplacePhrase
            };

            // Maps each copied rule to the editor showing it, so the selected profile's editors
            // can be refreshed without reloading the whole profile.
            var ruleTypeToEditorMap = new System.Collections.Generic.Dictionary<SymbolizerRuleType, SymbolizerSettingCheckboxPhraselist>();
            ruleTypeToEditorMap.Add(SymbolizerRuleType.GlobalNbspsBeforeUom, ctlNbspBeforeUom);
            ruleTypeToEditorMap.Add(SymbolizerRuleType.GlobalNbspsAfterNumberedNoun, ctlNbspBeforeNumber);
            ruleTypeToEditorMap.Add(SymbolizerRuleType.GlobalNbspsAfterPreposition, ctlNbspGlueWordToFollowing);
            ruleTypeToEditorMap.Add(SymbolizerRuleType.GlobalNbspsBeforeParticle, ctlNbspGlueWordToPreceding);
            ruleTypeToEditorMap.Add(SymbolizerRuleType.GlobalNbspsBeforeTitle, ctlNbspGlueWordToNameTitle);
            ruleTypeToEditorMap.Add(SymbolizerRuleType.GlobalNbspsInsidePhrase, ctlNbspGlueWordsTogether);
            ruleTypeToEditorMap.Add(SymbolizerRuleType.GlobalNbspsReplacePhrase, ctlNbspReplacePhrase);


            // Profiles returns the live profile objects, so appending to their rule lists edits
            // the dialog's profiles directly.
            var existingProfiles = this.Profiles;
            var selectedProfile = this.GetSelectedProfile();

            if (existingProfiles == null || existingProfiles.Count == 0
                || selectedProfile == null)
            {
                return;
            }

            foreach (SymbolizerProfile incomingProfile in newData)
            {
                //Find the existing profile with the same name
                string profileName = incomingProfile.Name;
                // The name match here is ordinal and case-sensitive; an incoming profile whose
                // name has no exact match in the list is skipped.
                var targetProfile = existingProfiles.FirstOrDefault(p => string.Equals(p.Name, profileName, StringComparison.Ordinal));
                if (targetProfile != null)
                {
                    foreach (var targetRuleType in copiedRuleTypeIDs)
                    {
                        // Only a copy that actually appended phrases marks the target dirty.
                        if (CopyPhrasesBetweenRules(targetRuleType, incomingProfile, targetProfile))
                        {
                            SetDirty(targetProfile);
                            SymbolizerSettingCheckboxPhraselist selectedEditor;
                            // Editors of profiles that are not selected need no refresh; their new
                            // phrases are loaded when that profile is next selected.
                            if (selectedProfile == targetProfile && ruleTypeToEditorMap.TryGetValue(targetRuleType, out selectedEditor))
                            {
                                var ruleSettings = targetProfile.GetRuleSettings(targetRuleType);
                                if (ruleSettings != null)
                                {
                                    // Parameters that are not a phrase list become null through
                                    // the as-cast.
                                    selectedEditor.Phrases = ruleSettings.Parameters as List<SymbolizerRulePhrase>;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends the source rule's phrases to the target rule's phrases and returns true only if
        /// something was appended. Either profile or rule missing, or an empty source list, returns
        /// false and leaves the target unchanged.
        /// </summary>
        private bool CopyPhrasesBetweenRules(SymbolizerRuleType ruleType, SymbolizerProfile sourceProfile, SymbolizerProfile targetProfile)
        {
            if (sourceProfile == null)
            {
                return false;
            }

            if (targetProfile == null)
            {
                return false;
            }

            var targetRuleSettings = targetProfile.GetRuleSettings(ruleType);
            var sourceRuleSettings = sourceProfile.GetRuleSettings(ruleType);

            if (targetRuleSettings == null || sourceRuleSettings == null)
            {
                return false;
            }

            // A source parameter that is not a phrase list is treated like an empty list.
            var srcPhraseList = sourceRuleSettings.Parameters as List<SymbolizerRulePhrase>;
            if (srcPhraseList == null || srcPhraseList.Count == 0)
            {
                return false;
            }

            //The easier version is .AddRange() if we assumed the list is always non-null
            //but I am making copies so guard against nulls

            var targetPhraseList = targetRuleSettings.Parameters as List<SymbolizerRulePhrase>;
            if (targetPhraseList == null)
            {
                // A target with no phrase list gets a new list copied from the source, so the two
                // rules do not share one list object.
                targetPhraseList = new List<SymbolizerRulePhrase>(srcPhraseList);
                targetRuleSettings.Parameters = targetPhraseList;
            }
            else
            {
                // Appends in source order without checking for repeats: a target with 2 phrases
                // and a source with 3 ends with 5, even if some are equal.
                targetPhraseList.AddRange(srcPhraseList);
            }
            return true;
        }


        /// <summary>
        /// Asks user for a name of a new profile. Returns a new name or empty string if cancelled
        /// </summary>
        /// <param name="folderPath"></param>
        /// <param name="oldName"></param>
        /// <param name="isDuplicate"></param>
        /// <returns></returns>
        private string GetNewProfileName(string folderPath, string oldName = "", bool isDuplicate = false)
        {
            // An empty folder path is rejected up front because the name check below looks for an
            // existing file in that folder.
            if (String.IsNullOrEmpty(folderPath))
            {
                throw new ArgumentNullException("folderPath");
            }

            // Names are compared ignoring case. The profile being renamed is left out so its own
            // name does not count as taken; that exclusion compares names exactly.
            var existingProfiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach(var prf in lstProfiles.Items.Cast<ProfileListItem>().Select(item => item.ProfileObject))
            {
                if (prf.Name != oldName)
                {
                    existingProfiles.Add(prf.Name);
                } 
            }

            // The input box is reused across retries and disposed when the method returns by any
            // path, including the cancel return inside the loop.
            using (InputBox dlg = new InputBox())
            {
                var profileName = String.Empty;
                dlg.Title = Properties.Resources.Symbolizer_ProfileMgr_Prompt_Profile_Title;
                if (isDuplicate)
                {
                    dlg.Prompt = Properties.Resources.Symbolizer_ProfileMgr_Prompt_DuplicateProfile_PromptText;
                }
                else
                {
                    dlg.Prompt = Properties.Resources.Symbolizer_ProfileMgr_Prompt_Profile_PromptText;
                }
                // Rename starts with the current name filled in; Add and Duplicate start with an
                // empty answer.
                dlg.Answer = oldName;
                bool goodAnswerSoFar = false;
                // Repeats the prompt until the answer passes every check or the user cancels;
                // Cancel returns an empty string, which callers treat as no change.
                do
                {
                    DialogResult result = dlg.ShowDialog();
                    if (result == DialogResult.Cancel)
                    {
                        return String.Empty;
                    }
                    // The answer is trimmed, stripped of characters invalid in file names and
                    // trimmed of trailing dots; for example "  Legal texts.. " becomes "Legal
                    // texts".
                    profileName = dlg.Answer.Trim();

                    //Remove invalid name characters
                    profileName = AppHelpers.RemoveInvalidFileNameChars(profileName).Trim();

                    //Remove trailing dots
                    profileName = profileName.TrimEnd('.');

                    //Check that new answer differs from old one
                    if (oldName != String.Empty)
                    {
                        // Re-entering the current name, even with different letter case, returns
                        // an empty string just like Cancel, so a rename that only changes case is
                        // not applied.
                        if (String.Equals(profileName, oldName, StringComparison.OrdinalIgnoreCase))
                        {
                            //Return empty string to indicate that user did not change the name
                            return String.Empty;
                        }
                    }

                    //Check that profile is not empty
                    goodAnswerSoFar = !String.IsNullOrEmpty(profileName);

                    //Check the name is not equal to 'default'
                    if (goodAnswerSoFar)
                    {
                        // Both the internal default name and its display title are reserved, in
                        // any letter case.
                        goodAnswerSoFar = !String.Equals(profileName, "(default)", StringComparison.OrdinalIgnoreCase) &&
                            !String.Equals(profileName, SymbolizerHelpers.GetDefaultProfileTitle(), StringComparison.OrdinalIgnoreCase);
                        if (!goodAnswerSoFar)
                        {
                            MessageBox.Show(Properties.Resources.Symbolizer_ProfileMgr_Warning_CannotUseDefaultName, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }

                    //Check that we don't have this profile loaded
                    if (goodAnswerSoFar && existingProfiles.Contains(profileName))
                    {
                        // The name matches another profile already in the list.
                        MessageBox.Show(Properties.Resources.Symbolizer_ProfileMgr_Warning_ProfileExists, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        goodAnswerSoFar = false;
                    }

                    //Check that we don't have a profile with this name in app data
                    if (goodAnswerSoFar)
                    {
                        // Catches a stored profile file with this name that is not in the list;
                        // the name is accepted only if no such file exists.
                        var newProfilePath = System.IO.Path.Combine(folderPath, profileName + ".xml");
                        goodAnswerSoFar = !System.IO.File.Exists(newProfilePath);
                        if (!goodAnswerSoFar)
                        {
                            MessageBox.Show(Properties.Resources.Symbolizer_ProfileMgr_Warning_ProfileExists, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            //Show the cleaned-up name on the next attempt
                            dlg.Answer = profileName;
                        }
                    }
                    else
                    {
                        // Reached when an earlier check failed, including an empty name, for which
                        // no message is shown; the cleaned-up answer is put back so the next
                        // prompt shows it.
                        dlg.Answer = profileName;
                    }
                }
                while (!goodAnswerSoFar);

                // Returns only a non-empty name that passed every check.
                return profileName;
            }
        }

        /// <summary>
        /// Hands every listed profile to the phrase-copy dialog and merges its result only when the
        /// user confirms with OK.
        /// </summary>
        private void OnCopyDataButtonClickImpl()
        {
            var profilesToCopy = new List<SymbolizerProfile>(lstProfiles.Items.Count);
            profilesToCopy.AddRange(lstProfiles.Items.Cast<ProfileListItem>().Where(p => p != null).Select(p => p.ProfileObject));
            // The list is never empty after loading, since a default profile is always inserted,
            // so this guard only protects against an empty list.
            if (profilesToCopy.Count == 0)
            {
                return;
            }

            var dlg = new SymbolizerPhraseCopier();
            dlg.LanguageInfoProvider = AppHelpers.Languages;
            dlg.Profiles = profilesToCopy;
            var result = dlg.ShowDialog();
            if (result == DialogResult.OK)
            {
                // The copy dialog's output is merged into the dialog's own profile objects;
                // nothing is written to disk until Save.
                CommitNewProfileData(dlg.NewProfileData);
            }
            // Disposed after reading the result, because NewProfileData is read from the dialog
            // after it closes.
            dlg.Dispose();
        }

        /// <summary>
        /// Marks the selected profile dirty, works out which rule the sending control stands for,
        /// writes the control's state into that rule's settings, and when the excessive-spaces box
        /// is cleared also switches off its four dependent rules.
        /// </summary>
        private void OnSimpleSettingChangedImpl(Object sender)
        {
            SetDirty(GetSelectedProfile());

            //Record the change in parameters. Figure which profile it is
            var selProfile = GetSelectedProfile();

            //Rule ID, enumerated type
            if (selProfile == null)
            {
                // With no profile selected there is nothing to write into; the dirty flag set
                // above stays on.
                return;
            }

            var rID = SymbolizerRuleType.None;
            // The sender is matched by reference against each rule control in turn; a control not
            // listed here leaves the rule as None.
            var ctl = sender as Control;
            if (ctl != null)
            {
                if (ctl == chkExcessiveSpaces)
                {
                    rID = SymbolizerRuleType.GlobalReplaceExcessiveSpaces;
                }
                else
                    if (ctl == chkSpacesIndentStart)
                    {
                        rID = SymbolizerRuleType.GlobalRemoveSpacesIndentLine;
                
                    }
                    else
                        if (ctl == chkSpacesRemoveStartEnd)
                        {
                            rID = SymbolizerRuleType.GlobalRemoveSpacesAtStartEnd;
                        }
                        else
                            if (ctl == ctlSpacesRemoveBeforePunct)
                            {
                                rID = SymbolizerRuleType.GlobalRemoveSpacesBeforePunct;
                            }
                            else
                                if (ctl == ctlSpacesRemoveAfterPunct)
                                {
                                    rID = SymbolizerRuleType.GlobalRemoveSpacesAfterPunct;
                                }
                                else
                                    if (ctl == chkSpacesAfterEndPunct)
                                    {
                                        rID = SymbolizerRuleType.GlobalInsertSpacesAfterEndPunct;
                                    }
                                    else
                                        if (ctl == chkSpacesBeforeBrackets)
                                        {
                                            rID = SymbolizerRuleType.GlobalInsertSpacesBeforeBracket;
                                        }
                                        else
                                            if (ctl == chkSpacesAfterBrackets)
                                            {
                                                rID = SymbolizerRuleType.GlobalInsertSpacesAfterBracket;
                                            }
                                            else
                                                if (ctl == chkSpacesAroundSlash)
                                                {
                                                    rID = SymbolizerRuleType.GlobalInsertSpacesAroundSlash;
                                                }
                                                else
                                                    if (ctl == ctlNbspBeforeUom)
                                                    {
                                                        rID = SymbolizerRuleType.GlobalNbspsBeforeUom;
                                                    }
                                                    else
                                                        if (ctl == ctlNbspBeforeNumber)
                                                        {
                                                            rID = SymbolizerRuleType.GlobalNbspsAfterNumberedNoun;
                                                        }
                                                        else
                                                            if (ctl == ctlNbspGlueWordToFollowing)
                                                            {
                                                                rID = SymbolizerRuleType.GlobalNbspsAfterPreposition;
                                                            }
                                                            else
                                                                if (ctl == ctlNbspGlueWordToPreceding)
                                                                {
                                                                    rID = SymbolizerRuleType.GlobalNbspsBeforeParticle;
                                                                }
                                                                else
                                                                    if (ctl == ctlNbspGlueWordToNameTitle)
                                                                    {
                                                                        rID = SymbolizerRuleType.GlobalNbspsBeforeTitle;
                                                                    }
                                                                    else
                                                                        if (ctl == ctlNbspGlueWordsTogether)
                                                                        {
                                                                            rID = SymbolizerRuleType.GlobalNbspsInsidePhrase;
                                                                        }
                                                                        else
                                                                            if (ctl == ctlNbspReplacePhrase)
                                                                            {
                                                                                rID = SymbolizerRuleType.GlobalNbspsReplacePhrase;
                                                                            }
                                                                            else
                                                                                if (ctl == ctlDegreeSign)
                                                                                {
                                                                                    rID = SymbolizerRuleType.GlobalSymbolsDegreeSign;
                                                                                }
                                                                                else
                                                                                    if (ctl == ctlMultiplicationSign)
                                                                                    {
                                                                                        rID = SymbolizerRuleType.GlobalSymbolsMultiplicationSign;
                                                                                    }
                                                                                    else
                                                                                        if (ctl == chkTrademarkSign)
                                                                                        {
                                                                                            rID = SymbolizerRuleType.GlobalSymbolsTrademarkSign;
                                                                                        }
                                                                                        else
                                                                                            if (ctl == chkRegisteredMark)
                                                                                            {
                                                                                                rID = SymbolizerRuleType.GlobalSymbolsRegisteredMark;
                                                                                            }
                                                                                            else
                                                                                                if (ctl == chkCopyrightSign)
                                                                                                {
                                                                                                    rID = SymbolizerRuleType.GlobalSymbolsCopyrightSign;
                                                                                                }
                                                                                                else
                                                                                                    if (ctl == chkFractionSigns)
                                                                                                    {
                                                                                                        rID = SymbolizerRuleType.GlobalSymbolsFractionSigns;
                                                                                                    }
                                                                                                    else
                                                                                                        if (ctl == chkLessThanOrEqual)
                                                                                                        {
                                                                                                            rID = SymbolizerRuleType.GlobalSymbolsLessThanOrEqual;
                                                                                                        }
                                                                                                        else
                                                                                                            if (ctl == chkMoreThanOrEqual)
                                                                                                            {
                                                                                                                rID = SymbolizerRuleType.GlobalSymbolsMoreThanOrEqual;
                                                                                                            }
                                                                                                            else
                                                                                                                if (ctl == chkEllipsis)
                                                                                                                {
                                                                                                                    rID = SymbolizerRuleType.GlobalSymbolsEllipsis;
                                                                                                                }
            }

            //Do not assert, since controls for unimplemented rules don't have IDs assigned
            if (rID == SymbolizerRuleType.None)
            {
                // Senders without a rule mapping stop here after having marked the profile dirty.
                return;
            }

            //Current settings
            var currentSettings = selProfile.GetRuleSettings(rID);

            // The settings object is written according to the kind of control that raised the
            // event; the same rule can be raised by its checkbox or by its content.
            switch (rID)
            {
                #region Cases that bind to SymbolizerSetting derivatives

                // Phrase-list rules store both the active state and the editor's phrase list,
                // whichever of the two changed.
                case SymbolizerRuleType.GlobalNbspsBeforeUom:
                case SymbolizerRuleType.GlobalNbspsAfterNumberedNoun:
                case SymbolizerRuleType.GlobalNbspsAfterPreposition:
                case SymbolizerRuleType.GlobalNbspsBeforeParticle:
                case SymbolizerRuleType.GlobalNbspsBeforeTitle:
                case SymbolizerRuleType.GlobalNbspsInsidePhrase:
                case SymbolizerRuleType.GlobalNbspsReplacePhrase:
                {
                    var phrases = sender as SymbolizerSettingCheckboxPhraselist;
                    if (phrases != null)
                    {
                        currentSettings.IsActive = phrases.Checked;
                        currentSettings.Parameters = phrases.Phrases;
                    }
                    break;
                }

                // The punctuation controls store their checkbox as IsActive and their text box
                // contents as the string parameter.
                case SymbolizerRuleType.GlobalRemoveSpacesBeforePunct:
                case SymbolizerRuleType.GlobalRemoveSpacesAfterPunct:
                {
                    var chkText = sender as CheckboxTextbox;
                    if (chkText != null)
                    {
                        currentSettings.IsActive = chkText.Checked;
                        currentSettings.Parameters = chkText.TextboxText;
                    }
                    break;
                }

                // These two controls only report their checkbox, so only IsActive is updated.
                case SymbolizerRuleType.GlobalSymbolsDegreeSign:
                case SymbolizerRuleType.GlobalSymbolsMultiplicationSign:
                {
                    var chkText = sender as SymbolizerSettingCheckbox;
                    if (chkText != null)
                    {
                        currentSettings.IsActive = chkText.Checked;
                    }
                    break;
                }

                #endregion

                // All remaining mapped rules are plain checkboxes; a sender of another type leaves
                // the settings unchanged.
                default:
                {
                    //Default case supports plain check boxes
                    var chk = sender as CheckBox;
                    if (chk != null)
                    {
                        currentSettings.IsActive = chk.Checked;
                    }
                }
                    break;
            }

            //Conditionally disable other controls if this one is disabled
            String[] childControlNames = null;

            // Clearing the main excessive-spaces box also switches off its four dependent rules;
            // checking it again re-enables the controls but leaves those rules off.
            if (ctl == chkExcessiveSpaces && chkExcessiveSpaces.Checked == false)
            {
                //Disable all controls but 'replace excessive spaces'

                childControlNames = new[]{
                    "chkSpacesIndentStart",
                    "chkSpacesRemoveStartEnd",
                    "ctlSpacesRemoveBeforePunct",
                    "ctlSpacesRemoveAfterPunct"
                };
            }
            if (childControlNames != null)
            {
                foreach (var childCtlName in childControlNames)
                {
                    // The names must equal the designer Name of each control, because the
                    // Deactivate helpers find the control by name in tabPage1.Controls.
                    switch (childCtlName)
                    {
                        case "chkSpacesIndentStart":
                            // The rule is turned off in the profile first; unchecking the control
                            // then raises its own change event, which re-enters this method and
                            // writes the same false value again.
                            DeactivateRule(selProfile, SymbolizerRuleType.GlobalRemoveSpacesIndentLine);
                            DeactivateCheckboxCtl(childCtlName);
                            break;
                        case "chkSpacesRemoveStartEnd":
                            DeactivateRule(selProfile, SymbolizerRuleType.GlobalRemoveSpacesAtStartEnd);
                            DeactivateCheckboxCtl(childCtlName);
                            break;
                        case "ctlSpacesRemoveBeforePunct":
                            DeactivateRule(selProfile, SymbolizerRuleType.GlobalRemoveSpacesBeforePunct);
                            DeactivateCheckboxTextboxCtl(childCtlName);
                            break;
                        case "ctlSpacesRemoveAfterPunct":
                            DeactivateRule(selProfile, SymbolizerRuleType.GlobalRemoveSpacesAfterPunct);
                            DeactivateCheckboxTextboxCtl(childCtlName);
                            break;
                        default:

                            break;

                    }
                }
            }
        }

        /// <summary>
        /// Turns a rule off in the given profile; a rule the profile lacks is ignored.
        /// </summary>
        private void DeactivateRule(SymbolizerProfile profile, SymbolizerRuleType ruleType)
        {
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }

            SymbolizerRuleSettings ruleSettings = profile.GetRuleSettings(ruleType);
            if (ruleSettings != null)
            {
                ruleSettings.IsActive = false;
            }
        }

        private void DeactivateCheckboxCtl(String checkBoxName)
        {
            // Controls[name] looks up direct children of the tab page by their Name; a missing
            // name or a control of another type gives null and nothing happens.
            var ctl = tabPage1.Controls[checkBoxName] as CheckBox;
            // Unchecks only if checked, so a box that is already clear raises no change event.
            if (ctl != null && ctl.Checked)
            {
                ctl.Checked = false;
            }
        }

        private void DeactivateCheckboxTextboxCtl(String checkBoxName)
        {
            // Same lookup as DeactivateCheckboxCtl, for the checkbox-and-text controls.
            var ctl = tabPage1.Controls[checkBoxName] as CheckboxTextbox;
            if (ctl != null && ctl.Checked)
            {
                ctl.Checked = false;
            }
        }

        /// <summary>
        /// Removes the selected profile after confirmation: its file is deleted at once, not at
        /// Save, and the item leaves the list. The default profile cannot be removed.
        /// </summary>
        private void OnRemoveButtonClickImpl()
        {
            var delProfile = GetSelectedProfile();
            if (delProfile == null)
            {
                return;
            }

            var profileName = delProfile.Name;
            if (profileName == "(default)")
            {
                //Can't delete this one
                return;
            }

            var choice = MessageBox.Show(Properties.Resources.Symbolizer_ProfileMgr_Prompt_RemoveProfile, Properties.Resources.AppTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (choice == DialogResult.No)
            {
                return;
            }

            var fn = System.IO.Path.Combine(SymbolizerHelpers.GetProfileFolderPath(), delProfile.Name) + "." + SymbolizerHelpers.GetProfileFileExtension();
            if (System.IO.File.Exists(fn))
            {
                // The file is deleted immediately, so answering No to the close prompt afterwards
                // does not bring the profile back.
                System.IO.File.Delete(fn);
            }
            // Set even when no file existed, since the profile list itself changed.
            _changesMade = true;

            try
            {
                _changing = true;
                // A selected item is guaranteed here because GetSelectedProfile returned a
                // profile. Removing and reselecting under _changing keeps the selection handler
                // from loading data for an intermediate selection.
                lstProfiles.Items.RemoveAt(lstProfiles.SelectedIndex);
                if (lstProfiles.Items.Count > 0)
                {
                    lstProfiles.SelectedIndex = 0;
                }
            }
            finally
            {
                _changing = false;
            }

            // The selection handler was suppressed above, so the editors and buttons are refreshed
            // for the newly selected first profile here.
            SwitchSelectedProfile();

            var updatedProfiles = GetUpdatedProfiles();
            // GetUpdatedProfiles drops profiles no longer in the list; if the removed profile was
            // the only edited one, nothing is left to save and the dirty state is cleared.
            if (updatedProfiles == null || updatedProfiles.Count == 0)
            {
                SetDirtyOff();
            }
        }

        /// <summary>
        /// Creates a new profile from the factory without using a file, renames it, copies the
        /// selected profile's rules into it and appends it to the list without selecting it; it is
        /// written at the next Save.
        /// </summary>
        private void OnDuplicateButtonClickImpl()
        {
            var srcProfile = GetSelectedProfile();
            if (srcProfile == null)
            {
                return;
            }
            
            String newName = GetNewProfileName(SymbolizerHelpers.GetProfileFolderPath(), "", true);
            // An empty name means the user cancelled.
            if (newName != String.Empty)
            {
                var defaultFactory = new SymbolizerDefaultProfileFactory();
                defaultFactory.UseFile = false;
                var newProfile = defaultFactory.Create();
                newProfile.Name = newName;
                newProfile.IsBuiltIn = false;

                SymbolizerHelpers.CopyProfileRules(srcProfile, newProfile);

                try
                {
                    // The list change is made under _changing so no selection handler runs; the
                    // new item is added at the end and the current selection stays.
                    _changing = true;
                    var item = new ProfileListItem(newName, newProfile);
                    lstProfiles.Items.Add(item);
                }
                finally
                {
                    _changing = false;
                }

                // Recording the new profile as updated is what makes Save write a file for it.
                SetDirty(newProfile);
            }
        }

        /// <summary>
        /// Renames the selected profile: the existing file, if any, is moved on disk at once, then
        /// the profile object, name box and list text are updated and the profile is marked dirty
        /// so Save writes it under the new name.
        /// </summary>
        private void OnRenameButtonClickImpl()
        {
            var selProfile = GetSelectedProfile();
            if (selProfile == null)
            {
                return;
            }

            // The default profile is recognised by its internal name and cannot be renamed.
            var profileName = selProfile.Name;

            if (profileName == "(default)")
            {
                //Cannot rename this profile
                return;
            }

            String newName = GetNewProfileName(SymbolizerHelpers.GetProfileFolderPath(), profileName);
            if (newName != String.Empty)
            {
                //Rename old profile file (if exists)
                //Doesn't matter whether it's loaded or not

                String oldPath = System.IO.Path.Combine(SymbolizerHelpers.GetProfileFolderPath(), selProfile.Name) + "." + SymbolizerHelpers.GetProfileFileExtension();
                if (System.IO.File.Exists(oldPath))
                {
                    //Rename it
                    String newPath = System.IO.Path.Combine(SymbolizerHelpers.GetProfileFolderPath(), newName) + "." + SymbolizerHelpers.GetProfileFileExtension();
                    // File.Move throws if the target path already exists; the exception reaches
                    // AppExceptionHandler through the click wrapper before the profile object is
                    // renamed. For example, renaming Legal to Contracts moves Legal.ext to
                    // Contracts.ext, with ext the profile extension.
                    System.IO.File.Move(oldPath, newPath);
                }

                //Assign new name to the profile object
                selProfile.Name = newName;
                txtProfileName.Text = newName;

                var selItem = lstProfiles.SelectedItem as ProfileListItem;
                if (selItem != null)
                {
                    // The list box shows ToString of its items, so the item text is changed and
                    // the row redrawn; the refresh runs under _changing so any selection events it
                    // raises are ignored.
                    selItem.Text = newName;
                    //Refresh listbox list
                    try
                    {
                        _changing = true;
                        ListHelpers.RefreshListItem(lstProfiles, lstProfiles.SelectedIndex);
                    }
                    finally
                    {
                        _changing = false;
                    }
                }

                //Set isDirty to on
                SetDirty(GetSelectedProfile());
            }
        }

        /// <summary>
        /// Adds a profile built by the factory with UseFile set, appends it and selects it;
        /// selecting raises the list's selection handler, which loads the new profile into the
        /// editors.
        /// </summary>
        private void OnAddButtonClickImpl()
        {
            String newName = GetNewProfileName(SymbolizerHelpers.GetProfileFolderPath());
            if (newName == String.Empty)
            {
                return;
            }

            var factory = new SymbolizerDefaultProfileFactory();
            factory.UseFile = true;
            var newProfile = factory.Create();
            newProfile.Name = newName;
            newProfile.IsBuiltIn = false;

            var newProfileItem = new ProfileListItem(newName, newProfile);
            lstProfiles.Items.Add(newProfileItem);
            //Select newly added item (it will be last one)
            lstProfiles.SelectedIndex = lstProfiles.Items.Count -1;

            //Set isDirty to true
            SetDirty(newProfile);
        }

        /// <summary>
        /// In confirm-immediately mode Close means Cancel and closes without a prompt; otherwise it
        /// asks about unsaved changes and, if allowed, closes with OK.
        /// </summary>
        private void OnCloseButtonClickImpl()
        {
            if (_confirmImmediately)
            {
                _closingFromCode = true;
                DialogResult = DialogResult.Cancel;
            }
            else
            {
                if (ConfirmDialogueClose())
                {
                    try
                    {
                        _closingFromCode = true;
                        DialogResult = DialogResult.OK;
                    }
                    finally
                    {
                        _closingFromCode = false;
                    }
                }
            }
        }

        #endregion

        #region helper methods

        /// <summary>
        /// All profiles come from SymbolizerHelpers; LoadProfilesList throws if this returns
        /// nothing.
        /// </summary>
        private List<SymbolizerProfile> ReadProfiles()
        {
            return SymbolizerHelpers.GetAllProfiles();
        }

        /// <summary>
        /// Loads profile data based on what profile is currently selected in the listbox.
        /// Profile is guaranteed to be non-null
        /// </summary>
        private void LoadSelectedProfileData()
        {
            var selProfile = GetSelectedProfile();
            //Profile is guaranteed to be non-null

            try
            {
                _changing = true;

                // The default profile is shown under its display title instead of its internal
                // name.
                if ("(default)" == selProfile.Name)
                {
                    txtProfileName.Text = SymbolizerHelpers.GetDefaultProfileTitle();
                }
                else
                {
                    txtProfileName.Text = selProfile.Name;
                }

                LoadCheckboxRuleSetting(selProfile, SymbolizerRuleType.GlobalReplaceExcessiveSpaces, chkExcessiveSpaces);                
                LoadCheckboxRuleSetting(selProfile, SymbolizerRuleType.GlobalRemoveSpacesIndentLine, chkSpacesIndentStart);
                LoadCheckboxRuleSetting(selProfile, SymbolizerRuleType.GlobalRemoveSpacesAtStartEnd, chkSpacesRemoveStartEnd);
                LoadCheckboxTextboxRuleSetting(selProfile, SymbolizerRuleType.GlobalRemoveSpacesBeforePunct, ctlSpacesRemoveBeforePunct);
                LoadCheckboxTextboxRuleSetting(selProfile, SymbolizerRuleType.GlobalRemoveSpacesAfterPunct, ctlSpacesRemoveAfterPunct);
                // Keeps the four dependent controls enabled only when the loaded excessive-spaces
                // box is checked.
                EnableDisableExcessiveSpaceControls(chkExcessiveSpaces.Checked);

                LoadCheckboxRuleSetting(selProfile, SymbolizerRuleType.GlobalInsertSpacesAfterEndPunct, chkSpacesAfterEndPunct);
                LoadCheckboxRuleSetting(selProfile, SymbolizerRuleType.GlobalInsertSpacesBeforeBracket, chkSpacesBeforeBrackets);
                LoadCheckboxRuleSetting(selProfile, SymbolizerRuleType.GlobalInsertSpacesAfterBracket, chkSpacesAfterBrackets);
                LoadCheckboxRuleSetting(selProfile, SymbolizerRuleType.GlobalInsertSpacesAroundSlash, chkSpacesAroundSlash);

                LoadCheckboxPhraselistRuleSetting(selProfile, SymbolizerRuleType.GlobalNbspsBeforeUom, ctlNbspBeforeUom);
                LoadCheckboxPhraselistRuleSetting(selProfile, SymbolizerRuleType.GlobalNbspsAfterNumberedNoun, ctlNbspBeforeNumber);
                LoadCheckboxPhraselistRuleSetting(selProfile, SymbolizerRuleType.GlobalNbspsAfterPreposition, ctlNbspGlueWordToFollowing);
                LoadCheckboxPhraselistRuleSetting(selProfile, SymbolizerRuleType.GlobalNbspsBeforeParticle, ctlNbspGlueWordToPreceding);
                LoadCheckboxPhraselistRuleSetting(selProfile, SymbolizerRuleType.GlobalNbspsBeforeTitle, ctlNbspGlueWordToNameTitle);
                LoadCheckboxPhraselistRuleSetting(selProfile, SymbolizerRuleType.GlobalNbspsInsidePhrase, ctlNbspGlueWordsTogether);
                LoadCheckboxPhraselistRuleSetting(selProfile, SymbolizerRuleType.GlobalNbspsReplacePhrase, ctlNbspReplacePhrase);
                LoadSymbolizerCheckboxRuleSetting(selProfile, SymbolizerRuleType.GlobalSymbolsDegreeSign, ctlDegreeSign);
                LoadSymbolizerCheckboxRuleSetting(selProfile, SymbolizerRuleType.GlobalSymbolsMultiplicationSign, ctlMultiplicationSign);
                LoadCheckboxRuleSetting(selProfile, SymbolizerRuleType.GlobalSymbolsTrademarkSign, chkTrademarkSign);
                LoadCheckboxRuleSetting(selProfile, SymbolizerRuleType.GlobalSymbolsRegisteredMark, chkRegisteredMark);
                LoadCheckboxRuleSetting(selProfile, SymbolizerRuleType.GlobalSymbolsCopyrightSign, chkCopyrightSign);
                LoadCheckboxRuleSetting(selProfile, SymbolizerRuleType.GlobalSymbolsFractionSigns, chkFractionSigns);
                LoadCheckboxRuleSetting(selProfile, SymbolizerRuleType.GlobalSymbolsLessThanOrEqual, chkLessThanOrEqual);
                LoadCheckboxRuleSetting(selProfile, SymbolizerRuleType.GlobalSymbolsMoreThanOrEqual, chkMoreThanOrEqual);
                LoadCheckboxRuleSetting(selProfile, SymbolizerRuleType.GlobalSymbolsEllipsis, chkEllipsis);
                
                // Language-specific rules live in the grid rows, not in separate controls.
                LoadGridRules(selProfile);

            }
            finally
            {
                _changing = false;
            }
        }

        /// <summary>
        /// Copies the active state of each language rule from the profile into the checkbox cell of
        /// its grid row. Group rows are skipped, and a row whose rule has no settings in this
        /// profile keeps the value it already showed.
        /// </summary>
        private void LoadGridRules(SymbolizerProfile profile)
        {
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }

            try
            {
                // BeginUpdate and EndUpdate bracket the changes so the grid redraws once;
                // EndUpdate sits in finally so the early return below still ends the update.
                ctlLangRules.BeginUpdate();

                foreach (iGRow row in ctlLangRules.Rows)
                {
                    if (row.Type == iGRowType.Normal)
                    {
                        // AddRule stored the rule type in the first cell's AuxValue; the as-cast
                        // to a nullable enum gives null for any other value.
                        var rType = row.Cells[0].AuxValue as SymbolizerRuleType?;
                        if (rType == null)
                        {
                            //should never happen
                            return;
                        }

                        var ruleSettings = profile.GetRuleSettings(rType.Value);
                        if (ruleSettings != null)
                        {
                            row.Cells[0].Value = ruleSettings.IsActive;
                        }
                    }
                }
            }
            finally
            {
                ctlLangRules.EndUpdate();
            }
        }

        /// <summary>
        /// Sets the editor's checkbox and phrase list from the rule; a profile without this rule
        /// gives an unchecked editor with no phrases, and a parameter that is not a phrase list
        /// becomes null.
        /// </summary>
        private void LoadCheckboxPhraselistRuleSetting(SymbolizerProfile profile, SymbolizerRuleType ruleType, SymbolizerSettingCheckboxPhraselist phraseList)
        {
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }

            if (phraseList == null)
            {
                throw new ArgumentNullException("phraseList");
            }

            // Enum.IsDefined rejects values cast from integers that match no named rule type.
            if (!Enum.IsDefined(typeof(SymbolizerRuleType), ruleType))
            {
                throw new ArgumentOutOfRangeException("ruleType");
            }

            var currentRuleSettings = profile.GetRuleSettings(ruleType);
            if (currentRuleSettings != null)
            {
                phraseList.Checked = currentRuleSettings.IsActive;
                phraseList.Phrases = currentRuleSettings.Parameters as List<SymbolizerRulePhrase>;
            }
            else
            {
                phraseList.Checked = false;
                phraseList.Phrases = null;
            }
        }

        /// <summary>
        /// A missing rule shows as an unchecked box.
        /// </summary>
        private void LoadCheckboxRuleSetting(SymbolizerProfile profile, SymbolizerRuleType ruleType, CheckBox checkBox)
        {
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }

            if (checkBox == null)
            {
                throw new ArgumentNullException("checkBox");
            }

            if (!Enum.IsDefined(typeof(SymbolizerRuleType), ruleType))
            {
                throw new ArgumentOutOfRangeException("ruleType");
            }

            var currentRuleSettings = profile.GetRuleSettings(ruleType);
            checkBox.Checked = (currentRuleSettings != null && currentRuleSettings.IsActive);
        }

        /// <summary>
        /// Same as LoadCheckboxRuleSetting, for the checkbox controls that also show an example
        /// box.
        /// </summary>
        private void LoadSymbolizerCheckboxRuleSetting(SymbolizerProfile profile, SymbolizerRuleType ruleType, SymbolizerSettingCheckbox checkBox)
        {
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }

            if (checkBox == null)
            {
                throw new ArgumentNullException("checkBox");
            }

            if (!Enum.IsDefined(typeof(SymbolizerRuleType), ruleType))
            {
                throw new ArgumentOutOfRangeException("ruleType");
            }

            var currentRuleSettings = profile.GetRuleSettings(ruleType);
            checkBox.Checked = (currentRuleSettings != null && currentRuleSettings.IsActive);
        }

        /// <summary>
        /// A missing rule clears both text and checkbox; otherwise the text comes from a string
        /// parameter, or empty for any other parameter, and the checkbox from IsActive.
        /// </summary>
        private void LoadCheckboxTextboxRuleSetting(SymbolizerProfile profile, SymbolizerRuleType ruleType, CheckboxTextbox checkedTextbox)
        {
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }

            if (checkedTextbox == null)
            {
                throw new ArgumentNullException("checkedTextbox");
            }

            if (!Enum.IsDefined(typeof(SymbolizerRuleType), ruleType))
            {
                throw new ArgumentOutOfRangeException("ruleType");
            }

            var currentRuleSettings = profile.GetRuleSettings(ruleType);
            if (currentRuleSettings == null)
            {
                checkedTextbox.TextboxText = "";
                checkedTextbox.Checked = false;
                return;
            }


            checkedTextbox.TextboxText = (currentRuleSettings.Parameters as String) ?? String.Empty;
            checkedTextbox.Checked = currentRuleSettings.IsActive;
        }

        /// <summary>
        /// Resets every editor to unchecked and empty under _changing, including the grid's
        /// checkbox cells, without touching any profile.
        /// </summary>
        private void ClearProfileData()
        {
            try
            {
                _changing = true;
                txtProfileName.Text = "";
                chkExcessiveSpaces.Checked = false;
                chkSpacesIndentStart.Checked = false;
                chkSpacesRemoveStartEnd.Checked = false;
                ctlSpacesRemoveBeforePunct.Checked = false;
                ctlSpacesRemoveAfterPunct.Checked = false;
                //Make sure that some checkboxes are disabled if first checkbox is not checked
                EnableDisableExcessiveSpaceControls(false);

                chkSpacesAfterEndPunct.Checked = false;
                chkSpacesBeforeBrackets.Checked = false;
                chkSpacesAfterBrackets.Checked = false;
                chkSpacesAroundSlash.Checked = false;

                ctlNbspBeforeUom.Checked = false;
                ctlNbspBeforeUom.Phrases = null;
                ctlNbspBeforeNumber.Checked = false;
                ctlNbspBeforeNumber.Phrases = null;
                ctlNbspGlueWordToFollowing.Checked = false;
                ctlNbspGlueWordToFollowing.Phrases = null;
                ctlNbspGlueWordToPreceding.Checked = false;
                ctlNbspGlueWordToPreceding.Phrases = null;
                ctlNbspGlueWordToNameTitle.Checked = false;
                ctlNbspGlueWordToNameTitle.Phrases = null;
                ctlNbspGlueWordsTogether.Checked = false;
                ctlNbspGlueWordsTogether.Phrases = null;
                ctlNbspReplacePhrase.Checked = false;
                ctlNbspReplacePhrase.Phrases = null;

                ctlDegreeSign.Checked = false;
                ctlMultiplicationSign.Checked = false;
                chkTrademarkSign.Checked = false;
                chkRegisteredMark.Checked = false;
                chkCopyrightSign.Checked = false;
                chkFractionSigns.Checked = false;
                chkLessThanOrEqual.Checked = false;
                chkMoreThanOrEqual.Checked = false;
                chkEllipsis.Checked = false;

                //Clear language-specific rules
                foreach (iGRow row in ctlLangRules.Rows)
                {
                    if (row.Type == iGRowType.Normal)
                    {
                        row.Cells[0].Value = false;
                    }
                }
            }
            finally
            {
                _changing = false;
            }
        }

        /// <summary>
        /// Changes only the enabled state; the dependent boxes keep their checked values.
        /// </summary>
        private void EnableDisableExcessiveSpaceControls(bool enabled)
        {
            chkSpacesIndentStart.Enabled = enabled;
            chkSpacesRemoveStartEnd.Enabled = enabled;
            ctlSpacesRemoveBeforePunct.Enabled = enabled;
            ctlSpacesRemoveAfterPunct.Enabled = enabled;
        }

        /// <summary>
        /// Returns null when the list is empty or nothing is selected; callers check for null
        /// except where a selection is already known.
        /// </summary>
        private SymbolizerProfile GetSelectedProfile()
        {
            if (lstProfiles.Items.Count == 0)
            {
                return null;
            }

            var selItem = lstProfiles.SelectedItem as ProfileListItem;
            if (selItem != null)
            {
                return selItem.ProfileObject;
            }

            return null;
        }

        /// <summary>
        /// Loads list of profiles into internal data structure and loads names into appropriate listbox control.
        /// </summary>
        /// <param name="profiles"></param>
        private void LoadProfilesList(List<SymbolizerProfile> profiles)
        {
            if (profiles == null || profiles.Count == 0)
            {
                //This should not happen because if none are found, default profile is created
                throw new ArgumentException("No profiles were loaded.", "profiles");
            }

            try
            {
                // The whole refill runs under _changing so clearing and adding items does not
                // trigger profile loads.
                _changing = true;
                lstProfiles.Items.Clear();

                int index = 0;
                bool hasDefaultOrder = false;

                ProfileListItem item;
                foreach (var prf in profiles)
                {
                    //Default profile goes to the top
                    if (String.Equals(prf.Name, "(default)", StringComparison.OrdinalIgnoreCase))
                    {
                        // A second default entry throws, as the list keeps exactly one at the top.
                        if (hasDefaultOrder)
                        {
                            //Only one default order could be added
                            //This should actually not happen because loading logic checks for duplicates
                            throw new InvalidOperationException("Default profile already exists.");
                        }
                        // The default item shows the display title, while its profile keeps the
                        // internal name.
                        item = new ProfileListItem(SymbolizerHelpers.GetDefaultProfileTitle(), prf);
                        if (index == 0)
                        {
                            lstProfiles.Items.Add(item);
                        }
                        else
                        {
                            lstProfiles.Items.Insert(0, item);
                        }
                        hasDefaultOrder = true;
                    }
                    else
                    {
                        item = new ProfileListItem(prf.Name, prf);
                        lstProfiles.Items.Add(item);
                    }
                    index++;
                }

                //Make sure we have default profile
                if (!hasDefaultOrder)
                {
                    //profiles do not have a default profile
                    var defProfileFactory = new SymbolizerDefaultProfileFactory();
                    // The created default profile is not recorded as updated, so it is written
                    // only if the user edits it and saves.
                    defProfileFactory.UseFile = false;
                    var defaultProfileListItem = new ProfileListItem(SymbolizerHelpers.GetDefaultProfileTitle(), defProfileFactory.Create());
                    lstProfiles.Items.Insert(0, defaultProfileListItem);
                }
            }
            finally
            {
                _changing = false;
            }
            
            // After the refill the first item, the default profile, is selected and loaded
            // explicitly, because the selection handler was suppressed during the refill.
            if (lstProfiles.Items.Count > 0)
            {
                lstProfiles.SelectedIndex = 0;
                SwitchSelectedProfile();
            }
        }


        #region grid
        /// <summary>
        /// Sets up the language-rule grid with two columns, a checkbox in column 0 and the rule
        /// text in column 1; AddRule, LoadGridRules and the commit handlers all rely on that order.
        /// </summary>
        private void InitializeLanguageRuleGrid()
        {
            var grid = ctlLangRules;
            // Row mode with multi-simple selection selects whole rows; ProcessTab false leaves Tab
            // for moving between dialog controls.
            grid.RowMode = true;
            grid.RowResizeMode = iGRowResizeMode.None;
            grid.SelectionMode = iGSelectionMode.MultiSimple;
            grid.ProcessTab = false;

            try
            {
                grid.BeginUpdate();

                var textCellStyle = new iGCellStyle(true);
                textCellStyle.TextAlign = iGContentAlignment.TopLeft;
                textCellStyle.ReadOnly = iGBool.NotSet;

                var checkboxCellStyle = new iGCellStyle(true);
                checkboxCellStyle.Type = iGCellType.Check;
                checkboxCellStyle.ImageAlign = iGContentAlignment.MiddleCenter;
                checkboxCellStyle.ReadOnly = iGBool.False;
                checkboxCellStyle.SingleClickEdit = iGBool.NotSet;

                
                iGCol fColumn;
                //+  8 for widths of separator
                int colWidthTarget = 40;
                // Gives the text column the rest of the width. For example, with a 610-pixel
                // client width and a 17-pixel scroll bar: 610 - 17 - 8 - 40 = 545.
                int firstColumnTargetWidth = grid.ClientSize.Width - grid.VScrollBar.Width - 8 - colWidthTarget;

                //First column: enabled/disabled checkbox
                fColumn = grid.Cols.Add("checked", Properties.Resources.Symbolizer_LangRuleList_Col_Active);
                fColumn.CellStyle = checkboxCellStyle;
                fColumn.SortType = iGSortType.ByText;
                fColumn.AllowMoving = false;
                fColumn.AllowGrouping = false;
                fColumn.AllowSizing = true;
                fColumn.Width = colWidthTarget;
                fColumn.MinWidth = 20;
                fColumn.ColHdrStyle.TextAlign = iGContentAlignment.MiddleCenter;

                // New rows start unchecked until AddRule or a profile load sets the value.
                fColumn.DefaultCellValue = false;

                //Second column: lang rule name
                fColumn = grid.Cols.Add("text", Properties.Resources.Symbolizer_LangRuleList_Col_Description);
                fColumn.CellStyle = textCellStyle;
                fColumn.SortType = iGSortType.None;
                fColumn.AllowMoving = false;
                fColumn.AllowGrouping = false;
                fColumn.AllowSizing = true;
                fColumn.MinWidth = 50;
                fColumn.Width = firstColumnTargetWidth;
                fColumn.ColHdrStyle.TextAlign = iGContentAlignment.MiddleCenter;
                fColumn.DefaultCellValue = "";

                //Adjust heights of rows and other settings
                grid.DefaultRow.Height = grid.GetPreferredRowHeight(true, true);
                // Group rows use the same height as normal rows.
                grid.DefaultAutoGroupRow.Height = grid.DefaultRow.Height;
                grid.AutoResizeCols = true;

                // Rows are added inside BeginUpdate so the grid redraws once when EndUpdate runs.
                AddLanguageRules(grid, textCellStyle);
            }
            finally
            {
                grid.EndUpdate();
            }

            // The commit handlers are paired: BeforeCommitEdit stores the old cell value and
            // AfterCommitEdit compares against it to decide whether anything changed.
            grid.AfterCommitEdit += new iGAfterCommitEditEventHandler(fGrid_AfterCommitEdit);
            grid.BeforeCommitEdit += new iGBeforeCommitEditEventHandler(fGrid_BeforeCommitEdit);
               
        }

        /// <summary>
        /// Adds a fixed set of rows: a group row per language, a rule-group row, then one checkbox
        /// row per rule. Both group styles are clones of the text style with a larger bold font;
        /// with an 8.25-point grid font they are 10.725 and 9.075 points.
        /// </summary>
        private void AddLanguageRules(iGrid grid, iGCellStyle textCellStyle)
        {
            //Different cell styles

            var langSectionCellStyle = textCellStyle.Clone();
            langSectionCellStyle.Font = new Font(grid.Font.FontFamily, grid.Font.Size * 1.3f, FontStyle.Bold);
            langSectionCellStyle.BackColor = SystemColors.Info;

            var ruleSectionCellStyle = textCellStyle.Clone();
            ruleSectionCellStyle.Font = new Font(grid.Font.FontFamily, grid.Font.Size * 1.1f, FontStyle.Bold | FontStyle.Italic);
            ruleSectionCellStyle.BackColor = SystemColors.Info;

            #region English
            AddLanguageGroupingRow(grid, langSectionCellStyle, Properties.Resources.Language_Name_en);

            //Non-breaking spaces
            AddRuleTypeGroupingRow(grid, ruleSectionCellStyle, Properties.Resources.Symbolizer_RuleGroup_Nbsp);

            AddRule(grid, Properties.Resources.Symbolizer_Rule_Eng_NbspGlueDayMonth, false, SymbolizerRuleType.EngNbspGlueDayMonth);
            #endregion

            #region Russian
            AddLanguageGroupingRow(grid, langSectionCellStyle, Properties.Resources.Language_Name_ru);

            //Non-breaking spaces
            AddRuleTypeGroupingRow(grid, ruleSectionCellStyle, Properties.Resources.Symbolizer_RuleGroup_Nbsp);

            AddRule(grid, Properties.Resources.Symbolizer_Rule_Rus_NbspGlueDayMonth, false, SymbolizerRuleType.RusNbspGlueDayMonth);
            AddRule(grid, Properties.Resources.Symbolizer_Rule_Rus_NbspGlueYearAbbrevToDate, false, SymbolizerRuleType.RusNbspGlueYearAbbrevToDate);
            AddRule(grid, Properties.Resources.Symbolizer_Rule_Rus_NbspGlueYearAbbrevToYear, false, SymbolizerRuleType.RusNbspGlueYearAbbrevToYear);
            AddRule(grid, Properties.Resources.Symbolizer_Rule_Rus_NbspGlueInitials, false, SymbolizerRuleType.RusNbspGlueInitials);

            AddRuleTypeGroupingRow(grid, ruleSectionCellStyle, Properties.Resources.Symbolizer_RuleGroup_Symbols);
            AddRule(grid, Properties.Resources.Symbolizer_Rule_Rus_SymbolNumber, false, SymbolizerRuleType.RusSymbolNumber);
            #endregion
        }

        /// <summary>
        /// Adds one checkable rule row; the rule type stored in the first cell's AuxValue is how
        /// later code finds the profile setting for the row.
        /// </summary>
        private void AddRule(iGrid grid, String ruleName, bool isChecked, SymbolizerRuleType ruleType)
        {
            iGRow gRow = grid.Rows.Add();
            gRow.Type = iGRowType.Normal;
            //Adding rule type as AuxValue for subsequent identification
            gRow.Cells[0].AuxValue = ruleType;

            //Set 'checked' state
            gRow.Cells[0].Value = isChecked;

            //Add name of the rule
            gRow.Cells[1].Value = ruleName;
            //Recompute height
            gRow.AutoHeight();
        }

        /// <summary>
        /// Adds a language heading as a manual group row; rows of this type are skipped by the
        /// load, clear and update code, which handle Normal rows only.
        /// </summary>
        private void AddLanguageGroupingRow(iGrid grid, iGCellStyle groupingRowStyle, String langName)
        {
            //Grouping row
            iGRow gRow = grid.Rows.Add();
            gRow.Type = iGRowType.ManualGroupRow;
            gRow.RowTextCell.Style = groupingRowStyle;
            gRow.RowTextCell.Value = langName;
            //Recompute height
            gRow.AutoHeight();
        }

        /// <summary>
        /// Same as AddLanguageGroupingRow but used for rule-group headings beneath a language.
        /// </summary>
        private void AddRuleTypeGroupingRow(iGrid grid, iGCellStyle groupingRowStyle, String groupName)
        {
            //Grouping row
            iGRow gRow = grid.Rows.Add();
            gRow.Type = iGRowType.ManualGroupRow;
            gRow.RowTextCell.Style = groupingRowStyle;
            gRow.RowTextCell.Value = groupName;
            //Recompute height
            gRow.AutoHeight();
        }
        #endregion

        #region layout


        /// <summary>
        /// Positions every control by hand: left panel list and buttons, right panel name row and
        /// tabs, the contents of both tab pages, and the bottom buttons. It runs after load and on
        /// resize, splitter moves and tab switches.
        /// </summary>
        private void LayoutControls()
        {
            if (!_isFormLoaded)
            {
                return;
            }

            SplitterPanel panel;

            const int rightMargin = 2;

            #region Controls on the left

            //List box with saved profile names
            panel = ctlSplitContainer.Panel1;

            // The profile-list label is lined up with the name box on the right, so both panels
            // start their contents at the same height.
            lblProfileList.Top = txtProfileName.Top + 2;
            ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblProfileList, panel);
            ControlLayoutHelpers.OffsetDownFromControlEdge(lstProfiles, lblProfileList);
            // The list fills the left panel less a 2-pixel right margin; with a 212-pixel panel
            // and the list at 7 pixels, it becomes 203 pixels wide.
            lstProfiles.Width = panel.ClientSize.Width - lstProfiles.Left - rightMargin;
            
            //Top row of controls in the left panel: buttons on profile management
            ControlLayoutHelpers.AutosizeSinglelineButton(btnAddProfile, lstProfiles.Width);
            ControlLayoutHelpers.AutosizeSinglelineButton(btnDuplicateProfile, lstProfiles.Width);
            ControlLayoutHelpers.AutosizeSinglelineButton(btnRemoveProfile, lstProfiles.Width);
            ControlLayoutHelpers.AutosizeSinglelineButton(btnCopyLists, lstProfiles.Width);

            // The management buttons sit below the list, each one positioned from the one before
            // it within the list's width and starting at the list's left edge.
            btnAddProfile.Location = new Point(lstProfiles.Left, lstProfiles.Bottom + lstProfiles.Margin.Bottom + btnAddProfile.Margin.Top);
            ControlLayoutHelpers.PositionNextControlInRow(btnDuplicateProfile, btnAddProfile, lstProfiles.Width,btnAddProfile.Left);
            ControlLayoutHelpers.PositionNextControlInRow(btnRemoveProfile, btnDuplicateProfile, lstProfiles.Width, btnAddProfile.Left);
            btnCopyLists.Location = new Point(btnAddProfile.Left, btnRemoveProfile.Bottom + btnRemoveProfile.Margin.Bottom + btnCopyLists.Margin.Top);
            #endregion

            #region Controls on the right
            panel = ctlSplitContainer.Panel2;

            //Group name group
            ControlLayoutHelpers.SetMaximumWidth(lblProfileName, panel.ClientSize.Width / 2);
            ControlLayoutHelpers.VerticallyAlignLabelToTextbox(lblProfileName, txtProfileName);

            //'Rename' button
            ControlLayoutHelpers.AutosizeSinglelineButton(btnRenameProfile, panel.ClientSize.Width / 3);
            //Position in right in the same row as the name of profile
            ControlLayoutHelpers.VerticallyAlignToControl(btnRenameProfile, txtProfileName);
            // Rename is right-aligned in the panel on the same row as the name box.
            btnRenameProfile.Left = panel.ClientSize.Width - rightMargin - btnRenameProfile.Width;

            //Profile name textbox
            ControlLayoutHelpers.OffsetRightFromControlEdge(txtProfileName, lblProfileName);
            // The name box stretches from after its label to just before the Rename button,
            // allowing for both controls' margins.
            txtProfileName.Width = btnRenameProfile.Left - btnRenameProfile.Margin.Left - txtProfileName.Margin.Right - txtProfileName.Left;

            //Select the bottommost control in this block        
            Control ctlLastInRow = ControlLayoutHelpers.GetBottomMostControl(new List<Control> { txtProfileName, btnRenameProfile, lblProfileName }, true);

            //Position tabs
            ctlTabs.Location = new Point(lblProfileName.Left, ctlLastInRow.Bottom + ctlLastInRow.Margin.Bottom + ctlTabs.Margin.Top);
            // The tab control fills the rest of the right panel below the name row.
            ctlTabs.Size = new Size(panel.ClientSize.Width - rightMargin - ctlTabs.Left, panel.ClientSize.Height - ctlTabs.Margin.Bottom - ctlTabs.Top);

            #region Layout when first tab is selected
            // Both tab pages are laid out on every pass; each measures ctlTabs.SelectedTab, and
            // the two pages have the same size.
            LayoutControlsTab1();
            #endregion

            #region Layout when second tab is selected

            LayoutControlsTab2();

            #endregion

            var bottomRowButtons = new[] { btnHelp, btnSave, btnClose };
            // The three bottom buttons get one common width, with a quarter of the form's client
            // width as the width limit.
            ControlLayoutHelpers.AutosizeSinglelineButtonsSameWidth(bottomRowButtons, ClientSize.Width / 4, 100);

            // Close is right-aligned and vertically centred in the bottom panel; with a 49-pixel
            // panel and a 24-pixel button its top is (49 - 24) / 2 = 12.
            btnClose.Location = new Point
                (
                    pnlBottom.ClientSize.Width - pnlBottom.Padding.Right - btnClose.Margin.Right - btnClose.Width,
                    (pnlBottom.ClientSize.Height - btnClose.Height) / 2
                );
            // Save goes just left of Close, Help at the left edge, and all three share Close's
            // top.
            ControlLayoutHelpers.OffsetLeftFromControlEdge(btnSave, btnClose);
            btnHelp.Left = btnHelp.Margin.Left;
            btnSave.Top = btnHelp.Top = btnClose.Top;

            #endregion

        }

        /// <summary>
        /// Stacks the first tab's controls top to bottom, each placed below the previous one by
        /// their margins, section labels at the base left and rules indented 22 pixels; autosized
        /// checkboxes are limited to the width left after a 4-pixel right margin.
        /// </summary>
        private void LayoutControlsTab1()
        {

            var myTabPage = ctlTabs.SelectedTab;

            int baseLeft = this.lblSpaces.Left;
            int indentedColumn1Left = baseLeft + 22;
            const int rightMargin = 4;

            int availableWidth = myTabPage.ClientSize.Width;

            //Disable layout logic while we are moving controls around
            ctlTabs.SuspendLayout();
            myTabPage.SuspendLayout();
            // With AutoScroll on, control locations are relative to the scrolled view, so
            // scrolling to the origin first makes the computed positions absolute; the old
            // position is restored at the end.
            Point oldScrollLocation = tabPage1.AutoScrollPosition;
            tabPage1.AutoScrollPosition = new Point(0, 0);

            #region Replace excessive spaces with a single spaces            

            // Section labels get these extra pixels above them to separate the groups.
            int verticalMargin = 4;
            lblSpaces.Location = new Point(baseLeft, verticalMargin + lblSpaces.Margin.Top);
            ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblSpaces, myTabPage);

            //main checkbox for the group
            chkExcessiveSpaces.Location = new Point(baseLeft, lblSpaces.Bottom + lblSpaces.Margin.Bottom + chkExcessiveSpaces.Margin.Top);
            // Each autosized checkbox may use the page width less its own left edge and the right
            // margin.
            ControlLayoutHelpers.AutosizeSinglelineCheckbox(chkExcessiveSpaces, availableWidth - chkExcessiveSpaces.Left - rightMargin);

            //Indented child rules
            chkSpacesIndentStart.Location = new Point(indentedColumn1Left, chkExcessiveSpaces.Bottom + chkExcessiveSpaces.Margin.Bottom + chkSpacesIndentStart.Margin.Top);
            ControlLayoutHelpers.AutosizeSinglelineCheckbox(chkSpacesIndentStart, availableWidth - chkSpacesIndentStart.Left - rightMargin);

            chkSpacesRemoveStartEnd.Location = new Point(indentedColumn1Left, chkSpacesIndentStart.Bottom + chkSpacesIndentStart.Margin.Bottom + chkSpacesRemoveStartEnd.Margin.Top);
            ControlLayoutHelpers.AutosizeSinglelineCheckbox(chkSpacesRemoveStartEnd, availableWidth - chkSpacesRemoveStartEnd.Left - rightMargin);

            ctlSpacesRemoveBeforePunct.Location = new Point(indentedColumn1Left, chkSpacesRemoveStartEnd.Bottom + chkSpacesRemoveStartEnd.Margin.Bottom + ctlSpacesRemoveBeforePunct.Margin.Top);
            // Fixed-height composite controls are stretched to the full remaining width instead of
            // autosized.
            ctlSpacesRemoveBeforePunct.Width = availableWidth - ctlSpacesRemoveBeforePunct.Left - rightMargin;

            ctlSpacesRemoveAfterPunct.Location = new Point(indentedColumn1Left, ctlSpacesRemoveBeforePunct.Bottom + ctlSpacesRemoveBeforePunct.Margin.Bottom + ctlSpacesRemoveAfterPunct.Margin.Top);
            ctlSpacesRemoveAfterPunct.Width = availableWidth - ctlSpacesRemoveAfterPunct.Left - rightMargin;

            #endregion

            #region Add missing spaces
            // The missing-spaces section starts below the last excessive-spaces control plus the
            // extra section gap.
            lblMissingSpaces.Location = new Point(baseLeft, ctlSpacesRemoveAfterPunct.Bottom + ctlSpacesRemoveAfterPunct.Margin.Bottom + lblMissingSpaces.Margin.Top + verticalMargin);
            ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblMissingSpaces, myTabPage);

            //Indented child rules
            chkSpacesAfterEndPunct.Location = new Point(indentedColumn1Left, lblMissingSpaces.Bottom + lblMissingSpaces.Margin.Bottom + chkSpacesAfterEndPunct.Margin.Top);
            ControlLayoutHelpers.AutosizeSinglelineCheckbox(chkSpacesAfterEndPunct, availableWidth - chkSpacesAfterEndPunct.Left - rightMargin);

            chkSpacesBeforeBrackets.Location = new Point(indentedColumn1Left, chkSpacesAfterEndPunct.Bottom + chkSpacesAfterEndPunct.Margin.Bottom + chkSpacesBeforeBrackets.Margin.Top);
            ControlLayoutHelpers.AutosizeSinglelineCheckbox(chkSpacesBeforeBrackets, availableWidth - chkSpacesBeforeBrackets.Left - rightMargin);

            chkSpacesAfterBrackets.Location = new Point(indentedColumn1Left, chkSpacesBeforeBrackets.Bottom + chkSpacesBeforeBrackets.Margin.Bottom + chkSpacesAfterBrackets.Margin.Top);
            ControlLayoutHelpers.AutosizeSinglelineCheckbox(chkSpacesAfterBrackets, availableWidth - chkSpacesAfterBrackets.Left - rightMargin);

            chkSpacesAroundSlash.Location = new Point(indentedColumn1Left, chkSpacesAfterBrackets.Bottom + chkSpacesAfterBrackets.Margin.Bottom + chkSpacesAroundSlash.Margin.Top);
            ControlLayoutHelpers.AutosizeSinglelineCheckbox(chkSpacesAroundSlash, availableWidth - chkSpacesAroundSlash.Left - rightMargin);
            #endregion

            #region Layout nonbreaking spaces
            //Section label
            lblNbsps.Location = new Point(baseLeft, chkSpacesAroundSlash.Bottom + chkSpacesAroundSlash.Margin.Bottom + lblNbsps.Margin.Top + verticalMargin);
            // Non-breaking-space rules follow under their own label, each phrase-list editor
            // stretched to the page width.
            ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblNbsps, myTabPage);

            //Indented child rules
            ctlNbspBeforeUom.Location = new Point(indentedColumn1Left, lblNbsps.Bottom + lblNbsps.Margin.Bottom + ctlNbspBeforeUom.Margin.Top);
            ctlNbspBeforeUom.Width = availableWidth - ctlNbspBeforeUom.Left - rightMargin;

            ctlNbspBeforeNumber.Location = new Point(indentedColumn1Left, ctlNbspBeforeUom.Bottom + ctlNbspBeforeUom.Margin.Bottom + ctlNbspBeforeNumber.Margin.Top);
            ctlNbspBeforeNumber.Width = availableWidth - ctlNbspBeforeNumber.Left - rightMargin;

            ctlNbspGlueWordToFollowing.Location = new Point(indentedColumn1Left, ctlNbspBeforeNumber.Bottom + ctlNbspBeforeNumber.Margin.Bottom + ctlNbspGlueWordToFollowing.Margin.Top);
            ctlNbspGlueWordToFollowing.Width = availableWidth - ctlNbspGlueWordToFollowing.Left - rightMargin;

            ctlNbspGlueWordToPreceding.Location = new Point(indentedColumn1Left, ctlNbspGlueWordToFollowing.Bottom + ctlNbspGlueWordToFollowing.Margin.Bottom + ctlNbspGlueWordToPreceding.Margin.Top);
            ctlNbspGlueWordToPreceding.Width = availableWidth - ctlNbspGlueWordToPreceding.Left - rightMargin;

            ctlNbspGlueWordToNameTitle.Location = new Point(indentedColumn1Left, ctlNbspGlueWordToPreceding.Bottom + ctlNbspGlueWordToPreceding.Margin.Bottom + ctlNbspGlueWordToNameTitle.Margin.Top);
            ctlNbspGlueWordToNameTitle.Width = availableWidth - ctlNbspGlueWordToNameTitle.Left - rightMargin;

            ctlNbspGlueWordsTogether.Location = new Point(indentedColumn1Left, ctlNbspGlueWordToNameTitle.Bottom + ctlNbspGlueWordToNameTitle.Margin.Bottom + ctlNbspGlueWordsTogether.Margin.Top);
            ctlNbspGlueWordsTogether.Width = availableWidth - ctlNbspGlueWordsTogether.Left - rightMargin;

            ctlNbspReplacePhrase.Location = new Point(indentedColumn1Left, ctlNbspGlueWordsTogether.Bottom + ctlNbspGlueWordsTogether.Margin.Bottom + ctlNbspReplacePhrase.Margin.Top);
            ctlNbspReplacePhrase.Width = availableWidth - ctlNbspReplacePhrase.Left - rightMargin;
            #endregion

            #region Typographically correct symbols
            //Section label
            lblTypographicalSymbols.Location = new Point(baseLeft, ctlNbspReplacePhrase.Bottom + ctlNbspReplacePhrase.Margin.Bottom + lblTypographicalSymbols.Margin.Top + verticalMargin);
            // Symbol rules follow the last phrase-list editor under their own label.
            ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblTypographicalSymbols, myTabPage);

            //Indented child rules
            ctlDegreeSign.Location = new Point(indentedColumn1Left, lblTypographicalSymbols.Bottom + lblTypographicalSymbols.Margin.Bottom + ctlDegreeSign.Margin.Top);
            ctlDegreeSign.Width = availableWidth - ctlDegreeSign.Left - rightMargin;

            ctlMultiplicationSign.Location = new Point(indentedColumn1Left, ctlDegreeSign.Bottom + ctlDegreeSign.Margin.Bottom + ctlMultiplicationSign.Margin.Top);
            ctlMultiplicationSign.Width = availableWidth - ctlMultiplicationSign.Left - rightMargin;

            chkTrademarkSign.Location = new Point(indentedColumn1Left, ctlMultiplicationSign.Bottom + ctlMultiplicationSign.Margin.Bottom + chkTrademarkSign.Margin.Top);
            ControlLayoutHelpers.AutosizeSinglelineCheckbox(chkTrademarkSign, availableWidth - chkTrademarkSign.Left - rightMargin);

            chkRegisteredMark.Location = new Point(indentedColumn1Left, chkTrademarkSign.Bottom + chkTrademarkSign.Margin.Bottom + chkRegisteredMark.Margin.Top);
            ControlLayoutHelpers.AutosizeSinglelineCheckbox(chkRegisteredMark, availableWidth - chkRegisteredMark.Left - rightMargin);

            chkCopyrightSign.Location = new Point(indentedColumn1Left, chkRegisteredMark.Bottom + chkRegisteredMark.Margin.Bottom + chkCopyrightSign.Margin.Top);
            ControlLayoutHelpers.AutosizeSinglelineCheckbox(chkCopyrightSign, availableWidth - chkCopyrightSign.Left - rightMargin);

            chkFractionSigns.Location = new Point(indentedColumn1Left, chkCopyrightSign.Bottom + chkCopyrightSign.Margin.Bottom + chkFractionSigns.Margin.Top);
            ControlLayoutHelpers.AutosizeSinglelineCheckbox(chkFractionSigns, availableWidth - chkFractionSigns.Left - rightMargin);

            chkLessThanOrEqual.Location = new Point(indentedColumn1Left, chkFractionSigns.Bottom + chkFractionSigns.Margin.Bottom + chkLessThanOrEqual.Margin.Top);
            ControlLayoutHelpers.AutosizeSinglelineCheckbox(chkLessThanOrEqual, availableWidth - chkLessThanOrEqual.Left - rightMargin);

            chkMoreThanOrEqual.Location = new Point(indentedColumn1Left, chkLessThanOrEqual.Bottom + chkLessThanOrEqual.Margin.Bottom + chkMoreThanOrEqual.Margin.Top);
            ControlLayoutHelpers.AutosizeSinglelineCheckbox(chkMoreThanOrEqual, availableWidth - chkMoreThanOrEqual.Left - rightMargin);

            chkEllipsis.Location = new Point(indentedColumn1Left, chkMoreThanOrEqual.Bottom + chkMoreThanOrEqual.Margin.Bottom + chkEllipsis.Margin.Top);
            ControlLayoutHelpers.AutosizeSinglelineCheckbox(chkEllipsis, availableWidth - chkEllipsis.Left - rightMargin);


            #endregion

            //Enable layout logic
            tabPage1.AutoScrollPosition = oldScrollLocation;
            // Layout is resumed without an immediate pass, then the page performs one layout so
            // the new positions and scroll range apply together.
            ctlTabs.ResumeLayout(false);

            myTabPage.ResumeLayout(false);
            myTabPage.PerformLayout();
        }

        /// <summary>
        /// The grid takes the place of the hidden language filter, starting at its label's
        /// top-left, and fills the page less 4 pixels on the right and 8 at the bottom.
        /// </summary>
        private void LayoutControlsTab2()
        {
            const int rightMargin = 4;

            var myTabPage = ctlTabs.SelectedTab;
            ctlLangRules.Location = new Point(lblLangFilter.Left, lblLangFilter.Top);
            ctlLangRules.Size = new Size(myTabPage.ClientSize.Width - ctlLangRules.Left - rightMargin, myTabPage.ClientSize.Height - ctlLangRules.Top - 8);
        }
        #endregion

        /// <summary>
        /// Replaces every designer caption with resource strings; the window title inserts the tool
        /// title into the title format.
        /// </summary>
        private void LocalizeUi()
        {
            Text = String.Format(Properties.Resources.Symbolizer_ProfileMgr_Title, Properties.Resources.Tool_Symbolizer_Title);

            #region Profiles list
            lblProfileList.Text = Properties.Resources.Symbolizer_ProfileMgr_Label_ProfileListPrompt;
            lblProfileName.Text = Properties.Resources.Symbolizer_ProfileMgr_Label_ProfileName;
            btnAddProfile.Text = Properties.Resources.Button_Add;
            btnDuplicateProfile.Text = Properties.Resources.Symbolizer_ProfileMgr_Button_Duplicate;
            btnCopyLists.Text = Properties.Resources.Symbolizer_ProfileMgr_Button_CopyPhrases;
            btnRenameProfile.Text = Properties.Resources.Symbolizer_ProfileMgr_Button_Rename;
            btnRemoveProfile.Text = Properties.Resources.Button_Remove;
            #endregion

            #region Control for profile (tabs)
            // Tab indexes follow the designer order: global rules first, language rules second.
            ctlTabs.TabPages[0].Text = Properties.Resources.Symbolizer_ProfileMgr_Tab_Global;
            ctlTabs.TabPages[1].Text = Properties.Resources.Symbolizer_ProfileMgr_Tab_LangSpecific;

            #endregion

            #region Local rule section
            lblLangFilter.Text = Properties.Resources.Symbolizer_ProfileMgr_Label_FilterLanguage;            
            #endregion

            #region Bottom row buttons
            btnHelp.Text = Properties.Resources.Button_Help;
            btnSave.Text = Properties.Resources.Button_Save;
            btnClose.Text = Properties.Resources.Button_Close;
            #endregion

            #region Regular spaces
            LocalizeRegularSpacesSection();
            #endregion

            #region Non-breaking spaces
            LocalizeNbspSection();
            #endregion

            #region Typography
            LocalizeTypographicalSymbolSection();
            #endregion
        }

        /// <summary>
        /// Captions for the regular-spaces section; the two punctuation controls take their caption
        /// through CheckboxText.
        /// </summary>
        private void LocalizeRegularSpacesSection()
        {
            lblSpaces.Text = Properties.Resources.Symbolizer_RuleGroup_Spaces;
            chkExcessiveSpaces.Text = Properties.Resources.Symbolizer_Rule_ReplaceExcessiveSpaces;
            chkSpacesIndentStart.Text = Properties.Resources.Symbolizer_Rule_ExcessiveSpacesIndentFirst;
            chkSpacesRemoveStartEnd.Text = Properties.Resources.Symbolizer_Rule_ExcessiveSpacesRemoveStartEnd;
            ctlSpacesRemoveBeforePunct.CheckboxText = Properties.Resources.Symbolizer_Rule_ExcessiveSpacesRemoveBeforePunct;
            ctlSpacesRemoveAfterPunct.CheckboxText = Properties.Resources.Symbolizer_Rule_ExcessiveSpacesRemoveAfterPunct;

            lblMissingSpaces.Text = Properties.Resources.Symbolizer_Rule_InsertMissingSpaces;
            chkSpacesAfterEndPunct.Text = Properties.Resources.Symbolizer_Rule_MissingSpacesEndPunct;
            chkSpacesBeforeBrackets.Text = Properties.Resources.Symbolizer_Rule_MissingSpacesBeforeOpeningBracket;
            chkSpacesAfterBrackets.Text = Properties.Resources.Symbolizer_Rule_MissingSpacesAfterClosingBracket;
            chkSpacesAroundSlash.Text = Properties.Resources.Symbolizer_Rule_MissingSpacesAroundSlash;
        }

        /// <summary>
        /// Sets captions, button texts and help tooltips for the seven phrase-list editors; five of
        /// them also show a rich-text example box, while GlueWordToPreceding and ReplacePhrase keep
        /// it hidden as the designer set it.
        /// </summary>
        private void LocalizeNbspSection()
        {
            lblNbsps.Text = Properties.Resources.Symbolizer_Rule_CheckNbsps;
            ctlNbspBeforeUom.CheckboxText = Properties.Resources.Symbolizer_Rule_NbspsBeforeUom;
            ctlNbspBeforeUom.ShowRichTextbox = true;
            SymbolizerRuleExampleConfigurator.ConfigureRichTextBox(ctlNbspBeforeUom.RichTextbox, SymbolizerRuleExampleType.NbspsBeforeUom);
            ctlNbspBeforeUom.PhraseEditorLocalizableStrings.AddButtonText = Properties.Resources.Button_Add;
            ctlNbspBeforeUom.PhraseEditorLocalizableStrings.RemoveButtonText = Properties.Resources.Button_Remove;
            ctlNbspBeforeUom.IconTooltip = Properties.Resources.Symbolizer_Rule_NbspsBeforeUom_Tooltip;

            ctlNbspBeforeNumber.CheckboxText = Properties.Resources.Symbolizer_Rule_NbspsAfterNumberedNoun;
            ctlNbspBeforeNumber.ShowRichTextbox = true;
            SymbolizerRuleExampleConfigurator.ConfigureRichTextBox(ctlNbspBeforeNumber.RichTextbox, SymbolizerRuleExampleType.NbspsAfterNumberedNoun);
            ctlNbspBeforeNumber.PhraseEditorLocalizableStrings.AddButtonText = Properties.Resources.Button_Add;
            ctlNbspBeforeNumber.PhraseEditorLocalizableStrings.RemoveButtonText = Properties.Resources.Button_Remove;
            ctlNbspBeforeNumber.IconTooltip = Properties.Resources.Symbolizer_Rule_NbspsAfterNumberedNoun_Tooltip;

            ctlNbspGlueWordToFollowing.CheckboxText = Properties.Resources.Symbolizer_Rule_NbspsAfterPreposition;
            ctlNbspGlueWordToFollowing.ShowRichTextbox = true;
            SymbolizerRuleExampleConfigurator.ConfigureRichTextBox(ctlNbspGlueWordToFollowing.RichTextbox, SymbolizerRuleExampleType.NbspsAfterPreposition);
            ctlNbspGlueWordToFollowing.PhraseEditorLocalizableStrings.AddButtonText = Properties.Resources.Button_Add;
            ctlNbspGlueWordToFollowing.PhraseEditorLocalizableStrings.RemoveButtonText = Properties.Resources.Button_Remove;
            ctlNbspGlueWordToFollowing.IconTooltip = Properties.Resources.Symbolizer_Rule_NbspsAfterPreposition_Tooltip;

            ctlNbspGlueWordToPreceding.CheckboxText = Properties.Resources.Symbolizer_Rule_NbspsBeforeWord;
            ctlNbspGlueWordToPreceding.PhraseEditorLocalizableStrings.AddButtonText = Properties.Resources.Button_Add;
            ctlNbspGlueWordToPreceding.PhraseEditorLocalizableStrings.RemoveButtonText = Properties.Resources.Button_Remove;
            ctlNbspGlueWordToPreceding.IconTooltip = Properties.Resources.Symbolizer_Rule_NbspsBeforeWord_Tooltip;

            ctlNbspGlueWordToNameTitle.CheckboxText = Properties.Resources.Symbolizer_Rule_NbspsBeforeTitle;
            ctlNbspGlueWordToNameTitle.ShowRichTextbox = true;
            SymbolizerRuleExampleConfigurator.ConfigureRichTextBox(ctlNbspGlueWordToNameTitle.RichTextbox, SymbolizerRuleExampleType.NbspsBeforeTitle);
            ctlNbspGlueWordToNameTitle.PhraseEditorLocalizableStrings.AddButtonText = Properties.Resources.Button_Add;
            ctlNbspGlueWordToNameTitle.PhraseEditorLocalizableStrings.RemoveButtonText = Properties.Resources.Button_Remove;
            ctlNbspGlueWordToNameTitle.IconTooltip = Properties.Resources.Symbolizer_Rule_NbspsBeforeTitle_Tooltip;

            ctlNbspGlueWordsTogether.CheckboxText = Properties.Resources.Symbolizer_Rule_NbspsInsidePhrase;
            ctlNbspGlueWordsTogether.ShowRichTextbox = true;
            SymbolizerRuleExampleConfigurator.ConfigureRichTextBox(ctlNbspGlueWordsTogether.RichTextbox, SymbolizerRuleExampleType.NbspsInsidePhrase);
            ctlNbspGlueWordsTogether.PhraseEditorLocalizableStrings.AddButtonText = Properties.Resources.Button_Add;
            ctlNbspGlueWordsTogether.PhraseEditorLocalizableStrings.RemoveButtonText = Properties.Resources.Button_Remove;
            ctlNbspGlueWordsTogether.IconTooltip = Properties.Resources.Symbolizer_Rule_NbspsInsidePhrase_Tooltip;

            ctlNbspReplacePhrase.CheckboxText = Properties.Resources.Symbolizer_Rule_NbspsReplace;
            ctlNbspReplacePhrase.PhraseEditorLocalizableStrings.AddButtonText = Properties.Resources.Button_Add;
            ctlNbspReplacePhrase.PhraseEditorLocalizableStrings.RemoveButtonText = Properties.Resources.Button_Remove;
            ctlNbspReplacePhrase.IconTooltip = Properties.Resources.Symbolizer_Rule_NbspsReplace_Tooltip;
        }

        /// <summary>
        /// The degree and multiplication controls show example boxes; the other symbol rules are
        /// plain checkboxes with captions only.
        /// </summary>
        private void LocalizeTypographicalSymbolSection()
        {
            lblTypographicalSymbols.Text = Properties.Resources.Symbolizer_RuleGroup_Symbols;
            ctlDegreeSign.CheckboxText = Properties.Resources.Symbolizer_Rule_SymbolsDegreeSign;
            ctlDegreeSign.ShowRichTextbox = true;
            SymbolizerRuleExampleConfigurator.ConfigureRichTextBox(ctlDegreeSign.RichTextbox, SymbolizerRuleExampleType.SymbolsDegreeSign);

            ctlMultiplicationSign.CheckboxText = Properties.Resources.Symbolizer_Rule_SymbolsMultiplicationSign;
            ctlMultiplicationSign.ShowRichTextbox = true;
            SymbolizerRuleExampleConfigurator.ConfigureRichTextBox(ctlMultiplicationSign.RichTextbox, SymbolizerRuleExampleType.SymbolsMultiplicationSign);

            chkTrademarkSign.Text = Properties.Resources.Symbolizer_Rule_SymbolsTrademark;
            chkRegisteredMark.Text = Properties.Resources.Symbolizer_Rule_SymbolsRegisteredMark;
            chkCopyrightSign.Text = Properties.Resources.Symbolizer_Rule_SymbolsCopyright;
            chkFractionSigns.Text = Properties.Resources.Symbolizer_Rule_SymbolsFractions;
            chkLessThanOrEqual.Text = Properties.Resources.Symbolizer_Rule_SymbolsLessThanEqual;
            chkMoreThanOrEqual.Text = Properties.Resources.Symbolizer_Rule_SymbolsMoreThanEqual;
            chkEllipsis.Text = Properties.Resources.Symbolizer_Rule_SymbolsDotsToEllipsis;
        }

        /// <summary>
        /// Changes a flag to indicate there are unsaved changes with either a profie or profile list
        /// Also enabled profile save button
        /// </summary>
        private void SetDirty(SymbolizerProfile updatedProfile = null)
        {
            if (_changing)
            {
                return;
            }
            _isDirty = true;
            if (_updatedProfiles == null)
            {
                _updatedProfiles = new HashSet<SymbolizerProfile>();
            }
            if (updatedProfile != null && !_updatedProfiles.Contains(updatedProfile))
            {
                _updatedProfiles.Add(updatedProfile);
            }
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Changes the dirty flag and resets collections that store updated profiles
        /// </summary>
        private void SetDirtyOff()
        {
            if (_updatedProfiles != null)
            {
                _updatedProfiles.Clear();
            }
            _isDirty = false;
            btnSave.Enabled = false;
        }

        /// <summary>
        /// Returns a list of profiles that were either created or updated.
        /// List may be empty but never null
        /// </summary>
        /// <returns></returns>
        private List<SymbolizerProfile> GetUpdatedProfiles()
        {
            var ret = new List<SymbolizerProfile>();
            if (_updatedProfiles == null || _updatedProfiles.Count == 0)
            {
                return ret;
            }

            var allProfiles = new HashSet<SymbolizerProfile>();
            foreach (var prf in lstProfiles.Items.Cast<ProfileListItem>().Select(item => item.ProfileObject))
            {
                allProfiles.Add(prf);
            }

            //Keep only updated profiles that are still in the list
            allProfiles.IntersectWith(_updatedProfiles);

            return allProfiles.ToList();


        }

        /// <summary>
        /// Writes a grid row's checkbox value into the selected profile's rule; group rows, rows
        /// without a rule type and rules missing from the profile are skipped, and a cell value
        /// that is not a bool counts as unchecked.
        /// </summary>
        private void UpdateGridCheckboxSettingInSelectedProfile(int rowIndex)
        {
            var row = ctlLangRules.Rows[rowIndex];
            if (row.Type != iGRowType.Normal)
            {
                return;
            }

            var ruleType = row.Cells[0].AuxValue as SymbolizerRuleType?;
            if (ruleType == null)
            {
                return;
            }

            var checkedState = (row.Cells[0].Value as bool?) ?? false;

            var selProfile = GetSelectedProfile();
            if (selProfile == null)
            {
                return;
            }

            var currentRuleSettings = selProfile.GetRuleSettings(ruleType.Value);
            if (currentRuleSettings != null)
            {
                currentRuleSettings.IsActive = checkedState;
            }
        }
        #endregion

        /// <summary>
        /// Stores the cell's value before the edit is committed, in the field shared with
        /// fGrid_AfterCommitEdit.
        /// </summary>
        void fGrid_BeforeCommitEdit(object sender, iGBeforeCommitEditEventArgs e)
        {
            fOldValue = ctlLangRules.Cells[e.RowIndex, e.ColIndex].Value;
        }


        /// <summary>
        /// Marks the selected profile dirty only when the committed value differs from the stored
        /// one; only checkbox-column edits are written into the profile, while text-column edits
        /// just set the dirty flag.
        /// </summary>
        void fGrid_AfterCommitEdit(object sender, iGAfterCommitEditEventArgs e)
        {
            if (!Object.Equals(fOldValue, ctlLangRules.Cells[e.RowIndex, e.ColIndex].Value))
            {
                SetDirty(GetSelectedProfile());
                if (e.ColIndex == 0)
                {
                    UpdateGridCheckboxSettingInSelectedProfile(e.RowIndex);
                }
            }
        }

        #region event handlers
        /// <summary>
        /// Shared handler for every rule control; changes made by code under _changing are ignored,
        /// and exceptions from the update are reported instead of escaping the event.
        /// </summary>
        private void OnSimpleSettingChanged(Object sender, EventArgs eventArgs)
        {
            if (_changing)
            {
                //Ignore changes while we are modifing profiles programmatically
                return;
            }

            try
            {
                OnSimpleSettingChangedImpl(sender);
            }
            catch (Exception exc)
            {
                AppExceptionHandler.HandleException(exc);
            }
        }

        /// <summary>
        /// Each button wrapper below follows the same pattern: call the Impl method, and report any
        /// exception through AppExceptionHandler so the dialog stays open.
        /// </summary>
        private void OnCloseButtonClick(Object sender, EventArgs eventArgs)
        {
            try
            {
                OnCloseButtonClickImpl();
            }
            catch (Exception exc)
            {
                AppExceptionHandler.HandleException(exc);
            }
        }

        private void OnRemoveButtonClick(Object sender, EventArgs eventArgs)
        {
            try
            {
                OnRemoveButtonClickImpl();
            }
            catch (Exception exc)
            {
                AppExceptionHandler.HandleException(exc);
            }
        }

        private void OnAddButtonClick(Object sender, EventArgs eventArgs)
        {
            try
            {
                OnAddButtonClickImpl();
            }
            catch (Exception exc)
            {
                AppExceptionHandler.HandleException(exc);
            }
        }

        private void OnRenameButtonClick(Object sender, EventArgs eventArgs)
        {
            try
            {
                OnRenameButtonClickImpl();
            }
            catch (Exception exc)
            {
                AppExceptionHandler.HandleException(exc);
            }
        }

        private void OnDuplicateButtonClick(Object sender, EventArgs eventArgs)
        {
            try
            {
                OnDuplicateButtonClickImpl();
            }
            catch (Exception exc)
            {
                AppExceptionHandler.HandleException(exc);
            }
        }

        /// <summary>
        /// Opens help for the symbolizer tool with an empty topic argument.
        /// </summary>
        private void OnHelpButtonClicked(Object sender, EventArgs eventArgs)
        {
            try
            {
                AppHelpers.OpenHelp(new SymbolizerToolWord(), "");
            }
            catch (Exception exc)
            {
                AppExceptionHandler.HandleException(exc);
            }
        }
        /// <summary>
        /// Copy data from other profiles
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void OnCopyDataButtonClick(Object sender, EventArgs eventArgs)
        {
            try
            {
                OnCopyDataButtonClickImpl();
            }
            catch (Exception exc)
            {
                AppExceptionHandler.HandleException(exc);
            }
        }

        /// <summary>
        /// Only user-initiated closes that were not started by the dialog's own buttons go through
        /// the unsaved-changes prompt; answering No cancels the close.
        /// </summary>
        private void OnFormClosing(Object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing && _closingFromCode == false)
            {
                if (!ConfirmDialogueClose())
                {
                    e.Cancel = true;
                }
            };
        }
        #endregion

        #region list item

        /// <summary>
        /// Item shown in the profile list box; keeps display text and the profile object
        /// </summary>
        private class ProfileListItem
        {
            /// <summary>
            /// Holds the text shown in the list box, which displays each item through ToString.
            /// </summary>
            private string _text;

            /// <summary>
            /// Creates an item with no text and no profile; ToString then returns null.
            /// </summary>
            public ProfileListItem()
            {
            }

            /// <summary>
            /// Pairs the display text with the profile object; for the default profile the text is
            /// the display title, not the profile's name.
            /// </summary>
            public ProfileListItem(string text, SymbolizerProfile profileObj)
            {
                Text = text;
                ProfileObject = profileObj;
            }

            public string Text
            {
                get { return _text ?? String.Empty; }
                set { _text = value; }
            }

            /// <summary>
            /// The same profile object the editors write into; removing the item drops the profile
            /// from Profiles and from GetUpdatedProfiles.
            /// </summary>
            public SymbolizerProfile ProfileObject { get; set; }

            public override string ToString()
            {
                // Returns the raw field, so the list shows exactly the text set by the constructor
                // or by rename.
                return _text;
            }
        }

        #endregion
    }
}
