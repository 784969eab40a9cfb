// Opaque native layout of 008's native half (24 bytes).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal unsafe struct IntVector
    {
        private long first;
    }
}
