// Opaque native layout of the acquisition engine (8 bytes, a pointer-only block: the first word is the object).
[global::System.Runtime.CompilerServices.NativeCppClass]
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
internal unsafe struct LifeTimeController
{
    private long _dummy;
}
