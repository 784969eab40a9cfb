/*
 * Holds the current MapScanningType alongside Definition, a read-only list of MapScanningType
 * values.
 */
using System.Collections.Generic;

namespace Galsafen.Acquisition
{
    public interface IMapScanningStateParameter
    {
        MapScanningType Value { get; }
        IReadOnlyList<MapScanningType> Definition { get; }
    }
}
