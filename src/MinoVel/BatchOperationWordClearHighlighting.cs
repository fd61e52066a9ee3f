/*
 * Offers the clear-highlighting tool as a batch step, using the find/remove highlight panel in
 * Remove mode. As in the other operations, the manager is created once per operation, builds its
 * panel once, and forwards the tooltip, dialogs and Word application to the UI manager once it
 * exists. GetProcessor here needs only the panel: it copies the hidden-text option, the
 * colour-exception option and the selected colours into a new processor.
 */
using System.Windows.Forms;
using System.Xml;

namespace MinoVel
    {
    #region BatchOperationWordClearHighlighting

    internal class BatchOperationWordClearHighlighting : IBatchOperation
        {
        private BatchOperationWordClearHighlightingManager _manager;

        /// <summary>
        /// Returns the same tool type as the apply-highlighting operation, as a new instance on
        /// each read.
        /// </summary>
        public LicensedToolBase Tool
            { get { return new HighlightingToolWord(); } }

        public string OperationId
            { get { return "highlightremove"; } }

        public string Title
            { get { return Properties.Resources.HighlightingTool_RemoveTool_Caption; } }

        public string Description
            { get { return Properties.Resources.Tool_ClearHighlighting_BatchOperation_Details; } }

        public IBatchOperationManager GetManager()
            {
            // Created on first call and cached on this operation instance.
            if (_manager == null) { _manager = new BatchOperationWordClearHighlightingManager(this); }
            return _manager;
            }

        public int MaximumInstances
            { get { return 10; } }
        }
    #endregion

    #region BatchOperationWordClearHighlightingManager

    internal class BatchOperationWordClearHighlightingManager : IBatchOperationManager
        {
        private BatchOperationWordClearHighlighting _batchOperation;
        private HighlightFindRemoveCtl _ctl;
        private Microsoft.Office.Interop.Word.Application _app;
        private HighlightRemoveCtlUiManager _uiManager;
        private OpenFileDialog _openFileDialog;
        private SaveFileDialog _saveFileDialog;
        private ToolTip _toolTip;

        private BatchOperationWordClearHighlightingManager() { }

        public BatchOperationWordClearHighlightingManager(BatchOperationWordClearHighlighting batchOperation)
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
            if (_ctl != null) { return _ctl; }

            // Reached only on the first call; once a panel exists it is returned even for a null
            // name.
            if (string.IsNullOrEmpty(name))
                { throw new System.ArgumentNullException("name"); }

            // The panel is created in Remove mode, and the tooltip stored so far is applied
            // because the setter only reaches an existing panel.
            _ctl = new HighlightFindRemoveCtl()
                {
                Location = new System.Drawing.Point(0, 0),
                Name = name,
                Size = new System.Drawing.Size(200, 300),
                TabIndex = 0,
                ToolTipControl = this.ToolTipControl,

                Mode = HighlightFindRemoveCtlMode.Remove,
                };

            _uiManager = new HighlightRemoveCtlUiManager(_ctl);

            // Dialogs assigned before the panel existed are passed on now; later assignments are
            // forwarded by the setters.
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
            // Only the panel is required; the Word application is not read when this processor is
            // built.
            if (_ctl == null)
                { throw new System.InvalidOperationException("UI control has not been created."); }

            var proc = new HighlightClearDocumentProcessor();

            proc.LookInHiddenText = _ctl.LookInHiddenText;
            proc.ClearExceptSelectedColors = _ctl.ClearExceptSelectedColors;

            foreach (var selectedColor in _ctl.SelectedColors)
                {
                // Colours are always converted as highlight colours (true), and a result of -1 is
                // skipped. An empty selection adds no colours.
                int vbaColor = selectedColor.GetVbaColorValue(true);
                if (vbaColor != -1) { proc.AddColor(vbaColor); }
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
            { get { return typeof(HighlightFindRemoveCtl); } }

        public ToolTip ToolTipControl
            {
            get { return _toolTip; }
            set
                {
                // Forwards to the panel only after it has been created; GetUserControl applies the
                // stored value at creation.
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
                // The as cast stores null for anything that is not a Word application, and the UI
                // manager is updated too if it has been created.
                _app = value as Microsoft.Office.Interop.Word.Application;
                if (_uiManager != null) { _uiManager.AppObject = _app; }
                }
            }
        #endregion
        }
    #endregion
    } // namespace MinoVel
