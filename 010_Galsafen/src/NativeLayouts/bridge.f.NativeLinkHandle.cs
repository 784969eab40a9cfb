/*
 * Opaque native link handle; with no explicit Size, its managed size is one long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace bridge.f
{
    [StructLayout(LayoutKind.Sequential)]
    [NativeCppClass]
    internal struct NativeLinkHandle
    {
        private long first;
    }
}
