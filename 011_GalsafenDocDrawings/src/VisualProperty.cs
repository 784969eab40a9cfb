/*
 * The line and fill properties that IApi.SupportsVisualProperty can be asked about.
 */
namespace Galsafen.Doc.Drawings
{
    public enum VisualProperty
    {
        LineColor,
        LineWidth,
        LineDashStyle,
        LineStartCap,
        LineEndCap,
        Fill,

        /// <summary>
        /// Last equals 6, the number of entries before it.
        /// </summary>
        Last
    }
}
