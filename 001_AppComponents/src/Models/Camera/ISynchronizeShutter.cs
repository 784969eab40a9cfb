/*
 * Shutter synchronization: availability and value streams, an awaitable on/off setter, and the
 * frame-rate object as a plain, non-observable property.
 */
using AppComponents.CameraParameters;
using System;
using System.Threading.Tasks;

namespace AppComponents.Models.Camera
{
    public interface ISynchronizeShutter
    {
        IObservable<bool> IsAvailables { get; }
        IObservable<bool> Values { get; }
        SynchronizeShutterFrameRate SynchronizeShutterFrameRate { get; }
        Task SetSynchronizeShutter(bool isEnabled);
    }
}
