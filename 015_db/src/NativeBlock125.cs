/*
 * Opaque 125-byte native C++ object layout, flagged as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[UnsafeValueType]
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 125)]
internal struct NativeBlock125
{
	private long first;
}
