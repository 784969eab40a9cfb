/*
 * An opaque 80-byte native layout; Size pads the one private long to the full width.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 80)]
internal struct CVolumeInfo
{
	private long first;
}
