/*
 * Opaque 376-byte native C++ object layout, flagged as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 376)]
[NativeCppClass]
[UnsafeValueType]
internal struct SAValueRead
{
	private long first;
}
