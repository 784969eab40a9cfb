/*
 * mh is an 8-byte sequential native struct whose only field is a private long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct mh
{
	private long first;
}
