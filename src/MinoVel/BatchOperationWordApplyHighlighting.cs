/*
 * Offers the apply-highlighting tool as a batch step and builds a processor from its settings
 * panel. GetManager caches one manager per operation instance. The manager builds the panel once,
 * keeps the tooltip, dialogs and Word application in fields, and forwards them to the UI manager
 * once it exists. GetProcessor requires the panel and a Word application, then copies the text
 * items and the highlight colour into a new processor.
 */
using System.Windows.Forms;
using System.Xml;

namespace MinoVel
    {
    #region BatchOperationWordApplyHighlighting

    internal class BatchOperationWordApplyHighlighting : IBatchOperation
        {
        private BatchOperationWordApplyHighlightingManager _manager;

        /// <summary>
        /// Returns a new tool object on each read; the helper's Word filter reads its host
        /// application.
        /// </summary>
        public LicensedToolBase Tool
            { get { return new HighlightingToolWord(); } }

        public string OperationId
            { get { return "highlightapply"; } }

        public string Title
            { get { return Properties.Resources.HighlightingTool_ApplyTool_Caption; } }

        public string Description
            { get { return Properties.Resources.Tool_ApplyHighlighting_BatchOperation_Details; } }

        public IBatchOperationManager GetManager()
            {
            // Created on first call and cached, so repeated calls share one manager and its panel.
            if (_manager == null) { _manager = new BatchOperationWordApplyHighlightingManager(this); }
            return _manager;
            }

        public int MaximumInstances
            { get { return 10; } }
        }
    #endregion

    #region BatchOperationWordApplyHighlightingManager

    internal class BatchOperationWordApplyHighlightingManager : IBatchOperationManager
        {
        private BatchOperationWordApplyHighlighting _batchOperation;
        private HighlightApplyCtl _ctl;
        private Microsoft.Office.Interop.Word.Application _app;
        private HighlightApplyCtlUiManager _uiManager;
        private OpenFileDialog _openFileDialog;
        private SaveFileDialog _saveFileDialog;
        private ToolTip _toolTip;

        /// <summary>
        /// Private, so every manager is tied to an operation.
        /// </summary>
        private BatchOperationWordApplyHighlightingManager() { }

        public BatchOperationWordApplyHighlightingManager(BatchOperationWordApplyHighlighting batchOperation)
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
            // An existing panel is returned without checking the name. The name matters only on
            // the first call, where a null or empty name throws ArgumentNullException.
            if (_ctl != null) { return _ctl; }

            if (string.IsNullOrEmpty(name))
                { throw new System.ArgumentNullException("name"); }

            // The stored tooltip is applied at creation because the setter cannot reach a panel
            // that does not exist yet.
            _ctl = new HighlightApplyCtl()
                {
                Location = new System.Drawing.Point(0, 0),
                Name = name,
                Size = new System.Drawing.Size(200, 300),
                TabIndex = 0,
                ToolTipControl = this.ToolTipControl,

                ShowFindNextTextMatchButton = false,
                ShowSelectionColorOption = false,
                };

            _uiManager = new HighlightApplyCtlUiManager(_ctl);

            // Dialogs assigned earlier were only stored; they are handed to the new UI manager
            // here, and later assignments go through the setters.
            if (_openFileDialog != null) { _uiManager.OpenFileDialog = _openFileDialog; }
            if (_saveFileDialog != null) { _uiManager.SaveFileDialog = _saveFileDialog; }
            _uiManager.AppObject = _app;

            return _ctl;
            }

        public IToolControlUiManager GetUserControlUiManager
            { get { return _uiManager; } }

        public IBatchOperation BatchOperationInstance
            { get { return _batchOperation; } }

        public JaldeNia.Office.IDocumentProcessor GetProcessor()
            {
            // Calling this before GetUserControl, or without a Word application in AppObject,
            // throws InvalidOperationException.
            if (_ctl == null)
                { throw new System.InvalidOperationException("UI control has not been created."); }

            if (_app == null)
                { throw new System.InvalidOperationException("Batch Operation Manager is not configured (App not specified)."); }

            var proc = new HighlightApplyDocumentProcessor();

            var items = _ctl.TextItems;
            // A null item list becomes an empty list, so the processor always receives a list.
            if (items == null)
                { items = new System.Collections.Generic.List<SimpleFormattableTextItem>(); }

            proc.AddTextItems(items);
            proc.HighlightColor = _ctl.HighlightColor;
            // AppObject returns _app, so this is the same Word application that was checked above
            // and that supplies the version below.
            proc.AppObject = this.AppObject as Microsoft.Office.Interop.Word.Application;
            proc.WordVersion = JaldeNia.Office.Word.WordHelpers.GetVersion(_app);

            return proc;
            }

        public bool WriteXml(XmlWriter writer)
            { throw new System.NotImplementedException(); }

        public bool ReadXml(XmlReader reader)
            { throw new System.NotImplementedException(); }
        #endregion

        #region - ToolControlUiManager interface implementation -

        public System.Type ControlType
            { get { return typeof(HighlightApplyCtl); } }

        public ToolTip ToolTipControl
            {
            get { return _toolTip; }
            set
                {
                _toolTip = value;
                // Forwards only when the panel exists; otherwise GetUserControl applies the stored
                // value when it creates the panel.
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
                // The as cast turns anything that is not a Word application into null, which makes
                // a later GetProcessor call throw.
                _app = value as Microsoft.Office.Interop.Word.Application;
                if (_uiManager != null) { _uiManager.AppObject = _app; }
                }
            }
        #endregion
        }
    #endregion
    } // namespace MinoVel
