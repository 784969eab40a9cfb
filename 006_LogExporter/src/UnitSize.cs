/*
 * Byte-size units whose values are the byte multipliers, so KB is 1024 and GB is 1024 cubed.
 */
namespace LogExporter
{
    public enum UnitSize
    {
        B = 1,
        KB = 1024,
        MB = 1024 * 1024,
        GB = 1024 * 1024 * 1024
    };
}
