/*
 * Opaque 93-byte native C++ object layout, flagged as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 93)]
[NativeCppClass]
internal struct NativeBlock93
{
	private long first;
}
