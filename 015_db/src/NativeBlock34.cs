/*
 * Opaque 34-byte native C++ object layout, flagged as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 34)]
[NativeCppClass]
internal struct NativeBlock34
{
	private long first;
}
