// Native layout: a signal that native links connect to (64 bytes). Managed code sees only its address.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    internal struct NativeBlock64_57
    {
        private long m_value;
    }
}
