/*
 * DIC adjustment: state and availability streams plus an awaitable integer position setter.
 */
using System;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IDICAdjustment
    {
        IObservable<DICState> States { get; }
        IObservable<bool> IsAvailables { get; }
        Task SetPositionAsync(int position);
    }
}
