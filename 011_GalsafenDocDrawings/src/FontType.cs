/*
 * The three font kinds that an IFontInfo can report through its Type property.
 */
namespace Galsafen.Doc.Drawings
{
    public enum FontType
    {
        TrueType,
        Raster,
        Device
    }
}
