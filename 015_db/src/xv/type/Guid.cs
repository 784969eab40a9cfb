/*
 * xv.type.Guid is an 8-byte sequential native struct with one private long field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace xv.type
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct Guid
	{
		private long first;
	}
}
