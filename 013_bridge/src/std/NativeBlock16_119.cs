// Native layout: a signal handler's native half, a shared_ptr copy and its relay (16 bytes). Managed code sees only its address.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct NativeBlock16_119
    {
        private long m_value;
    }
}
