/*
 * Native value type with a copy helper whose body is empty.
 */
using System.Runtime.CompilerServices;

namespace std
{
	[NativeCppClass]
	internal struct NativeCopyable
	{
		[SpecialName]
		public static unsafe void CopyFrom(NativeCopyable* target, NativeCopyable* source)
		{
		}
	}
}
