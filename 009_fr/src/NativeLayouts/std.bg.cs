// Opaque native layout of 009's native half (64 bytes).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    internal unsafe struct bg
    {
        private long first;
    }
}
