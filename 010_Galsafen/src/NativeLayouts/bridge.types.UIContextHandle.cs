/*
 * Opaque 16-byte native layout; only its address is used as part of the wrapper-table key.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace bridge.types
{
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct UIContextHandle
    {
        private long first;
    }
}
