namespace MelriNo.Recording.View
{
    /// <summary>
    /// How the chart scales: each value is the index of the scale settings dialog's list.
    /// </summary>
    public class RecordingViewConfigurationClass
    {
        public int TimeScaling { get; set; }

        public int ValueScaling { get; set; }

        public int Grid { get; set; }

        public int CommonMode { get; set; }
    }
}
