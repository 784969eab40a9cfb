/*
 * ja holds a single pointer to the 48-byte ix, so it stays 8 bytes.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal unsafe struct ja
{
	internal ix* _Ptr;
}
