/*
 * std.exception is an 8-byte sequential native struct holding one private long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct exception
	{
		private long first;
	}
}
