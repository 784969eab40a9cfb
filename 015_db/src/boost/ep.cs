/*
 * Eight-byte sequential native struct in boost with one long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace boost
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct ep
	{
		private long first;
	}
}
