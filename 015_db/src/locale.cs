/*
 * locale and its nested _Locimp, facet and id types are each 8-byte sequential structs marked as
 * native C++ classes, each holding only a private long and no methods.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct locale
{
	private long first;

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct _Locimp
	{
		private long first;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct facet
	{
		private long first;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct id
	{
		private long first;
	}
}
