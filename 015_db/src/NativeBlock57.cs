/*
 * Opaque 57-byte native C++ object layout, flagged as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 57)]
[NativeCppClass]
internal struct NativeBlock57
{
	private long first;
}
