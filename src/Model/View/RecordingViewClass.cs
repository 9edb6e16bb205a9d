/*
 * Describes how a recording is shown. Each RecordingViewClass combines common axis settings, a
 * time axis, and one display entry per channel and per remark, and serializes all of them into one
 * byte array. That byte array drives undo: the outermost BeginEdit takes a snapshot, EndEdit
 * pushes it on the back stack and clears the forward stack, and GoBack and GoForward swap
 * snapshots between the stacks. ViewManagerClass owns a recording's views, rebuilds them from a
 * stored count, writes each view's state with a length prefix and passes metadata changes to each
 * view's Changed event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MelriNo.Recording.Data;

namespace MelriNo.Recording.View
{
    /// <summary>
    /// Visible range, time display and per channel display of a recording. Edits run between
    /// BeginEdit and EndEdit, which record a step for GoBack/GoForward, mark the recording
    /// modified and raise Changed for the presentations (chart, table) that show the view.
    /// </summary>
    public class RecordingViewClass
    {
        /// <summary>
        /// Channel colours come from these 8 entries by index modulo 8, so channel 8 gets the first
        /// entry again and channel 9 the second.
        /// </summary>
        private static readonly uint[] Palette = { 0x0000FF, 0xFF0000, 0x008000, 0xFF00FF, 0x008080, 0x800000, 0xFF8000, 0x000080 };

        private List<ChannelViewClass> channels = new List<ChannelViewClass>();
        /// <summary>
        /// Both stacks hold whole view states from GetState. The back stack holds states from
        /// before each edit; the forward stack holds states left by GoBack.
        /// </summary>
        private Stack<byte[]> backSteps = new Stack<byte[]>();
        private Stack<byte[]> forwardSteps = new Stack<byte[]>();
        private byte[] stateBeforeEdit;
        /// <summary>
        /// The nesting depth of BeginEdit/EndEdit. Only the outermost pair takes a snapshot and
        /// records a step.
        /// </summary>
        private int editLevel;

        public RecordingViewClass(RecordingClass recording)
        {
            Recording = recording;
            Common = new RecordingViewCommonClass(this);
            Time = new TimeViewClass(this);
            Remarks = new RemarksViewClass(this);
            // One channel entry is made per metadata channel at construction; this view's channel
            // count stays fixed afterwards.
            for (int i = 0; i < recording.MetaData.Common.ChannelCount; i++)
            {
                ChannelViewClass channel = new ChannelViewClass(this, i);
                channel.Color = Palette[i % Palette.Length];
                channels.Add(channel);
            }
            // Called directly rather than through FullScale, so building a view records no undo
            // step and raises no event.
            SetFullScale();
        }

        /// <summary>
        /// Raised after an edit, a step back or forward, or a change of the recording's metadata.
        /// </summary>
        public event EventHandler Changed;

        public RecordingClass Recording { get; private set; }

        public RecordingMetaDataClass MetaData
        {
            get { return Recording.MetaData; }
        }

        public RecordingViewCommonClass Common { get; private set; }

        public TimeViewClass Time { get; private set; }

        public RemarksViewClass Remarks { get; private set; }

        public ChannelViewClass GetChannel(int index)
        {
            return channels[index];
        }

        public void BeginEdit()
        {
            // The post-increment makes the test see the old level, so only the first of nested
            // BeginEdit calls takes the snapshot.
            if (editLevel++ == 0)
            {
                stateBeforeEdit = GetState();
            }
        }

        public void EndEdit()
        {
            // Each EndEdit pairs with a BeginEdit. Only the call that brings the level back to 0
            // pushes the snapshot, even when nothing changed, and it drops all forward steps.
            if (--editLevel == 0)
            {
                backSteps.Push(stateBeforeEdit);
                forwardSteps.Clear();
                Recording.SetModified();
                OnChanged();
            }
        }

        public void GoBack()
        {
            Step(backSteps, forwardSteps);
        }

        public void GoForward()
        {
            Step(forwardSteps, backSteps);
        }

        /// <summary>
        /// Shows the whole recording: the full time range and each channel's measuring range.
        /// </summary>
        public void FullScale()
        {
            BeginEdit();
            SetFullScale();
            EndEdit();
        }

        /// <summary>
        /// Fits each channel's range to the values within the current time range.
        /// </summary>
        public void OptimalScale()
        {
            BeginEdit();
            int first, last;
            // first and last bound the records inside the visible time range. If none fall inside,
            // last is below first and the inner loop does not run.
            Time.GetRecordRange(Time.CurrentRange, out first, out last);
            for (int c = 0; c < channels.Count; c++)
            {
                // The bounds start inverted so any value replaces them. If no record is in range,
                // min stays above max and the channel keeps its range.
                double min = double.MaxValue, max = double.MinValue;
                for (int r = first; r <= last; r++)
                {
                    min = Math.Min(min, Recording.GetMinValue(c, r));
                    max = Math.Max(max, Recording.GetMaxValue(c, r));
                }
                if (min > max)
                {
                    continue;
                }
                // A flat signal gets a width of 1 around its value; for example, values that are
                // all 5 give the range 4.5 to 5.5.
                if (min == max)
                {
                    min -= 0.5;
                    max += 0.5;
                }
                channels[c].CurrentRange = new RangeStruct(min, max);
            }
            EndEdit();
        }

        /// <summary>
        /// The view's state (everything a user sets), as kept in favourites and in the herf4 file.
        /// </summary>
        public MemoryStream GetMemoryStream()
        {
            // GetState builds a new array on each call, so the stream shares no memory with later
            // states.
            return new MemoryStream(GetState());
        }

        /// <summary>
        /// Returns the view to a state taken by GetMemoryStream, as one step.
        /// </summary>
        public void SetFromMemoryStream(MemoryStream stream)
        {
            // Wrapped in an edit so the change can be undone with GoBack and raises Changed once.
            BeginEdit();
            SetState(stream.ToArray());
            EndEdit();
        }

        /// <summary>
        /// The field order must match SetState: common settings, time, channel count and each
        /// channel, then remark displays.
        /// </summary>
        internal byte[] GetState()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            Common.Write(writer);
            Time.Write(writer);
            writer.Write(channels.Count);
            foreach (ChannelViewClass channel in channels)
            {
                channel.Write(writer);
            }
            Remarks.Write(writer);
            writer.Flush();
            return stream.ToArray();
        }

        internal void SetState(byte[] state)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(state));
            Common.Read(reader);
            Time.Read(reader);
            int count = reader.ReadInt32();
            // Stored channels are read only up to this view's channel count.
            for (int i = 0; i < count && i < channels.Count; i++)
            {
                channels[i].Read(reader);
            }
            Remarks.Read(reader);
        }

        internal void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sets ranges without BeginEdit/EndEdit; callers wrap the call when they want an undo
        /// step.
        /// </summary>
        private void SetFullScale()
        {
            Time.CurrentRange = Time.FullRange;
            foreach (ChannelViewClass channel in channels)
            {
                channel.CurrentRange = channel.MetaData.MeasuringRange;
            }
        }

        /// <summary>
        /// The current state goes onto the opposite stack before the popped state is applied, so
        /// GoBack followed by GoForward returns to the starting state. If the source stack is
        /// empty, nothing happens and no event is raised.
        /// </summary>
        private void Step(Stack<byte[]> from, Stack<byte[]> to)
        {
            if (from.Count > 0)
            {
                to.Push(GetState());
                SetState(from.Pop());
                Recording.SetModified();
                OnChanged();
            }
        }
    }

    /// <summary>
    /// Order fixed by the view settings dialog's lists; the channel list offers the first three.
    /// </summary>
    public enum MinMaxVisibleEnum
    {
        /// <summary>
        /// Values are stored as Int32 in the view state, so the order must stay fixed.
        /// </summary>
        Values,
        ValuesAndMinMax,
        MinMax,
        ChannelSpecific
    }

    /// <summary>
    /// Settings of a view that hold for all channels.
    /// </summary>
    public class RecordingViewCommonClass
    {
        private RecordingViewClass view;

        public RecordingViewCommonClass(RecordingViewClass view)
        {
            this.view = view;
            // The common default is ChannelSpecific, while each channel's own MinMaxValues starts
            // at Values, the enum's 0.
            MinMaxValues = MinMaxVisibleEnum.ChannelSpecific;
        }

        public CommonMetaDataClass MetaData
        {
            get { return view.Recording.MetaData.Common; }
        }

        public bool XyGraphic { get; set; }

        public int XChannel { get; set; }

        public MinMaxVisibleEnum MinMaxValues { get; set; }

        /// <summary>
        /// The order must match Read: a bool and two Int32 values.
        /// </summary>
        internal void Write(BinaryWriter writer)
        {
            writer.Write(XyGraphic);
            writer.Write(XChannel);
            writer.Write((int)MinMaxValues);
        }

        internal void Read(BinaryReader reader)
        {
            XyGraphic = reader.ReadBoolean();
            XChannel = reader.ReadInt32();
            MinMaxValues = (MinMaxVisibleEnum)reader.ReadInt32();
        }
    }

    /// <summary>
    /// Display settings of one channel in a view.
    /// </summary>
    public class ChannelViewClass
    {
        private RecordingViewClass view;
        private int index;

        public ChannelViewClass(RecordingViewClass view, int index)
        {
            this.view = view;
            this.index = index;
            IsVisible = true;
            // By default only the first channel shows a left scale, and every channel starts
            // visible.
            ShowLeftScale = index == 0;
        }

        public ChannelMetaDataClass MetaData
        {
            // Looked up by index on each read, so it returns whatever metadata entry is currently
            // at that position.
            get { return view.Recording.MetaData.GetChannel(index); }
        }

        public RangeStruct CurrentRange { get; set; }

        public bool IsVisible { get; set; }

        public uint Color { get; set; }

        public bool ShowLeftScale { get; set; }

        public bool ShowRightScale { get; set; }

        public MinMaxVisibleEnum MinMaxValues { get; set; }

        /// <summary>
        /// Uses the same field order as Read, with the range written as two doubles, lower then
        /// upper.
        /// </summary>
        internal void Write(BinaryWriter writer)
        {
            writer.Write(CurrentRange.LowerValue);
            writer.Write(CurrentRange.UpperValue);
            writer.Write(IsVisible);
            writer.Write(Color);
            writer.Write(ShowLeftScale);
            writer.Write(ShowRightScale);
            writer.Write((int)MinMaxValues);
        }

        internal void Read(BinaryReader reader)
        {
            CurrentRange = new RangeStruct(reader.ReadDouble(), reader.ReadDouble());
            IsVisible = reader.ReadBoolean();
            Color = reader.ReadUInt32();
            ShowLeftScale = reader.ReadBoolean();
            ShowRightScale = reader.ReadBoolean();
            MinMaxValues = (MinMaxVisibleEnum)reader.ReadInt32();
        }
    }

    /// <summary>
    /// How a view shows each of the recording's remarks, by the remark's index.
    /// </summary>
    public class RemarksViewClass
    {
        private RecordingViewClass view;
        /// <summary>
        /// Keyed by remark object, so a display stays with its remark when earlier remarks are
        /// deleted and the indices shift.
        /// </summary>
        private Dictionary<RemarkClass, RemarkDisplayEnum> displays = new Dictionary<RemarkClass, RemarkDisplayEnum>();

        public RemarksViewClass(RecordingViewClass view)
        {
            this.view = view;
        }

        public RemarkDisplayEnum GetDisplay(int index)
        {
            RemarkDisplayEnum display;
            // A missing entry leaves the default value, Marker.
            displays.TryGetValue(view.Recording.Remarks[index], out display);
            return display;
        }

        public void SetDisplay(int index, RemarkDisplayEnum display)
        {
            displays[view.Recording.Remarks[index]] = display;
        }

        internal void Write(BinaryWriter writer)
        {
            // A value is written for every current remark by index, defaults included, so Read can
            // map the values back by position.
            writer.Write(view.Recording.Remarks.Count);
            for (int i = 0; i < view.Recording.Remarks.Count; i++)
            {
                writer.Write((int)GetDisplay(i));
            }
        }

        internal void Read(BinaryReader reader)
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                RemarkDisplayEnum display = (RemarkDisplayEnum)reader.ReadInt32();
                // Stored entries beyond the recording's current remark count are still read and
                // then discarded, which keeps the reader aligned.
                if (i < view.Recording.Remarks.Count)
                {
                    SetDisplay(i, display);
                }
            }
        }
    }

    /// <summary>
    /// The views of a recording; the first is the master view.
    /// </summary>
    public class ViewManagerClass
    {
        private RecordingClass recording;
        private List<RecordingViewClass> views = new List<RecordingViewClass>();

        public ViewManagerClass(RecordingClass recording)
        {
            this.recording = recording;
        }

        public RecordingViewClass this[int index]
        {
            get { return views[index]; }
        }

        public int Count
        {
            get { return views.Count; }
        }

        /// <summary>
        /// Reset sets this to the first view; ReferenceRecordingManagerClass reads and edits views
        /// through it.
        /// </summary>
        public RecordingViewClass SelectedView { get; set; }

        internal void Reset(int count)
        {
            // Discards the existing views. count must be at least 1, because views[0] becomes the
            // selected view.
            views.Clear();
            for (int i = 0; i < count; i++)
            {
                views.Add(new RecordingViewClass(recording));
            }
            SelectedView = views[0];
        }

        /// <summary>
        /// Raises Changed on every view without recording an undo step.
        /// </summary>
        internal void NotifyChanged()
        {
            foreach (RecordingViewClass view in views)
            {
                view.OnChanged();
            }
        }

        internal void Write(BinaryWriter writer)
        {
            writer.Write(views.Count);
            foreach (RecordingViewClass view in views)
            {
                byte[] state = view.GetState();
                // Each state is length-prefixed so Read can take exactly its bytes with ReadBytes.
                writer.Write(state.Length);
                writer.Write(state);
            }
        }

        internal void Read(BinaryReader reader)
        {
            int count = reader.ReadInt32();
            // At least one view is created even when the stored count is 0, so SelectedView always
            // has a view. The stored states then overwrite the new views in order.
            Reset(Math.Max(count, 1));
            for (int i = 0; i < count; i++)
            {
                views[i].SetState(reader.ReadBytes(reader.ReadInt32()));
            }
        }
    }
}
