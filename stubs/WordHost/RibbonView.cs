// Stand-in for Microsoft Word's ribbon: shows the add-in module's ribbon tabs, their groups, boxes and buttons
// (captions, images from Glyph, visibility, enabled state, a toggle button's pressed state, as the add-in
// sets them) and passes a click to the button's PerformClick. Refresh() reads the controls again.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AddinExpress.MSO;

namespace WordHost
{
    internal sealed class RibbonView : TabControl
    {
        private readonly List<Action> _refreshers = new List<Action>();
        private readonly ToolTip _toolTip = new ToolTip();

        public RibbonView()
        {
            Dock = DockStyle.Top;
            Height = 152; // the groups (104) with the tab strip and a horizontal scroll bar, without a vertical one
        }

        /// <summary>Raised after a button's click has run.</summary>
        public event EventHandler ButtonClicked;

        public void Build(IEnumerable<ADXRibbonTab> tabs)
        {
            TabPages.Clear();
            _refreshers.Clear();
            foreach (var tab in tabs)
            {
                if (!tab.Visible)
                {
                    continue;
                }
                var page = new TabPage(tab.Caption ?? tab.Id ?? "Add-in") { BackColor = SystemColors.Control };
                var row = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };
                foreach (var control in tab.Controls)
                {
                    row.Controls.Add(BuildGroup(control));
                }
                page.Controls.Add(row);
                TabPages.Add(page);
            }
            Refresh();
        }

        public new void Refresh()
        {
            foreach (var refresh in _refreshers)
            {
                refresh();
            }
        }

        private Control BuildGroup(ADXRibbonControl group)
        {
            var box = new GroupBox { Text = group.Caption ?? "", Height = 104, Padding = new System.Windows.Forms.Padding(3) };
            var items = new FlowLayoutPanel
            {
                Location = new Point(4, 18), FlowDirection = FlowDirection.TopDown, WrapContents = true,
                AutoSize = true, MaximumSize = new Size(0, 80)
            };
            items.SizeChanged += (s, e) => box.Width = Math.Max(60, items.Right + 4);
            foreach (var child in group.Controls)
            {
                items.Controls.Add(BuildControl(child));
            }
            box.Controls.Add(items);
            // Mono's GroupBox does not size itself to its content: it takes its controls' width after each refresh.
            Bind(group, box, () => box.Width = Math.Max(60, items.GetPreferredSize(new Size(0, 78)).Width + box.Padding.Horizontal + 6));
            return box;
        }

        private Control BuildControl(ADXRibbonControl control)
        {
            if (control is ADXRibbonButton button)
            {
                return BuildButton(button);
            }
            if (control.Controls.Count > 0 || control is ADXRibbonBox)
            {
                var horizontal = control is ADXRibbonBox b && b.BoxStyle == ADXRibbonXBoxStyle.rbxbsHorizontal;
                var panel = new FlowLayoutPanel
                {
                    FlowDirection = horizontal ? FlowDirection.LeftToRight : FlowDirection.TopDown,
                    // A vertical box wraps into columns within the ribbon's height, as Word lays out its controls.
                    WrapContents = !horizontal, AutoSize = true, Margin = System.Windows.Forms.Padding.Empty,
                    MaximumSize = horizontal ? Size.Empty : new Size(0, 78)
                };
                foreach (var child in control.Controls)
                {
                    panel.Controls.Add(BuildControl(child));
                }
                Bind(control, panel, null);
                return panel;
            }
            var label = new Label { AutoSize = true };
            Bind(control, label, null);
            return label;
        }

        private Control BuildButton(ADXRibbonButton button)
        {
            bool large = button.Size == ADXRibbonXControlSize.rbxcsLarge;
            ButtonBase view = button.ToggleButton
                ? new CheckBox { Appearance = System.Windows.Forms.Appearance.Button, AutoCheck = false }
                : (ButtonBase)new Button();
            view.AutoSize = true;
            view.FlatStyle = FlatStyle.Flat;
            view.FlatAppearance.BorderSize = 0;
            view.Margin = new System.Windows.Forms.Padding(1);
            view.MinimumSize = large ? new Size(56, 76) : new Size(0, 24);
            view.TextImageRelation = large ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
            view.Image = ImageOf(button.Glyph, large ? 32 : 16, button.ImageTransparentColor);
            view.Click += (s, e) =>
            {
                button.PerformClick();
                Refresh();
                ButtonClicked?.Invoke(this, EventArgs.Empty);
            };
            Bind(button, view, () =>
            {
                if (view is CheckBox check)
                {
                    check.Checked = button.GetPressed();
                    check.BackColor = check.Checked ? Color.LightSteelBlue : SystemColors.Control;
                }
                _toolTip.SetToolTip(view, string.Join("\n", new[] { button.ScreenTip, button.SuperTip }).Trim());
            });
            return view;
        }

        /// <summary>Keeps the view's caption, visibility and enabled state (where the control has one) in step.</summary>
        private void Bind(ADXRibbonControl control, Control view, Action more)
        {
            var enabled = control.GetType().GetProperty("Enabled", typeof(bool));
            _refreshers.Add(() =>
            {
                view.Text = (control.Caption ?? "").Replace("&", "&&");
                view.Visible = control.Visible;
                if (enabled != null)
                {
                    view.Enabled = (bool)enabled.GetValue(control);
                }
                more?.Invoke();
            });
        }

        /// <summary>A Glyph (an image file's bytes or an Image) at the ribbon's size; none for no or unreadable image.</summary>
        private static Image ImageOf(object glyph, int size, Color transparent)
        {
            try
            {
                Image image = glyph as Image;
                if (glyph is byte[] bytes && bytes.Length > 0)
                {
                    image = Image.FromStream(new MemoryStream(bytes));
                }
                if (image == null)
                {
                    return null;
                }
                var bitmap = new Bitmap(image, new Size(size, size));
                if (!transparent.IsEmpty && transparent.A != 0)
                {
                    bitmap.MakeTransparent(transparent);
                }
                return bitmap;
            }
            catch (Exception ex) when (ex is ArgumentException || ex is OutOfMemoryException || ex is ExternalException)
            {
                return null;
            }
        }
    }
}
