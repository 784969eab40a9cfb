/*
 * Eight-byte sequential native struct holding only a private long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct __std_type_info_data
{
	private long first;
}
