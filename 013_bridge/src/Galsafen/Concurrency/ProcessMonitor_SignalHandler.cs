/*
 * Bridges a native process monitor's signal to managed observers of IProgressSignaler. The handler
 * keeps its own native instance from Module1.bva, a link counter, a lock object and the set of
 * ProcessesObservableAdapter subscriptions. ConnectInstanceToRoot registers the handler with the
 * shared NativeSignalRoot through Module1.ConnectProcessMonitorSignalHandler while the link count is positive. When the last
 * adapter is unsubscribed, OnLinkRemoved lowers the count and, at zero, detaches with Module1.DisconnectProcessMonitorSignalHandler.
 * Disposing releases the native instance with Module1.bvc.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using Galsafen;
using std;
namespace Galsafen.Concurrency
{
    internal class ProcessMonitor_SignalHandler : System.IDisposable
    {
        /// <summary>
        /// private member;
        /// type: std::NativeBlock16_116*
        /// </summary>
        private unsafe std.NativeBlock16_116* m_instance;

        /// <summary>
        /// private member;
        /// type: uint
        /// </summary>
        private uint m_links;

        /// <summary>
        /// private member;
        /// type: object
        /// </summary>
        private object m_signalSync;

        /// <summary>
        /// private member;
        /// type: HashSet&lt;ProcessesObservableAdapter>
        /// </summary>
        private HashSet<ProcessMonitor_SignalHandler.ProcessesObservableAdapter> m_ProcessesObserverAdapter;

        /// <summary>
        /// public constructor Galsafen::Concurrency::ProcessMonitor_SignalHandler::ProcessMonitor_SignalHandler;
        /// </summary>
        public unsafe ProcessMonitor_SignalHandler(std.NativeBlock16_96* A_0)
        {
            // The native instance is derived from the block the caller supplies; ProcessMonitor
            // passes its own native instance here.
            this.m_instance = Module1.bva(A_0);
            // Starts with no links, so ConnectInstanceToRoot does nothing until the count has been
            // raised above zero.
            this.m_links = 0u;
            // A dedicated lock object, used by Unsubscribe to guard the adapter set and the link
            // count.
            this.m_signalSync = new object();
            this.m_ProcessesObserverAdapter = new HashSet<ProcessMonitor_SignalHandler.ProcessesObservableAdapter>();
            // Keeps the handler reachable until the native call and field setup above have
            // completed.
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// private method Galsafen::Concurrency::ProcessMonitor_SignalHandler::Finalizer;
        /// </summary>
        private void Finalizer()
        {
            this.InternalFinalizer();
        }

        /// <summary>
        /// private method Galsafen::Concurrency::ProcessMonitor_SignalHandler::InternalFinalizer;
        /// </summary>
        private unsafe void InternalFinalizer()
        {
            // Both Dispose branches end here, so this is the only place that hands m_instance to
            // Module1.bvc.
            Module1.bvc(this.m_instance);
            this.m_instance = (std.NativeBlock16_116*) IntPtr.Zero.ToPointer();
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// public method Galsafen::Concurrency::ProcessMonitor_SignalHandler::ConnectInstanceToRoot;
        /// </summary>
        public unsafe void ConnectInstanceToRoot()
        {
            lock (this.m_signalSync)
            {
                if (this.m_links > 0u)
                {
                    // Hands the shared NativeSignalRoot both the native instance and this managed
                    // handler object.
                    Module1.ConnectProcessMonitorSignalHandler(bridge.NativeSignalRoot.Get(), 
                                this.m_instance, 
                                this);
                }
            }
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// public method Galsafen::Concurrency::ProcessMonitor_SignalHandler::IsConnected;
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsConnected()
        {
            // Counts subscriptions only; it does not look at m_links or at whether
            // ConnectInstanceToRoot has run.
            return this.m_ProcessesObserverAdapter.Count != 0;
        }

        public unsafe System.IDisposable Subscribe(System.IObserver<Galsafen.Progress.IProgressSignaler> A_0)
        {
            ProcessMonitor_SignalHandler.ProcessesObservableAdapter adapter = new ProcessMonitor_SignalHandler.ProcessesObservableAdapter(A_0, Module1.ProcessMonitor_SignalHandler_Processes(this.m_instance), this.OnProcessesNext);
            lock (this.m_signalSync)
            {
                // The first adapter raises the link count and connects the handler to the signal
                // root.
                if (this.m_ProcessesObserverAdapter.Count == 0)
                {
                    this.m_links += 1u;
                    this.ConnectInstanceToRoot();
                }
                this.m_ProcessesObserverAdapter.Add(adapter);
            }
            System.GC.KeepAlive(this);
            return new bridge.Unsubscriber(() => this.Unsubscribe(adapter));
        }

        private unsafe void OnProcessesNext(System.IObserver<Galsafen.Progress.IProgressSignaler> A_0, std.NativeBlock16_106* A_1)
        {
            A_0.OnNext(new Galsafen.Progress.ProgressSignaler(A_1));
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// private method Galsafen::Concurrency::ProcessMonitor_SignalHandler::Unsubscribe;
        /// </summary>
        private void Unsubscribe(ProcessMonitor_SignalHandler.ProcessesObservableAdapter A_0)
        {
            // HashSet is not thread-safe, so removal, the emptiness test and the link decrement
            // all run under m_signalSync as one step.
            lock (this.m_signalSync)
            {
                // OnLinkRemoved runs only when this call actually removed the adapter and left the
                // set empty. An adapter not in the set never touches the count. Example: with two
                // adapters, the first unsubscribe leaves Count at 1 and skips it; the second
                // leaves 0 and calls it.
                if (this.m_ProcessesObserverAdapter.Remove(A_0) && this.m_ProcessesObserverAdapter.Count == 0)
                {
                    this.OnLinkRemoved();
                }
                if (A_0 != null)
                {
                    // The adapter is disposed whether or not Remove found it in the set, and still
                    // inside the lock.
                    A_0.Dispose();
                }
            }
        }

        /// <summary>
        /// private method Galsafen::Concurrency::ProcessMonitor_SignalHandler::OnLinkRemoved;
        /// </summary>
        private unsafe void OnLinkRemoved()
        {
            // Decrements before testing, so the native detach happens on the step to zero. With
            // m_links at 1 the new value is 0 and Module1.DisconnectProcessMonitorSignalHandler is called; at 2 it becomes 1 and
            // nothing else happens.
            uint a = this.m_links - 1u;
            this.m_links = a;
            if (a == 0u)
            {
                Module1.DisconnectProcessMonitorSignalHandler(bridge.NativeSignalRoot.Get(), 
                            this.m_instance);
            }
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// protected virtual method Galsafen::Concurrency::ProcessMonitor_SignalHandler::Dispose;
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                // An explicit dispose goes through Finalizer, while the other branch calls
                // InternalFinalizer directly. Both end in the same release of m_instance.
                this.Finalizer();
            }
            else
            {
                this.InternalFinalizer();
            }
        }

        /// <summary>
        /// public method Galsafen::Concurrency::ProcessMonitor_SignalHandler::Dispose;
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Called after the release so the runtime does not also finalize this object.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// private type Galsafen::Concurrency::ProcessMonitor_SignalHandler::ProcessesObservableAdapter
        /// </summary>
        private class ProcessesObservableAdapter : bridge.ObservableSignalLink
        {
            /// <summary>
            /// public constructor Galsafen::Concurrency::ProcessMonitor_SignalHandler::ProcessesObservableAdapter::ProcessesObservableAdapter;
            /// </summary>
            public unsafe ProcessesObservableAdapter(System.IObserver<Galsafen.Progress.IProgressSignaler> observer, 
                                                     std.NativeBlock64_58* provider, 
                                                     bridge.ObservableSignalLink.OnNextDelegate deleg)
                : base(observer, provider, deleg)
            {
            }
        }
    }
}
