/*
 * Reserves 190 bytes with native class layout; managed code reaches only the leading long field,
 * m_ptr.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using std;

[NativeCppClass()]
[StructLayout(LayoutKind.Sequential, Size=190)]
[UnsafeValueType()]
internal struct OpaqueBlock190
{
    private long m_ptr;
}
