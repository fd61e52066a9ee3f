// Stand-in for Microsoft Word's window: the add-in's ribbon at the top, the active document's text (its
// selection is Word's Selection, both ways), the add-in's task panes docked at the right, a status bar.
// It creates and starts the add-in as Word does (AddinInitialize, ribbon loaded, AddinStartupComplete), passes
// key presses with modifiers to the add-in's keyboard shortcuts, and on closing raises DocumentBeforeClose,
// closes the documents and shuts the add-in down.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using AddinExpress.MSO;
using AddinExpress.WD;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Interop.Word.Model;
using Font = System.Drawing.Font;

namespace WordHost
{
    internal sealed class HostWindow : Form
    {
        private readonly ApplicationImpl _app;
        private readonly RibbonView _ribbon = new RibbonView();
        private readonly DocumentView _text = new DocumentView();
        private readonly Panel _panes = new Panel { Dock = DockStyle.Right, Width = 0 };
        private readonly ToolStripStatusLabel _hostStatus = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
        private readonly ToolStripStatusLabel _addinStatus = new ToolStripStatusLabel();
        private readonly Timer _watch = new Timer { Interval = 300 };
        private ADXAddinModule _module;
        private DocModel _shown;
        private int _shownVersion = -1;
        private object _activeSeen;
        private int _countSeen;
        private bool _syncPending, _syncing, _closing;

        public HostWindow(ApplicationImpl app, string startMessage)
        {
            _app = app;
            Text = "Word (stand-in)";
            Size = new Size(1280, 820);
            KeyPreview = true;
            _text.Dock = DockStyle.Fill;
            _text.SelectionChanged += (s, e) => SelectionFromView();
            _text.KeyPress += TypeIntoDocument;
            _text.KeyDown += DeleteInDocument;
            // A click into the text gives it the focus, as in Word: after a modal dialogue the focus is nowhere
            // (Mono leaves re-activating the owner to a window manager) and key presses reached no shortcut.
            _text.MouseDown += (s, e) => _text.Focus();
            var status = new StatusStrip();
            status.Items.AddRange(new ToolStripItem[] { _hostStatus, _addinStatus });
            Controls.Add(_text);
            Controls.Add(_panes);
            Controls.Add(_ribbon);
            Controls.Add(status);
            _hostStatus.Text = startMessage ?? "";
            _ribbon.ButtonClicked += (s, e) => ScheduleSync();
            _watch.Tick += (s, e) => WatchDocuments();
        }

        private DocModel ActiveModel => _app.Documents.Count > 0 ? WordStandIn.ModelOf(_app.ActiveDocument) : null;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Sync();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            LoadAddin();
            WatchDocuments();
            _watch.Start();
        }

        /// <summary>Creates the add-in by its ProgId's type and starts it, as Word starts a COM add-in.</summary>
        private void LoadAddin()
        {
            try
            {
                var type = Type.GetType(Program.AddinTypeName, true);
                _module = (ADXAddinModule)Activator.CreateInstance(type);
            }
            catch (Exception ex)
            {
                var inner = ex is System.Reflection.TargetInvocationException t && t.InnerException != null ? t.InnerException : ex;
                string message = "The add-in " + Program.AddinProgId + " could not be created (" + inner.GetType().Name + ": " + inner.Message + ")";
                Console.Error.WriteLine("WordHost: " + message + "\n" + ex);
                _hostStatus.Text = message;
                return;
            }
            foreach (var manager in _module.GetComponents<ADXWordTaskPanesManager>())
            {
                if (manager.Owner == null)
                {
                    manager.SetOwner(_module);
                }
                manager.TaskPaneCreated += DockPane;
            }
            _module.RibbonInvalidated += id => _ribbon.Refresh();
            try
            {
                _module.Startup(_app);
            }
            catch (Exception ex)
            {
                Program.ReportError("The add-in failed to start", ex);
            }
            _ribbon.Build(_module.GetComponents<ADXRibbonTab>());
            _hostStatus.Text = "Add-in " + Program.AddinProgId + " loaded";
            ScheduleSync();
        }

        // ---- the document: its text and selection ----

        /// <summary>Raises DocumentChange when another document became the active one or one was opened or closed.</summary>
        private void WatchDocuments()
        {
            object active = _app.Documents.Count > 0 ? _app.ActiveDocument : null;
            if (active == _activeSeen && _app.Documents.Count == _countSeen)
            {
                _addinStatus.Text = _app.StatusBarText;
                return;
            }
            _activeSeen = active;
            _countSeen = _app.Documents.Count;
            Sync();
            if (_module != null)
            {
                foreach (var events in _module.GetComponents<ADXWordAppEvents>())
                {
                    events.RaiseDocumentChange();
                }
                _ribbon.Refresh();
            }
        }

        private void ScheduleSync(object sender = null, EventArgs e = null)
        {
            if (_syncPending || _closing || !IsHandleCreated)
            {
                return;
            }
            _syncPending = true;
            BeginInvoke((Action)Sync);
        }

        /// <summary>Shows the active document's text when it changed, then Word's selection.</summary>
        private void Sync()
        {
            _syncPending = false;
            var model = ActiveModel;
            if (model != _shown)
            {
                if (_shown != null)
                {
                    _shown.Changed -= ScheduleSync;
                    _shown.SelectionChanged -= ScheduleSync;
                }
                _shown = model;
                _shownVersion = -1;
                if (model != null)
                {
                    model.Changed += ScheduleSync;
                    model.SelectionChanged += ScheduleSync;
                }
            }
            Text = (model == null ? "" : model.Name + " - ") + "Word (stand-in)";
            _addinStatus.Text = _app.StatusBarText;
            if (model == null)
            {
                _text.Clear();
                return;
            }
            if (model.Version != _shownVersion)
            {
                _shownVersion = model.Version;
                _syncing = true;
                _text.Render(model.Main);
                _syncing = false;
            }
            var sel = model.Selection;
            if (sel != null && sel.Story == model.Main)
            {
                int start = Math.Min(sel.Start, _text.TextLength), length = Math.Min(sel.End, _text.TextLength) - start;
                if (_text.SelectionStart != start || _text.SelectedText.Length != length)
                {
                    _syncing = true;
                    _text.Select(start, length);
                    _text.ScrollToCaret();
                    _text.Invalidate();
                    _syncing = false;
                }
            }
        }

        /// <summary>The user moved the text box's selection: Word's Selection follows.</summary>
        private void SelectionFromView()
        {
            if (_syncing || _shown == null || _app.Documents.Count == 0)
            {
                return;
            }
            _syncing = true;
            try
            {
                // Mono's SelectionLength counts each line end in the selection twice: the selected text's length is Word's.
                _app.Selection.SetRange(_text.SelectionStart, _text.SelectionStart + _text.SelectedText.Length);
                // Mono paints a moved selection's line again without clearing it first: paint all of it afresh.
                _text.Invalidate();
            }
            finally
            {
                _syncing = false;
            }
        }

        /// <summary>Typing replaces Word's selection, as in Word.</summary>
        private void TypeIntoDocument(object sender, KeyPressEventArgs e)
        {
            if (_app.Documents.Count == 0 || (e.KeyChar < ' ' && e.KeyChar != '\r' && e.KeyChar != '\t'))
            {
                return;
            }
            e.Handled = true;
            var range = _app.Selection.Range;
            range.Text = e.KeyChar.ToString();
            _app.Selection.SetRange(range.End, range.End);
        }

        private void DeleteInDocument(object sender, KeyEventArgs e)
        {
            if (_app.Documents.Count == 0 || e.Modifiers != Keys.None || (e.KeyCode != Keys.Back && e.KeyCode != Keys.Delete))
            {
                return;
            }
            e.Handled = e.SuppressKeyPress = true;
            var sel = _app.Selection;
            int start = sel.Start, end = sel.End;
            if (start == end)
            {
                if (e.KeyCode == Keys.Back ? start == 0 : end >= _shown.Main.Length - 1)
                {
                    return;
                }
                sel.SetRange(e.KeyCode == Keys.Back ? start - 1 : start, e.KeyCode == Keys.Back ? end : end + 1);
            }
            sel.Range.Text = "";
        }

        // ---- keyboard shortcuts ----

        /// <summary>A key press with Ctrl, Alt or Shift goes to the add-in's keyboard shortcuts, written as
        /// their ShortcutText ("Ctrl+Alt+Shift+K", digits as "0".."9", other keys by their Keys name).</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            var key = e.KeyCode;
            if (e.Handled || _module == null || e.Modifiers == Keys.None || _panes.ContainsFocus
                || key == Keys.ControlKey || key == Keys.ShiftKey || key == Keys.Menu || key == Keys.None)
            {
                return;
            }
            var parts = new List<string>();
            if (e.Control) parts.Add("Ctrl");
            if (e.Alt) parts.Add("Alt");
            if (e.Shift) parts.Add("Shift");
            parts.Add(key >= Keys.D0 && key <= Keys.D9 ? ((char)('0' + (key - Keys.D0))).ToString() : key.ToString());
            if (_module.PressShortcut(string.Join("+", parts)))
            {
                e.Handled = e.SuppressKeyPress = true;
                ScheduleSync();
            }
        }

        // ---- task panes ----

        /// <summary>Docks a pane the add-in created at the right, with a header holding its caption and a close button.
        /// Its host panel stays in the pane area, so pane.Visible tells the pane's own state; a hidden pane's host
        /// takes no width.</summary>
        private void DockPane(ADXWordTaskPane pane)
        {
            int width = Math.Max(300, Math.Min(pane.Width, 460));
            pane.TopLevel = false;
            pane.FormBorderStyle = FormBorderStyle.None;
            pane.Dock = DockStyle.Fill;
            var host = new Panel { Dock = DockStyle.Right, Width = 0, BorderStyle = BorderStyle.FixedSingle };
            var header = new Panel { Dock = DockStyle.Top, Height = 24, BackColor = SystemColors.ControlDark };
            var caption = new Label { Text = pane.Text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, ForeColor = Color.White };
            var close = new Button { Text = "×", Dock = DockStyle.Right, Width = 24, FlatStyle = FlatStyle.Flat, ForeColor = Color.White };
            close.Click += (s, e) => pane.Hide();
            header.Controls.Add(caption);
            header.Controls.Add(close);
            host.Controls.Add(pane);
            host.Controls.Add(header);
            _panes.Controls.Add(host);
            pane.TextChanged += (s, e) => caption.Text = pane.Text;
            pane.VisibleChanged += (s, e) => PlacePane(pane, host, width);
            pane.Disposed += (s, e) => { _panes.Controls.Remove(host); PlacePane(pane, host, 0); };
            PlacePane(pane, host, width);
        }

        private void PlacePane(ADXWordTaskPane pane, Panel host, int width)
        {
            if (_closing)
            {
                return;
            }
            host.Width = pane.Visible ? width : 0;
            _panes.Width = _panes.Controls.Cast<Control>().Sum(c => c.Width);
        }

        // ---- closing ----

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            foreach (Document document in _app.Documents.Cast<Document>().ToList())
            {
                if (_module != null && _module.GetComponents<ADXWordAppEvents>().Any(events => events.RaiseDocumentBeforeClose(document)))
                {
                    e.Cancel = true;
                    return;
                }
                if (!document.Saved && !string.IsNullOrEmpty(document.Path))
                {
                    var answer = MessageBox.Show("Save the changes to " + document.Name + "?", Text, MessageBoxButtons.YesNoCancel);
                    if (answer == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                    if (answer == DialogResult.Yes)
                    {
                        document.Save();
                    }
                }
            }
            _closing = true;
            _watch.Stop();
            foreach (Document document in _app.Documents.Cast<Document>().ToList())
            {
                document.Close(SaveChanges: 0);
            }
            if (_module != null)
            {
                try
                {
                    _module.Shutdown();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("WordHost: the add-in failed to shut down: " + ex);
                }
                _module = null;
            }
        }
    }
}
