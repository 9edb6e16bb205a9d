/*
 * Tests the PDF report of the create-PDF dialog, opened through Example.Main with "pdf" or built
 * directly, by reading the written PDF back with the poppler tools pdftotext, pdfimages and
 * pdfinfo. Tests queue prompt answers with Ui.Answer, tick parts with Check and edit header and
 * footer parts in a nested dialog with Part. They then call Create, which starts the job and waits
 * for the create button to come back enabled. Page text is split on the form feeds pdftotext puts
 * between pages, and images are compared by page and size.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using MelriNo.Forms;
using MelriNo.Recording.Data;
using MelriNo.Recording.Forms;
using MelriNo.Recording.Pdf.Forms;
using MelriNo.Recording.Presentation;
using Xunit;

namespace MelriNo.Recording.Tests
{
    /// <summary>
    /// The PDF report through the create-PDF dialog of the example, read back with poppler-utils.
    /// </summary>
    public class PdfTests
    {
        [Fact]
        public void DefaultPartsGiveSummaryAndChartInAPdfNamedAfterTheRecording()
        {
            string folder = Ui.TempFolder();
            string path = Ui.WriteRecording(folder);
            Ui.Answer();
            Drive(path, form =>
            {
                // The recording of Ui.WriteRecording has no comment or remarks, so both boxes are
                // disabled.
                Assert.False(Ui.Find<CheckBox>(form, "CommentsCheckBox").Enabled || Ui.Find<CheckBox>(form, "RemarksCheckBox").Enabled);
                Create(form, folder);
            });
            // The summary must name the path, the start, each channel with its unit, the record
            // count and the current view.
            Assert.All(new[] { "Summary", path, "Started at 2026-01-02 03:04:05", "2 channels: 1: U [V], 2: I [A]", "5 records", "Current view" },
                part => Assert.Contains(part, Text(folder + "/rec.pdf")));
            // The default report holds a single image, the chart.
            Assert.Single(Images(folder + "/rec.pdf"));
        }

        [Fact]
        public void EachTickedPartIsWrittenTheTableOnItsPagesAndFromFiftyPagesItAsks()
        {
            string folder = Ui.TempFolder();
            var asked = Ui.Answer(MessageResultEnum.Cancel);
            // Cancel is queued for the large report further down; the first run must not consume
            // it.
            Drive(Write(folder, "rec.herf4", 12, 40), form =>
            {
                Check(form, true, "RecordingInfo", "Comments", "Remarks", "Table", "Favorites");
                Create(form, folder);
            });
            string text = Text(folder + "/rec.pdf");
            Assert.All(new[] { "Measured channels", "line two", "peak", "C11 [V]", "zoomed" }, part => Assert.Contains(part, text));
            // 13 columns and 40 rows: 2 * 3 pages.
            Assert.Equal(6, text.Split('\f').Count(page => page.Contains("Measured value table")));
            // One image comes from the chart and one from the saved favourite.
            Assert.Equal(2, Images(folder + "/rec.pdf").Length);
            Assert.Empty(asked);

            // 60 channels and 200 records make the report big enough to ask first; the queued
            // Cancel stops it, so no PDF is written.
            Drive(Write(folder, "wide.herf4", 60, 200), form => Create(form, folder));
            Assert.Contains("about 96 pages", Assert.Single(asked));
            Assert.False(File.Exists(folder + "/wide.pdf"));
        }

        [Fact]
        public void HeaderAndFooterPartsArePrintedOnEveryPage()
        {
            string folder = Ui.TempFolder();
            // The logo is a blank 30 × 10 PNG, found later in the image list by that size.
            string path = Write(folder, "rec.herf4"), pdf = folder + "/rec.pdf", logo = folder + "/logo.png";
            using (Bitmap bitmap = new Bitmap(30, 10))
            {
                bitmap.Save(logo, ImageFormat.Png);
            }
            var asked = Ui.Answer();
            Drive(path, form =>
            {
                Check(form, true, "Favorites");
                // ApplicationSpecific2 opens the header and footer dialog, driven by a nested
                // Ui.Drive.
                Ui.Drive(() => Ui.Click(form, "ApplicationSpecific2"), dialog =>
                {
                    Part(dialog, "LeftHeader", 2, "Hello");
                    // The middle header gets four graphics in turn: a name with '|', a GIF name
                    // that does not exist, a missing PNG and then the logo; each of the first
                    // three brings a prompt, which gives the three asked.
                    foreach (string name in new[] { "a|b.png", logo + ".gif", folder + "/none.png", logo })
                    {
                        // Only the first pass clicks MiddleHeader; the later passes change the
                        // part already shown.
                        Part(dialog, name == "a|b.png" ? "MiddleHeader" : null, 1, name);
                    }
                    Part(dialog, "RightHeader", 3);
                    Part(dialog, "LeftFooter", 4);
                    Part(dialog, "MiddleFooter", 7);
                    Part(dialog, "RightFooter", 8);
                    Ui.Click(dialog, "Ok");
                });
                Create(form, folder);
            });
            Assert.Equal(3, asked.Count);
            string[] pages = Text(pdf).Split('\f');
            for (int i = 0; i < 2; i++)
            {
                // Both pages carry the header and footer texts: the typed text, the file name, the
                // page numbering and the comment's first line only.
                Assert.All(new[] { "Hello", "rec.herf4", "Page " + (i + 1) + " of 2", "Note one" }, part => Assert.Contains(part, pages[i]));
                Assert.DoesNotContain("line two", pages[i]);
                Assert.Equal(2, Regex.Matches(pages[i], i == 0 ? "Summary" : "Favorite views").Count);
            }
            // The logo is printed once on each of the two pages.
            Assert.Equal(new[] { "1 30 10", "2 30 10" }, Images(pdf).Where(image => image.EndsWith(" 30 10")));

            // The edits come back with the dialog; a missing graphic asks first.
            File.Delete(logo);
            File.Delete(pdf);
            // With the logo and the PDF deleted, the prompts are answered No and then Yes.
            asked = Ui.Answer(MessageResultEnum.No, MessageResultEnum.Yes);
            Drive(path, form =>
            {
                Ui.Drive(() => Ui.Click(form, "ApplicationSpecific2"), dialog =>
                {
                    Part(dialog, "LeftHeader", 5);
                    Part(dialog, "RightHeader", 6);
                    Ui.Click(dialog, "Ok");
                });
                // The first create click gets the No answer and writes no PDF.
                Ui.Click(form, "ApplicationSpecific3");
                Assert.False(File.Exists(pdf));
                Create(form, folder);
            });
            // The second prompt names the deleted logo and, answered Yes, lets the PDF be written
            // without it.
            Assert.Contains(logo, asked[1]);
            // With parts 5 and 6 in the header, the second page shows the recording's start and
            // then today's date.
            Assert.Matches("(?s)2026-01-02 03:04:05.*" + DateTime.Now.ToString("yyyy-MM-dd"), Text(pdf).Split('\f')[1]);
            // Without the logo, only the chart and favourite images remain.
            Assert.Equal(2, Images(pdf).Length);
        }

        [Fact]
        public void PageSetupNewNameInvalidFolderAndTheChoicesComeBack()
        {
            string folder = Ui.TempFolder();
            string path = Ui.WriteRecording(folder), other = folder + "/other.pdf";
            // The name prompts are answered first with an empty string, then with other.pdf.
            var asked = Ui.Answer("", other);
            Drive(path, form =>
            {
                Ui.Drive(() => Ui.Click(form, "ApplicationSpecific1"), setup =>
                {
                    // Paper index 2 and orientation index 1 come out as 595 × 419 points in
                    // pdfinfo.
                    Ui.Find<ComboBox>(setup, "PaperSizeComboListBox").SelectedIndex = 2;
                    Ui.Find<ComboBox>(setup, "OrientationComboListBox").SelectedIndex = 1;
                    Ui.Click(setup, "Ok");
                });
                Ui.Find<ComboBox>(form, "FileNameComboListBox").SelectedIndex = 1;
                Check(form, false, "Graphic");
                // A folder with '|' is rejected before any name prompt, so nothing is asked.
                Ui.SetText(form, "FolderTextBox", "a|b");
                Ui.Click(form, "ApplicationSpecific3");
                Assert.Empty(asked);
                Ui.SetText(form, "FolderTextBox", folder);
                // The empty answer ends this click without a PDF; the click inside Create then
                // gets other.pdf.
                Ui.Click(form, "ApplicationSpecific3");
                Create(form, folder);
            });
            Assert.Equal(2, asked.Count);
            Assert.Matches(@"Page size: +595\.\d+ x 419\.\d+ pts", Tool("pdfinfo", other));
            // With the new-name choice, the default rec.pdf is never written.
            Assert.False(File.Exists(folder + "/rec.pdf"));

            string shown = null;
            Drive(path, form =>
            {
                // A fresh dialog reports the folder, the file-name choice and both boxes; Create
                // had cleared ShowPdf, and the folder comes back with a trailing slash.
                shown = string.Join("|", new[] { "FolderTextBox", "FileNameComboListBox", "GraphicCheckBox", "ShowPdfCheckBox" }
                    .Select(name => Ui.Find<Control>(form, name)).Select(control => (control as CheckBox)?.Checked.ToString() ?? control.Text));
                Ui.Drive(() => Ui.Click(form, "ApplicationSpecific1"), setup =>
                {
                    shown += "|" + Ui.Find<Control>(setup, "PaperSizeComboListBox").Text + " " + Ui.Find<Control>(setup, "OrientationComboListBox").Text;
                    Ui.Click(setup, "Cancel");
                });
            });
            Assert.Equal(folder + "/|" + Pdf.Forms.Texts.FnNewName + "|False|False|A5 Landscape", shown);
        }

        [Fact]
        public void TheChartShowsTheRulerHandedIn()
        {
            string folder = Ui.TempFolder();
            RecordingClass recording = Program.Open(Ui.WriteRecording(folder));
            Ui.Answer();
            // The charts for the two trackers must differ, so the ruler at record 2 is drawn into
            // the image.
            Assert.NotEqual(ChartImage(recording, new TrackerClass(), folder), ChartImage(recording, new TrackerClass { Record1 = 2 }, folder));
        }

        private static byte[] ChartImage(RecordingClass recording, TrackerClass tracker, string folder)
        {
            // The dialog gets the tracker directly; after the job, the form is closed so that
            // ShowModal returns.
            Ui.Drive(() => new CreatePdfDialogClass("CreatePdfDialog", recording, tracker).ShowModal(), form =>
            {
                Create(form, folder);
                form.Close();
            });
            // pdfimages names the first extracted image chart-000.png, which here is the chart.
            Tool("pdfimages", "-png " + folder + "/rec.pdf " + folder + "/chart");
            return File.ReadAllBytes(folder + "/chart-000.png");
        }

        /// <summary>
        /// Opens the create-PDF dialog of the example for the recording, runs act and then closes
        /// the form.
        /// </summary>
        private static void Drive(string path, Action<Form> act)
        {
            Ui.Drive(() => Example.Main(new[] { "pdf", path }), form =>
            {
                act(form);
                form.Close();
            });
        }

        /// <summary>
        /// Creates the PDF in the folder, without showing it, and waits until the job has ended.
        /// </summary>
        private static void Create(Form form, string folder)
        {
            Ui.SetText(form, "FolderTextBox", folder);
            Check(form, false, "ShowPdf");
            Ui.Click(form, "ApplicationSpecific3");
            Button create = Ui.Find<Button>(form, "ApplicationSpecific3");
            // Up to 3000 × 10 ms, about 30 s, of message pumping for the job to re-enable the
            // create button.
            for (int i = 0; i < 3000 && !create.Enabled; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(create.Enabled, "the job did not end");
        }

        /// <summary>
        /// Each box is named without its "CheckBox" suffix and set to the given value.
        /// </summary>
        private static void Check(Form form, bool value, params string[] boxes)
        {
            foreach (string box in boxes)
            {
                Ui.Find<CheckBox>(form, box + "CheckBox").Checked = value;
            }
        }

        /// <summary>
        /// Sets a part in the header/footer dialog (button null: the part shown) to the type, with
        /// the graphic or text, and applies it.
        /// </summary>
        private static void Part(Form dialog, string button, int type, string text = "")
        {
            if (button != null)
            {
                Ui.Click(dialog, button + "Button");
            }
            Ui.Find<ComboBox>(dialog, "DisplayComboListBox").SelectedIndex = type;
            // Type 1 takes a graphic path; every other type takes text.
            Ui.SetText(dialog, type == 1 ? "UserGraphicTextBox" : "UserTextMultilineTextBox", text);
            Ui.Click(dialog, "Apply");
        }

        /// <summary>
        /// The recording of Ui.WriteRecording, or one of that many channels "Ci" [V] and records,
        /// with a comment, a remark and a favourite.
        /// </summary>
        private static string Write(string folder, string name, int channels = 0, int records = 0)
        {
            // The default recording is always written and opened; given a channel count, it is
            // replaced by one built from the given number of records 0.5 s apart and channels
            // named "C" plus their index, filled with zeros.
            RecordingClass recording = Ui.Open(Ui.WriteRecording(folder, name));
            if (channels > 0)
            {
                recording = Ui.Build(Enumerable.Range(0, records).Select(i => i * 0.5).ToArray(), false,
                                     Enumerable.Range(0, channels).Select(i => ("C" + i, "V", 0.0, 1.0, new double[records])).ToArray());
            }
            recording.FilePath = Path.Combine(folder, name);
            recording.MetaData.Common.Comment = "Note one\nline two";
            // The comment's two lines, the remark at (2, 2) and the favourite of the current view
            // give the comment, remark and favourite parts something to print.
            recording.Remarks.Add(2, 2).Text = "peak";
            recording.Favorites.Add("zoomed", recording.ViewManager.SelectedView.GetMemoryStream());
            Assert.True(recording.SaveToFile());
            return recording.FilePath;
        }

        private static string Text(string pdf)
        {
            return Tool("pdftotext", pdf + " -");
        }

        /// <summary>
        /// The images of the PDF, without alpha masks, as "page width height".
        /// </summary>
        private static string[] Images(string pdf)
        {
            // pdfimages -list puts two heading lines above rows of page, number, type, width and
            // height; only rows of type image are kept, which drops the mask entries.
            return Tool("pdfimages", "-list " + pdf).Split('\n').Skip(2).Select(line => line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                .Where(cells => cells.Length > 4 && cells[2] == "image").Select(cells => cells[0] + " " + cells[3] + " " + cells[4]).ToArray();
        }

        private static string Tool(string tool, string arguments)
        {
            // Starts the tool found on the path and returns its whole standard output.
            return Process.Start(new ProcessStartInfo(tool, arguments) { UseShellExecute = false, RedirectStandardOutput = true }).StandardOutput.ReadToEnd();
        }
    }
}
