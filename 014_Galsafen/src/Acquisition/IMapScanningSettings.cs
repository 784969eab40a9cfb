/*
 * Streams map scanning state; SetPositionAsync sets a MapScanningType value asynchronously.
 */
using System;
using System.Threading.Tasks;

namespace Galsafen.Acquisition
{
    public interface IMapScanningSettings
    {
        IObservable<IMapScanningState> State { get; }
        Task SetPositionAsync(MapScanningType mapPosition);
    }
}
