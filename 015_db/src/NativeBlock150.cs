/*
 * Opaque 150-byte native C++ object layout, flagged as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 150)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock150
{
	private long first;
}
