/*
 * LanguageSupport in utl is an 8-byte sequential native struct holding one long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace utl
{
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct LanguageSupport
	{
		private long first;
	}
}
