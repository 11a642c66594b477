/*
 * Draws merged cells itself, in two ways. In chosen body columns, consecutive rows with the same
 * trimmed text look like one cell; in the header, a run of columns shares one top caption above
 * their own header text. AddSpan fills a per-column dictionary that OnCellPainting reads for
 * header cells, while body cells go through PaintMergedCell, which scans up and down to size the
 * block and then calls DrawMergedText. Horizontal scrolling restarts a 20 ms timer whose tick
 * repaints the header cells of spanned columns, so the shared caption is redrawn after columns
 * move.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace CellMerge
{
    internal partial class MarketGridModel : DataGridView
    {
        /// <summary>
        /// Column names compared with Columns[i].Name when painting; only cells in these columns
        /// are merged.
        /// </summary>
        private List<string> mergeColumns;

        // 按列索引记录二维表头的合并信息
        private Dictionary<int, MergeInfo> spans;
        /// <summary>
        /// Fills the upper half of spanned header cells; starts as SystemColors.Control.
        /// </summary>
        private Color headerBackColor;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Used as a one-shot delay: OnTimerTick turns it off again on its first tick.
        /// </summary>
        private System.Windows.Forms.Timer timer;

        public MarketGridModel()
        {
            mergeColumns = new List<string>();
            spans = new Dictionary<int, MergeInfo>();
            headerBackColor = SystemColors.Control;
            InitializeComponent();
        }

        /// <summary>
        /// The getter returns the live list read at paint time, so items added through it take
        /// effect on the next repaint; the setter replaces the list.
        /// </summary>
        [Editor("System.Windows.Forms.Design.ListControlStringCollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        [MergableProperty(false)]
        [Category("单元格合并")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Description("设置或获取合并列的集合")]
        [Localizable(true)]
        public List<string> MergeColumns
        {
            get { return mergeColumns; }
            set { mergeColumns = value; }
        }

        [Browsable(true)]
        [Category("二维表头")]
        [Description("二维表头的背景颜色")]
        public Color HeaderBackColor
        {
            get { return headerBackColor; }
            set { headerBackColor = value; }
        }

        /// <summary>
        /// Stores one entry per column, keyed by column index, with kind 1 for the first column, 2
        /// for the middle ones and 3 for the last. Example: AddSpan(2, 3, "A") gives end 4, with
        /// kind 1 at 2, kind 2 at 3 and kind 3 at 4. A later span that overlaps overwrites entries
        /// column by column. Nothing is repainted here.
        /// </summary>
        public void AddSpan(int startColumn, int columnCount, string text)
        {
            // A run must cover at least two columns, or an exception is thrown.
            if (columnCount < 2)
            {
                throw new Exception(Localization.StringLookup.cpi(0));
            }
            int endColumn = startColumn + columnCount - 1;
            spans[startColumn] = new MergeInfo(text, 1, startColumn, endColumn);
            spans[endColumn] = new MergeInfo(text, 3, startColumn, endColumn);
            for (int column = startColumn + 1; column < endColumn; column++)
            {
                spans[column] = new MergeInfo(text, 2, startColumn, endColumn);
            }
        }

        /// <summary>
        /// Nothing is repainted here either; the headers keep their old drawing until the grid
        /// repaints.
        /// </summary>
        public void ClearSpans()
        {
            spans.Clear();
        }

        /// <summary>
        /// Turning Enabled off and back on restarts the interval, so a burst of scroll events gives
        /// a single tick 20 ms after the last one.
        /// </summary>
        private void OnGridScroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                timer.Enabled = false;
                timer.Enabled = true;
            }
        }

        /// <summary>
        /// Invalidates the header cell (row -1) of every spanned column so OnCellPainting redraws
        /// its caption.
        /// </summary>
        public void InvalidateSpans()
        {
            foreach (int column in spans.Keys)
            {
                Invalidate(GetCellDisplayRectangle(column, -1, true));
            }
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // Disabled first so the repaint runs once per scroll burst.
            timer.Enabled = false;
            InvalidateSpans();
        }

        /// <summary>
        /// The components container owns the timer, so disposing it also disposes the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        protected override void OnCellClick(DataGridViewCellEventArgs e)
        {
            base.OnCellClick(e);
        }

        //单元格绘制事件
        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            // The empty catch swallows any exception raised while painting, leaving the cell as
            // far as it got.
            try
            {
                // Body cells go to PaintMergedCell, which sets Handled only when it drew the cell
                // itself.
                if (e.RowIndex > -1 && e.ColumnIndex > -1)
                {
                    PaintMergedCell(e);
                }
                else if (e.RowIndex == -1 && spans.ContainsKey(e.ColumnIndex))
                {
                    Graphics g = e.Graphics;

                    //清除背景色
                    e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);

                    int left = e.CellBounds.Left;
                    // The 2 px offset leaves a gap under the header's top border.
                    int top = e.CellBounds.Top + 2;
                    int right = e.CellBounds.Right;
                    int bottom = e.CellBounds.Bottom;

                    // Only the outer columns are narrowed by 2 px; middle columns fill their full
                    // width, so the fill runs unbroken across the span.
                    switch (spans[e.ColumnIndex].MergeKind)
                    {
                        case 1:
                            left += 2;
                            break;
                        case 3:
                            right -= 2;
                            break;
                    }

                    //画背景矩形
                    g.FillRectangle(new SolidBrush(headerBackColor), left, top, right - left, (bottom - top) / 2);

                    //画表头中间的分隔线
                    g.DrawLine(new Pen(GridColor), left, (top + bottom) / 2, right, (top + bottom) / 2);

                    // Centers text both ways, for the column's own caption and for the shared
                    // caption.
                    StringFormat strf = new StringFormat();
                    strf.Alignment = StringAlignment.Center;
                    strf.LineAlignment = StringAlignment.Center;

                    //画列标题，即二级表头
                    g.DrawString(string.Concat(e.Value), e.CellStyle.Font, Brushes.Black, new RectangleF(left, (top + bottom) / 2, right - left, (bottom - top) / 2), strf);

                    //合并区域的左右边界
                    left = GetColumnDisplayRectangle(spans[e.ColumnIndex].StartIndex, true).Left - 2;
                    // If the first column of the span has scrolled out of view, its display
                    // rectangle is empty, so Left - 2 gives -2; the caption then starts after the
                    // row header width.
                    if (left < 0)
                    {
                        left = GetCellDisplayRectangle(-1, -1, true).Width;
                    }
                    // Same for the last column: an empty rectangle gives -2, and the caption then
                    // extends to the control's width.
                    right = GetColumnDisplayRectangle(spans[e.ColumnIndex].EndIndex, true).Right - 2;
                    if (right < 0)
                    {
                        right = Width;
                    }

                    //画前景文字
                    g.DrawString(spans[e.ColumnIndex].Text, e.CellStyle.Font, Brushes.Black, new RectangleF(left, top, right - left, (bottom - top) / 2), strf);
                    // Keeps the default header painting from drawing over the two levels.
                    e.Handled = true;
                }
                // Runs for every cell, so CellPainting subscribers are still raised after the
                // custom drawing.
                base.OnCellPainting(e);
            }
            catch { }
        }

        /// <summary>
        /// Cells with no alignment set are centered in the merged block.
        /// </summary>
        private void PaintMergedCell(DataGridViewCellPaintingEventArgs e)
        {
            if (e.CellStyle.Alignment == DataGridViewContentAlignment.NotSet)
            {
                e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }

            Brush gridBrush = new SolidBrush(GridColor);
            SolidBrush backBrush = new SolidBrush(e.CellStyle.BackColor);
            SolidBrush foreBrush = new SolidBrush(e.CellStyle.ForeColor);
            int upRows = 0;
            int downRows = 0;
            int count = 0;

            //只有开启了单元格合并的列才执行这段代码
            if (!MergeColumns.Contains(Columns[e.ColumnIndex].Name) || e.RowIndex == -1)
            {
                return;
            }

            int cellWidth = e.CellBounds.Width;
            Pen gridPen = new Pen(gridBrush);
            // A blank value skips both scans, so count stays 0 and the cell still goes to the
            // custom painting below.
            string value = e.Value == null ? "" : e.Value.ToString().Trim();

            if (!string.IsNullOrEmpty(value))
            {
                //向下查找值相同的行
                for (int row = e.RowIndex; row < Rows.Count; row++)
                {
                    // Cell values are compared as trimmed strings, with a null value read as
                    // empty. Both loops start at the current row, so that row is counted twice.
                    if (!string.Concat(Rows[row].Cells[e.ColumnIndex].Value).Trim().Equals(value))
                    {
                        break;
                    }
                    downRows++;
                    if (row != e.RowIndex)
                    {
                        // Tracks the narrowest cell in the block, which DrawMergedText uses to
                        // place the text horizontally.
                        cellWidth = Math.Min(cellWidth, Rows[row].Cells[e.ColumnIndex].Size.Width);
                    }
                }

                //向上查找值相同的行
                for (int row = e.RowIndex; row >= 0; row--)
                {
                    if (!string.Concat(Rows[row].Cells[e.ColumnIndex].Value).Trim().Equals(value))
                    {
                        break;
                    }
                    upRows++;
                    if (row != e.RowIndex)
                    {
                        cellWidth = Math.Min(cellWidth, Rows[row].Cells[e.ColumnIndex].Size.Width);
                    }
                }

                // Example: with the current row 5 and rows 3 to 7 matching, downRows = 3 (5, 6,
                // 7), upRows = 3 (5, 4, 3), and count = 5.
                count = downRows + upRows - 1;
                // If no neighbour matches, Handled stays false and the grid paints the cell
                // normally.
                if (count < 2)
                {
                    return;
                }
            }

            //选中行使用选中时的颜色
            if (Rows[e.RowIndex].Selected)
            {
                // The selection colour applies per row, so a selected row inside a block is
                // painted differently from its neighbours.
                backBrush.Color = e.CellStyle.SelectionBackColor;
                foreBrush.Color = e.CellStyle.SelectionForeColor;
            }

            //画背景色
            e.Graphics.FillRectangle(backBrush, e.CellBounds);
            DrawMergedText(e, foreBrush, cellWidth, upRows, downRows, count);

            //合并区域的最后一行画底线
            if (downRows == 1)
            {
                // downRows == 1 means no matching row below, so only the block's last row gets a
                // bottom grid line and rows inside the block show no separator.
                e.Graphics.DrawLine(gridPen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
            }

            //画右边线
            e.Graphics.DrawLine(gridPen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom);
            e.Handled = true;
        }

        /// <summary>
        /// Every row of a block draws the same text at a position worked out for the whole block,
        /// assuming equal row heights, so the pieces line up as one cell. Example: rowHeight 23,
        /// cell Y 115, upRows 3, downRows 3 and count 5 give topY = 69 (block top), middleY = 69 +
        /// (115 - h) / 2 and bottomY = 184 - h, with 184 as the block bottom.
        /// </summary>
        private void DrawMergedText(DataGridViewCellPaintingEventArgs e, SolidBrush textBrush, int cellWidth, int upRows, int downRows, int count)
        {
            SizeF textSize = e.Graphics.MeasureString(e.Value.ToString(), e.CellStyle.Font);
            int textHeight = (int)textSize.Height;
            int textWidth = (int)textSize.Width;
            int rowHeight = e.CellBounds.Height;

            string text = (string)e.Value;
            float leftX = e.CellBounds.X;
            // Integer division, so odd remainders round toward zero.
            float centerX = e.CellBounds.X + (cellWidth - textWidth) / 2;
            float rightX = e.CellBounds.X + cellWidth - textWidth;
            float topY = e.CellBounds.Y - rowHeight * (upRows - 1);
            float middleY = e.CellBounds.Y - rowHeight * (upRows - 1) + (rowHeight * count - textHeight) / 2;
            float bottomY = e.CellBounds.Y + rowHeight * downRows - textHeight;

            // MiddleCenter falls to the default case together with any value not listed.
            switch (e.CellStyle.Alignment)
            {
                case DataGridViewContentAlignment.BottomCenter:
                    e.Graphics.DrawString(text, e.CellStyle.Font, textBrush, centerX, bottomY);
                    break;
                case DataGridViewContentAlignment.BottomLeft:
                    e.Graphics.DrawString(text, e.CellStyle.Font, textBrush, leftX, bottomY);
                    break;
                case DataGridViewContentAlignment.BottomRight:
                    e.Graphics.DrawString(text, e.CellStyle.Font, textBrush, rightX, bottomY);
                    break;
                case DataGridViewContentAlignment.MiddleLeft:
                    e.Graphics.DrawString(text, e.CellStyle.Font, textBrush, leftX, middleY);
                    break;
                case DataGridViewContentAlignment.MiddleRight:
                    e.Graphics.DrawString(text, e.CellStyle.Font, textBrush, rightX, middleY);
                    break;
                case DataGridViewContentAlignment.TopCenter:
                    e.Graphics.DrawString(text, e.CellStyle.Font, textBrush, centerX, topY);
                    break;
                case DataGridViewContentAlignment.TopLeft:
                    e.Graphics.DrawString(text, e.CellStyle.Font, textBrush, leftX, topY);
                    break;
                case DataGridViewContentAlignment.TopRight:
                    e.Graphics.DrawString(text, e.CellStyle.Font, textBrush, rightX, topY);
                    break;
                default:
                    e.Graphics.DrawString(text, e.CellStyle.Font, textBrush, centerX, middleY);
                    break;
            }
        }

        /// <summary>
        /// Sets the timer's 20 ms interval, connects the scroll and tick handlers, and gives new
        /// rows a height of 23 px.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            timer = new System.Windows.Forms.Timer(components);
            ((ISupportInitialize)this).BeginInit();
            SuspendLayout();
            timer.Interval = 20;
            timer.Tick += new EventHandler(OnTimerTick);
            Scroll += new ScrollEventHandler(OnGridScroll);
            RowTemplate.Height = 23;
            ((ISupportInitialize)this).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Kind 1, 2 or 3 marks a column as the first, a middle or the last of a span; StartIndex
        /// and EndIndex bound the run so each header cell can work out the caption rectangle for
        /// the whole run.
        /// </summary>
        private struct MergeInfo
        {
            public string Text;
            public int MergeKind;
            public int StartIndex;
            public int EndIndex;

            public MergeInfo(string text, int mergeKind, int startIndex, int endIndex)
            {
                Text = text;
                MergeKind = mergeKind;
                StartIndex = startIndex;
                EndIndex = endIndex;
            }
        }
    }
}
