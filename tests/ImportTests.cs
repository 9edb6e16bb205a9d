/*
 * Tests the import of delimited text through the import dialog, started from Program.Main with a
 * file path, from Example.Main with "import", or by building the dialog directly. Most tests
 * change the delimiter or time options on the form and check Ok's state and the Error label. After
 * Ok, they open the .herf4 written next to the CSV and compare channels, values and times. Check
 * pumps messages after each radio change, so the dialog has reacted before the next assertion.
 */
using System;
using System.IO;
using System.Windows.Forms;
using MelriNo.Forms;
using MelriNo.Recording.Forms;
using Xunit;

namespace MelriNo.Recording.Tests
{
    /// <summary>
    /// The import of delimited text through the import dialog.
    /// </summary>
    public class ImportTests
    {
        /// <summary>
        /// Writes the text as data.csv into a fresh temporary folder; the import puts its .herf4
        /// beside it under the same name.
        /// </summary>
        private static string WriteCsv(string text)
        {
            string path = Path.Combine(Ui.TempFolder(), "data.csv");
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Semicolons, decimal commas, day.month.year stamps and names with units in brackets; the
        /// stamps are 1 s and then 2 s apart.
        /// </summary>
        private const string DateTimeCsv = "Zeit;Spannung [V];Strom [A]\n09.03.2011 14:30:22;1,5;0,1\n09.03.2011 14:30:23;2,5;0,2\n09.03.2011 14:30:25;3,5;0,15\n";

        /// <summary>
        /// DoEvents lets the dialog handle the change before the test reads its state.
        /// </summary>
        private static void Check(Form form, string radio)
        {
            Ui.Find<RadioButton>(form, radio).Checked = true;
            Application.DoEvents();
        }

        private static bool OkEnabled(Form form)
        {
            return Ui.Find<Button>(form, "Ok").Enabled;
        }

        [Fact]
        public void StartWithTextFileImportsAndOpensTheViewer()
        {
            string csv = WriteCsv(DateTimeCsv);
            bool semicolon = false, dateTime = false;
            string title = null;
            // Program.Main shows the import dialog first and, after Ok, a viewer whose title is
            // the new file's path; each form gets its own callback, in order.
            Ui.Drive(() => Program.Main(new[] { csv }), dialog =>
            {
                semicolon = Ui.Find<RadioButton>(dialog, "semicolonButton").Checked;
                dateTime = Ui.Find<RadioButton>(dialog, "firstColumnDateTimeButton").Checked;
                Ui.Click(dialog, "Ok");
            }, viewer =>
            {
                title = viewer.Text;
                viewer.Close();
            });
            // Both radio buttons must be preselected from the file content, since the test never
            // sets them.
            Assert.True(semicolon && dateTime, "the detected delimiter and time column are chosen");
            Assert.Equal(Path.ChangeExtension(csv, "herf4"), title);
        }

        [Fact]
        public void CancelEndsTheProgram()
        {
            string csv = WriteCsv(DateTimeCsv);
            // Cancelling the import makes the driven run yield 1.
            Assert.Equal(1, Ui.Drive(() => Program.Main(new[] { csv }), dialog => Ui.Click(dialog, "Cancel")));
        }

        [Fact]
        public void ImportedRecordingKeepsChannelsValuesAndAbsoluteTimes()
        {
            string csv = WriteCsv(DateTimeCsv);
            Ui.Drive(() => Example.Main(new[] { "import", csv }), dialog => Ui.Click(dialog, "Ok"));
            RecordingClass recording = Ui.Open(Path.ChangeExtension(csv, "herf4"));
            // The time column is no channel, so three columns give two channels.
            Assert.Equal(2, recording.MetaData.Common.ChannelCount);
            // The bracketed unit is split off the header, leaving the bare name.
            Assert.Equal("Spannung", recording.MetaData.GetChannel(0).Name);
            Assert.Equal("A", recording.MetaData.GetChannel(1).Unit);
            // Values are read with the decimal comma; GetValue takes the channel, then the record,
            // so (0, 2) is the third voltage, 3,5.
            Assert.Equal(3.5, recording.GetValue(0, 2));
            Assert.Equal(0.15, recording.GetValue(1, 2));
            Assert.True(recording.MetaData.Time.AbsolutFormatIsPossible);
            Assert.Equal(new DateTime(2011, 3, 9, 14, 30, 22), recording.MetaData.Time.DateTimeAtZero);
            // Times are seconds after the first stamp: 14:30:22, :23 and :25 give 0, 1 and 3.
            Assert.Equal(new double[] { 0, 1, 3 }, recording.MetaData.Time.Times);
        }

        [Fact]
        public void DelimiterThatDoesNotFitShowsErrorAndDisablesOk()
        {
            string csv = WriteCsv(DateTimeCsv);
            Ui.Drive(() => Example.Main(new[] { "import", csv }), dialog =>
            {
                // Each of these splits the semicolon file wrongly, so each must disable Ok and
                // fill the Error label.
                foreach (string radio in new[] { "commaButton", "tabButton", "fixedWidthButton" })
                {
                    Check(dialog, radio);
                    Assert.False(OkEnabled(dialog), radio);
                    Assert.NotEqual("", Ui.Find<Label>(dialog, "Error").Text);
                }
                // Typing into othersTxt selects othersButton by itself, and with ";" the file
                // parses again.
                Ui.SetText(dialog, "othersTxt", ";");
                Application.DoEvents();
                Assert.True(Ui.Find<RadioButton>(dialog, "othersButton").Checked);
                Assert.True(OkEnabled(dialog));
                Assert.Equal("", Ui.Find<Label>(dialog, "Error").Text);
                Ui.SetText(dialog, "othersTxt", "");
                Assert.False(OkEnabled(dialog), "the emptied box shows its error");
                Ui.Click(dialog, "Cancel");
            });
            // Cancel after the failed attempts writes no .herf4.
            Assert.False(File.Exists(Path.ChangeExtension(csv, "herf4")));
        }

        [Fact]
        public void OtherDelimiterTakesExactlyOneCharacter()
        {
            string csv = WriteCsv(DateTimeCsv);
            // Building the dialog directly gives access to the page OptionReadTxtData, whose
            // HasError is read while the form is shown.
            var dialog = new Import.Forms.ImportRecordingDialogClass("ImportRecordingDialog", new Import.ImportRecordingClass(csv));
            PageClass page = dialog.BaseDialog.PageBox["OptionReadTxtData"];
            bool twoCharacters = false, oneCharacter = true;
            Ui.Drive(() => dialog.ShowModal(), form =>
            {
                Ui.SetText(form, "othersTxt", ";;");
                // Two characters count as an error, and one is accepted.
                twoCharacters = page.HasError();
                Ui.SetText(form, "othersTxt", ";");
                oneCharacter = page.HasError();
                Ui.Click(form, "Cancel");
            });
            Assert.True(twoCharacters);
            Assert.False(oneCharacter);
        }

        [Fact]
        public void TimeOptionsReparse()
        {
            // Seconds with a decimal comma, so the first column is detected as seconds.
            string csv = WriteCsv("t;U\n0;1\n0,5;2\n1;3\n");
            Ui.Drive(() => Example.Main(new[] { "import", csv }), dialog =>
            {
                Assert.True(Ui.Find<RadioButton>(dialog, "firstColumnSecsButton").Checked);
                Check(dialog, "firstColumnDateTimeButton");
                Assert.False(OkEnabled(dialog), "seconds are no dates");
                Check(dialog, "noTimeReferenceButton");
                Assert.True(OkEnabled(dialog));
                // Typing a step selects addTimeButton; the file's first column still stays out of
                // the channels, as the values checked below show.
                Ui.SetText(dialog, "timeTxt", "0.25");
                Application.DoEvents();
                Assert.True(Ui.Find<RadioButton>(dialog, "addTimeButton").Checked);
                Ui.SetText(dialog, "timeTxt", "abc");
                Assert.False(OkEnabled(dialog), "a step that is no number");
                Ui.SetText(dialog, "timeTxt", "0.25");
                Assert.True(OkEnabled(dialog));
                Ui.Click(dialog, "Ok");
            });
            RecordingClass recording = Ui.Open(Path.ChangeExtension(csv, "herf4"));
            // A step of 0.25 gives record n the time n × 0.25, so 0, 0.25 and 0.5, and no absolute
            // time is possible.
            Assert.Equal(new double[] { 0, 0.25, 0.5 }, recording.MetaData.Time.Times);
            Assert.False(recording.MetaData.Time.AbsolutFormatIsPossible);
            Assert.Equal(new[] { 1.0, 2, 3 }, new[] { recording.GetValue(0, 0), recording.GetValue(0, 1), recording.GetValue(0, 2) });
        }
    }
}
