// Opaque native layout of 008's native half (24 bytes).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal unsafe struct _RMI_MESSAGE_PACKET
{
    private long first;
}
