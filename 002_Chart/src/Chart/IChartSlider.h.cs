/*
 * Sequential NativeCppClass value type whose only field is a private long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Chart
{
    [StructLayout(LayoutKind.Sequential)]
    [NativeCppClass]
    internal struct IChartSlider
    {
        private long first;
    }
}
