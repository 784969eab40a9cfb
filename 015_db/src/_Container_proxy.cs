/*
 * Native struct sized at 16 bytes, though it declares only one 8-byte long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _Container_proxy
{
	private long first;
}
