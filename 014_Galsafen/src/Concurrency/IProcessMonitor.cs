/*
 * Exposes monitored processes as an observable stream of progress signalers.
 */
using System;
using Galsafen.Progress;

namespace Galsafen.Concurrency
{
    public interface IProcessMonitor
    {
        IObservable<IProgressSignaler> Processes { get; }
    }
}
