/*
 * Three ordered states: NotStarted (0), then Started, then Completed.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CrtImplementationDetails
{
	internal enum Progress
	{
		NotStarted, Started, Completed
	}
}
