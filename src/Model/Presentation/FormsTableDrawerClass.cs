using System;
using System.Windows.Forms;
using MelriNo.Graphic;
using MelriNo.Graphic.Forms;
using MelriNo.Recording.Presentation;

namespace MelriNo.Recording.Forms
{
    /// <summary>
    /// Draws a table into a picture box, scrolled by the two bars: a grey header row of captions,
    /// then the rows from the vertical bar's value on, the columns from the horizontal bar's value
    /// on. It redraws when the box is resized and when the table's view changes.
    /// </summary>
    public class FormsTableDrawerClass
    {
        private PictureBox pictureBox;
        private VScrollBar vScrollBar;
        private HScrollBar hScrollBar;
        private TableClass table;

        public FormsTableDrawerClass(PictureBox pictureBox, VScrollBar vScrollBar, HScrollBar hScrollBar, TableClass table)
        {
            this.pictureBox = pictureBox;
            this.vScrollBar = vScrollBar;
            this.hScrollBar = hScrollBar;
            this.table = table;
            pictureBox.Paint += PaintTable;
            pictureBox.Resize += (sender, e) => Refresh();
            vScrollBar.ValueChanged += (sender, e) => pictureBox.Invalidate();
            hScrollBar.ValueChanged += (sender, e) => pictureBox.Invalidate();
            EventHandler changed = (sender, e) => Refresh();
            table.RecordingView.Changed += changed;
            pictureBox.Disposed += (sender, e) => table.RecordingView.Changed -= changed;
        }

        private int RowHeight
        {
            get { return pictureBox.Font.Height + 4; }
        }

        /// <summary>
        /// Fits the bars' ranges to the table and the box (a page is the rows that fit under the
        /// header), and redraws.
        /// </summary>
        public void Refresh()
        {
            SetRange(vScrollBar, table.RowCount, Math.Max(1, pictureBox.ClientSize.Height / RowHeight - 1));
            SetRange(hScrollBar, table.ColumnCount, 1);
            pictureBox.Invalidate();
        }

        private static void SetRange(ScrollBar bar, int count, int page)
        {
            int value = Math.Max(0, Math.Min(bar.Value, count - page));
            bar.Maximum = Math.Max(0, count - 1);
            bar.LargeChange = page;
            bar.Value = value;
        }

        private void PaintTable(object sender, PaintEventArgs e)
        {
            CanvasClass canvas = new FormsCanvasClass(e.Graphics, pictureBox.Font, pictureBox.ClientSize);
            canvas.Clear();
            int height = RowHeight;
            int rows = Math.Min(table.RowCount - vScrollBar.Value, (int)canvas.Height / height);
            float x = 0;
            for (int column = hScrollBar.Value; column < table.ColumnCount && x < canvas.Width; column++)
            {
                // As wide as the caption and the shown cells.
                float width = canvas.GetTextWidth(table.GetCaptionAndUnit(column));
                for (int row = 0; row < rows; row++)
                {
                    width = Math.Max(width, canvas.GetTextWidth(table.GetCellAsText(vScrollBar.Value + row, column)));
                }
                width += 8;
                canvas.ForeGroundColor = 0xC0C0C0;
                canvas.DrawFilledRectangle(x, 0, width, height);
                canvas.ForeGroundColor = 0x000000;
                canvas.TextAlignment = AlignmentEnum.MiddleCenter;
                canvas.DrawText(x, 0, width, height, table.GetCaptionAndUnit(column));
                canvas.TextAlignment = AlignmentEnum.MiddleRight;
                for (int row = 0; row < rows; row++)
                {
                    canvas.DrawText(x, (row + 1) * height, width - 4, height, table.GetCellAsText(vScrollBar.Value + row, column));
                }
                x += width + 1;
            }
        }
    }
}
