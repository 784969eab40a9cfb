// Opaque native layout of 009's native half (16 bytes, from its delete).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal unsafe struct bj
    {
        private long first;
    }
}
