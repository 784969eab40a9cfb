/*
 * Sets the map scanning type asynchronously and streams map scan states.
 */
using System;
using System.Threading.Tasks;
using Galsafen.Acquisition;

namespace AppComponents.Models.Acquisition
{
    public interface ISelectMapScanArea
    {
        IObservable<MapScanState> States { get; }

        Task SetTypeAsync(MapScanningType type);
    }
}
