/*
 * Opaque native layout of 8 bytes, one private long that no code here reads.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential)]
    [NativeCppClass]
    internal struct IdleConnectBase
    {
        private long first;
    }
}
