/*
 * Opaque 64-byte native layout, of which only the first 8 bytes have a field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    [NativeCppClass]
    internal struct CommonIdleConnect
    {
        private long first;
    }
}
