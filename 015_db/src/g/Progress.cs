using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace g
{
	internal enum Progress
	{
		NotStarted, Started, Completed
	}
}
