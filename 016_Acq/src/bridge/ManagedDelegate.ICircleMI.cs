/*
 * These delegate types carry errors either as a managed Exception or as a native exception
 * pointer.
 */
namespace bridge
{
    #nullable disable
    namespace bd
    {
        internal class CommonSignalLinkHelper
        {
            public delegate void ErrorDelegate(global::System.Exception A_0);

            public unsafe delegate void NativeErrorDelegate(NativeLayouts.exception_ptr* A_0);
        }
    }
}
