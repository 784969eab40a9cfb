/*
 * Logger in log4xv is an 8-byte sequential native struct holding one private long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace log4xv
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct Logger
	{
		private long first;
	}
}
