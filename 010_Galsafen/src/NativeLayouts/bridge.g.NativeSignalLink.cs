/*
 * Opaque native signal link; with no explicit Size, its managed size is one long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace bridge.g
{
    [StructLayout(LayoutKind.Sequential)]
    [NativeCppClass]
    internal struct NativeSignalLink
    {
        private long first;
    }
}
