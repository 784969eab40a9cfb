// Opaque native layout of the acquisition engine (32 bytes).
namespace bridge
{
    [global::System.Runtime.CompilerServices.NativeCppClass]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
    internal unsafe struct NativeBridgeContext
    {
        private long _dummy;
    }
}
