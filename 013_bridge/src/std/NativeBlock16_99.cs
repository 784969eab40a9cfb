// Native layout: a std::shared_ptr copy (16 bytes). Managed code sees only its address; the first 8 bytes are the object pointer.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    public struct NativeBlock16_99
    {
        private long m_value;
    }
}
