/*
 * Lists the scanning choices: CurrentPosition is 0 and WholeArea is 1.
 */
namespace Galsafen.Acquisition
{
    public enum MapScanningType
    {
        CurrentPosition,
        WholeArea
    }
}
