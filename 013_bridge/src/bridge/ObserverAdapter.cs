/*
 * Adapts a native signal stream of xv.general.EModalContext values to a managed IObserver of
 * Galsafen.General.EModalContext. ObserverAdapter extends SignalLinkAlt and carries a Binder that
 * pairs an OnNextDelegate with the target observer. The Binder sends each next value through the
 * delegate, which receives both the observer and the native-side value. Completion and errors go
 * straight to the observer.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
namespace bridge
{
    internal class ObserverAdapter : bridge.SignalLinkAlt
    {
        /// <summary>
        /// private type bridge::ObserverAdapter::Binder
        /// </summary>
        private class Binder
        {
            /// <summary>
            /// private member;
            /// type: OnNextDelegate
            /// </summary>
            private ObserverAdapter.OnNextDelegate m_onNext;

            /// <summary>
            /// private member;
            /// type: System.IObserver&lt;Galsafen.General.EModalContext>
            /// </summary>
            private System.IObserver<Galsafen.General.EModalContext> m_observer;

            /// <summary>
            /// public method construct bridge::ObserverAdapter::Binder;
            /// </summary>
            public Binder(ObserverAdapter.OnNextDelegate onNext, 
                          System.IObserver<Galsafen.General.EModalContext> observer)
            {
                this.m_onNext = onNext;
                this.m_observer = observer;
            }

            /// <summary>
            /// public method bridge::ObserverAdapter::Binder::OnNext;
            /// </summary>
            public void OnNext(xv.general.EModalContext param)
            {
                // The Binder does not push the value itself: the delegate gets the observer and
                // the xv.general value, so converting to the Galsafen type and delivering it are
                // left to the delegate.
                this.m_onNext.Invoke(this.m_observer, 
                                     param);
            }

            /// <summary>
            /// public method bridge::ObserverAdapter::Binder::OnCompleted;
            /// </summary>
            public void OnCompleted()
            {
                // Completion carries no value, so no delegate or conversion is involved and the
                // observer is called directly.
                this.m_observer.OnCompleted();
            }

            /// <summary>
            /// public method bridge::ObserverAdapter::Binder::OnError;
            /// </summary>
            public void OnError(System.Exception exc)
            {
                // The exception arrives already as a managed System.Exception and is passed on
                // unchanged.
                this.m_observer.OnError(exc);
            }
        }

        public unsafe ObserverAdapter(System.IObserver<Galsafen.General.EModalContext> observer,
                                      std.NativeBlock64_57* provider,
                                      ObserverAdapter.OnNextDelegate deleg)
        {
            ObserverAdapter.Binder binder = new ObserverAdapter.Binder(deleg, observer);
            this.m_delegate = binder.OnNext;
            this.m_compDeleg = binder.OnCompleted;
            this.m_errorDeleg = new bridge.SignalLinkAlt.Binder(binder.OnError).OnError;
            this.m_nativeLink = Module1.ModalContexts_Connect(provider, this.m_delegate, this.m_compDeleg, this.m_errorDeleg);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Function type OnNextDelegate
        /// </summary>
        public delegate void OnNextDelegate(System.IObserver<Galsafen.General.EModalContext> A_0, 
                                            xv.general.EModalContext A_1);
    }
}
