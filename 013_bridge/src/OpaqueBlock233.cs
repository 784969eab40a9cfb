/*
 * Interop block sized at 233 bytes; only the initial 64-bit field is visible to managed code here.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using std;

[NativeCppClass()]
[StructLayout(LayoutKind.Sequential, Size=233)]
[UnsafeValueType()]
internal struct OpaqueBlock233
{
    private long m_ptr;
}
