// Native layout: part::ParticleCountInfo (8 bytes), passed by value to the particle-count signal;
// the total count is the uint at offset 0.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace part
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ParticleCountInfo
    {
        private long m_value;
    }
}
