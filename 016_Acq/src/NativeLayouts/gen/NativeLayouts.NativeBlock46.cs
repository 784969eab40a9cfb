// Opaque native layout of the acquisition engine (8 bytes, a pointer-only block: the first word is the object).
namespace NativeLayouts
{
    [global::System.Runtime.CompilerServices.NativeCppClass]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    public unsafe struct NativeBlock46
    {
        private long _dummy;
    }
}
