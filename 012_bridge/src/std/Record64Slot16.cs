// Native layout: an idle callback (64 bytes). Managed code sees only its address.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    internal struct Record64Slot16
    {
        private long m_value;
    }
}
