/*
 * Opaque 84-byte native C++ object layout, flagged as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 84)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBlock84
{
	private long first;
}
