/*
 * Opaque 36-byte native layout whose leading field is a 32-bit int.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 36)]
internal struct NativeIntBlock36
{
	private int first;
}
