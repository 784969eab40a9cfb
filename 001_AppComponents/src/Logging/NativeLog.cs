/*
 * Passes entries from an observable log on to a native logging system. The constructor subscribes
 * to the message stream. Each arriving message is mapped to a native level, flattened into one
 * string and handed to the native Log call. The subscription handle is held in a field for the
 * lifetime of the object.
 */
using System;
using System.Collections.Generic;

using Galsafen.General;



namespace AppComponents.Logging
{
    public class NativeLog
    {
        #region NativeLog Members

        public NativeLog(ILoggingSystem loggingSystem, IObservableLog observableLog) {
            _loggingSystem = loggingSystem ?? throw new ArgumentNullException( nameof( loggingSystem ) );
            if ( observableLog == null ) {
                throw new ArgumentNullException( nameof( observableLog ) );
            }

            // Only messages published after this subscription are seen; each one is routed through
            // LogMessage below.
            _logMessageSubscription = observableLog.Messages.Subscribe(
                m => LogMessage( m ) );
        }

        #endregion // NativeLog Members


        #region Auxiliaries

        /// <summary>
        /// Looks up the managed level in the static table; any level other than the four mapped
        /// ones falls back to the trace level.
        /// </summary>
        private ELogLevel GetNativeLogLevel(LogLevel level) {
            if ( s_managedToNative.TryGetValue( level, out var nativeLevel ) ) {
                return nativeLevel;
            }

            return ELogLevel.ELogLevel_Trace;
        }


        private void LogMessage(LogMessage message) {
            _loggingSystem.Log( GetNativeLogLevel( message.Level ), ToString( message ) );
        }


        private string ToString(LogMessage message) {
            if ( message.Exception == null ) {
                return message.Message;
            }
            else {
                // Example: the text "Save failed" with an exception becomes the text, a blank
                // line, "Exception:" and the exception's ToString output, all joined with CRLF
                // breaks.
                return message.Message + "\r\n\r\nException:\r\n" + message.Exception;
            }
        }

        #endregion



        #region Private fields

        /// <summary>
        /// The only mapping table from managed to native levels; GetNativeLogLevel reads it, and no
        /// other code here changes it.
        /// </summary>
        private static readonly IDictionary<LogLevel, ELogLevel> s_managedToNative =
            new Dictionary<LogLevel, ELogLevel>() {
                { LogLevel.Debug, ELogLevel.ELogLevel_Debug },
                { LogLevel.Error, ELogLevel.ELogLevel_Error },
                { LogLevel.Info, ELogLevel.ELogLevel_Info },
                { LogLevel.Warning, ELogLevel.ELogLevel_Warning },
            };


        readonly ILoggingSystem _loggingSystem;
        readonly IDisposable _logMessageSubscription;

        #endregion
    }
}
