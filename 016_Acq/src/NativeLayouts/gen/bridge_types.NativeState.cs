// Opaque native layout of the acquisition engine (16 bytes).
namespace bridge.types
{
    [global::System.Runtime.CompilerServices.NativeCppClass]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
    internal unsafe struct NativeState
    {
        private long _dummy;
    }
}
