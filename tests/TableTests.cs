/*
 * Checks the measurement value tables by what they draw, not by their text. Lines renders a
 * control with Ui.Draw and turns each run of pixel rows that hold dark pixels into one string of
 * their positions. Two tables therefore compare equal only when their drawn text matches pixel for
 * pixel, and TimeColumnWidth measures the first header cell along the top pixel row. The first
 * test uses an in-memory recording in the viewer's table dialog. The second opens the example's
 * table view through Example.Main and changes it through the Set dialog that Settings drives.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MelriNo.Recording.Data;
using MelriNo.Recording.Forms;
using MelriNo.Recording.Presentation;
using MelriNo.Recording.View;
using Xunit;

namespace MelriNo.Recording.Tests
{
    /// <summary>
    /// The measurement value tables: the viewer's table dialog and the example's table view with
    /// its settings.
    /// </summary>
    public class TableTests
    {
        [Fact]
        public void ViewerTableShowsTheCurrentRangeOfVisibleChannelsAndFitsRowsToTheWindow()
        {
            // 60 records at 0, 0.5, ... 29.5 s.
            double[] times = Enumerable.Range(0, 60).Select(i => i * 0.5).ToArray();
            RecordingClass recording = Ui.Build(times, false, ("U", "V", -10, 10, times), ("I", "A", 0, 1, times.Select(t => t / 100).ToArray()));
            RecordingViewClass view = recording.ViewManager[0];
            view.Time.CurrentRange = new RangeStruct(5, 24.5);
            view.GetChannel(0).IsVisible = false;
            GraphicViewForm form = new GraphicViewForm(recording);
            form.Show();
            Ui.ClickTool(form, "toolMeasurementValueTableItem");
            // The tool opens the table without blocking, so the newest open form is the table
            // dialog.
            Form dialog = Application.OpenForms.Cast<Form>().Last();
            PictureBox box = Ui.Find<PictureBox>(dialog, "TablePictureBox");
            List<string> shown = Lines(box);
            dialog.Height += 200;
            Application.DoEvents();
            // 200 pixels more height must show at least 10 more lines but no more than 41, the 40
            // rows plus the header.
            Assert.InRange(Lines(box).Count, shown.Count + 10, 41);
            dialog.Height -= 200;
            Application.DoEvents();
            Assert.Equal(shown, Lines(box));
            Ui.Find<VScrollBar>(dialog, "VScrollBar").Value = 5;
            Assert.Equal(shown[6], Lines(box)[1]);

            TableClass table = new TableClass(view, false);
            Assert.Equal(new[] { "40", "I [A]", 5.0.ToString("F3"), 0.05.ToString("F3") },
                new[] { table.RowCount.ToString(), table.GetCaptionAndUnit(1), table.GetCellAsText(0, 0), table.GetCellAsText(0, 1) });
            dialog.Close();
            form.Close();
        }

        [Fact]
        public void TableViewSettingsSortAndFormatOnOkAndChangeNothingOnCancel()
        {
            string path = Ui.WriteRecording(Ui.TempFolder());
            Ui.Drive(() => Example.Main(new[] { "tableview", path }), form =>
            {
                PictureBox box = Ui.Find<PictureBox>(form, "TablePictureBox");
                Assert.True(Ui.Find<VScrollBar>(form, "VerticalScrollBar").Visible && Ui.Find<HScrollBar>(form, "HorizontalScrollBar").Visible);
                List<string> up = Lines(box);
                int runningWidth = TimeColumnWidth(box);
                // Header plus the five records of the written recording.
                Assert.Equal(6, up.Count);

                Settings(form, "Ok", s => { Assert.False(Combo(s, "TimeFormat").Enabled); Combo(s, "SortModeComboListBox").SelectedIndex = 1; });
                // Sort mode 1 reverses the data rows while the header line stays on top.
                Assert.Equal(up.Skip(1).Reverse(), Lines(box).Skip(1));

                Settings(form, "Ok", s =>
                {
                    Combo(s, "TimeFormatMode").SelectedIndex = 1;
                    // TimeMode 1 must disable the time-format box and TimeMode 0 enable it again;
                    // the final mode 1 with 0 decimals gives a wider first column than the running
                    // time.
                    Combo(s, "TimeMode").SelectedIndex = 1;
                    Assert.False(Combo(s, "TimeFormat").Enabled);
                    Combo(s, "TimeMode").SelectedIndex = 0;
                    Assert.True(Combo(s, "TimeFormat").Enabled);
                    Combo(s, "TimeMode").SelectedIndex = 1;
                    Assert.True(Combo(s, "TimeFormatDecimals").Enabled);
                    Combo(s, "TimeFormatDecimals").SelectedIndex = 0;
                });
                int dateWidth = TimeColumnWidth(box);
                Assert.True(dateWidth > runningWidth);
                List<string> shown = Lines(box);
                // Cancel must leave the drawn table identical even though sort and decimals were
                // changed.
                Settings(form, "Cancel", s => { Combo(s, "SortModeComboListBox").SelectedIndex = 0; Combo(s, "TimeFormatDecimals").SelectedIndex = 3; });
                Assert.Equal(shown, Lines(box));
                Settings(form, "Ok", s => Combo(s, "TimeFormatDecimals").SelectedIndex = 3);
                Assert.True(TimeColumnWidth(box) > dateWidth);
                Ui.Click(form, "Close");
            });
        }

        private static void Settings(Form form, string button, System.Action<Form> act)
        {
            Ui.Drive(() => Ui.Click(form, "Set"), settings => { act(settings); Ui.Click(settings, button); });
            // Lets the form process the messages that closing the settings dialog leaves, before
            // the caller draws the table.
            Application.DoEvents();
        }

        private static ComboBox Combo(Form form, string name)
        {
            return Ui.Find<ComboBox>(form, name);
        }

        /// <summary>The text lines drawn in the box, top to bottom, each as the places of its dark pixels.</summary>
        private static List<string> Lines(Control box)
        {
            List<string> lines = new List<string>();
            using (Bitmap bitmap = Ui.Draw(box))
            {
                string line = "";
                // The extra pass at y equal to Height counts as a blank row, so a line that
                // reaches the bottom edge is still added.
                for (int y = 0; y <= bitmap.Height; y++)
                {
                    // A pixel counts as ink below brightness 0.3; for example, dark pixels at x 3
                    // and 7 give the row string "3 7 ".
                    string ink = y == bitmap.Height ? "" : string.Concat(Enumerable.Range(0, bitmap.Width).Where(x => bitmap.GetPixel(x, y).GetBrightness() < 0.3f).Select(x => x + " "));
                    if (ink == "" && line != "")
                    {
                        lines.Add(line);
                    }
                    // Rows of one text line are joined with "|", and a blank row ends the line.
                    line = ink == "" ? "" : line + ink + "|";
                }
            }
            return lines;
        }

        /// <summary>The width of the first column's grey header cell.</summary>
        private static int TimeColumnWidth(Control box)
        {
            using (Bitmap bitmap = Ui.Draw(box))
            {
                int x = 0;
                // Walks right along the top row while pixels match the corner pixel; the first
                // different pixel ends the header cell.
                while (bitmap.GetPixel(x, 0) == bitmap.GetPixel(0, 0))
                {
                    x++;
                }
                return x;
            }
        }
    }
}
