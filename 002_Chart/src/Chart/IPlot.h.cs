/*
 * Line style enum; LineStyleNone is zero and thus the default.
 */
namespace Chart
{
    internal struct IPlot
    {
        internal enum LineStyle
        {
            LineStyleNone,
            LineStyleSolid,
            LineStyleDashed
        }
    }
}
