// Part of the stand-in for the maker's framework (MelriNo.*): only the members this project calls.
using System;

namespace MelriNo
{
    /// <summary>
    /// The outcome of an operation: OK, or failed with a user-readable message and an optional
    /// exception. Converts to and from bool; setting a non-empty ErrorMessage makes it fail.
    /// </summary>
    public class ResultClass
    {
        private bool success;
        private string errorMessage = "";

        public ResultClass(bool success)
        {
            this.success = success;
        }

        public ResultClass(string errorMessage, Exception exception)
        {
            this.success = false;
            this.ErrorMessage = errorMessage;
            this.Exception = exception;
        }

        /// <summary>
        /// The message shown to the user; empty when OK.
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                errorMessage = value ?? "";
                if (errorMessage.Length > 0)
                {
                    success = false;
                }
            }
        }

        /// <summary>
        /// The exception behind a failure, or null.
        /// </summary>
        public Exception Exception { get; private set; }

        /// <summary>
        /// True when the operation succeeded.
        /// </summary>
        public bool IsOk
        {
            get { return success && errorMessage.Length == 0; }
        }

        public static implicit operator bool(ResultClass result)
        {
            return result != null && result.IsOk;
        }

        public static implicit operator ResultClass(bool success)
        {
            return new ResultClass(success);
        }

        public override string ToString()
        {
            return IsOk ? "OK" : errorMessage;
        }
    }
}
