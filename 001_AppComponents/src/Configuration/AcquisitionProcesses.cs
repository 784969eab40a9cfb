/*
 * Names the acquisition processes, such as snapshots, EFI and MIA variants, time-lapse and
 * Z-stack.
 */
namespace AppComponents.Configuration
{
    public enum AcquisitionProcesses
    {
        AntiHalationSnapshot,
        EfiHeightMap,
        InstantEfi,
        InstantEfiHeightMap,
        InstantMia,
        InstantMiaWithInstantEfi,
        ManualMia,
        TimeLapse,
        ZStack,
    }
}
