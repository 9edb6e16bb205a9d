/*
 * Runs an export as an asynchronous job and picks the recordings by mode: the selected one, all
 * open ones, or every .herf4 file in the export folder, each loaded into a new recording for the
 * run. For each recording Export finds the record range and builds the column names and units,
 * then either hands them to WriteTdms or builds and writes the text rows itself. Column widths,
 * quoting and encoding come from the settings. A cancel request is checked between recordings, not
 * while one is being written.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using MelriNo.Forms;
using MelriNo.Io;
using MelriNo.Recording.View;

namespace MelriNo.Recording.Export.Jobs
{
    /// <summary>
    /// Writes the export files that the settings describe: one file per recording, named after
    /// the recording with the settings' extension in the output directory (Path's directory), or
    /// the asked file name that Path holds for the current recording.
    /// Text formats: a header row (names, units behind them or in their own row), then a row per
    /// record; an optional date/time column, the time and the channels.
    /// TDMS: one segment (lead-in, metadata, raw data) with the root, one group named after the
    /// file and a float64 channel for the time and for each recording channel, each with its
    /// "unit_string"; with the date the group holds the start as "wf_start_time".
    /// </summary>
    public class ExportJobClass : AsyncJobClass
    {
        private ExportSettingsClass settings;

        public ExportJobClass(ExportSettingsClass settings)
        {
            this.settings = settings;
        }

        public override void Run()
        {
            // For the current document an asked file name in Path wins; an empty FileName falls
            // back to the recording's name in Path's directory.
            if (settings.Mode == ModeEnum.CurrentDocument)
            {
                RecordingClass recording = (RecordingClass)settings.DocumentManager.SelectedDocument;
                Export(recording, settings.Path.FileName.Length > 0 ? settings.Path : GetFileName(recording.FilePath));
                return;
            }
            // recordings stays null for a folder export, so recordings?[i] yields null and the
            // loop loads each file itself.
            List<RecordingClass> recordings = settings.Mode == ModeEnum.AllOpenDocuments
                ? settings.DocumentManager.OpenDocuments.Cast<RecordingClass>().ToList() : null;
            // For open documents files is only an array of nulls, used for its length.
            string[] files = recordings == null ? Directory.GetFiles(settings.ExportFolder, "*.herf4") : new string[recordings.Count];
            for (int i = 0; i < files.Length && !IsCancelRequested; i++)
            {
                RecordingClass recording = recordings?[i];
                if (recording == null)
                {
                    recording = new RecordingClass { FilePath = files[i] };
                    // A file that fails to load throws and ends the whole run; exports already
                    // written stay on disk.
                    ResultClass result = recording.ImportBinary(new MemoryStream(File.ReadAllBytes(files[i])));
                    if (!result) throw new InvalidDataException(files[i] + ": " + result.ErrorMessage);
                }
                Export(recording, GetFileName(recording.FilePath));
            }
        }

        private PathClass GetFileName(PathClass recordingPath)
        {
            // The directory string is joined to the name by plain concatenation, so it has to end
            // with a path separator.
            return (string)settings.Path.Directory + recordingPath.FileNameWithoutExtension + "." + settings.Extension;
        }

        private void Export(RecordingClass recording, PathClass fileName)
        {
            TimeViewClass time = recording.ViewManager.SelectedView.Time;
            // A complete export covers records 0 to RecordCount-1; an empty recording gives last =
            // -1 and no data rows.
            int first = 0, last = recording.RecordCount - 1;
            if (settings.ExportRange == ExportRangeEnum.OnlySelectedData)
            {
                // Maps the view's current time range to record indices, replacing both ends.
                time.GetRecordRange(time.CurrentRange, out first, out last);
            }
            TimeMetaDataClass meta = recording.MetaData.Time;
            bool tdms = settings.DataFormat == DataFormatEnum.Tdms;
            // A date column only appears when asked for and when the recording has times with an
            // absolute start.
            bool date = settings.WithDate && meta.HasTimes && meta.AbsolutFormatIsPossible;

            List<string> names = new List<string> { "Time" };
            // The time gets the unit "s" only when times exist and are written as seconds; TDMS
            // always writes seconds, while text and day fractions get no unit.
            List<string> units = new List<string> { meta.HasTimes && (tdms || settings.TimeSettings == TimeSettingsEnum.OnlySeconds) ? "s" : "" };
            for (int c = 0; c < recording.MetaData.Common.ChannelCount; c++)
            {
                names.Add(recording.MetaData.GetChannel(c).Name);
                units.Add(recording.MetaData.GetChannel(c).Unit);
            }
            if (tdms)
            {
                // TDMS takes the names and units before the date column is inserted; the date goes
                // in as the group's start timestamp instead.
                WriteTdms(recording, fileName, names, units, first, last, date ? meta.DateTimeAtZero : (DateTime?)null);
                return;
            }

            if (date)
            {
                // Inserted at index 0 to match the cell order built for each row below.
                names.Insert(0, "Date/Time");
                units.Insert(0, "");
            }
            List<string[]> rows = new List<string[]>();
            bool unitRow = settings.UnitSettings == UnitSettingsEnum.UnitInOwnRow;
            bool behind = settings.UnitSettings == UnitSettingsEnum.UnitBehindName;
            // E.g. name "Force" with unit "N" gives "Force [N]" when units go behind names; an
            // empty unit leaves the bare name.
            rows.Add(names.Select((name, i) => Quote(behind && units[i] != "" ? name + " [" + units[i] + "]" : name)).ToArray());
            if (unitRow) rows.Add(units.Select(Quote).ToArray());
            for (int r = first; r <= last; r++)
            {
                List<string> cells = new List<string>();
                double seconds = time.GetValue(r);
                // Each row's date is the start plus the record's seconds, formatted with the
                // invariant culture so the pattern stays fixed.
                if (date) cells.Add(Quote(meta.DateTimeAtZero.AddSeconds(seconds).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)));
                // The Windows format divides by 86400 to give days, e.g. 43200 s gives 0.5; only
                // the text form is quoted.
                cells.Add(settings.TimeSettings == TimeSettingsEnum.TimeAsText ? Quote(time.ValueToString(seconds, false))
                    : Number(settings.TimeSettings == TimeSettingsEnum.TimeInWindowsFormat ? seconds / 86400 : seconds));
                for (int c = 0; c < recording.MetaData.Common.ChannelCount; c++)
                {
                    cells.Add(Number(recording.GetValue(c, r)));
                }
                rows.Add(cells.ToArray());
            }

            // Sufficient width: the column's longest cell; a typed width: that width for all.
            int[] widths = names.Select((name, i) => settings.ColumnWidthIndex == 1 ? rows.Max(row => row[i].Length)
                : settings.ColumnWidthIndex == -1 ? settings.ColumnWidth : 0).ToArray();
            // EncodingIndex 1 selects code page 1252; any other value gives UTF-8.
            Encoding encoding = settings.EncodingIndex == 1 ? Encoding.GetEncoding(1252) : Encoding.UTF8;
            // Any ColumnWidthIndex other than 1 or -1 gives width 0, and PadLeft(0) leaves a cell
            // unchanged; cells longer than a typed width are not cut.
            File.WriteAllLines(fileName, rows.Select(row => string.Join(settings.Delimiter, row.Select((cell, i) => cell.PadLeft(widths[i])))), encoding);
        }

        private string Quote(string text)
        {
            // An empty Quotation leaves the text unchanged.
            return settings.Quotation + text + settings.Quotation;
        }

        private static string Number(double value)
        {
            // Uses the current culture, so the decimal separator follows the machine's settings,
            // e.g. 1.5 may come out as "1,5".
            return value.ToString(CultureInfo.CurrentCulture);
        }

        private static void WriteTdms(RecordingClass recording, PathClass fileName, List<string> names, List<string> units, int first, int last, DateTime? start)
        {
            // The value count never goes below 0, so an empty range writes objects with no values.
            int count = Math.Max(0, last - first + 1);
            // Object paths put names in single quotes with inner quotes doubled, e.g. a file named
            // o'k gives /'o''k'.
            string group = "/'" + fileName.FileNameWithoutExtension.Replace("'", "''") + "'";
            MemoryStream metaData = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(metaData);
            // The object count covers the root, the group and one object per name, the time
            // included.
            writer.Write(names.Count + 2);
            WriteString(writer, "/");
            // uint.MaxValue marks an object without raw data; its property count follows.
            writer.Write(uint.MaxValue);
            writer.Write(0);
            WriteString(writer, group);
            writer.Write(uint.MaxValue);
            writer.Write(start.HasValue ? 1 : 0);
            if (start.HasValue)
            {
                // Timestamp: fractions of 2^-64 s, then seconds since 1904-01-01 UTC.
                long ticks = (start.Value.ToUniversalTime() - new DateTime(1904, 1, 1)).Ticks;
                WriteString(writer, "wf_start_time");
                writer.Write(0x44);
                // The fraction is the leftover ticks as a share of a second, scaled by 2^64; e.g.
                // 0.5 s left over gives 2^63.
                writer.Write((ulong)(ticks % TimeSpan.TicksPerSecond / (double)TimeSpan.TicksPerSecond * 18446744073709551616.0));
                // The whole seconds come after the fraction.
                writer.Write(ticks / TimeSpan.TicksPerSecond);
            }
            for (int i = 0; i < names.Count; i++)
            {
                // Raw data index: its length (20), float64 (10), dimension 1, value count.
                WriteString(writer, group + "/'" + names[i].Replace("'", "''") + "'");
                writer.Write(20);
                writer.Write(10);
                writer.Write(1);
                writer.Write((ulong)count);
                // Each channel carries exactly one property, its unit as a string value.
                writer.Write(1);
                WriteString(writer, "unit_string");
                writer.Write(0x20);
                WriteString(writer, units[i]);
            }

            TimeViewClass time = recording.ViewManager.SelectedView.Time;
            using (BinaryWriter file = new BinaryWriter(File.Create(fileName)))
            {
                // Lead-in: tag, table of contents (metadata, new object list, raw data), version,
                // the segment's length after the lead-in, the raw data's offset in it.
                file.Write(Encoding.ASCII.GetBytes("TDSm"));
                file.Write(0x0E);
                file.Write(4713);
                // The segment length after the lead-in is the metadata plus 8 bytes per value;
                // e.g. 3 names and 100 records add 2,400 bytes.
                file.Write(metaData.Length + 8L * count * names.Count);
                file.Write(metaData.Length);
                file.Write(metaData.ToArray());
                // Writes channel by channel, not record by record: index 0 is the time, and index
                // i is recording channel i-1.
                for (int i = 0; i < names.Count; i++)
                {
                    for (int r = first; r <= last; r++)
                    {
                        file.Write(i == 0 ? time.GetValue(r) : recording.GetValue(i - 1, r));
                    }
                }
            }
        }

        /// <summary>
        /// The length prefix is a plain 4-byte int, unlike the 7-bit encoded prefix of
        /// BinaryWriter.Write(string).
        /// </summary>
        private static void WriteString(BinaryWriter writer, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            writer.Write(bytes.Length);
            writer.Write(bytes);
        }
    }
}
