/*
 * xv.xml.Encoding has no named members, so its values only come from casting an int.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace xv.xml
{
	internal enum Encoding
	{
	}
}
