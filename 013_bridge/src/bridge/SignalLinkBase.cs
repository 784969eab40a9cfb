/*
 * Base for the links that carry native signals to managed code. It holds the delegates for next
 * values, completion and native errors, plus a pointer to a native signal link. InternalFinalizer
 * releases that link through Module1.bvh when the object is disposed. Its Binder turns a native
 * exception pointer into a managed Exception with Module1.ConvertExceptionPtrToException and passes it to the stored
 * ErrorDelegate.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr;
using std;
namespace bridge
{
    internal class SignalLinkBase : System.IDisposable
    {
        /// <summary>
        /// public type bridge::SignalLinkBase::Binder
        /// </summary>
        public class Binder
        {
            /// <summary>
            /// public member;
            /// type: ErrorDelegate
            /// </summary>
            public bridge.al.CommonSignalLinkHelper.ErrorDelegate errorFn_;

            /// <summary>
            /// public method construct bridge::SignalLinkBase::Binder;
            /// </summary>
            public Binder(bridge.al.CommonSignalLinkHelper.ErrorDelegate errorFn)
            {
                this.errorFn_ = errorFn;
            }

            /// <summary>
            /// public method bridge::SignalLinkBase::Binder::OnError;
            /// </summary>
            public unsafe void OnError(std.exception_ptr* eptr)
            {
                bridge.al.CommonSignalLinkHelper.ErrorDelegate a = this.errorFn_;
                // The conversion happens before the invoke, so the delegate always receives a
                // managed Exception and never the native pointer.
                System.Exception b = Module1.ConvertExceptionPtrToException(eptr);
                a.Invoke(b);
                // Keeps the Binder, and with it errorFn_, reachable until the invoke has returned.
                System.GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// public member;
        /// type: LinkDelegates.Delegate
        /// </summary>
        public bridge.al.LinkDelegates.Delegate m_delegate;

        /// <summary>
        /// public member;
        /// type: CompleteDelegate
        /// </summary>
        public bridge.SignalLinkBase.CompleteDelegate m_compDeleg;

        /// <summary>
        /// public member;
        /// type: NativeErrorDelegate
        /// </summary>
        public bridge.al.CommonSignalLinkHelper.NativeErrorDelegate m_errorDeleg;

        /// <summary>
        /// public member;
        /// type: bridge::al::NativeSignalLink*
        /// </summary>
        public unsafe bridge.al.NativeSignalLink* m_nativeLink;

        /// <summary>
        /// private method bridge::SignalLinkBase::Finalizer;
        /// </summary>
        private void Finalizer()
        {
            this.InternalFinalizer();
        }

        /// <summary>
        /// private method bridge::SignalLinkBase::InternalFinalizer;
        /// </summary>
        private unsafe void InternalFinalizer()
        {
            // Both Dispose branches reach this release of m_nativeLink.
            Module1.bvh(this.m_nativeLink);
            // Nulled after release so that a second Dispose hands Module1.bvh a null pointer
            // instead of one already released.
            this.m_nativeLink = (bridge.al.NativeSignalLink*) IntPtr.Zero.ToPointer();
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// protected virtual method bridge::SignalLinkBase::Dispose;
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            // The flag does not change cleanup; either branch releases the native link.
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
        /// public method bridge::SignalLinkBase::Dispose;
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // SuppressFinalize follows the release of the native link.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Function type CompleteDelegate
        /// </summary>
        public delegate void CompleteDelegate();
    }
}
