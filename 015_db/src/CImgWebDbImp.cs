/*
 * An opaque 8-byte native C++ layout that nests CNISDatabase, another 8-byte layout with one
 * private long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CImgWebDbImp
{
	private long first;

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct CNISDatabase
	{
		private long first;
	}
}
