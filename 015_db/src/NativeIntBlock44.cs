/*
 * Opaque 44-byte native layout whose leading field is a 32-bit int.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 44)]
[NativeCppClass]
internal struct NativeIntBlock44
{
	private int first;
}
