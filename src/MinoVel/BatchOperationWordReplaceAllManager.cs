using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using System.Xml;

namespace MinoVel
{
    /// <summary>
    /// Batch manager: Word multiple find and replace (replace all)
    /// </summary>
    class BatchOperationWordReplaceAllManager : IBatchOperationManager
    {
        #region Locals

        /// <summary>
        /// The applcation object (Word)
        /// </summary>
        private Microsoft.Office.Interop.Word.Application _app = null;

        /// <summary>
        /// The UI manager for the user control
        /// </summary>
        private WordMultipleReplaceCtlUiManager _uiManager = null;

        /// <summary>
        /// A reference to the batch operation.
        /// </summary>
        private BatchOperationWordReplaceAll _batchOperation = null;

        /// <summary>
        /// The UI control
        /// </summary>
        private WordMultipleReplaceCtl _ctl = null;

        /// <summary>
        /// The open file dialog
        /// </summary>
        private OpenFileDialog _openFileDialog;

        /// <summary>
        /// The save file dialog
        /// </summary>
        private SaveFileDialog _saveFileDialog;
        /// <summary>
        /// The tool tip component
        /// </summary>
        private ToolTip _toolTip = null;

        #endregion

        #region Constructor
        private BatchOperationWordReplaceAllManager()
        {
        }

        public BatchOperationWordReplaceAllManager(BatchOperationWordReplaceAll batchOperation) 
        {
            this._batchOperation = batchOperation;
        }
        #endregion

        #region IBatchOperationManager Members

        /// <summary>
        /// Indicates if the UI control has been created
        /// </summary>
        public bool IsUserControlCreated
        {
            get { return this._ctl != null; }
        }

        /// <summary>
        /// Gets the UI control.
        /// </summary>
        public Control UserControl
        {
            get { return this._ctl; }
        }

        /// <summary>
        /// Gets the handle to the user control.
        /// </summary>
        /// <param name="name">The name to assign to the UI control.</param>
        /// <returns>The UI control.</returns>
        public Control GetUserControl(string name)
        {
            // Once the control exists the name argument is ignored, including a null or empty one.
            if (this._ctl != null)
            {
                return this._ctl;
            }

            if (String.IsNullOrEmpty(name))
            {
                // Raised for an empty name as well as a null one.
                throw new ArgumentNullException("name");
            }

            this._ctl = new WordMultipleReplaceCtl()
            {
                Location = new System.Drawing.Point(0, 0),
                Name = name,
                Size = new System.Drawing.Size(200, 300),
                TabIndex = 0,
                ToolTipControl = this.ToolTipControl,
                ShowConfigurationButton = true
            };

            // The UI manager is created together with the control, so it stays null until the
            // first call here; dialog and application setters before then only store their values.
            this._uiManager = new WordMultipleReplaceCtlUiManager(this._ctl);

            // Dialogs set before the control existed are passed on here; a null one is skipped so
            // the UI manager keeps its own.
            if (this._openFileDialog != null)
            {
                this._uiManager.OpenFileDialog = this._openFileDialog;
            }

            if (this._saveFileDialog != null)
            {
                this._uiManager.SaveFileDialog = this._saveFileDialog;
            }

            // Copied even when null; a later AppObject assignment forwards the real value.
            this._uiManager.AppObject = this._app;

            return this._ctl;
        }


        /// <summary>
        /// Returns the user control UI manager.
        /// </summary>
        public IToolControlUiManager GetUserControlUiManager
        {
            get { return this._uiManager; }
        }

        /// <summary>
        /// Gets a reference to the batch operation.
        /// </summary>
        public IBatchOperation BatchOperationInstance 
        {
            get { return this._batchOperation; }
        }


        /// <summary>
        /// Gets the document processor.
        /// </summary>
        /// <returns></returns>
        public JaldeNia.Office.IDocumentProcessor GetProcessor()
        {
            // Both checks come first because the processor needs the control's items and settings
            // and a Word instance.
            if (this._ctl == null)
            {
                throw new InvalidOperationException("UI control has not been created.");
            }

            if (this._app == null)
            {
                throw new InvalidOperationException("Batch Operation Manager is not configured (App not specified).");
            }

            WordMultipleReplaceAllDocumentProcessor processor = new WordMultipleReplaceAllDocumentProcessor();
            // A control with no item list yields a processor with zero entries rather than a null
            // argument.
            processor.AddTextItems(this._ctl.TextItems ?? new List<WordMultipleReplaceTextItem>());
            processor.CustomReplacementOptions = this._ctl.FormattingSettings;
            // The application object is already stored as a Word Application, so this cast never
            // changes the value.
            processor.AppObject = this.AppObject as Microsoft.Office.Interop.Word.Application;
            
            return processor;
        }


        /// <summary>
        /// Writes the Xml configuration (not supported by this operation).
        /// </summary>
        /// <param name="writer">A reference to the Xml writer</param>
        /// <returns>True if the configuration was written</returns>
        public bool WriteXml(System.Xml.XmlWriter writer)
        {
            // This operation cannot be saved in a batch configuration; callers must not rely on
            // XML persistence.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads the Xml configuration (not supported by this operation).
        /// </summary>
        /// <param name="reader">A reference to the Xml reader.</param>
        /// <returns>True if the config has been read.</returns>
        public bool ReadXml(System.Xml.XmlReader reader)
        {
            // Loading a saved configuration is not possible either; it always throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the control type
        /// </summary>
        public Type ControlType
        {
            get { return typeof(WordMultipleReplaceCtl); }
        }

        /// <summary>
        /// Gets or sets a reference to the tool tip control.
        /// </summary>
        public ToolTip ToolTipControl
        {
            get { return this._toolTip; }
            set
            {
                this._toolTip = value;

                // The control may not exist yet; it is created later with this stored value.
                if (this._ctl != null)
                {
                    this._ctl.ToolTipControl = this._toolTip;
                }
            }
        }


        /// <summary>
        /// Gets or sets a reference to the save file dialog.
        /// </summary>
        public System.Windows.Forms.SaveFileDialog SaveFileDialog
        {
            get { return this._saveFileDialog; }
            set
            {
                this._saveFileDialog = value;

                // Before the control is created only the stored value changes; creation of the
                // control passes it on.
                if (this._uiManager != null)
                {
                    this._uiManager.SaveFileDialog = this._saveFileDialog;
                }
            }
        }

        /// <summary>
        /// Gets or sets a reference to the open file dialog.
        /// </summary>
        public System.Windows.Forms.OpenFileDialog OpenFileDialog
        {
            get { return this._openFileDialog; }
            set
            {
                this._openFileDialog = value;

                // Same rule as the save dialog: forwarded only once the UI manager exists.
                if (this._uiManager != null)
                {
                    this._uiManager.OpenFileDialog = this._openFileDialog;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Word application object
        /// </summary>
        public object AppObject
        {
            get
            {
                return this._app;
            }
            set
            {
                // A value that is not a Word Application is stored as null, so GetProcessor then
                // throws.
                this._app = value as Microsoft.Office.Interop.Word.Application;

                if (this._uiManager != null)
                {
                    // Keeps the UI manager on the same Word instance as the processor.
                    this._uiManager.AppObject = this._app;
                }
            }
        }

        #endregion
    }
}
