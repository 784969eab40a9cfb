/*
 * CSAXHierarchicalHandler in xv.xml is an 8-byte sequential native struct holding one private
 * long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace xv.xml
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct CSAXHierarchicalHandler
	{
		private long first;
	}
}
