/*
 * LogFileCollection in log4xv.helpers is an 8-byte sequential native struct with one private long
 * field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace log4xv.helpers
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct LogFileCollection
	{
		private long first;
	}
}
