/*
 * Wraps a native density-parameter block for managed code behind IFocusMapDensityStateParameter.
 * The constructor converts the incoming handle with Module1.CloneFocusMapDensityStateParameter and keeps the result.
 * ActualCleanup releases that pointer through Module1.DeleteFocusMapDensityStateParameter and sets the field to null.
 * gen__get_native_object exposes the held pointer as an IntPtr.
 */
using System;
using NativeLayouts;
using System.Runtime;
using System.Runtime.InteropServices;
using xv;
using msclr;

namespace Galsafen.Acquisition
{
    public class FocusMapDensityStateParameter : IFocusMapDensityStateParameter, IDisposable
    {
        /// <summary>
        /// Pointer returned by Module1.CloneFocusMapDensityStateParameter; it is cleared once Module1.DeleteFocusMapDensityStateParameter has been given it.
        /// </summary>
        private unsafe global::xv.type.NativeBlock92 * m_pNativeInstance;

        public unsafe FocusMapDensityStateParameter(global::System.IntPtr nativeHandle)
        {
            try
            {
                m_pNativeInstance = (global::xv.type.NativeBlock92 *)global::Module1.CloneFocusMapDensityStateParameter((global::xv.type.NativeBlock92 *)(global::xv.type.NativeBlock92 *)nativeHandle.ToPointer()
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
                global::Module1.DeleteFocusMapDensityStateParameter((global::xv.type.NativeBlock92 *)m_pNativeInstance);
                m_pNativeInstance = null;
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        public unsafe IntPtr gen__get_native_object()
        {
            // Zero after disposal, because ActualCleanup sets the field to null.
            IntPtr __retval = new IntPtr((void*)m_pNativeInstance);
            return __retval;
        }

        public virtual unsafe FocusMapDensity Value => (FocusMapDensity)global::Module1.FocusMapDensityValue(m_pNativeInstance);

        public virtual unsafe bool IsActive => global::Module1.FocusMapActive(m_pNativeInstance) != 0;

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // Explicit disposal and the non-disposing path both end in ActualCleanup.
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

        ~FocusMapDensityStateParameter()
        {
            Dispose(false);
        }
    }
}
