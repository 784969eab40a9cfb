// Opaque native layout of the acquisition engine (40 bytes).
namespace NativeLayouts
{
    [global::System.Runtime.CompilerServices.NativeCppClass]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40)]
    internal unsafe struct MapScanningStateStorage
    {
        private long _dummy;
    }
}
