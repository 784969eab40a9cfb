/*
 * Sequential value type with a single private 64-bit field, marked NativeCppClass, plus an empty
 * ChartMode enum.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Chart
{
    [StructLayout(LayoutKind.Sequential)]
    [NativeCppClass]
    internal struct CChartCtrl
    {
        private long first;

        internal enum ChartMode
        {
        }
    }
}
