// Opaque native layout of 009's native half (a wide string).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    internal unsafe struct x
    {
        private long first;
    }
}
