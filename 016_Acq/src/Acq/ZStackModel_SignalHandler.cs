/*
 * Forwards a native property-changed signal of a z-stack model to managed PropertyChanged
 * handlers. Handlers are combined into one multicast delegate, and adding one goes through
 * AddPropertyChangedHandler. Removing the last handler disposes the native signal adapter and
 * calls OnLinkRemoved, which unlinks the signal from root once m_links drops to zero.
 * ConnectInstanceToRoot links the signal again only while m_links is above zero, and
 * raise_PropertyChanged invokes whatever handlers are present. The handler holds a counted
 * dependent reference to the native instance until Dispose or finalization.
 */
namespace Acq
{
    using System;
    using System.Collections.Generic;
    using System.Runtime;
    using System.Runtime.InteropServices;


    
    
    ///<summary>Signal handler for type Acq::ZStackModel</summary>
    internal partial class ZStackModel_SignalHandler : global::System.IDisposable
    {
        
        private unsafe global::NativeLayouts.NativeBlock86* m_instance;
        /// <summary>
        /// Count of native links; linking to root requires it to be above zero, and unlinking
        /// happens when it falls to zero.
        /// </summary>
        private uint m_links;
        /// <summary>
        /// Guards the handler list and the adapter link against concurrent removal.
        /// </summary>
        private object m_signalSync;
        /// <summary>
        /// Adapter wrapping the native signal; removal sets it back to null once no handler is
        /// left.
        /// </summary>
        private ZStackModel_SignalHandler.PropertySignalAdapter m_sigPropertyChangedLink;
        /// <summary>
        /// Combined multicast delegate of all subscribers; null when there are none.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler m_sigPropertyChangedHandlers;

        
        public unsafe ZStackModel_SignalHandler(global::NativeLayouts.NativeBlock52* A_0)
        {
            // Dependent reference that __ReleaseNativeInstance drops.
            this.m_instance = global::NativeBridge.@__ReferenceUnmanagedSignalHandlerDependent(A_0);
            this.m_links = 0;
            this.m_signalSync = new object();
            this.m_sigPropertyChangedLink = null;
            global::System.GC.KeepAlive(this);
        }
        
        ~ZStackModel_SignalHandler()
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
        
        #region Class Methods
        #region Signals

        #region PropertyChanged signal

        /// <summary> Allows to subscripte to the signal and executes it's callback.</summary>
        public virtual event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this.AddPropertyChangedHandler(value);
            }
            remove
            {
                // The monitor is held until the finally block, so the delegate update and the link
                // teardown happen as one step.
                System.Threading.Monitor.Enter(this.m_signalSync);
                try
                {
                    // Delegate.Remove drops the last matching handler; removing a handler that was
                    // never added returns the list unchanged.
                    System.Delegate tempCurrentHandler = Delegate.Remove(this.m_sigPropertyChangedHandlers, value);
                    this.m_sigPropertyChangedHandlers = ((System.ComponentModel.PropertyChangedEventHandler)(tempCurrentHandler));
                    // The native link is torn down only when the list becomes empty. For example,
                    // with handlers A and B, removing A keeps the link, and removing B then
                    // disposes the adapter.
                    if ((this.m_sigPropertyChangedHandlers == null))
                    {
                        ZStackModel_SignalHandler.PropertySignalAdapter tempSignalLink = this.m_sigPropertyChangedLink;
                        // A null link means nothing is connected, so further removals do nothing
                        // more here.
                        if ((tempSignalLink != null))
                        {
                            ((global::System.IDisposable)tempSignalLink).Dispose();
                            // Clears the field so a later removal finds no link to dispose again.
                            this.m_sigPropertyChangedLink = null;
                            this.OnLinkRemoved();
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this.m_signalSync);
                }
            }
        }

        #region Raiser code

        /// <summary>Raises the PropertyChanged signal.</summary>
        [global::System.Runtime.CompilerServices.SpecialNameAttribute()]
        private void raise_PropertyChanged(object A_0, System.ComponentModel.PropertyChangedEventArgs A_1)
        {
            // Copies the field before the null check so that a removal on another thread between
            // the check and the call cannot null the delegate being invoked; handlers run in
            // subscription order on the caller's thread.
            System.ComponentModel.PropertyChangedEventHandler tempHandler = this.m_sigPropertyChangedHandlers;
            if ((tempHandler != null))
            {
                tempHandler(A_0, A_1);
            }
        }

        #endregion
        #region Signal Adapter
        
        /// <summary>Wraps the native implementation for a Acq.ZStackModel::PropertyChanged signal.</summary>
        private class PropertySignalAdapter : bridge.PropertyChangedSignalAdapter
        {
            
            public unsafe PropertySignalAdapter(global::NativeLayouts.NativeBlock64_19* provider, bridge.Signals.PropertyChangedSignal.Delegate deleg)
                : base(provider, deleg)
            {
            }
        }

        #endregion
        #endregion

        /// <summary>Connects the signal handler to the native world.</summary>
        public unsafe void ConnectInstanceToRoot()
        {
            // Links the native signal to this handler only while at least one link is counted.
            System.Threading.Monitor.Enter(this.m_signalSync);
            try
            {
                if ((this.m_links > 0))
                {
                    global::NativeBridge.@__LinkUpToRoot_ZStack_PropertyChanged(bridge.BridgeContextHolder.Get(), this.m_instance, this);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this.m_signalSync);
            }
            global::System.GC.KeepAlive(this);
        }
        #endregion

        /// <summary>Allows to check if a given callback is set.</summary>
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool IsConnected()
        {
            // True while any handler is subscribed, regardless of m_links.
            return (this.m_sigPropertyChangedHandlers != null);
        }
        
        ///<summary>Called when the observable got unsubscribed from the native code.</summary>
        private unsafe void OnLinkRemoved()
        {
            // Pre-decrement: 1 becomes 0 and the native signal is unlinked; higher counts only
            // shrink.
            if ((--this.m_links == 0))
            {
                global::NativeBridge.@__UnlinkFromRoot_ZStack_PropertyChanged(bridge.BridgeContextHolder.Get(), this.m_instance);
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
