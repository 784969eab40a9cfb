/*
 * Signals a failure while managing communication object state, optionally wrapping the exception
 * that caused it.
 */
using System;

namespace galsafen.fw.comm
{
    public class CommunicationObjectStateManagerException : Exception
    {
        public CommunicationObjectStateManagerException(string message) : base(message)
        {
        }

        public CommunicationObjectStateManagerException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
