// Opaque native layout of the C++ runtime (16 bytes); also linked into 008.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal unsafe struct __std_type_info_data
{
    private long first;
}
