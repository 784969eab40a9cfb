/*
 * Opaque 16-byte native layout, public, naming only its first 8 bytes.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    public struct eg
    {
        private long first;
    }
}
