/*
 * Custom-draws cells in iGrid columns whose Tag is the "varpara" tag. For each row it reads a
 * variable-paragraph match from the cell at MatchColumnIndex and shows its runs with numbered
 * tags, such as [1>text<1], where a number stands for one distinct run format. Drawing goes
 * through RTF: GenerateRtf measures and trims each piece with GDI+ into a SimpleRtfGenerator. The
 * RTF is loaded into one reused hidden RichTextBox, rendered with EM_FORMATRANGE into a bitmap,
 * and the bitmap is copied into the cell. Font must be set before cells draw, and Attach only
 * flags columns that already exist.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;

using TenTec.Windows.iGridLib;

using JaldeNia.Globalization;
using JaldeNia.RTF;
using JaldeNia.Strings;

namespace MinoVel
{
    internal class PfcVarParaGridPreviewDisplayManager
    {
        /// <summary>
        /// Hidden rich edit control that is never placed on a form; it only renders RTF into a
        /// device context.
        /// </summary>
        private class DrawingRichTextBox : RichTextBox
        {
            /// <summary>
            /// Passes the message straight to the control's own WndProc instead of going through
            /// the Windows message queue. Reading Handle creates the window handle if it does not
            /// exist yet.
            /// </summary>
            public int SendMessage(int msg, IntPtr wParam, IntPtr lParam)
            {
                Message m = Message.Create(this.Handle, msg, wParam, lParam);
                this.WndProc(ref m);
                return (int)m.Result;
            }
        }

        public const string CELL_TAG = "varpara";

        private const string ELLIPSIS = "\u2026";
        private const string EXPANDED_TAB = "    ";
        private const string NON_EXPANDED_TAB = "\t";
        private const string RTL_MARK = "\u200F";

        private const char ELLIPSIS_CHAR = '\u2026';
        private const char PARABREAK_WORD = '\r';
        private const char LINEBREAK_WORD = '\u000b';
        private const char FIELD_START_CHAR_WORD = '\u0013';
        private const char FIELD_END_CHAR_WORD = '\u0015';

        private const char PARABREAK_PREVIEW = '\u00b6';
        private const char LINEBREAK_PREVIEW = '\u00ac';
        private const char FIELD_START_CHAR_PREVIEW = '{';
        private const char FIELD_END_CHAR_PREVIEW = '}';

        private DrawingRichTextBox _ctlDrawingRichTextBox;
        /// <summary>
        /// Extra pixels added to the right of the off-screen bitmap for left-to-right text; only
        /// the cell's width is copied back, so the margin is cropped away.
        /// </summary>
        private const int SafetyRightMargin = 40;

        private iGrid fGrid;

        /// <summary>
        /// Same field order as the Win32 FORMATRANGE. Each Rectangle's four ints stand in for a
        /// RECT, so RenderDirect stores the right and bottom edges in Width and Height.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct FORMATRANGE
        {
            public IntPtr hdc;
            public IntPtr hdcTarget;
            public Rectangle rc;
            public Rectangle rcPage;
            public int cpMin;
            public int cpMax;
        }

        /// <summary>
        /// Subscribes to the grid's drawing, sizing and edit events and turns on foreground custom
        /// drawing only for tagged columns present now. A column added after this call is not
        /// custom-drawn, and calling Attach twice subscribes the handlers twice.
        /// </summary>
        public void Attach(iGrid grid)
        {
            fGrid = grid;

            fGrid.CustomDrawCellForeground += fGrid_CustomDrawCellForeground;
            fGrid.CustomDrawCellGetHeight += fGrid_CustomDrawCellGetHeight;
            fGrid.CustomDrawCellGetWidth += fGrid_CustomDrawCellGetWidth;
            fGrid.RequestEdit += fGrid_RequestEdit;

            foreach (iGCol col in fGrid.Cols)
            {
                if (this.IsCorrectTextColumn(col.Index))
                {
                    col.CellStyle.CustomDrawFlags = iGCustomDrawFlags.Foreground;
                }
            }
        }

        /// <summary>
        /// Master switch for the four flags below; they are only applied to plain text runs when
        /// this is true.
        /// </summary>
        public bool DisplayNonPrintingInOccurrence { get; set; }

        public bool DisplayTabsInOccurrence { get; set; }

        public bool DisplayParagraphBreaksInOccurrence { get; set; }

        public bool DisplayLineBreaksInOccurrence { get; set; }

        public bool DisplayZeroWidthCharsInOccurrence { get; set; }

        /// <summary>
        /// Setting Font disposes the previous bold tag font and derives a new bold one from the
        /// given font, which stays owned by the caller. Until it is set, foreground drawing does
        /// nothing because _textFont is null.
        /// </summary>
        public Font Font
        {
            get
            {
                return this._textFont;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                this._textFont = value;

                if (this._tagFont != null)
                {
                    this._tagFont.Dispose();
                    this._tagFont = null;
                }

                this._tagFont = new Font(this._textFont, this._textFont.Style | FontStyle.Bold);
            }
        }

        /// <summary>
        /// Index of the column whose cell AuxValue holds the match record for the row; the drawn
        /// column can differ from it.
        /// </summary>
        public int MatchColumnIndex { get; set; }

        private Font _textFont;
        private Font _tagFont;
        private const int WM_USER = 0x400;
        private const int EM_FORMATRANGE = WM_USER + 65;

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        private iGIndent GetCellContentIndent(iGCell cell)
        {
            return cell.Col.CellStyle.ContentIndent;
        }

        /// <summary>
        /// Negative indices, such as header or row-header positions, are never treated as text
        /// columns.
        /// </summary>
        private bool IsCorrectTextColumn(int colIndex)
        {
            if (colIndex < 0)
            {
                return false;
            }

            return (fGrid.Cols[colIndex].Tag == CELL_TAG);
        }

        /// <summary>
        /// Created lazily on first use as a single-line, non-wrapping control, so rendered text
        /// stays on one line, then reused for every cell.
        /// </summary>
        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        private DrawingRichTextBox GetDrawingRichTextBox()
        {
            if (this._ctlDrawingRichTextBox == null)
            {
                this._ctlDrawingRichTextBox = new DrawingRichTextBox();
                this._ctlDrawingRichTextBox.Multiline = false;
                this._ctlDrawingRichTextBox.WordWrap = false;
            }

            return this._ctlDrawingRichTextBox;
        }

        /// <summary>
        /// The text is first rendered into a bitmap as wide as the cell, plus SafetyRightMargin for
        /// left-to-right text. Only the cell-sized part is then copied in. For example, a 200x20
        /// cell renders into a 240x20 bitmap, and pixels 0-199 are copied to the cell bounds.
        /// </summary>
        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        private void DrawText(Graphics g, Rectangle cellBounds, PfcMatchVarPara varParaMatch, Color foreColor, Color backColor, bool isRtl)
        {
            Rectangle rectBmp = new Rectangle(0, 0, cellBounds.Width + ((isRtl) ? 0 : SafetyRightMargin), cellBounds.Height);
            Rectangle rectCell = new Rectangle(0, 0, cellBounds.Width, cellBounds.Height);

            // Two colours are registered before any run is added; tag runs pass 1 and 2 as their
            // last two arguments, while plain text passes 0 and 0.
            SimpleRtfGenerator rtfGenerator = new SimpleRtfGenerator();
            rtfGenerator.AddColor(Color.White);
            rtfGenerator.AddColor(Color.FromArgb(192, 0, 0));
            rtfGenerator.DefaultForeColor = foreColor;
            rtfGenerator.FontSize = this.Font.Size;
            rtfGenerator.FontName = this.Font.Name;

            this.GenerateRtf(g, rtfGenerator, cellBounds, varParaMatch, isRtl);
            this.PrepareDrawingRichTextBox(rtfGenerator, foreColor, backColor, isRtl);

            using (Bitmap bmpFullText = new Bitmap(rectBmp.Width, rectBmp.Height))
            {
                using (Graphics gBmp = Graphics.FromImage(bmpFullText))
                {
                    this.RenderDirect(gBmp, rectBmp);
                }

                g.DrawImage(bmpFullText, cellBounds, rectCell, GraphicsUnit.Pixel);
            }
        }

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        private void PrepareDrawingRichTextBox(SimpleRtfGenerator rtfGenerator, Color foreColor, Color backColor, bool isRtl)
        {
            DrawingRichTextBox rtb = this.GetDrawingRichTextBox();
            rtb.Clear();
            rtb.BackColor = backColor;
            rtb.ForeColor = foreColor;
            rtb.RightToLeft = (isRtl) ? RightToLeft.Yes : RightToLeft.No;
            rtb.Rtf = rtfGenerator.GetRtf();
        }

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        private void RenderDirect(Graphics g, Rectangle rect)
        {
            // Converts pixels to twips, 1440 per inch, and stores right and bottom edges rather
            // than sizes. For example, at 96 DPI a 240-pixel width becomes 240*1440/96 = 3600, so
            // the right edge is 0 + 3600.
            rect.X = (int)((rect.X * 1440) / g.DpiX);
            rect.Y = (int)((rect.Y * 1440) / g.DpiY);
            rect.Width = rect.X + (int)((rect.Width * 1440) / g.DpiX);
            rect.Height = rect.Y + (int)((rect.Height * 1440) / g.DpiY);

            IntPtr hdc = g.GetHdc();

            try
            {
                FORMATRANGE fr = default(FORMATRANGE);
                fr.hdc = fr.hdcTarget = hdc;
                fr.rc = fr.rcPage = rect;

                fr.cpMin = 0;
                // cpMin 0 with cpMax -1 selects the whole text of the control.
                fr.cpMax = -1;

                IntPtr pFr = Marshal.AllocCoTaskMem(Marshal.SizeOf(fr));
                Marshal.StructureToPtr(fr, pFr, false);

                DrawingRichTextBox rtb = this.GetDrawingRichTextBox();
                // The first message renders into the bitmap's device context because wParam is
                // non-zero. The second one, with a null lParam, tells the control to release the
                // formatting data it cached from the first.
                rtb.SendMessage(PfcVarParaGridPreviewDisplayManager.EM_FORMATRANGE, new IntPtr(1), pFr);
                rtb.SendMessage(PfcVarParaGridPreviewDisplayManager.EM_FORMATRANGE, IntPtr.Zero, IntPtr.Zero);

                Marshal.FreeCoTaskMem(pFr);
            }
            finally
            {
                g.ReleaseHdc(hdc);
            }
        }

        /// <summary>
        /// Numbers each distinct run format from 1 in order of first appearance, reusing the number
        /// when the format repeats. For example, runs formatted A, B, A get 1, 2, 1. Lookup depends
        /// on the format type's Equals and GetHashCode.
        /// </summary>
        private string GetPrintableTagIndex(PfcMatchVarParaRun run, Dictionary<PfcMatchVarParaRunFormat, int> uniqueFormattings)
        {
            #region preconditions

            if (run == null)
            {
                throw new ArgumentNullException("run");
            }

            if (uniqueFormattings == null)
            {
                throw new ArgumentNullException("uniqueFormattings");
            }

            #endregion

            int tagIndex;
            PfcMatchVarParaRunFormat format = run.Format;

            if (uniqueFormattings.TryGetValue(format, out tagIndex))
            {
                return tagIndex.ToString();
            }
            else
            {
                tagIndex = uniqueFormattings.Count + 1;
                uniqueFormattings.Add(format, tagIndex);
                return tagIndex.ToString();
            }
        }

        /// <summary>
        /// The tab is expanded to four spaces before measuring. Control characters are swapped for
        /// visible glyphs, and '\f' and '\x000E' are also shown as a pilcrow.
        /// </summary>
        private string GetPrintableText(string text)
        {
            if (text == string.Empty)
            {
                return text;
            }

            text = text.Replace(NON_EXPANDED_TAB, EXPANDED_TAB);
            text = text.Replace(PARABREAK_WORD, PARABREAK_PREVIEW);
            text = text.Replace(LINEBREAK_WORD, LINEBREAK_PREVIEW);
            text = text.Replace(FIELD_START_CHAR_WORD, FIELD_START_CHAR_PREVIEW);
            text = text.Replace(FIELD_END_CHAR_WORD, FIELD_END_CHAR_PREVIEW);
            text = text.Replace('\f', PARABREAK_PREVIEW);
            text = text.Replace('\x000E', PARABREAK_PREVIEW);
            return text;
        }

        /// <summary>
        /// Adds one piece of text and widens addedWidth by the width it takes, returning false once
        /// the cell is full. Text that reaches or exceeds availableWidth is cut to what GDI+ fits
        /// with an ellipsis. For example, with 50 pixels left and a 6-character fit, the first 6
        /// characters plus the ellipsis are added. addedWidth grows by the full 50, and the caller
        /// stops.
        /// </summary>
        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        private bool AddTextToRtfGenerator(
            Graphics g,
            SimpleRtfGenerator rtfGenerator,
            string text,
            bool isTag,
            float availableWidth,
            float availableHeight,
            ref float addedWidth,
            bool isRtl)
        {
            #region preconditions

            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            #endregion


            StringFormat mainFormat = StringFormat.GenericTypographic;
            mainFormat.Alignment = StringAlignment.Near;
            mainFormat.LineAlignment = StringAlignment.Far;
            mainFormat.Trimming = StringTrimming.None;
            mainFormat.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;

            // Tags are measured with the bold tag font and plain text with the normal font, so
            // both must exist.
            Font font = (isTag) ? this._tagFont : this._textFont;

            SizeF textSize;
            if (string.IsNullOrEmpty(text))
            {
                textSize = SizeF.Empty;
            }
            else
            {
                textSize = g.MeasureString(text, font, new SizeF(0, availableHeight), mainFormat);
            }

            bool shouldContinue;
            if (textSize.Width >= availableWidth)
            {
                SizeF stringFormatSize = new SizeF(availableWidth, textSize.Height);
                mainFormat.Trimming = StringTrimming.EllipsisCharacter;
                int charactersFitted;
                int lineFilled;
                SizeF ellipsisSize = g.MeasureString(text, font, stringFormatSize, mainFormat, out charactersFitted, out lineFilled);

                // One fitted character leaves room only for the ellipsis. If zero characters fit,
                // or all of them do, the text is kept unchanged.
                if (charactersFitted == 1)
                {
                    text = ELLIPSIS;
                }
                else if (charactersFitted > 1 && charactersFitted < text.Length)
                {
                    text = text.Substring(0, charactersFitted) + ELLIPSIS;
                }

                addedWidth += stringFormatSize.Width;
                shouldContinue = false;
            }
            else
            {
                addedWidth += textSize.Width;
                shouldContinue = true;
            }

            if (isTag)
            {
                rtfGenerator.AddRun(text, true, this.Font.Italic, this.Font.Underline, 1, 2);
            }
            else
            {
                // In right-to-left rows, a trimmed string ending in an RTL character plus the
                // ellipsis gets a right-to-left mark appended. The mark keeps the neutral ellipsis
                // in the RTL run instead of letting it take another direction.
                if ((isRtl) && (text.Length > 1) && (GlobalizationHelpers.IsRTL(text.Substring(text.Length - 2, 1), true)) && (text[text.Length - 1] == '\u2026'))
                {
                    text = text + RTL_MARK;
                }

                #region display non-printing chars

                if (this.DisplayNonPrintingInOccurrence)
                {
                    // This conversion runs after the width was measured and trimmed, so the
                    // measurement is of the text before conversion.
                    text = text.ConvertNonPrintingSymbols(
                        this.DisplayTabsInOccurrence,
                        this.DisplayParagraphBreaksInOccurrence,
                        this.DisplayLineBreaksInOccurrence,
                        this.DisplayZeroWidthCharsInOccurrence,
                        false);
                }

                #endregion

                rtfGenerator.AddRun(text, this.Font.Bold, this.Font.Italic, this.Font.Underline, 0, 0);
            }

            return (shouldContinue);
        }

        /// <summary>
        /// Builds the plain string used only for column width: every run gets its own tags, even
        /// when consecutive runs share a format. For example, ("ab", A) and ("cd", B) give
        /// "[1&gt;ab&lt;1][2&gt;cd&lt;2]". Run text is used as is, without GetPrintableText.
        /// </summary>
        private string GetFullDisplayText(PfcMatchVarPara varParaMatch)
        {
            List<PfcMatchVarParaRun> tagRuns = varParaMatch.Runs;

            if ((tagRuns == null) || (tagRuns.Count == 0))
            {
                return string.Empty;
            }

            Dictionary<PfcMatchVarParaRunFormat, int> uniqueFormattings = new Dictionary<PfcMatchVarParaRunFormat, int>();

            StringBuilder sb = new StringBuilder();

            foreach (PfcMatchVarParaRun run in tagRuns)
            {
                string tagIndex = this.GetPrintableTagIndex(run, uniqueFormattings);

                string openingTag = "[" + tagIndex + ">";
                sb.Append(openingTag);

                sb.Append(run.Text);

                string closingTag = "<" + tagIndex + "]";
                sb.Append(closingTag);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Emits runs left to right and merges consecutive runs of the same format under one tag
        /// pair. For example, runs x:A, y:A, z:B produce [1&gt; x y &lt;1] [2&gt; z &lt;2]. A
        /// closing tag is written only when the next run's format differs, or after the loop. Any
        /// piece that fills the width stops output with no closing tag. Numbering starts afresh for
        /// each cell.
        /// </summary>
        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        private void GenerateRtf(Graphics g, SimpleRtfGenerator rtfGenerator, Rectangle cellBounds, PfcMatchVarPara varParaMatch, bool isRtl)
        {
            List<PfcMatchVarParaRun> tagRuns = varParaMatch.Runs;

            if ((tagRuns == null) || (tagRuns.Count == 0))
            {
                return;
            }

            float availableWidth = cellBounds.Width;
            float availableHeight = cellBounds.Height;

            Dictionary<PfcMatchVarParaRunFormat, int> uniqueFormattings = new Dictionary<PfcMatchVarParaRunFormat, int>();

            float addedWidth = 0;
            PfcMatchVarParaRunFormat previousFormat = default(PfcMatchVarParaRunFormat);
            // This flag keeps the first run from being compared with the default format value.
            bool foundPreviousRun = false;
            string previousClosingTag = null;

            bool shouldContinue = true;
            foreach (PfcMatchVarParaRun run in tagRuns)
            {
                string preparedRunText = this.GetPrintableText(run.Text);

                #region no opening or closing tag

                if (foundPreviousRun && (previousFormat.Equals(run.Format)))
                {
                    shouldContinue = this.AddTextToRtfGenerator(g, rtfGenerator, preparedRunText, false, (float)availableWidth - addedWidth, availableHeight, ref addedWidth, isRtl);

                    if (shouldContinue == false)
                    {
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }

                #endregion

                #region add previous closing tag

                if (previousClosingTag != null)
                {
                    shouldContinue = this.AddTextToRtfGenerator(g, rtfGenerator, previousClosingTag, true, (float)availableWidth - addedWidth, availableHeight, ref addedWidth, isRtl);

                    if (shouldContinue == false)
                    {
                        break;
                    }
                }

                #endregion

                previousFormat = run.Format;
                foundPreviousRun = true;

                string tagIndex = this.GetPrintableTagIndex(run, uniqueFormattings);

                string openingTag = "[" + tagIndex + ">";
                shouldContinue = this.AddTextToRtfGenerator(g, rtfGenerator, openingTag, true, (float)availableWidth - addedWidth, availableHeight, ref addedWidth, isRtl);

                if (shouldContinue == false)
                {
                    break;
                }

                shouldContinue = this.AddTextToRtfGenerator(g, rtfGenerator, preparedRunText, false, (float)availableWidth - addedWidth, availableHeight, ref addedWidth, isRtl);
                if (shouldContinue == false)
                {
                    break;
                }

                // The closing tag is deferred, so a following run with the same format can
                // continue inside this tag pair.
                previousClosingTag = "<" + tagIndex + "]";
            }

            if ((shouldContinue) && (previousClosingTag != null))
            {
                this.AddTextToRtfGenerator(g, rtfGenerator, previousClosingTag, true, (float)availableWidth - addedWidth, availableHeight, ref addedWidth, isRtl);
            }
        }

        /// <summary>
        /// Returns null when the cell's AuxValue is not a match record or its match is not a
        /// variable-paragraph match.
        /// </summary>
        private PfcMatchVarPara GetMatch(iGCell cell)
        {
            PfcMatchRecord matchRecord = cell.AuxValue as PfcMatchRecord;

            if (matchRecord != null)
            {
                return matchRecord.Match as PfcMatchVarPara;
            }

            return null;
        }


        private void fGrid_CustomDrawCellForeground(object sender, iGCustomDrawCellEventArgs e)
        {
            if (e.ColIndex < 0 || e.RowIndex < 0)
            {
                return;
            }

            if (!this.IsCorrectTextColumn(e.ColIndex))
            {
                return;
            }

            if (this._textFont == null)
            {
                return;
            }

            iGCell cell = this.fGrid.Cells[e.RowIndex, e.ColIndex];
            // In row mode the whole row's selection decides the colours; otherwise the cell's own
            // selection state does.
            var cellSelected = (this.fGrid.RowMode ? cell.Row.Selected : e.Selected);
            var cellState = e.State;

            Color backgroundColor, foregroundColor;

            if (cellSelected)
            {
                if (this.fGrid.Focused)
                {
                    backgroundColor = this.fGrid.SelCellsBackColor;
                    foregroundColor = this.fGrid.SelCellsForeColor;
                }
                else
                {
                    backgroundColor = this.fGrid.SelCellsBackColorNoFocus;
                    foregroundColor = this.fGrid.SelCellsForeColorNoFocus;
                }
            }
            else
            {
                backgroundColor = cell.EffectiveBackColor;
                foregroundColor = cell.EffectiveForeColor;
            }

            // The cell's content indents shrink the drawing rectangle; nothing is drawn if no
            // width or height remains.
            Rectangle rect = e.Bounds;
            iGIndent indent = this.GetCellContentIndent(cell);

            rect.X += indent.Left;
            rect.Y += indent.Top;
            rect.Width -= indent.Left + indent.Right;
            rect.Height -= indent.Top + indent.Bottom;

            if (rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }

            // A string in this cell's AuxValue takes precedence over the match and is drawn as
            // plain, vertically centred text trimmed with an ellipsis.
            string temporaryValue = cell.AuxValue as string;

            if (temporaryValue != null)
            {
                StringFormat mainFormat = StringFormat.GenericTypographic;
                mainFormat.Alignment = StringAlignment.Near;
                mainFormat.LineAlignment = StringAlignment.Center;
                mainFormat.Trimming = StringTrimming.EllipsisCharacter;
                mainFormat.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap | StringFormatFlags.NoClip;

                Brush brush = null;
                try
                {
                    brush = new SolidBrush(foregroundColor);
                    e.Graphics.DrawString(temporaryValue, this._textFont, brush, rect, mainFormat);
                }
                finally
                {
                    if (brush != null)
                    {
                        brush.Dispose();
                    }
                }

                return;
            }

            // The match comes from the MatchColumnIndex cell in the same row, not from the cell
            // being drawn.
            iGCell varParaCell = this.fGrid.Cells[e.RowIndex, this.MatchColumnIndex];
            PfcMatchVarPara varParaMatch = this.GetMatch(varParaCell);

            if (varParaMatch == null)
            {
                return;
            }

            this.DrawText(e.Graphics, rect, varParaMatch, foregroundColor, backgroundColor, varParaMatch.HasRtlText);
        }

        /// <summary>
        /// Row height is one line of the cell's font, or the grid's font if none, plus vertical
        /// indents. For example, a 15-pixel font with 2-pixel top and bottom indents gives 19.
        /// </summary>
        private void fGrid_CustomDrawCellGetHeight(object sender, iGCustomDrawCellGetHeightEventArgs e)
        {
            if ((e.RowIndex < 0) || (e.ColIndex < 0))
            {
                return;
            }

            if (!this.IsCorrectTextColumn(e.ColIndex))
            {
                return;
            }

            iGCell cell = this.fGrid.Cells[e.RowIndex, e.ColIndex];
            iGIndent indent = this.GetCellContentIndent(cell);
            Font cellFont = cell.EffectiveFont;

            if (cellFont != null)
            {
                e.Height = cellFont.Height + indent.Top + indent.Bottom;
            }
            else
            {
                e.Height = this.fGrid.Font.Height + indent.Top + indent.Bottom;
            }
        }

        /// <summary>
        /// Width is measured with the cell's font over the same text the cell would show: the
        /// temporary string, or the tagged full text. An empty result gives width 0.
        /// </summary>
        private void fGrid_CustomDrawCellGetWidth(object sender, iGCustomDrawCellGetWidthEventArgs e)
        {
            if (!this.IsCorrectTextColumn(e.ColIndex))
            {
                return;
            }

            iGCell currentCell = this.fGrid.Cells[e.RowIndex, e.ColIndex];
            string displayedString = string.Empty;

            string temporaryValue = currentCell.AuxValue as string;

            if (temporaryValue != null)
            {
                displayedString = temporaryValue;
            }
            else
            {
                iGCell varParaCell = this.fGrid.Cells[e.RowIndex, this.MatchColumnIndex];
                PfcMatchVarPara varParaMatch = this.GetMatch(varParaCell);

                if (varParaMatch != null)
                {
                    displayedString = this.GetFullDisplayText(varParaMatch);
                }
            }

            if (displayedString == string.Empty)
            {
                e.Width = 0;
                return;
            }

            using (Graphics g = this.fGrid.CreateGraphics())
            {
                e.Width = (int)g.MeasureString(displayedString, currentCell.EffectiveFont).Width;
            }
        }

        /// <summary>
        /// Turns off the grid's built-in editor for tagged columns, so their cells cannot be edited
        /// in place.
        /// </summary>
        private void fGrid_RequestEdit(object sender, iGRequestEditEventArgs e)
        {
            if (this.IsCorrectTextColumn(e.ColIndex))
            {
                e.DoDefault = false;
            }
        }
    }
}
