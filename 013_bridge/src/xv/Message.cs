// Native layout: xv::general::message::Message (24 bytes): the int message id at offset 0, then the
// shared_ptr to its message data at offset 8.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace xv.general.message
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct Message
    {
        private long m_value;
    }
}
