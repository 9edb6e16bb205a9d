// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MelriNo.Forms
{
    /// <summary>
    /// The grid of a page or subpanel (own layout, the same under .NET and Mono). Each column is as
    /// wide and each row as high as its widest/highest shown control; extra room goes to the
    /// growing columns and rows. A control fills its cell along the sides it is anchored to on both
    /// ends, else keeps its own size (vertically centred without Top or Bottom). Several controls may
    /// share one cell (covered subpanels). Hidden controls take no room.
    /// </summary>
    internal class GridPanel : Panel
    {
        private class Cell
        {
            public Control Control;
            public int Row, Column, Span = 1;
        }

        private readonly List<Cell> cells = new List<Cell>();
        private readonly HashSet<int> growColumns = new HashSet<int>(), growRows = new HashSet<int>();
        private readonly HashSet<Control> hidden = new HashSet<Control>();
        private readonly Dictionary<Control, Size> natural = new Dictionary<Control, Size>(), assigned = new Dictionary<Control, Size>();

        public GridPanel(int columns)
        {
            Columns = Math.Max(1, columns);
            Margin = Padding.Empty;
        }

        public int Columns { get; }

        public void Add(Control control, int row, int column, int span = 1)
        {
            cells.Add(new Cell { Control = control, Row = row, Column = column, Span = span });
            Controls.Add(control);
        }

        public int GetColumn(Control control) => cells.First(c => c.Control == control).Column;
        public int GetRow(Control control) => cells.First(c => c.Control == control).Row;
        public int GetSpan(Control control) => cells.First(c => c.Control == control).Span;

        public void SetSpan(Control control, int span)
        {
            cells.First(c => c.Control == control).Span = span;
        }

        public bool GrowsColumn(int column) => growColumns.Contains(column);
        public void GrowColumn(int column) => growColumns.Add(column);
        public void GrowRow(int row) => growRows.Add(row);

        /// <summary>Shows or hides a control of this grid (Control.Visible alone also reads the parents).</summary>
        public void SetShown(Control control, bool shown)
        {
            if (shown) hidden.Remove(control);
            else hidden.Add(control);
            control.Visible = shown;
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            Measure(out int[] widths, out int[] heights);
            return new Size(widths.Sum() + Padding.Horizontal, heights.Sum() + Padding.Vertical);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            Measure(out int[] widths, out int[] heights);
            Spread(widths, ClientSize.Width - Padding.Horizontal, growColumns);
            Spread(heights, ClientSize.Height - Padding.Vertical, growRows);
            foreach (Cell cell in cells.Where(c => !hidden.Contains(c.Control)))
            {
                Control c = cell.Control;
                Rectangle r = new Rectangle(Padding.Left + widths.Take(cell.Column).Sum(), Padding.Top + heights.Take(cell.Row).Sum(),
                    widths.Skip(cell.Column).Take(cell.Span).Sum(), heights[cell.Row]);
                r = new Rectangle(r.X + c.Margin.Left, r.Y + c.Margin.Top, Math.Max(0, r.Width - c.Margin.Horizontal), Math.Max(0, r.Height - c.Margin.Vertical));
                Size size = NaturalSize(c) - c.Margin.Size;
                AnchorStyles a = c.Anchor;
                bool fillX = (a & (AnchorStyles.Left | AnchorStyles.Right)) == (AnchorStyles.Left | AnchorStyles.Right);
                bool fillY = (a & (AnchorStyles.Top | AnchorStyles.Bottom)) == (AnchorStyles.Top | AnchorStyles.Bottom);
                int width = fillX ? r.Width : size.Width, height = fillY ? r.Height : size.Height;
                int x = (a & AnchorStyles.Right) != 0 && (a & AnchorStyles.Left) == 0 ? r.Right - width : r.X;
                int y = fillY || (a & AnchorStyles.Top) != 0 ? r.Y : (a & AnchorStyles.Bottom) != 0 ? r.Bottom - height : r.Y + (r.Height - height) / 2;
                c.SetBounds(x, y, width, height);
                assigned[c] = c.Size;
                if (c is GridPanel) c.PerformLayout();
            }
        }

        /// <summary>The room a control wants, with its margin.</summary>
        private Size NaturalSize(Control c)
        {
            Size size;
            if (c is GridPanel || (c.AutoSize && (c is Label || c is ButtonBase))) size = c.GetPreferredSize(Size.Empty);
            else
            {
                // a size the caller set (not the one this layout gave) is the control's own
                if (!assigned.TryGetValue(c, out Size given) || given != c.Size) natural[c] = c.Size;
                size = natural[c];
            }
            return new Size(Math.Max(size.Width, c.MinimumSize.Width) + c.Margin.Horizontal, Math.Max(size.Height, c.MinimumSize.Height) + c.Margin.Vertical);
        }

        private void Measure(out int[] widths, out int[] heights)
        {
            widths = new int[Columns];
            heights = new int[cells.Count == 0 ? 0 : cells.Max(c => c.Row) + 1];
            List<Cell> shown = cells.Where(c => !hidden.Contains(c.Control)).OrderBy(c => c.Span).ToList();
            foreach (Cell cell in shown)
            {
                Size size = NaturalSize(cell.Control);
                heights[cell.Row] = Math.Max(heights[cell.Row], size.Height);
                int have = widths.Skip(cell.Column).Take(cell.Span).Sum();
                if (size.Width > have)
                {
                    // a spanning control widens a growing column it spans, else its last column
                    int target = Enumerable.Range(cell.Column, cell.Span).Where(growColumns.Contains).DefaultIfEmpty(cell.Column + cell.Span - 1).Last();
                    widths[target] += size.Width - have;
                }
            }
        }

        private static void Spread(int[] sizes, int available, HashSet<int> growing)
        {
            int[] targets = growing.Where(i => i < sizes.Length).OrderBy(i => i).ToArray();
            int extra = available - sizes.Sum();
            for (int i = 0; extra > 0 && i < targets.Length; i++)
            {
                int share = extra / (targets.Length - i);
                sizes[targets[i]] += share;
                extra -= share;
            }
        }
    }
}
