// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace MelriNo
{
    /// <summary>
    /// Conversions between times, time spans and their texts.
    /// </summary>
    public static class ValueUtilities
    {
        /// <summary>
        /// The display names of the time span formats, in TimeSpanFormatEnum's order.
        /// </summary>
        public static IList<string> GetTimeSpanFormatList()
        {
            return new List<string>
            {
                "Seconds (s)",
                "Minutes and seconds (m:ss)",
                "Hours, minutes and seconds (h:mm:ss)",
            };
        }

        /// <summary>
        /// The seconds from zero to time (negative when time is earlier).
        /// </summary>
        public static double GetTimeSpan(DateTime zero, DateTime time)
        {
            return (time - zero).TotalSeconds;
        }

        /// <summary>
        /// Writes seconds in the format with that many decimals in the seconds, e.g. 3725.5 as
        /// "3725.500", "62:05.500" or "1:02:05.500". ParseExtensions.ParseTimeSpan reads it back.
        /// </summary>
        public static string FormatTimeSpan(double seconds, TimeSpanFormatEnum format, int decimals)
        {
            if (decimals < 0)
            {
                decimals = 0;
            }
            if (double.IsNaN(seconds) || double.IsInfinity(seconds))
            {
                return seconds.ToString(CultureInfo.CurrentCulture);
            }
            if (format == TimeSpanFormatEnum.Seconds)
            {
                return FormatExtensions.Format(seconds, decimals);
            }

            // Rounded first, so that 59.9996 s with three decimals becomes "1:00.000", not "0:60.000".
            double rounded = Math.Round(Math.Abs(seconds), Math.Min(decimals, 15), MidpointRounding.AwayFromZero);
            string sign = seconds < 0 && rounded > 0 ? CultureInfo.CurrentCulture.NumberFormat.NegativeSign : "";
            double wholeMinutes = Math.Floor(rounded / 60);
            double restSeconds = rounded - wholeMinutes * 60;
            if (restSeconds < 0)
            {
                restSeconds = 0;
            }
            string secondsText = FormatExtensions.Format(restSeconds, decimals);
            // Two digits before the separator: "05.500".
            int integerDigits = secondsText.Length - (decimals > 0 ? decimals + CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.Length : 0);
            if (integerDigits < 2)
            {
                secondsText = "0" + secondsText;
            }

            if (format == TimeSpanFormatEnum.MinutesSeconds)
            {
                return sign + wholeMinutes.ToString("0", CultureInfo.InvariantCulture) + ":" + secondsText;
            }
            double hours = Math.Floor(wholeMinutes / 60);
            double minutes = wholeMinutes - hours * 60;
            return sign + hours.ToString("0", CultureInfo.InvariantCulture) + ":"
                + minutes.ToString("00", CultureInfo.InvariantCulture) + ":" + secondsText;
        }
    }
}
