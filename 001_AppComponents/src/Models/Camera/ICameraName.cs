/*
 * Read-only source of camera names, published as an observable string stream.
 */
using System;
using Galsafen.Acquisition;

namespace AppComponents.Models.Camera
{
    public interface ICameraName
    {
        IObservable<string> CameraNames { get; }
    }
}
