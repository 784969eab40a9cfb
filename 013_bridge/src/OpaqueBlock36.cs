/*
 * Holds 36 bytes laid out for native code; m_value_ptr names just the first eight of them.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using std;

[NativeCppClass()]
[StructLayout(LayoutKind.Sequential, Size=36)]
[UnsafeValueType()]
internal struct OpaqueBlock36
{
    private long m_value_ptr;
}
