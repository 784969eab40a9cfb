/*
 * Opaque 56-byte sequential block that holds this native C++ object by value.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 56)]
internal struct CFileFind
{
	private long first;
}
