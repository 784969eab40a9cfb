/*
 * Lists the focus map density choices; without explicit values they are numbered 0 through 3 in
 * order.
 */
namespace Galsafen.Acquisition
{
    public enum FocusMapDensity
    {
        ThreePoints,
        Low,
        Medium,
        High
    }
}
