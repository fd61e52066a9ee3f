/*
 * Offers the hide/unhide text tool as a batch step and turns its settings panel into a configured
 * document processor. The operation creates one manager on first request and returns it on later
 * calls. The manager builds the panel once, wraps it in a UI manager, and keeps the tooltip, file
 * dialogs and Word application in its own fields, so values set before or after the panel exists
 * still reach it. GetProcessor needs both the panel and a Word application and copies the panel's
 * choices into a new processor on each call.
 */
using System.Windows.Forms;
using System.Xml;

namespace MinoVel
    {
    #region BatchOperationHideUnhideText

    internal class BatchOperationHideUnhideText : IBatchOperation
        {
        private BatchOperationHideUnhideTextManager _manager;

        #region - IBatchOperation interface implementation -

        /// <summary>
        /// Builds a new tool object on every read, so two reads never return the same reference.
        /// </summary>
        public LicensedToolBase Tool
            { get { return new HideUnhideToolWord(); } }

        public string OperationId
            { get { return "hideunhide"; } }

        public string Title
            { get { return Properties.Resources.Tool_HideUnhide_Title; } }

        public string Description
            { get { return Properties.Resources.Tool_HideUnhide_BatchOperation_Details; } }

        public IBatchOperationManager GetManager()
            {
            // Created on first request and cached, so every later call on this instance shares the
            // same manager and its panel state.
            if (_manager == null) { _manager = new BatchOperationHideUnhideTextManager(this); }
            return _manager;
            }

        public int MaximumInstances
            { get { return 10; } }

        #endregion
        }
    #endregion

    #region BatchOperationHideUnhideTextManager

    internal class BatchOperationHideUnhideTextManager : IBatchOperationManager
        {
        private BatchOperationHideUnhideText _batchOperation;
        private HideUnhideCtl _ctl;
        private Microsoft.Office.Interop.Word.Application _app;
        private HideUnhideCtlUiManager _uiManager;
        private OpenFileDialog _openFileDialog;
        private SaveFileDialog _saveFileDialog;
        private ToolTip _toolTip;

        /// <summary>
        /// Private, so a manager cannot be created without the operation it belongs to.
        /// </summary>
        private BatchOperationHideUnhideTextManager() { }

        public BatchOperationHideUnhideTextManager(BatchOperationHideUnhideText batchOperation)
            {
            _batchOperation = batchOperation;
            }

        #region - IBatchOperationManager interface implementation -

        public bool IsUserControlCreated
            { get { return (_ctl != null); } }

        public Control UserControl
            { get { return _ctl; } }

        public Control GetUserControl(string name)
            {
            // Once the panel exists it is returned whatever name is passed, so the name is checked
            // only on the first call.
            if (_ctl != null) { return _ctl; }

            if (string.IsNullOrEmpty(name))
                { throw new System.ArgumentNullException("name"); }

            // The stored tooltip is applied here because the ToolTipControl setter only forwards
            // to a panel that already exists. The find-next button and the selection colour option
            // are turned off.
            _ctl = new HideUnhideCtl()
                {
                Location = new System.Drawing.Point(0, 0),
                Name = name,
                Size = new System.Drawing.Size(200, 300),
                TabIndex = 0,
                ToolTipControl = this.ToolTipControl,

                ShowFindNextTextMatchButton = false,
                ShowSelectionColorOption = false,
                };

            _uiManager = new HideUnhideCtlUiManager(_ctl);

            // Dialogs assigned before the panel existed were only stored; they are handed to the
            // new UI manager here, and later assignments are forwarded by the setters.
            if (_openFileDialog != null) { _uiManager.OpenFileDialog = _openFileDialog; }
            if (_saveFileDialog != null) { _uiManager.SaveFileDialog = _saveFileDialog; }
            // Assigned even when null, so the UI manager always matches the current application
            // field.
            _uiManager.AppObject = _app;

            return _ctl;
            }

        public IToolControlUiManager GetUserControlUiManager
            { get { return _uiManager; } }

        public IBatchOperation BatchOperationInstance
            { get { return _batchOperation; } }

        public JaldeNia.Office.IDocumentProcessor GetProcessor()
            {
            // These checks enforce call order: GetUserControl must run first, and AppObject must
            // hold a Word application. Otherwise InvalidOperationException is thrown.
            if (_ctl == null)
                { throw new System.InvalidOperationException("UI control has not been created."); }

            if (_app == null)
                { throw new System.InvalidOperationException("Batch Operation Manager is not configured (App not specified)."); }

            var proc = new HideUnhideDocumentProcessor();

            proc.HiddenTextFormatting = _ctl.HiddenTextFormatting;
            proc.HideUnhideAction = _ctl.SelectedAction;
            proc.AppObject = _app;
            // The version is read from the same application object that was passed in AppObject.
            proc.WordVersion = JaldeNia.Office.Word.WordHelpers.GetVersion(_app);

            // For Unhide, only the formatting, action, application and version are set; none of
            // the hiding options below are assigned.
            if (proc.HideUnhideAction != MinoVel.HideUnhideAction.Unhide)
                {
                proc.HidingOption = _ctl.HidingOption;
                proc.HiddenTextClearingOptions = _ctl.HiddenTextClearingOptions;

                if (proc.HidingOption == HidingOption.HideByColor)
                    {
                    proc.HideByColorType = _ctl.HideByColorType;
                    // The flag tells GetVbaColorValue which kind of colour value to produce. A
                    // result of -1 is skipped rather than added to the processor.
                    bool useHighlightColor = (proc.HideByColorType == HideByColorType.HighlightColor);
                    foreach (var selectedColor in _ctl.SelectedColors)
                        {
                        int vbaColor = selectedColor.GetVbaColorValue(useHighlightColor);
                        if (vbaColor != -1) { proc.AddColor(vbaColor); }
                        }
                    }
                else if (proc.HidingOption == HidingOption.HideByTextRegex)
                    {
                    var items = _ctl.TextItems;
                    // A null item list is replaced by an empty list, so AddTextItems always
                    // receives a list.
                    if (items == null)
                        { items = new System.Collections.Generic.List<SimpleFormattableTextItem>(); }

                    proc.AddTextItems(items);

                    int highlightColor = _ctl.FoundTextHighlightColor;
                    // Only a positive value turns on found-text highlighting; zero or a negative
                    // value turns it off. For example, 7 enables highlighting with colour 7, and 0
                    // disables it.
                    if (highlightColor > 0)
                        {
                        proc.HighlightFoundText = true;
                        proc.FoundTextHighlightColor = highlightColor;
                        }
                    else { proc.HighlightFoundText = false; }
                    }
                else if (proc.HidingOption == HidingOption.HideByContent)
                    {
                    proc.HideByContentType = _ctl.HideByContentType;
                    proc.HideByContentTableOptions = _ctl.HideByContentTableOptions;
                    }
                }

            return proc;
            }

        public bool WriteXml(XmlWriter writer)
            { throw new System.NotImplementedException(); }

        public bool ReadXml(XmlReader reader)
            { throw new System.NotImplementedException(); }
        #endregion

        #region - ToolControlUiManager interface implementation -

        public System.Type ControlType
            { get { return typeof(HideUnhideCtl); } }

        /// <summary>
        /// The value is stored for a panel that is created later and is applied at once to a panel
        /// that already exists.
        /// </summary>
        public ToolTip ToolTipControl
            {
            get { return _toolTip; }
            set
                {
                _toolTip = value;
                if (_ctl != null) { _ctl.ToolTipControl = _toolTip; }
                }
            }

        public SaveFileDialog SaveFileDialog
            {
            get { return _saveFileDialog; }
            set
                {
                _saveFileDialog = value;
                if (_uiManager != null) { _uiManager.SaveFileDialog = _saveFileDialog; }
                }
            }

        public OpenFileDialog OpenFileDialog
            {
            get { return _openFileDialog; }
            set
                {
                _openFileDialog = value;
                if (_uiManager != null) { _uiManager.OpenFileDialog = _openFileDialog; }
                }
            }

        public object AppObject
            {
            get { return _app; }
            set
                {
                // The as cast turns any object that is not a Word application into null, which
                // makes a later GetProcessor call throw. The value is also passed to the UI
                // manager if one exists.
                _app = value as Microsoft.Office.Interop.Word.Application;
                if (_uiManager != null) { _uiManager.AppObject = _app; }
                }
            }
        #endregion
        }
    #endregion
    } // namespace MinoVel
