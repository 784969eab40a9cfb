/*
 * kj is padded to 96 bytes, though only its first 8 form a named long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 96)]
internal struct kj
{
	private long first;
}
