/*
 * Native C++ value type of exactly 8 bytes, holding one private long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CrtImplementationDetails
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct __clr_placement_new_t
	{
		private long first;
	}
}
