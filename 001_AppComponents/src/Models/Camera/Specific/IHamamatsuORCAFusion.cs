/*
 * Camera-specific controls: an availability stream plus awaitable setters for an integer hot-pixel
 * correction value and a double pixel clock.
 */
using AppComponents.CameraParameters;
using System;
using System.Threading.Tasks;
using Galsafen.Acquisition;

namespace AppComponents.Models.Camera.Specific
{
    public interface IHamamatsuORCAFusion
    {
        IObservable<bool> IsAvailables { get; }
        Task SetHotPixelCorrection(int pixelCorrection);
        Task SetPixelClock(double pixelClock);
    }
}
