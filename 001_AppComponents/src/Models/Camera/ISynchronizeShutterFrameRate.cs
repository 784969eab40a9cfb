/*
 * Synchronized-shutter frame rate: enablement and availability streams, a camera frame-rate stream
 * whose int? values may be null, and an awaitable integer setter.
 */
using AppComponents.CameraParameters;
using System;
using System.Threading.Tasks;
using Galsafen.Acquisition;

namespace AppComponents.Models.Camera
{
    public interface ISynchronizeShutterFrameRate
    {
        IObservable<bool> IsEnables { get; }
        IObservable<bool> IsAvailables { get; }
        IObservable<int?> CameraFrameRates { get; }
        Task SetSynchonizedShutterFrameRate(int frameRate);
    }
}
