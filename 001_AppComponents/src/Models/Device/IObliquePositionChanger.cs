/*
 * Oblique position: the state stream may carry null, but the awaitable setter takes Left or Right.
 */
using System;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IObliquePositionChanger
    {
        IObservable<ObliquePosition?> States { get; }
        Task SetPositionAsync(ObliquePosition position);
    }
}
