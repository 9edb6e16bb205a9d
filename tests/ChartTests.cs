/*
 * Tests the recording chart and the windows around it by drawing or driving them, then checking
 * pixels, written texts and the view's resulting values. The private Chart subclass paints a view
 * onto a 600x400 bitmap through a TextCanvas that records each text drawn through it. Chart.Draw
 * then locates the plot area by probing the base class's hit test, so it must run before X, At,
 * AssertRow or Plot are used, and again after every change to the view. Recording builds the same
 * two-channel data for every test, and its known values give the expected rows, readouts and
 * ranges. The form tests raise protected mouse and key handlers by reflection and pump messages
 * after each one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MelriNo.Forms;
using MelriNo.Graphic;
using MelriNo.Graphic.Forms;
using MelriNo.Recording.Data;
using MelriNo.Recording.Forms;
using MelriNo.Recording.Presentation;
using MelriNo.Recording.View;
using Xunit;

namespace MelriNo.Recording.Tests
{
    /// <summary>
    /// The chart drawn on a bitmap, its tools in the viewer, the view settings dialog and the
    /// graphic dialog.
    /// </summary>
    public class ChartTests
    {
        [Fact]
        public void ChartDrawsCurvesScalesTimeAxisRemarksAndXy()
        {
            RecordingViewClass view = Recording().ViewManager[0];
            // Records lie 0.1 s apart, so record 30 sits at 3 s and record 70 at 7 s, which are
            // the columns that the hover checks below probe.
            RemarkClass peak = view.Recording.Remarks.Add(30, 30);
            peak.Text = "Peak";
            peak.ChannelOption = ChannelOptionEnum.OneChannel;
            peak.Channel = 1;
            view.Recording.Remarks.Add(70, 70).ChannelOption = ChannelOptionEnum.AllChannels;
            // Remark 0 is shown as text, which is why "Peak" must appear among the drawn texts.
            view.Remarks.SetDisplay(0, RemarkDisplayEnum.Text);
            Chart chart = new Chart(view);
            chart.Draw();
            chart.AssertRow(2.5, Blue, 0.75);
            chart.AssertRow(2.5, Red, 0.2);
            chart.AssertRow(7.5, Red, 0.8);
            // These are the unit, the top of U's scale, a label of the time axis and remark 0's
            // text.
            Assert.Subset(new HashSet<string>(chart.Texts), new HashSet<string> { "V", "10", "2.000", "Peak" });
            Assert.Equal(0, chart.Marks.MouseIsOverRemark(new PointStruct(chart.X(3) + 3, chart.Plot.Top + 5)));
            Assert.Equal(1, chart.Marks.MouseIsOverRemark(new PointStruct(chart.X(7) + 3, chart.Plot.Top + 5)));
            // The remark is bound to channel 1 alone, so its tracking point lies on I's curve at 3
            // s, 0.2 of the plot's height above its bottom.
            Assert.True(chart.Marks.MouseIsOverRemarkTrackingPoint(new PointStruct(chart.X(3), chart.Plot.Bottom - 0.2f * chart.Plot.Height)));

            // Saved so that the narrowing caused by the right scale can be measured after the next
            // Draw.
            float right = chart.Plot.Right;
            view.GetChannel(1).ShowRightScale = true;
            view.GetChannel(1).CurrentRange = new RangeStruct(0, 2);
            view.Time.Absolute = true;
            chart.Draw();
            Assert.True(chart.Plot.Right < right, "the right scale takes room");
            Assert.Subset(new HashSet<string>(chart.Texts), new HashSet<string> { "A", "03:04:07.000" });
            chart.AssertRow(2.5, Red, 0.1);

            view.GetChannel(1).IsVisible = false;
            chart.Draw();
            chart.AssertRow(7.5, Red, -1);

            // XY: U falls from 10 to 0 while I steps from 0.2 to 0.8, so over U, I is high on the left.
            view.GetChannel(1).IsVisible = true;
            // The range goes back to 0..1 so that I's values map to 0.2 and 0.8 of the height
            // again.
            view.GetChannel(1).CurrentRange = new RangeStruct(0, 1);
            view.Common.XyGraphic = true;
            chart.Draw();
            chart.AssertRow(7.5, Red, 0.2);
            chart.AssertRow(2.5, Red, 0.8);
            // U serves as the horizontal axis, so no blue curve is expected anywhere.
            chart.AssertRow(5.5, Blue, -1);
            Assert.Contains("2", chart.Texts);
            // The absolute time label is expected to disappear once the horizontal axis no longer
            // shows time.
            Assert.DoesNotContain("03:04:07.000", chart.Texts);
        }

        [Fact]
        public void RulerAndCaliperShowValuesAndTheDifference()
        {
            Chart chart = new Chart(Recording().ViewManager[0]);
            chart.Draw();
            chart.SetGraphicTool(GraphicToolEnum.Ruler);
            // At 2.5 s the ruler should read U = 7.50 V and I = 0.200 A.
            chart.MouseMove(chart.At(2.5));
            chart.Draw();
            Assert.Contains("7.50 V", chart.Texts);
            Assert.Contains("0.200 A", chart.Texts);

            chart.SetGraphicTool(GraphicToolEnum.Caliper);
            chart.MouseDown(chart.At(2));
            chart.MouseMove(chart.At(6));
            chart.MouseUp(chart.At(6));
            chart.Draw();
            Assert.Contains("4.00 (Δ -4.00) V", chart.Texts);
            Assert.Contains("0.800 (Δ 0.600) A", chart.Texts);
            Assert.Contains("Δ 4.000", chart.Texts);

            // This point is 8 px above the plot's bottom, midway between the two caliper lines.
            PointStruct onBar = new PointStruct(chart.X(4), chart.Plot.Bottom - 8);
            chart.MouseMove(onBar);
            Assert.True(chart.Tracker.MouseIsOverDeltaBar);
            chart.MouseDown(onBar);
            chart.MouseMove(new PointStruct(chart.X(5), onBar.Y));
            chart.MouseUp(new PointStruct(chart.X(5), onBar.Y));
            // Dragging the bar one second to the right moves both ends by 10 records, from 20 and
            // 60 to 30 and 70.
            Assert.Equal(new[] { 30, 70 }, new[] { chart.Tracker.Record1, chart.Tracker.Record2 });
        }

        [Fact]
        public void ViewerToolsZoomMoveScaleAndStep()
        {
            RecordingViewClass view = Recording().ViewManager[0];
            GraphicViewForm form = new GraphicViewForm(view.Recording);
            form.Show();
            PictureBox box = Ui.Find<PictureBox>(form, "pictureBox");
            box.Refresh();
            RangeStruct full = view.Time.CurrentRange;

            Ui.ClickTool(form, "toolZoomInItem");
            // The drag runs from 30 % to 60 % of the box on both axes, so both the time range and
            // U's range should narrow inside 0..10.
            Drag(box, 0.3, 0.3, 0.6, 0.6);
            Assert.NotEqual(Cursors.Arrow, box.Cursor);
            RangeStruct zoomed = view.Time.CurrentRange, u = view.GetChannel(0).CurrentRange;
            Assert.True(zoomed.LowerValue > 0 && zoomed.UpperValue < 10 && u.LowerValue > 0 && u.UpperValue < 10, zoomed + " " + u);
            // Back and Forward walk the zoom history, so they should restore the full range and
            // then the zoomed one exactly.
            Ui.ClickTool(form, "toolBackItem");
            Assert.Equal(full, view.Time.CurrentRange);
            Ui.ClickTool(form, "toolForwardItem");
            Assert.Equal(zoomed, view.Time.CurrentRange);
            Ui.ClickTool(form, "toolFullScaleItem");
            Assert.Equal(full, view.Time.CurrentRange);
            Assert.Equal(new RangeStruct(0, 10), view.GetChannel(0).CurrentRange);

            ClickMenu(form, "moveToolStripMenuItem");
            // The horizontal drag shifts the time range to earlier times while its 10 s span
            // stays; the 1e-9 tolerance allows for floating-point error.
            Drag(box, 0.5, 0.5, 0.7, 0.5);
            RangeStruct moved = view.Time.CurrentRange;
            Assert.True(moved.LowerValue < -1 && Math.Abs(moved.UpperValue - moved.LowerValue - 10) < 1e-9, moved.ToString());
            Ui.ClickTool(form, "toolAutoScaleItem");
            Assert.Equal(new RangeStruct(0.2, 0.8), view.GetChannel(1).CurrentRange);

            // A Shift key-down is raised before the same zoom drag, and afterwards the time span
            // must be under half of the 10 s.
            Raise(form, "OnKeyDown", new KeyEventArgs(Keys.Shift | Keys.ShiftKey));
            Drag(box, 0.3, 0.3, 0.6, 0.6);
            Assert.True(view.Time.CurrentRange.UpperValue - view.Time.CurrentRange.LowerValue < 5);

            string path = System.IO.Path.Combine(Ui.TempFolder(), "saved.herf4");
            Ui.Answer(path);
            ClickMenu(form, "saveToolStripMenuItem");
            ClickMenu(form, "exitToolStripMenuItem");
            Assert.False(form.Visible);
            // The file read back must carry the moved and zoomed time range that was on screen
            // when it was saved.
            Assert.Equal(view.Time.CurrentRange, Ui.Open(path).ViewManager[0].Time.CurrentRange);
        }

        [Fact]
        public void ViewSettingsApplyOnOkAndErrorsKeepTheDialogOpen()
        {
            RecordingViewClass view = Recording().ViewManager[0];
            GraphicViewForm form = new GraphicViewForm(view.Recording);
            form.Show();
            int changes = 0;
            // Counts Changed events so the test can prove that nothing is applied while OK is
            // rejected.
            view.Changed += (sender, e) => changes++;
            List<string> asked = Ui.Answer();
            Ui.Drive(() => Ui.ClickTool(form, "toolSettingsItem"), dialog =>
            {
                Control channel0 = Ui.Find<Control>(dialog, "ChannelPage0"), channel1 = Ui.Find<Control>(dialog, "ChannelPage1");
                Control time = Ui.Find<Control>(dialog, "TimePage"), common = Ui.Find<Control>(dialog, "CommonPage");
                // Letters, lower above upper, a time range after the recording; then valid ranges.
                string[] cases = { "abc 9 0 10", "8 2 0 10", "2 9 20 30", "2 9 1 4" };
                for (int i = 0; i < cases.Length; i++)
                {
                    string[] texts = cases[i].Split(' ');
                    Ui.SetText(channel0, "CurrentRangeLowerValue", texts[0]);
                    Ui.SetText(channel0, "CurrentRangeUpperValue", texts[1]);
                    Ui.SetText(time, "TimeCurrentRangeLowerValue", texts[2]);
                    Ui.SetText(time, "TimeCurrentRangeUpperValue", texts[3]);
                    // The valid fourth case is not confirmed here; it is applied together with the
                    // edits below at the final OK.
                    if (i < 3)
                    {
                        Ui.Click(dialog, "Ok");
                        Assert.True(dialog.Visible, "the dialog stays open");
                    }
                }
                // The test expects one entry for each rejected OK, with the second and third
                // holding the matching range messages.
                Assert.Equal(3, asked.Count);
                Assert.Contains(Texts.RvRangeErrorUpperSmallerLower, asked[1]);
                Assert.Contains(Texts.RvRangeErrorLowerBiggerRecordingRange, asked[2]);
                Assert.Equal(0, changes);

                Ui.Find<ComboBox>(time, "TimeFormatMode").SelectedIndex = 1;
                Ui.Find<ComboBox>(time, "TimeFormatDecimals").SelectedIndex = 1;
                Ui.SetText(channel0, "Name", "Volt");
                Ui.Find<CheckBox>(channel1, "IsVisible").Checked = false;
                Ui.Find<ComboBox>(channel1, "Color").SelectedItem = 0x00A000u;
                Ui.Find<CheckedListBox>(common, "RightYAxis").SetItemChecked(1, true);
                Ui.Find<CheckBox>(common, "XyGraphic").Checked = true;
                Ui.Find<ComboBox>(common, "XChannel").SelectedIndex = 1;
                // The surrounding blanks are expected to be trimmed, giving "note" in the
                // assertion below.
                Ui.SetText(dialog, "Comment", " note ");
                Ui.Click(dialog, "Ok");
                Assert.False(dialog.Visible);
            });
            Assert.True(changes > 0, "the chart is told to redraw");
            Assert.Equal(new RangeStruct(1, 4), view.Time.CurrentRange);
            // Index 1 of the time format list maps to Automatic = false, checking item 1 of
            // RightYAxis sets channel 1's ShowRightScale, and XChannel index 1 becomes 1.
            Assert.Equal(new object[] { false, 1, "Volt", new RangeStruct(2, 9), false, 0x00A000u, true, true, 1, "note" },
                         new object[] { view.Time.Automatic, view.Time.Decimals, view.GetChannel(0).MetaData.Name, view.GetChannel(0).CurrentRange,
                                        view.GetChannel(1).IsVisible, view.GetChannel(1).Color, view.GetChannel(1).ShowRightScale,
                                        view.Common.XyGraphic, view.Common.XChannel, view.MetaData.Common.Comment });
            Ui.Answer(MessageResultEnum.No);
            form.Close();
        }

        [Fact]
        public void GraphicDialogShowsChartAndLegendInTheLegendsSize()
        {
            string path = Ui.WriteRecording(Ui.TempFolder());
            // These values are filled inside the dialog callback and asserted after it returns.
            Size legendSize = Size.Empty, expected = Size.Empty;
            int ink = -1;
            Ui.Drive(() => Example.Main(new[] { "graphic", path }), form =>
            {
                PictureBox legend = Ui.Find<PictureBox>(form, "LegendPictureBox");
                ink = Ui.LowestInk(Ui.Find<PictureBox>(form, "GraphicPictureBox"));
                legendSize = legend.Size;
                // The 1x1 bitmap only supplies a Graphics to measure with; the legend's own font
                // is used so that the measured size can match.
                using (Bitmap bitmap = new Bitmap(1, 1))
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    expected = new GraphicClass(Ui.Open(path).ViewManager[0]).PaintLegend(new FormsCanvasClass(graphics, legend.Font, new Size(999, 999)));
                }
                Ui.Click(form, "Close");
            });
            Assert.True(ink > 0, "the chart is drawn");
            Assert.Equal(expected, legendSize);
        }

        // 101 records 0.1 s apart: U [V] falls from 10 to 0 (range 0..10), I [A] steps from 0.2 to 0.8 at 5 s (range 0..1).
        private static RecordingClass Recording()
        {
            // This gives 101 times: 0, 0.1, … 10.0.
            double[] times = Enumerable.Range(0, 101).Select(i => i / 10.0).ToArray();
            return Ui.Build(times, true, ("U", "V", 0, 10, times.Select(t => 10 - t).ToArray()), ("I", "A", 0, 1, times.Select(t => t < 5 ? 0.2 : 0.8).ToArray()));
        }

        /// <summary>
        /// A channel must exceed both other channels by more than 60, which admits anti-aliased
        /// edges but rejects white and grey: (255,0,0) is red, while (128,128,128) is neither.
        /// </summary>
        private static readonly Func<Color, bool> Red = c => c.R - Math.Max(c.G, c.B) > 60, Blue = c => c.B - Math.Max(c.R, c.G) > 60;

        private static void ClickMenu(Form form, string item)
        {
            // Only the direct drop-down items of each top-level menu are searched, and First
            // throws if the item name is not found.
            form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(menu => menu.DropDownItems.Find(item, false)).First().PerformClick();
            Application.DoEvents();
        }

        private static void Drag(Control box, double x1, double y1, double x2, double y2)
        {
            // Fractions are taken of the box's size and truncated to whole pixels; for example,
            // 0.3 of a 500-pixel width gives 150.
            Raise(box, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, (int)(box.Width * x1), (int)(box.Height * y1), 0));
            Raise(box, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, (int)(box.Width * x2), (int)(box.Height * y2), 0));
            Raise(box, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, (int)(box.Width * x2), (int)(box.Height * y2), 0));
        }

        // Raises a control's mouse or key event as the user's input does.
        private static void Raise(Control control, string method, EventArgs e)
        {
            // The On… methods are protected, so they are reached through reflection; DoEvents then
            // lets any messages they posted run.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
            Application.DoEvents();
        }

        // A chart drawn on a 600x400 bitmap, with the texts it wrote and its plot area.
        private class Chart : GraphicClass
        {
            /// <summary>
            /// The bitmap is reused by every Draw and is cleared to white each time.
            /// </summary>
            private readonly Bitmap bitmap = new Bitmap(600, 400);

            public Chart(RecordingViewClass view) : base(view)
            {
            }

            public List<string> Texts;
            public RectangleF Plot;

            public RemarkMarkersClass Marks
            {
                get { return remarks; }
            }

            public void Draw()
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                    TextCanvas canvas = new TextCanvas(graphics, bitmap.Size);
                    Paint(canvas);
                    Texts = canvas.Texts;
                }
                // The probes run along row 200 and column 300, so they assume that the plot covers
                // the bitmap's centre; the + 1 makes Right and Bottom exclusive.
                int[] xs = Enumerable.Range(0, 600).Where(x => IsMouseOverGraphs(new PointStruct(x, 200))).ToArray();
                int[] ys = Enumerable.Range(0, 400).Where(y => IsMouseOverGraphs(new PointStruct(300, y))).ToArray();
                Plot = RectangleF.FromLTRB(xs.Min(), ys.Min(), xs.Max() + 1, ys.Max() + 1);
            }

            // The pixel column of a value of the full 0..10 horizontal range.
            public float X(double value)
            {
                // For example, with Left = 50 and Width = 500, the value 2.5 maps to 50 + 0.25 ×
                // 500 = 175.
                return Plot.Left + (float)value / 10 * Plot.Width;
            }

            public PointStruct At(double value)
            {
                return new PointStruct(X(value), Plot.Top + Plot.Height / 2);
            }

            // The matching pixels of the column at value lie at that fraction of the plot's height from its bottom (-1: none).
            public void AssertRow(double value, Func<Color, bool> match, double fraction)
            {
                int x = (int)X(value);
                // The plot's first and last rows are left out of the scan.
                int[] rows = Enumerable.Range((int)Plot.Top + 1, (int)Plot.Height - 2).Where(y => match(bitmap.GetPixel(x, y))).ToArray();
                // The mean matching row must lie within 3 px of Bottom - fraction × Height; with
                // Bottom = 350, Height = 300 and fraction 0.75, that row is 125.
                Assert.True(fraction < 0 ? rows.Length == 0 : rows.Length > 0 && Math.Abs(rows.Average() - Plot.Bottom + fraction * Plot.Height) < 3,
                            "rows " + string.Join(",", rows));
            }
        }

        private class TextCanvas : FormsCanvasClass
        {
            public readonly List<string> Texts = new List<string>();

            public TextCanvas(Graphics graphics, Size size) : base(graphics, null, size)
            {
            }

            /// <summary>
            /// Only texts drawn through this five-argument overload are recorded.
            /// </summary>
            public override void DrawText(float x, float y, float width, float height, string text)
            {
                Texts.Add(text);
                base.DrawText(x, y, width, height, text);
            }
        }
    }
}
