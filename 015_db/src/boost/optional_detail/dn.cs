/*
 * 8-byte native struct in boost.optional_detail, which bis takes by pointer.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace boost.optional_detail
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct dn
	{
		private long first;
	}
}
