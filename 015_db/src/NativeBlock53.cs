/*
 * Opaque 53-byte native C++ object layout, flagged as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 53)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock53
{
	private long first;
}
