/*
 * Turns a subscribe delegate into an IObservable and keeps one native state pointer per AppDomain.
 * That pointer is created by Module1.cjp when the holder is first used and released when the
 * domain unloads.
 */
namespace bridge
{
    #nullable disable
    internal class ObservablePropertyAdapter<T> : System.IObservable<T>
    {
        public delegate System.IDisposable SubscribeToObservable(System.IObserver<T> A_0);

        private readonly SubscribeToObservable subscribe_;

        public ObservablePropertyAdapter(SubscribeToObservable subscribe)
        {
            this.subscribe_ = subscribe;
        }

        public virtual System.IDisposable Subscribe(System.IObserver<T> obs)
        {
            // This forwards to the stored delegate and returns its disposable, so the adapter
            // itself keeps no list of subscribers.
            return (System.IDisposable)this.subscribe_((System.IObserver<T>)obs);
        }
    }

    internal class NativeDomainHolder
    {
        private static unsafe global::NativeDomainState* s_instance;

        static unsafe NativeDomainHolder()
        {
            s_instance = global::Module1.cjp();
            global::System.AppDomain currentDomain = global::System.AppDomain.CurrentDomain;
            // Registering for unload ties release of the native state to the domain's lifetime.
            currentDomain.DomainUnload += new global::System.EventHandler(StaticClass_Dtor);
        }

        private static unsafe void StaticClass_Dtor(object sender, global::System.EventArgs e)
        {
            global::NativeDomainState* _instance = s_instance;
            // The null check makes a repeated call a no-op, and Get returns null after unload.
            if (_instance != null)
            {
                global::Module1.cja(_instance);
                global::Module1.delete(_instance, 32UL);
            }
            s_instance = null;
        }

        public static unsafe global::NativeDomainState* Get()
        {
            return s_instance;
        }
    }
}
