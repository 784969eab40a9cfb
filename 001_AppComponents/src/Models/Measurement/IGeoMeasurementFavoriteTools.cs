/*
 * Favorite measurement tools as switches: all available ones, the defaults, and read/write of the
 * current set; the interface is itself a string observable and disposable.
 */
using AppComponents.Commands;
using AppComponents.StatusStorage;
using System;
using System.Collections.Generic;
using Xv.Commands;

namespace AppComponents.Models.Measurement
{
    public interface IGeoMeasurementFavoriteTools : IObservable<string>, IDisposable
    {
        IEnumerable<Switches.ISwitch> AllAvailableSwitches { get; }
        IEnumerable<Switches.ISwitch> DefaultFavoritesAsSwitches { get; }
        IEnumerable<Switches.ISwitch> ReadCurrentFavoritesAsSwitches();
        void SetCurrentFavoritesAsSwitches(IEnumerable<Switches.ISwitch> list);
    }
}
