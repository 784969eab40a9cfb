/*
 * Native C++ struct in boost.io.da, 8 bytes, one private long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace boost.io.da
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct No_Op
	{
		private long first;
	}
}
