/*
 * A user control that shows a status label and a Save button for an edited list. Setting IsDirty
 * or IsReadonly updates the label's color, then its text, then the layout. The Save button shows
 * only when the list is dirty and not read-only, and clicking it raises SaveButtonClick. Layout
 * waits until the Load event sets _isControlLoaded, and Resize and FontChanged run it again. A
 * colour-scheme update swaps the three label colors and reapplies the current one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MinoVel;

namespace JaldeNia.UI
{
    using Math = System.Math;
    internal partial class SearchExpressionListSaver : UserControl, ITaskPaneControlColorUpdate
    {
        #region Private fields
        /// <summary>
        /// Set while LayoutControls assigns Height, so the Resize that assignment raises returns at
        /// once instead of laying out again.
        /// </summary>
        private bool
            _ignoreEvents;
        /// <summary>
        /// False until Load fires, so LayoutControls does nothing when a setter runs before the
        /// control is shown.
        /// </summary>
        private bool
            _isControlLoaded;
        /// <summary>
        /// SetLabelColor picks one of these: standard when clean, read-only when dirty and
        /// read-only, unsaved when dirty and writable.
        /// </summary>
        private Color
            _standardColor,
            _readOnlyColor,
            _unsavedColor;
        #endregion private fields


        #region Events
        /// <summary>
        /// Raised only through OnSaveButtonClick, with this control as sender.
        /// </summary>
        public event System.EventHandler<EventArgs> SaveButtonClick;
        #endregion Events


        #region Init

        public SearchExpressionListSaver()
        {
            // Standard colors
            _standardColor   = SystemColors.ControlText;
            // These defaults equal the Blue2003 values in the colour-scheme update, so the label
            // is colored before any scheme is applied.
            _readOnlyColor   = Color.DarkRed;
            _unsavedColor    = Color.Red;

            InitializeComponent();

            // Button properties - ORDER IMPORTANT!
            this.btnSave.Text = MinoVel.Properties.Resources.Button_Save;

            // Events:
            this.Load += delegate(System.Object sender, System.EventArgs args)
            {
                // SetLabelText runs before LayoutControls because the label auto-sizes, and layout
                // reads its height and the button's visibility.
                _isControlLoaded = true;
                SetLabelText();
                LayoutControls();
            };

            // A layout failure during resize is passed to the application handler rather than
            // escaping the event.
            this.Resize += delegate(System.Object sender, System.EventArgs args)
            {
                try
                {
                    LayoutControls();
                }
                catch (Exception ex)
                {
                    AppExceptionHandler.HandleException(ex);
                }                       
            };

            // A font change alters the label and button sizes, so the positions are recomputed.
            this.FontChanged += delegate(System.Object sender, System.EventArgs args)
            {
                try
                {
                    LayoutControls();
                }
                catch (Exception ex)
                {
                    AppExceptionHandler.HandleException(ex);
                }                
            };

            this.btnSave.Click += delegate(System.Object sender, System.EventArgs args)
            {
                OnSaveButtonClick();
            };
        }
        #endregion Init


        #region Public properties

        /// <summary>
        /// An unchanged value returns early. Otherwise the order is color, text, then layout, since
        /// layout depends on the resized label.
        /// </summary>
        public bool IsDirty {
            get { return _isDirty; }
            set {
                if (_isDirty == value) return;
                _isDirty = value;

                SetLabelColor();

                SetLabelText();
                LayoutControls();
            }
        }
        private bool _isDirty;

        /// <summary>
        /// Same order as IsDirty, because the read-only flag changes both the text and whether the
        /// button is shown.
        /// </summary>
        public bool IsReadonly {
            get { return _isReadonly; }
            set {
                if (_isReadonly == value) return;
                _isReadonly = value;

                SetLabelColor();

                SetLabelText();
                LayoutControls();
            }
        }
        private bool _isReadonly;

        /// <value>
        /// Tooltip attached to buttons in the control...
        /// </value>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        public ToolTip ToolTipControl {
            get { return _toolTip; }
            // SetTooltips attaches the save tooltip to the button, and a null value skips it.
            set {
                _toolTip = value;
                SetTooltips();
            }
        }
        private ToolTip _toolTip;
        #endregion Public properties


        #region Private methods

        /// <summary>
        /// The dirty flag is checked first, so a clean read-only list shows an empty label. Only
        /// the dirty lists get the read-only or unsaved message.
        /// </summary>
        private void SetLabelText()
        {
            // List is in a non-changed state... hide label - don't allow saving yet or confusing appearance...
            if (! _isDirty)
            {
                lblInfo.Text = "";
                return;
            }
            
            // List is changed, but also READONLY
            if (_isReadonly)
            {
                lblInfo.Text = MinoVel.Properties.Resources._SearchExpressionList_Readonly;
                return;
            }
            
            // Standard dirty state:
            lblInfo.Text = MinoVel.Properties.Resources._SearchExpressionList_UnsavedChanges;
        }

        /// <summary>
        /// Uses the same order of checks as SetLabelText, so the color always matches the message
        /// shown.
        /// </summary>
        private void SetLabelColor()
        {
            // Not changed state
            if (!_isDirty)
            {
                lblInfo.ForeColor = _standardColor;
                return;
            }

            // Changed & Readonly state
            if (_isReadonly)
            {
                lblInfo.ForeColor = _readOnlyColor;
                return;
            }

            // Standard dirty state:
            lblInfo.ForeColor = _unsavedColor;
        }

        private void LayoutControls()
        {
            if (!_isControlLoaded) return;
            // Prevent multiple firing of layout events while changing sizes of this control...
            if (_ignoreEvents) return;

            // The label may take the whole width, minus the button when the button will show. With
            // the designer's width of 272 and button of 75, that leaves 197, and a height of 0 in
            // MaximumSize leaves its height unlimited.
            int labelControlWidth = this.ClientSize.Width;
            int controlDelta;

            // Don't subtract button width if not visible!
            if (!_isReadonly && _isDirty)
                labelControlWidth -= btnSave.Width;
            // Subsequently set max size of label based on client size of this control...
            lblInfo.MaximumSize = new Size(labelControlWidth, 0);

            // With the button hidden, the label sits at the origin and the control shrinks to the
            // label's height.
            if (_isReadonly || !_isDirty)    // readonly
            {
                btnSave.Visible = false;
                lblInfo.Location = new Point(0, 0);

                // We don't need any buttons...
                try
                {
                    _ignoreEvents = true;
                    this.Height = lblInfo.Height;
                }
                finally
                {
                    _ignoreEvents = false;
                }
            }
            else     // normal
            {
                btnSave.Visible = true;

                // The sign of this difference picks the alignment. A 13-pixel label and a 23-pixel
                // button give -10, so the control is 23 high, the button sits at top 0 and the
                // label at (23-13)/2 = 5.
                controlDelta = lblInfo.Height - btnSave.Height;
                // See if the label is a greater or smaller height than the button...
                try
                {
                    _ignoreEvents = true;
                    this.Height = Math.Max(lblInfo.Height, btnSave.Height);
                }
                finally
                {
                    _ignoreEvents = false;
                }

                // Example: a wrapped label 39 high and a button 23 high put the label at top 0 and
                // the button at (39-23)/2 = 8.
                if (controlDelta >= 0)     // label is higher or the same height than the button - put button to the right middle
                {
                    // Vertical wise to the middle
                    lblInfo.Location = new Point(0, 0);
                    // Horisontal wise at the right:
                    btnSave.Location = new Point(this.ClientSize.Width - btnSave.Width, (this.ClientSize.Height - btnSave.Height) / 2);
                }
                else    // button is higher than the label, put button up right, label bottom left
                {
                    // Vertical wise to the bottom
                    lblInfo.Location = new Point(0, (this.ClientSize.Height - lblInfo.Height) / 2);
                    // Horisontal wise at the right:
                    btnSave.Location = new Point(this.ClientSize.Width - btnSave.Width, 0);
                }
            }

        }

        /// <summary>
        /// Returns without effect until a ToolTip has been assigned through ToolTipControl.
        /// </summary>
        private void SetTooltips()
        {
            // Global tooltip object:
            if (_toolTip == null) return;
            
            _toolTip.SetToolTip(btnSave, MinoVel.Properties.Resources._SearchExpressionList_Save);
        }
        #endregion Private methods


        #region Firing events to interested parties

        /// <summary>
        /// With no subscribers, a click does nothing.
        /// </summary>
        protected void OnSaveButtonClick()
        {
            if (SaveButtonClick != null)
                SaveButtonClick(this, new EventArgs());
        }

        #endregion Firing events to interested parties


        #region IOfficeColorScheme Members

        /// <summary>
        /// The shared scheme styling is applied first. Blue2003 restores the constructor's
        /// dark-on-light colors, and any other scheme uses light colors. The current state is then
        /// recolored without a relayout.
        /// </summary>
        void ITaskPaneControlColorUpdate.Update(PanelColorScheme colorScheme)
        {
            AppHelpers.UpdateOfficeColorScheme(this, colorScheme);

            switch (colorScheme)
            {
                case PanelColorScheme.Blue2003:
                    _standardColor   = SystemColors.ControlText;
                    _readOnlyColor   = Color.DarkRed;
                    _unsavedColor    = Color.Red;
                    break;
                default:
                    _standardColor   = Color.White;
                    _readOnlyColor   = Color.Gold;
                    _unsavedColor    = Color.Coral;
                    break;
            }
            SetLabelColor();
        }
        #endregion IOfficeColorScheme Members


    }
}
