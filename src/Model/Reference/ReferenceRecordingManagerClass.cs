using System;
using MelriNo.Io;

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
        private const string Issue = "Issue 4: Favourites, remarks, attachments, reference recording and scale settings";

        public ReferenceRecordingManagerClass()
        {
            Settings = new ReferenceRecordingSettingsClass();
        }

        public ReferenceRecordingSettingsClass Settings { get; private set; }

        public void SetReferenceReferenceRecording(RecordingClass recording)
        {
            throw new NotImplementedException(Issue);
        }

        public void ApplyReference(RecordingClass recording)
        {
            throw new NotImplementedException(Issue);
        }
    }
}
