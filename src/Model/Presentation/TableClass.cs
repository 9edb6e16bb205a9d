using System;
using System.Collections.Generic;
using MelriNo.Recording.Data;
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
    /// The rows are the records of the view's current time range (UpdateCurrent, also on every
    /// change of the view) or of the whole recording (UpdateFull); SortMode Down puts the newest
    /// record first.
    /// </summary>
    public class TableClass
    {
        private List<int> channels = new List<int>();
        private int firstRecord;
        private int lastRecord = -1;

        public TableClass(RecordingViewClass recordingView, bool isOnline)
        {
            RecordingView = recordingView;
            recordingView.Changed += (sender, e) => UpdateCurrent();
            if (isOnline)
            {
                UpdateFull();
            }
            else
            {
                UpdateCurrent();
            }
        }

        public RecordingViewClass RecordingView { get; private set; }

        public SortModeEnum SortMode { get; set; }

        public int RowCount
        {
            get { return lastRecord - firstRecord + 1; }
        }

        public int ColumnCount
        {
            get { return channels.Count + 1; }
        }

        public string GetCaptionAndUnit(int column)
        {
            if (column == 0)
            {
                TimeViewClass time = RecordingView.Time;
                return time.Absolute && time.MetaData.AbsolutFormatIsPossible ? Forms.Texts.DateTime : Forms.Texts.RunningTime;
            }
            ChannelMetaDataClass channel = RecordingView.GetChannel(channels[column - 1]).MetaData;
            return channel.Name + " [" + channel.Unit + "]";
        }

        public string GetCellAsText(int row, int column)
        {
            int record = SortMode == SortModeEnum.Up ? firstRecord + row : lastRecord - row;
            if (column == 0)
            {
                return RecordingView.Time.ValueToString(RecordingView.Time.GetValue(record), true);
            }
            int channel = channels[column - 1];
            // Four digits of the measuring range: -10..10 V gives 2 decimals, 0..1 A gives 3.
            RangeStruct range = RecordingView.GetChannel(channel).MetaData.MeasuringRange;
            int decimals = 3 - (int)Math.Floor(Math.Log10(range.UpperValue - range.LowerValue));
            return RecordingView.Recording.GetValue(channel, record).Format(Math.Max(0, Math.Min(6, decimals)));
        }

        public void UpdateCurrent()
        {
            Update(RecordingView.Time.CurrentRange);
        }

        public void UpdateFull()
        {
            Update(RecordingView.Time.FullRange);
        }

        private void Update(RangeStruct range)
        {
            RecordingView.Time.GetRecordRange(range, out firstRecord, out lastRecord);
            channels.Clear();
            for (int i = 0; i < RecordingView.MetaData.Common.ChannelCount; i++)
            {
                if (RecordingView.GetChannel(i).IsVisible)
                {
                    channels.Add(i);
                }
            }
        }
    }
}
