/*
 * Opaque native layout of 8 bytes; its private long is never read here.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential)]
    [NativeCppClass]
    internal struct dm
    {
        private long first;
    }
}
