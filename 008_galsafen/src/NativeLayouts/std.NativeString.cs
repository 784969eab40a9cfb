// Opaque native layout of 008's native half (32 bytes).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    internal unsafe struct NativeString
    {
        private long first;
    }
}
