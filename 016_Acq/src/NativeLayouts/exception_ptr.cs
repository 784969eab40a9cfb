/*
 * An opaque 16-byte value for a native exception pointer, whose copy and destroy steps are handed
 * to Module1 routines.
 */
namespace NativeLayouts
{
    #nullable disable
    [global::System.Runtime.CompilerServices.NativeCppClass]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
    internal struct exception_ptr
    {
        
		/// <summary>
		/// This field only gives the struct a member; the Size of 16 in the layout attribute sets
		/// its real footprint.
		/// </summary>
		private long _dummy;

        [global::System.Runtime.CompilerServices.SpecialName]
        public static unsafe void CopyFrom(exception_ptr* A_0, exception_ptr* A_1)
        {
            // A null destination skips the copy, but the source is passed on unchecked.
            if (A_0 != null)
                global::Module1.__ExceptionPtrCopy((void*)A_0, (void*)A_1);
        }

        [global::System.Runtime.CompilerServices.SpecialName]
        public static unsafe void DestroyPtr(exception_ptr* A_0)
        {
            global::Module1.__ExceptionPtrDestroy((void*)A_0);
        }
    }
}
