/*
 * Filter wheel: availability and state streams plus an awaitable integer position setter.
 */
using System;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IFilterWheel
    {
        IObservable<bool> IsAvailables { get; }
        IObservable<FilterWheelState> States { get; }
        Task SetPositionAsync(int position);
    }
}
