/*
 * A selection reports whether it is empty and gives a 64-bit size.
 */
using System;

namespace Galsafen.Doc.Drawings
{
    public interface ISelection
    {
        Boolean Empty { get; }
        UInt64 Size { get; }
    }
}
