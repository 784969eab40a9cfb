/*
 * Declares opaque managed views of native chart types whose layout fixes only total sizes;
 * ChartColors.Copy forwards to Module1.cty when the target is non-null.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Chart
{
#pragma warning disable 1591
    [StructLayout(LayoutKind.Sequential, Size = 5520), NativeCppClass, UnsafeValueType]
    unsafe internal struct CChartCtrlImpl
    {
        private long m_libinstanceptr0000;
        [StructLayout(LayoutKind.Sequential, Size = 64), NativeCppClass]
        unsafe internal struct ChartColors
        {
            private long m_libinstanceptr0000;

            unsafe public static void Copy(CChartCtrlImpl.ChartColors* @this, CChartCtrlImpl.ChartColors* value)
            {
                // A null target is skipped without error; value is passed on unchecked.
                if (@this != null)
                    Module1.cty(@this, value);
            }
        }
    }
#pragma warning restore 1591
}
