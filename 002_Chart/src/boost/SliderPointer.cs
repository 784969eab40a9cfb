using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace boost
{
    // a shared pointer: the object first
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct SliderPointer
    {
        private long first;
    }
}
