// Opaque native layout of the acquisition engine (64 bytes).
namespace NativeLayouts
{
    [global::System.Runtime.CompilerServices.NativeCppClass]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 64)]
    internal unsafe struct NativeBlock64_15
    {
        private long _dummy;
    }
}
