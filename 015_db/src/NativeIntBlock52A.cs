/*
 * Opaque 52-byte native layout whose leading field is a 32-bit int.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 52)]
[NativeCppClass]
internal struct NativeIntBlock52A
{
	private int first;
}
