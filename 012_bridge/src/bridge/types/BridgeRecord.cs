// Native layout: a wrapper root (16 bytes). Managed code sees only its address.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace bridge.types
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct BridgeRecord
    {
        private long m_value;
    }
}
