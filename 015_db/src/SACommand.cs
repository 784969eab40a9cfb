/*
 * Opaque 104-byte sequential block that holds this native C++ object by value.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 104)]
[NativeCppClass]
internal struct SACommand
{
	private long first;
}
