/*
 * Opaque 448-byte native C++ object layout, flagged as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 448)]
[UnsafeValueType]
[NativeCppClass]
internal struct SAField
{
	private long first;
}
