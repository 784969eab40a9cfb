/*
 * Opaque 215-byte native C++ object layout, flagged as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 215)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock215
{
	private long first;
}
