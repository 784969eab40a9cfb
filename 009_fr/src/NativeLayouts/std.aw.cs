// Opaque native layout of 009's native half (pointer-only: the first word is the object).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal unsafe struct aw
    {
        private long first;

        [NativeCppClass]
        [StructLayout(LayoutKind.Sequential, Size = 16)]
        internal struct _Bxty
        {
            private long first;
        }
    }
}
