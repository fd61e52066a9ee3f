using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Word = Microsoft.Office.Interop.Word;


namespace JaldeNia.UI
{
    /// <summary>
    /// A ComboBox for selecting the type of the underline format.
    /// </summary>
    internal class UnderlineStyleComboBox : ComboBox
    {
        private bool _isInitialized;
        private string _nullItemText;
        

        /// <summary>
        /// Initializes a new instance of the <see cref="UnderlineStyleComboBox" /> class.
        /// </summary>
        public UnderlineStyleComboBox()
        {
            // set properties
            DropDownStyle = ComboBoxStyle.DropDownList;
            // Fixed owner draw is required so OnDrawItem renders the line samples; all items share
            // ItemHeight, which the drawing helpers rely on to fit thickness.
            DrawMode = DrawMode.OwnerDrawFixed;
            // set the draw event handler
            DrawItem += OnDrawItem;
        }


        /// <summary>
        /// Initializes the items of the combo box and selects the first item if no item is selected.
        /// This method should be called within the form's OnShown method.
        /// </summary>
        public void InitializeItems()
        {
            // Makes repeated calls harmless; without it items would be added twice.
            if (_isInitialized) return;

            // NullItemText must be set before this call, since the null item is only added when
            // the text is non-empty at that moment.
            AddItems();
            // Selects the null item when present, otherwise the "None" entry.
            SelectedIndex = 0;

            _isInitialized = true;
        }


        /// <summary>
        /// Gets or sets the formatting type associated with the currently selected item.
        /// </summary>
        public UnderlineStyleComboBoxItem SelectedItem
        {
            // Hides the base property; the cast throws if an item of another type was added to
            // Items.
            get { return (UnderlineStyleComboBoxItem)base.SelectedItem; }
            set { base.SelectedItem = value; }
        }


        /// <summary>
        /// The text displayed for the not selected item.
        /// </summary>
        /// <value>A string representing the not selected item.</value>
        [Description("Text of the (not selected) item")]
        [Category("Appearance")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string NullItemText
        {
            get { return _nullItemText ?? string.Empty; }
            set
            {
                if (value != _nullItemText)
                {
                    // Null is stored as an empty string, so the getter never returns null.
                    _nullItemText = value ?? string.Empty;
                    // Repaints so a visible null item shows the new text; changing it after
                    // InitializeItems does not add or remove the null item.
                    Refresh();
                }
            }
        }


        /// <summary>
        /// Initializes the items of the combo box.
        /// </summary>
        private void AddItems()
        {
            // The null item appears first so it becomes the default selection.
            if (!string.IsNullOrEmpty(_nullItemText))
            {
                Items.Add(new UnderlineStyleComboBoxItem(true));
            }

            Items.Add(new UnderlineStyleComboBoxItem(Word.WdUnderline.wdUnderlineNone, MinoVel.Properties.Resources._UnderlineStyleCombo_None));
            Items.Add(new UnderlineStyleComboBoxItem(Word.WdUnderline.wdUnderlineWords, MinoVel.Properties.Resources._UnderlineStyleCombo_WordsOnly));
            Items.Add(new UnderlineStyleComboBoxItem(Word.WdUnderline.wdUnderlineSingle));
            Items.Add(new UnderlineStyleComboBoxItem(Word.WdUnderline.wdUnderlineDouble));
            Items.Add(new UnderlineStyleComboBoxItem(Word.WdUnderline.wdUnderlineThick));
            Items.Add(new UnderlineStyleComboBoxItem(Word.WdUnderline.wdUnderlineDotted));
            Items.Add(new UnderlineStyleComboBoxItem(Word.WdUnderline.wdUnderlineDottedHeavy));
            Items.Add(new UnderlineStyleComboBoxItem(Word.WdUnderline.wdUnderlineDash));
            Items.Add(new UnderlineStyleComboBoxItem(Word.WdUnderline.wdUnderlineDashHeavy));
            Items.Add(new UnderlineStyleComboBoxItem(Word.WdUnderline.wdUnderlineDashLong));
            Items.Add(new UnderlineStyleComboBoxItem(Word.WdUnderline.wdUnderlineDashLongHeavy));
            Items.Add(new UnderlineStyleComboBoxItem(Word.WdUnderline.wdUnderlineDotDash));
            Items.Add(new UnderlineStyleComboBoxItem(Word.WdUnderline.wdUnderlineDotDashHeavy));
            Items.Add(new UnderlineStyleComboBoxItem(Word.WdUnderline.wdUnderlineDotDotDash));
            Items.Add(new UnderlineStyleComboBoxItem(Word.WdUnderline.wdUnderlineDotDotDashHeavy));
            Items.Add(new UnderlineStyleComboBoxItem(Word.WdUnderline.wdUnderlineWavy));
            Items.Add(new UnderlineStyleComboBoxItem(Word.WdUnderline.wdUnderlineWavyHeavy));
            Items.Add(new UnderlineStyleComboBoxItem(Word.WdUnderline.wdUnderlineWavyDouble));
        }


        #region OnDrawItem Method

        /// <summary>
        /// Renders the look of the region under the items using an owner drawn approach
        /// </summary>
        protected void OnDrawItem(object sender, DrawItemEventArgs e)
        {
            // Windows Forms raises DrawItem with Index -1 when the edit portion has no item; that
            // case draws nothing, not even the background.
            if ((e.Index < 0) || (Items.Count <= e.Index))
                return;

            // Items of any other type are skipped without drawing a background.
            UnderlineStyleComboBoxItem underlineStyleItem = Items[e.Index] as UnderlineStyleComboBoxItem;
            if (underlineStyleItem == null)
                return;

            e.DrawBackground();
            // A null item with an empty NullItemText shows only the background.
            if (underlineStyleItem.IsNullItem)
            {
                if (!string.IsNullOrEmpty(NullItemText))
                {
                    DrawItemText(NullItemText, e);
                }
            }
            else
            {
                switch (underlineStyleItem.UnderlineStyle)
                {
                    // These two styles have no line sample, so their resource text is drawn
                    // instead.
                    case Word.WdUnderline.wdUnderlineNone:
                    case Word.WdUnderline.wdUnderlineWords:
                        DrawItemText(underlineStyleItem.Text, e);
                        break;

                    case Word.WdUnderline.wdUnderlineSingle:
                        DrawSimpleLine(e.Graphics, e.Bounds, DashStyle.Solid, e.ForeColor, 1);
                        break;

                    case Word.WdUnderline.wdUnderlineDouble:
                        DrawDoubleLine(e.Graphics, e.Bounds, DashStyle.Solid, e.ForeColor, 1);
                        break;

                    case Word.WdUnderline.wdUnderlineThick:
                        DrawSimpleLine(e.Graphics, e.Bounds, DashStyle.Solid, e.ForeColor, 2);
                        break;

                    case Word.WdUnderline.wdUnderlineDotted:
                        DrawCustomLine(e.Graphics, e.Bounds, 0, 0, new float[] {2.0F, 2.0F}, e.ForeColor, 1);
                        break;

                    case Word.WdUnderline.wdUnderlineDottedHeavy:
                        DrawSimpleLine(e.Graphics, e.Bounds, DashStyle.Dot, e.ForeColor, 2);
                        break;

                    case Word.WdUnderline.wdUnderlineDash:
                        DrawCustomLine(e.Graphics, e.Bounds, 4, 4, new float[] {8.0F, 4.0F}, e.ForeColor, 1);
                        break;

                    case Word.WdUnderline.wdUnderlineDashLong:
                        DrawCustomLine(e.Graphics, e.Bounds, 0, 0, new float[] {12.0F, 8.0F}, e.ForeColor, 1);
                        break;

                    case Word.WdUnderline.wdUnderlineDashLongHeavy:
                        DrawCustomLine(e.Graphics, e.Bounds, 0, 0, new float[] {12.0F, 8.0F}, e.ForeColor, 2);
                        break;

                    case Word.WdUnderline.wdUnderlineDashHeavy:
                        DrawCustomLine(e.Graphics, e.Bounds, 4, 4, new float[] {8.0F, 4.0F}, e.ForeColor, 2);
                        break;

                    case Word.WdUnderline.wdUnderlineDotDash:
                        DrawCustomLine(e.Graphics, e.Bounds, 4, 2, new float[] {2.0F, 2.0F, 8.0F, 2.0F}, e.ForeColor, 1);
                        break;

                    case Word.WdUnderline.wdUnderlineDotDashHeavy:
                        DrawCustomLine(e.Graphics, e.Bounds, 4, 2, new float[] {2.0F, 2.0F, 8.0F, 2.0F}, e.ForeColor, 2);
                        break;

                    case Word.WdUnderline.wdUnderlineDotDotDash:
                        DrawCustomLine(e.Graphics, e.Bounds, 2, 2, new float[] {2.0F, 2.0F, 2.0F, 2.0F, 6.0F, 2.0F}, e.ForeColor, 1);
                        break;

                    case Word.WdUnderline.wdUnderlineDotDotDashHeavy:
                        DrawCustomLine(e.Graphics, e.Bounds, 2, 2, new float[] {2.0F, 2.0F, 2.0F, 2.0F, 6.0F, 2.0F}, e.ForeColor, 2);
                        break;

                    case Word.WdUnderline.wdUnderlineWavy:
                        DrawWavyLine(e.Graphics, e.Bounds, e.ForeColor, 1);
                        break;

                    case Word.WdUnderline.wdUnderlineWavyHeavy:
                        DrawWavyLine(e.Graphics, e.Bounds, e.ForeColor, 2);
                        break;

                    case Word.WdUnderline.wdUnderlineWavyDouble:
                        DrawDoubleWavyOnePixelLine(e.Graphics, e.Bounds, e.ForeColor);
                        break;
                }
            }
            // The focus rectangle is suppressed when the system asks for no focus cues, such as
            // when keyboard cues are hidden.
            if ((e.State & DrawItemState.NoFocusRect) == 0)
            {
                e.DrawFocusRectangle();
            }
        }

        #endregion


        private void DrawItemText(string text, DrawItemEventArgs drawItemEventArgs)
        {
            if (string.IsNullOrEmpty(text)) return;

            Brush brush;

            // Selected items use highlight text color to stay readable on the highlight background
            // drawn by DrawBackground.
            if ((drawItemEventArgs.State & DrawItemState.Selected) != 0)
            {
                brush = SystemBrushes.HighlightText;
            }
            else
            {
                brush = SystemBrushes.WindowText;
            }

            // Vertically centers one line of text in the item. Example: bounds height 20 and font
            // height 15 give an offset of 2 (integer division).
            drawItemEventArgs.Graphics.DrawString(text, this.Font, brush, drawItemEventArgs.Bounds.X, drawItemEventArgs.Bounds.Y + (drawItemEventArgs.Bounds.Height - this.Font.Height) / 2);
        }


        /// <summary>
        /// Draws a wavy line.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rect"></param>
        /// <param name="color"></param>
        /// <param name="thickness"></param>
        /// <param name="tension"></param>
        private void DrawWavyLine(Graphics g, Rectangle rect, Color color, int thickness, float tension = 1.0f)
        {
            // Guards drop the drawing entirely (nothing is shown) for a non-positive thickness, a
            // pen taller than the item, or a non-positive curve tension.
            if (thickness < 1) return;
            if (thickness > rect.Height) return;
            if (tension <= 0) return;

            var blankLength = 3; // The blank length on either side
            var hillLength = 3; // The length of each hill
            var hillWidth = 8; // The width of a hill

            // Create a Bitmap and make it longer than the width of the combo box entry
            // so that we can simply shift it left to simulate moving the wavy line
            Bitmap bmp = null;
            Graphics bmp_g = null;
            try
            {
                bmp = new Bitmap(blankLength + blankLength + hillWidth, rect.Height);
                bmp_g = Graphics.FromImage(bmp);

                // Shifts the line up by half the extra thickness so a heavy pen stays centered.
                // Example: thickness 2 gives (2-1)/2 = 0, thickness 3 gives 1.
                var half = (thickness - 1) / 2; // For centering the bitmap in the rect

                // Center bitmap vertically, but left-adjust the entire line a bit to get it in center
                var location = new Point(blankLength, (rect.Height / 2) - half);

                using (var pen = new Pen(color, thickness))
                {
                    // Create the bitmap through making a set of curves

                    var points = new Point[]
                    {
                        new Point(location.X + 1, location.Y + 1),
                        new Point(location.X + hillLength, location.Y),
                        new Point(location.X + (hillLength * 2), location.Y + 2),
                        new Point(location.X + (hillLength * 3), location.Y)
                    };

                    bmp_g.SmoothingMode = SmoothingMode.AntiAlias;
                    bmp_g.DrawCurve(pen, points, tension);

                    // Repeatedly draw the bitmap all along in the wavy line which is actually a straight line
                    for (var i = 0; i <= ((rect.Width - (blankLength * 2)) / hillWidth) + 1; i++)
                    {
                        // Stamps step by hillLength*2+1 = 7 px while the bitmap is 14 px wide
                        // (3+3+8), so adjacent stamps overlap and the curve segments join into one
                        // continuous wave. Example: with a 100 px wide entry the loop runs i =
                        // 0..12, drawing 13 stamps ending at x = 84..98.
                        g.DrawImage(bmp, rect.X + (i * (hillLength + hillLength + 1)), rect.Y);
                    }
                }
            }
            finally
            {
                // The Graphics is disposed before the Bitmap it draws on; both are released even
                // if drawing throws.
                if (bmp_g != null) bmp_g.Dispose();
                if (bmp != null) bmp.Dispose();
            }
        }


        /// <summary>
        /// Draws a wavy line.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rect"></param>
        /// <param name="color"></param>
        private void DrawDoubleWavyOnePixelLine(Graphics g, Rectangle rect, Color color)
        {
            var blankLength = 3; // The blank length on either side
            var hillLength = 3; // The length of each hill
            var hillWidth = hillLength + hillLength; // The width of a hill (blank + hill)

            // Thickness is fixed at 1 because the two waves are only 3 px apart; a thicker pen
            // would merge them.
            var thickness = 1; // force 1

            // Create a Bitmap and make it longer than the width of the combo box entry
            // so that we can simply shift it left to simulate moving the wavy line
            Bitmap bmp = null;
            Graphics bmp_g = null;
            try
            {
                // Bitmap is 12 px wide (3+3+6) but the curve spans only up to x = 9, leaving the
                // rest transparent.
                bmp = new Bitmap(blankLength + blankLength + hillWidth, rect.Height);
                bmp_g = Graphics.FromImage(bmp);

                var half = 2; // For centering both lines in the rect

                // Center bitmap vertically, but left-adjust the entire line a bit to get it in center
                var location = new Point(blankLength, (rect.Height / 2) - half);

                using (var pen = new Pen(color, thickness))
                {
                    // Create the bitmap through making a set of curves

                    var points = new Point[]
                    {
                        new Point(location.X + 1, location.Y + 1),
                        new Point(location.X + hillLength, location.Y),
                        new Point(location.X + (hillWidth), location.Y + 1),
                    };

                    bmp_g.SmoothingMode = SmoothingMode.AntiAlias;
                    // Tension 0.5 flattens the three-point curve into a shallower hill than the
                    // single wavy line's default of 1.0.
                    bmp_g.DrawCurve(pen, points, 0.5f);

                    // Repeatedly draw the bitmap all along in the wavy line which is actually a straight line
                    for (var i = 0; i < ((rect.Width - (blankLength * 2)) / hillWidth); i++)
                    {
                        g.DrawImage(bmp, rect.X + (i * hillWidth), rect.Y);    // first line
                        // The second copy is offset 3 px down; together with half = 2 the pair
                        // sits roughly centered around the middle of the item.
                        g.DrawImage(bmp, rect.X + (i * hillWidth), rect.Y + 3);   // second line, 3px below
                    }
                }
            }
            finally
            {
                if (bmp_g != null) bmp_g.Dispose();
                if (bmp != null) bmp.Dispose();
            }
        }


        /// <summary>
        /// Draws a simple line.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rect"></param>
        /// <param name="style"></param>
        /// <param name="color"></param>
        /// <param name="thickness"></param>
        private void DrawSimpleLine(Graphics g, Rectangle rect, DashStyle style, Color color, int thickness)
        {
            if (thickness < 1) return;
            if (thickness > rect.Height) return;

            // Centers a thick line on the item's middle row. Example: thickness 2 gives half = 0,
            // so the pen straddles the middle.
            var half = (thickness - 1) / 2;

            // Lines are inset 3 px from both sides of the item.
            var point1 = new Point(rect.Left + 3, rect.Y + (rect.Height / 2) - half);
            var point2 = new Point(rect.Right - 3, rect.Y + (rect.Height / 2) - half);

            using (var pen = new Pen(color, thickness))
            {
                pen.DashStyle = style;
                g.DrawLine(pen, point1, point2);
            }
        }


        /// <summary>
        /// Draw double line.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rect"></param>
        /// <param name="style"></param>
        /// <param name="color"></param>
        /// <param name="thickness"></param>
        private void DrawDoubleLine(Graphics g, Rectangle rect, DashStyle style, Color color, int thickness)
        {
            if (thickness < 1) return;

            // Two lines of the given thickness with one gap of the same thickness between them
            // take three times the thickness; if that does not fit the item height nothing is
            // drawn.
            var totalThickness = thickness * 3;
            if (totalThickness > rect.Height) return;

            var half = (totalThickness - 1) / 2;

            using (var pen = new Pen(color, thickness))
            {
                pen.DashStyle = style;

                for (int i = 0; i < 2; i++)
                {
                    // The second line starts two thicknesses below the first, leaving a gap of one
                    // thickness. Example: thickness 1 draws rows at center-1 and center+1.
                    var offsetY = i * thickness * 2;

                    var point1 = new Point(rect.Left + 3, rect.Y + (rect.Height / 2) - half + offsetY);
                    var point2 = new Point(rect.Right - 3, rect.Y + (rect.Height / 2) - half + offsetY);

                    g.DrawLine(pen, point1, point2);
                }
            }
        }


        /// <summary>
        /// Draws a custom dashed line.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rect"></param>
        /// <param name="firstLineLength">To set the first line length explicitly, enter the length. Otherwise, simply enter 0 as a specific length of the first line is uncontrollable.</param>
        /// <param name="firstBlankLength"></param>
        /// <param name="dashArray"></param>
        /// <param name="color"></param>
        /// <param name="thickness"></param>
        private void DrawCustomLine(Graphics g, Rectangle rect, int firstLineLength, int firstBlankLength, float[] dashArray, Color color, int thickness)
        {
            if (thickness < 1) return;
            if (thickness > rect.Height) return;
            // An empty dash array would be rejected by Pen.DashPattern, so nothing is drawn.
            if ((dashArray == null) || (dashArray.Length == 0)) return;

            var half = (thickness - 1) / 2;

            // Negative lengths are treated as zero.
            if (firstLineLength < 1)
            {
                firstLineLength = 0;
            }

            if (firstBlankLength < 1)
            {
                firstBlankLength = 0;
            }

            // A leading solid segment only makes sense with a gap after it, so if either length is
            // zero both are reset to zero and the whole line is drawn with the dash pattern alone.
            if ((firstLineLength > 0) || (firstBlankLength > 0))
            {
                if (firstLineLength == 0)
                {
                    firstBlankLength = 0;
                }

                if (firstBlankLength == 0)
                {
                    firstLineLength = 0;
                }
            }

            Pen firstPen = null, pen = null;
            try
            {
                firstPen = new Pen(color, 1);
                firstPen.DashStyle = DashStyle.Solid;
                pen = new Pen(color, 1);
                pen.DashStyle = DashStyle.Custom;
                pen.DashPattern = dashArray;

                // Thickness is produced by drawing several 1 px lines on adjacent rows, because a
                // wider pen would scale the dash pattern by its width and change the look of the
                // dashes.
                for (int i = 0; i < thickness; i++)
                {
                    Point point1, point2;

                    if (firstLineLength > 0)
                    {
                        point1 = new Point(rect.Left + 3, rect.Y + (rect.Height / 2) - half + i);
                        // The "- 1" makes the solid segment exactly firstLineLength pixels long,
                        // since DrawLine includes both end points. Example: start at Left+3 with
                        // length 4 ends at Left+6.
                        point2 = new Point(rect.Left + 3 + firstLineLength - 1, rect.Y + (rect.Height / 2) - half + i);
                        g.DrawLine(firstPen, point1, point2);
                    }

                    // Skips the dashed part when the leading segment and gap already fill the
                    // item, avoiding a line drawn right-to-left.
                    if ((rect.Left + 3 + firstLineLength + firstBlankLength) <= (rect.Right - 3))
                    {
                        point1 = new Point(rect.Left + 3 + firstLineLength + firstBlankLength, rect.Y + (rect.Height / 2) - half + i);
                        point2 = new Point(rect.Right - 3, rect.Y + (rect.Height / 2) - half + i);
                        g.DrawLine(pen, point1, point2);
                    }
                }
            }
            finally
            {
                if (firstPen != null) firstPen.Dispose();
                if (pen != null) pen.Dispose();
            }
        }


        /// <summary>
        /// An entry in the list; a null item carries wdUnderlineNone as its style, so callers must
        /// check IsNullItem before reading UnderlineStyle.
        /// </summary>
        internal class UnderlineStyleComboBoxItem
        {
            public Word.WdUnderline UnderlineStyle { get; set; }
            public string Text { get; set; }
            public bool IsNullItem { get; set; }


            /// <summary>
            /// Initializes a new instance of the <see cref="UnderlineStyleComboBoxItem" /> class.
            /// </summary>
            /// <param name="style">A UnderlineStyle that represents the underline style associated with the item.</param>
            public UnderlineStyleComboBoxItem(Word.WdUnderline style)
            {
                UnderlineStyle = style;
            }


            /// <summary>
            /// Initializes a new instance of the <see cref="UnderlineStyleComboBoxItem" /> class.
            /// </summary>
            /// <param name="style">A UnderlineStyle that represents the formatting type associated with the item.</param>
            /// <param name="text">A string represents the text displayed for the item.</param>
            public UnderlineStyleComboBoxItem(Word.WdUnderline style, string text) : this(style)
            {
                Text = text;
            }


            /// <summary>
            /// Initializes a new instance of the <see cref="UnderlineStyleComboBoxItem" /> class.
            /// </summary>
            /// <param name="isNull">A boolean that represents the item is a null item or not.</param>
            public UnderlineStyleComboBoxItem(bool isNull) : this(Word.WdUnderline.wdUnderlineNone)
            {
                IsNullItem = isNull;
            }


            #region WinForms Overrides

            /// <summary>
            /// Returns the text representation of this UnderlineStyleComboBoxItem which is the Text value if it is set or the friendly name of the Format associated with this entry 
            /// </summary>
            /// <returns>System.String.</returns>
            public override string ToString()
            {
                // Items without text show the enum name, which is what accessibility and the
                // default text rendering see.
                if (string.IsNullOrEmpty(Text))
                {
                    return UnderlineStyle.ToString();
                }
                return Text;
            }

            #endregion
        }  // internal class UnderlineStyleComboBoxItem {}

    } // internal class UnderlineStyleComboBox : ComboBox {}

}  // namespace JaldeNia.UI {}
