/*
 * Maps a UnitSize to its localized unit label. Any value other than KB, MB or GB, including bytes,
 * falls back to the IDS_UNIT_B text.
 */
namespace LogExporter
{
    public static class UnitSizeExtensions
    {
        public static string ToUnitString(this UnitSize us)
        {
            switch (us) {
                case UnitSize.KB:
                    return g_ResourceManager.RMngr.GetString(name: "IDS_UNIT_KB");
                case UnitSize.MB:
                    return g_ResourceManager.RMngr.GetString(name: "IDS_UNIT_MB");
                case UnitSize.GB:
                    return g_ResourceManager.RMngr.GetString(name: "IDS_UNIT_GB");
                default:
                    return g_ResourceManager.RMngr.GetString(name: "IDS_UNIT_B");
            }
        }
    }
}
