/*
 * A focus map state snapshot, published by IFocusMapSettings.State, that holds its density
 * parameter.
 */
namespace Galsafen.Acquisition
{
    public interface IFocusMapDensityState
    {
        IFocusMapDensityStateParameter Density { get; }
    }
}
