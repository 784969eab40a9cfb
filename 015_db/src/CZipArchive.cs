/*
 * Opaque 544-byte native C++ object layout, flagged as an unsafe value type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 544)]
[NativeCppClass]
[UnsafeValueType]
internal struct CZipArchive
{
	private long first;
}
