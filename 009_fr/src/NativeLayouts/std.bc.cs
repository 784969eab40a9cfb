// Opaque native layout of 009's native half (the buffer provider handed to the img* functions: first word the CreateBuffer callback, then the buffer key).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    internal unsafe struct bc
    {
        private long first;
    }
}
