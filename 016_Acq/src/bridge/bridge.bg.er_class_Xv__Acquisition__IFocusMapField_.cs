/*
 * Follows the same link pattern as the diameter link, but for focus-map density state.
 * NativeSignalLinkBase owns a native binding handle, frees it through Module1.DisconnectFocusMapLink on either
 * Dispose path, and turns native errors into managed ones for an error delegate.
 * StateObservableBase.Binder pairs an OnNext delegate with one observer of IFocusMapDensityState,
 * and passes completion and errors straight to that observer.
 */
namespace bridge
{
    #nullable disable
    internal class NativeSignalLinkBase : global::System.IDisposable
    {
        public bg.SignalBindingDelegates.Delegate m_delegate;
        public NativeSignalLinkBase.CompleteDelegate m_compDeleg;
        public bg.CommonSignalLinkHelper.NativeErrorDelegate m_errorDeleg;
        public unsafe bg.NativeSignalBindingHandle* m_nativeLink;

        /// <summary>Links the callbacks to a native signal; the fields keep the delegates alive.</summary>
        protected unsafe void Link(void* provider, bg.SignalBindingDelegates.Delegate next, CompleteDelegate complete, bg.CommonSignalLinkHelper.ErrorDelegate error)
        {
            m_delegate = next;
            m_compDeleg = complete;
            m_errorDeleg = new Binder(error).OnError;
            m_nativeLink = (bg.NativeSignalBindingHandle*)global::Module1.Connect(provider, m_delegate, m_compDeleg, m_errorDeleg);
        }

        private void RequestDestructor()
        {
            Dispose_nativeptr();
        }

        private unsafe void Dispose_nativeptr()
        {
            // The handle is released and then nulled, and KeepAlive holds this object until the
            // native call has returned.
            global::Module1.DisconnectFocusMapLink(m_nativeLink);
            m_nativeLink = (bg.NativeSignalBindingHandle*)null;
            global::System.GC.KeepAlive(this);
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            // Both branches perform the same native release.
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
            global::System.GC.SuppressFinalize(this);
        }


        public class Binder
        {
            public bg.CommonSignalLinkHelper.ErrorDelegate errorFn_;

            public Binder(bg.CommonSignalLinkHelper.ErrorDelegate errorFn)
            {
                this.errorFn_ = errorFn;
            }

            public unsafe void OnError(NativeLayouts.exception_ptr* eptr)
            {
                bg.CommonSignalLinkHelper.ErrorDelegate errorFn = this.errorFn_;
                // Module1.ConvertExceptionPtrToException turns the native pointer into a managed Exception before errorFn
                // runs, and KeepAlive holds the binder until that call has returned.
                System.Exception a_0 = global::Module1.ConvertExceptionPtrToException(eptr);
                errorFn(a_0);
                global::System.GC.KeepAlive(this);
            }
        }

        public delegate void CompleteDelegate();
    }

    internal class StateObservableBase : NativeSignalLinkBase
    {
        /// <summary>
        /// Here a value arrives as a pointer to native state, not a managed object, so the delegate
        /// is responsible for giving the observer an IFocusMapDensityState.
        /// </summary>
        public unsafe delegate void OnNextDelegate(System.IObserver<Galsafen.Acquisition.IFocusMapDensityState> A_0, NativeAcquisition.FocusMapDensityState* A_1);

        public unsafe StateObservableBase(System.IObserver<Galsafen.Acquisition.IFocusMapDensityState> observer, NativeLayouts.NativeBlock64_14* provider, OnNextDelegate deleg)
        {
            Binder binder = new Binder(deleg, observer);
            Link(provider, (data, count) => binder.OnNext((NativeAcquisition.FocusMapDensityState*)data), binder.OnCompleted, binder.OnError);
        }

        private class Binder
        {
            private StateObservableBase.OnNextDelegate m_onNext;
            private System.IObserver<Galsafen.Acquisition.IFocusMapDensityState> m_observer;

            public Binder(
              StateObservableBase.OnNextDelegate onNext,
              System.IObserver<Galsafen.Acquisition.IFocusMapDensityState> observer)
            {
                m_onNext = onNext;
                m_observer = observer;
            }

            public unsafe void OnNext(NativeAcquisition.FocusMapDensityState* state)
            {
                m_onNext(m_observer, state);
            }

            /// <summary>
            /// Completion and errors bypass m_onNext and reach the observer directly.
            /// </summary>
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
