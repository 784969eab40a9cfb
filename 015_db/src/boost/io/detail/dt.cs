/*
 * Defines an opaque 8-byte struct matching a native C++ class's memory layout.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace boost.io.detail
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct dt
	{
		private long first;
	}
}
