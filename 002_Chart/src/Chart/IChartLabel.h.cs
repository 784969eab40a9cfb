/*
 * Label alignment enums; Center comes first in each, so zero and the default mean centered
 * alignment.
 */
namespace Chart
{
    internal struct IChartLabel
    {
        internal enum EHorizontalAlignment
        {
            HorizontalAlignmentCenter,
            HorizontalAlignmentLeft,
            HorizontalAlignmentRight
        }

        internal enum EVerticalAlignment
        {
            VerticalAlignmentCenter,
            VerticalAlignmentBottom,
            VerticalAlignmentTop
        }
    }
}
