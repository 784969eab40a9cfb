// Opaque native layout of 008's native half (pointer-only: the first word is the object).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal unsafe struct RMI_MESSAGE_ENTRY
{
    private long first;
}
