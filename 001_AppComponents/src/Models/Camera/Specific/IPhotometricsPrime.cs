/*
 * Camera-specific controls: availability and state streams, with separate awaitable setters that
 * turn the despeckle and enhance features on or off independently.
 */
using System;
using System.Threading.Tasks;
using AppComponents.CameraParameters;
using AppComponents.Models.Camera;
using AppComponents.Util;
using Galsafen.Acquisition;

namespace AppComponents.Models.Camera.Specific
{
    public interface IPhotometricsPrime
    {
        IObservable<bool> IsAvailables { get; }
        IObservable<PhotometricsPrimeState> States { get; }
        Task SetPrimeDespeckleIsEnabled(bool isEnabled);
        Task SetPrimeEnhanceIsEnabled(bool isEnabled);
    }
}
