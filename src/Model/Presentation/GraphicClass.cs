/*
 * Draws a recording view's chart on a canvas and turns mouse input into tool actions. Paint lays
 * out the plot rectangle from the widths of the channel scales and stores it, along with the
 * caliper's delta bar and the remark boxes and points. The mouse handlers then map pixels to
 * records and ranges using those last-painted rectangles, so input only means something after a
 * Paint. Range changes go through SetRanges, which maps pixel spans back to values with Map.
 * Refresh and SetCursor are empty hooks that run after each change of state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MelriNo.Graphic;
using MelriNo.Recording.Data;
using MelriNo.Recording.View;

namespace MelriNo.Recording.Presentation
{
    /// <summary>
    /// The chart tools.
    /// </summary>
    public enum GraphicToolEnum
    {
        None,
        ZoomIn,
        ZoomOut,
        Ruler,
        Caliper,
        Panorama,
        Move
    }

    /// <summary>
    /// The ruler and caliper state of a chart: the records its lines stand at (-1: none).
    /// </summary>
    public class TrackerClass
    {
        /// <summary>
        /// Both records start at -1, so TrackLine draws nothing until the mouse sets a record.
        /// </summary>
        public TrackerClass()
        {
            Record1 = Record2 = -1;
        }

        /// <summary>
        /// Set by MouseMove while the caliper's bar is under the pointer; while it is true, a
        /// caliper drag shifts both lines instead of moving the second one.
        /// </summary>
        public bool MouseIsOverDeltaBar { get; set; }

        /// <summary>
        /// The ruler's record, and the caliper's first line.
        /// </summary>
        public int Record1 { get; set; }

        /// <summary>
        /// The caliper's second line.
        /// </summary>
        public int Record2 { get; set; }
    }

    /// <summary>
    /// Where a chart drew the recording's remarks: a box per remark (by index) and the points on
    /// the curves that the remarks belong to.
    /// </summary>
    public class RemarkMarkersClass
    {
        /// <summary>
        /// One box per remark, in the order of recording.Remarks; remarks that were not drawn get
        /// an empty box, so a box's index is the remark's index.
        /// </summary>
        internal List<RectangleF> Boxes = new List<RectangleF>();
        internal List<PointF> Points = new List<PointF>();

        /// <summary>
        /// The index of the remark under the point, or -1.
        /// </summary>
        public int MouseIsOverRemark(PointStruct point)
        {
            // Boxes are painted in list order, so the last box that contains the point is the one
            // on top.
            return Boxes.FindLastIndex(box => box.Contains(point.X, point.Y));
        }

        public bool MouseIsOverRemarkTrackingPoint(PointStruct point)
        {
            // A 9 by 9 pixel square around each point, slightly larger than the 6 by 6 marker
            // drawn around it.
            return Points.Exists(p => Math.Abs(p.X - point.X) <= 4 && Math.Abs(p.Y - point.Y) <= 4);
        }
    }

    /// <summary>
    /// The chart of a recording view: curves, scales, legend, remarks and the mouse tools. It
    /// redraws when the view tells of a change.
    /// </summary>
    public class GraphicClass
    {
        protected RecordingViewClass recordingView;
        /// <summary>
        /// When true, PaintLegend clips the size it reports to the canvas.
        /// </summary>
        protected bool limitLegendAtBorder = true;
        /// <summary>
        /// The latest mouse position; Paint draws the zoom rectangle from downPoint to this point.
        /// </summary>
        protected PointStruct movePoint;
        protected GraphicToolEnum graphicToolMode;
        /// <summary>
        /// Replaceable through Tracker; CreatePdfJobClass hands in its own tracker so the ruler or
        /// caliper appears in the report.
        /// </summary>
        protected TrackerClass tracker = new TrackerClass();
        protected RemarkMarkersClass remarks = new RemarkMarkersClass();

        // The plot area and the caliper's delta bar as last painted; the start of a drag (or the
        // point a move has been applied up to), and whether a move is being edited into the view.
        private RectangleF plot, bar;
        /// <summary>
        /// Null while no press has started inside the plot.
        /// </summary>
        private PointStruct? downPoint;
        private bool moving;

        public GraphicClass(RecordingViewClass recordingView)
        {
            this.recordingView = recordingView;
            // Every change of the view calls Refresh, which is empty in this class.
            recordingView.Changed += (sender, e) => Refresh();
        }

        public TrackerClass Tracker
        {
            get { return tracker; }
            set { tracker = value; }
        }

        private TimeViewClass Time
        {
            get { return recordingView.Time; }
        }

        private bool Xy
        {
            get { return recordingView.Common.XyGraphic; }
        }

        private bool Tracking
        {
            get
            {
                // RecordAt searches time values, so the ruler and caliper only work in time mode
                // and with at least one record.
                return !Xy && recordingView.Recording.RecordCount > 0
                    && (graphicToolMode == GraphicToolEnum.Ruler || graphicToolMode == GraphicToolEnum.Caliper);
            }
        }

        /// <summary>
        /// The horizontal axis: the X channel's range in XY mode, else the time range.
        /// </summary>
        private RangeStruct XRange
        {
            get { return Xy ? recordingView.GetChannel(recordingView.Common.XChannel).CurrentRange : Time.CurrentRange; }
            set
            {
                if (Xy)
                {
                    recordingView.GetChannel(recordingView.Common.XChannel).CurrentRange = value;
                }
                else
                {
                    Time.CurrentRange = value;
                }
            }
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
            // Leaving the caliper clears the delta-bar flag; staying on the caliper keeps it as it
            // is.
            tracker.MouseIsOverDeltaBar &= mode == GraphicToolEnum.Caliper;
            SetCursor();
            Refresh();
        }

        public bool IsMouseOverGraphs(PointStruct point)
        {
            return plot.Contains(point.X, point.Y);
        }

        public void MouseDown(PointStruct point)
        {
            // A press outside the plot leaves downPoint null, so the later MouseUp does nothing.
            if (!IsMouseOverGraphs(point))
            {
                return;
            }
            // movePoint is set as well, so the zoom rectangle starts with zero size.
            downPoint = movePoint = point;
            if (graphicToolMode == GraphicToolEnum.Move || graphicToolMode == GraphicToolEnum.Panorama)
            {
                // One step for the whole move: the view is edited while the mouse moves.
                moving = true;
                // EndEdit in MouseUp closes this edit.
                recordingView.BeginEdit();
            }
            else if (graphicToolMode == GraphicToolEnum.Caliper && Tracking && !tracker.MouseIsOverDeltaBar)
            {
                // Both lines start on the clicked record; dragging then moves only Record2.
                tracker.Record1 = tracker.Record2 = RecordAt(point.X);
                Refresh();
            }
        }

        public void MouseMove(PointStruct point)
        {
            movePoint = point;
            if (downPoint == null)
            {
                tracker.MouseIsOverDeltaBar = graphicToolMode == GraphicToolEnum.Caliper && bar.Contains(point.X, point.Y);
                if (graphicToolMode == GraphicToolEnum.Ruler && Tracking && IsMouseOverGraphs(point))
                {
                    tracker.Record1 = RecordAt(point.X);
                    Refresh();
                }
            }
            else if (moving)
            {
                // Dragging 10 pixels to the right asks for the range at pixels Left-10 to
                // Right-10, so the curves follow the mouse.
                float dx = point.X - downPoint.Value.X, dy = point.Y - downPoint.Value.Y;
                SetRanges(plot.Left - dx, plot.Right - dx, plot.Bottom - dy, plot.Top - dy);
                // The move is applied up to this point, so the next event shifts only by the newly
                // added distance.
                downPoint = point;
                Refresh();
            }
            else if (graphicToolMode == GraphicToolEnum.Caliper && Tracking)
            {
                if (tracker.MouseIsOverDeltaBar)
                {
                    // The shift in records between the pointer and the drag origin. With lines at
                    // 10 and 20 and 100 records, d = 85 would put a line at 105, so the shift is
                    // refused.
                    int d = RecordAt(point.X) - RecordAt(downPoint.Value.X);
                    if (d != 0 && Math.Min(tracker.Record1, tracker.Record2) + d >= 0
                        && Math.Max(tracker.Record1, tracker.Record2) + d < recordingView.Recording.RecordCount)
                    {
                        tracker.Record1 += d;
                        tracker.Record2 += d;
                        // downPoint advances only when a shift is applied, so moves smaller than
                        // one record add up until they reach one.
                        downPoint = point;
                    }
                }
                else
                {
                    tracker.Record2 = RecordAt(point.X);
                }
                Refresh();
            }
            else if (graphicToolMode == GraphicToolEnum.ZoomIn)
            {
                // Repaints so Paint redraws the zoom rectangle up to movePoint.
                Refresh();
            }
            SetCursor();
        }

        public void MouseUp(PointStruct point)
        {
            if (downPoint == null)
            {
                return;
            }
            PointStruct down = downPoint.Value;
            downPoint = null;
            // A drag counts on an axis only beyond 2 pixels. From (100, 50) to (101, 200), x is
            // false and y is true, so only the vertical ranges zoom.
            bool x = Math.Abs(point.X - down.X) > 2, y = Math.Abs(point.Y - down.Y) > 2;
            if (moving)
            {
                moving = false;
                recordingView.EndEdit();
            }
            else if (graphicToolMode == GraphicToolEnum.ZoomIn && (x || y))
            {
                // An axis that the rectangle hardly spans keeps its range.
                recordingView.BeginEdit();
                // Pixel y grows downward, so the larger y is the bottom.
                SetRanges(x ? Math.Min(point.X, down.X) : plot.Left, x ? Math.Max(point.X, down.X) : plot.Right,
                          y ? Math.Max(point.Y, down.Y) : plot.Bottom, y ? Math.Min(point.Y, down.Y) : plot.Top);
                recordingView.EndEdit();
            }
            else
            {
                // Clicks without a drag only repaint.
                Refresh();
            }
        }

        /// <summary>
        /// The legend takes no double click.
        /// </summary>
        public void MouseDoubleClick(PointStruct point)
        {
        }

        /// <summary>
        /// Draws the chart: the visible channels' curves over the current time range (or over the
        /// X channel in XY mode), their scales, the time axis, the remarks and the tool's marks.
        /// </summary>
        public void Paint(CanvasClass canvas)
        {
            RecordingClass recording = recordingView.Recording;
            List<int> shown = Shown();
            RangeStruct xRange = XRange;
            // The right margin holds half of a time label, so a tick label at the plot's right
            // edge is not cut off.
            float th = canvas.GetTextHeight(), label = canvas.GetTextWidth(XText(xRange.UpperValue, 3)), left = 8, right = label / 2 + 4;
            int decimals, first, last, count = recording.RecordCount;
            // The top leaves a text line plus 6 pixels for the scale units. The bottom sits th + 8
            // above the canvas edge, room for the 4-pixel tick marks and the labels that start 5
            // pixels below.
            plot = new RectangleF(0, th + 6, 0, canvas.Height - 2 * th - 14);
            // This first pass only measures, since plot.X is not known yet; the plot height is
            // already set because Scale needs it to place its ticks.
            foreach (int c in shown)
            {
                left += recordingView.GetChannel(c).ShowLeftScale ? Scale(canvas, c, 0, -1, false) : 0;
                right += recordingView.GetChannel(c).ShowRightScale ? Scale(canvas, c, 0, 1, false) : 0;
            }
            plot.X = left;
            plot.Width = canvas.Width - left - right;

            // Tick labels along the time axis are kept at least 20 pixels apart.
            foreach (double v in Ticks(xRange, plot.Width, label + 20, out decimals))
            {
                float x = X(v);
                canvas.ForeGroundColor = 0xE0E0E0;
                canvas.DrawLine(x, plot.Top, x, plot.Bottom);
                canvas.ForeGroundColor = 0;
                canvas.DrawLine(x, plot.Bottom, x, plot.Bottom + 4);
                Text(canvas, x, plot.Bottom + 5, XText(v, decimals), AlignmentEnum.TopCenter);
            }
            float scaleX = plot.Left;
            foreach (int c in shown)
            {
                // Left scales stack outward from the plot's left edge using the widths measured
                // above, which leaves the 8-pixel margin free.
                scaleX -= recordingView.GetChannel(c).ShowLeftScale ? Scale(canvas, c, scaleX, -1, true) : 0;
            }
            scaleX = plot.Right;
            foreach (int c in shown)
            {
                scaleX += recordingView.GetChannel(c).ShowRightScale ? Scale(canvas, c, scaleX, 1, true) : 0;
            }

            canvas.SetClip(plot.X, plot.Y, plot.Width, plot.Height);
            // In XY mode too, the records drawn are those inside the current time range; their
            // points are placed by the X channel's values.
            Time.GetRecordRange(Time.CurrentRange, out first, out last);
            if (!Xy)
            {
                // One record more on each side, so the curves run to the borders.
                first = Math.Max(0, first - 1);
                // Clamped to 0 and count-1, so the widened range never leaves the records.
                last = Math.Min(count - 1, last + 1);
            }
            foreach (int c in shown)
            {
                ChannelViewClass channel = recordingView.GetChannel(c);
                // ChannelSpecific defers to each channel's own setting.
                MinMaxVisibleEnum mode = recordingView.Common.MinMaxValues == MinMaxVisibleEnum.ChannelSpecific
                    ? channel.MinMaxValues : recordingView.Common.MinMaxValues;
                bool minMax = recording.ChannelHasMinMax(c);
                canvas.ForeGroundColor = channel.Color;
                // With min/max data, mode MinMax draws only the two envelope curves and mode
                // Values only the value curve; any other mode draws all three. Channels without
                // min/max always draw their value curve.
                if (minMax && mode != MinMaxVisibleEnum.Values)
                {
                    Curve(canvas, c, first, last, recording.GetMinValue);
                    Curve(canvas, c, first, last, recording.GetMaxValue);
                }
                if (!minMax || mode != MinMaxVisibleEnum.MinMax)
                {
                    Curve(canvas, c, first, last, recording.GetValue);
                }
            }

            remarks.Boxes.Clear();
            remarks.Points.Clear();
            for (int i = 0; i < recording.Remarks.Count; i++)
            {
                RemarkClass remark = recording.Remarks[i];
                int r = remark.RecordNumber1;
                RectangleF box = RectangleF.Empty;
                // Remarks are only placed in time mode and on an existing record; the empty box
                // added otherwise keeps the indexes aligned.
                if (!Xy && r >= 0 && r < count)
                {
                    float x = X(Time.GetValue(r));
                    // When the display is not Text, the remark's 1-based number is shown instead.
                    string text = recordingView.Remarks.GetDisplay(i) == RemarkDisplayEnum.Text ? remark.Text : FormatExtensions.Format(i + 1);
                    box = new RectangleF(x, plot.Top + 2, canvas.GetTextWidth(text) + 6, th + 2);
                    canvas.ForeGroundColor = 0x808080;
                    canvas.DrawLine(x, plot.Top, x, plot.Bottom);
                    canvas.ForeGroundColor = 0xFFFFC0;
                    canvas.DrawFilledRectangle(box.X, box.Y, box.Width, box.Height);
                    canvas.ForeGroundColor = 0;
                    canvas.DrawRectangle(box.X, box.Y, box.Width, box.Height);
                    Text(canvas, x + 3, box.Y + 1, text, AlignmentEnum.TopLeft);
                    foreach (int c in shown)
                    {
                        if (remark.ChannelOption == ChannelOptionEnum.AllChannels
                            || (remark.ChannelOption == ChannelOptionEnum.OneChannel && remark.Channel == c))
                        {
                            PointF point = new PointF(x, Y(recording.GetValue(c, r), recordingView.GetChannel(c).CurrentRange));
                            canvas.ForeGroundColor = recordingView.GetChannel(c).Color;
                            canvas.DrawRectangle(point.X - 3, point.Y - 3, 6, 6);
                            remarks.Points.Add(point);
                        }
                    }
                }
                remarks.Boxes.Add(box);
            }

            // Reset on each paint, so MouseMove hits the bar only while a caliper is drawn.
            bar = RectangleF.Empty;
            if (Tracking)
            {
                TrackLine(canvas, shown, tracker.Record1, -1);
                // Both caliper lines must be set before the second line and the delta are drawn.
                if (graphicToolMode == GraphicToolEnum.Caliper && Math.Min(tracker.Record1, tracker.Record2) >= 0)
                {
                    TrackLine(canvas, shown, tracker.Record2, tracker.Record1);
                    double t1 = Time.GetValue(tracker.Record1), t2 = Time.GetValue(tracker.Record2);
                    bar = new RectangleF(Math.Min(X(t1), X(t2)), plot.Bottom - 12, Math.Abs(X(t2) - X(t1)), 6);
                    canvas.ForeGroundColor = 0x808080;
                    canvas.DrawFilledRectangle(bar.X, bar.Y, bar.Width, bar.Height);
                    canvas.ForeGroundColor = 0;
                    // Absolute times show the difference in seconds with 3 decimals; otherwise the
                    // time view's own format is used.
                    Text(canvas, bar.X + bar.Width / 2, bar.Top - 2,
                         "Δ " + (Time.Absolute ? FormatExtensions.Format(t2 - t1, 3) + " s" : Time.ValueToString(t2 - t1, false)),
                         AlignmentEnum.BottomCenter);
                }
            }
            if (downPoint != null && graphicToolMode == GraphicToolEnum.ZoomIn)
            {
                canvas.ForeGroundColor = 0x808080;
                // Width and height are negative when dragging up or left; the canvas draws that
                // rectangle as it is.
                canvas.DrawRectangle(downPoint.Value.X, downPoint.Value.Y, movePoint.X - downPoint.Value.X, movePoint.Y - downPoint.Value.Y);
            }
            canvas.ResetClip();
            canvas.ForeGroundColor = 0;
            canvas.DrawRectangle(plot.X, plot.Y, plot.Width, plot.Height);
        }

        /// <summary>
        /// Draws the legend and returns the size it needs.
        /// </summary>
        public Size PaintLegend(CanvasClass canvas)
        {
            // Each legend row is th + 2 high, with a 16 by 4 colour swatch centred on the text
            // line and the text at x = 24. With th = 13 and three channels, y ends at 47 and the
            // height is 49.
            float th = canvas.GetTextHeight(), width = 0, y = 2;
            foreach (int c in Shown())
            {
                ChannelViewClass channel = recordingView.GetChannel(c);
                string text = channel.MetaData.Caption + " [" + channel.MetaData.Unit + "]";
                canvas.ForeGroundColor = channel.Color;
                canvas.DrawFilledRectangle(4, y + th / 2 - 2, 16, 4);
                canvas.ForeGroundColor = 0;
                Text(canvas, 24, y, text, AlignmentEnum.TopLeft);
                width = Math.Max(width, canvas.GetTextWidth(text) + 28);
                y += th + 2;
            }
            Size size = new Size((int)Math.Ceiling(width), (int)Math.Ceiling(y + 2));
            // Returns the needed size unclipped when limitLegendAtBorder is false.
            return limitLegendAtBorder ? new Size(Math.Min(size.Width, (int)canvas.Width), Math.Min(size.Height, (int)canvas.Height)) : size;
        }

        /// <summary>
        /// The visible channels that are drawn as curves (in XY mode not the X channel).
        /// </summary>
        private List<int> Shown()
        {
            List<int> shown = new List<int>();
            for (int c = 0; c < recordingView.Common.MetaData.ChannelCount; c++)
            {
                // In XY mode the X channel forms the horizontal axis, so it gets no curve or scale
                // of its own.
                if (recordingView.GetChannel(c).IsVisible && !(Xy && c == recordingView.Common.XChannel))
                {
                    shown.Add(c);
                }
            }
            return shown;
        }

        /// <summary>
        /// Sets the horizontal range to the pixels left to right, and each channel's range to the
        /// pixels bottom to top, of the plot as last painted.
        /// </summary>
        private void SetRanges(float left, float right, float bottom, float top)
        {
            XRange = Part(XRange, left, right, plot.Left, plot.Right);
            for (int c = 0; c < recordingView.Common.MetaData.ChannelCount; c++)
            {
                // The X channel's range was already set through XRange, so it is skipped here.
                if (!(Xy && c == recordingView.Common.XChannel))
                {
                    ChannelViewClass channel = recordingView.GetChannel(c);
                    channel.CurrentRange = Part(channel.CurrentRange, bottom, top, plot.Bottom, plot.Top);
                }
            }
        }

        /// <summary>
        /// The record nearest to the time at pixel x.
        /// </summary>
        private int RecordAt(float x)
        {
            // Finds the first record whose time is not below t, then steps back one record if the
            // previous one is closer. With times 0, 1, 2, 3 and t = 1.4, the search ends at 2; 0.4
            // < 0.6, so the result is 1. The times must ascend; a t past the end gives the last
            // record.
            double t = Map(x, plot.Left, plot.Right, Time.CurrentRange.LowerValue, Time.CurrentRange.UpperValue);
            int low = 0, high = recordingView.Recording.RecordCount - 1;
            while (low < high)
            {
                int middle = (low + high) / 2;
                if (Time.GetValue(middle) < t)
                {
                    low = middle + 1;
                }
                else
                {
                    high = middle;
                }
            }
            return low > 0 && t - Time.GetValue(low - 1) < Time.GetValue(low) - t ? low - 1 : low;
        }

        /// <summary>
        /// Draws a channel's scale with its unit on top at x, on the left (side -1) or right (1)
        /// of x, and returns its width; draw false only measures.
        /// </summary>
        private float Scale(CanvasClass canvas, int c, float x, int side, bool draw)
        {
            ChannelViewClass channel = recordingView.GetChannel(c);
            int decimals;
            // The width starts at the unit's text width; each tick label can widen it, and 12
            // pixels are added for the tick mark and the gaps.
            float width = canvas.GetTextWidth(channel.MetaData.Unit);
            canvas.ForeGroundColor = channel.Color;
            if (draw)
            {
                canvas.DrawLine(x, plot.Top, x, plot.Bottom);
                Text(canvas, x, plot.Top - 3, channel.MetaData.Unit, side < 0 ? AlignmentEnum.BottomRight : AlignmentEnum.BottomLeft);
            }
            // Value ticks are kept at least three text lines apart.
            foreach (double v in Ticks(channel.CurrentRange, plot.Height, 3 * canvas.GetTextHeight(), out decimals))
            {
                string text = FormatExtensions.Format(v, decimals);
                width = Math.Max(width, canvas.GetTextWidth(text));
                if (draw)
                {
                    float y = Y(v, channel.CurrentRange);
                    canvas.DrawLine(x, y, x + 4 * side, y);
                    Text(canvas, x + 6 * side, y, text, side < 0 ? AlignmentEnum.MiddleRight : AlignmentEnum.MiddleLeft);
                }
            }
            return width + 12;
        }

        private void Curve(CanvasClass canvas, int c, int first, int last, Func<int, int, double> value)
        {
            // An empty or inverted record range gives zero points, so nothing is drawn.
            int n = Math.Max(0, last - first + 1);
            float[] x = new float[n], y = new float[n];
            RangeStruct range = recordingView.GetChannel(c).CurrentRange;
            for (int i = 0; i < n; i++)
            {
                // The value delegate chooses among values, minimums and maximums; the horizontal
                // position comes from the X channel in XY mode and from time otherwise.
                x[i] = X(Xy ? recordingView.Recording.GetValue(recordingView.Common.XChannel, first + i) : Time.GetValue(first + i));
                y[i] = Y(value(c, first + i), range);
            }
            canvas.DrawPolyline(x, y);
        }

        /// <summary>
        /// A ruler or caliper line at a record, with each channel's value there; with a reference
        /// record also the difference to the value there.
        /// </summary>
        private void TrackLine(CanvasClass canvas, List<int> shown, int r, int reference)
        {
            if (r < 0)
            {
                return;
            }
            float x = X(Time.GetValue(r));
            canvas.ForeGroundColor = 0;
            canvas.DrawLine(x, plot.Top, x, plot.Bottom);
            // Placed below the remark boxes, which end th + 4 under the plot's top.
            Text(canvas, x + 3, plot.Top + canvas.GetTextHeight() + 8, Time.ValueToString(Time.GetValue(r), false), AlignmentEnum.TopLeft);
            foreach (int c in shown)
            {
                ChannelViewClass channel = recordingView.GetChannel(c);
                RecordingClass recording = recordingView.Recording;
                // Shows a thousandth of the visible range: for a range of 0 to 10, the step is
                // 0.01, which gives 2 decimals.
                int decimals = Decimals((channel.CurrentRange.UpperValue - channel.CurrentRange.LowerValue) / 1000);
                double v = recording.GetValue(c, r);
                float y = Y(v, channel.CurrentRange);
                string text = FormatExtensions.Format(v, decimals);
                if (reference >= 0)
                {
                    text += " (Δ " + FormatExtensions.Format(v - recording.GetValue(c, reference), decimals) + ")";
                }
                canvas.ForeGroundColor = channel.Color;
                canvas.DrawFilledRectangle(x - 3, y - 3, 6, 6);
                Text(canvas, x + 6, y, text + " " + channel.MetaData.Unit, AlignmentEnum.MiddleLeft);
            }
        }

        private string XText(double value, int decimals)
        {
            return Xy ? FormatExtensions.Format(value, decimals) : Time.ValueToString(value, false);
        }

        private float X(double value)
        {
            RangeStruct range = XRange;
            return (float)Map(value, range.LowerValue, range.UpperValue, plot.Left, plot.Right);
        }

        private float Y(double value, RangeStruct range)
        {
            // Lower values map to plot.Bottom because pixel y grows downward.
            return (float)Map(value, range.LowerValue, range.UpperValue, plot.Bottom, plot.Top);
        }

        /// <summary>
        /// The part of a range that the pixels a to b are of the pixels pa to pb.
        /// </summary>
        private static RangeStruct Part(RangeStruct range, float a, float b, float pa, float pb)
        {
            // For a range of 0 to 100 over pixels 100 to 300, the pixels 150 to 200 give 25 to 50.
            return new RangeStruct(Map(a, pa, pb, range.LowerValue, range.UpperValue), Map(b, pa, pb, range.LowerValue, range.UpperValue));
        }

        private static double Map(double value, double from1, double from2, double to1, double to2)
        {
            // Linear interpolation. Equal from values divide by zero, which in double arithmetic
            // gives infinity or NaN rather than an exception.
            return to1 + (value - from1) * (to2 - to1) / (from2 - from1);
        }

        /// <summary>
        /// Round values (steps of 1, 2 or 5 times a power of ten) within the range, at least
        /// spacing pixels apart over that many pixels, and the decimals that write them.
        /// </summary>
        private static List<double> Ticks(RangeStruct range, float pixels, float spacing, out int decimals)
        {
            List<double> ticks = new List<double>();
            // Range 0 to 10 over 400 pixels with 50-pixel spacing: raw is 1.25, the power of ten
            // is 1, and raw lies within 2 steps, so the step is 2. That gives 0 decimals and the
            // ticks 0, 2, 4, 6, 8, 10.
            double raw = (range.UpperValue - range.LowerValue) / Math.Max(1, Math.Floor(pixels / spacing));
            double step = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            step *= raw <= step ? 1 : raw <= 2 * step ? 2 : raw <= 5 * step ? 5 : 10;
            decimals = Decimals(step);
            // An empty range yields a step of 0, and an inverted one yields NaN; both fail step >
            // 0, so no ticks are made. The count is capped at 100.
            for (double k = Math.Ceiling(range.LowerValue / step); step > 0 && k * step <= range.UpperValue && ticks.Count < 100; k++)
            {
                ticks.Add(k * step);
            }
            return ticks;
        }

        private static int Decimals(double step)
        {
            // Step 0.5 gives 1 decimal, 0.01 gives 2, and 20 gives 0. The tiny addend keeps an
            // exact power of ten that Log10 returns slightly low from gaining an extra decimal.
            return step > 0 ? Math.Max(0, -(int)Math.Floor(Math.Log10(step) + 1e-9)) : 0;
        }

        private static void Text(CanvasClass canvas, float x, float y, string text, AlignmentEnum alignment)
        {
            // The alignment stays set on the canvas for later DrawText calls.
            canvas.TextAlignment = alignment;
            canvas.DrawText(x, y, text);
        }
    }
}
