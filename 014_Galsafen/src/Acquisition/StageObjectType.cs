/*
 * Lists the shapes IPositionList.ConvertObjectTo accepts, numbered 0 through 3 in declaration
 * order.
 */
namespace Galsafen.Acquisition
{
    public enum StageObjectType
    {
        SinglePosition,
        Rectangle,
        Circle,
        Polygon
    }
}
