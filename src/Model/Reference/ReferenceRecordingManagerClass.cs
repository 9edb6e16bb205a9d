/*
 * Lets one recording act as a reference whose selected-view settings are copied onto another
 * recording's selected view. ReferenceRecordingSettingsClass holds the reference's path and one
 * switch per group of settings. ReferenceRecordingManagerClass keeps the reference recording in
 * memory and reloads it from that path when none is kept or the kept one has another path. It then
 * copies the ticked groups inside one edit of the target view and of its metadata.
 */
using System;
using System.IO;
using MelriNo.Forms;
using MelriNo.Io;
using MelriNo.Recording.View;

namespace MelriNo.Recording.Reference
{
    /// <summary>
    /// Which view settings a reference recording passes on to other recordings.
    /// </summary>
    public class ReferenceRecordingSettingsClass
    {
        public PathClass ReferenceRecordingPath { get; set; }

        public bool UseTimeSettings { get; set; }

        public bool UseAxisSettings { get; set; }

        public bool UseChannelName { get; set; }

        public bool UseChannelCurrentRange { get; set; }

        public bool UseChannelVisibility { get; set; }

        public bool UseChannelColor { get; set; }

        public bool ApplyReferenceRecordingAutomatic { get; set; }
    }

    /// <summary>
    /// Passes a reference recording's view settings on to other recordings.
    /// </summary>
    public class ReferenceRecordingManagerClass
    {
        /// <summary>
        /// The cached reference. It is null until set or after a failed load, and it is replaced
        /// when its FilePath no longer matches the settings path.
        /// </summary>
        private RecordingClass reference;

        public ReferenceRecordingManagerClass()
        {
            Settings = new ReferenceRecordingSettingsClass();
        }

        public ReferenceRecordingSettingsClass Settings { get; private set; }

        /// <summary>
        /// Makes an open recording the reference.
        /// </summary>
        public void SetReferenceRecording(RecordingClass recording)
        {
            reference = recording;
            // Storing the path satisfies the cache check in ApplyReference, so the open recording
            // is used without reading the file.
            Settings.ReferenceRecordingPath = recording.FilePath;
        }

        /// <summary>
        /// Gives the recording's selected view the reference's settings that Settings ticks; the
        /// reference is read from ReferenceRecordingPath unless it is the open one.
        /// </summary>
        public void ApplyReference(RecordingClass recording)
        {
            // Reload when nothing is cached or when the settings path was changed after the cache
            // was filled.
            if (reference == null || reference.FilePath != Settings.ReferenceRecordingPath)
            {
                reference = new RecordingClass();
                MemoryStream stream;
                ResultClass result = FileUtilities.ReadMemoryStream(Settings.ReferenceRecordingPath, out stream);
                if (result)
                {
                    result = reference.ImportBinary(stream);
                }
                // A failed read and a failed import both end here. The cache is cleared so the
                // next call tries again, the result is shown, and the target stays untouched.
                if (!result)
                {
                    reference = null;
                    StandardWindows.ShowResultMessage(result);
                    return;
                }
                // Setting FilePath makes later calls reuse this loaded copy.
                reference.FilePath = Settings.ReferenceRecordingPath;
            }

            RecordingViewClass from = reference.ViewManager.SelectedView;
            RecordingViewClass to = recording.ViewManager.SelectedView;
            // Opening both edits makes all the copies one undo step of the target view and one
            // metadata notification. They are closed in reverse order at the end.
            to.BeginEdit();
            to.MetaData.BeginEdit();
            if (Settings.UseTimeSettings)
            {
                // Absolute display is taken over only if the target knows its own absolute start;
                // otherwise the target shows relative times.
                to.Time.Absolute = from.Time.Absolute && to.Time.MetaData.AbsolutFormatIsPossible;
                to.Time.Automatic = from.Time.Automatic;
                to.Time.TimeSpanFormat = from.Time.TimeSpanFormat;
                to.Time.Decimals = from.Time.Decimals;
                to.Time.CurrentRange = from.Time.CurrentRange;
            }
            // Channels are matched by index, and only as many as both recordings have. For
            // example, 4 reference channels onto 6 target channels copy channels 0 to 3 and leave
            // 4 and 5 as they are.
            int count = Math.Min(from.MetaData.Common.ChannelCount, to.MetaData.Common.ChannelCount);
            if (Settings.UseAxisSettings)
            {
                to.Common.XyGraphic = from.Common.XyGraphic;
                // The x channel is capped at the target's last index, so x channel 5 copied onto a
                // 3-channel target becomes 2.
                to.Common.XChannel = Math.Min(from.Common.XChannel, to.MetaData.Common.ChannelCount - 1);
            }
            for (int i = 0; i < count; i++)
            {
                ChannelViewClass source = from.GetChannel(i), target = to.GetChannel(i);
                if (Settings.UseAxisSettings)
                {
                    target.ShowLeftScale = source.ShowLeftScale;
                    target.ShowRightScale = source.ShowRightScale;
                }
                if (Settings.UseChannelName)
                {
                    // The name belongs to the metadata, not the view, which is why the metadata
                    // edit is open as well.
                    target.MetaData.Name = source.MetaData.Name;
                }
                if (Settings.UseChannelCurrentRange)
                {
                    target.CurrentRange = source.CurrentRange;
                }
                if (Settings.UseChannelVisibility)
                {
                    target.IsVisible = source.IsVisible;
                }
                if (Settings.UseChannelColor)
                {
                    target.Color = source.Color;
                }
            }
            to.MetaData.EndEdit();
            to.EndEdit();
        }
    }
}
