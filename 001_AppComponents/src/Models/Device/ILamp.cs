/*
 * Lamp control: availability and state streams, an awaitable double intensity setter and an
 * awaitable on/off switch.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface ILamp
    {
        IObservable<bool> IsAvailables { get; }
        IObservable<LampState> States { get; }
        Task SetIntensityAsync(double intensity);
        Task SetOnAsync(bool on);
    }
}
