/*
 * The same error delegate pair under the bg namespace, taking a managed Exception or a native
 * exception pointer.
 */
namespace bridge
{
    #nullable disable
    namespace bg
    {
        internal class CommonSignalLinkHelper
        {
            public delegate void ErrorDelegate(global::System.Exception A_0);

            public unsafe delegate void NativeErrorDelegate(NativeLayouts.exception_ptr* A_0);
        }
    }
}
