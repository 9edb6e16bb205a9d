// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System;
using System.Globalization;

namespace MelriNo
{
    /// <summary>
    /// Parsing of user input. Numbers take '.' or the current culture's decimal separator, no
    /// group separators; surrounding blanks are ignored.
    /// </summary>
    public static class ParseExtensions
    {
        private static readonly string[] dateTimeFormats =
        {
            "yyyy-MM-dd HH:mm:ss.FFFFFFF",
            "yyyy-MM-dd HH:mm:ss",
            "yyyy-MM-dd HH:mm",
            "yyyy-MM-dd'T'HH:mm:ss.FFFFFFF",
            "yyyy-MM-dd",
        };

        /// <summary>
        /// The number in the text; throws FormatException when it is none.
        /// </summary>
        public static double ParseDouble(this string text)
        {
            double value;
            if (!TryParseDoubleCore(text, out value))
            {
                throw new FormatException(string.Format("\"{0}\" is not a number.", text));
            }
            return value;
        }

        /// <summary>
        /// Parses a number; the result tells why it failed.
        /// </summary>
        public static ResultClass TryParseDouble(this string text, out double value)
        {
            if (TryParseDoubleCore(text, out value))
            {
                return true;
            }
            return new ResultClass(string.Format("\"{0}\" is not a number.", text), null);
        }

        /// <summary>
        /// Parses a whole number; a negative one only when allowNegative is set.
        /// </summary>
        public static ResultClass TryParseInt32(this string text, out int value, bool allowNegative)
        {
            string trimmed = (text ?? "").Trim();
            if (!int.TryParse(trimmed, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value))
            {
                value = 0;
                return new ResultClass(string.Format("\"{0}\" is not a whole number.", text), null);
            }
            if (value < 0 && !allowNegative)
            {
                value = 0;
                return new ResultClass("The number must not be negative.", null);
            }
            return true;
        }

        /// <summary>
        /// A date and time: "yyyy-MM-dd HH:mm:ss.fff" or the current culture's notation; throws
        /// FormatException when the text is none.
        /// </summary>
        public static DateTime ParseDateTime(this string text)
        {
            DateTime value;
            if (!TryParseDateTimeCore(text, out value))
            {
                throw new FormatException(string.Format("\"{0}\" is not a date and time.", text));
            }
            return value;
        }

        /// <summary>
        /// A time span in seconds, written as "s.fff", "m:ss.fff" or "h:mm:ss.fff", optionally
        /// negative; throws FormatException when the text is none.
        /// </summary>
        public static double ParseTimeSpan(this string text)
        {
            double value;
            if (!TryParseTimeSpanCore(text, out value))
            {
                throw new FormatException(string.Format("\"{0}\" is not a time span.", text));
            }
            return value;
        }

        internal static bool TryParseDoubleCore(string text, out double value)
        {
            value = 0;
            if (text == null)
            {
                return false;
            }
            string trimmed = text.Trim();
            if (trimmed.Length == 0)
            {
                return false;
            }
            string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            if (separator != "." && trimmed.Contains(separator))
            {
                // Both separators in one number is ambiguous (e.g. "1.234,5").
                if (trimmed.Contains("."))
                {
                    return false;
                }
                trimmed = trimmed.Replace(separator, ".");
            }
            NumberStyles styles = NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent;
            if (!double.TryParse(trimmed, styles, CultureInfo.InvariantCulture, out value))
            {
                return false;
            }
            return !double.IsNaN(value) && !double.IsInfinity(value);
        }

        internal static bool TryParseDateTimeCore(string text, out DateTime value)
        {
            value = DateTime.MinValue;
            if (text == null || text.Trim().Length == 0)
            {
                return false;
            }
            string trimmed = text.Trim();
            if (DateTime.TryParseExact(trimmed, dateTimeFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out value))
            {
                return true;
            }
            // A decimal comma in the seconds.
            if (DateTime.TryParseExact(trimmed.Replace(',', '.'), dateTimeFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out value))
            {
                return true;
            }
            return DateTime.TryParse(trimmed, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out value);
        }

        internal static bool TryParseTimeSpanCore(string text, out double value)
        {
            value = 0;
            if (text == null)
            {
                return false;
            }
            string trimmed = text.Trim();
            double sign = 1;
            if (trimmed.StartsWith("-"))
            {
                sign = -1;
                trimmed = trimmed.Substring(1).TrimStart();
            }
            else if (trimmed.StartsWith("+"))
            {
                trimmed = trimmed.Substring(1).TrimStart();
            }
            string[] parts = trimmed.Split(':');
            if (parts.Length > 3 || trimmed.Length == 0)
            {
                return false;
            }

            double seconds;
            string last = parts[parts.Length - 1].Trim();
            if (last.StartsWith("-") || last.StartsWith("+") || !TryParseDoubleCore(last, out seconds))
            {
                return false;
            }
            if (parts.Length > 1 && seconds >= 60)
            {
                return false;
            }

            double total = seconds;
            double factor = 60;
            for (int i = parts.Length - 2; i >= 0; i--)
            {
                int number;
                if (!int.TryParse(parts[i].Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out number))
                {
                    return false;
                }
                // Only the leading part may exceed its unit (e.g. "75:00" minutes).
                if (i > 0 && number >= 60)
                {
                    return false;
                }
                total += number * factor;
                factor *= 60;
            }
            value = sign * total;
            return true;
        }
    }
}
