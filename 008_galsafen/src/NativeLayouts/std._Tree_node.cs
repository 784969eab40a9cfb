// Opaque native layout of 008's native half (96 bytes).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 96)]
    internal unsafe struct _Tree_node
    {
        private long first;
    }
}
