/*
 * Wraps a native stage object pointer for managed callers behind IStageObject and releases it when
 * disposed. The constructor passes the incoming pointer to Module1.CopyStageObjectPtr and keeps the pointer it
 * returns. ActualCleanup hands that pointer to Module1.ReleaseStageObjectPtr and then clears it. The static typemap
 * helpers convert between native handles and the managed interface. GetWrapper and Wrap return
 * null when the first 64-bit word at the handle is zero, and otherwise ask Module1 for a wrapper
 * through the StageRegistry. Unwrap writes a wrapper's pointer into a native target.
 */
using System;
using NativeLayouts;
using System.Runtime;

namespace Acq
{
    public class StageObject : IStageObject, IDisposable
    {
        /// <summary>
        /// Pointer returned by Module1.CopyStageObjectPtr in the constructor; it is set to null once ActualCleanup
        /// has released it.
        /// </summary>
        private unsafe NativeBlock49* m_spNativeInstance;

        public unsafe StageObject(global::NativeLayouts.NativeBlock49* nativeObject)
        {
            try
            {
                m_spNativeInstance = global::Module1.CopyStageObjectPtr(((global::NativeLayouts.NativeBlock49*)(global::NativeLayouts.NativeBlock49*)nativeObject)
                );
            }
            finally
            {
                // KeepAlive keeps this object reachable until the native call above has finished,
                // so the collector cannot treat it as dead while its pointer is in use.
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
                global::Module1.ReleaseStageObjectPtr(m_spNativeInstance);
                // Cleared so the wrapper no longer holds the pointer after Module1.ReleaseStageObjectPtr has been
                // given it.
                m_spNativeInstance = null;
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        public static unsafe IStageObject typemap__GetWrapper(global::System.IntPtr nativeHandle)
        {
            global::NativeLayouts.NativeBlock49 * nativeObject = (global::NativeLayouts.NativeBlock49 *)nativeHandle.ToPointer();

            // The first 64-bit word of the native block serves as the null test: zero yields a
            // null interface, anything else is passed to Module1.GetStageObjectWrapper with the StageRegistry.
            IStageObject __unmanaged = ((*(long*)((global::NativeLayouts.NativeBlock49*)(global::NativeLayouts.NativeBlock49*)nativeObject)) == 0L) ? null : global::Module1.GetStageObjectWrapper(global::bridge.StageRegistry.Get(), ((global::NativeLayouts.NativeBlock49*)(global::NativeLayouts.NativeBlock49*)nativeObject)
            ) ;

            return __unmanaged;
        }

        public static unsafe IStageObject typemap__Wrap(global::System.IntPtr nativeHandle)
        {
            global::NativeLayouts.NativeBlock49 * nativeObject = (global::NativeLayouts.NativeBlock49 *)nativeHandle.ToPointer();

            IStageObject unmanaged;
            unmanaged = ((*(long*)((global::NativeLayouts.NativeBlock49*)(global::NativeLayouts.NativeBlock49*)nativeObject)) == 0L) ? null : global::Module1.WrapStageObject(global::bridge.StageRegistry.Get(), ((global::NativeLayouts.NativeBlock49*)(global::NativeLayouts.NativeBlock49*)nativeObject)
                );
            return unmanaged;
        }

        public static unsafe void typemap__Unwrap(IStageObject managedObject, global::System.IntPtr nativeTarget)
        {
            // The cast throws InvalidCastException for any other IStageObject implementation; a
            // null input casts to null and nothing is written.
            global::Acq.StageObject wrapper = (global::Acq.StageObject)managedObject;

            if (wrapper != null)
            {
                global::Module1.AssignStageObjectPtr((global::NativeLayouts.NativeBlock49*)nativeTarget.ToPointer(), wrapper.m_spNativeInstance);
                // Runs after the pointer has been copied into the native target; the base version
                // does nothing.
                wrapper.bridge__PassIntoNativeCode();
            }
        }

        protected virtual void bridge__PassIntoNativeCode()
        {
        }

        public virtual unsafe int ID => global::Module1.StageObjectId(m_spNativeInstance);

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
            // Finalization is suppressed because the native pointer has already been released by
            // Dispose(true).
            System.GC.SuppressFinalize(this);
        }
    }
}
