/*
 * Exercises the export dialog started through Example.Main with "export" and the recording paths,
 * then checks the files it writes to disk. Each test drives the form through Drive. Export sets
 * the output folder, applies the test's control changes and calls Run, which clicks Ok and pumps
 * messages until the job has unlocked the dialog. Answers for message boxes and prompts are queued
 * with Ui.Answer before the form opens, and the returned list collects what was asked. Expected
 * rows come from Table, the content the recording from Ui.WriteRecording is checked against.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MelriNo.Recording.Export.Forms;
using Xunit;

namespace MelriNo.Recording.Tests
{
    /// <summary>
    /// The export dialog and its job, opened through the example; each test reads the files written.
    /// </summary>
    public class ExportTests
    {
        /// <summary>
        /// The header and five records expected from the recording of Ui.WriteRecording: a time
        /// column and two channels, as plain cells before any separator, quotation or width is
        /// applied.
        /// </summary>
        private static readonly string[][] Table = { new[] { "Time [s]", "U [V]", "I [A]" }, new[] { "0", "1", "0.1" },
            new[] { "0.5", "2", "0.2" }, new[] { "1", "3", "0.3" }, new[] { "1.5", "4", "0.2" }, new[] { "2", "5", "0.1" } };

        [Fact]
        public void TextCsvAndFormattedTextAreWrittenUnderTheRecordingsName()
        {
            string folder = Ui.TempFolder();
            string[] path = { Ui.WriteRecording(folder) };
            Export(folder, path, form => { });
            // With no control changed, the format is tab-separated and the file takes the
            // recording's name with .txt.
            Assert.Equal(Table.Select(row => string.Join("\t", row)), File.ReadAllLines(Path.Combine(folder, "rec.txt")));
            Export(folder, path, form => Select(form, "DataFormatComboListBox", 1));
            // The CSV separator follows the current culture's list separator, so the expectation
            // reads it from the same place.
            string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            Assert.Equal(Table.Select(row => string.Join(separator, row)), File.ReadAllLines(Path.Combine(folder, "rec.csv")));
            Export(folder, path, form => Select(form, "DataFormatComboListBox", 2));
            // Format index 2 pads the fields to widths 8, 5 and 5 and joins them with single
            // spaces, e.g. "0.5" in the first column becomes five spaces then "0.5", written to
            // .prn.
            Assert.Equal(Table.Select(row => string.Format("{0,8} {1,5} {2,5}", row)), File.ReadAllLines(Path.Combine(folder, "rec.prn")));
        }

        [Fact]
        public void OwnFormattingWritesTheTypedValuesAndTheSettingsComeBack()
        {
            string folder = Ui.TempFolder();
            string[] path = { Ui.WriteRecording(folder) };
            string[] names = { "DataFormatComboListBox", "QuotationComboBox", "DelimiterComboBox", "ColumnWidthComboBox", "FileExtensionTextBox" };
            Export(folder, path, form =>
            {
                Select(form, names[0], 4);
                // Index 0 of the value array is never used; the loop gives quotation "*",
                // delimiter "|", width 9 and extension "dat" to names 1 to 4.
                for (int i = 1; i < names.Length; i++) Ui.SetText(form, names[i], new[] { "", "*", "|", "9", "dat" }[i]);
            });
            string[] lines = File.ReadAllLines(Path.Combine(folder, "rec.dat"));
            // Headers are quoted and then padded to width 9: "*U [V]*" has 7 characters, so two
            // spaces lead, while "*Time [s]*" has 10 and is left longer than the width; values
            // stay unquoted, so "0" gets eight spaces.
            Assert.Equal(new[] { "*Time [s]*|  *U [V]*|  *I [A]*", "        0|        1|      0.1" }, lines.Take(2));
            // The choice is persisted in the [Export] section of settings.ini in the output
            // folder; SkipWhile starts the search at that section header.
            Assert.Contains("E01DataFormat=OwnFormatting", File.ReadAllLines(Path.Combine(folder, "settings.ini")).SkipWhile(line => line != "[Export]"));

            string[] shown = null;
            // A second dialog with no changes must show all five controls as the first run left
            // them.
            Drive(path, form => shown = names.Select(name => Ui.Find<Control>(form, name).Text).ToArray());
            Assert.Equal(new[] { Texts.FormatOwnFormatting, "*", "|", "9", "dat" }, shown);
        }

        [Fact]
        public void RangeUnitsTimeDateAndEncoding()
        {
            string folder = Ui.TempFolder();
            string path = Ui.WriteRecording(folder);
            RecordingClass recording = Ui.Open(path);
            recording.FilePath = path;
            recording.MetaData.GetChannel(0).Name = "Uµ";
            // The selected view's time range is narrowed to 0.5–1 s and saved, so range index 1
            // exports only the two records at 0.5 s and 1 s.
            recording.ViewManager.SelectedView.Time.CurrentRange = new RangeStruct(0.5, 1);
            Assert.True(recording.SaveToFile());
            Export(folder, new[] { path }, form =>
            {
                Select(form, "ExportRangeComboListBox", 1);
                Select(form, "UnitComboListBox", 2);
                Select(form, "TimeComboListBox", 1);
                Select(form, "EncodingComboListBox", 1);
                Ui.Find<CheckBox>(form, "DateCheckBox").Checked = true;
            });
            // Unit index 2 moves the units out of the header into a line of their own, the date
            // column comes before the time, and the µ in the channel name survives only because
            // the chosen encoding matches the code page 1252 used for reading.
            Assert.Equal(new[] { "Date/Time\tTime\tUµ\tI", "\t\tV\tA", "2026-01-02 03:04:05.500\t0.500\t2\t0.2", "2026-01-02 03:04:06.000\t1.000\t3\t0.3" },
                         File.ReadAllLines(Path.Combine(folder, "rec.txt"), Encoding.GetEncoding(1252)));

            // This run meets the rec.txt left by the first, and the prompt it raises is answered
            // Yes; range and encoding are not touched and come back from the saved settings.
            Export(folder, new[] { path }, form =>
            {
                Select(form, "UnitComboListBox", 0);
                Select(form, "TimeComboListBox", 2);
                Ui.Find<CheckBox>(form, "DateCheckBox").Checked = false;
            }, MessageResultEnum.Yes);
            string[] lines = File.ReadAllLines(Path.Combine(folder, "rec.txt"), Encoding.GetEncoding(1252));
            // Unit index 0 leaves the units out of the header and writes no unit line, so lines[2]
            // is the second exported record, the one at 1 s.
            Assert.Equal("Time\tUµ\tI", lines[0]);
            // Time index 2 writes the time as an OLE Automation date counted from day zero, so 1 s
            // reads back as FromOADate(0) plus one second.
            Assert.Equal(DateTime.FromOADate(0).AddSeconds(1), DateTime.FromOADate(double.Parse(lines[2].Split('\t')[0])));
        }

        [Fact]
        public void TdmsHoldsOneGroupWithTheTimeAndEachChannel()
        {
            string folder = Ui.TempFolder();
            Export(folder, new[] { Ui.WriteRecording(folder) }, form =>
            {
                Select(form, "DataFormatComboListBox", 3);
                Ui.Find<CheckBox>(form, "DateCheckBox").Checked = true;
            });
            // The file is parsed as a single TDMS segment: a lead-in, metadata for the root, the
            // group and three channels, then the raw doubles.
            byte[] data = File.ReadAllBytes(Path.Combine(folder, "rec.tdms"));
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            Assert.Equal("TDSm", Encoding.ASCII.GetString(reader.ReadBytes(4)));
            // The raw data is the last 15 doubles: five records each of the time and the two
            // channels, 8 bytes apiece.
            int rawData = data.Length - 15 * 8;
            // After the four-byte tag, the lead-in holds flags, version and two offsets, 28 bytes
            // in all; both offsets count from the lead-in's end, so the next segment lies at the
            // file's end and the raw data at rawData minus 28.
            Assert.Equal(new long[] { 0x0E, 4713, data.Length - 28, rawData - 28 }, new long[] { reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt64(), reader.ReadInt64() });
            List<string> objects = new List<string>();
            for (int count = reader.ReadInt32(); count > 0; count--)
            {
                objects.Add(ReadString(reader));
                // An index length of 20 marks an object with raw data and is checked as type code
                // 10, one dimension and five values; other objects skip the check.
                if (reader.ReadInt32() == 20)
                {
                    Assert.Equal(new long[] { 10, 1, 5 }, new long[] { reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt64() });
                }
                for (int properties = reader.ReadInt32(); properties > 0; properties--)
                {
                    string name = ReadString(reader);
                    int type = reader.ReadInt32();
                    // A property of type 0x20 is read as a string; any other type is read as two
                    // 8-byte fields and recorded as type:first:second, which for the start time
                    // gives 68:0:seconds.
                    objects.Add(name + "=" + (type == 0x20 ? ReadString(reader) : type + ":" + reader.ReadUInt64() + ":" + reader.ReadInt64()));
                }
            }
            // The expected whole seconds from the epoch written in the code to the recording's
            // start, converted to UTC.
            long start = (long)(new DateTime(2026, 1, 2, 3, 4, 5).ToUniversalTime() - new DateTime(1904, 1, 1)).TotalSeconds;
            Assert.Equal(new[] { "/", "/'rec'", "wf_start_time=68:0:" + start, "/'rec'/'Time'", "unit_string=s",
                                 "/'rec'/'U'", "unit_string=V", "/'rec'/'I'", "unit_string=A" }, objects);
            // The metadata must end exactly where the raw data begins.
            Assert.Equal(rawData, reader.BaseStream.Position);
            // Raw values are laid out channel after channel, not record by record: all five times,
            // then U, then I.
            Assert.Equal(new[] { 0, 0.5, 1, 1.5, 2, 1, 2, 3, 4, 5, 0.1, 0.2, 0.3, 0.2, 0.1 }, Enumerable.Range(0, 15).Select(i => reader.ReadDouble()));
        }

        [Fact]
        public void AllOpenRecordingsAFolderOfRecordingsAndAnAskedFileName()
        {
            string folder = Ui.TempFolder();
            string[] paths = { Ui.WriteRecording(folder, "a.herf4"), Ui.WriteRecording(folder, "b.herf4") };
            string open = Directory.CreateDirectory(Path.Combine(folder, "open")).FullName;
            // Mode index 1 exports every recording handed to Main into the folder, each under its
            // own name.
            Export(open, paths, form => Select(form, "ModeComboListBox", 1));
            Assert.Equal(new[] { "a.txt", "b.txt" }, Directory.GetFiles(open).Select(Path.GetFileName).OrderBy(name => name));

            string output = Directory.CreateDirectory(Path.Combine(folder, "folder")).FullName;
            // Mode index 2 with only a.herf4 given is answered with the folder path and then Ok,
            // and both recordings found in that folder are exported.
            Export(output, paths.Take(1).ToArray(), form => Select(form, "ModeComboListBox", 2), folder, MessageResultEnum.Ok);
            Assert.Equal(new[] { "a.txt", "b.txt" }, Directory.GetFiles(output).Select(Path.GetFileName).OrderBy(name => name));
            Assert.Equal(Table[2], File.ReadAllLines(Path.Combine(output, "b.txt"))[2].Split('\t'));

            // A null answer cancels the name prompt that file-name index 1 raises, so Run must
            // find that the dialog never locked.
            Ui.Answer((object)null);
            Drive(paths, form =>
            {
                Ui.SetText(form, "ExportFolderTextBox", folder);
                Select(form, "ModeComboListBox", 0);
                Select(form, "FileNameComboListBox", 1);
                Assert.False(Run(form), "the cancelled name prompt still exported");
            });
            Assert.False(File.Exists(Path.Combine(folder, "a.txt")));

            string target = Path.Combine(folder, "chosen.txt");
            // Answering the name prompt with a full path writes the export there under that name.
            Export(folder, paths, form =>
            {
                Select(form, "ModeComboListBox", 0);
                Select(form, "FileNameComboListBox", 1);
            }, target);
            Assert.Equal(Table.Select(row => string.Join("\t", row)), File.ReadAllLines(target));

            string missing = Path.Combine(folder, "missing");
            // A folder that does not exist is created once the question is answered Yes.
            Export(missing, paths, form => Select(form, "ModeComboListBox", 1), MessageResultEnum.Yes);
            Assert.Equal(new[] { "a.txt", "b.txt" }, Directory.GetFiles(missing).Select(Path.GetFileName).OrderBy(name => name));
        }

        [Fact]
        public void InvalidWidthExtensionAndMissingDirectoryKeepTheDialogOpenUntilCorrected()
        {
            string folder = Ui.TempFolder();
            string output = Path.Combine(folder, "new", "out");
            // Three prompts are answered in order No, cancelled and Yes, across both clicks on Ok.
            List<string> asked = Ui.Answer(MessageResultEnum.No, null, MessageResultEnum.Yes);
            Drive(new[] { Ui.WriteRecording(folder) }, form =>
            {
                Ui.SetText(form, "ExportFolderTextBox", output);
                Select(form, "DataFormatComboListBox", 4);
                Ui.SetText(form, "ColumnWidthComboBox", "wide");
                Ui.SetText(form, "FileExtensionTextBox", "t?t");
                // An unparsable width and an extension with '?' keep the dialog open and unlocked,
                // and the missing directory is not created yet.
                Assert.False(Run(form));
                Assert.True(form.Visible);
                Assert.False(Directory.Exists(output));
                Ui.SetText(form, "ColumnWidthComboBox", "4");
                Ui.SetText(form, "FileExtensionTextBox", "txt");
                Assert.True(Run(form));
            });
            Assert.Equal(3, asked.Count);
            // Only the second prompt is checked: it must carry the invalid-value message, the
            // quoted bad extension and the missing-directory message.
            Assert.All(new[] { Texts.EdInvalidValue, "\"t?t\"", Texts.DirectoryNotExists }, text => Assert.Contains(text, asked[1]));
            Assert.Equal("   0\t   1\t 0.1", File.ReadAllLines(Path.Combine(output, "rec.txt"))[1]);
        }

        /// <summary>
        /// Sets the output directory and the controls, runs the export (which must lock the
        /// dialog) and returns what the message boxes and prompts asked, answered from answers.
        /// </summary>
        private static List<string> Export(string output, string[] recordings, Action<Form> set, params object[] answers)
        {
            // The answers are queued before the dialog opens, so every prompt during the run finds
            // one in order.
            List<string> asked = Ui.Answer(answers);
            Drive(recordings, form =>
            {
                // The folder is set before set runs, so a test can still override it.
                Ui.SetText(form, "ExportFolderTextBox", output);
                set(form);
                Assert.True(Run(form), "the dialog was not locked");
            });
            return asked;
        }

        /// <summary>
        /// Opens the export dialog for the recordings and runs act; a form still visible afterwards
        /// is cancelled so that Example.Main can return.
        /// </summary>
        private static void Drive(string[] recordings, Action<Form> act)
        {
            Ui.Drive(() => Example.Main(new[] { "export" }.Concat(recordings).ToArray()), form =>
            {
                act(form);
                if (form.Visible)
                {
                    Ui.Click(form, "Cancel");
                }
            });
        }

        /// <summary>
        /// Clicks the export button and waits until the dialog is unlocked; true when it was locked.
        /// </summary>
        private static bool Run(Form form)
        {
            Button button = Ui.Find<Button>(form, "Ok");
            button.PerformClick();
            // The lock is read right after the click: the job disables the container holding the
            // button, and a job that never started leaves it enabled.
            bool locked = !button.Parent.Enabled;
            // Messages are pumped for at most 2000 × 5 ms, about ten seconds, so the job's end can
            // re-enable the controls.
            for (int i = 0; i < 2000 && !button.Parent.Enabled; i++)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            Assert.True(button.Parent.Enabled, "the job did not end");
            return locked;
        }

        /// <summary>
        /// Setting SelectedIndex fires the combo box's change handlers as a user's choice would.
        /// </summary>
        private static void Select(Form form, string name, int index)
        {
            Ui.Find<ComboBox>(form, name).SelectedIndex = index;
        }

        /// <summary>
        /// Strings in the file are a 32-bit length followed by that many UTF-8 bytes.
        /// </summary>
        private static string ReadString(BinaryReader reader)
        {
            return Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32()));
        }
    }
}
