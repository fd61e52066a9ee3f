/*
 * Edits the redundant-bookmarks check settings. It has a main checkbox, three checkboxes for which
 * bookmark kinds count, a combobox of default actions and an uncheck-all checkbox, each stored
 * under its own key in the inherited Values store. The BookmarkTypes property joins the three kind
 * checkboxes into one PfcRedundantBookmarkTypes flags value and splits a value back into them.
 * ReadFrom fills the controls from a PfcCheckSettings. WriteTo copies them back, taking the
 * check's default parameters when the settings hold none of the right type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// Option editor control for PfcOptionEditorRedundantBookmarks
    /// </summary>
    internal class PfcOptionEditorRedundantBookmarks : PfcOptionEditorBase
    {
        public PfcOptionEditorRedundantBookmarks() : base()
        {
            AddMainCheckbox("redundantbookmark_check", Resources.PreflightChecker_Settings_RedundantBookmarks_Check);
            AddLabel("", Resources.PreflightChecker_Settings_RedundantBookmarks_Types, 2, 24);
            // The helper's default flags set the starting state of the unreferenced and TOC
            // checkboxes. A checkbox starts checked only when its whole flag is present in the
            // default.
            PfcRedundantBookmarkTypes bkTypes = PfcHelpers.GetRedundantBookmarkCheckDefaultBookmarkTypes();
            AddCheckbox("redundantbookmark_type_unref", Resources.PreflightChecker_Settings_RedundantBookmarks_Type_Unreferenced, (bkTypes & PfcRedundantBookmarkTypes.UnreferencedBookmarks) == PfcRedundantBookmarkTypes.UnreferencedBookmarks, true, 2, 38, false, indentNextRow: false);
            AddCheckbox("redundantbookmark_type_toc", Resources.PreflightChecker_Settings_RedundantBookmarks_Type_Toc, (bkTypes & PfcRedundantBookmarkTypes.TocBookmarks) == PfcRedundantBookmarkTypes.TocBookmarks, true, 2, 38, false, indentNextRow: false);
            // The stray-bookmark checkbox starts checked regardless of the helper's default flags.
            AddCheckbox("redundantbookmark_type_stray", Resources.PreflightChecker_Settings_RedundantBookmarks_Type_Stray, true, true, 2, 38, false, indentNextRow: true);
            AddLabel("", Resources.PreflightChecker_Settings_RedundantBookmarks_DefaultActionLabel, 2, 24);
            // Only two actions are offered, Remove and Ignore, labelled by the helper's
            // description function.
            var actionItems = GetComboBoxItemList(new [] { PfcDefaultRedundantBookmarkAction.Remove, PfcDefaultRedundantBookmarkAction.Ignore }, PfcHelpers.GetRedundantBookmarkCheckActionDescription);
            AddCombobox("redundantbookmark_action", actionItems, (int)PfcHelpers.GetRedundantBookmarkCheckDefaultAction(), 0, ExtraMarginLeft, false, false, 0, true);
            AddCheckbox("redundantbookmark_uncheckall", Resources.PreflightChecker_Settings_RedundantBookmarks_UncheckAllDefault, PfcHelpers.GetRedundantBookmarkCheckDefaultUncheckAll(), true, 2, ExtraMarginLeft, false);
        }


        //-- props

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsActivated
        {
            get { return (bool)Values["redundantbookmark_check"]; }
            set { Values["redundantbookmark_check"] = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PfcDefaultRedundantBookmarkAction DefaultAction
        {
            get { return (PfcDefaultRedundantBookmarkAction)Values["redundantbookmark_action"]; }
            set { Values["redundantbookmark_action"] = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DefaultUncheckAll
        {
            get { return (bool)Values["redundantbookmark_uncheckall"]; }
            set { Values["redundantbookmark_uncheckall"] = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PfcRedundantBookmarkTypes BookmarkTypes
        {
            get
            {
                // Starts from None and ORs in one flag per checked box. For example, with
                // unreferenced and stray checked and TOC unchecked the result is
                // UnreferencedBookmarks | StrayBookmarks. With all three unchecked it stays None.
                PfcRedundantBookmarkTypes result = PfcRedundantBookmarkTypes.None;
                if ((bool)Values["redundantbookmark_type_unref"]) result |= PfcRedundantBookmarkTypes.UnreferencedBookmarks;
                if ((bool)Values["redundantbookmark_type_toc"]) result |= PfcRedundantBookmarkTypes.TocBookmarks;
                if ((bool)Values["redundantbookmark_type_stray"]) result |= PfcRedundantBookmarkTypes.StrayBookmarks;
                return result;
            }
            set
            {
                // Each checkbox is set from whether its flag is fully contained in the value. Bits
                // other than these three flags are not kept, so reading the property back returns
                // only their combination.
                Values["redundantbookmark_type_unref"] = (value & PfcRedundantBookmarkTypes.UnreferencedBookmarks) == PfcRedundantBookmarkTypes.UnreferencedBookmarks;
                Values["redundantbookmark_type_toc"] = (value & PfcRedundantBookmarkTypes.TocBookmarks) == PfcRedundantBookmarkTypes.TocBookmarks;
                Values["redundantbookmark_type_stray"] = (value & PfcRedundantBookmarkTypes.StrayBookmarks) == PfcRedundantBookmarkTypes.StrayBookmarks;
            }
        }

        public override void ReadFrom(PfcCheckSettings checkSettings)
        {
            if (checkSettings == null)
                return;

            // Null settings or parameters of another type leave the controls unchanged.
            PfcCheckParamsRedundantBookmarks checkPars = checkSettings.Parameters as PfcCheckParamsRedundantBookmarks;
            if (checkPars == null)
                return;

            IsActivated = checkSettings.IsActive;
            DefaultAction = checkPars.DefaultAction;
            DefaultUncheckAll = checkPars.DefaultUncheckAll;
            // Assigning BookmarkTypes updates all three kind checkboxes in one step.
            BookmarkTypes = checkPars.BookmarkTypes;
        }

        public override void WriteTo(PfcCheckSettings checkSettings)
        {
            if (checkSettings == null)
                return;

            PfcCheckParamsRedundantBookmarks checkPars = checkSettings.Parameters as PfcCheckParamsRedundantBookmarks;
            if (checkPars == null)
            {
                // Without a check object no default parameters can be found, so the method throws
                // instead of writing.
                if (checkSettings.CheckObject == null)
                    throw new InvalidOperationException(
                        string.Format("Invalid settings for check '{0}'.", PfcCheckType.FalseTocs));

                // The cast throws InvalidCastException when the default parameters are of another
                // type. Otherwise that object becomes the settings' parameters and is filled in
                // below.
                checkSettings.Parameters = checkPars = (PfcCheckParamsRedundantBookmarks)checkSettings.CheckObject.DefaultParameters;
            }

            checkSettings.IsActive = IsActivated;
            checkPars.DefaultAction = DefaultAction;
            checkPars.DefaultUncheckAll = DefaultUncheckAll;
            // The flags written here are rebuilt from the three checkboxes, so only the three
            // known bookmark kinds can be saved.
            checkPars.BookmarkTypes = BookmarkTypes;
        }
    }
}
