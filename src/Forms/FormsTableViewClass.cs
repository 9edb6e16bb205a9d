/*
 * Connects the inherited table logic to a WinForms drawer built on the given picture box and
 * scroll bars. Each refresh first updates the inherited data and then redraws through the drawer.
 */
using System.Windows.Forms;
using MelriNo.Recording.Presentation;
using MelriNo.Recording.View;
using MelriNo.Forms;

namespace MelriNo.Recording.Forms
{
    public class FormsTableViewClass : TableClass
    {
        private FormsTableDrawerClass tableDrawer;

        public FormsTableViewClass(PictureBox pictureBox, VScrollBar vScrollBar, HScrollBar hScrollBar, RecordingViewClass recordingView, bool isOnline)
            : base(recordingView, isOnline)
        {
            this.SortMode = SortModeEnum.Up;
            this.tableDrawer = new FormsTableDrawerClass(pictureBox, vScrollBar, hScrollBar, this);
        }

        /// <summary>
        /// Declared with new, so a call made through a TableClass reference runs the base Refresh
        /// and not this one.
        /// </summary>
        public new void Refresh()
        {
            base.UpdateCurrent();
            this.tableDrawer.Refresh();
        }

        public void RefreshOnline()
        {
            base.UpdateFull();
            this.tableDrawer.Refresh();
        }
    }
}
