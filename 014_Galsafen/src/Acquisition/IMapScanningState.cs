/*
 * A state snapshot published by IMapScanningSettings.State that wraps the position parameter.
 */
namespace Galsafen.Acquisition
{
    public interface IMapScanningState
    {
        IMapScanningStateParameter Position { get; }
    }
}
