// Opaque native layout of 008's native half (72 bytes).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace xv
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 72)]
    internal unsafe struct CRemoteRecoveryImpl
    {
        private long first;
    }
}
