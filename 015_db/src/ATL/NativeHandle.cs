/*
 * Eight-byte native value whose ReleaseHandle helper passes the given pointer on to
 * Module1.DestroyStringObject.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct NativeHandle
	{
		private long handle;

		[SpecialName]
		public static unsafe void ReleaseHandle(NativeHandle* target)
		{
			Module1.DestroyStringObject(target);
		}
	}
}
