/*
 * Opaque 106-byte native C++ object layout, flagged as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 106)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock106
{
	private long first;
}
