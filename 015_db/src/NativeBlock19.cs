/*
 * Opaque 19-byte native C++ object layout, flagged as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 19)]
[NativeCppClass]
internal struct NativeBlock19
{
	private long first;
}
