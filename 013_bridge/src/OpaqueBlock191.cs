/*
 * Fixes a 191-byte native layout for interop; the declared long covers only its first eight bytes.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using std;

[NativeCppClass()]
[StructLayout(LayoutKind.Sequential, Size=191)]
[UnsafeValueType()]
internal struct OpaqueBlock191
{
    private long m_ptr;
}
