using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MelriNo.Io;
using MelriNo.Recording.Data;

namespace MelriNo.Recording.Import
{
    /// <summary>
    /// Where the time of each record comes from. The first column is never a channel: it holds
    /// the times, or is ignored.
    /// </summary>
    public enum TimeColumnEnum
    {
        NoTimeReference,
        CreateTimeReference,
        FirstColumnDateTime,
        FirstColumnSeconds
    }

    /// <summary>
    /// A delimited text file read as a recording: the first line holds the channel names, each
    /// further line a record.
    /// </summary>
    public class ImportRecordingClass
    {
        private static readonly char[] Delimiters = { '\t', ';', ',' };

        private bool fixedWidth;
        private double step = 1;
        private string[] captions = new string[0];
        private List<string[]> cells = new List<string[]>();
        private double[] times;
        private DateTime dateTimeAtZero;

        public ImportRecordingClass(PathClass fileName)
        {
            FileName = fileName;
            try
            {
                CsvData = File.ReadAllLines(fileName);
            }
            catch (Exception exception)
            {
                CsvData = new string[] { exception.Message };
            }
        }

        public PathClass FileName { get; private set; }

        /// <summary>
        /// The raw lines of the file.
        /// </summary>
        public string[] CsvData { get; private set; }

        public char Delimiter { get; private set; }

        public TimeColumnEnum TimeColumn { get; private set; }

        public int ColumnCount
        {
            get { return captions.Length; }
        }

        public int RecordCount
        {
            get { return cells.Count; }
        }

        public int RowCount
        {
            get { return CsvData.Length; }
        }

        /// <summary>
        /// Detects the delimiter (tab, semicolon or comma, whichever splits every line alike) and
        /// the time column, and reads the file with them.
        /// </summary>
        public ResultClass Parse()
        {
            Delimiter = Delimiters.FirstOrDefault(d => Split(d, false) != null);
            fixedWidth = false;
            ResultClass result = Split();
            if (!result)
            {
                return result;
            }
            TimeColumn = TimeColumnEnum.NoTimeReference;
            if (cells.Count > 0 && cells.All(row => ParseDateTime(row[0]) != null && ParseNumber(row[0]) == null))
            {
                TimeColumn = TimeColumnEnum.FirstColumnDateTime;
            }
            else if (cells.Count > 0 && cells.All(row => ParseNumber(row[0]) != null))
            {
                TimeColumn = TimeColumnEnum.FirstColumnSeconds;
            }
            return ReadTimes();
        }

        public ResultClass Parse(char delimiter)
        {
            return Parse(delimiter, false);
        }

        /// <summary>
        /// Reads the file with the delimiter; with fixedWidth the columns are separated by runs
        /// of blanks.
        /// </summary>
        public ResultClass Parse(char delimiter, bool fixedWidth)
        {
            Delimiter = delimiter;
            this.fixedWidth = fixedWidth;
            ResultClass result = Split();
            return result ? ReadTimes() : result;
        }

        public ResultClass Parse(TimeColumnEnum timeColumn)
        {
            TimeColumn = timeColumn;
            ResultClass result = Split();
            return result ? ReadTimes() : result;
        }

        /// <summary>
        /// Creates the times from the record number: record n is at n * step seconds.
        /// </summary>
        public ResultClass Parse(TimeColumnEnum timeColumn, double step)
        {
            this.step = step;
            return Parse(timeColumn);
        }

        public string GetCaption(int column)
        {
            return captions[column];
        }

        /// <summary>
        /// The text of a cell; in the first column the created time where times are created.
        /// </summary>
        public string GetTextValue(int column, int row)
        {
            if (column == 0 && TimeColumn == TimeColumnEnum.CreateTimeReference)
            {
                return times[row].ToString(CultureInfo.CurrentCulture);
            }
            return cells[row][column];
        }

        /// <summary>
        /// Writes the parsed data as a recording in the herf4 layout.
        /// </summary>
        public void SaveToBinaryStream(Stream stream)
        {
            RecordingClass recording = new RecordingClass();
            recording.MetaData.Common.Caption = FileName.FileNameWithoutExtension;
            TimeMetaDataClass time = recording.MetaData.Time;
            time.RecordCount = cells.Count;
            time.HasTimes = TimeColumn != TimeColumnEnum.NoTimeReference;
            time.Times = time.HasTimes ? times : null;
            time.AbsolutFormatIsPossible = TimeColumn == TimeColumnEnum.FirstColumnDateTime;
            time.DateTimeAtZero = dateTimeAtZero;
            for (int column = 1; column < captions.Length; column++)
            {
                double[] values = cells.Select(row => ParseNumber(row[column]).Value).ToArray();
                double lower = values.Length > 0 ? values.Min() : 0, upper = values.Length > 0 ? values.Max() : 0;
                string name = captions[column], unit = "";
                int bracket = name.LastIndexOf('[');
                if (bracket > 0 && name.EndsWith("]"))
                {
                    unit = name.Substring(bracket + 1, name.Length - bracket - 2);
                    name = name.Substring(0, bracket).Trim();
                }
                RangeStruct range = lower < upper ? new RangeStruct(lower, upper) : new RangeStruct(lower - 1, upper + 1);
                recording.AddChannel(new ChannelMetaDataClass(column, name, unit, range), values, null, null);
            }
            recording.ViewManager.Reset(1);
            recording.SaveToStream(stream);
        }

        /// <summary>
        /// Splits every non-empty line into the same number of columns (at least two); the first
        /// line gives the captions, and every value of the channel columns must be a number.
        /// </summary>
        private ResultClass Split()
        {
            List<string[]> rows = Split(Delimiter, fixedWidth);
            if (rows == null)
            {
                cells.Clear();
                captions = new string[0];
                return new ResultClass(string.Format("The lines can't be split into the same columns at '{0}'.", Delimiter), null);
            }
            captions = rows[0];
            cells = rows.Skip(1).ToList();
            for (int row = 0; row < cells.Count; row++)
            {
                for (int column = 1; column < captions.Length; column++)
                {
                    if (ParseNumber(cells[row][column]) == null)
                    {
                        return new ResultClass(string.Format("Line {0}, column {1}: '{2}' is not a number.", row + 2, column + 1, cells[row][column]), null);
                    }
                }
            }
            return true;
        }

        private List<string[]> Split(char delimiter, bool fixedWidth)
        {
            if (delimiter == '\0')
            {
                return null;
            }
            List<string[]> rows = CsvData.Where(line => line.Trim() != "")
                .Select(line => fixedWidth ? line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)
                                           : line.Split(delimiter).Select(cell => cell.Trim().Trim('"')).ToArray())
                .ToList();
            if (rows.Count == 0 || rows[0].Length < 2 || rows.Any(row => row.Length != rows[0].Length))
            {
                return null;
            }
            return rows;
        }

        /// <summary>
        /// Takes the record times from the first column, or creates them, as TimeColumn says.
        /// </summary>
        private ResultClass ReadTimes()
        {
            times = new double[cells.Count];
            dateTimeAtZero = DateTime.MinValue;
            for (int row = 0; row < cells.Count; row++)
            {
                string text = cells[row][0];
                switch (TimeColumn)
                {
                    case TimeColumnEnum.CreateTimeReference:
                        times[row] = row * step;
                        break;
                    case TimeColumnEnum.FirstColumnSeconds:
                        double? seconds = ParseNumber(text);
                        if (seconds == null)
                        {
                            return new ResultClass(string.Format("Line {0}: '{1}' is not a time in seconds.", row + 2, text), null);
                        }
                        times[row] = seconds.Value;
                        break;
                    case TimeColumnEnum.FirstColumnDateTime:
                        DateTime? dateTime = ParseDateTime(text);
                        if (dateTime == null)
                        {
                            return new ResultClass(string.Format("Line {0}: '{1}' is not a date and time.", row + 2, text), null);
                        }
                        if (row == 0)
                        {
                            dateTimeAtZero = dateTime.Value;
                        }
                        times[row] = (dateTime.Value - dateTimeAtZero).TotalSeconds;
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// A number with a point or a comma as the decimal separator, or null.
        /// </summary>
        private static double? ParseNumber(string text)
        {
            double value;
            if (double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// A date and time as "09.03.2011 14:30:22", or as the current culture writes it, or null.
        /// </summary>
        private static DateTime? ParseDateTime(string text)
        {
            DateTime value;
            if (DateTime.TryParseExact(text, "dd.MM.yyyy HH:mm:ss.FFF", CultureInfo.InvariantCulture, DateTimeStyles.None, out value)
                || DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out value)
                || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
            {
                return value;
            }
            return null;
        }
    }
}
