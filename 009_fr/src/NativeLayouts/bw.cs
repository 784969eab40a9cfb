// Opaque native layout of 009's native half (a GC handle to a message string).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal unsafe struct bw
{
    private long first;
}
