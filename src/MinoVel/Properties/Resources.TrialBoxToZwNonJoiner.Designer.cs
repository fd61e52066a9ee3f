namespace MinoVel.Properties {
    using System;
    
    
    internal partial class Resources {

        /// <summary>
        ///   Looks up a localized string similar to Trial for this product has expired..
        /// </summary>
        internal static string TrialBox_Title_HasExpired {
            get {
                return ResourceManager.GetString("TrialBox_Title_HasExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trial for this product expires on {0:d}, in {1:n0} days..
        /// </summary>
        internal static string TrialBox_Title_WhenExpires {
            get {
                return ResourceManager.GetString("TrialBox_Title_WhenExpires", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Details | JaldeNia Assistant for Word.
        /// </summary>
        internal static string Troubleshooter_Details {
            get {
                return ResourceManager.GetString("Troubleshooter_Details", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ---ERROR STACK---.
        /// </summary>
        internal static string Troubleshooter_Details_ErrorStack {
            get {
                return ResourceManager.GetString("Troubleshooter_Details_ErrorStack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ---CONTEXT SENT TO THE LICENSING SERVER---.
        /// </summary>
        internal static string Troubleshooter_Details_Template_Context {
            get {
                return ResourceManager.GetString("Troubleshooter_Details_Template_Context", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ---SYSTEM IDENTIFICATION---.
        /// </summary>
        internal static string Troubleshooter_Details_Template_SystemId {
            get {
                return ResourceManager.GetString("Troubleshooter_Details_Template_SystemId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ---INFORMATION COLLECTED ON {0}---.
        /// </summary>
        internal static string Troubleshooter_Details_Template_Time {
            get {
                return ResourceManager.GetString("Troubleshooter_Details_Template_Time", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to To help solve the problem quickly, this troubleshooter will gather certain information about your system and its configuration. This way, we can more efficiently identify potential reasons and causes for the problem.
        ///
        ///Please press &lt;b&gt;Display information to be sent&lt;/b&gt; below to see the list of information that will be gathered.
        ///
        ///Optionally, if you want to resolve this issue in another manner, press &lt;b&gt;Do not gather information&lt;/b&gt; to close the window..
        /// </summary>
        internal static string Troubleshooter_Instructions {
            get {
                return ResourceManager.GetString("Troubleshooter_Instructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To help solve the problem quickly, this troubleshooter will gather certain information about your system and its configuration. This way, we can more efficiently identify potential reasons and causes for the problem.
        ///
        ///Please press &lt;b&gt;Display information to be sent&lt;/b&gt; below to see the list of information that will be gathered.
        ///
        ///Please note that information you provide will be handled in strict confidence in accordance with our privacy policy.
        ///
        ///If you are troubleshooting problems with your Internet connection and &lt;b&gt;the information box below is empty&lt;/b&gt;, please press &lt;b&gt;Do not gather information&lt;/b&gt; to close the window [rest of string was truncated].
        /// </summary>
        internal static string Troubleshooter_Instructions_LicenseActivation {
            get {
                return ResourceManager.GetString("Troubleshooter_Instructions_LicenseActivation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To help solve the problem quickly, this troubleshooter will gather certain information about your system and its configuration. This way, we can more efficiently identify potential reasons and causes for the problem.
        ///
        ///Please press &lt;b&gt;Display information to be sent&lt;/b&gt; below to see the list of information that will be gathered.
        ///
        ///Please note that information you provide will be handled in strict confidence in accordance with our privacy policy.
        ///
        ///Optionally, if you want to resolve this issue in another manner, press &lt;b&gt;Do not gather information&lt;/b&gt; to close the window..
        /// </summary>
        internal static string Troubleshooter_Instructions_LicenseCheck {
            get {
                return ResourceManager.GetString("Troubleshooter_Instructions_LicenseCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please describe the issue you are experiencing in as much detail as possible. Then, you can submit the issue to our Customer Support department for further troubleshooting..
        /// </summary>
        internal static string Troubleshooter_Message {
            get {
                return ResourceManager.GetString("Troubleshooter_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to JaldeNia Assistant: Troubleshooter.
        /// </summary>
        internal static string Troubleshooter_Title {
            get {
                return ResourceManager.GetString("Troubleshooter_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please provide information on how to improve the product.
        /// </summary>
        internal static string Troubleshooter_Title_LicenseActivation {
            get {
                return ResourceManager.GetString("Troubleshooter_Title_LicenseActivation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please let us know why you decided to deactivate your license.
        /// </summary>
        internal static string Troubleshooter_Title_LicenseDeactivation {
            get {
                return ResourceManager.GetString("Troubleshooter_Title_LicenseDeactivation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please let us know why you re-activated your license.
        /// </summary>
        internal static string Troubleshooter_Title_LicenseReactivation {
            get {
                return ResourceManager.GetString("Troubleshooter_Title_LicenseReactivation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License Problem: Trial Verification Failure.
        /// </summary>
        internal static string Troubleshooter_Title_TrialVerification {
            get {
                return ResourceManager.GetString("Troubleshooter_Title_TrialVerification", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap twitter_24x24 {
            get {
                object obj = ResourceManager.GetObject("twitter_24x24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap uncheck_all {
            get {
                object obj = ResourceManager.GetObject("uncheck-all", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do not check for updates for a month.
        /// </summary>
        internal static string VersionCheck_Choice_DoNotCheckUpdates_Month {
            get {
                return ResourceManager.GetString("VersionCheck_Choice_DoNotCheckUpdates_Month", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do not check for updates for a week.
        /// </summary>
        internal static string VersionCheck_Choice_DoNotCheckUpdates_Week {
            get {
                return ResourceManager.GetString("VersionCheck_Choice_DoNotCheckUpdates_Week", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version Check.
        /// </summary>
        internal static string VersionCheck_DialogTitle {
            get {
                return ResourceManager.GetString("VersionCheck_DialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can &lt;a href=&quot;{0}&quot;&gt;download the latest version from our website&lt;/a&gt; for free.
        /// </summary>
        internal static string VersionCheck_DownloadPrompt_Tpl {
            get {
                return ResourceManager.GetString("VersionCheck_DownloadPrompt_Tpl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do not check for new versions.
        /// </summary>
        internal static string VersionCheck_Label_DoNotCheckUpdates {
            get {
                return ResourceManager.GetString("VersionCheck_Label_DoNotCheckUpdates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Latest Changes:.
        /// </summary>
        internal static string VersionCheck_LatestChanges {
            get {
                return ResourceManager.GetString("VersionCheck_LatestChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are currently using {0}, while the latest version is {1}..
        /// </summary>
        internal static string VersionCheck_LatestVersion_Tpl {
            get {
                return ResourceManager.GetString("VersionCheck_LatestVersion_Tpl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} major release.
        /// </summary>
        internal static string VersionCheck_MajorVersionHeader_Tpl {
            get {
                return ResourceManager.GetString("VersionCheck_MajorVersionHeader_Tpl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are currently using {0}..
        /// </summary>
        internal static string VersionCheck_NotUsingLatestVersion_Para1_Tpl {
            get {
                return ResourceManager.GetString("VersionCheck_NotUsingLatestVersion_Para1_Tpl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are currently using the latest version ({0})..
        /// </summary>
        internal static string VersionCheck_NotUsingLatestVersion_Para2_Tpl {
            get {
                return ResourceManager.GetString("VersionCheck_NotUsingLatestVersion_Para2_Tpl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} ({1} release).
        /// </summary>
        internal static string VersionCheck_VersionHeader_Tpl {
            get {
                return ResourceManager.GetString("VersionCheck_VersionHeader_Tpl", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap warning {
            get {
                object obj = ResourceManager.GetObject("warning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Block (rectangular) text selections are not currently supported by this tool..
        /// </summary>
        internal static string Warning_BlockSelectionNotSupported {
            get {
                return ResourceManager.GetString("Warning_BlockSelectionNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The document you are trying to process has been closed..
        /// </summary>
        internal static string Warning_ClosedDocumentInProgress {
            get {
                return ResourceManager.GetString("Warning_ClosedDocumentInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The &lt;b&gt;{0}&lt;/b&gt; field is empty.&lt;br/&gt;Please enter a value..
        /// </summary>
        internal static string Warning_EmptyTextbox {
            get {
                return ResourceManager.GetString("Warning_EmptyTextbox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no characters in the current selection..
        /// </summary>
        internal static string Warning_EmptyTextSelection {
            get {
                return ResourceManager.GetString("Warning_EmptyTextSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only non-empty text selections are supported by this edit command..
        /// </summary>
        internal static string Warning_EmptyTextSelection_NotSupported {
            get {
                return ResourceManager.GetString("Warning_EmptyTextSelection_NotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no Word documents currently loaded..
        /// </summary>
        internal static string Warning_NoActiveDocument {
            get {
                return ResourceManager.GetString("Warning_NoActiveDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The operation was cancelled..
        /// </summary>
        internal static string Warning_OperationCancelled {
            get {
                return ResourceManager.GetString("Warning_OperationCancelled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The operation was cancelled (any changes were undone)..
        /// </summary>
        internal static string Warning_OperationCancelledWithUndoNote {
            get {
                return ResourceManager.GetString("Warning_OperationCancelledWithUndoNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This document may contain tracked changes.&lt;br/&gt;Since the document is protected and read only, tracked changes cannot be updated automatically.&lt;br/&gt;Please use the Display command when finished to manually update tracked changes, if any..
        /// </summary>
        internal static string Warning_ProtectedDocument_Standard {
            get {
                return ResourceManager.GetString("Warning_ProtectedDocument_Standard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This document may contain tracked changes.&lt;br/&gt;Since the document is protected and &quot;Whole story&quot; changes are active, tracked changes cannot be updated automatically.&lt;br/&gt;Please press the &quot;Set story type&quot; button below to change track changes status to &quot;All&quot; in order to manually update tracked changes, if any..
        /// </summary>
        internal static string Warning_ProtectedDocument_WholeStoryChanges {
            get {
                return ResourceManager.GetString("Warning_ProtectedDocument_WholeStoryChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shape text selections are not supported either by Word or by this tool..
        /// </summary>
        internal static string Warning_ShapeSelectionNotSupported {
            get {
                return ResourceManager.GetString("Warning_ShapeSelectionNotSupported", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {\rtf1\ansi\ansicpg1252\deff0\deflang1033\deflangfe1033{\fonttbl{\f0\fnil\fcharset0 MS Shell Dlg;}}
        //\viewkind4\uc1\pard\sa200\sl276\slmult1\lang7\f0\fs16{\fs42\'fa}\par
        //}
        ///.
        /// </summary>
        internal static string WarningIconRtf {
            get {
                return ResourceManager.GetString("WarningIconRtf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next &gt;.
        /// </summary>
        internal static string Wizard_Button_Next {
            get {
                return ResourceManager.GetString("Wizard_Button_Next", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt; Previous.
        /// </summary>
        internal static string Wizard_Button_Prev {
            get {
                return ResourceManager.GetString("Wizard_Button_Prev", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to JaldeNia Assistant {1} for Word: Revision editor.
        /// </summary>
        internal static string WordRevAssistant_Title {
            get {
                return ResourceManager.GetString("WordRevAssistant_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap youtube_24x24 {
            get {
                object obj = ResourceManager.GetObject("youtube_24x24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {\rtf1\ansi\ansicpg1252\deff0\deflang1033\deflangfe1033{\fonttbl{\f0\fnil\fcharset0 MS Shell Dlg;}}
        //\viewkind4\uc1\pard\sa200\sl276\slmult1\lang7\f0\fs16{\fs42\'b5.\'5c\'5c}\par
        //}
        ///{\fs20\'8d\tab Zero Width Joiner Mark (U+200D) displayed as \'5c\'5c symbol}.
        /// </summary>
        internal static string ZwJoinerRtf {
            get {
                return ResourceManager.GetString("ZwJoinerRtf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {\rtf1\ansi\ansicpg1252\deff0\deflang1033\deflangfe1033{\fonttbl{\f0\fnil\fcharset0 MS Shell Dlg;}}
        //\viewkind4\uc1\pard\sa200\sl276\slmult1\lang7\f0\fs16{\fs42\'b5.\'d9\'82}\par
        //}
        ///{\fs20\'8d\tab Zero Width Non-Joiner Mark (U+200C) displayed as \'d9\'82 symbol}.
        /// </summary>
        internal static string ZwNonJoinerRtf {
            get {
                return ResourceManager.GetString("ZwNonJoinerRtf", resourceCulture);
            }
        }
    }
}
