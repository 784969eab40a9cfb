/*
 * An opaque 8-byte native C++ layout that nests CSFRVolumeInfo, which is also 8 bytes with one
 * private long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CDbVolumesImp
{
	private long first;

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct CSFRVolumeInfo
	{
		private long first;
	}
}
