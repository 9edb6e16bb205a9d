using MelriNo.Forms;
using MelriNo.Graphic.Forms;
using MelriNo.Recording.View;
using System.Drawing;
using System.Windows.Forms;

namespace MelriNo.Recording.Forms
{
    /// <summary>
    /// Named managed dialog that hosts a chart.
    /// </summary>
    public class GraphicDialogClass : ManagedDialogClass
    {
        private FormsGraphicViewClass graphicView;

        /// <summary>
        /// Shows the view's chart with its legend beside it; the legend box takes the size the
        /// legend needs.
        /// </summary>
        public GraphicDialogClass(string name, RecordingViewClass view) : base(name)
        {
            BaseDialog.Header.Caption = view.Common.MetaData.Caption;

            PageClass page = new PageClass("GraphicPage", "", 2);
            PictureBox chart = page.InsertPictureBox("GraphicPictureBox", 600, 400);
            page.Anchor();
            page.AnchorVertical();
            PictureBox legend = page.InsertPictureBox("LegendPictureBox", 1, 1);
            BaseDialog.PageBox.Add(page);
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Close);

            graphicView = new FormsGraphicViewClass(chart, legend, view);
            // Sized before the dialog fits itself to its page, which then leaves room for it.
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                legend.Size = graphicView.PaintLegend(new FormsCanvasClass(graphics, legend.Font, legend.Size));
            }
        }
    }
}
