/*
 * Immutable record of one log entry, holding its time, level, text and optional exception. The
 * constructor sets every value once, and the get-only properties read them back.
 */
using System;



namespace AppComponents.Logging
{
    public readonly struct LogMessage
    {
        #region LogMessage Members

        /// <summary>
        /// The exception defaults to null, so the entry then carries only text.
        /// </summary>
        public LogMessage(DateTime time, LogLevel level, string message, Exception exception = null) {
            this.Exception = exception;
            this.Level = level;
            this.Message = message;
            this.Time = time;
        }

        public Exception Exception { get; }
        public LogLevel Level { get; }
        public string Message { get; }
        public DateTime Time { get; }

        #endregion // LogMessage Members
    }
}
