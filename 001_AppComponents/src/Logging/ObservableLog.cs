/*
 * Provides a log whose entries are pushed to subscribers instead of being written anywhere. Every
 * Debug, Info, Warn and Error overload funnels into one of the private Forward helpers. These turn
 * the argument into a LogMessage stamped with the current UTC time and publish it on a single
 * subject. Only subscribers present at the moment of the call receive an entry, and nothing is
 * buffered for later ones.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;



namespace AppComponents.Logging
{
    public class ObservableLog : ILog, IObservableLog
    {
        #region ObservableLog Members

        public void Debug(object message) {
            Forward( LogLevel.Debug, message );
        }

        /// <summary>
        /// The exception defaults to null; both this overload and the one above reach the same
        /// Forward helper.
        /// </summary>
        public void Debug(object message, Exception exception = null) {
            Forward( LogLevel.Debug, message, exception );
        }

        public void Debug(string format, params object[] args) {
            Forward( LogLevel.Debug, format, args );
        }

        public void Debug(Func<object> func) {
            Forward( LogLevel.Debug, func );
        }


        public void Error(object message) {
            Forward( LogLevel.Error, message );
        }

        public void Error(object message, Exception exception) {
            Forward( LogLevel.Error, message, exception );
        }

        public void Error(string format, params object[] args) {
            Forward( LogLevel.Error, format, args );
        }

        public void Error(Func<object> func) {
            Forward( LogLevel.Error, func );
        }


        public void Info(object message) {
            Forward( LogLevel.Info, message );
        }

        public void Info(object message, Exception exception) {
            Forward( LogLevel.Info, message, exception );
        }

        public void Info(string format, params object[] args) {
            Forward( LogLevel.Info, format, args );
        }

        public void Info(Func<object> func) {
            Forward( LogLevel.Info, func );
        }


        /// <summary>
        /// AsObservable hides the subject, so callers can subscribe but cannot push entries
        /// themselves.
        /// </summary>
        public IObservable<LogMessage> Messages => _logMessageSubject.AsObservable();


        public void Warn(object message) {
            Forward( LogLevel.Warning, message );
        }

        public void Warn(object message, Exception exception) {
            Forward( LogLevel.Warning, message, exception );
        }

        public void Warn(string format, params object[] args) => Forward( LogLevel.Warning, format, args );

        public void Warn(Func<object> func) => Forward( LogLevel.Warning, func );

        #endregion // ObservableLog Members


        #region Auxiliaries

        private void Forward(LogLevel logLevel, object message, Exception exception = null) {
            // message?.ToString() turns a null message into a null Message text instead of
            // throwing.
            _logMessageSubject.OnNext( new LogMessage( DateTime.UtcNow, logLevel, message?.ToString(), exception ) );
        }


        /// <summary>
        /// string.Format throws if the format is null or refers to an index beyond args, so a
        /// malformed call fails in the caller and publishes nothing.
        /// </summary>
        private void Forward(LogLevel logLevel, string format, object[] args) {
            Forward( logLevel, string.Format( format, args ) );
        }


        private void Forward(LogLevel logLevel, Func<object> func) {
            // A null func gives a null message; otherwise func runs on every call, whether or not
            // anyone is subscribed.
            Forward( logLevel, func?.Invoke() );
        }

        #endregion



        #region Private fields

        /// <summary>
        /// The one subject shared by all overloads; OnNext calls its observers synchronously on the
        /// logging thread.
        /// </summary>
        readonly Subject<LogMessage> _logMessageSubject = new Subject<LogMessage>();

        #endregion // Private fields
    }
}
