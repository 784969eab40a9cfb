/*
 * Describes named command-line options that have a long form, a short form and help text; the
 * generic subclass also parses and stores a typed value. The parser calls Parse after matching an
 * option and passes the queue of remaining arguments, so an option that takes a value consumes the
 * next argument. The value is stored on the registered instance itself, so that instance doubles
 * as the parse result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace LogExporter.Util.SimpleCommandLineParser
{
    class Parameter
    {
        public Parameter(string longText, string shortText, string documentation)
        {
            if (longText == null)
                throw new ArgumentNullException("longText", "longText is null.");

            if (shortText == null)
                throw new ArgumentNullException("shortText", "shortText is null.");

            if (documentation == null)
                throw new ArgumentNullException("documentation", "documentation is null.");

            Documentation = documentation;
            LongText = longText;
            ShortText = shortText;
        }

        #region Properties
        public object Documentation { get; private set; }
        public string LongText { get; private set; }
        public string ShortText { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Base options take no value and leave the queue untouched.
        /// </summary>
        internal virtual void Parse(Queue<string> fragments) { }
        #endregion
    }

    class Parameter<T> : Parameter
    {
        public Parameter(string longText, string shortText, string documentation)
            : base(longText, shortText, documentation) { }

        #region Properties
        public T Value { get; private set; }
        #endregion

        #region Methods
        internal override void Parse(Queue<string> fragments)
        {
            // A bool option is a flag: its presence alone sets Value to true, and no argument is
            // consumed.
            if (typeof(T) == typeof(bool))
            {
                Value = (T)Convert.ChangeType(true, typeof(T));
            }
            else
            {
                // The following argument is taken as the value whatever it looks like, so '-5'
                // after a numeric option is read as a number and not as an option; if nothing
                // follows, Dequeue throws InvalidOperationException.
                string value = fragments.Dequeue();

                if (typeof(T) == typeof(DateTime?))
                {
                    Value = ParseNullableDateTime(value);
                }
                else
                {
                    // Other types go through Convert.ChangeType, so a value that cannot be
                    // converted throws the framework's conversion exception, not a
                    // CommandLineException.
                    Value = (T)Convert.ChangeType(value, typeof(T));
                }
            }
        }
        #endregion

        #region Helpers
        private T ParseNullableDateTime(string fragment)
        {
            DateTime result;
            string format = "yyyy-MM-dd";
            // Only a four-digit year, two-digit month and two-digit day separated by hyphens are
            // accepted; a time part or other separators make the parse fail.
            if (!DateTime.TryParseExact(fragment, format, CultureInfo.CurrentCulture, DateTimeStyles.None, out result))
                throw new CommandLineException(
                    string.Format("Could not parse '{0}' as date. Please use the format '{1}'.", fragment, format),
                    fragment);
            // The parsed DateTime is converted to the underlying non-nullable type and then cast
            // to T, which yields a DateTime? that holds the date.
            return (T)Convert.ChangeType(result, Nullable.GetUnderlyingType(typeof(T)));
        }
        #endregion
    }
}
