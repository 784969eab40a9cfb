/*
 * Opaque 56-byte sequential block that holds this native C++ object by value.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 56)]
[NativeCppClass]
internal struct SAConnection
{
	private long first;
}
