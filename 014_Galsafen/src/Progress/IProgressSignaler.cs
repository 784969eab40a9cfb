/*
 * Streams ProgressState snapshots and exposes cancel, pause and resume commands alongside the
 * CanCancel and CanPause flags.
 */
using System;

namespace Galsafen.Progress
{
    public interface IProgressSignaler
    {
        IObservable<ProgressState> ProgressState { get; }
        bool CanCancel { get; }
        bool CanPause { get; }
        void Cancel();
        void Pause();
        void Resume();
    }
}
