/*
 * ix is padded to 48 bytes, though only its first 8 form a named long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct ix
{
	private long first;
}
