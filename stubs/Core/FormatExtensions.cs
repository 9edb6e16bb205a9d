// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System.Globalization;

namespace MelriNo
{
    /// <summary>
    /// Formatting of values for display.
    /// </summary>
    public static class FormatExtensions
    {
        /// <summary>
        /// A whole number in plain digits, e.g. for names ("ChannelPage" + 3).
        /// </summary>
        public static string Format(this int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A number with a fixed count of decimals and the current culture's decimal separator,
        /// without group separators: Format(1234.5678, 2) is "1234.57".
        /// </summary>
        public static string Format(this double value, int decimals)
        {
            if (decimals < 0)
            {
                decimals = 0;
            }
            string text = value.ToString("F" + decimals, CultureInfo.CurrentCulture);
            // No "-0" for values that round to zero.
            if (text.StartsWith(CultureInfo.CurrentCulture.NumberFormat.NegativeSign) && IsZero(text))
            {
                text = text.Substring(CultureInfo.CurrentCulture.NumberFormat.NegativeSign.Length);
            }
            return text;
        }

        private static bool IsZero(string text)
        {
            foreach (char c in text)
            {
                if (c >= '1' && c <= '9')
                {
                    return false;
                }
            }
            return true;
        }
    }
}
