// Opaque native layout of 008's native half (pointer-only: the first word is the object).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal unsafe struct _Simple_types
    {
        private long first;
    }
}
