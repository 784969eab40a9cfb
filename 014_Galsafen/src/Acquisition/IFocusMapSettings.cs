/*
 * Streams focus map state and changes its activation or density through methods that return tasks.
 */
using System;
using System.Threading.Tasks;

namespace Galsafen.Acquisition
{
    public interface IFocusMapSettings
    {
        IObservable<IFocusMapDensityState> State { get; }
        Task ActivateAsync(bool active);
        Task SetDensityAsync(FocusMapDensity focusMapDensity);
    }
}
