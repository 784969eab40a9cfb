/*
 * Wraps one native stage-navigator object behind IStgNavigator and handles nothing beyond its
 * lifetime. The constructor takes a counted reference on the native block, and Dispose or the
 * finalizer drops it. The static typemap helpers turn a raw pointer into a wrapper, or return null
 * when the block's first 64-bit word is zero. Unwrapping writes this wrapper's reference back into
 * a native block the caller supplies. Unlike the position-list wrapper, it owns no signal handler,
 * so there is nothing to connect when it is passed to native code.
 */
namespace Galsafen.Acquisition
{
    using System;
    using System.Runtime;
    using System.Runtime.InteropServices;


    
    
    public class StgNavigator : global::Galsafen.Acquisition.IStgNavigator, global::System.IDisposable
    {
        
        /// <summary>
        /// Counted native reference; valid from construction until release sets it to null.
        /// </summary>
        private unsafe global::NativeLayouts.NativeBlock51* m_spNativeInstance;
        
        ///<summary>Constructor for Galsafen.Acquisition.StgNavigator.</summary>
        ///<param name='A_0'>The native instance to wrap.</param>
        public unsafe StgNavigator(global::NativeLayouts.NativeBlock51* A_0)
        {
            this.m_spNativeInstance = global::NativeBridge.@__ReferenceUnmanagedInstance(A_0);
            // Prevents finalization until the reference above has been taken.
            global::System.GC.KeepAlive(this);
        }
        
        ///<summary>Finalizer.</summary>
        ~StgNavigator()
        {
            this.@__ReleaseNativeInstance();
        }
        #region Runtime Helpers
        private unsafe void @__ReleaseNativeInstance()
        {
            // Drops the reference first, then nulls the pointer so the wrapper no longer points at
            // the native block.
            global::NativeBridge.@__UnreferenceUnmanagedInstance(this.m_spNativeInstance);
            this.m_spNativeInstance = null;
            global::System.GC.KeepAlive(this);
        }
        
        ///<summary>Wraps the native instance into an Galsafen.Acquisition.StgNavigator.</summary>
        ///<param name='A_0'>The native instance.</param>
        ///<returns>A managed Galsafen.Acquisition.StgNavigator instance.</returns>
        public static unsafe global::Galsafen.Acquisition.IStgNavigator typemap__GetWrapper(global::System.IntPtr A_0)
        {
            global::NativeLayouts.NativeBlock51* tmpWrappedObject = ((global::NativeLayouts.NativeBlock51*)(A_0.ToPointer()));
            // A zero first word marks an empty block, for which no wrapper is made; GetWrapper and
            // Wrap share this test and differ only in the bridge call they make.
            if (((*((long*)(tmpWrappedObject))) != 0))
            {
                return global::NativeBridge.@__OpenUI_nav_StgNavigator_02((bridge.StgNavigatorWrapperFactory.Get()), tmpWrappedObject);
            }
            return null;
        }
        
        ///<summary>Wraps the native instance into an Galsafen.Acquisition.StgNavigator.</summary>
        ///<param name='A_0'>The native instance.</param>
        ///<returns>A managed Galsafen.Acquisition.StgNavigator instance.</returns>
        public static unsafe global::Galsafen.Acquisition.IStgNavigator typemap__Wrap(global::System.IntPtr A_0)
        {
            global::NativeLayouts.NativeBlock51* tmpWrappedObject = ((global::NativeLayouts.NativeBlock51*)(A_0.ToPointer()));
            if (((*((long*)(tmpWrappedObject))) != 0))
            {
                return global::NativeBridge.@__MMAllocateWrapper_nav_StgNavigator_02((bridge.StgNavigatorWrapperFactory.Get()), tmpWrappedObject);
            }
            return null;
        }
        
        ///<summary>Unwraps the native instance of an Galsafen.Acquisition.StgNavigator.</summary>
        ///<param name='A_0'>The instance of Galsafen.Acquisition.StgNavigator.</param>
        ///<param name='A_1'>The native instance.</param>
        public static unsafe void typemap__Unwrap(global::Galsafen.Acquisition.IStgNavigator A_0, global::System.IntPtr A_1)
        {
            // A null argument does nothing; an implementation other than StgNavigator makes this
            // explicit cast throw InvalidCastException.
            global::Galsafen.Acquisition.StgNavigator tmpWrapper = ((global::Galsafen.Acquisition.StgNavigator)(A_0));
            if ((tmpWrapper != null))
            {
                // Copies this wrapper's native reference into the block at A_1, then runs the
                // pass-in hook.
                global::NativeBridge.@__ReferenceUnmanagedReturnWrapper(((global::NativeLayouts.NativeBlock51*)(A_1.ToPointer())), tmpWrapper.m_spNativeInstance);
                tmpWrapper.bridge__PassIntoNativeCode();
            }
        }
        #endregion
        public virtual global::Galsafen.Acquisition.IFocusMapSettings FocusMapSettings => this.Child(0, global::Galsafen.Acquisition.FocusMapSettings.typemap__GetWrapper);

        public virtual global::Galsafen.Acquisition.IMapScanningSettings MapScanningSettings => this.Child(1, global::Galsafen.Acquisition.MapScanningSettings.typemap__GetWrapper);

        /// <summary>Wraps one of the navigator's native settings objects (0 focus map, 1 map scanning).</summary>
        private unsafe T Child<T>(int which, global::System.Func<global::System.IntPtr, T> wrap)
        {
            void* child = global::Module1.NavigatorChild(this.m_spNativeInstance, which);
            try
            {
                return wrap(new global::System.IntPtr(child));
            }
            finally
            {
                global::Module1.SpRelease(child);
            }
        }

        #region IBridgeWrapper Members

        /// <summary>
        /// Empty because there is no handler to connect; derived classes may override it to act
        /// during typemap__Unwrap.
        /// </summary>
        protected virtual void bridge__PassIntoNativeCode()
        {
        }
        
        #endregion
        #region IDisposable Members
        #pragma warning disable 1591

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            // The explicit path and the finalizer path release identically.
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
            // Skips the finalizer, since its only work, the release, is already done.
            global::System.GC.SuppressFinalize(this);
        }

        #pragma warning restore 1591
        #endregion
    }
}
