using System;
using MelriNo.Recording.View;

namespace MelriNo.Recording
{
    /// <summary>
    /// Order fixed by the table settings dialog's list.
    /// </summary>
    public enum SortModeEnum
    {
        Up,
        Down
    }
}

namespace MelriNo.Recording.Presentation
{
    /// <summary>
    /// The measurement values of a view as a table: the time, then one column per visible channel.
    /// </summary>
    public class TableClass
    {
        private const string Issue = "Issue 6: The measurement value tables";

        public TableClass(RecordingViewClass recordingView, bool isOnline)
        {
            RecordingView = recordingView;
        }

        public RecordingViewClass RecordingView { get; private set; }

        public SortModeEnum SortMode { get; set; }

        public int RowCount { get { throw new NotImplementedException(Issue); } }

        public int ColumnCount { get { throw new NotImplementedException(Issue); } }

        public string GetCaptionAndUnit(int column) { throw new NotImplementedException(Issue); }

        public string GetCellAsText(int row, int column) { throw new NotImplementedException(Issue); }

        public void UpdateCurrent() { throw new NotImplementedException(Issue); }

        public void UpdateFull() { throw new NotImplementedException(Issue); }
    }
}
