/*
 * 8-byte native struct in boost.io holding one private long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace boost.io
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct dj
	{
		private long first;
	}
}
