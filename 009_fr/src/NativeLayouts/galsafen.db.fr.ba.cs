// Opaque native layout of 009's native half (pointer-only: the first word is the object).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace galsafen.db.fr
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal unsafe struct ba
    {
        private long first;
    }
}
