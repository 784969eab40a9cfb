/*
 * Rotation mode: availability and state streams, a plain list of offered modes, and a synchronous
 * setter for one.
 */
using System;
using System.Collections.Generic;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IRotationMode
    {
        IObservable<bool> IsAvailables { get; }
        IList<RotationMode> AvailableModes { get; }
        IObservable<RotationModeState> States { get; }
        void SetActiveMode(RotationMode mode);
    }
}
