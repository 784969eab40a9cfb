/*
 * Managed face of a native process monitor behind IProcessMonitor. It keeps a native instance
 * obtained from Module1.bsf and a ProcessMonitor_SignalHandler. That handler is either returned by
 * Module1.FindProcessMonitorSignalHandler for the native block through the shared NativeSignalRoot or created here. Processes
 * exposes the handler's Subscribe as an IObservable of IProgressSignaler. Passing the monitor into
 * native code through __Unwrap also connects the handler to the signal root, while the other
 * typemap functions use NativeProcessRoot to wrap native blocks.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using Galsafen;
using std;
namespace Galsafen.Concurrency
{
    public class ProcessMonitor : IProcessMonitor, System.IDisposable
    {
        /// <summary>
        /// private member;
        /// type: std::NativeBlock16_96*
        /// </summary>
        private unsafe std.NativeBlock16_96* m_spNativeInstance;

        /// <summary>
        /// private member;
        /// type: ProcessMonitor_SignalHandler
        /// </summary>
        private ProcessMonitor_SignalHandler m_signalHandler;

        /// <summary>
        /// public constructor Galsafen::Concurrency::ProcessMonitor::ProcessMonitor;
        /// </summary>
        public unsafe ProcessMonitor(std.NativeBlock16_96* A_0)
        {
            // Must run before the fallback below, which builds the handler from this field.
            this.m_spNativeInstance = Module1.bsf(A_0);
            bridge.NativeSignalHandle* a = bridge.NativeSignalRoot.Get();
            // The signal root is queried with the caller's original block, not the stored
            // instance; only when this yields null is a new handler built.
            this.m_signalHandler = Module1.FindProcessMonitorSignalHandler(a, A_0);
            if (this.m_signalHandler == null)
            {
                // The new handler receives m_spNativeInstance, which is why that field is assigned
                // first.
                this.m_signalHandler = new ProcessMonitor_SignalHandler(this.m_spNativeInstance);
            }
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// private method Galsafen::Concurrency::ProcessMonitor::Finalizer;
        /// </summary>
        private void Finalizer()
        {
            this.InternalFinalizer();
        }

        /// <summary>
        /// private method Galsafen::Concurrency::ProcessMonitor::InternalFinalizer;
        /// </summary>
        private unsafe void InternalFinalizer()
        {
            // The monitor only drops its reference to the handler and does not dispose it; the
            // handler's native instance is released only by the handler's own Dispose.
            this.m_signalHandler = null;
            // The native instance is released after the handler reference is cleared; afterwards
            // the field is nulled so a repeat Dispose passes null to Module1.bsh.
            Module1.bsh(this.m_spNativeInstance);
            this.m_spNativeInstance = (std.NativeBlock16_96*) IntPtr.Zero.ToPointer();
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// public static method Galsafen::Concurrency::ProcessMonitor::typemap::__GetWrapper;
        /// </summary>
        public unsafe static IProcessMonitor typemap__GetWrapper(System.IntPtr A_0)
        {
            std.NativeBlock16_96* a = (std.NativeBlock16_96*) A_0.ToPointer();
            // A zero first 64-bit word marks an empty native block and yields null instead of a
            // wrapper.
            if (*(long*) a == 0L)
            {
                return null;
            }
            // Here Module1.GetProcessMonitorWrapper is used with the NativeProcessRoot instance, whereas __Wrap below
            // uses Module1.WrapProcessMonitor with the same root.
            return Module1.GetProcessMonitorWrapper(bridge.NativeProcessRoot.Get(), 
                               a);
        }

        /// <summary>
        /// public static method Galsafen::Concurrency::ProcessMonitor::typemap::__Wrap;
        /// </summary>
        public unsafe static IProcessMonitor typemap__Wrap(System.IntPtr A_0)
        {
            std.NativeBlock16_96* a = (std.NativeBlock16_96*) A_0.ToPointer();
            if (*(long*) a == 0L)
            {
                return null;
            }
            return Module1.WrapProcessMonitor(bridge.NativeProcessRoot.Get(), 
                               a);
        }

        /// <summary>
        /// public static method Galsafen::Concurrency::ProcessMonitor::typemap::__Unwrap;
        /// </summary>
        public unsafe static void typemap__Unwrap(IProcessMonitor A_0, 
                                                  System.IntPtr A_1)
        {
            // Throws InvalidCastException for any other IProcessMonitor implementation; a null
            // argument writes nothing into the target block.
            ProcessMonitor a = (ProcessMonitor) A_0;
            if (a != null)
            {
                Module1.bro((std.NativeBlock16_96*) A_1.ToPointer(), 
                            a.m_spNativeInstance);
                // This hook is where the signal handler gets connected, so every unwrap of a
                // monitor into native code calls ConnectInstanceToRoot, which only acts while the
                // handler's link count is positive.
                a.bridge__PassIntoNativeCode();
            }
        }

        /// <summary>
        /// public virtual property Galsafen::Concurrency::ProcessMonitor::Processes;
        /// </summary>
        public virtual System.IObservable<Galsafen.Progress.IProgressSignaler> Processes
        {
            get
            {
                // Each read returns a new adapter object; the subscription itself is passed on to
                // m_signalHandler.Subscribe through the SubscribeToObservable delegate.
                return new bridge.ObservablePropertyAdapter<Galsafen.Progress.IProgressSignaler>(
                    new bridge.ObservablePropertyAdapter<Galsafen.Progress.IProgressSignaler>.SubscribeToObservable(this.m_signalHandler.Subscribe));
            }
        }

        /// <summary>
        /// protected virtual method Galsafen::Concurrency::ProcessMonitor::bridge__PassIntoNativeCode;
        /// </summary>
        protected virtual void bridge__PassIntoNativeCode()
        {
            // Overrides the empty hook pattern of the other wrappers with the one action this
            // class needs when handed to native code.
            this.m_signalHandler.ConnectInstanceToRoot();
        }

        /// <summary>
        /// protected virtual method Galsafen::Concurrency::ProcessMonitor::Dispose;
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            // Both branches release the same way, so the flag makes no difference to cleanup.
            if (A_0)
            {
                this.InternalFinalizer();
            }
            else
            {
                this.InternalFinalizer();
            }
        }

        /// <summary>
        /// public method Galsafen::Concurrency::ProcessMonitor::Dispose;
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // SuppressFinalize runs only after the native instance has been released.
            System.GC.SuppressFinalize(this);
        }
    }
}
