// Native layout: a native link to a signal (8 bytes). Managed code sees only its address.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace bridge.ak
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct SignalLinkNative
    {
        private long m_value;
    }
}
