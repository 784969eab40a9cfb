// Opaque native layout of 008's native half (pointer-only: the first word is the object).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal unsafe struct _RMI_UNREGISTER_CLIENT
{
    private long first;
}
