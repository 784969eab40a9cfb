/*
 * Exposes a color as alpha, red, green and blue bytes, as a packed 32-bit ARGB value, and through
 * two opacity tests.
 */
using System;

namespace Galsafen.Doc.Drawings
{
    public interface IColor
    {
        Byte A { get; }
        Byte R { get; }
        Byte G { get; }
        Byte B { get; }
        UInt32 ARGB { get; }
        Boolean IsOpaque { get; }
        Boolean IsFullyTransparent { get; }
    }
}
