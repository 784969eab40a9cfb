/*
 * Wraps a length as an unsigned 32-bit count of twips, where one twip is 1/20 of a point.
 */
using System;

namespace Galsafen.Doc.Drawings
{
    public interface ITwips
    {
        UInt32 Value { get; }
    }
}
