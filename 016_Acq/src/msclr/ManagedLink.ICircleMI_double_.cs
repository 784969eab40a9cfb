/*
 * Holds msclr helper statics and the link that carries diameter signals. NativeSignalLink owns a
 * native link handle and the delegates that native code calls back, and Dispose frees that handle.
 * Its Binder turns a native exception pointer into a managed exception through Module1.ConvertExceptionPtrToException and
 * then calls an error delegate. DiameterObservableBase.Binder relays values, completion and errors
 * to one observer.
 */
namespace msclr
{
    #nullable disable
    internal struct _detail_class
    {
        /// <summary>
        /// Reading dummy_struct.dummy_string runs dummy_struct's static initializer first, so
        /// _safe_true takes that field's value, while _safe_false is null.
        /// </summary>
        public static readonly string _safe_true = dummy_struct.dummy_string;
        public static readonly string _safe_false = (string)null;

        public struct dummy_struct
        {
            public static readonly string dummy_string = "";
        }
    }
}

namespace bridge
{
    #nullable disable
    internal class NativeSignalLink : global::System.IDisposable
    {
        public bd.SignalLinkDelegates.Delegate m_delegate;
        public NativeSignalLink.CompleteDelegate m_compDeleg;
        public bd.CommonSignalLinkHelper.NativeErrorDelegate m_errorDeleg;
        public unsafe bd.NativeSignalLinkHandle* m_nativeLink;

        /// <summary>Links the callbacks to a native signal; the fields keep the delegates alive.</summary>
        protected unsafe void Link(void* provider, bd.SignalLinkDelegates.Delegate next, CompleteDelegate complete, bd.CommonSignalLinkHelper.ErrorDelegate error)
        {
            m_delegate = next;
            m_compDeleg = complete;
            m_errorDeleg = new Binder(error).OnError;
            m_nativeLink = (bd.NativeSignalLinkHandle*)global::Module1.Connect(provider, m_delegate, m_compDeleg, m_errorDeleg);
        }

        private void RequestDestructor()
        {
            Dispose_nativeptr();
        }

        private unsafe void Dispose_nativeptr()
        {
            // The handle is passed to Module1.DisconnectCircleMIALink and then nulled, so the object keeps no pointer
            // to released memory.
            global::Module1.DisconnectCircleMIALink(m_nativeLink);
            m_nativeLink = (bd.NativeSignalLinkHandle*)null;
            global::System.GC.KeepAlive(this);
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            // Explicit and finalizer-driven disposal do the same native release here.
            if (A_0)
                Dispose_nativeptr();
            else
            {
                Dispose_nativeptr();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit dispose, the runtime is told not to finalize this object.
            global::System.GC.SuppressFinalize(this);
        }


        public class Binder
        {
            public bd.CommonSignalLinkHelper.ErrorDelegate errorFn_;

            public Binder(bd.CommonSignalLinkHelper.ErrorDelegate errorFn)
            {
                this.errorFn_ = errorFn;
            }

            public unsafe void OnError(NativeLayouts.exception_ptr* eptr)
            {
                bd.CommonSignalLinkHelper.ErrorDelegate errorFn = this.errorFn_;
                // The native pointer becomes a managed Exception before the error delegate sees
                // it. KeepAlive holds the binder until errorFn has returned.
                System.Exception a_0 = global::Module1.ConvertExceptionPtrToException(eptr);
                errorFn(a_0);
                global::System.GC.KeepAlive(this);
            }
        }

        public delegate void CompleteDelegate();
    }

    internal class DiameterObservableBase : NativeSignalLink
    {
        public delegate void OnNextDelegate(System.IObserver<double> A_0, double A_1);

        public unsafe DiameterObservableBase(System.IObserver<double> observer, NativeLayouts.NativeBlock64_17* provider, OnNextDelegate deleg)
        {
            Binder binder = new Binder(deleg, observer);
            Link(provider, (data, count) => binder.OnNext(*(double*)data), binder.OnCompleted, binder.OnError);
        }

        private class Binder
        {
            private DiameterObservableBase.OnNextDelegate m_onNext;
            private System.IObserver<double> m_observer;

            public Binder(DiameterObservableBase.OnNextDelegate onNext, System.IObserver<double> observer)
            {
                m_onNext = onNext;
                m_observer = observer;
            }

            public void OnNext(double param)
            {
                // Values pass through m_onNext, which also receives the observer and decides what
                // to forward, while completion and errors go straight to the observer.
                m_onNext((System.IObserver<double>)m_observer, param);
            }

            public void OnCompleted()
            {
                m_observer.OnCompleted();
            }

            public void OnError(System.Exception exc)
            {
                m_observer.OnError(exc);
            }
        }
    }
}
