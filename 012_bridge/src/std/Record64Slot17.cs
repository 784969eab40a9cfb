// Native layout: a signal that native links connect to (64 bytes). Managed code sees only its address.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    internal struct Record64Slot17
    {
        private long m_value;
    }
}
