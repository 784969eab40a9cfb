/*
 * Wraps a native instance behind the stage object base so that its diameter can be observed and
 * its native memory is released. Diameter subscribers reach m_signalHandler through an adapter.
 * Disposal clears the handler, passes the native pointer to Module1.ReleaseCircleMIAPtr and nulls it. The base
 * class disposes last, in a finally block, so that step runs even if the native release throws.
 */
namespace Acq
{
    #nullable disable
    public class CircleMIA : StageObject, ICircleMIA
    {
        /// <summary>
        /// Each read builds a new adapter bound to the m_signalHandler present at read time, so
        /// every reader subscribes straight through to that handler.
        /// </summary>
        public virtual System.IObservable<double> Diameter => (System.IObservable<double>)new bridge.ObservablePropertyAdapter<double>(new bridge.ObservablePropertyAdapter<double>.SubscribeToObservable(m_signalHandler.Subscribe));

        internal unsafe CircleMIA(NativeLayouts.NativeBlock41* A_0) : base((NativeLayouts.NativeBlock49*)A_0)
        {
            m_spNativeInstance = global::Module1.CopyCircleMIAPtr(A_0);
            m_signalHandler = new CircleMIA_SignalHandler(m_spNativeInstance);
            System.GC.KeepAlive(this);
        }

        private void RequestDestructor()
        {
            Dispose_nativeptr();
        }

        private unsafe void Dispose_nativeptr()
        {
            // The handler is dropped before the native release, so later reads of Diameter no
            // longer bind to it.
            m_signalHandler = (CircleMIA_SignalHandler)null;
            global::Module1.ReleaseCircleMIAPtr(m_spNativeInstance);
            m_spNativeInstance = (NativeLayouts.NativeBlock41*)null;
            // This keeps the object reachable until the native call above has returned, so
            // collection cannot overlap the release.
            System.GC.KeepAlive(this);
        }

        protected override void bridge__PassIntoNativeCode()
        {
            base.bridge__PassIntoNativeCode();
            // The base passes the object into native code first, and only then is the handler
            // connected to the root.
            m_signalHandler.ConnectInstanceToRoot();
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            // Both branches release native memory the same way and differ only in the flag passed
            // to the base Dispose.
            if (A_0)
            {
                try
                {
                    Dispose_nativeptr();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    Dispose_nativeptr();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        private unsafe NativeLayouts.NativeBlock41* m_spNativeInstance;
        private CircleMIA_SignalHandler m_signalHandler;
    }
}
