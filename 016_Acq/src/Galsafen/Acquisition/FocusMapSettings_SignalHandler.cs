/*
 * Relays a native focus-map settings signal to managed observers of IFocusMapDensityState. The
 * constructor gets a native instance from Module1.CreateFocusMapSignalInstance and starts with zero links and an empty
 * adapter set. Each subscriber is represented by a StateObservableAdapter kept in that set.
 * Unsubscribe removes an adapter under m_signalSync. When the set empties it calls OnLinkRemoved,
 * which decrements m_links and calls Module1.DisconnectFocusMapSignalHandler with the NativeStateHolder2 root at zero.
 * ConnectInstanceToRoot calls Module1.ConnectFocusMapSignalHandler with that root only while links remain.
 */
using System;
using NativeLayouts;
using System.Runtime;
using System.Runtime.InteropServices;
using xv;
using System.Collections.Generic;
using msclr;

namespace Galsafen.Acquisition
{
    internal class FocusMapSettings_SignalHandler : IDisposable
    {
        /// <summary>
        /// Pointer returned by Module1.CreateFocusMapSignalInstance; it is released through Module1.DestroyFocusMapSignalInstance and then cleared.
        /// </summary>
        private unsafe NativeBlock79* m_instance;
        /// <summary>
        /// Link count: ConnectInstanceToRoot acts only while it is above zero, and OnLinkRemoved
        /// acts when it drops to zero.
        /// </summary>
        uint m_links;
        object m_signalSync;
        /// <summary>
        /// One adapter per subscribed observer; its size alone decides what IsConnected returns.
        /// </summary>
        HashSet<StateObservableAdapter> m_StateObserverAdapter;

        public unsafe FocusMapSettings_SignalHandler(NativeBlock42 * nativeSettings)
        {
            try
            {
                m_instance = global::Module1.CreateFocusMapSignalInstance((NativeBlock42*)(NativeBlock42*)nativeSettings
                );
                m_links = 0U;
                m_signalSync = new object();
                m_StateObserverAdapter = new HashSet<StateObservableAdapter>();
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Binds an observer, a native provider and an OnNext delegate; all behavior comes from
        /// bridge.StateObservableBase.
        /// </summary>
        private class StateObservableAdapter : bridge.StateObservableBase
        {
            public unsafe StateObservableAdapter(IObserver<Galsafen.Acquisition.IFocusMapDensityState> observer, NativeBlock64_14 * provider, bridge.StateObservableBase.OnNextDelegate deleg) : base(observer, provider, deleg) { }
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
                global::Module1.DestroyFocusMapSignalInstance((NativeBlock79*)m_instance);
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
                // Skipped when there are no links, so an unused handler is never passed to
                // Module1.ConnectFocusMapSignalHandler.
                using (new msclr.@lock(this.m_signalSync))
                {
                    if (m_links > 0U)
                        global::Module1.ConnectFocusMapSignalHandler(bridge.NativeStateHolder2.Get(), (NativeBlock79*)m_instance, this);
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
            bool __retval = ((this.m_StateObserverAdapter.Count==0) ? false : true);
            return __retval;
        }

        private void Unsubscribe(StateObservableAdapter adapter)
        {
            msclr.@lock l = new msclr.@lock(this.m_signalSync);
            try
            {
                // The link count is touched only when this removal succeeded and left the set
                // empty; removing one of three adapters, for example, leaves m_links as it was.
                if (this.m_StateObserverAdapter.Remove(adapter) && this.m_StateObserverAdapter.Count == 0)
                    this.OnLinkRemoved();
                // The adapter is disposed even if it was not in the set, while the lock is still
                // held.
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

        /// <summary>The first subscriber adds a link and connects the handler to its root.</summary>
        public unsafe IDisposable Subscribe(IObserver<Galsafen.Acquisition.IFocusMapDensityState> observer)
        {
            using (new msclr.@lock(this.m_signalSync))
            {
                StateObservableAdapter adapter = new StateObservableAdapter(observer, (NativeBlock64_14*)global::Module1.Signal(m_instance, 0), OnStateNext);
                if (m_StateObserverAdapter.Count == 0) { ++m_links; ConnectInstanceToRoot(); }
                m_StateObserverAdapter.Add(adapter);
                return new bridge.Unsubscriber(() => Unsubscribe(adapter));
            }
        }

        private unsafe void OnStateNext(IObserver<Galsafen.Acquisition.IFocusMapDensityState> observer, global::NativeAcquisition.FocusMapDensityState* state)
        {
            observer.OnNext(new FocusMapDensityState(new IntPtr(state)));
        }

        private unsafe void OnLinkRemoved()
        {
            try
            {
                // The decrement happens before the comparison; for example, 1 becomes 0 and
                // Module1.DisconnectFocusMapSignalHandler is called, while 3 becomes 2 and nothing happens.
                if ((m_links = m_links-1U) == 0U)
                    global::Module1.DisconnectFocusMapSignalHandler(bridge.NativeStateHolder2.Get(), (NativeBlock79*)m_instance);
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
