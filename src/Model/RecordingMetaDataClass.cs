/*
 * Holds a recording's descriptive data: common texts, the time base and a list of per-channel
 * metadata, all reached through one RecordingMetaDataClass that owns the other parts.
 * CommonMetaDataClass reaches the channel list, the time base and the recording through its Parent
 * to count channels, test for min/max data and build the information text. Callers change metadata
 * between BeginEdit and EndEdit. EndEdit marks the recording modified and has the view manager
 * raise Changed on each view of the recording.
 */
using System;
using System.Collections.Generic;
using MelriNo.Recording.Data;

namespace MelriNo.Recording
{
    /// <summary>
    /// The descriptive part of a recording: common texts, time base and channels. Edits run
    /// between BeginEdit and EndEdit, which marks the recording modified and tells its views.
    /// </summary>
    public class RecordingMetaDataClass
    {
        public RecordingMetaDataClass(RecordingClass recording)
        {
            Recording = recording;
            // Common gets this object as its parent so it can later reach Channels, Time and
            // Recording.
            Common = new CommonMetaDataClass(this);
            Time = new TimeMetaDataClass();
            // The list starts empty, so ChannelCount is 0 until something fills it.
            Channels = new List<ChannelMetaDataClass>();
        }

        public RecordingClass Recording { get; private set; }

        public CommonMetaDataClass Common { get; private set; }

        public TimeMetaDataClass Time { get; private set; }

        internal List<ChannelMetaDataClass> Channels { get; private set; }

        public ChannelMetaDataClass GetChannel(int index)
        {
            // Indexes the list directly, so an index outside 0 to ChannelCount-1 throws
            // ArgumentOutOfRangeException.
            return Channels[index];
        }

        public void BeginEdit()
        {
        }

        /// <summary>
        /// Ends a metadata edit. The recording is marked modified, and ViewManager.NotifyChanged
        /// raises Changed on every view, so the presentations redraw with the new texts or names.
        /// </summary>
        public void EndEdit()
        {
            Recording.SetModified();
            Recording.ViewManager.NotifyChanged();
        }
    }

    /// <summary>
    /// Caption, comment and information text of a recording.
    /// </summary>
    public class CommonMetaDataClass
    {
        /// <summary>
        /// The backing fields start as empty strings, and each setter maps null to empty, so these
        /// texts are never null.
        /// </summary>
        private string caption = "";
        private string comment = "";
        private string info = "";

        public CommonMetaDataClass(RecordingMetaDataClass parent)
        {
            Parent = parent;
        }

        public RecordingMetaDataClass Parent { get; private set; }

        public string Caption
        {
            get { return caption; }
            set { caption = value ?? ""; }
        }

        public string Comment
        {
            get { return comment; }
            set { comment = value ?? ""; }
        }

        public string Info
        {
            get { return info; }
            set { info = value ?? ""; }
        }

        public int ChannelCount
        {
            // Counted from the parent's channel list on each read rather than stored here, so it
            // follows changes to that list.
            get { return Parent.Channels.Count; }
        }

        public bool HasMinMaxValues
        {
            get
            {
                // Stops at the first channel that has min/max data. With no channels the loop is
                // skipped and the result is false.
                for (int i = 0; i < ChannelCount; i++)
                {
                    if (Parent.Recording.ChannelHasMinMax(i))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Builds the information text (wiki markup) from the metadata: start, records and time
        /// base, then one line per channel.
        /// </summary>
        public string CreateInfos()
        {
            // Lines are collected and joined with "\n": a general heading, the start time when an
            // absolute start is known, one time-base line, the channel count, the value-type line,
            // then a channel heading and one bullet per channel.
            TimeMetaDataClass time = Parent.Time;
            List<string> lines = new List<string>();
            lines.Add("== " + Forms.Texts.RiGeneral + " ==");
            if (time.AbsolutFormatIsPossible)
            {
                lines.Add(string.Format(Forms.Texts.RiStartedAt, time.DateTimeAtZero.ToString("yyyy-MM-dd HH:mm:ss")));
            }
            // There are three time-base cases: no times at all, equal steps (this needs at least
            // two records), or individual time stamps. For example, times 0, 0.5 and 1.0 give the
            // isochronous line with a step of 0.5.
            if (!time.HasTimes)
            {
                lines.Add(Forms.Texts.RiNoTimeAvailable);
            }
            else if (time.RecordCount > 1 && IsIsochronous(time.Times))
            {
                lines.Add(string.Format(Forms.Texts.RiIsochronousMask, time.Times[1] - time.Times[0]));
            }
            else
            {
                lines.Add(Forms.Texts.RiTimeStamp);
            }
            // The singular mask is used for exactly one channel; the plural mask is used for any
            // other count, including 0.
            lines.Add(string.Format(ChannelCount == 1 ? Forms.Texts.RiChannelCountMask1 : Forms.Texts.RiChannelCountMask2, ChannelCount));
            lines.Add(Forms.Texts.RiFloat64Value);
            lines.Add("== " + Forms.Texts.RiMeasuredChannels + " ==");
            for (int i = 0; i < ChannelCount; i++)
            {
                ChannelMetaDataClass channel = Parent.GetChannel(i);
                lines.Add("* " + string.Format(Forms.Texts.RiChannelMask, channel.ChannelId, channel.Name, channel.Unit));
            }
            return string.Join("\n", lines);
        }

        /// <summary>
        /// Each step is compared with the first step, times[1]-times[0], allowing a deviation of
        /// one millionth of that step. Times 0, 0.1, 0.20000005 deviate by 5e-8, below the 1e-7
        /// limit, so the result is true; times 0, 0.1, 0.2001 give false. The caller checks
        /// RecordCount &gt; 1 first.
        /// </summary>
        private static bool IsIsochronous(double[] times)
        {
            double step = times[1] - times[0];
            for (int i = 2; i < times.Length; i++)
            {
                if (Math.Abs(times[i] - times[i - 1] - step) > step * 1e-6)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// The time base: record times in seconds from the start, and the absolute start when known.
    /// Without times the record number is the time axis.
    /// </summary>
    public class TimeMetaDataClass
    {
        /// <summary>
        /// When this is false, the record number serves as the time value instead of Times.
        /// </summary>
        public bool HasTimes { get; set; }

        public bool AbsolutFormatIsPossible { get; set; }

        /// <summary>
        /// The absolute time of time 0. It is read only where AbsolutFormatIsPossible is true.
        /// </summary>
        public DateTime DateTimeAtZero { get; set; }

        public int RecordCount { get; set; }

        /// <summary>
        /// Holds seconds from the start, one per record, indexed by record number. When HasTimes is
        /// set, it must cover RecordCount entries.
        /// </summary>
        public double[] Times { get; set; }
    }
}
