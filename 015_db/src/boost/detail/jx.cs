/*
 * Native C++ type in boost.detail, laid out as 8 bytes.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace boost.detail
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct jx
	{
		private long first;
	}
}
