/*
 * Opaque 32-byte native layout, handled only through pointers as a signal-link registry.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace bridge
{
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct SignalLinkContext
    {
        private long first;
    }
}
