using System.Drawing;
using MelriNo.Graphic;
using MelriNo.Recording.View;

namespace MelriNo.Recording.Presentation
{
    /// <summary>
    /// The chart tools. Ruler, Caliper and Move are the viewer's names for Track, DifTrack and Drag.
    /// </summary>
    public enum GraphicToolEnum
    {
        None,
        ZoomIn,
        ZoomOut,
        Track,
        DifTrack,
        Panorama,
        Drag,
        Ruler = Track,
        Caliper = DifTrack,
        Move = Drag
    }

    /// <summary>
    /// The ruler and caliper state of a chart.
    /// </summary>
    public class TrackerClass
    {
        public bool MouseIsOverDeltaBar { get; set; }
    }

    /// <summary>
    /// Where a chart draws the recording's remarks.
    /// </summary>
    public class RemarkMarkersClass
    {
        /// <summary>
        /// The index of the remark under the point, or -1.
        /// </summary>
        public int MouseIsOverRemark(PointStruct point)
        {
            return -1;
        }

        public bool MouseIsOverRemarkTrackingPoint(PointStruct point)
        {
            return false;
        }
    }

    /// <summary>
    /// The chart of a recording view: curves, scales, legend, remarks and the mouse tools. It
    /// redraws when the view tells of a change.
    /// </summary>
    public class GraphicClass
    {
        protected RecordingViewClass recordingView;
        protected bool limitLegendAtBorder = true;
        protected PointStruct movePoint;
        protected GraphicToolEnum graphicToolMode;
        protected TrackerClass tracker = new TrackerClass();
        protected RemarkMarkersClass remarks = new RemarkMarkersClass();

        public GraphicClass(RecordingViewClass recordingView)
        {
            this.recordingView = recordingView;
            recordingView.Changed += (sender, e) => Refresh();
        }

        public TrackerClass Tracker
        {
            get { return tracker; }
        }

        public virtual void Refresh()
        {
        }

        protected virtual void SetCursor()
        {
        }

        public void SetGraphicTool(GraphicToolEnum mode)
        {
            graphicToolMode = mode;
            SetCursor();
        }

        public bool IsMouseOverGraphs(PointStruct point)
        {
            return false;
        }

        public void MouseDown(PointStruct point)
        {
        }

        public void MouseMove(PointStruct point)
        {
            movePoint = point;
            SetCursor();
        }

        public void MouseUp(PointStruct point)
        {
        }

        public void MouseDoubleClick(PointStruct point)
        {
        }

        public void Paint(CanvasClass canvas)
        {
        }

        /// <summary>
        /// Draws the legend and returns the size it needs.
        /// </summary>
        public Size PaintLegend(CanvasClass canvas)
        {
            return new Size(1, 1);
        }
    }
}
