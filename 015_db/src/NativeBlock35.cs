/*
 * Opaque 35-byte native C++ object layout, flagged as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 35)]
[UnsafeValueType]
internal struct NativeBlock35
{
	private long first;
}
