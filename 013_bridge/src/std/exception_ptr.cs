// Native layout: std::exception_ptr (16 bytes), handed to the error callbacks of the signal links;
// Module1.ConvertExceptionPtrToException turns it into a managed Exception.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct exception_ptr
    {
        private long m_value;
    }
}
