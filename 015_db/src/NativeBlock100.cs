/*
 * Opaque 100-byte native C++ object layout, flagged as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 100)]
internal struct NativeBlock100
{
	private long first;
}
