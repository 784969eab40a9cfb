/*
 * Lays out 262 bytes for a native class; m_value is the only member that managed code can name.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using std;

[NativeCppClass()]
[StructLayout(LayoutKind.Sequential, Size=262)]
[UnsafeValueType()]
internal struct OpaqueBlock262
{
    private long m_value;
}
