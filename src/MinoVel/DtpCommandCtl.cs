using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MinoVel
{
    /// <summary>
    /// One command in the DTP selection tools pane: its number and name, a Run button and a menu to
    /// edit, duplicate, copy or remove it. DtpSelectionToolsCtl acts on the events.
    /// </summary>
    internal partial class DtpCommandCtl : UserControl
    {
        private DtpCommandControlInfo _commandInfo;
        private bool _readOnly;

        public event EventHandler<DtpCommandCtlEventArgs> ExecuteClick;
        public event EventHandler<DtpCommandCtlEventArgs> EditClick;
        public event EventHandler<DtpCommandCtlEventArgs> DuplicateClick;
        public event EventHandler<DtpCommandCtlEventArgs> CopyToListClick;
        public event EventHandler<CancellableDtpCommandCtlEventArgs> RemoveClick;

        public DtpCommandCtl()
        {
            InitializeComponent();
            this.btnRun.Click += (sender, e) => this.ExecuteClick?.Invoke(this, new DtpCommandCtlEventArgs(this));
            this.lblCommand.DoubleClick += (sender, e) => this.ExecuteClick?.Invoke(this, new DtpCommandCtlEventArgs(this));
            this.btnMore.Click += (sender, e) => this.mnuCommand.Show(this.btnMore, 0, this.btnMore.Height);
            this.mnuEdit.Click += (sender, e) => this.EditClick?.Invoke(this, new DtpCommandCtlEventArgs(this));
            this.mnuDuplicate.Click += (sender, e) => this.DuplicateClick?.Invoke(this, new DtpCommandCtlEventArgs(this));
            this.mnuCopyToList.Click += (sender, e) => this.CopyToListClick?.Invoke(this, new DtpCommandCtlEventArgs(this));
            this.mnuRemove.Click += OnRemoveClick;
        }

        public DtpCommandCtl(DtpCommandControlInfo commandInfo) : this()
        {
            CommandInfo = commandInfo;
        }

        /// <summary>
        /// The command shown and its number; changes to it show at once.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DtpCommandControlInfo CommandInfo
        {
            get { return _commandInfo; }
            set
            {
                if (value == null) throw new ArgumentNullException("value");
                if (_commandInfo != null) _commandInfo.SetParentCommandCtl(null);
                _commandInfo = value;
                _commandInfo.SetParentCommandCtl(this);
                UpdateCommandInfo();
            }
        }

        /// <summary>
        /// In a read-only list the command can be run and copied, not edited, duplicated or removed.
        /// </summary>
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                _readOnly = value;
                UpdateCommandInfo();
            }
        }

        /// <summary>
        /// Shows the command's number, name, hot key and description as they are now.
        /// </summary>
        public void UpdateCommandInfo()
        {
            var command = _commandInfo == null ? null : _commandInfo.Command;
            if (command == null)
            {
                this.lblCommand.Text = string.Empty;
                return;
            }
            this.lblCommand.Text = command.HotKey.IsEmpty
                ? string.Format("{0}. {1}", _commandInfo.SequenceNumber, command.Name)
                : string.Format("{0}. {1} ({2})", _commandInfo.SequenceNumber, command.Name, command.HotKey);
            this.toolTip.SetToolTip(this.lblCommand, DtpToolsHelpers.GetCommandTooltipText(command));
            this.mnuEdit.Enabled = !_readOnly;
            this.mnuRemove.Enabled = !_readOnly;
            // a duplicate is edited as a custom command
            this.mnuDuplicate.Enabled = !_readOnly && command.Type == DtpToolsSelectionCommandType.Custom;
        }

        private void OnRemoveClick(object sender, EventArgs e)
        {
            var args = new CancellableDtpCommandCtlEventArgs(this);
            this.RemoveClick?.Invoke(this, args);
            if (args.Cancel)
            {
                this.btnMore.Focus();
            }
        }
    }
}
