/*
 * Connects the inherited chart and legend logic to two WinForms picture boxes, one for the chart
 * and one for the legend. The constructor subscribes private handlers to both boxes. Paint events
 * wrap the event's Graphics in a FormsCanvasClass and pass it to the inherited Paint or
 * PaintLegend, depending on which box raised the event. Mouse events become PointStruct values in
 * the chart box's client coordinates and go to the inherited mouse methods. Refresh only
 * invalidates the boxes, so all drawing happens inside Paint events. SetCursor chooses the chart
 * cursor from the hover state and the current tool mode.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using MelriNo.Graphic;
using MelriNo.Graphic.Forms;
using MelriNo.Recording.Presentation;
using MelriNo.Recording.View;

namespace MelriNo.Recording.Forms
{
    public class FormsGraphicViewClass : GraphicClass
    {
        /// <summary>
        /// PaintHandler compares the sender against these references to decide what to draw, and
        /// the finalizer needs them to detach the handlers.
        /// </summary>
        private PictureBox pictureBox, legendPictureBox;

        public FormsGraphicViewClass(PictureBox pictureBox, PictureBox legendPictureBox, RecordingViewClass recordingView)
            : base(recordingView)
        {
            this.pictureBox = pictureBox;
            this.legendPictureBox = legendPictureBox;

            this.limitLegendAtBorder = false;

            pictureBox.BackColor = Color.White;
            legendPictureBox.BackColor = Color.White;

            // Both boxes share one resize handler, which invalidates whichever box raised the
            // event so that it repaints at its new size.
            pictureBox.Resize += this.ResizeHandler;
            legendPictureBox.Resize += this.ResizeHandler;
            // Only the chart box takes button and move input, while the legend box reacts only to
            // double clicks.
            pictureBox.MouseDown += this.MouseDownHandler;
            pictureBox.MouseMove += this.MouseMoveHandler;
            pictureBox.MouseUp += this.MouseUpHandler;
            pictureBox.Paint += this.PaintHandler;
            // Both boxes share one paint handler, which tells them apart by the sender.
            legendPictureBox.Paint += this.PaintHandler;
            legendPictureBox.MouseDoubleClick += this.MouseDoubleClickHandler;
        }

        /// <summary>
        /// Detaches the same eight handlers that the constructor attached.
        /// </summary>
        ~FormsGraphicViewClass()
        {
            pictureBox.Resize -= this.ResizeHandler;
            legendPictureBox.Resize -= this.ResizeHandler;
            pictureBox.MouseDown -= this.MouseDownHandler;
            pictureBox.MouseMove -= this.MouseMoveHandler;
            pictureBox.MouseUp -= this.MouseUpHandler;
            pictureBox.Paint -= this.PaintHandler;
            legendPictureBox.Paint -= this.PaintHandler;
            legendPictureBox.MouseDoubleClick -= this.MouseDoubleClickHandler;
        }

        private void MouseDoubleClickHandler(object sender, MouseEventArgs e)
        {
            this.MouseDoubleClick(this.GetMousePoint(e));
        }

        /// <summary>
        /// Nothing is drawn here; invalidating the boxes and their children makes WinForms raise
        /// Paint, and PaintHandler then does the drawing.
        /// </summary>
        public override void Refresh()
        {
            pictureBox.Invalidate(true);
            legendPictureBox.Invalidate(true);
        }

        private void ResizeHandler(Object sender, EventArgs e)
        {
            (sender as Control).Invalidate(true);
        }

        /// <summary>
        /// Draws nothing while recordingView is null. Each paint builds a new canvas from the
        /// event's Graphics and the box's Font and ClientSize. For the legend box, the box is then
        /// resized to the size that PaintLegend returns; if that size is 180 by 240, the box
        /// becomes 180 by 240. A changed size raises Resize and therefore one more repaint, and
        /// once the size matches no further Resize follows.
        /// </summary>
        private void PaintHandler(Object sender, PaintEventArgs e)
        {
            if (this.recordingView != null)
            {
                PictureBox pb = sender as PictureBox;
                CanvasClass canvas = new FormsCanvasClass(e.Graphics, pb.Font, pb.ClientSize);

                if (pb == this.pictureBox)
                {
                    this.Paint(canvas);
                }
                else if (pb == this.legendPictureBox)
                {
                    Size size = this.PaintLegend(canvas);
                    pb.Height = size.Height;
                    pb.Width = size.Width;
                }
            }
        }

        /// <summary>
        /// Checks in a fixed order. Outside the graphs the cursor is always the arrow. Over the
        /// delta bar it is VSplit whatever the tool. Otherwise the tool mode decides.
        /// </summary>
        protected override void SetCursor()
        {
            if (this.IsMouseOverGraphs(this.movePoint))
            {
                // Turns the resource objects below into Cursor instances.
                CursorConverter converter = new CursorConverter();
                
                if (this.tracker.MouseIsOverDeltaBar)
                {
                    this.pictureBox.Cursor = System.Windows.Forms.Cursors.VSplit;
                }
                else
                {
                    switch (this.graphicToolMode)
                    {
                        case GraphicToolEnum.ZoomIn:
                        case GraphicToolEnum.ZoomOut:
                            this.pictureBox.Cursor = converter.ConvertFrom(Resources.Zoom) as Cursor;
                            break;
                        case GraphicToolEnum.Ruler:
                            // In XY mode the Ruler and Caliper cases assign nothing, so the
                            // previous cursor stays.
                            if (!this.recordingView.Common.XyGraphic)
                            {
                                this.pictureBox.Cursor = converter.ConvertFrom(Resources.Track) as Cursor;
                            }
                            break;
                        case GraphicToolEnum.Caliper:
                            if (!this.recordingView.Common.XyGraphic)
                            {
                                this.pictureBox.Cursor = converter.ConvertFrom(Resources.DifTrack) as Cursor;
                            }
                            break;
                        case GraphicToolEnum.Panorama:
                        case GraphicToolEnum.Move:
                            this.pictureBox.Cursor = converter.ConvertFrom(Resources.hand) as Cursor;
                            break;
                        default:
                            if (!this.recordingView.Common.XyGraphic)
                            {
                                if (!this.recordingView.Recording.IsRunning)
                                {
                                    // MouseIsOverRemark returns an index, and a negative value
                                    // means no remark is under the point.
                                    if (this.remarks.MouseIsOverRemark(this.movePoint) >= 0)
                                    {
                                        this.pictureBox.Cursor = converter.ConvertFrom(Resources.Comment) as Cursor;
                                    }
                                    else if (this.remarks.MouseIsOverRemarkTrackingPoint(this.movePoint))
                                    {
                                        this.pictureBox.Cursor = converter.ConvertFrom(Resources.Comment) as Cursor;
                                    }
                                    else
                                    {
                                        this.pictureBox.Cursor = System.Windows.Forms.Cursors.Arrow;
                                    }
                                }
                                else
                                {
                                    this.pictureBox.Cursor = System.Windows.Forms.Cursors.Arrow;
                                }
                            }
                            else
                            {
                                this.pictureBox.Cursor = System.Windows.Forms.Cursors.Arrow;
                            }
                            break;
                    }
                }
            }
            else
            {
                pictureBox.Cursor = System.Windows.Forms.Cursors.Arrow;
            }
        }


        /// <summary>
        /// e.X and e.Y are relative to the box that raised the event, so for the mouse handlers
        /// they are chart box client coordinates.
        /// </summary>
        private PointStruct GetMousePoint(MouseEventArgs e)
        {
            return new PointStruct(e.X, e.Y);
        }

        /// <summary>
        /// Only the left button is forwarded here and in MouseUpHandler, whereas moves are
        /// forwarded whatever buttons are held, including none.
        /// </summary>
        private void MouseDownHandler(Object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.MouseDown(this.GetMousePoint(e));
            }
        }

        private void MouseMoveHandler(Object sender, MouseEventArgs e)
        {
            this.MouseMove(this.GetMousePoint(e));
        }

        private void MouseUpHandler(Object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.MouseUp(this.GetMousePoint(e));
            }
        }

        /// <summary>
        /// Renders only the chart box, not the legend, at the box's current size. The bitmap is not
        /// kept here, so disposing it is up to the caller.
        /// </summary>
        public Image GetImage()
        {
            Bitmap b = new Bitmap(this.pictureBox.Width, this.pictureBox.Height);
            this.pictureBox.DrawToBitmap(b, new System.Drawing.Rectangle(0, 0, this.pictureBox.Width, this.pictureBox.Height));
            return b;
        }
    }
}
