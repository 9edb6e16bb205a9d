using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MelriNo.Document;
using MelriNo.Io;
using MelriNo.Recording.Attachments;
using MelriNo.Recording.Data;
using MelriNo.Recording.View;

namespace MelriNo.Recording
{
    /// <summary>
    /// A recording of measured channels: metadata, time base, values, remarks, attachments,
    /// favourites and views. It is read from and written to the herf4 layout (BinaryWriter,
    /// little endian, strings length-prefixed UTF-8):
    ///   string "HERF4", int32 version (1)
    ///   string caption, string comment, string info
    ///   bool hasTimes, bool absolutFormatIsPossible, int64 DateTimeAtZero ticks, int32 recordCount,
    ///   double[recordCount] record times in seconds from the start (only when hasTimes)
    ///   int32 channelCount, per channel: int32 id, string name, string unit, double range lower,
    ///   double range upper, bool hasMinMax, double[recordCount] values, when hasMinMax
    ///   double[recordCount] minimum and double[recordCount] maximum values
    ///   int32 remarkCount, per remark: int32 record number, int32 channel option, int32 channel,
    ///   string text
    ///   int32 attachmentCount, per attachment: string name, int32 length, bytes
    ///   int32 favoriteCount, per favourite: string name, int32 length, bytes (a view state)
    ///   int32 viewCount, per view: int32 length, bytes (a view state, see RecordingViewClass)
    /// </summary>
    public class RecordingClass : DocumentClass
    {
        private const string Magic = "HERF4";
        private const int Version = 1;

        private bool modified;
        private List<double[]> values = new List<double[]>();
        private List<double[]> minValues = new List<double[]>();
        private List<double[]> maxValues = new List<double[]>();

        public RecordingClass()
        {
            MetaData = new RecordingMetaDataClass(this);
            Remarks = new RemarksClass(this);
            Attachments = new AttachmentsClass(this);
            Favorites = new FavoritesClass(this);
            ViewManager = new ViewManagerClass(this);
            ViewManager.Reset(1);
        }

        public PathClass FilePath { get; set; }

        public RecordingMetaDataClass MetaData { get; private set; }

        public RemarksClass Remarks { get; private set; }

        public AttachmentsClass Attachments { get; private set; }

        public FavoritesClass Favorites { get; private set; }

        public ViewManagerClass ViewManager { get; private set; }

        /// <summary>
        /// A stored recording never receives data any more.
        /// </summary>
        public bool IsRunning
        {
            get { return false; }
        }

        public int RecordCount
        {
            get { return MetaData.Time.RecordCount; }
        }

        public bool IsModified()
        {
            return modified;
        }

        internal void SetModified()
        {
            modified = true;
        }

        public double GetValue(int channel, int record)
        {
            return values[channel][record];
        }

        public double GetMinValue(int channel, int record)
        {
            return minValues[channel] == null ? values[channel][record] : minValues[channel][record];
        }

        public double GetMaxValue(int channel, int record)
        {
            return maxValues[channel] == null ? values[channel][record] : maxValues[channel][record];
        }

        /// <summary>
        /// Adds a channel with its values (one per record), and optionally its minimum and
        /// maximum values; used when a recording is built from imported data.
        /// </summary>
        internal void AddChannel(ChannelMetaDataClass channel, double[] channelValues, double[] min, double[] max)
        {
            MetaData.Channels.Add(channel);
            values.Add(channelValues);
            minValues.Add(min);
            maxValues.Add(max);
        }

        internal bool ChannelHasMinMax(int channel)
        {
            return minValues[channel] != null;
        }

        /// <summary>
        /// Writes the recording to FilePath; the modified mark is cleared on success.
        /// </summary>
        public ResultClass SaveToFile()
        {
            try
            {
                using (FileStream stream = new FileStream((string)FilePath, FileMode.Create, FileAccess.Write))
                {
                    SaveToStream(stream);
                }
                modified = false;
                return true;
            }
            catch (Exception exception)
            {
                return new ResultClass(exception.Message, exception);
            }
        }

        public void SaveToStream(Stream stream)
        {
            BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8);
            writer.Write(Magic);
            writer.Write(Version);
            CommonMetaDataClass common = MetaData.Common;
            writer.Write(common.Caption);
            writer.Write(common.Comment);
            writer.Write(common.Info);

            TimeMetaDataClass time = MetaData.Time;
            writer.Write(time.HasTimes);
            writer.Write(time.AbsolutFormatIsPossible);
            writer.Write(time.DateTimeAtZero.Ticks);
            writer.Write(time.RecordCount);
            if (time.HasTimes)
            {
                WriteValues(writer, time.Times);
            }

            writer.Write(MetaData.Channels.Count);
            for (int i = 0; i < MetaData.Channels.Count; i++)
            {
                ChannelMetaDataClass channel = MetaData.Channels[i];
                writer.Write(channel.ChannelId);
                writer.Write(channel.Name);
                writer.Write(channel.Unit);
                writer.Write(channel.MeasuringRange.LowerValue);
                writer.Write(channel.MeasuringRange.UpperValue);
                writer.Write(ChannelHasMinMax(i));
                WriteValues(writer, values[i]);
                if (ChannelHasMinMax(i))
                {
                    WriteValues(writer, minValues[i]);
                    WriteValues(writer, maxValues[i]);
                }
            }

            Remarks.Write(writer);
            Attachments.Write(writer);
            Favorites.Write(writer);
            ViewManager.Write(writer);
            writer.Flush();
        }

        /// <summary>
        /// Reads a recording in the herf4 layout from the stream's start, replacing this one's
        /// content.
        /// </summary>
        public ResultClass ImportBinary(Stream stream)
        {
            try
            {
                stream.Position = 0;
                BinaryReader reader = new BinaryReader(stream, Encoding.UTF8);
                if (reader.ReadString() != Magic || reader.ReadInt32() != Version)
                {
                    throw new InvalidDataException();
                }

                MetaData = new RecordingMetaDataClass(this);
                values.Clear();
                minValues.Clear();
                maxValues.Clear();
                CommonMetaDataClass common = MetaData.Common;
                common.Caption = reader.ReadString();
                common.Comment = reader.ReadString();
                common.Info = reader.ReadString();

                TimeMetaDataClass time = MetaData.Time;
                time.HasTimes = reader.ReadBoolean();
                time.AbsolutFormatIsPossible = reader.ReadBoolean();
                time.DateTimeAtZero = new DateTime(reader.ReadInt64());
                time.RecordCount = reader.ReadInt32();
                time.Times = time.HasTimes ? ReadValues(reader, time.RecordCount) : null;

                int channelCount = reader.ReadInt32();
                for (int i = 0; i < channelCount; i++)
                {
                    ChannelMetaDataClass channel = new ChannelMetaDataClass(reader.ReadInt32(), reader.ReadString(), reader.ReadString(),
                                                                            new RangeStruct(reader.ReadDouble(), reader.ReadDouble()));
                    bool hasMinMax = reader.ReadBoolean();
                    double[] channelValues = ReadValues(reader, time.RecordCount);
                    double[] min = hasMinMax ? ReadValues(reader, time.RecordCount) : null;
                    double[] max = hasMinMax ? ReadValues(reader, time.RecordCount) : null;
                    AddChannel(channel, channelValues, min, max);
                }

                Remarks.Read(reader);
                Attachments.Read(reader);
                Favorites.Read(reader);
                ViewManager.Read(reader);
                modified = false;
                return true;
            }
            catch (Exception exception)
            {
                return new ResultClass("The file is not a readable herf4 recording.", exception);
            }
        }

        private static void WriteValues(BinaryWriter writer, double[] data)
        {
            foreach (double value in data)
            {
                writer.Write(value);
            }
        }

        private static double[] ReadValues(BinaryReader reader, int count)
        {
            double[] data = new double[count];
            for (int i = 0; i < count; i++)
            {
                data[i] = reader.ReadDouble();
            }
            return data;
        }
    }
}
