/*
 * Opaque 86-byte native C++ object layout, flagged as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 86)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock86
{
	private long first;
}
