/*
 * Switches focus map use on or off and sets its density, both asynchronously, while streaming
 * density states.
 */
using System;
using System.Threading.Tasks;
using Galsafen.Acquisition;

namespace AppComponents.Models.Acquisition
{
    public interface ISelectFocusMap
    {
        IObservable<IFocusMapDensityState> States { get; }

        Task SetActiveAsync(bool isActive);
        Task SetDensityAsync(FocusMapDensity density);
    }
}
