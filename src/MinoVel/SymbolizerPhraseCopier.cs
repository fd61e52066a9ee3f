/*
 * Runs a dialog that copies the phrases of one rule list from a source profile into a target
 * profile, holding every copy in memory until the caller reads NewProfileData. The caller sets
 * Profiles, which fills both profile combos, and LanguageInfoProvider, which fills the language
 * drop-down. Changing either profile or the rule list in cboList reloads the grids through
 * RequeryGrid and FillPhraseGrid; each grid shows the profile's stored phrases merged with the
 * pending copies. Copy records NewProfilePhrase entries through AddNewProfilePhrase, and Remove
 * deletes only such pending entries; both mark the dialog dirty and enable OK. The shared
 * _changing flag mutes selection handlers while combos are refilled, and each grid row keeps its
 * GridPhrase in the text cell's AuxValue so handlers can map rows back to phrases.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TenTec.Windows.iGridLib;
using JaldeNia.Languages;
using JaldeNia.UI;

namespace MinoVel
{
  internal class SymbolizerPhraseCopier : Form
  {
    #region Constants

    /// <summary>
    /// Column indexes into both grids; they match the order in which InitializeGrid adds the
    /// columns, so adding or reordering a column there means changing these values too.
    /// </summary>
    private const int COL_TEXT = 0;
    private const int COL_REPLACEMENTTEXT = 1;
    private const int COL_LANG = 2;
    private const int COL_CASE = 3;

    #endregion

    #region Variables

    /// <summary>
    /// One drop-down list shared by the main and the highlighted language cell styles, so refilling
    /// it in LanguageInfoProvider updates the language column of both grids at once.
    /// </summary>
    private readonly iGDropDownList _languageSelector = new iGDropDownList();

    /// <summary>
    /// Set by the Load handler; LayoutControls does nothing until it is true, because sizes taken
    /// before the form loads are not final.
    /// </summary>
    private bool _isFormLoaded;
    /// <summary>
    /// Phrases copied during this dialog session and not yet returned; created lazily by
    /// AddNewProfilePhrase and shrunk by the Remove button.
    /// </summary>
    private List<NewProfilePhrase> _newProfilePhrases;

    /// <summary>
    /// Whether to suppress some logic while we're changing UI state.
    /// </summary>
    private bool _changing;

    private List<SymbolizerProfile> _profiles;
    /// <summary>
    /// Set only through SetDirty; when true, closing without OK asks for confirmation.
    /// </summary>
    private bool _isDirty;
    /// <summary>
    /// Marks a close started by the Cancel button, which has already asked for confirmation, so
    /// OnFormClosing does not ask a second time.
    /// </summary>
    private bool _closingFromCode;
    private JaldeNia.Languages.IExtendedLanguageInfoProvider _languageInfoProvider;

    #endregion

    #region Styling variables

    /// <summary>
    /// Main styles are for phrases already stored in a profile; the Alt styles use the system info
    /// colors to highlight pending copies.
    /// </summary>
    private iGCellStyle _phraseCellStyleMain;
    private iGCellStyle _langSelectorCellStyleMain;
    private iGCellStyle _checkboxColStyleMain;
    private iGCellStyle _phraseCellStyleAlt;
    private iGCellStyle _langSelectorCellStyleAlt;
    private iGCellStyle _checkboxColStyleAlt;

    #endregion

    #region Designer variables

    private IContainer components;
    private Button btnCancel;
    private Button btnOK;
    private PictureBox picSourceProfile;
    private Label lblSourceProfile;
    private ComboBox cboSourceProfile;
    private PictureBox picRight;
    private Label lblList;
    private ComboBox cboList;
    private ComboBox cboTargetProfile;
    private Label lblTargetProfile;
    private PictureBox picTargetProfile;
    private Label lblSourceProfilePhrases;
    private iGrid ctlSourceProfilePhrases;
    private iGCellStyle iGrid1DefaultCellStyle;
    private iGColHdrStyle iGrid1DefaultColHdrStyle;
    private iGCellStyle iGrid1RowTextColCellStyle;
    private iGrid ctlTargetProfilePhrases;
    private Label lblTargetProfilePhrases;
    private Button btnCopy;
    private Button btnRemove;

    #endregion

    #region NewProfilePhrase class

    /// <summary>
    /// One pending copy: the phrase added, the target profile it goes to and the rule list it
    /// belongs to. Profile is compared by reference, so it identifies the profile object from
    /// Profiles.
    /// </summary>
    private class NewProfilePhrase
    {
      public SymbolizerRulePhrase Phrase { get; set; }
      public SymbolizerProfile Profile { get; set; }
      public SymbolizerRuleType Rule { get; set; }
    }

    #endregion

    #region ProfileListItem class

    /// <summary>
    /// Combo entry that pairs a display text with its profile; the combo shows ToString. The
    /// placeholder at index 0 is a plain string, so casting the selection to this type gives null
    /// when nothing real is chosen.
    /// </summary>
    private class ProfileListItem
    {
      private string _text;

      public string Text
      {
        get { return _text ?? string.Empty; }
        set { _text = value; }
      }

      public SymbolizerProfile ProfileObject { get; set; }

      public ProfileListItem()
      {
      }

      public ProfileListItem(string text, SymbolizerProfile profileObj) :
        this()
      {
        Text = text;
        ProfileObject = profileObj;
      }

      public override string ToString()
      {
        return _text;
      }
    }

    #endregion

    #region GridPhrase class

    /// <summary>
    /// Row payload kept in the text cell's AuxValue. NewPhrase is set only for rows that came from
    /// a copy in this session, and the Remove button deletes only those rows.
    /// </summary>
    private class GridPhrase
    {
      public SymbolizerRulePhrase Phrase { get; set; }
      public NewProfilePhrase NewPhrase { get; set; }

      public bool IsNew
      {
        get { return NewPhrase != null; }
      }
    }

    #endregion

    #region Constructors

    public SymbolizerPhraseCopier()
    {
      // The order below matters: the grid styles must exist before InitializeGrid assigns them to
      // columns, and the "any language" entry must come first in the language list.
      InitializeComponent();

      btnOK.Font = new Font(Font, FontStyle.Bold);
      btnOK.Enabled = false;

      LocalizeUi();
      FillListCombo();
      AddAnyLanguageItem();
      InitializeGridStyles();
      InitializeGrid(ctlSourceProfilePhrases);
      InitializeGrid(ctlTargetProfilePhrases);

      // No profiles are loaded yet, so this call starts with Copy and Remove disabled.
      EnableDisableButtonsOnProfileChange();

      // Layout runs only after load, when control and client sizes are final.
      Load += delegate
      {
        _isFormLoaded = true;
        LayoutControls();
      };

      FormClosing += OnFormClosing;
      btnCancel.Click += OnCancelButtonClick;
      btnOK.Click += OnOkButtonClick;
      btnCopy.Click += OnCopyButtonClick;
      btnRemove.Click += OnRemoveButtonClick;
      cboList.SelectedIndexChanged += OnListComboSelectedIndexChanged;
      cboSourceProfile.SelectedIndexChanged += OnProfileComboSelectedIndexChanged;
      cboTargetProfile.SelectedIndexChanged += OnProfileComboSelectedIndexChanged;
    }

    #endregion

    #region Public interface

    /// <summary>
    /// Setting this fills both profile combos and selects their placeholder, and that selection
    /// change reloads each grid.
    /// </summary>
    public List<SymbolizerProfile> Profiles
    {
      get { return _profiles; }
      set
      {
        _profiles = value;

        FillProfileCombo(cboSourceProfile);
        FillProfileCombo(cboTargetProfile);
      }
    }

    /// <summary>
    /// Groups the pending copies by target profile name into new SymbolizerProfile objects, each
    /// holding only the copied phrases under their rule. For example, two copies into a profile
    /// named "A" under different rules give one profile "A" with two rule phrase lists. If
    /// GetRuleSettings returns null for a rule, that phrase is left out of the result.
    /// </summary>
    public List<SymbolizerProfile> NewProfileData
    {
      get
      {
        if (_newProfilePhrases == null || _newProfilePhrases.Count == 0)
        {
          return new List<SymbolizerProfile>();
        }

        var profilesByName = new Dictionary<string, SymbolizerProfile>();
        SymbolizerProfile profile;
        SymbolizerRuleSettings settings;
        List<SymbolizerRulePhrase> phrases;

        // Entries with no phrase or no profile are skipped, so they never reach the result.
        foreach (NewProfilePhrase newPhrase in _newProfilePhrases.Where(
          p => p.Phrase != null && p.Profile != null))
        {
          if (!profilesByName.TryGetValue(newPhrase.Profile.Name, out profile))
          {
            profile = new SymbolizerProfile();
            profile.Name = newPhrase.Profile.Name;
            profilesByName.Add(profile.Name, profile);
          }

          settings = profile.GetRuleSettings(newPhrase.Rule);
          if (settings != null)
          {
            // The first phrase for a rule starts a new list assigned to Parameters; later phrases
            // append to that same list.
            phrases = settings.Parameters as List<SymbolizerRulePhrase>;
            if (phrases == null)
            {
              phrases = new List<SymbolizerRulePhrase> { newPhrase.Phrase };
              settings.Parameters = phrases;
            }
            else
            {
              phrases.Add(newPhrase.Phrase);
            }
          }
        }

        return profilesByName.Values.ToList();
      }
    }

    /// <summary>
    /// Throws on null. Rebuilds the language drop-down: any earlier entries are cleared and the
    /// "any language" item is added back, so assigning the provider again does not duplicate
    /// entries.
    /// </summary>
    public IExtendedLanguageInfoProvider LanguageInfoProvider
    {
      get { return _languageInfoProvider; }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("value");
        }

        _languageInfoProvider = value;

        if (_languageSelector.Items.Count > 1) // First item is selecting any language
        {
          _languageSelector.Items.Clear();
          AddAnyLanguageItem();
        }

        var all = _languageInfoProvider.GetAll();
        foreach (IExtendedLanguageInfo info in all)
        {
          _languageSelector.Items.Add(info.Code, info.LocalizedName);
        }
      }
    }

    #endregion

    #region Private methods

    // Enable/disable copy/remove buttons, depending on whether the
    // profile selections are valid.
    private void EnableDisableButtonsOnProfileChange()
    {
      SymbolizerProfile sourceProfile = GetSourceProfile();
      SymbolizerProfile targetProfile = GetTargetProfile();
      // Copy needs two distinct selected profiles (compared by reference) and at least one
      // selected source row. Remove needs only a target profile and a selected target row; whether
      // a row is actually removable is decided in OnRemoveButtonClickImpl.
      btnCopy.Enabled = sourceProfile != null && targetProfile != null &&
        !ReferenceEquals(sourceProfile, targetProfile) &&
        ctlSourceProfilePhrases.Rows.Count > 0 &&
        ctlSourceProfilePhrases.SelectedRows.Count > 0;
      btnRemove.Enabled = targetProfile != null &&
        ctlTargetProfilePhrases.Rows.Count > 0 &&
        ctlTargetProfilePhrases.SelectedRows.Count > 0;
    }

    /// <summary>
    /// Returns null while the placeholder string is selected, because it is not a ProfileListItem.
    /// </summary>
    private SymbolizerProfile GetSourceProfile()
    {
      var item = cboSourceProfile.SelectedItem as ProfileListItem;
      if (item != null)
      {
        return item.ProfileObject;
      }
      return null;
    }

    private SymbolizerProfile GetTargetProfile()
    {
      var item = cboTargetProfile.SelectedItem as ProfileListItem;
      if (item != null)
      {
        return item.ProfileObject;
      }
      return null;
    }

    /// <summary>
    /// Reloads one of the two phrase grids from its own profile combo and the rule list chosen in
    /// cboList. A grid that is neither of the two is ignored. With no profile or no list selected,
    /// the grid is emptied instead.
    /// </summary>
    private void RequeryGrid(iGrid grid)
    {
      if (grid == null)
      {
        throw new ArgumentNullException("grid");
      }

      ComboBox comboToUse;

      if (ReferenceEquals(grid, ctlSourceProfilePhrases))
      {
        comboToUse = cboSourceProfile;
      }
      else if (ReferenceEquals(grid, ctlTargetProfilePhrases))
      {
        comboToUse = cboTargetProfile;
      }
      else
      {
        return;
      }

      var profile = comboToUse.SelectedItem as ProfileListItem;
      if (profile == null || cboList.SelectedIndex == -1)
      {
        grid.Rows.Clear();
        grid.SortObject.Clear();
        return;
      }

      // The rule type is the integer that FillListCombo stored with each ListItem.
      var ruleType = (SymbolizerRuleType)ListHelpers.GetSelectedItemData(cboList, 0);
      FillPhraseGrid(grid, profile.ProfileObject, ruleType);
    }

    /// <summary>
    /// Reloads only the grid that belongs to the combo that changed, then refreshes the buttons.
    /// Nothing happens while combos are being refilled.
    /// </summary>
    private void OnProfileComboSelectedIndexChangedImpl(ComboBox profileComboBox)
    {
      if (_changing)
      {
        return;
      }

      if (ReferenceEquals(profileComboBox, cboSourceProfile))
      {
        RequeryGrid(ctlSourceProfilePhrases);

        EnableDisableButtonsOnProfileChange();
      }
      else if (ReferenceEquals(profileComboBox, cboTargetProfile))
      {
        RequeryGrid(ctlTargetProfilePhrases);

        EnableDisableButtonsOnProfileChange();
      }
    }

    /// <summary>
    /// A new rule list changes the contents of both grids, so both are reloaded before the buttons
    /// are refreshed.
    /// </summary>
    private void OnListComboSelectedIndexChangedImpl()
    {
      if (_changing)
      {
        return;
      }

      RequeryGrid(ctlSourceProfilePhrases);
      RequeryGrid(ctlTargetProfilePhrases);

      EnableDisableButtonsOnProfileChange();
    }

    /// <summary>
    /// Clears the grid and its sort, then shows the profile's stored phrases for the rule followed
    /// by this session's pending copies for the same profile and rule. The combined list is sorted
    /// with SymbolizerRulePhrase.CompareTo and inserted with StaySorted off. Throws on a null grid
    /// or profile, or on a rule value that the enum does not define.
    /// </summary>
    private void FillPhraseGrid(
      iGrid grid,
      SymbolizerProfile profile,
      SymbolizerRuleType ruleType)
    {
      if (grid == null)
      {
        throw new ArgumentNullException("grid");
      }
      if (profile == null)
      {
        throw new ArgumentNullException("profile");
      }
      if (!Enum.IsDefined(typeof(SymbolizerRuleType), ruleType))
      {
        throw new ArgumentOutOfRangeException("ruleType");
      }

      // Clearing SortObject drops any sort the user set earlier, so rows appear in the order
      // sorted here.
      grid.Rows.Clear();
      grid.SortObject.Clear();

      var gridPhrases = new List<GridPhrase>();

      // Add phrases already defined in profile, if any

      SymbolizerRuleSettings settings = profile.GetRuleSettings(ruleType);
      if (settings != null)
      {
        var phrases = settings.Parameters as List<SymbolizerRulePhrase>;
        if (phrases != null)
        {
          gridPhrases.AddRange(phrases.Select(p => new GridPhrase { Phrase = p }));
        }
      }

      // Add newly added phrases, for this profile and rule

      if (_newProfilePhrases != null)
      {
        gridPhrases.AddRange(_newProfilePhrases
          .Where(p => p.Phrase != null &&
            ReferenceEquals(p.Profile, profile) && p.Rule == ruleType)
          .Select(p => new GridPhrase { Phrase = p.Phrase, NewPhrase = p }));
      }

      // Sort grid items

      if (gridPhrases.Count > 1)
      {
        // Stored phrases and pending copies are sorted together, so pending rows mix in among the
        // stored ones and are told apart only by their style.
        gridPhrases.Sort(delegate(GridPhrase p1, GridPhrase p2)
          {
            return p1.Phrase.CompareTo(p2.Phrase);
          });
      }

      // Insert grid items

      if (gridPhrases.Count > 0)
      {
        try
        {
          grid.BeginUpdate();
          // Turned off while rows are added in bulk and turned back on in finally, so the grid
          // does not re-sort on every insert and the flag is restored even if an insert throws.
          grid.StaySorted = false;

          foreach (GridPhrase phrase in gridPhrases)
          { 
            AddPhraseToGrid(grid, phrase);
          }
        }
        finally
        {
          grid.EndUpdate();
          grid.StaySorted = true;
        }
      }
    }

    /// <summary>
    /// Appends one row for a GridPhrase and returns without doing anything for null. reSort and
    /// pauseUpdates default to false because the callers shown here already wrap bulk inserts in
    /// BeginUpdate and StaySorted themselves.
    /// </summary>
    private void AddPhraseToGrid(
      iGrid grid,
      GridPhrase phrase,
      bool reSort = false,
      bool pauseUpdates = false)
    {
      if (grid == null)
      {
        throw new ArgumentNullException("grid");
      }

      if (phrase == null)
      {
        return;
      }

      try
      {
        if (pauseUpdates)
        {
          grid.BeginUpdate();
        }

        if (reSort)
        {
          grid.StaySorted = false;
        }

        iGRow newRow = grid.Rows.Add();

        // The GridPhrase goes in AuxValue so the Copy and Remove handlers can get the phrase
        // object back from a selected row.
        newRow.Cells[COL_TEXT].AuxValue = phrase;

        newRow.Cells[COL_TEXT].Value = phrase.Phrase.Text;
        newRow.Cells[COL_REPLACEMENTTEXT].Value = phrase.Phrase.ReplacementText;
        newRow.Cells[COL_LANG].Value = phrase.Phrase.Language;
        newRow.Cells[COL_CASE].Value = phrase.Phrase.CaseSensitive;

        // Pending copies get the highlighted row, language and checkbox styles; stored phrases
        // keep the column defaults set in InitializeGrid.
        if (phrase.IsNew)
        {
          newRow.CellStyle = _phraseCellStyleAlt;
          newRow.Cells[COL_LANG].Style = _langSelectorCellStyleAlt;
          newRow.Cells[COL_CASE].Style = _checkboxColStyleAlt;
        }
      }
      finally
      {
        if (pauseUpdates)
        {
          grid.EndUpdate();
        }

        if (reSort)
        {
          grid.StaySorted = true;
        }
      }
    }

    /// <summary>
    /// Fills the rule-list combo with one ListItem per rule, each holding a localized name and the
    /// rule type as an integer.
    /// </summary>
    private void FillListCombo()
    {
      try
      {
        _changing = true;

        cboList.Items.Clear();
        cboList.Items.Add(new ListItem(Properties.Resources.Symbolizer_Rule_NbspsBeforeUom_ListName,
          (int)SymbolizerRuleType.NbspsBeforeUom));
        cboList.Items.Add(new ListItem(Properties.Resources.Symbolizer_Rule_NbspsAfterNumberedNoun_ListName,
          (int)SymbolizerRuleType.NbspsAfterNumberedNoun));
        cboList.Items.Add(new ListItem(Properties.Resources.Symbolizer_Rule_NbspsBeforeTitle_ListName,
          (int)SymbolizerRuleType.NbspsBeforeTitle));
        cboList.Items.Add(new ListItem(Properties.Resources.Symbolizer_Rule_NbspsAfterPreposition_ListName,
          (int)SymbolizerRuleType.NbspsAfterPartOfSpeech));
        cboList.Items.Add(new ListItem(Properties.Resources.Symbolizer_Rule_NbspsBeforeWord_ListName,
          (int)SymbolizerRuleType.NbspsBeforeWord));
        cboList.Items.Add(new ListItem(Properties.Resources.Symbolizer_Rule_NbspsInsidePhrase_ListName,
          (int)SymbolizerRuleType.NbspsInsidePhrase));
        cboList.Items.Add(new ListItem(Properties.Resources.Symbolizer_Rule_NbspsReplace_ListName,
          (int)SymbolizerRuleType.NbspsReplace));

        // This selection happens while _changing is set, so it does not reload the grids; no
        // profiles exist yet at this point.
        cboList.SelectedIndex = 0;
      }
      finally
      {
        _changing = false;
      }
    }

    /// <summary>
    /// Adds a placeholder item first, then one item per profile. The _changing flag is cleared
    /// before index 0 is selected, so that selection does fire the handler and reloads the grid as
    /// empty. If Profiles is null or empty, the combo stays empty and nothing is selected.
    /// </summary>
    private void FillProfileCombo(ComboBox comboBox)
    {
      if (comboBox == null)
      {
        throw new ArgumentNullException("comboBox");
      }

      try
      {
        _changing = true;

        comboBox.Items.Clear();

        if (_profiles != null)
        {
          if (_profiles.Count > 0)
          {
            comboBox.Items.Add(Properties.Resources._Std_ComboItem_SelectProfile);

            ProfileListItem item;

            foreach (SymbolizerProfile profile in _profiles)
            {
              // A profile with this exact name is shown under the title from SymbolizerHelpers
              // instead of its raw name.
              if (profile.Name == "(default)")
              {
                item = new ProfileListItem(SymbolizerHelpers.GetDefaultProfileTitle(), profile);
              }
              else
              {
                item = new ProfileListItem(profile.Name, profile);
              }

              comboBox.Items.Add(item);
            }
          }
        }
      }
      finally
      {
        _changing = false;
      }

      if (comboBox.Items.Count > 0)
      {
        comboBox.SelectedIndex = 0;
      }
    }

    /// <summary>
    /// Adds the "any language" entry with an empty code; LanguageInfoProvider counts on it being
    /// the first item.
    /// </summary>
    private void AddAnyLanguageItem()
    {
      _languageSelector.Items.Add("", Properties.Resources.PhraseListEditorCtl_Language_None);
    }

    /// <summary>
    /// Changes made while _changing is set do not count as edits. Otherwise this marks the dialog
    /// dirty and enables OK, which the constructor disabled.
    /// </summary>
    private void SetDirty()
    {
      if (_changing)
      {
        return;
      }

      _isDirty = true;

      btnOK.Enabled = true;
    }

    /// <summary>
    /// Returns true when there are no unsaved copies or the user answers Yes, and false when the
    /// user answers No.
    /// </summary>
    private bool ConfirmDialogueClose()
    {
      if (_isDirty)
      {
        if (MessageBox.Show(
             Properties.Resources._Std_Prompt_UnsavedChangesCloseDialogue,
             Properties.Resources.AppTitle,
             MessageBoxButtons.YesNo,
             MessageBoxIcon.Question) ==
           DialogResult.Yes)
        {
          return true;
        }

        return false;
      }

      return true;
    }

    #endregion

    #region Event and event-related handlers

    /// <summary>
    /// OK closes the dialog without asking; the caller then reads NewProfileData.
    /// </summary>
    private void OnOkButtonClickImpl()
    {
      DialogResult = DialogResult.OK;
    }

    private void OnCancelButtonClickImpl()
    {
      if (ConfirmDialogueClose())
      {
        try
        {
          // The flag is set around the DialogResult assignment so OnFormClosing knows this close
          // was already confirmed, and finally clears it even if the assignment throws.
          _closingFromCode = true;
          DialogResult = DialogResult.Cancel;
        }
        finally
        {
          _closingFromCode = false;
        }
      }
    }

    /// <summary>
    /// Only rows that hold a pending copy can be removed; phrases already stored in the target
    /// profile stay, and a message tells the user. The pending records are removed from
    /// _newProfilePhrases first, then the grid rows are deleted, and the dialog is marked dirty
    /// only if a record was actually removed.
    /// </summary>
    private void OnRemoveButtonClickImpl()
    {
      iGSelectedRowsCollection rows = ctlTargetProfilePhrases.SelectedRows;
      if (rows.Count == 0)
      {
        return;
      }

      // Row indexes are collected in a separate list because rows cannot be removed while the
      // selected-rows collection is being enumerated.
      var ixsToRemove = new List<int>(rows.Count);
      bool notAllowedRemoved = false;
      GridPhrase gridPhrase;
      foreach (iGRow row in rows)
      {
        gridPhrase = row.Cells[COL_TEXT].AuxValue as GridPhrase;
        if (gridPhrase != null)
        {
          if (gridPhrase.IsNew)
          {
            ixsToRemove.Add(row.Index);
          }
          else
          {
            notAllowedRemoved = true;
          }
        }
      }

      // The message appears even when some selected rows were removable; those are still removed
      // below.
      if (notAllowedRemoved)
      {
        MessageBox.Show(
          Properties.Resources.Symbolizer_Copier_Prompt_RemoveOnlyNew,
          Properties.Resources.AppTitle,
          MessageBoxButtons.OK,
          MessageBoxIcon.Information);
      }

      if (ixsToRemove.Count == 0)
      {
        return;
      }

      // With no pending copies, none of the collected rows can have a record to remove, so the
      // grid is left unchanged.
      if (_newProfilePhrases == null || _newProfilePhrases.Count == 0)
      {
        return;
      }

      NewProfilePhrase newProfilePhrase;
      bool modified = false;

      foreach (int ixOfRowToRemove in ixsToRemove)
      {
        gridPhrase = ctlTargetProfilePhrases.Rows[ixOfRowToRemove].Cells[COL_TEXT].AuxValue
          as GridPhrase;
        if (gridPhrase != null)
        {
          newProfilePhrase = gridPhrase.NewPhrase;
          if (_newProfilePhrases.Remove(newProfilePhrase))
          {
            modified = true;
          }
        }
      }

      try
      {
        ctlTargetProfilePhrases.BeginUpdate();

        // Walks the index list backwards so that, when indexes were collected in ascending row
        // order, each removal leaves the indexes still waiting to be removed unchanged.
        for (int ix = ixsToRemove.Count - 1; ix >= 0; ix--)
        {
          ctlTargetProfilePhrases.Rows.RemoveAt(ixsToRemove[ix]);
        }
      }
      finally
      {
        ctlTargetProfilePhrases.EndUpdate();
      }

      if (modified)
      {
        SetDirty();
      }
    }

    /// <summary>
    /// Copies the phrases of the selected source rows into the target profile under the current
    /// rule list as pending records, and adds a highlighted row to the target grid for each one.
    /// Phrases that AddNewProfilePhrase rejects are skipped without a message.
    /// </summary>
    private void OnCopyButtonClickImpl()
    {
      SymbolizerProfile sourceProfile = GetSourceProfile();
      SymbolizerProfile targetProfile = GetTargetProfile();
      SymbolizerRuleType ruleType = (SymbolizerRuleType)ListHelpers.GetSelectedItemData(cboList, 0);

      // Returns without doing anything when a profile is missing or the selected list maps to the
      // Unknown rule type.
      if (sourceProfile == null || targetProfile == null ||
        ruleType == SymbolizerRuleType.Unknown)
      {
        return;
      }

      // Read source phrases

      iGSelectedRowsCollection rows = ctlSourceProfilePhrases.SelectedRows;
      var sourcePhrases = new List<SymbolizerRulePhrase>(rows.Count);

      GridPhrase gridPhrase;

      foreach (iGRow row in rows)
      {
        gridPhrase = row.Cells[COL_TEXT].AuxValue as GridPhrase;
        if (gridPhrase != null && gridPhrase.Phrase != null)
        {
          sourcePhrases.Add(gridPhrase.Phrase);
        }
      }

      // Copy to target profile

      if (sourcePhrases.Count > 0)
      {
        bool modified = false;

        NewProfilePhrase newProfilePhrase;

        try
        {
          ctlTargetProfilePhrases.BeginUpdate();
          ctlTargetProfilePhrases.StaySorted = false;

          // If every phrase is a duplicate, or the target has no settings for the rule, no row is
          // added and the dialog does not become dirty.
          foreach (SymbolizerRulePhrase sourcePhrase in sourcePhrases)
          {
            newProfilePhrase = AddNewProfilePhrase(targetProfile, ruleType, sourcePhrase);
            if (newProfilePhrase != null)
            {
              gridPhrase = new GridPhrase { Phrase = sourcePhrase, NewPhrase = newProfilePhrase };
              AddPhraseToGrid(ctlTargetProfilePhrases, gridPhrase);
              modified = true;
            }
          }
        }
        finally
        {
          ctlTargetProfilePhrases.EndUpdate();
          ctlTargetProfilePhrases.StaySorted = true;
        }

        if (modified)
        {
          SetDirty();
          // The target grid now has rows, so the state of the Remove button may change.
          EnableDisableButtonsOnProfileChange();
        }
      }
    }

    #endregion

    #region Grid-related methods

    /// <summary>
    /// Builds the six cell styles. Each of the text, language and checkbox styles comes in a main
    /// version with window colors and an Alt version with info colors for pending copies.
    /// </summary>
    private void InitializeGridStyles()
    {
      //
      // Main phrase editor grid colors
      //

      _phraseCellStyleMain = new iGCellStyle(true);
      _phraseCellStyleMain.TextAlign = iGContentAlignment.MiddleLeft;
      _phraseCellStyleMain.ReadOnly = iGBool.False;
      _phraseCellStyleMain.ForeColor = SystemColors.WindowText;
      _phraseCellStyleMain.BackColor = SystemColors.Window;

      //
      // "Newly added by user" phrase editor grid colors
      //

      _phraseCellStyleAlt = new iGCellStyle(true);
      _phraseCellStyleAlt.TextAlign = iGContentAlignment.MiddleLeft;
      _phraseCellStyleAlt.ReadOnly = iGBool.False;
      _phraseCellStyleAlt.ForeColor = SystemColors.InfoText;
      _phraseCellStyleAlt.BackColor = SystemColors.Info;

      //
      // Language column setup
      //

      _langSelectorCellStyleMain = new iGCellStyle(true);
      _langSelectorCellStyleMain.DropDownControl = _languageSelector;
      _langSelectorCellStyleMain.TypeFlags = iGCellTypeFlags.AllowEditing;
      _langSelectorCellStyleMain.ReadOnly = iGBool.False;
      _langSelectorCellStyleMain.ForeColor = SystemColors.WindowText;
      _langSelectorCellStyleMain.BackColor = SystemColors.Window;

      // Both language styles use the same _languageSelector as their drop-down, so only their
      // colors differ.
      _langSelectorCellStyleAlt = new iGCellStyle(true);
      _langSelectorCellStyleAlt.DropDownControl = _languageSelector;
      _langSelectorCellStyleAlt.TypeFlags = iGCellTypeFlags.AllowEditing;
      _langSelectorCellStyleAlt.ReadOnly = iGBool.False;
      _langSelectorCellStyleAlt.ForeColor = SystemColors.InfoText;
      _langSelectorCellStyleAlt.BackColor = SystemColors.Info;

      //
      // Case-sensitive column setup
      //

      _checkboxColStyleMain = new iGCellStyle(true);
      _checkboxColStyleMain.Type = iGCellType.CheckBox;
      _checkboxColStyleMain.ImageAlign = iGContentAlignment.MiddleCenter;
      _checkboxColStyleMain.ReadOnly = iGBool.False;
      _checkboxColStyleMain.ForeColor = SystemColors.WindowText;
      _checkboxColStyleMain.BackColor = SystemColors.Window;

      _checkboxColStyleAlt = new iGCellStyle(true);
      _checkboxColStyleAlt.Type = iGCellType.CheckBox;
      _checkboxColStyleAlt.ImageAlign = iGContentAlignment.MiddleCenter;
      _checkboxColStyleAlt.ReadOnly = iGBool.False;
      _checkboxColStyleAlt.ForeColor = SystemColors.InfoText;
      _checkboxColStyleAlt.BackColor = SystemColors.Info;
    }

    /// <summary>
    /// Sets up row selection with multi-select and adds four columns whose order must match the
    /// COL_ constants: phrase, replacement (hidden), language and case. Widths are shares of the
    /// usable width; with the replacement column hidden, the shares 0.45, 0.3 and 0.25 add up to
    /// the whole width.
    /// </summary>
    private void InitializeGrid(iGrid grid)
    {
      if (grid == null)
      {
        throw new ArgumentNullException("grid");
      }

      grid.RowMode = true;
      grid.RowResizeMode = iGRowResizeMode.None;
      
      // With FocusOnly, unfortunately, active cell is sometimes removed from selection..
      grid.SelectionMode = iGSelectionMode.MultiExtended;

      // Tab key is used to move focus from grid to other controls
      grid.ProcessTab = false;

      try
      {
        grid.BeginUpdate();
        iGCol col;

        // Usable width is the client width minus the scroll bar and an 8-pixel margin. For
        // example, with a 242-pixel grid and a 17-pixel scroll bar this gives 217, so the phrase
        // column starts at Convert.ToInt32(97.65) = 98.
        int width = grid.ClientSize.Width - grid.VScrollBar.Width - 8;

        // Phrases
        col = grid.Cols.Add("origphrase", Properties.Resources.PhraseListEditorCtl_Col_Phrase);
        col.CellStyle = _phraseCellStyleMain;
        col.SortType = iGSortType.StringNumeric;
        col.AllowMoving = false;
        col.AllowGrouping = false;
        col.AllowSizing = true;
        col.MinWidth = 30;
        col.Width = Convert.ToInt32(width * 0.45);
        col.ColHdrStyle.TextAlign = iGContentAlignment.MiddleCenter;
        col.DefaultCellValue = "";

        // Replacement phrases
        col = grid.Cols.Add("replacementphrase", Properties.Resources.PhraseListEditorCtl_Col_ReplacementPhrase);
        col.CellStyle = _phraseCellStyleMain;
        col.SortType = iGSortType.StringNumeric;
        col.AllowMoving = false;
        col.AllowGrouping = false;
        col.AllowSizing = true;
        col.MinWidth = 30;
        col.Width = Convert.ToInt32(width * 0.45);
        col.ColHdrStyle.TextAlign = iGContentAlignment.MiddleCenter;
        col.DefaultCellValue = "";
        col.Visible = false;

        // Phrase language
        col = grid.Cols.Add("language", Properties.Resources.PhraseListEditorCtl_Col_Language);
        col.CellStyle = _langSelectorCellStyleMain;
        col.SortType = iGSortType.NumericAscending;
        col.AllowMoving = false;
        col.AllowGrouping = false;
        col.AllowSizing = true;
        col.MinWidth = 30;
        col.Width = Convert.ToInt32(width * 0.3);
        col.ColHdrStyle.TextAlign = iGContentAlignment.MiddleCenter;
        col.DefaultCellValue = "";

        // Case sensitivity
        col = grid.Cols.Add("case", Properties.Resources.PhraseListEditorCtl_Col_CaseSensitive);
        col.CellStyle = _checkboxColStyleMain;
        col.SortType = iGSortType.NumericAscending;
        col.AllowMoving = false;
        col.AllowGrouping = false;
        col.AllowSizing = true;
        col.Width = Convert.ToInt32(width * 0.25);
        col.MinWidth = 20;
        col.ColHdrStyle.TextAlign = iGContentAlignment.MiddleCenter;
        col.DefaultCellValue = false;

        // The group-row height is copied from the preferred data-row height so both kinds of row
        // line up.
        grid.DefaultRow.Height = grid.GetPreferredRowHeight(true, true);
        grid.DefaultAutoGroupRow.Height = grid.DefaultRow.Height;

        grid.AutoResizeCols = true;

        // The grids stay sorted by default; bulk inserts turn this off only for the duration of
        // the insert.
        grid.StaySorted = true;
      }
      finally
      {
        grid.EndUpdate();
      }

      // Selection changes only refresh the Copy and Remove buttons.
      grid.SelectionChanged += OnGridSelectionChanged;
    }

    private void OnGridSelectionChangedImpl(iGrid grid)
    {
      if (_changing)
      {
        return;
      }

      if (grid == null)
      {
        return;
      }

      EnableDisableButtonsOnProfileChange();
    }

    private void HideShowReplacementColumn(iGrid grid, bool showReplacementColumn)
    {
      if (grid == null)
      {
        throw new ArgumentNullException("grid");
      }

      int width = grid.ClientSize.Width - grid.VScrollBar.Width - 8;

      if (!showReplacementColumn)
      {
        try
        {
          grid.BeginUpdate();

          grid.AutoResizeCols = false;

          grid.Cols[COL_TEXT].Width = Convert.ToInt32(width * 0.45);
          grid.Cols[COL_TEXT].Text = Properties.Resources.PhraseListEditorCtl_Col_Phrase;

          grid.Cols[COL_REPLACEMENTTEXT].Visible = false;

          grid.Cols[COL_LANG].Width = Convert.ToInt32(width * 0.3);
          grid.Cols[COL_CASE].Width = Convert.ToInt32(width * 0.25);
        }
        finally
        {
          grid.AutoResizeCols = true;
          grid.EndUpdate();
        }
      }
      else
      {
        try
        {
          grid.BeginUpdate();

          grid.AutoResizeCols = false;

          grid.Cols[COL_TEXT].Width = Convert.ToInt32(width * 0.3);
          grid.Cols[COL_TEXT].Text = Properties.Resources.PhraseListEditorCtl_Col_OrigPhrase;

          grid.Cols[COL_REPLACEMENTTEXT].Width = Convert.ToInt32(width * 0.3);
          grid.Cols[COL_REPLACEMENTTEXT].Visible = true;

          grid.Cols[COL_LANG].Width = Convert.ToInt32(width * 0.25);
          grid.Cols[COL_CASE].Width = Convert.ToInt32(width * 0.15);
        }
        finally
        {
          grid.AutoResizeCols = true;
          grid.EndUpdate();
        }
      }
    }

    #endregion

    #region Main UI operations

    /// <summary>
    /// Records and returns a pending copy of the phrase for the target profile and rule. Returns
    /// null when the target has no settings for the rule, or when an equal phrase (by Equals) is
    /// already stored or already pending for that profile and rule. For example, copying the same
    /// phrase twice adds it once; the second attempt returns null. Throws on null arguments or on
    /// an undefined rule value.
    /// </summary>
    private NewProfilePhrase AddNewProfilePhrase(
      SymbolizerProfile targetProfile,
      SymbolizerRuleType ruleType,
      SymbolizerRulePhrase newPhrase)
    {
      if (targetProfile == null)
      {
        throw new ArgumentNullException("targetProfile");
      }
      if (newPhrase == null)
      {
        throw new ArgumentNullException("newPhrase");
      }
      if (!Enum.IsDefined(typeof(SymbolizerRuleType), ruleType))
      {
        throw new ArgumentOutOfRangeException("ruleType");
      }

      // A profile that has no settings for this rule cannot take the phrase, so null is returned
      // and the caller adds no row.
      SymbolizerRuleSettings settings = targetProfile.GetRuleSettings(ruleType);
      if (settings == null)
      {
        return null;
      }

      // No duplicates are allowed in existing phrase list

      var existingPhrases = settings.Parameters as List<SymbolizerRulePhrase>;
      bool duplicate = existingPhrases != null &&
        existingPhrases.Any(p => p.Equals(newPhrase));
      if (duplicate)
      {
        return null;
      }

      // No duplicates are allowed in list of newly added phrases, either

      duplicate = _newProfilePhrases != null &&
        _newProfilePhrases.Any(p => p.Phrase != null &&
          ReferenceEquals(p.Profile, targetProfile) && p.Rule == ruleType &&
          p.Phrase.Equals(newPhrase));
      if (duplicate)
      {
        return null;
      }

      // Phrase is good to add

      if (_newProfilePhrases == null)
      {
        _newProfilePhrases = new List<NewProfilePhrase>();
      }

      // The record keeps the result of Clone() rather than the source phrase object, and Profile
      // holds the target by reference for the ReferenceEquals lookups elsewhere.
      var newProfilePhrase = new NewProfilePhrase
                    {
                      Phrase = newPhrase.Clone(),
                      Profile = targetProfile,
                      Rule = ruleType
                    };
      _newProfilePhrases.Add(newProfilePhrase);

      return newProfilePhrase;
    }

    /// <summary>
    /// Places every control in code from a 12-pixel padding, with the source column on the left,
    /// the arrow in the middle and the target column on the right. The form is then resized to end
    /// just below the OK button. Until the form has loaded, it does nothing.
    /// </summary>
    private void LayoutControls()
    {
      if (!_isFormLoaded)
      {
        return;
      }

      // handle all layout rule in one place instead of using dock/anchor styles
      const int pad = 12;
      const int mid = 4;
      const int groupTopMargin = 6;
      const int groupSame = 4;

      // source and target profile selectors

      int sideWidth = (ClientSize.Width - (pad * 2) - picRight.Width - (mid * 2)) / 2;
      // Each side gets half the width left after the padding, the arrow and the gaps around it.
      // For example, with a 548-pixel client width and a 24-pixel arrow: (548 - 24 - 24 - 8) / 2 =
      // 246 per side, and with a 24-pixel icon the combo is 246 - 24 - 4 = 218 wide.
      int comboWidth = sideWidth - picSourceProfile.Width - groupSame;

      ControlLayoutHelpers.SetMaximumWidth(lblSourceProfile, comboWidth);
      lblSourceProfile.Location = new Point(
        pad + picSourceProfile.Width + groupSame,
        pad);

      cboSourceProfile.Width = comboWidth;
      cboSourceProfile.Location = new Point(
        lblSourceProfile.Left,
        lblSourceProfile.Bottom + lblSourceProfile.Margin.Bottom +
          cboSourceProfile.Margin.Top);

      // The icon is centered vertically on the block formed by the label and the combo below it.
      picSourceProfile.Location = new Point(pad,
        lblSourceProfile.Top + ((cboSourceProfile.Bottom - lblSourceProfile.Top -
          picSourceProfile.Height) / 2));

      picRight.Location = new Point(
        pad + sideWidth + mid,
        lblSourceProfile.Top + ((cboSourceProfile.Bottom - lblSourceProfile.Top -
          picRight.Height) / 2));

      ControlLayoutHelpers.SetMaximumWidth(lblTargetProfile, comboWidth);
      lblTargetProfile.Location = new Point(
        picRight.Right + mid + picTargetProfile.Width + groupSame,
        pad);

      cboTargetProfile.Width = comboWidth;
      cboTargetProfile.Location = new Point(
        lblTargetProfile.Left,
        lblTargetProfile.Bottom + lblTargetProfile.Margin.Bottom +
          cboTargetProfile.Margin.Top);

      picTargetProfile.Location = new Point(picRight.Right + mid,
        lblTargetProfile.Top + ((cboTargetProfile.Bottom - lblTargetProfile.Top -
          picTargetProfile.Height) / 2));

      // combo to select list of rules to edit

      lblList.Location = new Point(
        pad,
        cboSourceProfile.Bottom + cboSourceProfile.Margin.Bottom + lblList.Margin.Top +
          groupTopMargin);
      ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblList, this, 0);

      cboList.Width = ClientSize.Width - (pad * 2);
      cboList.Location = new Point(
        pad,
        lblList.Bottom + lblList.Margin.Bottom + cboList.Margin.Top);

      // lists of phrases

      int leftSideWidth = cboSourceProfile.Right - pad;

      // Both phrase grids share the width from the left padding to the right edge of the source
      // combo, and the target grid starts where the target icon does.
      ControlLayoutHelpers.SetMaximumWidth(lblSourceProfilePhrases, leftSideWidth);
      lblSourceProfilePhrases.Location = new Point(
        pad,
        cboList.Bottom + cboList.Margin.Bottom + lblSourceProfilePhrases.Margin.Top);

      ctlSourceProfilePhrases.Width = leftSideWidth;
      ctlSourceProfilePhrases.Location = new Point(
        pad,
        lblSourceProfilePhrases.Bottom + lblSourceProfilePhrases.Margin.Bottom +
          ctlSourceProfilePhrases.Margin.Top);

      ControlLayoutHelpers.SetMaximumWidth(lblTargetProfilePhrases, leftSideWidth);
      lblTargetProfilePhrases.Location = new Point(
        picTargetProfile.Left,
        lblSourceProfilePhrases.Top);

      ctlTargetProfilePhrases.Width = leftSideWidth;
      ctlTargetProfilePhrases.Location = new Point(
        picTargetProfile.Left,
        ctlSourceProfilePhrases.Top);

      // buttons for copy and remove

      btnCopy.Location = new Point(
        ctlSourceProfilePhrases.Left,
        ctlSourceProfilePhrases.Bottom + ctlSourceProfilePhrases.Margin.Bottom +
          btnCopy.Margin.Top);
      btnCopy.Width = ctlSourceProfilePhrases.Width;

      btnRemove.Location = new Point(
        ctlTargetProfilePhrases.Left,
        ctlTargetProfilePhrases.Bottom + ctlTargetProfilePhrases.Margin.Bottom +
          btnRemove.Margin.Top);
      btnRemove.Size = new Size(ctlTargetProfilePhrases.Width, btnCopy.Height);

      // OK/cancel buttons

      const int bmid = 5;

      // OK and Cancel are sized to the same width, limited to a third of the client width, and
      // right-aligned under the target grid.
      ControlLayoutHelpers.AutosizeSinglelineButtonsSameWidth(
        new Button[] { btnOK, btnCancel }, ClientSize.Width/3, 140);

      btnCancel.Location = new Point(ctlTargetProfilePhrases.Right - btnCancel.Width,
        btnRemove.Bottom + btnRemove.Margin.Bottom + btnCancel.Margin.Top + bmid);

      btnOK.Location = new Point(btnCancel.Left - btnCancel.Margin.Left -
        btnOK.Margin.Right - btnOK.Width, btnCancel.Top);

      // Resizes the form vertically so it ends 4 pixels below the OK button.
      ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(this, btnOK, 4);
    }

    /// <summary>
    /// Replaces the design-time texts with localized resource strings.
    /// </summary>
    private void LocalizeUi()
    {
      Text = Properties.Resources.Symbolizer_Copier_Title;

      lblSourceProfile.Text = Properties.Resources.Symbolizer_Copier_Label_SourceProfile;
      lblTargetProfile.Text = Properties.Resources.Symbolizer_Copier_Label_TargetProfile;
      lblList.Text = Properties.Resources.Symbolizer_Copier_Label_List;
      lblSourceProfilePhrases.Text = Properties.Resources.Symbolizer_Copier_Label_SourcePhrases;
      lblTargetProfilePhrases.Text = Properties.Resources.Symbolizer_Copier_Label_TargetPhrases;

      btnCopy.Text = Properties.Resources.Symbolizer_Copier_Button_CopyToTargetProfile;
      btnRemove.Text = Properties.Resources.Symbolizer_Copier_Button_RemoveFromTargetProfile;

      btnOK.Text = Properties.Resources.Button_OK;
      btnCancel.Text = Properties.Resources.Button_Cancel;
    }

    #endregion

    #region Event handlers

    /// <summary>
    /// Each event handler wraps its Impl method and passes any exception to AppExceptionHandler, so
    /// the exception does not leave the WinForms event.
    /// </summary>
    private void OnRemoveButtonClick(object sender, EventArgs eventArgs)
    {
      try
      {
        OnRemoveButtonClickImpl();
      }
      catch (Exception e)
      {
        AppExceptionHandler.HandleException(e);
      }
    }

    private void OnCopyButtonClick(object sender, EventArgs eventArgs)
    {
      try
      {
        OnCopyButtonClickImpl();
      }
      catch (Exception e)
      {
        AppExceptionHandler.HandleException(e);
      }
    }

    private void OnCancelButtonClick(object sender, EventArgs eventArgs)
    {
      try
      {
        OnCancelButtonClickImpl();
      }
      catch (Exception e)
      {
        AppExceptionHandler.HandleException(e);
      }
    }

    private void OnOkButtonClick(object sender, EventArgs eventArgs)
    {
      try
      {
        OnOkButtonClickImpl();
      }
      catch (Exception e)
      {
        AppExceptionHandler.HandleException(e);
      }
    }

    private void OnFormClosing(object sender, FormClosingEventArgs e)
    {
      // Only closes started by the user and not marked by _closingFromCode ask for confirmation.
      // Cancelling the close keeps the dialog open when the user declines to lose unsaved copies.
      if (e.CloseReason == CloseReason.UserClosing && !_closingFromCode)
      {
        if (!ConfirmDialogueClose())
        {
          e.Cancel = true;
        }
      }
    }

    private void OnProfileComboSelectedIndexChanged(object sender, EventArgs eventArgs)
    {
      try
      {
        OnProfileComboSelectedIndexChangedImpl(sender as ComboBox);
      }
      catch (Exception e)
      {
        AppExceptionHandler.HandleException(e);
      }
    }

    private void OnListComboSelectedIndexChanged(object sender, EventArgs eventArgs)
    {
      try
      {
        OnListComboSelectedIndexChangedImpl();
      }
      catch (Exception e)
      {
        AppExceptionHandler.HandleException(e);
      }
    }

    private void OnGridSelectionChanged(object sender, EventArgs eventArgs)
    {
      try
      {
        OnGridSelectionChangedImpl(sender as iGrid);
      }
      catch (Exception e)
      {
        AppExceptionHandler.HandleException(e);
      }
    }

    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Disposes the designer components container along with the form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer setup: creates the controls and gives them design-time positions and texts.
    /// LayoutControls replaces the positions on load, and LocalizeUi replaces the texts in the
    /// constructor.
    /// </summary>
    private void InitializeComponent()
    {
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.picSourceProfile = new System.Windows.Forms.PictureBox();
      this.lblSourceProfile = new System.Windows.Forms.Label();
      this.cboSourceProfile = new System.Windows.Forms.ComboBox();
      this.picRight = new System.Windows.Forms.PictureBox();
      this.lblList = new System.Windows.Forms.Label();
      this.cboList = new System.Windows.Forms.ComboBox();
      this.cboTargetProfile = new System.Windows.Forms.ComboBox();
      this.lblTargetProfile = new System.Windows.Forms.Label();
      this.picTargetProfile = new System.Windows.Forms.PictureBox();
      this.lblSourceProfilePhrases = new System.Windows.Forms.Label();
      this.ctlSourceProfilePhrases = new TenTec.Windows.iGridLib.iGrid();
      this.iGrid1DefaultCellStyle = new TenTec.Windows.iGridLib.iGCellStyle(true);
      this.iGrid1DefaultColHdrStyle = new TenTec.Windows.iGridLib.iGColHdrStyle(true);
      this.iGrid1RowTextColCellStyle = new TenTec.Windows.iGridLib.iGCellStyle(true);
      this.ctlTargetProfilePhrases = new TenTec.Windows.iGridLib.iGrid();
      this.lblTargetProfilePhrases = new System.Windows.Forms.Label();
      this.btnCopy = new System.Windows.Forms.Button();
      this.btnRemove = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.picSourceProfile)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picRight)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picTargetProfile)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ctlSourceProfilePhrases)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ctlTargetProfilePhrases)).BeginInit();
      this.SuspendLayout();
      // 
      // btnCancel
      // 
      this.btnCancel.Location = new System.Drawing.Point(467, 371);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 24);
      this.btnCancel.TabIndex = 4;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnOK
      // 
      this.btnOK.Location = new System.Drawing.Point(383, 371);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(78, 24);
      this.btnOK.TabIndex = 3;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      // 
      // picSourceProfile
      // 
      this.picSourceProfile.Image = global::MinoVel.Properties.Resources.profile_icon;
      this.picSourceProfile.Location = new System.Drawing.Point(13, 13);
      this.picSourceProfile.Name = "picSourceProfile";
      this.picSourceProfile.Size = new System.Drawing.Size(24, 32);
      this.picSourceProfile.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.picSourceProfile.TabIndex = 5;
      this.picSourceProfile.TabStop = false;
      // 
      // lblSourceProfile
      // 
      this.lblSourceProfile.AutoSize = true;
      this.lblSourceProfile.Location = new System.Drawing.Point(47, 9);
      this.lblSourceProfile.Name = "lblSourceProfile";
      this.lblSourceProfile.Size = new System.Drawing.Size(75, 13);
      this.lblSourceProfile.TabIndex = 6;
      this.lblSourceProfile.Text = "Source profile:";
      // 
      // cboSourceProfile
      // 
      this.cboSourceProfile.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
      this.cboSourceProfile.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      this.cboSourceProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboSourceProfile.FormattingEnabled = true;
      this.cboSourceProfile.Location = new System.Drawing.Point(50, 26);
      this.cboSourceProfile.Name = "cboSourceProfile";
      this.cboSourceProfile.Size = new System.Drawing.Size(205, 21);
      this.cboSourceProfile.TabIndex = 7;
      // 
      // picRight
      // 
      this.picRight.Image = global::MinoVel.Properties.Resources.right_arrow_blue32;
      this.picRight.Location = new System.Drawing.Point(261, 26);
      this.picRight.Name = "picRight";
      this.picRight.Size = new System.Drawing.Size(24, 24);
      this.picRight.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.picRight.TabIndex = 8;
      this.picRight.TabStop = false;
      // 
      // lblList
      // 
      this.lblList.AutoSize = true;
      this.lblList.Location = new System.Drawing.Point(12, 64);
      this.lblList.Name = "lblList";
      this.lblList.Size = new System.Drawing.Size(55, 13);
      this.lblList.TabIndex = 9;
      this.lblList.Text = "Select list:";
      // 
      // cboList
      // 
      this.cboList.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
      this.cboList.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      this.cboList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboList.FormattingEnabled = true;
      this.cboList.Location = new System.Drawing.Point(13, 80);
      this.cboList.Name = "cboList";
      this.cboList.Size = new System.Drawing.Size(526, 21);
      this.cboList.TabIndex = 10;
      // 
      // cboTargetProfile
      // 
      this.cboTargetProfile.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
      this.cboTargetProfile.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      this.cboTargetProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboTargetProfile.FormattingEnabled = true;
      this.cboTargetProfile.Location = new System.Drawing.Point(334, 26);
      this.cboTargetProfile.Name = "cboTargetProfile";
      this.cboTargetProfile.Size = new System.Drawing.Size(205, 21);
      this.cboTargetProfile.TabIndex = 13;
      // 
      // lblTargetProfile
      // 
      this.lblTargetProfile.AutoSize = true;
      this.lblTargetProfile.Location = new System.Drawing.Point(331, 9);
      this.lblTargetProfile.Name = "lblTargetProfile";
      this.lblTargetProfile.Size = new System.Drawing.Size(72, 13);
      this.lblTargetProfile.TabIndex = 12;
      this.lblTargetProfile.Text = "Target profile:";
      // 
      // picTargetProfile
      // 
      this.picTargetProfile.Image = global::MinoVel.Properties.Resources.profile_icon;
      this.picTargetProfile.Location = new System.Drawing.Point(297, 13);
      this.picTargetProfile.Name = "picTargetProfile";
      this.picTargetProfile.Size = new System.Drawing.Size(24, 32);
      this.picTargetProfile.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.picTargetProfile.TabIndex = 11;
      this.picTargetProfile.TabStop = false;
      // 
      // lblSourceProfilePhrases
      // 
      this.lblSourceProfilePhrases.AutoSize = true;
      this.lblSourceProfilePhrases.Location = new System.Drawing.Point(12, 104);
      this.lblSourceProfilePhrases.Name = "lblSourceProfilePhrases";
      this.lblSourceProfilePhrases.Size = new System.Drawing.Size(181, 13);
      this.lblSourceProfilePhrases.TabIndex = 14;
      this.lblSourceProfilePhrases.Text = "Phrases defined in the source profile:";
      // 
      // ctlSourceProfilePhrases
      // 
      this.ctlSourceProfilePhrases.DefaultCol.CellStyle = this.iGrid1DefaultCellStyle;
      this.ctlSourceProfilePhrases.DefaultCol.ColHdrStyle = this.iGrid1DefaultColHdrStyle;
      this.ctlSourceProfilePhrases.Location = new System.Drawing.Point(13, 121);
      this.ctlSourceProfilePhrases.Name = "ctlSourceProfilePhrases";
      this.ctlSourceProfilePhrases.Size = new System.Drawing.Size(242, 179);
      this.ctlSourceProfilePhrases.TabIndex = 15;
      // 
      // ctlTargetProfilePhrases
      // 
      this.ctlTargetProfilePhrases.DefaultCol.CellStyle = this.iGrid1DefaultCellStyle;
      this.ctlTargetProfilePhrases.DefaultCol.ColHdrStyle = this.iGrid1DefaultColHdrStyle;
      this.ctlTargetProfilePhrases.Location = new System.Drawing.Point(297, 121);
      this.ctlTargetProfilePhrases.Name = "ctlTargetProfilePhrases";
      this.ctlTargetProfilePhrases.Size = new System.Drawing.Size(242, 179);
      this.ctlTargetProfilePhrases.TabIndex = 17;
      // 
      // lblTargetProfilePhrases
      // 
      this.lblTargetProfilePhrases.AutoSize = true;
      this.lblTargetProfilePhrases.Location = new System.Drawing.Point(296, 104);
      this.lblTargetProfilePhrases.Name = "lblTargetProfilePhrases";
      this.lblTargetProfilePhrases.Size = new System.Drawing.Size(176, 13);
      this.lblTargetProfilePhrases.TabIndex = 16;
      this.lblTargetProfilePhrases.Text = "Phrases defined in the target profile:";
      // 
      // btnCopy
      // 
      this.btnCopy.Image = global::MinoVel.Properties.Resources.right_arrow_blue32;
      this.btnCopy.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.btnCopy.Location = new System.Drawing.Point(13, 307);
      this.btnCopy.Name = "btnCopy";
      this.btnCopy.Size = new System.Drawing.Size(242, 49);
      this.btnCopy.TabIndex = 18;
      this.btnCopy.Text = "Copy selected phrases to target profile";
      this.btnCopy.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
      this.btnCopy.UseVisualStyleBackColor = true;
      // 
      // btnRemove
      // 
      this.btnRemove.Image = global::MinoVel.Properties.Resources.delete;
      this.btnRemove.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.btnRemove.Location = new System.Drawing.Point(294, 307);
      this.btnRemove.Name = "btnRemove";
      this.btnRemove.Size = new System.Drawing.Size(242, 49);
      this.btnRemove.TabIndex = 19;
      this.btnRemove.Text = "Remove selected phrases from target profile";
      this.btnRemove.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
      this.btnRemove.UseVisualStyleBackColor = true;
      // 
      // SymbolizerPhraseCopier
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(548, 407);
      this.Controls.Add(this.btnRemove);
      this.Controls.Add(this.btnCopy);
      this.Controls.Add(this.ctlTargetProfilePhrases);
      this.Controls.Add(this.lblTargetProfilePhrases);
      this.Controls.Add(this.ctlSourceProfilePhrases);
      this.Controls.Add(this.lblSourceProfilePhrases);
      this.Controls.Add(this.cboTargetProfile);
      this.Controls.Add(this.lblTargetProfile);
      this.Controls.Add(this.picTargetProfile);
      this.Controls.Add(this.cboList);
      this.Controls.Add(this.lblList);
      this.Controls.Add(this.picRight);
      this.Controls.Add(this.cboSourceProfile);
      this.Controls.Add(this.lblSourceProfile);
      this.Controls.Add(this.picSourceProfile);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SymbolizerPhraseCopier";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "SymbolizerPhraseCopier";
      ((System.ComponentModel.ISupportInitialize)(this.picSourceProfile)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picRight)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picTargetProfile)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ctlSourceProfilePhrases)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ctlTargetProfilePhrases)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
