/*
 * Opaque 42-byte native C++ object layout, flagged as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 42)]
[NativeCppClass]
internal struct NativeBlock42
{
	private long first;
}
