// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System.Drawing;
using System.Windows.Forms;

namespace MelriNo.Forms
{
    /// <summary>A table area: a picture box to draw the table in, with a vertical and a horizontal scroll bar.</summary>
    public class TableControl : UserControl
    {
        public TableControl()
        {
            Size = new Size(500, 350);
            TablePictureBox = new PictureBox { Dock = DockStyle.Fill, BackColor = Color.White, Name = "TablePictureBox" };
            VerticalScrollBar = new VScrollBar { Dock = DockStyle.Right, Name = "VerticalScrollBar" };
            HorizontalScrollBar = new HScrollBar { Dock = DockStyle.Bottom, Name = "HorizontalScrollBar" };
            Controls.Add(TablePictureBox);
            Controls.Add(VerticalScrollBar);
            Controls.Add(HorizontalScrollBar);
        }

        public PictureBox TablePictureBox { get; }
        public VScrollBar VerticalScrollBar { get; }
        public HScrollBar HorizontalScrollBar { get; }
    }
}
