/*
 * Opaque 18-byte unsafe native layout whose leading field is a 16-bit short.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 18)]
[NativeCppClass]
[UnsafeValueType]
internal struct UDATE
{
	private short first;
}
