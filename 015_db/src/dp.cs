/*
 * Native struct reserving 72 bytes although it declares only one long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 72)]
internal struct dp
{
	private long first;
}
