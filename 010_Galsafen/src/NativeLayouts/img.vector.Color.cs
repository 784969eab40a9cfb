/*
 * Opaque 8-byte native layout; its single private long is never read here.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace img.vector
{
    [StructLayout(LayoutKind.Sequential)]
    [NativeCppClass]
    internal struct Color
    {
        private long first;
    }
}
