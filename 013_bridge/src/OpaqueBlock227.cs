/*
 * A 227-byte opaque native value; beyond the leading long, its contents are not described in
 * managed code.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using std;

[NativeCppClass()]
[StructLayout(LayoutKind.Sequential, Size=227)]
[UnsafeValueType()]
internal struct OpaqueBlock227
{
    private long m_ptr;
}
