/*
 * A font formatting editor under a header button whose text sums up the formatting; the editor
 * stays hidden until the header is clicked. The panel's height is the header alone when collapsed,
 * or the header plus a 4 px gap plus the editor when expanded. Each editor value change refreshes
 * the header and raises OptionsChanged, and each editor resize, which the editor's own layout
 * causes when its content height changes, recomputes the panel height. With CollapseOnLostFocus
 * set, focus leaving the panel collapses it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using JaldeNia.Common;
using JaldeNia.UI;
using MinoVel.Properties;

namespace JaldeNia.Office.Word.UI
{
    /// <summary>
    /// A WordFindReplaceFontFormattingEditor under a header line that sums up the formatting.
    /// Clicking the header shows or hides the editor; with CollapseOnLostFocus the editor hides
    /// when the focus leaves the panel.
    /// </summary>
    internal class WordFindReplaceFontFormattingEditorCollapsiblePanel : UserControl
    {
        private readonly Button btnHeader = new Button();
        private readonly WordFindReplaceFontFormattingEditor ctlEditor = new WordFindReplaceFontFormattingEditor();
        /// <summary>
        /// Starts false to match the editor being hidden in the constructor.
        /// </summary>
        private bool _expanded;

        public event EventHandler<EventArgs> ExpandedStateChanged;
        public event EventHandler<EventArgs> OptionsChanged;

        public WordFindReplaceFontFormattingEditorCollapsiblePanel()
        {
            btnHeader.TextAlign = ContentAlignment.MiddleLeft;
            btnHeader.AutoEllipsis = true;
            btnHeader.Click += (sender, e) => Expanded = !Expanded;
            ctlEditor.Visible = false;
            // Refreshes the summary before OptionsChanged handlers run, so they see the header
            // already updated.
            ctlEditor.ValueChanged += (sender, e) =>
            {
                UpdateHeader();
                OptionsChanged?.Invoke(this, EventArgs.Empty);
            };
            ctlEditor.Resize += (sender, e) => UpdateHeight();
            Leave += (sender, e) =>
            {
                // Collapses only when the flag is set.
                if (CollapseOnLostFocus) Expanded = false;
            };
            Controls.Add(btnHeader);
            Controls.Add(ctlEditor);
            // The editor raised its first ValueChanged in its own constructor, before this handler
            // existed, so the header is filled here.
            UpdateHeader();
        }

        [DefaultValue(false)]
        public bool CollapseOnLostFocus { get; set; }

        [DefaultValue(false)]
        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                // Setting the same state does nothing, so ExpandedStateChanged fires only on a
                // real change.
                if (_expanded == value) return;

                _expanded = value;
                ctlEditor.Visible = value;
                UpdateHeader();
                UpdateHeight();
                ExpandedStateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public WordFindReplaceFontFormattingEditorMode Mode
        {
            get { return ctlEditor.Mode; }
            set { ctlEditor.Mode = value; }
        }

        [DefaultValue(ColorPalette.Word2007)]
        public ColorPalette ColorSelectorPalette
        {
            get { return ctlEditor.ColorSelectorPalette; }
            set { ctlEditor.ColorSelectorPalette = value; }
        }

        /// <summary>
        /// The formatting; its IsNull is true when nothing is set.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WordFindReplaceFontFormatting Value
        {
            get { return ctlEditor.Value; }
            set { ctlEditor.Value = value; }
        }

        private void UpdateHeader()
        {
            // The marker before the summary differs between the expanded and collapsed states.
            btnHeader.Text = (_expanded ? "\u25BE " : "\u25B8 ") + GetSummary(ctlEditor.Value);
        }

        private void UpdateHeight()
        {
            // The 4 px matches the gap OnLayout leaves between the header and the editor.
            int height = btnHeader.Height + (_expanded ? ctlEditor.Height + 4 : 0);
            if (Height != height) Height = height;
        }

        /// <summary>
        /// The set parts joined by commas, e.g. "Arial, 12 pt, Bold, not Italic".
        /// </summary>
        internal static string GetSummary(WordFindReplaceFontFormatting f)
        {
            // Null or an all-unset formatting gives the empty-formatting text instead of an empty
            // string.
            if (f == null || f.IsNull) return Resources.ReplacementFormattingEditor_EmptyFormatting;

            var parts = new List<string>();
            if (!f.NameIsMixed()) parts.Add(f.Name);
            if (f.Size.HasValue) parts.Add(f.Size.Value.ToString(CultureInfo.CurrentCulture) + " pt");
            // Colours and underline show only their label, with trailing colons and spaces trimmed
            // (for example "Color:" becomes "Color"), not the value.
            if (f.Color.HasValue) parts.Add(Resources.Formatting_Font_Color_Label.TrimEnd(':', ' '));
            if (f.UnderlineStyle.HasValue) parts.Add(Resources.Formatting_Font_UnderlineStyle_Label.TrimEnd(':', ' '));
            if (f.UnderlineColor.HasValue) parts.Add(Resources.Formatting_Font_UnderlineColor_Label.TrimEnd(':', ' '));
            AddState(parts, f.Bold, Resources.Formatting_Font_Style_Option_Bold);
            AddState(parts, f.Italic, Resources.Formatting_Font_Style_Option_Italic);
            AddState(parts, f.StrikeThrough, Resources.Formatting_Font_Strikethrough);
            AddState(parts, f.DoubleStrikeThrough, Resources.Formatting_Font_DoubleStrikethrough);
            AddState(parts, f.Superscript, Resources.Formatting_Font_Superscript);
            AddState(parts, f.Subscript, Resources.Formatting_Font_Subscript);
            AddState(parts, f.SmallCaps, Resources.Formatting_Font_SmallCaps);
            AddState(parts, f.AllCaps, Resources.Formatting_Font_AllCaps);
            AddState(parts, f.Hidden, Resources.Formatting_Font_Hidden);
            return string.Join(", ", parts);
        }

        private static void AddState(List<string> parts, MixedBoolean value, string name)
        {
            // True adds the effect's name, False adds it after the "not" prefix, and Null adds
            // nothing.
            if (value == MixedBoolean.True) parts.Add(name);
            else if (value == MixedBoolean.False) parts.Add(Resources.FindReplace_ItemEditor_Mixed_No + " " + name);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            btnHeader.SetBounds(0, 0, ClientSize.Width, btnHeader.Height);
            // The editor keeps its own height and only takes the panel's width.
            ctlEditor.SetBounds(0, btnHeader.Bottom + 4, ClientSize.Width, ctlEditor.Height);
        }
    }
}
