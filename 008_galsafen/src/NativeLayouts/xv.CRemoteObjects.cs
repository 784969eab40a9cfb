// Opaque native layout of 008's native half (pointer-only: the first word is the object).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace xv
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal unsafe struct CRemoteObjects
    {
        private long first;
    }
}
