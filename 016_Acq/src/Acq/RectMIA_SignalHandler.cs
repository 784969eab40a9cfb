/*
 * Bridges a native dimension-changed signal of a rectangle to managed IVec2 observers. Each
 * observer is held as a DimObservableAdapter in a set guarded by m_signalSync. Removing the last
 * adapter calls OnLinkRemoved, which decrements m_links and unlinks the native signal from root
 * when the count reaches zero. ConnectInstanceToRoot makes the reverse link, but only while
 * m_links is above zero. The handler keeps its own counted reference to the native instance and
 * drops it on Dispose or finalization.
 */
namespace Acq
{
    using System;
    using System.Collections.Generic;
    using System.Runtime;
    using System.Runtime.InteropServices;


    
    
    ///<summary>Signal handler for type Acq::RectMIA</summary>
    internal class RectMIA_SignalHandler : global::System.IDisposable
    {
        
        private unsafe global::NativeLayouts.NativeBlock83* m_instance;
        /// <summary>
        /// Number of native links; the signal is linked to root only while this is above zero.
        /// </summary>
        private uint m_links;
        private object m_signalSync;
        /// <summary>
        /// Live observer adapters; IsConnected reports whether any remain.
        /// </summary>
        private System.Collections.Generic.HashSet<DimObservableAdapter> m_DimObserverAdapter;

        
        public unsafe RectMIA_SignalHandler(global::NativeLayouts.NativeBlock47* A_0)
        {
            // Takes a dependent reference that __ReleaseNativeInstance later drops.
            this.m_instance = global::NativeBridge.@__ReferenceUnmanagedSignalHandlerDependent(A_0);
            this.m_links = 0;
            this.m_signalSync = new object();
            this.m_DimObserverAdapter = new System.Collections.Generic.HashSet<DimObservableAdapter>();
            global::System.GC.KeepAlive(this);
        }
        
        ~RectMIA_SignalHandler()
        {
            @__ReleaseNativeInstance();
        }
        
        #region Runtime Helpers
        private unsafe void @__ReleaseNativeInstance()
        {
            global::NativeBridge.@__UnreferenceUnmanagedSignalHandlerDependent(this.m_instance);
            this.m_instance = null;
            global::System.GC.KeepAlive(this);
        }

        #endregion
        
        #region Signal Adapter

        /// <summary>
        /// Being private, instances can only be created inside this handler; all behavior comes
        /// from Vec2ObserverAdapter.
        /// </summary>
        private class DimObservableAdapter : bridge.Vec2ObserverAdapter
        {

            public unsafe DimObservableAdapter(System.IObserver<global::Galsafen.Geo.IVec2> observer, global::NativeLayouts.NativeBlock64_20* provider, OnNextDelegate deleg)
                : base(observer, provider, deleg)
            {
            }
        }


        #endregion
        
        ///<summary>Unsubscribes an observer from an observable.</summary>
        /// <param name='A_0'>The adapter of the observer to remove.</param>
        private void Unsubscribe(DimObservableAdapter A_0)
        {
            // Holds m_signalSync until the finally block disposes the lock, so the set change and
            // the link counting happen as one step for all callers using the same lock.
            msclr.@lock tempLock = new msclr.@lock(this.m_signalSync);
            try
            {
                // The link is dropped only when the adapter is actually removed and the set is
                // left empty; removing an unknown adapter, or one of several, leaves m_links
                // unchanged. For example, with two adapters the first removal keeps the link and
                // the second unlinks it.
                if ((this.m_DimObserverAdapter.Remove(A_0) 
                            && (this.m_DimObserverAdapter.Count == 0)))
                {
                    this.OnLinkRemoved();
                }
                // The adapter is disposed even when it was not in the set; a null argument is not
                // disposed.
                if ((A_0 != null))
                {
                    ((global::System.IDisposable)A_0).Dispose();
                }
            }
            finally
            {
                ((global::System.IDisposable)tempLock).Dispose();
            }
        }

        #region Class Methods
        #region Signals

        /// <summary>Connects the signal handler to the native world.</summary>
        public unsafe void ConnectInstanceToRoot()
        {
            msclr.@lock tempLock = new msclr.@lock(this.m_signalSync);
            try
            {
                if ((this.m_links > 0))
                {
                    global::NativeBridge.@__LinkUpToRoot_RectMIA_DimChanged(bridge.RectMIASignalContext.Get(), this.m_instance, this);
                }
            }
            finally
            {
                ((global::System.IDisposable)tempLock).Dispose();
            }
            global::System.GC.KeepAlive(this);
        }
        
        #endregion

        /// <summary>Allows to check if a given callback is set.</summary>
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool IsConnected()
        {
            if ((this.m_DimObserverAdapter.Count == 0))
            {
                return false;
            }
            return true;
        }
        
        ///<summary>Called when the observable got unsubscribed from the native code.</summary>
        private unsafe void OnLinkRemoved()
        {
            // Pre-decrement: from 1 the count becomes 0 and the native link is removed; from 3 it
            // becomes 2 and the link stays.
            if ((--this.m_links == 0))
            {
                global::NativeBridge.@__UnlinkFromRoot_RectMIA_DimChanged(bridge.RectMIASignalContext.Get(), this.m_instance);
            }
            global::System.GC.KeepAlive(this);
        }

        #endregion
        #region IDisposable Members
        #pragma warning disable 1591

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                this.@__ReleaseNativeInstance();
            }
            else
            {
                this.@__ReleaseNativeInstance();
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            global::System.GC.SuppressFinalize(this);
        }

        #pragma warning restore 1591
        #endregion
    }
}
