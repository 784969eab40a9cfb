using System;

namespace AppComponents.Logging
{
    public interface ILog
    {
        #region debug

        /// <summary>
        /// logs a message at debug level.
        /// </summary>
        /// <param name="message">The message to log at debug level.</param>
        void Debug(object message);

        /// <summary>
        /// logs a message at debug level.
        /// </summary>
        /// <param name="message">The message to log at debug level.</param>
        /// <param name="exception">An exception to append to log level.</param>
        void Debug(object message, Exception exception);

        /// <summary>
        /// logs a formatted message at debug level.
        /// </summary>
        void Debug(string format, params object[] args);

        /// <summary>
        /// Lazy version of <see cref="Debug(object)"/>
        /// </summary>
        void Debug(Func<object> func);

        #endregion

        #region error

        /// <summary>
        /// logs a message at error level.
        /// </summary>
        /// <param name="message">The message to log at error level.</param>
        void Error(object message);

        /// <summary>
        /// logs a message at error level.
        /// </summary>
        /// <param name="message">The message to log at error level.</param>
        /// <param name="exception">An exception to append to log level.</param>
        void Error(object message, Exception exception);

        /// <summary>
        /// logs a formatted message at error level.
        /// </summary>
        void Error(string format, params object[] args);

        /// <summary>
        /// Lazy version of <see cref="Error(object)"/>
        /// </summary>
        void Error(Func<object> func);

        #endregion

        #region info

        /// <summary>
        /// logs a message at info level.
        /// </summary>
        /// <param name="message">The message to log at info level.</param>
        void Info(object message);

        /// <summary>
        /// logs a message at info level.
        /// </summary>
        /// <param name="message">The message to log at info level.</param>
        /// <param name="exception">An exception to append to log level.</param>
        void Info(object message, Exception exception);

        /// <summary>
        /// logs a formatted message at info level.
        /// </summary>
        void Info(string format, params object[] args);

        /// <summary>
        /// Lazy version of <see cref="Info(object)"/>
        /// </summary>
        void Info(Func<object> func);

        #endregion

        #region warn

        /// <summary>
        /// logs a message at warn level.
        /// </summary>
        /// <param name="message">The message to log at warn level.</param>
        void Warn(object message);

        /// <summary>
        /// logs a message at warn level.
        /// </summary>
        /// <param name="message">The message to log at warn level.</param>
        /// <param name="exception">An exception to append to log level.</param>
        void Warn(object message, Exception exception);

        /// <summary>
        /// logs a formatted message at warn level.
        /// </summary>
        void Warn(string format, params object[] args);

        /// <summary>
        /// Lazy version of <see cref="Warn(object)"/>
        /// </summary>
        void Warn(Func<object> func);

        #endregion
    }
}
