/*
 * Opaque 28-byte native layout whose leading field is a 32-bit int.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct NativeIntBlock28B
{
	private int first;
}
