/*
 * Defines remarks: a text tied to two record numbers and optionally to a channel. RemarksClass is
 * the ordered list of a recording's remarks. Adding or deleting a remark marks the recording
 * modified. Write and Read store the list as a count followed by each remark's fields in a fixed
 * order, so the two methods must be kept in step.
 */
using System.Collections.Generic;
using System.IO;

namespace MelriNo.Recording.Data
{
    /// <summary>
    /// Order fixed by the remark dialog's list: none, one, all.
    /// </summary>
    public enum ChannelOptionEnum
    {
        /// <summary>
        /// The numeric values are written to the file as Int32, so reordering the members changes
        /// how stored remarks are read.
        /// </summary>
        NoChannel,
        OneChannel,
        AllChannels
    }

    /// <summary>
    /// Order fixed by the remark dialog's list: marker, text.
    /// </summary>
    public enum RemarkDisplayEnum
    {
        /// <summary>
        /// Marker is 0, and it is also what a view reports for a remark it holds no entry for.
        /// </summary>
        Marker,
        Text
    }

    /// <summary>
    /// A text remark at a record, optionally tied to one channel or to all.
    /// </summary>
    public class RemarkClass
    {
        private string text = "";

        public int RecordNumber1 { get; set; }

        public int RecordNumber2 { get; set; }

        public ChannelOptionEnum ChannelOption { get; set; }

        public int Channel { get; set; }

        public string Text
        {
            get { return text; }
            set { text = value ?? ""; }
        }
    }
}

namespace MelriNo.Recording
{
    using MelriNo.Recording.Data;

    /// <summary>
    /// The remarks of a recording, in the order they were added.
    /// </summary>
    public class RemarksClass
    {
        private RecordingClass recording;
        private List<RemarkClass> remarks = new List<RemarkClass>();

        public RemarksClass(RecordingClass recording)
        {
            this.recording = recording;
        }

        public int Count
        {
            get { return remarks.Count; }
        }

        public RemarkClass this[int index]
        {
            get { return remarks[index]; }
        }

        /// <summary>
        /// recordNumber goes to RecordNumber1 and currentRecordNumber to RecordNumber2. The new
        /// remark has ChannelOption NoChannel, Channel 0 and empty text until the caller sets them.
        /// </summary>
        public RemarkClass Add(int recordNumber, int currentRecordNumber)
        {
            RemarkClass remark = new RemarkClass();
            remark.RecordNumber1 = recordNumber;
            remark.RecordNumber2 = currentRecordNumber;
            remarks.Add(remark);
            recording.SetModified();
            return remark;
        }

        public void Delete(RemarkClass remark)
        {
            // Removes the first matching reference; the recording is marked modified in either
            // case.
            remarks.Remove(remark);
            recording.SetModified();
        }

        /// <summary>
        /// Returns the remark's position in the list, or -1 when the remark is not in it.
        /// </summary>
        public int GetIndex(RemarkClass remark)
        {
            return remarks.IndexOf(remark);
        }

        internal void Write(BinaryWriter writer)
        {
            // The layout is the count, then for each remark four Int32 values and a
            // length-prefixed string in BinaryWriter's format.
            writer.Write(remarks.Count);
            foreach (RemarkClass remark in remarks)
            {
                writer.Write(remark.RecordNumber1);
                writer.Write(remark.RecordNumber2);
                writer.Write((int)remark.ChannelOption);
                writer.Write(remark.Channel);
                writer.Write(remark.Text);
            }
        }

        internal void Read(BinaryReader reader)
        {
            // Clearing first makes the stored list replace the current one rather than being
            // appended to it. Reading does not mark the recording modified.
            remarks.Clear();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                RemarkClass remark = new RemarkClass();
                remark.RecordNumber1 = reader.ReadInt32();
                remark.RecordNumber2 = reader.ReadInt32();
                remark.ChannelOption = (ChannelOptionEnum)reader.ReadInt32();
                remark.Channel = reader.ReadInt32();
                remark.Text = reader.ReadString();
                remarks.Add(remark);
            }
        }
    }
}
