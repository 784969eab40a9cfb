/*
 * Keeps a 38-byte native layout; the long m_value covers the first eight bytes and the rest stays
 * reserved.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using std;

[NativeCppClass()]
[StructLayout(LayoutKind.Sequential, Size=38)]
[UnsafeValueType()]
internal struct OpaqueBlock38
{
    private long m_value;
}
