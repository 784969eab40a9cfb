/*
 * Describes one font family: its name, its FontType and an optional TrueType subtype.
 */
using System;

namespace Galsafen.Doc.Drawings
{
    public interface IFontInfo
    {
        String Name { get; }
        FontType Type { get; }
        Nullable<TrueType> TrueType { get; }
    }
}
