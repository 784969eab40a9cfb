/*
 * The five stroke patterns a line can use, from solid to dash-dot-dot.
 */
namespace Galsafen.Doc.Drawings
{
    public enum DashStyle
    {
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot
    }
}
