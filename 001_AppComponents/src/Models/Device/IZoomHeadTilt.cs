/*
 * Publishes the zoom head tilt as a state stream only.
 */
using System;
using AppComponents.Extensions;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IZoomHeadTilt
    {
        IObservable<ZoomHeadTiltState> States { get; }
    }
}
