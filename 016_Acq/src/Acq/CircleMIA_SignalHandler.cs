/*
 * Relays a native circle's diameter signal to managed IObserver<double> subscribers. The
 * constructor gets a native instance from Module1.CreateCircleMIASignalInstance and starts with zero links and an empty
 * adapter set. Each subscriber is represented by a DiameterObservableAdapter held in that set.
 * Unsubscribe removes an adapter under m_signalSync. When the set becomes empty it calls
 * OnLinkRemoved, which decrements m_links and calls Module1.DisconnectCircleMIASignalHandler with the NativeDomainHolder root
 * once the count reaches zero. ConnectInstanceToRoot calls Module1.ConnectCircleMIASignalHandler with that root only while
 * m_links is positive.
 */
using System;
using NativeLayouts;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using msclr;

namespace Acq
{
    internal class CircleMIA_SignalHandler : IDisposable
    {
        private unsafe NativeBlock78* m_instance;
        /// <summary>
        /// Link count: ConnectInstanceToRoot acts only while it is above zero, and OnLinkRemoved
        /// acts when it drops to zero.
        /// </summary>
        uint m_links;
        /// <summary>
        /// Lock object taken by Unsubscribe around changes to the adapter set and the link count.
        /// </summary>
        object m_signalSync;
        /// <summary>
        /// One adapter per subscribed observer; IsConnected is true while the set holds any entry.
        /// </summary>
        HashSet<DiameterObservableAdapter> m_DiameterObserverAdapter;

        public unsafe CircleMIA_SignalHandler(NativeBlock41 * nativeSource)
        {
            try
            {
                m_instance = global::Module1.CreateCircleMIASignalInstance((NativeBlock41*)(NativeBlock41*)nativeSource
                );
                m_links = 0U;
                m_signalSync = new object();
                m_DiameterObserverAdapter = new HashSet<DiameterObservableAdapter>();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        ~CircleMIA_SignalHandler()
        {
            Dispose(false);
        }

        /// <summary>
        /// Binds an observer, a native provider and an OnNext delegate; all behavior comes from
        /// bridge.DiameterObservableBase.
        /// </summary>
        private class DiameterObservableAdapter : bridge.DiameterObservableBase
        {
            public unsafe DiameterObservableAdapter(IObserver<double> observer, NativeBlock64_17 * provider, bridge.DiameterObservableBase.OnNextDelegate deleg) : base(observer, provider, deleg) { }
        }

        private void Cleanup()
        {
            try
            {
                ActualCleanup();
            }
            finally
            {
            }
        }

        private unsafe void ActualCleanup()
        {
            try
            {
                global::Module1.DestroyCircleMIASignalInstance((NativeBlock78*)m_instance);
                m_instance = null;
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        public unsafe void ConnectInstanceToRoot()
        {
            try
            {
                // Skipped when there are no links, so a handler with no links is never passed to
                // Module1.ConnectCircleMIASignalHandler.
                using (new msclr.@lock(this.m_signalSync))
                {
                    if (m_links > 0U)
                        global::Module1.ConnectCircleMIASignalHandler(bridge.NativeDomainHolder.Get(), (NativeBlock78*)m_instance, this);
                }
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool IsConnected()
        {
            // Example: with two adapters the count is 2 and the result is true; after both
            // unsubscribe the count is 0 and the result is false.
            bool __retval = ((this.m_DiameterObserverAdapter.Count==0) ? false : true);
            return __retval;
        }

        private void Unsubscribe(DiameterObservableAdapter adapter)
        {
            msclr.@lock l = new msclr.@lock(this.m_signalSync);
            try
            {
                // OnLinkRemoved runs only when this call really removed the adapter and left the
                // set empty, so removing an unknown adapter, or one of several, leaves m_links
                // unchanged.
                if (this.m_DiameterObserverAdapter.Remove(adapter) && this.m_DiameterObserverAdapter.Count == 0)
                    this.OnLinkRemoved();
                // The adapter is disposed whether or not it was found in the set.
                if (adapter != null)
                {
                    ((System.IDisposable)adapter).Dispose();
                }
            }
            finally
            {
                ((System.IDisposable)l).Dispose();
            }
        }

        /// <summary>The first subscriber adds a link and connects the handler to the domain root.</summary>
        public unsafe IDisposable Subscribe(IObserver<double> observer)
        {
            using (new msclr.@lock(this.m_signalSync))
            {
                DiameterObservableAdapter adapter = new DiameterObservableAdapter(observer, (NativeBlock64_17*)global::Module1.Signal(m_instance, 0), OnDiameterNext);
                if (m_DiameterObserverAdapter.Count == 0) { ++m_links; ConnectInstanceToRoot(); }
                m_DiameterObserverAdapter.Add(adapter);
                return new bridge.Unsubscriber(() => Unsubscribe(adapter));
            }
        }

        private void OnDiameterNext(global::System.IObserver<global::System.Double> observer, global::System.Double value)
        {
            // Passes the diameter value through unchanged, on whichever thread invokes the
            // delegate.
            observer.OnNext(value);
        }

        private unsafe void OnLinkRemoved()
        {
            try
            {
                // The decrement happens first, and the Module1.DisconnectCircleMIASignalHandler call only when the result is
                // zero; for example, 1 becomes 0 and the call is made, while 2 becomes 1 and
                // nothing is called.
                if ((m_links = m_links-1U) == 0U)
                    global::Module1.DisconnectCircleMIASignalHandler(bridge.NativeDomainHolder.Get(), (NativeBlock78*)m_instance);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Cleanup();
            }
            else
            {
                ActualCleanup();
            }
        }

        //Implements System.IDisposable.Dispose()
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
