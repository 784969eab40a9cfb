// Opaque native layout of the C++/CLI language support (a GC handle to a message string); also linked into 008.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CrtImplementationDetails
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal unsafe struct LanguageSupport
    {
        private long first;
    }
}
