/*
 * Opaque native value of 260 bytes whose single declared field takes up only its first eight
 * bytes.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using std;

[NativeCppClass()]
[StructLayout(LayoutKind.Sequential, Size=260)]
[UnsafeValueType()]
internal struct OpaqueBlock260
{
    private long m_ptr;
}
