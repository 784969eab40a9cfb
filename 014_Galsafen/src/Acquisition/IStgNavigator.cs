/*
 * Gives access to both the focus map settings and the map scanning settings.
 */
namespace Galsafen.Acquisition
{
    public interface IStgNavigator
    {
        IFocusMapSettings FocusMapSettings { get; }
        IMapScanningSettings MapScanningSettings { get; }
    }
}
