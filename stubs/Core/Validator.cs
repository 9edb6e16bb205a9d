// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System;
using System.Globalization;
using MelriNo.Io;

namespace MelriNo
{
    /// <summary>
    /// Checks of user input. Each answers OK, or a failed result whose message tells the user
    /// what to enter.
    /// </summary>
    public static class Validator
    {
        // Limits beyond this are not worth telling (double.MinValue/MaxValue mean "any").
        private const double UnboundedLimit = 1e300;

        /// <summary>
        /// The text has from min to max characters.
        /// </summary>
        public static ResultClass ValidateInputLength(string text, int min, int max)
        {
            int length = text == null ? 0 : text.Length;
            if (length < min)
            {
                if (min == 1)
                {
                    return Fail("Please enter a value.");
                }
                return Fail(min == max
                    ? string.Format("Please enter exactly {0} characters.", min)
                    : string.Format("Please enter at least {0} characters.", min));
            }
            if (length > max)
            {
                if (max == 1)
                {
                    return Fail("Please enter only one character.");
                }
                return Fail(string.Format("Please enter at most {0} characters ({1} entered).", max, length));
            }
            return true;
        }

        /// <summary>
        /// The text is a number from min to max.
        /// </summary>
        public static ResultClass ValidateFloatInput(string text, double min, double max)
        {
            double value;
            if (!ParseExtensions.TryParseDoubleCore(text, out value))
            {
                return Fail("Please enter a number.");
            }
            return CheckRange(value, min, max, v => FormatExtensions.Format(v, Decimals(v)));
        }

        /// <summary>
        /// The text is a whole number from min to max.
        /// </summary>
        public static ResultClass ValidateIntegerInput(string text, int min, int max)
        {
            long value;
            string trimmed = (text ?? "").Trim();
            if (!long.TryParse(trimmed, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value))
            {
                return Fail("Please enter a whole number.");
            }
            return CheckRange(value, min, max, v => ((long)v).ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The text is a date and time.
        /// </summary>
        public static ResultClass ValidateDateTimeInput(string text)
        {
            DateTime value;
            if (!ParseExtensions.TryParseDateTimeCore(text, out value))
            {
                return Fail("Please enter a date and time, e.g. 2024-05-31 13:45:00.000.");
            }
            return true;
        }

        /// <summary>
        /// The text is a time span (seconds, m:ss or h:mm:ss) from min to max seconds.
        /// </summary>
        public static ResultClass ValidateTimeSpanInput(string text, double min, double max)
        {
            double value;
            if (!ParseExtensions.TryParseTimeSpanCore(text, out value))
            {
                return Fail("Please enter a time span in seconds or as m:ss or h:mm:ss, e.g. 1:02:05.5.");
            }
            return CheckRange(value, min, max, v => ValueUtilities.FormatTimeSpan(v, TimeSpanFormatEnum.HoursMinutesSeconds, Decimals(v)));
        }

        /// <summary>
        /// The text is a well-formed folder path (it need not exist).
        /// </summary>
        public static ResultClass ValidateDirectory(string text)
        {
            if (text == null || text.Trim().Length == 0)
            {
                return Fail("Please enter a folder.");
            }
            if (!PathClass.IsValidDirectory(text))
            {
                return Fail(string.Format("\"{0}\" is not a valid folder name.", text));
            }
            return true;
        }

        /// <summary>
        /// The text can be used as a file name (no path, no forbidden characters).
        /// </summary>
        public static ResultClass ValidateFileName(string text)
        {
            if (text == null || text.Trim().Length == 0)
            {
                return Fail("Please enter a name.");
            }
            if (!PathClass.IsValidFileName(text))
            {
                return Fail(string.Format("\"{0}\" is not a valid file name; it must not contain < > : \" / \\ | ? *.", text));
            }
            return true;
        }

        private static ResultClass CheckRange(double value, double min, double max, Func<double, string> format)
        {
            bool hasMin = min > -UnboundedLimit;
            bool hasMax = max < UnboundedLimit;
            if (value >= min && value <= max)
            {
                return true;
            }
            if (hasMin && hasMax)
            {
                return Fail(string.Format("Please enter a value from {0} to {1}.", format(min), format(max)));
            }
            if (hasMin)
            {
                return Fail(string.Format("Please enter a value of at least {0}.", format(min)));
            }
            if (hasMax)
            {
                return Fail(string.Format("Please enter a value of at most {0}.", format(max)));
            }
            return Fail("The value is out of range.");
        }

        private static int Decimals(double value)
        {
            // Enough decimals to show the limit without noise, at most six.
            for (int decimals = 0; decimals < 6; decimals++)
            {
                if (Math.Abs(Math.Round(value, decimals) - value) < 1e-9)
                {
                    return decimals;
                }
            }
            return 6;
        }

        private static ResultClass Fail(string message)
        {
            return new ResultClass(message, null);
        }
    }
}
