// Opaque native layout of 009's native half (a vector of doubles: first, last, end).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal unsafe struct bd
    {
        private long first;
    }
}
