/*
 * An opaque 208-byte value for a native focus-map density future, whose assignment and destruction
 * go through Module1.CopyFocusMapDensityFuture and Module1.DestroyFocusMapDensityFuture.
 */
namespace galsafen.concurrency
{
    #nullable disable
    [global::System.Runtime.CompilerServices.UnsafeValueType]
    [global::System.Runtime.CompilerServices.NativeCppClass]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 208)]
    internal struct FocusMapDensityFuture
    {
        private long dummy;

        [global::System.Runtime.CompilerServices.SpecialName]
        public static unsafe void op_Assign(FocusMapDensityFuture* A_0, FocusMapDensityFuture* A_1)
        {
            // A null destination skips the assignment, but the source is passed on unchecked.
            if (A_0 != null)
                global::Module1.CopyFocusMapDensityFuture(A_0, A_1);
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public static unsafe void op_Destructor(FocusMapDensityFuture* A_0)
        {
            global::Module1.DestroyFocusMapDensityFuture(A_0);
        }
    }
}
