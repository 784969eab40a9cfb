/*
 * Sequential 214-byte native block for interop; StructLayout Size pads far beyond its single
 * eight-byte field.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using std;

[NativeCppClass()]
[StructLayout(LayoutKind.Sequential, Size=214)]
[UnsafeValueType()]
internal struct OpaqueBlock214
{
    private long m_ptr;
}
