// Opaque native layout of 008's native half (64 bytes).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace xv
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    internal unsafe struct CRemoteObjectsImpl
    {
        private long first;
    }
}
