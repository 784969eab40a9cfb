/*
 * Opaque native drawing API object, handled only through pointers; its managed size is one long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace doc.drawings
{
    [StructLayout(LayoutKind.Sequential)]
    [NativeCppClass]
    internal struct Api
    {
        private long first;
    }
}
