using System;
using System.Windows.Forms;
using MelriNo.Recording.Presentation;

namespace MelriNo.Recording.Forms
{
    /// <summary>
    /// Draws a table into a picture box, scrolled by the two bars.
    /// </summary>
    public class FormsTableDrawerClass
    {
        public FormsTableDrawerClass(PictureBox pictureBox, VScrollBar vScrollBar, HScrollBar hScrollBar, TableClass table)
        {
        }

        public void Refresh()
        {
            throw new NotImplementedException("Issue 6: The measurement value tables");
        }
    }
}
