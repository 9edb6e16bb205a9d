// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
namespace MelriNo
{
    /// <summary>
    /// How a time span in seconds is written. The order is the order of
    /// ValueUtilities.GetTimeSpanFormatList, whose index the dialogs cast to this enum.
    /// </summary>
    public enum TimeSpanFormatEnum
    {
        /// <summary>s.fff</summary>
        Seconds = 0,
        /// <summary>m:ss.fff</summary>
        MinutesSeconds = 1,
        /// <summary>h:mm:ss.fff</summary>
        HoursMinutesSeconds = 2,
    }
}
