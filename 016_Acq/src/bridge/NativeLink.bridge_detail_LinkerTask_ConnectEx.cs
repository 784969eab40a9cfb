/*
 * Holds one native state handle per AppDomain. Module1.ctl creates it when the holder is first
 * used, and on domain unload Module1.csz and a 32-byte delete release it.
 */
namespace bridge
{
    #nullable disable
    internal class NativeStateHolder2
    {
        private static unsafe global::NativeStateHandle* s_instance;

        static unsafe NativeStateHolder2()
        {
            s_instance = global::Module1.ctl();
            global::System.AppDomain currentDomain = global::System.AppDomain.CurrentDomain;
            currentDomain.DomainUnload += new global::System.EventHandler(StaticClass_Dtor);
        }

        private static unsafe void StaticClass_Dtor(object sender, global::System.EventArgs e)
        {
            global::NativeStateHandle* _instance = s_instance;
            if (_instance != null)
            {
                global::Module1.csz(_instance);
                global::Module1.delete(_instance, 32UL);
            }
            // Nulling the field makes a repeated call a no-op, and Get returns null after unload.
            s_instance = null;
        }

        public static unsafe global::NativeStateHandle* Get()
        {
            return s_instance;
        }
    }
}
