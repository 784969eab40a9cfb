/*
 * Holds one native platform state per AppDomain. Module1.ctn creates it when the holder is first
 * used, and it is released when the domain unloads.
 */
namespace bridge
{
    #nullable disable
    internal class PlatformStateHolder2
    {
        private static unsafe bridge.types.NativePlatformState* s_instance;

        static unsafe PlatformStateHolder2()
        {
            s_instance = global::Module1.ctn();
            global::System.AppDomain currentDomain = global::System.AppDomain.CurrentDomain;
            currentDomain.DomainUnload += new global::System.EventHandler(StaticClass_Dtor);
        }

        private static unsafe void StaticClass_Dtor(object sender, global::System.EventArgs e)
        {
            global::bridge.types.NativePlatformState* _instance = s_instance;
            if (_instance != null)
            {
                // The same pointer is passed as two struct types before being deleted with a size
                // of 16.
                global::Module1.ctp((NativeLayouts.NativeBlock16_29*)_instance, (NativeLayouts.NativeDestroySource*)_instance);
                global::Module1.delete(_instance, 16UL);
            }
            // Nulling the field makes a repeated call a no-op, and Get returns null afterwards.
            s_instance = null;
        }

        public static unsafe global::bridge.types.NativePlatformState* Get()
        {
            return s_instance;
        }
    }
}
