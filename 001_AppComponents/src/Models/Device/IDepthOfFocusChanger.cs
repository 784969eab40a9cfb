/*
 * Depth of focus: a state stream and an awaitable setter for Low, Medium or High.
 */
using System;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Device
{
    public interface IDepthOfFocusChanger
    {
        IObservable<DepthOfFocus> States { get; }
        Task SetDepthOfFocusAsync(DepthOfFocus depth);
    }
}
