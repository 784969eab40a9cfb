// Native layout: a std::vector of shared_ptr (begin, end, capacity) (24 bytes). Managed code sees only its address.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct NativeBlock24H
    {
        private long m_value;
    }
}
