/*
 * Shows an ordered, owner-drawn list of steps, each known by a unique key, with four buttons that
 * raise AddStepButtonClick, remove the selected step or move it up or down. Steps are Step objects
 * held directly in the inner ListBox, so its items, selection and order are the one state that
 * Step properties, the button handlers and the drawing code all read. When the control changes the
 * selection itself, it sets _suppressSelectionEvent around the ListBox calls. AfterStepSelected
 * then fires only for user selections or SelectStep with raiseEvent true, while EnableButtons runs
 * after every change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JaldeNia.UI;

namespace MinoVel
{
    /// <summary>
    /// The batch tool's ordered list of steps, each shown with its icon, title and description, with
    /// buttons to add, remove and move steps. The host owns what a step does; the list only knows
    /// each step by its key and reports what the user does with it.
    /// </summary>
    internal class ProcessingStepListCtl : UserControl
    {
        /// <summary>
        /// One entry of the list. Setting IsSelected to true selects it and raises AfterStepSelected.
        /// </summary>
        internal class Step
        {
            /// <summary>
            /// Each step keeps its owner so that changing its text, description or image repaints
            /// the owner's list.
            /// </summary>
            private readonly ProcessingStepListCtl _owner;
            private string _text, _description;
            private Image _image;

            public Step(ProcessingStepListCtl owner, string text, string key)
            {
                _owner = owner;
                _text = text;
                Key = key;
            }

            public string Key { get; }

            public string Text
            {
                get { return _text; }
                // The ListBox draws its items itself, so Invalidate makes the new value show at
                // once.
                set { _text = value; _owner._list.Invalidate(); }
            }

            public string Description
            {
                get { return _description; }
                set { _description = value; _owner._list.Invalidate(); }
            }

            public Image Image
            {
                get { return _image; }
                set { _image = value; _owner._list.Invalidate(); }
            }

            public bool IsSelected
            {
                get { return _owner._list.SelectedItem == this; }
                set
                {
                    // Selecting goes through the ListBox, so AfterStepSelected is raised unless a
                    // suppressing call is running; false clears the selection only if this step is
                    // the selected one.
                    if (value) _owner._list.SelectedItem = this;
                    else if (IsSelected) _owner._list.SelectedIndex = -1;
                }
            }

            public override string ToString()
            {
                return _text;
            }
        }

        /// <summary>
        /// Texts the host sets in its own language; they show at once.
        /// </summary>
        internal class StepListLocalizableStrings
        {
            private readonly ProcessingStepListCtl _owner;
            /// <summary>
            /// Slots 0 to 3 hold the button texts and 4 to 7 the tips, in _buttonArray order, so
            /// ApplyStrings pairs button i with tip i + 4.
            /// </summary>
            private readonly string[] _texts = new string[8];

            public StepListLocalizableStrings(ProcessingStepListCtl owner)
            {
                _owner = owner;
            }

            public string AddStepButtonText { get { return _texts[0]; } set { Set(0, value); } }
            public string DeleteStepButtonText { get { return _texts[1]; } set { Set(1, value); } }
            public string MoveUpButtonText { get { return _texts[2]; } set { Set(2, value); } }
            public string MoveDownButtonText { get { return _texts[3]; } set { Set(3, value); } }
            public string AddStepButtonTip { get { return _texts[4]; } set { Set(4, value); } }
            public string DeleteStepButtonTip { get { return _texts[5]; } set { Set(5, value); } }
            public string MoveUpButtonTip { get { return _texts[6]; } set { Set(6, value); } }
            public string MoveDownButtonTip { get { return _texts[7]; } set { Set(7, value); } }

            /// <summary>
            /// The buttons' texts in button order (add, remove, up, down), then their tips.
            /// </summary>
            internal string Get(int index)
            {
                return _texts[index];
            }

            private void Set(int index, string value)
            {
                _texts[index] = value;
                // Each setter reapplies all eight strings, so texts set one by one show
                // immediately.
                _owner.ApplyStrings();
            }
        }

        private readonly ListBox _list = new ListBox();
        private readonly FlowLayoutPanel _buttons = new FlowLayoutPanel();
        /// <summary>
        /// Add, remove, move up, move down; the handlers array and the string slots use the same
        /// order.
        /// </summary>
        private readonly Button[] _buttonArray = { new Button(), new Button(), new Button(), new Button() };
        private readonly ToolTip _ownToolTip = new ToolTip();
        private ToolTip _toolTip;
        /// <summary>
        /// True while the control changes the ListBox selection itself: the buttons still update
        /// but AfterStepSelected is not raised.
        /// </summary>
        private bool _suppressSelectionEvent;

        public event EventHandler AddStepButtonClick;
        public event EventHandler<StepRemoveEventArgs> BeforeRemoveStep;
        public event EventHandler<StepEventArgs> AfterRemoveStep;
        public event EventHandler<StepEventArgs> AfterStepSelected;
        public event EventHandler<StepEventArgs> AfterStepMove;

        public ProcessingStepListCtl()
        {
            LocalizableStrings = new StepListLocalizableStrings(this);

            _list.Dock = DockStyle.Fill;
            _list.BorderStyle = BorderStyle.None;
            _list.IntegralHeight = false;
            _list.BackColor = SystemColors.Window;
            _list.DrawMode = DrawMode.OwnerDrawFixed;
            // Two text lines plus 8 pixels: 4 above the title, the description directly below it,
            // 4 spare; a 13-pixel font gives 34-pixel rows.
            _list.ItemHeight = Font.Height * 2 + 8;
            _list.DrawItem += OnDrawItem;
            _list.SelectedIndexChanged += OnListSelectedIndexChanged;

            // The add button only raises AddStepButtonClick; creating the step is left to the
            // host.
            EventHandler[] handlers = { (s, e) => AddStepButtonClick?.Invoke(this, EventArgs.Empty),
                (s, e) => RemoveSelectedStep(), (s, e) => MoveSelectedStep(-1), (s, e) => MoveSelectedStep(1) };
            for (int i = 0; i < _buttonArray.Length; i++)
            {
                _buttonArray[i].AutoSize = true;
                _buttonArray[i].Click += handlers[i];
                _buttons.Controls.Add(_buttonArray[i]);
            }
            _buttons.Dock = DockStyle.Top;
            _buttons.AutoSize = true;

            // The Fill list is added before the Top panel, so the panel docks first and the list
            // takes the remaining space.
            Controls.Add(_list);
            Controls.Add(_buttons);
            // Nothing is selected yet, so only the add button starts enabled.
            EnableButtons();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public StepListLocalizableStrings LocalizableStrings { get; }

        public Color SelectionBackColor { get; set; } = SystemColors.Highlight;

        /// <summary>
        /// This is the ListBox's own back colour, so it also fills the area below the last item;
        /// the other colours are used only in OnDrawItem.
        /// </summary>
        public Color NormalBackColor
        {
            get { return _list.BackColor; }
            set { _list.BackColor = value; }
        }

        public Color SelectionTextColor { get; set; } = SystemColors.HighlightText;

        public Color NormalTextColor { get; set; } = SystemColors.WindowText;

        /// <summary>
        /// The tool tip that shows the buttons' tips; null uses the list's own.
        /// </summary>
        [DefaultValue(null)]
        public ToolTip ToolTipControl
        {
            get { return _toolTip; }
            // Reapplies all tips to the new tool tip, or to the control's own one when set to
            // null.
            set { _toolTip = value; ApplyStrings(); }
        }

        /// <summary>
        /// The steps in the order shown.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<Step> Steps
        {
            // Returns a copy, so callers may add, remove or move steps while iterating over it.
            get { return _list.Items.Cast<Step>().ToList(); }
        }

        [Browsable(false)]
        public int StepCount
        {
            get { return _list.Items.Count; }
        }

        [Browsable(false)]
        public Step SelectedStep
        {
            get { return _list.SelectedItem as Step; }
        }

        /// <summary>
        /// Adds a step at the end of the list without selecting it.
        /// </summary>
        public Step AddStep(string text, string key)
        {
            // Keys identify steps in every event and in SelectStep, so an empty key and a
            // duplicate key are both refused; the empty one as ArgumentNullException.
            if (string.IsNullOrEmpty(key)) throw new ArgumentNullException("key");
            if (FindStep(key) != null) throw new ArgumentException("A step with this key exists already.", "key");

            var step = new Step(this, text, key);
            _list.Items.Add(step);
            // Adding may enable move-down when the selected step was the last one.
            EnableButtons();
            return step;
        }

        /// <summary>
        /// Selects the step with the key; raiseEvent false selects it without AfterStepSelected. An
        /// unknown key changes nothing.
        /// </summary>
        public void SelectStep(string key, bool raiseEvent)
        {
            Step step = FindStep(key);
            if (step == null) return;

            // Reset in finally so a throw cannot leave later user selections silent.
            _suppressSelectionEvent = !raiseEvent;
            try
            {
                _list.SelectedItem = step;
            }
            finally
            {
                _suppressSelectionEvent = false;
            }
        }

        private Step FindStep(string key)
        {
            // Ordinal comparison; a null key finds nothing, since every stored key is non-empty.
            return _list.Items.Cast<Step>().FirstOrDefault(s => s.Key == key);
        }

        /// <summary>
        /// Removes the selected step unless a BeforeRemoveStep handler cancels; afterwards nothing is
        /// selected.
        /// </summary>
        public void RemoveSelectedStep()
        {
            Step step = SelectedStep;
            if (step == null) return;

            var args = new StepRemoveEventArgs(step.Key);
            // A handler may set Cancel to keep the step; it then stays selected and no
            // AfterRemoveStep follows.
            BeforeRemoveStep?.Invoke(this, args);
            if (args.Cancel) return;

            _suppressSelectionEvent = true;
            try
            {
                _list.Items.Remove(step);
                // Leaves nothing selected after the removal, without raising AfterStepSelected.
                _list.SelectedIndex = -1;
            }
            finally
            {
                _suppressSelectionEvent = false;
            }
            EnableButtons();
            // Raised after the buttons are updated; the step is no longer in the list.
            AfterRemoveStep?.Invoke(this, new StepEventArgs(step.Key));
        }

        /// <summary>
        /// Moves the selected step one place up (-1) or down (1); it stays selected.
        /// </summary>
        public void MoveSelectedStep(int offset)
        {
            int index = _list.SelectedIndex;
            int newIndex = index + offset;
            // With three steps, moving index 2 down gives 3, which is not less than Count, so
            // nothing happens; no selection gives index -1.
            if (index < 0 || newIndex < 0 || newIndex >= _list.Items.Count) return;

            Step step = SelectedStep;
            _suppressSelectionEvent = true;
            try
            {
                // With an offset of ±1, newIndex is the neighbour's place: moving index 1 up
                // removes it, inserts it at 0 and pushes the former first step to 1.
                _list.Items.RemoveAt(index);
                _list.Items.Insert(newIndex, step);
                // Reselects the moved step at its new place without raising AfterStepSelected.
                _list.SelectedIndex = newIndex;
            }
            finally
            {
                _suppressSelectionEvent = false;
            }
            EnableButtons();
            AfterStepMove?.Invoke(this, new StepEventArgs(step.Key));
        }

        private void OnListSelectedIndexChanged(object sender, EventArgs e)
        {
            // The buttons follow every selection change, suppressed or not.
            EnableButtons();
            Step step = SelectedStep;
            if (!_suppressSelectionEvent && step != null)
            {
                AfterStepSelected?.Invoke(this, new StepEventArgs(step.Key));
            }
        }

        private void EnableButtons()
        {
            int index = _list.SelectedIndex;
            // Remove needs a selection, up a step above and down a step below: with three steps
            // and index 2 selected, down is the only one disabled.
            _buttonArray[1].Enabled = index >= 0;
            _buttonArray[2].Enabled = index > 0;
            _buttonArray[3].Enabled = index >= 0 && index < _list.Items.Count - 1;
        }

        private void ApplyStrings()
        {
            // A tool tip set by the host takes precedence over the control's own.
            ToolTip toolTip = _toolTip ?? _ownToolTip;
            for (int i = 0; i < _buttonArray.Length; i++)
            {
                _buttonArray[i].Text = LocalizableStrings.Get(i);
                toolTip.SetToolTip(_buttonArray[i], LocalizableStrings.Get(i + _buttonArray.Length));
            }
        }

        /// <summary>
        /// Draws a step: its icon at the left, its title in bold on the first line and its description
        /// on the second.
        /// </summary>
        private void OnDrawItem(object sender, DrawItemEventArgs e)
        {
            // The ListBox can ask to draw with index -1, which has no step to draw.
            if (e.Index < 0 || e.Index >= _list.Items.Count) return;

            var step = (Step)_list.Items[e.Index];
            bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            Color textColor = selected ? SelectionTextColor : NormalTextColor;
            using (var back = new SolidBrush(selected ? SelectionBackColor : NormalBackColor))
            {
                e.Graphics.FillRectangle(back, e.Bounds);
            }

            int left = e.Bounds.Left + 4;
            if (step.Image != null)
            {
                // The icon is centred vertically at its own size; the text starts 4 pixels to its
                // right.
                e.Graphics.DrawImage(step.Image, left, e.Bounds.Top + (e.Bounds.Height - step.Image.Height) / 2);
                left += step.Image.Width + 4;
            }

            // From the icon, or 4 pixels in, to 4 pixels short of the right edge, one line high;
            // long texts end in an ellipsis and '&' shows as itself.
            var line = new Rectangle(left, e.Bounds.Top + 4, e.Bounds.Right - left - 4, Font.Height);
            const TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;
            using (var bold = new Font(Font, FontStyle.Bold))
            {
                TextRenderer.DrawText(e.Graphics, step.Text, bold, line, textColor, flags);
            }
            // The description goes one line lower, in the regular font.
            line.Offset(0, Font.Height);
            TextRenderer.DrawText(e.Graphics, step.Description, Font, line, textColor, flags);
            // Draws the focus rectangle only when the item has focus.
            e.DrawFocusRectangle();
        }
    }
}
