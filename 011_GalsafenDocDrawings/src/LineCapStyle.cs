/*
 * The seven shapes a line end can take; IApi passes and returns them as start and end pairs.
 */
namespace Galsafen.Doc.Drawings
{
    public enum LineCapStyle
    {
        Flat,
        FilledArrow,
        OpenArrow,
        StealthArrow,
        Line,
        Circle,
        Diamond
    }
}
