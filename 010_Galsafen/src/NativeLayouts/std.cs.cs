/*
 * Opaque 16-byte native layout, public, with only its first 8 bytes named.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    public struct cs
    {
        private long first;
    }
}
