/*
 * An opaque 232-byte native layout; Size reserves the full width beyond its one private long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 232)]
internal struct CImgWebDBSQLite
{
	private long first;
}
