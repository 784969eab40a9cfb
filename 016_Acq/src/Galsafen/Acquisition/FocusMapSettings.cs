/*
 * Wraps native focus-map settings behind IFocusMapSettings and exposes their state changes as an
 * observable. The constructor keeps a pointer from Module1.CopyFocusMapSettingsPtr and asks Module1.FindFocusMapSignalHandler for a signal
 * handler under the NativeStateHolder2 root. It creates a new FocusMapSettings_SignalHandler only
 * when that call returns null. State wraps the handler's Subscribe in an
 * ObservablePropertyAdapter, and typemap__Unwrap reconnects the handler to its root after writing
 * the settings pointer into native code. ActualCleanup drops the handler reference before
 * releasing the native pointer through Module1.ReleaseFocusMapSettingsPtr.
 */
using System;
using NativeLayouts;
using System.Runtime;
using System.Runtime.InteropServices;
using xv;

namespace Galsafen.Acquisition
{
    public class FocusMapSettings : IFocusMapSettings, IDisposable
    {
        private unsafe NativeBlock42* m_spNativeInstance;

        public unsafe FocusMapSettings(global::NativeLayouts.NativeBlock42* nativeSettings)
        {
            try
            {
                // A handler built locally uses this stored pointer, not the raw argument.
                this.m_spNativeInstance = global::Module1.CopyFocusMapSettingsPtr((global::NativeLayouts.NativeBlock42*)(global::NativeLayouts.NativeBlock42*)nativeSettings);
                global::NativeStateHandle* unmanaged;
                unmanaged = bridge.NativeStateHolder2.Get();
                this.m_signalHandler = global::Module1.FindFocusMapSignalHandler(unmanaged, (NativeBlock42*)(NativeBlock42*)nativeSettings);
                // A null result means FindFocusMapSignalHandler returned no handler, so this wrapper builds its own from
                // the stored pointer.
                if (this.m_signalHandler == null)
                    this.m_signalHandler = new global::Galsafen.Acquisition.FocusMapSettings_SignalHandler((global::NativeLayouts.NativeBlock42*)this.m_spNativeInstance);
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
                {
                    // The handler reference is cleared before the settings pointer is passed to
                    // Module1.ReleaseFocusMapSettingsPtr.
                    this.m_signalHandler = null;
                }
                global::Module1.ReleaseFocusMapSettingsPtr((global::NativeLayouts.NativeBlock42*)m_spNativeInstance);
                m_spNativeInstance = null;
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        public static unsafe global::Galsafen.Acquisition.IFocusMapSettings typemap__GetWrapper(IntPtr nativeHandle)
        {
            NativeBlock42* nativeSettings = (NativeBlock42*)nativeHandle.ToPointer();

            // A zero first 64-bit word in the native block yields null; otherwise Module1.GetFocusMapSettingsWrapper is
            // asked for the wrapper through PlatformStateHolder2.
            global::Galsafen.Acquisition.IFocusMapSettings __unmanaged
                = ((*(long*)((global::NativeLayouts.NativeBlock42*)(global::NativeLayouts.NativeBlock42*)nativeSettings)) == 0L)
                ? null
                : global::Module1.GetFocusMapSettingsWrapper(bridge.PlatformStateHolder2.Get(), ((global::NativeLayouts.NativeBlock42*)(global::NativeLayouts.NativeBlock42*)nativeSettings)
                )
                ;

            return __unmanaged;
        }

        public static unsafe global::Galsafen.Acquisition.IFocusMapSettings typemap__Wrap(System.IntPtr nativeHandle)
        {
            NativeBlock42* nativeSettings;

            nativeSettings = (NativeBlock42*)nativeHandle.ToPointer();
            global::Galsafen.Acquisition.IFocusMapSettings unmanaged;
            // Same null test as GetWrapper, but a non-null block goes to Module1.WrapFocusMapSettings instead of
            // Module1.GetFocusMapSettingsWrapper.
            unmanaged = ((*(long*)((global::NativeLayouts.NativeBlock42*)(global::NativeLayouts.NativeBlock42*)nativeSettings)) == 0L) ? null : global::Module1.WrapFocusMapSettings(bridge.PlatformStateHolder2.Get(), ((global::NativeLayouts.NativeBlock42*)(global::NativeLayouts.NativeBlock42*)nativeSettings)
                );
            return unmanaged;
        }

        public static unsafe void typemap__Unwrap(IFocusMapSettings managedObject, IntPtr nativeTarget)
        {
            // The cast throws for any other IFocusMapSettings implementation; a null input skips
            // the copy.
            Galsafen.Acquisition.FocusMapSettings wrapper = (Galsafen.Acquisition.FocusMapSettings)managedObject;

            if (wrapper != null)
            {
                global::Module1.AssignFocusMapSettingsPtr((NativeBlock42*)nativeTarget.ToPointer(), wrapper.m_spNativeInstance);
                // After the pointer is written, the override below asks the signal handler to
                // reconnect to its root, which has an effect only while the handler has links.
                wrapper.bridge__PassIntoNativeCode();
            }
        }

        Galsafen.Acquisition.FocusMapSettings_SignalHandler m_signalHandler;

        public virtual global::System.IObservable<global::Galsafen.Acquisition.IFocusMapDensityState> State
        {
            get
            {
                // Each read creates a new adapter holding only a delegate to the handler's
                // Subscribe, so all adapters feed the same handler.
                return new global::bridge.ObservablePropertyAdapter<Galsafen.Acquisition.IFocusMapDensityState>(m_signalHandler.Subscribe);
            }
        }

        public virtual unsafe System.Threading.Tasks.Task ActivateAsync(bool active)
        {
            galsafen.concurrency.FocusMapDensityFuture future;
            global::Module1.ActivateFocusMap(m_spNativeInstance, active ? 1 : 0, &future);
            return WaitFor(&future);
        }

        public virtual unsafe System.Threading.Tasks.Task SetDensityAsync(FocusMapDensity focusMapDensity)
        {
            galsafen.concurrency.FocusMapDensityFuture future;
            global::Module1.SetFocusMapDensity(m_spNativeInstance, (int)focusMapDensity, &future);
            return WaitFor(&future);
        }

        /// <summary>A task that ends with the native future: completed, or faulted with its exception.</summary>
        private static unsafe System.Threading.Tasks.Task WaitFor(galsafen.concurrency.FocusMapDensityFuture* future)
        {
            try
            {
                return new bridge.detail.FutureSignalWaiter(future, SetResult).Task();
            }
            finally
            {
                galsafen.concurrency.FocusMapDensityFuture.op_Destructor(future);
            }
        }

        private static unsafe void SetResult(System.Threading.Tasks.TaskCompletionSource<bool> completionSource, galsafen.concurrency.FocusMapDensityFuture* future)
        {
            if (global::Module1.FutureFailed(future) == 0)
            {
                completionSource.SetResult(true);
                return;
            }
            exception_ptr error;
            global::Module1.FutureError(future, &error);
            try
            {
                completionSource.SetException(global::Module1.ConvertExceptionPtrToException(&error));
            }
            finally
            {
                exception_ptr.DestroyPtr(&error);
            }
        }

        protected virtual void bridge__PassIntoNativeCode()
        {
            m_signalHandler.ConnectInstanceToRoot();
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
            // Finalization is suppressed because the settings pointer has already been released by
            // Dispose(true).
            System.GC.SuppressFinalize(this);
        }
    }
}
