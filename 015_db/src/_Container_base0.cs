/*
 * Eight-byte native C++ struct with just one private long field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct _Container_base0
{
	private long first;
}
