using System;
using System.IO;
using MelriNo.Io;

namespace MelriNo.Recording.Import
{
    /// <summary>
    /// Where the time of each record comes from.
    /// </summary>
    public enum TimeColumnEnum
    {
        NoTimeReference,
        CreateTimeReference,
        FirstColumnDateTime,
        FirstColumnSeconds
    }

    /// <summary>
    /// A delimited text file read as a recording: the first line holds the channel names.
    /// </summary>
    public class ImportRecordingClass
    {
        private const string Issue = "Issue 3: CSV import: ImportRecordingClass and the import dialog";

        public ImportRecordingClass(PathClass fileName)
        {
            FileName = fileName;
        }

        public PathClass FileName { get; private set; }

        public char Delimiter { get { throw new NotImplementedException(Issue); } }

        public TimeColumnEnum TimeColumn { get { throw new NotImplementedException(Issue); } }

        public int ColumnCount { get { throw new NotImplementedException(Issue); } }

        public int RecordCount { get { throw new NotImplementedException(Issue); } }

        public int RowCount { get { throw new NotImplementedException(Issue); } }

        public string[] CsvData { get { throw new NotImplementedException(Issue); } }

        public ResultClass Parse() { throw new NotImplementedException(Issue); }

        public ResultClass Parse(char delimiter) { throw new NotImplementedException(Issue); }

        public ResultClass Parse(char delimiter, bool fixedWidth) { throw new NotImplementedException(Issue); }

        public ResultClass Parse(TimeColumnEnum timeColumn) { throw new NotImplementedException(Issue); }

        public ResultClass Parse(TimeColumnEnum timeColumn, double step) { throw new NotImplementedException(Issue); }

        public string GetCaption(int column) { throw new NotImplementedException(Issue); }

        public string GetTextValue(int column, int row) { throw new NotImplementedException(Issue); }

        public void SaveToBinaryStream(Stream stream) { throw new NotImplementedException(Issue); }
    }
}
