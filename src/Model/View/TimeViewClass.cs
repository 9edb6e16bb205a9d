using System;
using System.IO;

namespace MelriNo.Recording.View
{
    /// <summary>
    /// The time axis of a view: its current range (seconds from the start, or record numbers
    /// when the recording has no times) and how times are written.
    /// </summary>
    public class TimeViewClass
    {
        private RecordingViewClass view;

        public TimeViewClass(RecordingViewClass view)
        {
            this.view = view;
            Automatic = true;
            Decimals = 3;
        }

        public TimeMetaDataClass MetaData
        {
            get { return view.Recording.MetaData.Time; }
        }

        /// <summary>
        /// Times are written as date and time of day; only where the recording's start is known.
        /// </summary>
        public bool Absolute { get; set; }

        /// <summary>
        /// The format follows the span of the full range instead of TimeSpanFormat and Decimals.
        /// </summary>
        public bool Automatic { get; set; }

        public TimeSpanFormatEnum TimeSpanFormat { get; set; }

        public int Decimals { get; set; }

        public RangeStruct CurrentRange { get; set; }

        public RangeStruct FullRange
        {
            get
            {
                int count = MetaData.RecordCount;
                if (count == 0)
                {
                    return new RangeStruct(0, 0);
                }
                return new RangeStruct(GetValue(0), GetValue(count - 1));
            }
        }

        /// <summary>
        /// The time of a record: seconds from the start, or the record number without times.
        /// </summary>
        public double GetValue(int recordNumber)
        {
            return MetaData.HasTimes ? MetaData.Times[recordNumber] : recordNumber;
        }

        /// <summary>
        /// Writes a time of this axis as the view's settings say. In absolute mode withDate adds
        /// the date to the time of day.
        /// </summary>
        public string ValueToString(double value, bool withDate)
        {
            if (!MetaData.HasTimes)
            {
                return FormatExtensions.Format(value, 0);
            }
            if (Absolute && MetaData.AbsolutFormatIsPossible)
            {
                DateTime time = MetaData.DateTimeAtZero.AddSeconds(value);
                string format = withDate ? "yyyy-MM-dd HH:mm:ss" : "HH:mm:ss";
                int decimals = Automatic ? 3 : Decimals;
                return time.ToString(decimals > 0 ? format + "." + new string('f', decimals) : format);
            }
            if (Automatic)
            {
                return ValueUtilities.FormatTimeSpan(value, AutomaticFormat(), 3);
            }
            return ValueUtilities.FormatTimeSpan(value, TimeSpanFormat, Decimals);
        }

        /// <summary>
        /// The first and last record within a time range; last is below first when none is.
        /// </summary>
        public void GetRecordRange(RangeStruct range, out int first, out int last)
        {
            int count = MetaData.RecordCount;
            first = 0;
            while (first < count && GetValue(first) < range.LowerValue)
            {
                first++;
            }
            last = count - 1;
            while (last >= first && GetValue(last) > range.UpperValue)
            {
                last--;
            }
        }

        private TimeSpanFormatEnum AutomaticFormat()
        {
            double span = Math.Max(Math.Abs(FullRange.LowerValue), Math.Abs(FullRange.UpperValue));
            if (span < 60)
            {
                return TimeSpanFormatEnum.Seconds;
            }
            if (span < 3600)
            {
                return TimeSpanFormatEnum.MinutesSeconds;
            }
            return TimeSpanFormatEnum.HoursMinutesSeconds;
        }

        internal void Write(BinaryWriter writer)
        {
            writer.Write(Absolute);
            writer.Write(Automatic);
            writer.Write((int)TimeSpanFormat);
            writer.Write(Decimals);
            writer.Write(CurrentRange.LowerValue);
            writer.Write(CurrentRange.UpperValue);
        }

        internal void Read(BinaryReader reader)
        {
            Absolute = reader.ReadBoolean();
            Automatic = reader.ReadBoolean();
            TimeSpanFormat = (TimeSpanFormatEnum)reader.ReadInt32();
            Decimals = reader.ReadInt32();
            CurrentRange = new RangeStruct(reader.ReadDouble(), reader.ReadDouble());
        }
    }
}
