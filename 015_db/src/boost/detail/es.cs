/*
 * Native C++ struct in boost.detail, fixed at 8 bytes.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace boost.detail
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct es
	{
		private long first;
	}
}
