/*
 * Subarray settings as separate observable streams for enablement, availability, apply-to-live,
 * the rectangle and the maximum frame size, each writable part with its own awaitable setter.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using AppComponents.CameraParameters;
using Galsafen.Acquisition;

namespace AppComponents.Models.Camera
{
    public interface ISubArray
    {
        IObservable<bool> IsEnables { get; }
        IObservable<bool> IsAvailable { get; }
        IObservable<bool> ApplyToLives { get; }
        IObservable<Int32Rect> Rectangles { get; }
        IObservable<SubarrayMaxFrameSize> MaxFrameSizes { get; }
        Task SetEnabled(bool enabled);
        Task SetApplyToLive(bool enabled);
        Task SetRectangle(Int32Rect rectangle);
    }
}
