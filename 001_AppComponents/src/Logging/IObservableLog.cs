/*
 * Publishes log messages as an observable stream that subscribers can follow.
 */
using System;

namespace AppComponents.Logging
{
    public interface IObservableLog
    {
        IObservable<LogMessage> Messages { get; }
    }
}
