/*
 * A 41-byte native-layout value; the sole long field leaves thirty-three bytes unnamed but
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
[StructLayout(LayoutKind.Sequential, Size=41)]
[UnsafeValueType()]
internal struct OpaqueBlock41
{
    private long m_value;
}
