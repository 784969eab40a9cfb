/*
 * Specialises SignalLinkBase for observers of IProgressSignaler, the element type that
 * ProcessMonitor.Processes publishes. Its Binder stores an OnNextDelegate together with the
 * observer and forwards completion and errors directly to the observer. OnNextDelegate receives
 * the observer and a pointer to a native NativeBlock16_106 value, so turning that value into what
 * the observer sees is left to the delegate.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using Galsafen;
using std;
namespace bridge
{
    internal class ObservableSignalLink : bridge.SignalLinkBase
    {
        /// <summary>
        /// private type bridge::ObservableSignalLink::Binder
        /// </summary>
        private class Binder
        {
            /// <summary>
            /// private member;
            /// type: OnNextDelegate
            /// </summary>
            private bridge.ObservableSignalLink.OnNextDelegate m_onNext;

            /// <summary>
            /// private member;
            /// type: System.IObserver&lt;Galsafen.Progress.IProgressSignaler>
            /// </summary>
            private System.IObserver<Galsafen.Progress.IProgressSignaler> m_observer;

            /// <summary>
            /// public method construct bridge::ObservableSignalLink::Binder;
            /// </summary>
            public Binder(bridge.ObservableSignalLink.OnNextDelegate onNext, 
                          System.IObserver<Galsafen.Progress.IProgressSignaler> observer)
            {
                this.m_onNext = onNext;
                this.m_observer = observer;
            }

            public unsafe void OnNext(std.NativeBlock16_106* param)
            {
                this.m_onNext(this.m_observer, param);
            }

            /// <summary>
            /// public method bridge::ObservableSignalLink::Binder::OnCompleted;
            /// </summary>
            public void OnCompleted()
            {
                // Completion has no payload, so the observer is called directly.
                this.m_observer.OnCompleted();
            }

            /// <summary>
            /// public method bridge::ObservableSignalLink::Binder::OnError;
            /// </summary>
            public void OnError(System.Exception exc)
            {
                // Receives an already managed Exception; converting a native exception pointer is
                // done by SignalLinkBase.Binder.
                this.m_observer.OnError(exc);
            }
        }

        public unsafe ObservableSignalLink(System.IObserver<Galsafen.Progress.IProgressSignaler> observer,
                                           std.NativeBlock64_58* provider,
                                           bridge.ObservableSignalLink.OnNextDelegate deleg)
        {
            bridge.ObservableSignalLink.Binder binder = new bridge.ObservableSignalLink.Binder(deleg, observer);
            this.m_delegate = binder.OnNext;
            this.m_compDeleg = binder.OnCompleted;
            this.m_errorDeleg = new bridge.SignalLinkBase.Binder(binder.OnError).OnError;
            this.m_nativeLink = Module1.Processes_Connect(provider, this.m_delegate, this.m_compDeleg, this.m_errorDeleg);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Function type OnNextDelegate
        /// </summary>
        public unsafe delegate void OnNextDelegate(System.IObserver<Galsafen.Progress.IProgressSignaler> A_0, 
                                                   std.NativeBlock16_106* A_1);
    }
}
