/*
 * Marks a 229-byte native class layout; Size overrides the eight bytes the sole field would need.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using std;

[NativeCppClass()]
[StructLayout(LayoutKind.Sequential, Size=229)]
[UnsafeValueType()]
internal struct OpaqueBlock229
{
    private long m_ptr;
}
