/*
 * lf is padded to 64 bytes, though only its first 8 form a named long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct lf
{
	private long first;
}
