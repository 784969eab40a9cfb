/*
 * The three subtypes that IFontInfo.TrueType may hold.
 */
namespace Galsafen.Doc.Drawings
{
    public enum TrueType
    {
        PostScript_OpenType,
        TrueType_OpenType,
        Type1
    }
}
