/*
 * Holds the current FocusMapDensity together with an IsActive flag.
 */
namespace Galsafen.Acquisition
{
    public interface IFocusMapDensityStateParameter
    {
        FocusMapDensity Value { get; }
        bool IsActive { get; }
    }
}
