/*
 * Opaque 83-byte native C++ object layout, flagged as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 83)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock83
{
	private long first;
}
