using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace JaldeNia.UI
{
    using Math = System.Math;
    /// <summary>
    /// Provides helper functions for arranging control layout.
    /// </summary>
    internal static class ControlLayoutHelpers
    {
        public const int RadioButtonGlyphWidth = 25;
        public const int CheckboxGlyphWidth = 22;
        public const int CheckboxRightPadding = 11;
        public const int CheckboxMagicHeightValue = 5;

        public const int CheckboxExtraWidth = 26;
        public const int CheckboxExtraHeight = 4;
        public const int CheckboxLeftPaddingPlusGlyph = 26;

        /// <summary>
        /// This is the gap added between an image and text when they are laid out side by side.
        /// </summary>
        public const int ButtonImageTextInsertWidth = 4;
        /// <summary>
        /// This is added to the measured content to get the outer button size. ButtonChromeHeight
        /// does the same vertically.
        /// </summary>
        public const int ButtonChromeWidth = 14;
        public const int ButtonChromeHeight = 9;

        #region CENTERING
        /// <summary>
        /// Does a best effort at centering the form based on the supplied window handle.
        /// i.e. Main window
        /// </summary>
        /// <param name="form"></param>
        /// <param name="parentWindowHandle"></param>
        public static void CenterFormToParentWindow(Form form, IntPtr parentWindowHandle)
        {
            Point startPosition = new Point();
            // The whole outer form size is used, not the client area, so borders and caption are
            // included in the fit test.
            Size clientSize = form.Size;

            // Get the working area of the screen we are displaying to
            Rectangle screenWorkingArea = Screen.FromHandle(parentWindowHandle).WorkingArea;

            RECT mainWindowRectangle = new RECT();
            GetWindowRect(parentWindowHandle, ref mainWindowRectangle); // Get the mainform window

            // First, make sure the left and top of the child form are inside the working area...
            // X first
            startPosition.X = ((mainWindowRectangle.left + mainWindowRectangle.right - clientSize.Width) / 2);
            // Clamping to the left edge takes priority. A child wider than the working area ends
            // up flush left and overflows on the right, because the else-branch is then skipped.
            if (startPosition.X < screenWorkingArea.X)
            {
                startPosition.X = screenWorkingArea.X;
            }
            else if (startPosition.X + clientSize.Width > screenWorkingArea.X + screenWorkingArea.Width)
            {
                // Child doesn't fit, move towards the left while fitting the window inside the working area
                startPosition.X = screenWorkingArea.X + screenWorkingArea.Width - clientSize.Width;
            }

            // Then Y...
            startPosition.Y = ((mainWindowRectangle.top + mainWindowRectangle.bottom - clientSize.Height) / 2);
            if (startPosition.Y < screenWorkingArea.Y)
            {
                startPosition.Y = screenWorkingArea.Y;
            }
            else if (startPosition.Y + clientSize.Height > screenWorkingArea.Y + screenWorkingArea.Height)
            {
                // Child doesn't fit, move towards the top while fitting the window inside the working area
                startPosition.Y = screenWorkingArea.Y + screenWorkingArea.Height - clientSize.Height;
            }

            // Finally set the location
            form.Location = startPosition; // Move the window to it's new position
        }

        /// <summary>
        /// Center the two controls, so that their vertical centers line up.
        /// Causes the <paramref name="firstTop"/> to be used as the Top positions for the control that is taller.
        /// </summary>
        public static void AlignVerticalCenters(this Control control1, Control control2, int firstTop)
        {
            if (control1 == null)
                throw new ArgumentNullException("control1");

            if (control2 == null)
                throw new ArgumentNullException("control2");

            // When the heights are equal, the else-branch puts both controls at firstTop.
            if (control1.Height > control2.Height)
            {
                control1.Top = firstTop;
                // The shorter control is offset by half the height difference. For example,
                // heights of 30 and 20 put the shorter one at firstTop + 5. Odd differences round
                // down, leaving the extra pixel below.
                control2.Top = firstTop + (control1.Height - control2.Height) / 2;
            }
            else
            {
                control2.Top = firstTop;
                control1.Top = firstTop + (control2.Height - control1.Height) / 2;
            }
        }

        /// <summary>
        /// Hack to position a label with another control, centering the other control or label to whichever
        /// is shorter.
        /// </summary>
        /// <param name="label"></param>
        /// <param name="labelledControl"></param>
        /// <param name="firstTop">The Y top position to use for taller control or label</param>
        /// <param name="labelLeft">The X position for the label</param>
        /// <param name="labelledControlLeft">The X position for the control</param>
        public static void PositionLabelledControlGroup(Label label, Control labelledControl, int firstTop, int labelLeft, int labelledControlLeft)
        {
            // The rule is the same as AlignVerticalCenters, but Left is also set for both
            // controls.
            if (label.Height > labelledControl.Height)
            {
                label.Location = new Point(labelLeft, firstTop);
                labelledControl.Location = new Point(labelledControlLeft, firstTop + (label.Height - labelledControl.Height) / 2);
            }
            else
            {
                labelledControl.Location = new Point(labelledControlLeft, firstTop);
                label.Location = new Point(labelLeft, firstTop + (labelledControl.Height - label.Height) / 2);
            }
        }
        #endregion

        #region WIDTH CALCS
        /// <summary>
        /// Gets the size required to display the longest item in the combobox
        /// </summary>
        public static int GetComboboxRequiredWidth(this ComboBox comboBox)
        {
            if (comboBox == null)
                throw new ArgumentNullException("comboBox");

            int maxItemWidth = 0;
            int itemWidth = 0;
            // When the item count exceeds MaxDropDownItems, the list shows a scrollbar, so its
            // width is added to every item measurement.
            int scrollbarWidth = comboBox.Items.Count > comboBox.MaxDropDownItems ? SystemInformation.VerticalScrollBarWidth : 0;
            int extraWidth = 30;

            foreach (object item in comboBox.Items)
            {
                itemWidth = TextRenderer.MeasureText(item.ToString(), comboBox.Font).Width + scrollbarWidth;
                if (itemWidth > maxItemWidth)
                    maxItemWidth = itemWidth;
            }

            // A fixed allowance of 30 pixels is added once, on top of the widest item. An empty
            // combo box therefore returns 30.
            return maxItemWidth + extraWidth;
        }
        #endregion

        #region INSIDE PARENT LAYOUT
        public static void OffsetLeftFromControlEdge(this Control control, Control offsetFromControl, int distance = 0)
        {
            // The control is placed to the left of the other control, separated by both facing
            // margins plus distance.
            control.Left = (offsetFromControl.Left - (offsetFromControl.Margin.Left + control.Margin.Right + control.Width + distance));
        }

        public static void OffsetRightFromControlEdge(this Control control, Control offsetFromControl, int distance = 0)
        {
            // The control's Left is placed past the other control's right edge plus both facing
            // margins and distance.
            control.Left = (offsetFromControl.Right + (offsetFromControl.Margin.Right + control.Margin.Left + distance));
        }

        /// <summary>
        /// Gets the client size of the panel minus padding and vertical scrollbar (if displayed)
        /// </summary>
        public static int GetClientWidthNoVScroll(this Panel pnl)
        {
            if (pnl == null)
                throw new ArgumentNullException("pnl");

            // The vertical scrollbar width is always subtracted, whether or not it is showing. A
            // Fixed3D border removes a further 4 pixels.
            return (pnl.Width - pnl.Padding.Horizontal - SystemInformation.VerticalScrollBarWidth - (pnl.BorderStyle == BorderStyle.Fixed3D ? 4 : 0));
        }

        /// <summary>
        /// Gets the client size of the panel minus padding (assumes the scrollbars width are not being adjusted for)
        /// </summary>
        public static int GetClientWidthFull(this Panel pnl)
        {
            // This is the same as GetClientWidthNoVScroll without the scrollbar deduction.
            return (pnl.Width - pnl.Padding.Horizontal - (pnl.BorderStyle == BorderStyle.Fixed3D ? 4 : 0));
        }


        public static void OffsetUpFromControlEdge(this Control control, Control offsetFromControl, int distance = 0)
        {
            // The control is placed above the other control with its own height, both facing
            // margins and distance in between.
            control.Top = offsetFromControl.Top - (offsetFromControl.Margin.Top + control.Margin.Bottom + control.Height + distance);
        }

        public static void OffsetDownFromControlEdge(this Control control, Control offsetFromControl, int distance = 0)
        {
            // The control is placed below the other control, after both facing margins and
            // distance.
            control.Top = (offsetFromControl.Bottom + (offsetFromControl.Margin.Bottom + control.Margin.Top + distance));
        }

        /// <summary>
        /// Offsets the control from its container's bottom edge.
        /// prevents the use of autoanchoring
        /// </summary>
        /// <param name="ctl"></param>
        /// <param name="container"></param>
        /// <param name="distance">extra space</param>
        public static void OffsetUpFromContainerEdge(this Control ctl, Control container, int distance = 0)
        {
            if (ctl == null || container == null)
                return;
            // The bottom edge is set to the container's padded bottom. The bottom margin is not
            // subtracted here, unlike the horizontal variant.
            ctl.Top = (container.ClientSize.Height - container.Padding.Bottom - ctl.Height - distance);
        }

        /// <summary>
        /// Offsets the control from the right (requires its container to be provided).
        /// Prevents the use of anchoring
        /// </summary>
        /// <param name="ctl"></param>
        /// <param name="container"></param>
        /// <param name="distance"></param>
        public static void OffsetLeftFromContainerEdge(this Control ctl, Control container, int distance = 0)
        {
            if (ctl == null || container == null)
                return;
            // The right edge is set to the container's padded right edge minus the control's right
            // margin and distance.
            ctl.Left = (container.ClientSize.Width - container.Padding.Right - ctl.Width - ctl.Margin.Right - distance);
        }

        /// <summary>
        /// Adjusts teh control's width to fill the container's padded edge.
        /// Prevents the use of anchoring
        /// </summary>
        public static void AdjustWidthToFillContainer(this Control ctl, Control container, int distance = 0)
        {
            if (ctl == null || container == null)
                return;
            // The left position is kept, and the width grows or shrinks so the right edge meets
            // the padded edge.
            ctl.Width = (container.ClientSize.Width - container.Padding.Right - ctl.Left - ctl.Margin.Right - distance);
        }

        /// <summary>
        /// Adjusts teh control's height to fill the container's padded bottom edge.
        /// Prevents the use of anchoring
        /// </summary>
        public static void AdjustHeightToFillContainer(this Control ctl, Control container, int distance = 0)
        {
            if (ctl == null || container == null)
                return;
            // The top position is kept, and the height is set so the bottom edge meets the padded
            // bottom minus the control's bottom margin.
            ctl.Height = (container.ClientSize.Height - container.Padding.Bottom - ctl.Top - ctl.Margin.Bottom - distance);
        }

        /// <summary>
        /// Resize controls width to line up with another control
        /// </summary>
        public static void AdjustWidthUpToControlEdge(this Control ctl, Control otherControl, int distance = 0)
        {
            if (ctl == null || otherControl == null)
                return;
            // The width runs from this control's Left up to the other control's left margin, minus
            // its own right margin and the distance.
            ctl.Width = (otherControl.Left - otherControl.Margin.Left - ctl.Left - ctl.Margin.Right - distance);
        }

        /// <summary>
        /// Vertically centers the control inside a container
        /// </summary>
        public static void CenterControlVerticallyInsideContainer(this Control ctl, Control container)
        {
            if (ctl == null || container == null)
                return;
            // Padding and margins are ignored. A control taller than the client area gets a
            // negative Top and overflows equally at both ends.
            ctl.Top = (container.ClientSize.Height - ctl.Height) / 2;
        }

        /// <summary>
        /// Horizontally centers the control inside a container
        /// </summary>
        public static void CenterControlHorizontallyInsideContainer(this Control ctl, Control container)
        {
            if (ctl == null || container == null)
                return;
            ctl.Left = (container.ClientSize.Width - ctl.Width) / 2;
        }

        /// <summary>
        /// Positions the control in the center both horizontally and vertically.
        /// </summary>
        /// <param name="ctl"></param>
        /// <param name="container"></param>
        public static void CenterControlInsideContainer(this Control ctl, Control container)
        {
            if (ctl == null || container == null)
                return;
            ctl.Location = new Point((container.ClientSize.Width - ctl.Width) / 2,
                                    (container.ClientSize.Height - ctl.Height) / 2);
        }

        /// <summary>
        /// Used for resizing a label up to (nearest) another control on the left, making sure there is an extra margin at the end.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="secondControl"></param>
        /// <param name="extraMargin"></param>
        public static void ResizeControlUpToControlLeftEdge(this Control control, Control secondControl,
            int extraMargin = 0)
        {
            if (control == null)
                return;
            if (secondControl == null)
                return;
            // This bails out when the other control is not to the right of this one. Otherwise the
            // width would be zero or negative.
            if (secondControl.Left <= control.Left) // there's an issue when the labels are too small for their text and wrap onto extra lines
                return;
            // The new right edge stops short of the other control by both controls' facing margins
            // plus extraMargin.
            control.Width = (secondControl.Left - secondControl.Margin.Left - control.Margin.Right - control.Left - extraMargin);
        }

        /// <summary>
        /// Gets the groupbox's top padding required to display its text and manage its chrome
        /// </summary>
        public static int GroupBoxTopPadding(this GroupBox groupBox)
        {
            const int groupBoxChromeWidth = 14;

            // Without visual styles, the display rectangle's left offset is returned instead of a
            // measured caption height.
            if (!Application.RenderWithVisualStyles)
                return groupBox.DisplayRectangle.X;

            // Empty text is replaced by three spaces so the measured height is still one line of
            // the font. This keeps the padding from collapsing for a caption-less group box.
            string text = string.IsNullOrEmpty(groupBox.Text) ? "   " : groupBox.Text;

            TextFormatFlags flags = TextFormatFlags.TextBoxControl
                | TextFormatFlags.WordBreak
                | TextFormatFlags.PreserveGraphicsClipping
                | TextFormatFlags.PreserveGraphicsTranslateTransform;

            if (groupBox.RightToLeft == RightToLeft.Yes)
                flags |= TextFormatFlags.Right | TextFormatFlags.RightToLeft;

            // Compute the space needed for the text
            Rectangle bounds = groupBox.Bounds;
            // The measurement width excludes the group box chrome, so long captions wrap at the
            // width they are actually drawn in.
            bounds.Width -= groupBoxChromeWidth;

            Size sz = TextRenderer.MeasureText(text, groupBox.Font, new Size(bounds.Width, bounds.Height), flags);

            // The result is the wrapped caption height plus the group box's own top padding.
            return sz.Height + groupBox.Padding.Top;
        }

        /// <summary>
        /// Adjusts the groupBox size to fit its layout.  (bottom most control + padding/chrome height)
        /// </summary>
        /// <remarks>Minimum height for groupbox inside a panel seems to be the DisplayRectangle.Y accounting for the caption/content size.</remarks>
        public static void ResizeGroupBoxVerticallyToFitControl(GroupBox groupBox, ScrollableControl internalContainerCtl, Control ctl,
            int extraMargin = 0)
        {
            if (ctl == null || groupBox == null || internalContainerCtl == null)
                return;
            // The internal container's Top is added to the control's Bottom because the control is
            // positioned inside that container, not directly inside the group box.
            groupBox.ClientSize = new Size(groupBox.ClientSize.Width,
                internalContainerCtl.Top + ctl.Bottom + ctl.Margin.Bottom + internalContainerCtl.Padding.Bottom +
                groupBox.Padding.Bottom + extraMargin);
        }

        /// <summary>
        /// Adjusts the container height to fit its layout.  (bottom most control + padding height)
        /// </summary>
        public static void ResizeContainerVerticallyToFitControl(this Control container, Control ctl, int extraMargin = 0)
        {
            if (ctl == null || container == null)
                return;
            // The new client height runs from the top of the container to the control's bottom,
            // then adds its bottom margin, the container's bottom padding and any extra space.
            // Width is unchanged.
            container.ClientSize = new Size(container.ClientSize.Width,
                ctl.Bottom + ctl.Margin.Bottom + container.Padding.Bottom + extraMargin);
        }

        /// <summary>
        /// Adjusts the tabcontrol height to fit its bottom pages given that the heights are all equal
        /// </summary>
        public static void ResizeTabControlVerticallyToFitControl(TabControl tabControl, TabPage[] tabPages,
            IReadOnlyList<Control> bottomControls, int extraMargin = 0)
        {
            if (tabControl == null)
                return;

            // The pages and the bottom controls must correspond one to one. Any mismatch or empty
            // list leaves the tab control unchanged.
            if (tabPages.Length == 0 || bottomControls.Count == 0 || tabPages.Length != bottomControls.Count)
                return;

            // The content height required to show the entire tab page (and babies)
            int tabContentRequiredHeight = (tabControl.Height - tabPages[0].Height);
            // Bottoms are in page coordinates. The lowest bottom across all pages, including its
            // bottom margin, decides the height, and the chrome is then added back.
            int lastCtlBottom = bottomControls[0].Bottom + bottomControls[0].Margin.Bottom;
            for (int i = 1; i < bottomControls.Count; i++)
            {
                lastCtlBottom = Math.Max(lastCtlBottom, (bottomControls[i].Bottom + bottomControls[i].Margin.Bottom));
            }
            tabControl.Height = lastCtlBottom + extraMargin + tabContentRequiredHeight;
        }
        #endregion

        #region RELATIVE TO OTHER CONTROLS
        /// <summary>
        /// Gets the tallest control in the list.  Ignores Margins.
        /// </summary>
        public static Control GetTallestControl(IReadOnlyList<Control> controls)
        {
            if (controls == null)
                return null;

            Control tallestChild = null;
            // Starting at int.MinValue means the first non-null control always wins. Later
            // controls replace it only when strictly taller, so ties keep the earliest. An
            // all-null list returns null.
            int maxHeight = int.MinValue;
            foreach (Control control in controls)
            {
                if (control == null)
                    continue;

                if (control.Height > maxHeight)
                {
                    maxHeight = control.Height;
                    tallestChild = control;
                }
            }

            return tallestChild;
        }

        /// <summary>
        /// Gets the control that has the tallest height in the list of controls.
        /// </summary>
        public static Control GetTallestControlWithMargin(IEnumerable<Control> controls)
        {
            if (controls == null)
                return null;

            Control tallestChild = null;
            int maxHeight = int.MinValue;
            foreach (Control control in controls)
            {
                if (control == null)
                    continue;

                // Both the top and bottom margins count toward the comparison, but the control
                // itself is returned, not the height.
                int combinedHeight = control.Height + control.Margin.Vertical;
                if (combinedHeight > maxHeight)
                {
                    maxHeight = combinedHeight;
                    tallestChild = control;
                }
            }

            return tallestChild;
        }

        public static void CenterHorizontally(this Control control, int x1, int x2)
        {
            if (control == null)
                return;

            if (x1 == x2)
                throw new ArgumentOutOfRangeException();

            // After this swap x1 is always the smaller bound, so the arguments may come in either
            // order.
            if (Math.Min(x1, x2) != x1)
            {
                int temp = x2;
                x2 = x1;
                x1 = temp;
            }

            // The offset is negative when the control is wider than the span, so it overhangs both
            // ends equally. For example, with x1 = 100, x2 = 200 and a width of 40, Left becomes
            // 130.
            int halfWidthDifference = ((x2 - x1 - control.Width) / 2);
            control.Left = x1 + halfWidthDifference;
        }

        public static void VerticallyAlignToControl(this Control control, Control alignToControl)
        {
            if (control == null)
                throw new ArgumentNullException("control");

            if (alignToControl == null)
                throw new ArgumentNullException("alignToControl");

            // This centers the control on the other control's middle. Odd height differences round
            // down.
            control.Top = alignToControl.Top + (alignToControl.Height - control.Height) / 2;
        }

        /// <summary>
        /// Gets the child control that, when its bottom and bottom margin are added, is the furthest away
        /// from the container child's top.
        /// </summary>
        /// <param name="controls">the children of this container</param>
        /// <param name="includeMargin">flag for comparing with its bottom margin included</param>
        public static Control GetBottomMostControl(IReadOnlyList<Control> controls, bool includeMargin = true)
        {
            if (controls == null)
                return null;

            if (controls.Count == 0)
                return null;

            int index = 0;
            // The first element is read directly, so null entries are not skipped here. Ties keep
            // the earliest index.
            int maxBottom = (controls[0].Bottom + (includeMargin ? controls[0].Margin.Bottom : 0));
            for (int i = 1; i < controls.Count; i++)
            {
                int combinedBottom = controls[i].Bottom + (includeMargin ? controls[i].Margin.Bottom : 0);
                if (combinedBottom > maxBottom)
                {
                    maxBottom = combinedBottom;
                    index = i;
                }
            }

            return controls[index];
        }

        public static Control GetTopMostControl(IReadOnlyList<Control> controls, bool includeMargin = true)
        {
            var propertyList = new List<Tuple<int, int>>();
            for (int i = 0; i < controls.Count; i++)
            {
                Control child = controls[i];
                if (child == null)
                    continue;

                // Item1 keeps the original index, so skipping nulls still maps back to the right
                // control.
                propertyList.Add(new Tuple<int, int>(i, child.Top + (includeMargin ? child.Margin.Top : 0)));
            }

            Tuple<int, int> highestESFTop =
                propertyList.OrderBy(info => info.Item2).FirstOrDefault();
            if (highestESFTop != null)
            {
                return controls[highestESFTop.Item1];
            }

            return null;
        }

        public static Control GetWidestControl(IReadOnlyList<Control> controls)
        {
            var propertyList = new List<Tuple<int, int>>();
            for (int i = 0; i < controls.Count; i++)
            {
                Control child = controls[i];
                if (child == null)
                    continue;

                propertyList.Add(new Tuple<int, int>(i, child.Width));
            }

            // Among equal widths, the stable sort returns the earliest control in the list.
            Tuple<int, int> widest = propertyList.OrderByDescending(info => info.Item2).FirstOrDefault();
            if (widest != null)
            {
                return controls[widest.Item1];
            }

            return null;
        }

        public static void VerticallyAlignLabelToTextbox(Label label, TextBox textBox)
        {
            if (label == null)
                throw new ArgumentNullException("label");

            if (textBox == null)
                throw new ArgumentNullException("textBox");

            // An autosized label is moved so its vertical center matches the text box. A
            // fixed-size label is instead stretched to the text box's height, and its text is
            // moved to the middle row.
            if (label.AutoSize)
            {
                label.Top = textBox.Top + (textBox.Height - label.Height) / 2;
            }
            else
            {
                label.Height = textBox.Height;
                label.Top = textBox.Top;

                // Top and bottom alignments are converted to the middle row on the same side.
                // Alignments already in the middle row on the left or right have no case and stay
                // as they are.
                switch (label.TextAlign)
                {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.BottomLeft:
                        label.TextAlign = ContentAlignment.MiddleLeft;
                        break;
                    case ContentAlignment.TopRight:
                    case ContentAlignment.BottomRight:
                        label.TextAlign = ContentAlignment.MiddleRight;
                        break;
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.MiddleCenter:
                        label.TextAlign = ContentAlignment.MiddleCenter;
                        break;
                }
            }
        }

        public static void VerticallyAlignLabelToControl(Label label, Control control)
        {
            if (label == null)
                throw new ArgumentNullException("label");

            if (control == null)
                throw new ArgumentNullException("control");

            // The rule is the same as VerticallyAlignLabelToTextbox, but it works for any control.
            if (label.AutoSize)
            {
                label.Top = control.Top + (control.Height - label.Height) / 2;
            }
            else
            {
                label.Height = control.Height;
                label.Top = control.Top;

                switch (label.TextAlign)
                {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.BottomLeft:
                        label.TextAlign = ContentAlignment.MiddleLeft;
                        break;
                    case ContentAlignment.TopRight:
                    case ContentAlignment.BottomRight:
                        label.TextAlign = ContentAlignment.MiddleRight;
                        break;
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.MiddleCenter:
                        label.TextAlign = ContentAlignment.MiddleCenter;
                        break;
                }
            }
        }
        #endregion

        #region AUTOSIZE
        /// <summary>
        /// Resizes a multiline button style checkbox to fit its text.
        /// </summary>
        /// <remarks>Cannot autoellipsis (because its a multiline), and doesnt support resizing height; only width.</remarks>
        public static void AutosizeMultilineButtonStyleCheckbox(this CheckBox buttonCheckbox, int width, int minHeight = 0)
        {
            if (buttonCheckbox == null)
                throw new ArgumentNullException("buttonCheckbox");

            if (width <= 0)
                throw new ArgumentOutOfRangeException("width");

            // An autosized check box manages its own size, so it is left untouched. So is one that
            // is not drawn as a button.
            if (buttonCheckbox.AutoSize)
                return;

            if (buttonCheckbox.Appearance != Appearance.Button)
                return;

            // start with a basic size
            Size size = TextRenderer.MeasureText(buttonCheckbox.Text, buttonCheckbox.Font);

            // handle cases where there are images on buttons
            if (buttonCheckbox.Image != null)
            {
                // With an image and no text, the image height replaces the empty text height so
                // the button is not shorter than its picture.
                if (string.IsNullOrEmpty(buttonCheckbox.Text) && size.Height < buttonCheckbox.Image.Height)
                {
                    size.Height = buttonCheckbox.Image.Height;
                }
                size.Width += buttonCheckbox.Image.Width;

                // The gap is added only when image and text sit side by side. Stacked relations or
                // an overlay add no width.
                if (buttonCheckbox.TextImageRelation == TextImageRelation.ImageBeforeText ||
                    buttonCheckbox.TextImageRelation == TextImageRelation.TextBeforeImage)
                    size.Width += ButtonImageTextInsertWidth;
            }

            // Padding.Size is the total horizontal and vertical padding, so one addition covers
            // both sides.
            if (buttonCheckbox.Padding.Size != Size.Empty)
                size += buttonCheckbox.Padding.Size;

            // take a shortcut if button exceeds single line length
            if (size.Width + ButtonChromeWidth <= width)
            {
                // minHeight is a floor, so a short single line never makes the check box shorter
                // than the caller asked for.
                buttonCheckbox.Size = new Size(width, Math.Max(minHeight, size.Height + ButtonChromeHeight));
            }
            else
            {
                // For wrapping, the text gets the requested width minus chrome, padding, image and
                // gap. Each of these is subtracted in the same way it was added above.
                int maxWidth = width - ButtonChromeWidth;

                // handle padding
                if (buttonCheckbox.Padding.Size != Size.Empty)
                    maxWidth -= buttonCheckbox.Padding.Horizontal;

                // handle cases where there are images on buttons
                if (buttonCheckbox.Image != null)
                {
                    maxWidth -= buttonCheckbox.Image.Width;

                    if (buttonCheckbox.TextImageRelation == TextImageRelation.ImageBeforeText ||
                        buttonCheckbox.TextImageRelation == TextImageRelation.TextBeforeImage)
                        maxWidth -= ButtonImageTextInsertWidth;
                }

                // Measure text size based on new maxWidth
                Size multilineTextSize = TextRenderer.MeasureText(buttonCheckbox.Text, buttonCheckbox.Font,
                    new Size(maxWidth, 0), TextFormatFlags.WordBreak);

                if (buttonCheckbox.Image != null && string.IsNullOrEmpty(buttonCheckbox.Text) &&
                    multilineTextSize.Height < buttonCheckbox.Image.Height)
                {
                    multilineTextSize.Height = buttonCheckbox.Image.Height;
                }

                buttonCheckbox.Size = new Size(width, Math.Max(minHeight, multilineTextSize.Height + ButtonChromeHeight));
            }
        }

        /// <summary>
        /// Makes the checkbox large enough to completely render its text
        /// </summary>
        public static void AutosizeMultilineCheckbox(this CheckBox checkBox, int maximumWidth)
        {
            if (checkBox == null)
                throw new ArgumentNullException("checkBox");

            if (maximumWidth <= 0)
                throw new ArgumentOutOfRangeException("maximumWidth");

            // handle button style checkbox
            if (checkBox.Appearance != Appearance.Normal)
            {
                AutosizeMultilineButtonStyleCheckbox(checkBox, maximumWidth);
                return;
            }

            // AutoSize is switched on and ellipsis off first, so PreferredSize reports the full
            // single-line width of the text plus glyph.
            checkBox.AutoSize = true;
            checkBox.AutoEllipsis = false;

            // abort if no resizing required
            if (checkBox.PreferredSize.Width <= maximumWidth)
                return;

            var preferredTextSize = TextRenderer.MeasureText(checkBox.Text, checkBox.Font);
            // The chrome is whatever the preferred size adds beyond the raw text, such as the
            // glyph and internal spacing. For example, a preferred width of 120 with text 98 wide
            // gives a chrome of 22.
            int checkboxChromeWidth = checkBox.PreferredSize.Width - preferredTextSize.Width;
            int checkboxChromeHeight = checkBox.PreferredSize.Height - preferredTextSize.Height;
            // The text is wrapped to the part of maximumWidth that is left once the glyph chrome
            // is subtracted.
            int maxWidthOfText = maximumWidth - checkboxChromeWidth;

            // Measure text size based on new maxWidth
            var multilineTextSize = TextRenderer.MeasureText(checkBox.Text, checkBox.Font, new Size(maxWidthOfText, 0),
                TextFormatFlags.WordBreak);

            if (checkBox.Padding.Size != Size.Empty)
                multilineTextSize += checkBox.Padding.Size;

            // The width is fixed at maximumWidth, and the height is the wrapped text height plus
            // the same vertical chrome the single-line layout had.
            var checkboxSuggestedSize = new Size(maximumWidth, (multilineTextSize.Height + checkboxChromeHeight));

            // Check if textSize height greater than original height and if so size up prefered size.
            checkBox.AutoSize = false;
            checkBox.Size = checkboxSuggestedSize;
        }

        /// <summary>
        /// Makes the radiobutton large enough to completely render its text
        /// </summary>
        public static void AutosizeMultilineRadiobutton(this RadioButton radioButton, int maximumWidth)
        {
            if (radioButton == null)
                throw new ArgumentNullException("radioButton");

            if (maximumWidth <= 0)
                throw new ArgumentOutOfRangeException("maximumWidth");

            radioButton.AutoSize = true;
            radioButton.AutoEllipsis = false;

            // abort if no resizing required
            if (radioButton.PreferredSize.Width <= maximumWidth)
                return;

            var preferredTextSize = TextRenderer.MeasureText(radioButton.Text, radioButton.Font);
            int radioChromeWidth = radioButton.PreferredSize.Width - preferredTextSize.Width;
            int radioChromeHeight = radioButton.PreferredSize.Height - preferredTextSize.Height;

            // AutoSize is turned off before Size is assigned so that the computed multi-line size
            // is kept.
            radioButton.AutoSize = false;

            int maxWidthOfText = maximumWidth - radioChromeWidth;

            // Measure text size based on new maxWidth
            var multilineTextSize = TextRenderer.MeasureText(radioButton.Text, radioButton.Font,
                new Size(maxWidthOfText, 0), TextFormatFlags.WordBreak);

            if (radioButton.Padding.Size != Size.Empty)
                multilineTextSize += radioButton.Padding.Size;

            var radiobuttonSuggestedSize = new Size(maximumWidth, (multilineTextSize.Height + radioChromeHeight));

            // Check if textSize height greater than original height and if so size up prefered size.
            radioButton.Size = radiobuttonSuggestedSize;
        }

        /// <summary>
        /// Makes a single line radiobutton autoellipsize
        /// </summary>
        public static void AutosizeSinglelineRadiobutton(this RadioButton radioButton, int maximumWidth)
        {
            if (radioButton == null)
                throw new ArgumentNullException("radioButton");

            if (maximumWidth <= 0)
                throw new ArgumentOutOfRangeException("maximumWidth");

            radioButton.AutoSize = true;
            radioButton.AutoEllipsis = false;

            // abort if no resizing required
            if (radioButton.PreferredSize.Width <= maximumWidth)
                return;

            var radiobuttonSuggestedSize = new Size(maximumWidth, radioButton.PreferredSize.Height);

            // Check if textSize height greater than original height and if so size up prefered size.
            radioButton.AutoSize = false;
            radioButton.AutoEllipsis = true;
            radioButton.Size = radiobuttonSuggestedSize;
        }

        /// <summary>
        /// Makes a single line normal mode checkbox autoellipsize
        /// </summary>
        /// <param name="checkBox"></param>
        /// <param name="maximumWidth"></param>
        public static void AutosizeSinglelineCheckbox(this CheckBox checkBox, int maximumWidth)
        {
            if (checkBox == null)
                throw new ArgumentNullException("checkBox");

            if (maximumWidth <= 0)
                throw new ArgumentOutOfRangeException("maximumWidth");

            // handle button style check boxes
            if (checkBox.Appearance != Appearance.Normal)
                return;

            checkBox.AutoSize = true;
            checkBox.AutoEllipsis = false;

            // abort if no resizing required
            if (checkBox.PreferredSize.Width <= maximumWidth)
                return;

            var checkboxSuggestedSize = new Size(maximumWidth, checkBox.PreferredSize.Height);

            // Check if textSize height greater than original height and if so size up prefered size.
            checkBox.AutoSize = false;
            checkBox.AutoEllipsis = true;
            checkBox.Size = checkboxSuggestedSize;
        }

        /// <summary>
        /// Makes a single line button style checkbox autoellipsize to a fixed width
        /// </summary>
        public static void AutosizeSinglelineCheckboxButtonFixedWidth(this CheckBox checkBox, int fixedWidth)
        {
            if (checkBox == null)
                throw new ArgumentNullException("checkBox");

            if (fixedWidth <= 0)
                throw new ArgumentOutOfRangeException("fixedWidth");

            if (checkBox.Appearance == Appearance.Normal)
                return;

            // AutoSize is switched on and then off so the control first takes its automatic size.
            // Only the width is then overridden, and the height from that automatic pass is kept.
            checkBox.AutoSize = true;
            checkBox.AutoSize = false;
            checkBox.Width = fixedWidth;
            checkBox.AutoEllipsis = true;
        }

        /// <summary>
        /// Makes a single line button style checkbox autoellipsize.
        /// </summary>
        /// <param name="adjustHeight"></param>
        public static void AutosizeSinglelineCheckboxButton(this CheckBox checkBox, int maximumWidth, bool adjustHeight = false)
        {
            if (checkBox == null)
                throw new ArgumentNullException("checkBox");

            if (maximumWidth <= 0)
                throw new ArgumentOutOfRangeException("maximumWidth");

            // Only button-style check boxes are handled here. Normal check boxes return without
            // change.
            if (checkBox.Appearance == Appearance.Normal)
                return;

            // already autosized
            if (checkBox.AutoSize)
                return;

            var checkboxTextSize = TextRenderer.MeasureText(checkBox.Text, checkBox.Font);

            if (checkBox.Padding.Size != Size.Empty)
                checkboxTextSize += checkBox.Padding.Size;

            // The required width is the single-line text plus padding plus button chrome. It is
            // clamped to maximumWidth below, and ellipsis is turned on exactly when clamping cut
            // it.
            int reqWidth = checkboxTextSize.Width + ButtonChromeWidth;

            if (adjustHeight)
            {
                checkBox.Size = new Size(Math.Min(reqWidth, maximumWidth), checkboxTextSize.Height + ButtonChromeHeight);
            }
            else
            {
                checkBox.Width = Math.Min(reqWidth, maximumWidth);
            }
            checkBox.AutoEllipsis = reqWidth > maximumWidth;
        }

        /// <summary>
        /// Makes a single line button autoellipsize. 
        /// </summary>
        public static void AutosizeSinglelineButton(this Button button, int maximumWidth, int minimumWidth = 0, bool adjustHeight = false)
        {
            if (button == null)
                throw new ArgumentNullException("button");

            if (maximumWidth <= 0)
                throw new ArgumentOutOfRangeException("maximumWidth");

            // already autosized
            if (button.AutoSize)
                return;

            Size buttonSize = TextRenderer.MeasureText(button.Text, button.Font);

            // handle cases where there are images on buttons
            if (button.Image != null)
            {
                if (string.IsNullOrEmpty(button.Text) && buttonSize.Height < button.Image.Height)
                {
                    buttonSize.Height = button.Image.Height;
                }
                buttonSize.Width += button.Image.Width;
                // The image-to-text gap applies only when there is text next to the image.
                if (!string.IsNullOrEmpty(button.Text))
                {
                    if (button.TextImageRelation == TextImageRelation.ImageBeforeText ||
                        button.TextImageRelation == TextImageRelation.TextBeforeImage)
                        buttonSize.Width += ButtonImageTextInsertWidth;
                }
            }

            // get padding and convert to total size
            if (button.Padding.Size != Size.Empty)
                buttonSize += button.Padding.Size;

            int reqWidth = buttonSize.Width + ButtonChromeWidth;
            int width = 0;

            // ensure width/size is within parameters
            if (minimumWidth > 0)
            {
                // The minimum wins over the maximum if the two conflict, because Max is applied
                // last.
                width = Math.Max(minimumWidth, Math.Min(reqWidth, maximumWidth));
            }
            else
            {
                width = Math.Min(reqWidth, maximumWidth);
            }

            // can adjust both size and width if necessary (or just width if need be)
            if (adjustHeight)
            {
                int height = buttonSize.Height + ButtonChromeHeight;
                button.Size = new Size(width, height);
            }
            else
            {
                button.Width = width;
            }

            // Ellipsis is tied to whether the full content was cut by maximumWidth. A button that
            // fits gets it switched off.
            button.AutoEllipsis = reqWidth > maximumWidth;
        }

        /// <summary>
        /// Gets the largest height required among a set of multiline radiobuttons
        /// </summary>
        public static int GetMultilineRadioButtonMaxHeight(RadioButton[] radioButtons, int maximumWidth)
        {
            if (radioButtons == null)
                throw new ArgumentNullException("radioButtons");

            if (radioButtons.Length == 0)
                throw new ArgumentOutOfRangeException("radioButtons");

            int maxHeight = 0;
            for (int i = 0; i < radioButtons.Length; i++)
            {
                RadioButton radioButton = radioButtons[i];

                // Measure text size based on new maxWidth
                var multilineTextSize = TextRenderer.MeasureText(radioButton.Text, radioButton.Font,
                    new Size(maximumWidth - RadioButtonGlyphWidth - radioButton.Padding.Horizontal, 0), TextFormatFlags.WordBreak);

                if (radioButton.Padding.Vertical > 0)
                    multilineTextSize.Height = multilineTextSize.Height + radioButton.Padding.Vertical;

                // The difference between Height and ClientSize.Height is the control's border
                // height. A further fixed amount is added on top of that.
                int requiredHeight = multilineTextSize.Height + (radioButton.Height - radioButton.ClientSize.Height) +
                                     CheckboxMagicHeightValue;

                if (requiredHeight > maxHeight)
                    maxHeight = requiredHeight;
            }

            return maxHeight;
        }

        /// <summary>
        /// Gets the size required to completely show the largest content of a set of singleline buttons.
        /// </summary>
        public static Size GetSinglelineButtonsMaxRequiredSize(Button[] buttons)
        {
            if (buttons == null)
                throw new ArgumentNullException("buttons");

            if (buttons.Length == 0)
                throw new ArgumentOutOfRangeException("buttons");

            int maxWidth = 0;
            int maxHeight = 0;

            for (int i = 0; i < buttons.Length; i++)
            {
                Button button = buttons[i];
                Size buttonSize = TextRenderer.MeasureText(button.Text, button.Font);

                // handle cases where there are images on buttons
                if (button.Image != null)
                {
                    if (string.IsNullOrEmpty(button.Text) && buttonSize.Height < button.Image.Height)
                    {
                        buttonSize.Height = button.Image.Height;
                    }
                    buttonSize.Width += button.Image.Width;

                    if (button.TextImageRelation == TextImageRelation.ImageBeforeText ||
                        button.TextImageRelation == TextImageRelation.TextBeforeImage)
                        buttonSize.Width += ButtonImageTextInsertWidth;
                }

                // get padding and convert to total size
                if (button.Padding.Size != Size.Empty)
                    buttonSize += button.Padding.Size;

                maxWidth = Math.Max(maxWidth, buttonSize.Width);
                maxHeight = Math.Max(maxHeight, buttonSize.Height);
            }

            // Chrome is added once to the largest content width and height, which need not come
            // from the same button.
            return new Size(maxWidth + ButtonChromeWidth, maxHeight + ButtonChromeHeight);
        }

        /// <summary>
        /// Resizes a button to show its multiline text
        /// </summary>
        public static void AutosizeMultilineButton(this Button button, int width)
        {
            if (button == null)
                throw new ArgumentNullException("button");

            if (width <= 0)
                throw new ArgumentOutOfRangeException("width");

            // cannot resizing an autosized button
            if (button.AutoSize)
                return;

            Size buttonSize = TextRenderer.MeasureText(button.Text, button.Font);

            // handle cases where there are images on buttons
            if (button.Image != null)
            {
                if (string.IsNullOrEmpty(button.Text) && buttonSize.Height < button.Image.Height)
                {
                    buttonSize.Height = button.Image.Height;
                }
                buttonSize.Width += button.Image.Width;

                if (button.TextImageRelation == TextImageRelation.ImageBeforeText ||
                    button.TextImageRelation == TextImageRelation.TextBeforeImage)
                    buttonSize.Width += ButtonImageTextInsertWidth;
            }

            // get padding and convert to total size
            if (button.Padding.Size != Size.Empty)
                buttonSize += button.Padding.Size;

            // take a shortcut if button exceeds single line length
            if (buttonSize.Width + ButtonChromeWidth <= width)
            {
                // When the text fits on one line, the width is still the requested width and only
                // the height adapts.
                button.Size = new Size(width, buttonSize.Height + ButtonChromeHeight);
            }
            else
            {
                int maxWidth = width - ButtonChromeWidth;

                // handle padding
                if (button.Padding.Size != Size.Empty)
                    maxWidth -= button.Padding.Horizontal;

                // handle cases where there are images on buttons
                if (button.Image != null)
                {
                    maxWidth -= button.Image.Width;

                    if (button.TextImageRelation == TextImageRelation.ImageBeforeText ||
                        button.TextImageRelation == TextImageRelation.TextBeforeImage)
                        maxWidth -= ButtonImageTextInsertWidth;
                }

                // Measure text size based on new maxWidth
                Size multilineTextSize = TextRenderer.MeasureText(button.Text, button.Font,
                    new Size(maxWidth, 0), TextFormatFlags.WordBreak);

                if (button.Image != null && string.IsNullOrEmpty(button.Text) &&
                    multilineTextSize.Height < button.Image.Height)
                {
                    multilineTextSize.Height = button.Image.Height;
                }

                // The wrapped height plus chrome. The button's width is always the width passed
                // in.
                button.Size = new Size(width, multilineTextSize.Height + ButtonChromeHeight);
            }
        }

        /// <summary>
        /// Autosizes multiple buttons to show its multiline text.  These buttons will be uniform,
        /// having their Height adjusted to the tallest of all of the buttons.
        /// </summary>
        public static void AutosizeMultilineButtonsSameSize(IReadOnlyList<Button> buttons, int width)
        {
            if (buttons == null)
                throw new ArgumentNullException("buttons");

            if (buttons.Count == 0)
                throw new ArgumentOutOfRangeException("buttons");

            if (width <= 0)
                throw new ArgumentOutOfRangeException("width");

            Size[] buttonSizes = new Size[buttons.Count];
            for (int i = 0; i < buttons.Count; i++)
            {
                Button button = buttons[i];

                Size buttonSize = TextRenderer.MeasureText(button.Text, button.Font);

                // handle cases where there are images on buttons
                if (button.Image != null)
                {
                    if (string.IsNullOrEmpty(button.Text) && buttonSize.Height < button.Image.Height)
                    {
                        buttonSize.Height = button.Image.Height;
                    }
                    buttonSize.Width += button.Image.Width;

                    if (button.TextImageRelation == TextImageRelation.ImageBeforeText ||
                        button.TextImageRelation == TextImageRelation.TextBeforeImage)
                        buttonSize.Width += ButtonImageTextInsertWidth;
                }

                // get padding and convert to total size
                if (button.Padding.Size != Size.Empty)
                    buttonSize += button.Padding.Size;

                // take a shortcut if button exceeds single line length
                if (buttonSize.Width + ButtonChromeWidth <= width)
                {
                    // The heights stored here exclude chrome. It is added once at the end when the
                    // shared height is taken.
                    buttonSizes[i] = new Size(width, buttonSize.Height);
                }
                else
                {
                    int maxWidth = width - ButtonChromeWidth;

                    // handle padding
                    if (button.Padding.Size != Size.Empty)
                        maxWidth -= button.Padding.Horizontal;

                    // handle cases where there are images on buttons
                    if (button.Image != null)
                    {
                        maxWidth -= button.Image.Width;

                        if (button.TextImageRelation == TextImageRelation.ImageBeforeText ||
                            button.TextImageRelation == TextImageRelation.TextBeforeImage)
                            maxWidth -= ButtonImageTextInsertWidth;
                    }

                    // Measure text size based on new maxWidth
                    Size multilineTextSize = TextRenderer.MeasureText(button.Text, button.Font,
                        new Size(maxWidth, 0), TextFormatFlags.WordBreak);

                    if (button.Image != null && string.IsNullOrEmpty(button.Text) &&
                        multilineTextSize.Height < button.Image.Height)
                    {
                        multilineTextSize.Height = button.Image.Height;
                    }

                    buttonSizes[i] = new Size(width, multilineTextSize.Height);
                }
            }

            // Every button gets the requested width and the tallest wrapped height. Short-text
            // buttons therefore grow to match the tallest.
            int maxHeight = buttonSizes.Select(size => size.Height).Max() + ButtonChromeHeight;

            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].Size = new Size(width, maxHeight);
            }
        }

        /// <summary>
        /// Resizes multiple singleline buttons so they have the same width, using the max width of the set of buttons.
        /// </summary>
        /// <param name="buttons">The set of buttons to autosize.  The container for these buttons must have a valid ClientSize width.</param>
        /// <param name="minimumWidth">The width to reach of the largest button content size is narrower than width.</param>
        /// <param name="maximumWidth">The max width possible for each button.</param>
        /// <param name="adjustHeight">
        /// If TRUE, then the Height of the buttons are also adjusted to their content height.
        /// If the element</param>
        public static void AutosizeSinglelineButtonsSameWidth(IReadOnlyList<Button> buttons, int maximumWidth, int minimumWidth = 0,
            bool adjustHeight = false, bool sameHeight = false)
        {
            if (buttons == null)
                throw new ArgumentNullException("buttons");

            if (buttons.Count == 0)
                throw new ArgumentOutOfRangeException("buttons");

            if (maximumWidth <= 0)
                throw new ArgumentOutOfRangeException("maximumWidth");

            Size[] buttonSizes = new Size[buttons.Count];
            for (int i = 0; i < buttons.Count; i++)
            {
                Button button = buttons[i];

                Size buttonSize = TextRenderer.MeasureText(button.Text, button.Font);

                // handle cases where there are images on buttons
                if (button.Image != null)
                {
                    if (string.IsNullOrEmpty(button.Text) && buttonSize.Height < button.Image.Height)
                    {
                        buttonSize.Height = button.Image.Height;
                    }
                    buttonSize.Width += button.Image.Width;
                    if (button.TextImageRelation == TextImageRelation.ImageBeforeText ||
                        button.TextImageRelation == TextImageRelation.TextBeforeImage)
                        buttonSize.Width += ButtonImageTextInsertWidth;
                }

                // get padding and convert to total size
                if (button.Padding.Size != Size.Empty)
                    buttonSize += button.Padding.Size;

                buttonSizes[i] = buttonSize;
            }

            // The shared width is taken from the widest content among all buttons, plus chrome.
            int buttonMaxWidth = buttonSizes.Select(size => size.Width).Max();
            buttonMaxWidth += ButtonChromeWidth;

            // Get the minimum width required for the largest button;
            int combinedWidth = buttonMaxWidth;

            // if all buttons are < than the minimum width, then make this the combined width
            if (minimumWidth > 0)
            {
                // A positive minimum widens narrow buttons. The maximum cap below still wins if
                // the minimum exceeds it.
                if (minimumWidth > combinedWidth)
                    combinedWidth = minimumWidth;
            }

            // don't let combined width go over max width
            combinedWidth = Math.Min(combinedWidth, maximumWidth);

            // Adjust the heights of all buttons to the max height if specified
            int maxHeight = 0;
            // A shared height applies only when both flags are set. A maxHeight of 0 below means
            // each button gets its own content height.
            if (adjustHeight && sameHeight)
            {
                maxHeight = buttonSizes.Select(size => size.Height).Max() + ButtonChromeHeight;
            }

            for (int i = 0; i < buttons.Count; i++)
            {
                if (adjustHeight)
                {
                    // set the height to max/adjusted height so will all be same height.
                    int height = maxHeight > 0 ? maxHeight : buttonSizes[i].Height + ButtonChromeHeight;
                    buttons[i].Size = new Size(combinedWidth, height);
                }
                else
                {
                    buttons[i].Width = combinedWidth;
                }

                // Every button in the set gets the same ellipsis setting, based on whether the
                // widest content was cut by the shared width.
                buttons[i].AutoEllipsis = buttonMaxWidth > combinedWidth;
            }
        }

        /// <summary>
        /// Autosizes a row of singleline buttons: with makeSameWidth they share the widest one's
        /// width (and, with calculateHeight, the tallest one's height), otherwise each is sized alone.
        /// </summary>
        public static void AutosizeSinglelineButtonsSameWidth(this IEnumerable<Button> buttons, int maxWidth, int minWidth = 0,
            bool calculateHeight = false, bool makeSameWidth = true)
        {
            if (makeSameWidth)
            {
                AutosizeSinglelineButtonsSameWidth(buttons.ToList(), maxWidth, minWidth, calculateHeight, calculateHeight);
                return;
            }
            foreach (var button in buttons)
            {
                button.AutosizeSinglelineButton(maxWidth, minWidth, calculateHeight);
            }
        }

        /// <summary>
        /// Resizes dialogue buttons along a horizontal line.
        /// </summary>
        /// <param name="buttons">The row of buttons</param>
        /// <param name="container">The button's container control</param>
        /// <param name="distance">extra distance from the container's edge</param>
        /// <param name="preferredWidth">This is the width that the buttons will be adjusted to IF they meet the following criteria:
        /// (a) All buttons will fit next to each other at the defined width after adjusting
        /// (b) They - at this width - do not exceed the width of the container.</param>
        /// <param name="adjustHeight">if TRUE, then the height of the buttons that are the same width will also be adjusted.</param>
        public static void ResizeAndAlignHorizontalDialogueButtons(this IReadOnlyList<Button> buttons, Control container, int distance = 0,
            int preferredWidth = 0, bool adjustHeight = false)
        {
            if (buttons == null)
                throw new ArgumentNullException("buttons");

            if (buttons.Count == 0)
                throw new ArgumentOutOfRangeException("buttons");

            if (container == null)
                throw new ArgumentOutOfRangeException("container");

            Size[] buttonSizes = new Size[buttons.Count];
            for (int i = 0; i < buttons.Count; i++)
            {
                Button button = buttons[i];
                Size buttonSize = TextRenderer.MeasureText(button.Text, button.Font);

                // handle cases where there are images on buttons
                if (button.Image != null)
                {
                    if (string.IsNullOrEmpty(button.Text) && buttonSize.Height < button.Image.Height)
                    {
                        buttonSize.Height = button.Image.Height;
                    }
                    buttonSize.Width += button.Image.Width;

                    if (button.TextImageRelation == TextImageRelation.ImageBeforeText ||
                        button.TextImageRelation == TextImageRelation.TextBeforeImage)
                        buttonSize.Width += ButtonImageTextInsertWidth;
                }

                // get padding and convert to total size
                if (button.Padding.Size != Size.Empty)
                    buttonSize += button.Padding.Size;

                buttonSizes[i] = buttonSize;
            }

            int maximumButtonWidth = buttonSizes.Select(size => size.Width).Max();
            maximumButtonWidth += ButtonChromeWidth;

            // Get the maximum height required of all the buttons
            int buttonHeight = buttonSizes.Select(size => size.Height).Max() + ButtonChromeHeight;

            // This is the total width available to the row after both paddings and the extra
            // distance. It is used only as a budget to compare summed button widths against, never
            // as a coordinate.
            int containerRightBorder = container.ClientSize.Width - container.Padding.Left - container.Padding.Right - distance;

            // This is the width the row needs if every button takes the widest button's content
            // width, with each button's horizontal margins counted separately.
            int requiredSameWidthWidth = buttons.Sum(button => button.Margin.Horizontal + maximumButtonWidth);

            // handle the case wherein a preferred width was provided, and its size can fit horizontally.
            bool usePreferredWidth = maximumButtonWidth < preferredWidth;
            int totalWidthUsingPreferredWidth = 0;
            if (usePreferredWidth)
            {
                totalWidthUsingPreferredWidth = buttons.Sum(button => button.Margin.Horizontal + preferredWidth);
            }

            // This is the x coordinate of the right edge that the row is packed against. It moves
            // left as each button is placed.
            int currentRightAlign = container.ClientSize.Width - container.Padding.Right - distance; // OK button is placed against the right padding edge

            // The strategies are tried in order: preferred width, then the widest content width
            // for all, then each button at its own content width, then an equal split. The first
            // one whose total fits the budget wins.
            if (usePreferredWidth && totalWidthUsingPreferredWidth <= containerRightBorder)
            {
                // Buttons are placed from last to first, so the last item in the list sits against
                // the right edge and list order is kept left to right.
                for (int i = (buttons.Count - 1); i >= 0; i--)
                {
                    Button button = buttons[i];
                    if (adjustHeight)
                    {
                        button.Size = new Size(preferredWidth, buttonHeight);
                    }
                    else
                    {
                        button.Width = preferredWidth;
                    }

                    button.Width = preferredWidth;

                    button.Left = currentRightAlign - button.Margin.Right - preferredWidth;

                    // The next button's right margin plus this button's left margin separate
                    // adjacent buttons.
                    currentRightAlign = button.Left - button.Margin.Left;
                }
                return;
            }

            // If all of the buttons are the same width - eg., if OK / Cancel
            if (requiredSameWidthWidth <= containerRightBorder)
            {
                // just adjust - dont need to change their widths
                for (int i = (buttons.Count - 1); i >= 0; i--)
                {
                    Button button = buttons[i];
                    if (adjustHeight)
                    {
                        button.Size = new Size(maximumButtonWidth, buttonHeight);
                    }
                    else
                    {
                        button.Width = maximumButtonWidth;
                    }

                    button.Left = currentRightAlign - button.Margin.Right - maximumButtonWidth;

                    currentRightAlign = button.Left - button.Margin.Left;
                }
                return;
            }

            // Fit to the content.
            int requiredWidthContentOnly = buttons.Select((button, buttonIndex) =>
                button.Margin.Left + button.Margin.Right + buttonSizes[buttonIndex].Width +
                ControlLayoutHelpers.ButtonChromeWidth).Sum();

            if (requiredWidthContentOnly <= containerRightBorder)
            {
                for (int i = (buttons.Count - 1); i >= 0; i--)
                {
                    Button button = buttons[i];
                    if (adjustHeight)
                    {
                        button.Size = new Size(buttonSizes[i].Width + ControlLayoutHelpers.ButtonChromeWidth, buttonHeight);
                    }
                    else
                    {
                        button.Width = buttonSizes[i].Width + ControlLayoutHelpers.ButtonChromeWidth;
                    }

                    button.Left = currentRightAlign - button.Margin.Right - button.Width;

                    currentRightAlign = button.Left - button.Margin.Left;
                }
                return;
            }

            // If all that fails, just bloody equalize the widths and call it good
            int equalButtonWidth = containerRightBorder / buttons.Count;

            for (int i = (buttons.Count - 1); i >= 0; i--)
            {
                Button button = buttons[i];
                if (adjustHeight)
                    button.Size = new Size(equalButtonWidth - button.Margin.Left - button.Margin.Right, buttonHeight);
                else
                    button.Width = equalButtonWidth - button.Margin.Left - button.Margin.Right;

                button.Left = currentRightAlign - button.Margin.Right - button.Width;
                button.AutoEllipsis = true;

                currentRightAlign = button.Left - button.Margin.Left;
            }
        }

        /// <summary>
        /// Adjusts a group of controls in a sequence accounting for margins
        /// </summary>
        public static void ArrangeControlsInColumn(IReadOnlyList<Control> controls)
        {
            // Fewer than two controls need no arranging. The first control is the anchor, and its
            // Left is applied to every later one.
            if (controls == null || controls.Count <= 1 || controls[0] == null)
                return;

            for (int i = 1; i < controls.Count; i++)
            {
                Control control = controls[i];
                if (control != null)
                    control.Location = new Point(controls[0].Left,
                        controls[i - 1].Bottom + controls[i - 1].Margin.Bottom + control.Margin.Top);
            }
        }

        /// <summary>
        /// Used for laying out control in side-by-side rows, top left to bottom right.
        /// </summary>
        public static void PositionNextControlInRow(Control control, Control prevControlInRow, int containerRightExtent, int nextRowLeft)
        {
            if (control == null)
                throw new ArgumentNullException("control");

            if (prevControlInRow == null)
                throw new ArgumentNullException("prevControlInRow");

            // The control stays on the current row if the room left after the previous control and
            // both facing margins is at least its width. Otherwise it starts a new row at
            // nextRowLeft below the previous control.
            if ((containerRightExtent - (prevControlInRow.Right + prevControlInRow.Margin.Right + control.Margin.Left))
                >= control.Width)
            {
                control.Location = new Point((prevControlInRow.Right + prevControlInRow.Margin.Right + control.Margin.Left),
                    prevControlInRow.Top);
            }
            else
            {
                control.Location = new Point(nextRowLeft,
                    prevControlInRow.Bottom + prevControlInRow.Margin.Bottom + control.Margin.Top);
            }
        }

        public static void ArrangeLabelledControlsRow(IReadOnlyList<Control> controls, int controlTop, int availableWidth,
            int leftMostControlLeft)
        {
            if (controls == null)
                throw new ArgumentNullException("controls");

            if (controls.Count == 0)
                throw new ArgumentOutOfRangeException("controls");

            // Controls are consumed as (label, editor) pairs, so an odd count would leave a label
            // without an editor and fail at controls[i + 1].
            if (controls.Count % 2 == 1)
                throw new ArgumentException("Number of controls must be even");

            if (availableWidth <= 0)
                throw new ArgumentOutOfRangeException("availableWidth");

            // Pairs are laid out as label then editor, so each pair gets two equal slots. For
            // example, with availableWidth 600 and 4 controls, equalWidth is 150 and editWidth is
            // 300. Both values are rounded from a float, so they can drift by a pixel.
            int equalWidth = Convert.ToInt32(availableWidth / (float)controls.Count);
            int editWidth = Convert.ToInt32((availableWidth / (float)controls.Count) * 2);
            // The last pair takes whatever width is left after the other pairs, which absorbs the
            // rounding drift. For example, with availableWidth 500 and 6 controls, editWidth is
            // 167 and the final pair gets 500 - 167 * 2 = 166. With a single pair it simply gets
            // editWidth.
            int finalEditWidth = controls.Count > 2 ? (availableWidth - (editWidth * ((controls.Count / 2) - 1))) : editWidth;
            for (int i = 0; i < controls.Count; i += 2)
            {
                Control label = controls[i];
                Control editor = controls[i + 1];
                int left;
                if (i == 0)
                {
                    left = leftMostControlLeft;
                }
                else
                {
                    // starts at multiples of equalwidth
                    left = leftMostControlLeft + (equalWidth * i) + label.Margin.Left;
                }
                int labelledControlWidth = (i + 2) == controls.Count ? finalEditWidth : editWidth;

                // Handle case where width of the label is larger than will be given by EqualWidth.
                SetMaximumWidth(label, equalWidth);
                // The editor gets what is left of its pair after the label, the label's right
                // margin and the editor's own horizontal margins. A label close to the pair width
                // can leave the editor with a very small or negative width.
                editor.Width = labelledControlWidth - label.Width - label.Margin.Right - editor.Margin.Left - editor.Margin.Right;

                // The label sits 2 pixels below controlTop while the editor sits exactly at
                // controlTop.
                label.Location = new Point(left, controlTop + 2);
                editor.Location = new Point(left + label.Width + label.Margin.Right + editor.Margin.Left, controlTop);
            }
        }

        /// <summary>
        /// Positions the labeled control so it sits next to the label, and then resizes the label to take up the
        /// remaining space next to it.  Call this function when the control is a certain known width.
        /// </summary>
        public static void LayoutLabeledControlPair(Label label, Control labeledControl, int maximumWidth)
        {
            if (label == null)
                throw new ArgumentNullException("label");

            if (labeledControl == null)
                throw new ArgumentNullException("labeledControl");

            if (maximumWidth <= 0)
                throw new ArgumentOutOfRangeException("maximumWidth");

            // abort
            if (!label.AutoSize)
                return;

            // The label gets what remains of maximumWidth after the control, the control's margins
            // and the label's right margin.
            var maximumLabelWidth =
                (maximumWidth - labeledControl.Width - labeledControl.Margin.Left - labeledControl.Margin.Right -
                 label.Margin.Right);

            // Resize the label so it also acts as a first line indent
            label.MaximumSize = new Size(maximumLabelWidth, 0);

            // Set leftmost control flush with the right after the label
            labeledControl.Left = label.Right + label.Margin.Right + labeledControl.Margin.Left;
        }

        /// <summary>
        /// Makes a control at most equal to availableWidth
        /// </summary>
        public static void SetMaximumWidth(this Control control, int availableWidth)
        {
            if (control == null)
                return;
            // Margins are taken off so the control plus its margins fits availableWidth. A height
            // of 0 leaves the height unlimited.
            control.MaximumSize = new Size((availableWidth - control.Margin.Left - control.Margin.Right), 0);
        }

        /// <summary>
        /// Attaches the right edge of a control to the available width
        /// </summary>
        public static void SetMaximumWidthInsideContainer(this Control control, Control container, int extraMargin = 0)
        {
            if (control == null || container == null)
                return;
            // The cap lets the right edge reach the container's padded right edge, measured from
            // the control's current Left.
            control.MaximumSize = new Size((container.ClientSize.Width - container.Padding.Right - control.Left - control.Margin.Right - extraMargin), 0);
        }

        /// <summary>
        /// Attaches the right edge of a control to the available width
        /// </summary>
        public static void SetMaximumWidthForContainerClientWidth(this Control control, Control container, int containerWidth, int extraMargin = 0)
        {
            if (control == null || container == null)
                return;
            // This is the same as SetMaximumWidthInsideContainer, but it uses the caller's width
            // instead of the container's current client width. It is meant for containers whose
            // ClientSize is not yet final.
            control.MaximumSize = new Size((containerWidth - container.Padding.Right - control.Left
                                            - control.Margin.Right - extraMargin), 0);
        }
        #endregion

        // ReSharper disable InconsistentNaming
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern bool GetWindowRect(IntPtr hwnd, [In, Out] ref RECT rectangle);

        /// <summary>
        /// The field order left, top, right, bottom matches the native rectangle layout that
        /// GetWindowRect fills in, so the fields must not be reordered.
        /// </summary>
        private struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }
        // ReSharper restore InconsistentNaming
    }
}
