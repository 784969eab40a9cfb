/*
 * Aperture stop control: availability and state streams, an awaitable toggle for max mode, and an
 * awaitable integer position setter.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xv;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IApertureStop
    {
        IObservable<bool> IsAvailables { get; }
        IObservable<ApertureStopState> States { get; }
        Task SetMaxModeAsync(bool isEnabled);
        Task SetPositionAsync(int position);
    }
}
