/*
 * Wraps a native focus-map density state for managed code behind IFocusMapDensityState. The
 * constructor passes the incoming handle through Module1.CloneFocusMapDensityState and keeps the returned pointer.
 * ActualCleanup hands that pointer to Module1.DeleteFocusMapDensityState and then clears it. Density builds a new
 * FocusMapDensityStateParameter from the same native pointer on every read.
 */
using System;
using NativeLayouts;
using System.Runtime;
using System.Runtime.InteropServices;
using xv;
using msclr;

namespace Galsafen.Acquisition
{
    public class FocusMapDensityState : IFocusMapDensityState, IDisposable
    {
        /// <summary>
        /// Pointer returned by Module1.CloneFocusMapDensityState; it is null after ActualCleanup.
        /// </summary>
        private unsafe global::NativeAcquisition.FocusMapDensityState * m_pNativeInstance;

        public unsafe FocusMapDensityState(global::System.IntPtr nativeHandle)
        {
            try
            {
                m_pNativeInstance = (global::NativeAcquisition.FocusMapDensityState *)global::Module1.CloneFocusMapDensityState((global::NativeAcquisition.FocusMapDensityState *)(global::NativeAcquisition.FocusMapDensityState *)nativeHandle.ToPointer()
                );
            }
            finally
            {
                GC.KeepAlive(this);
            }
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
                global::Module1.DeleteFocusMapDensityState((global::NativeAcquisition.FocusMapDensityState *)m_pNativeInstance);
                m_pNativeInstance = null;
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        public unsafe IntPtr gen__get_native_object()
        {
            // Hands out the raw pointer while this wrapper keeps holding it; the result is zero
            // after disposal.
            IntPtr __retval = new IntPtr((void*)m_pNativeInstance);
            return __retval;
        }

        public virtual unsafe global::Galsafen.Acquisition.IFocusMapDensityStateParameter Density
        {
            get
            {
                // The parameter wrapper is built from this object's own state pointer, and its
                // constructor converts that pointer through Module1.CloneFocusMapDensityStateParameter.
                global::System.IntPtr nativeState = new global::System.IntPtr((void*)m_pNativeInstance);

                // A new wrapper is created on each access, so repeated reads return distinct
                // objects, each holding its own pointer from Module1.CloneFocusMapDensityStateParameter and released by its own
                // Dispose.
                global::Galsafen.Acquisition.IFocusMapDensityStateParameter __unmanaged = new global::Galsafen.Acquisition.FocusMapDensityStateParameter(nativeState
                    );

                return __unmanaged;
            }
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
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

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        ~FocusMapDensityState()
        {
            Dispose(false);
        }
    }
}
