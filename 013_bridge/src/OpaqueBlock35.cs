/*
 * Native-layout block of 35 bytes; the size attribute, not the single long field, sets its length.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using std;

[NativeCppClass()]
[StructLayout(LayoutKind.Sequential, Size=35)]
[UnsafeValueType()]
internal struct OpaqueBlock35
{
    private long m_value;
}
