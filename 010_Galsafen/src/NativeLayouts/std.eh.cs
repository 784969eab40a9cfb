/*
 * Opaque 16-byte internal native layout, with a field for only the first 8 bytes.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct eh
    {
        private long first;
    }
}
