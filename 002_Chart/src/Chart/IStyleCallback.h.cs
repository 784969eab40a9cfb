/*
 * Brush style enum; BrushStyleNone is zero and thus the default.
 */
namespace Chart
{
    internal struct IStyleCallback
    {
        internal enum BrushStyle
        {
            BrushStyleNone,
            BrushStyleSolid,
            BrushStyleInterlacedDense
        }
    }
}
