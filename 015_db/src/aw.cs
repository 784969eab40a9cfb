/*
 * Native 8-byte struct with a nested 8-byte _Bxty struct; each holds one private long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct aw
{
	private long first;

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct _Bxty
	{
		private long first;
	}
}
