/*
 * Opaque native layout of 8 bytes, one private long field that nothing here reads.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace img.vector
{
    [StructLayout(LayoutKind.Sequential)]
    [NativeCppClass]
    internal struct TwipsHandle
    {
        private long first;
    }
}
