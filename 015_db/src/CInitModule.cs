/*
 * Opaque 136-byte native C++ object layout, flagged as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[UnsafeValueType]
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 136)]
internal struct CInitModule
{
	private long first;
}
