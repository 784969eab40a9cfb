/*
 * Correction collar: availability and state streams plus an awaitable setter taking the rotation
 * as a double.
 */
using System;
using System.Threading.Tasks;

namespace AppComponents.Models.Device
{
    public interface ICorrectionCollar
    {
        IObservable<bool> IsAvailables { get; }
        IObservable<CorrectionCollarState> States { get; }
        Task SetRotationAsync(double rotation);
    }
}
