// Opaque native layout of the C++ runtime (pointer-only: the first word is the object); also linked into 008.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal unsafe struct _s__ThrowInfo
{
    private long first;
}
