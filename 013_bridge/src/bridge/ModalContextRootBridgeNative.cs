// Native layout: a signal root that connected handlers are registered in (32 bytes). Managed code sees only its address.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace bridge
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct ModalContextRootBridgeNative
    {
        private long m_value;
    }
}
