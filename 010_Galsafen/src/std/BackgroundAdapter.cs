/*
 * Wraps native drawing-engine objects for managed use. Fixed-size structs mirror the native
 * exception and selection objects and free them through Module1 calls, while the link classes each
 * own one native link pointer and release it on Dispose. ObservablePropertyAdapter hands each
 * subscribing observer to a delegate, and per-observer Binder objects forward completion and
 * errors to that observer. Native errors arrive as exception_ptr pointers, which Binder.OnError
 * turns into managed exceptions before calling a stored error delegate. IdleConnect pairs a
 * DispatcherTimer with a native callback object and stops the timer before the native object is
 * closed and freed.
 */
using img.vector;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    /// <summary>
    /// Size fixes the managed layout at 16 bytes even though only one 8-byte field is declared, so
    /// pointers to this struct cover the whole native object when passed to Module1.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
    internal struct exception_ptr // 0 elements, 16 bytes (sizeof)
    {
        /// <summary>
        /// Runs native destruction on the object at A_0 through Module1.
        /// </summary>
        public static unsafe void Destroy(exception_ptr* A_0)
        {
            Module1.__ExceptionPtrDestroy((void*)A_0);
        }

        /// <summary>
        /// Copies A_1 into A_0 through native code, but a null destination skips the call entirely,
        /// so no copy is made and nothing is reported.
        /// </summary>
        public static unsafe void Copy(exception_ptr* A_0, exception_ptr* A_1)
        {
            if (A_0 != null)
            {
                Module1.__ExceptionPtrCopy((void*)A_0, (void*)A_1);
            }
        }

        private long __singleinheritance_pad2;
    }
}

namespace img.vector
{
    /// <summary>
    /// Uses the same fixed-size pattern as exception_ptr: 32 bytes are reserved for the native
    /// layout while only one 8-byte field is visible.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct Selection // 0 elements, 32 bytes (sizeof)
    {
        /// <summary>
        /// Calls the native deleting destructor, which ends the object's life, so the pointer must
        /// not be used afterwards.
        /// </summary>
        public static unsafe void Destroy(img.vector.Selection* A_0)
        {
            Module1.deleting_destructor(A_0);
        }

        private long __pad0;
    }
}

namespace bridge
{
    /// <summary>
    /// Turns a subscribe delegate into an IObservable&lt;T&gt;, so a property can be exposed as an
    /// observable without a dedicated class for it.
    /// </summary>
    internal class ObservablePropertyAdapter<T> : System.IObservable<T>
    {
        public delegate System.IDisposable SubscribeToObservable(System.IObserver<T> A_0);

        public ObservablePropertyAdapter(ObservablePropertyAdapter<T>.SubscribeToObservable subscribe)
        {
            subscribe_ = subscribe;
        }

        /// <summary>
        /// Keeps no subscriber list; each call runs the delegate once, and the IDisposable it
        /// returns is the only handle for ending that subscription.
        /// </summary>
        public virtual System.IDisposable Subscribe(System.IObserver<T> obs)
        {
            return subscribe_(obs);
        }

        private ObservablePropertyAdapter<T>.SubscribeToObservable subscribe_;
    }

    /// <summary>
    /// Owns a DispatcherTimer and a heap-allocated native callback and releases both together in
    /// _CloseCore.
    /// </summary>
    internal class IdleConnect : System.IDisposable
    {
        private void _Close()
        {
            _CloseCore();
        }

        private unsafe void _CloseCore()
        {
            // The timer is stopped first so that no further tick-driven work reaches native code
            // with m_callback after that object is freed below.
            if (m_timer != null)
            {
                m_timer.Stop();
            }
            System.IDisposable disposable = m_timer as System.IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            m_timer = null;
            std.CommonIdleConnect* tmp = m_callback;
            // With a null callback both the close and the free are skipped; otherwise the native
            // close runs before delete, while the object's memory is still valid.
            if (tmp != null)
            {
                Module1.CommonIdleConnect_Close((std.IdleConnectBase*)tmp);
                Module1.delete((void*)tmp, 64ul);
            }
            m_callback = null;
            // Keeps this object reachable until the native calls above have returned, so the
            // collector cannot reclaim it while its fields are in use.
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Matches the EventHandler signature, and each call passes the current native callback
        /// pointer to Module1 for its cleanup work.
        /// </summary>
        private unsafe void Cleanup(object sender, System.EventArgs args)
        {
            Module1.Cleanup_CommonIdleConnect((std.IdleConnectBase*)m_callback);
            System.GC.KeepAlive(this);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]  bool disposing)
        {
            // Either value of disposing leads to the same _Close call.
            if (disposing)
            {
                _Close();
            }
            else
            {
                _Close();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        private unsafe std.CommonIdleConnect* m_callback;

        private System.Windows.Threading.DispatcherTimer m_timer;
    }
}

namespace msclr
{
    internal struct _detail_class
    {
        public struct dummy_struct
        {
            public static readonly string dummy_string = "";
        }

        public static string _safe_true = dummy_struct.dummy_string;

        public static string _safe_false = null;
    }
}

namespace bridge
{
    /// <summary>
    /// Keeping the completion, signal and native-error delegates in fields holds them reachable for
    /// as long as this link object is.
    /// </summary>
    internal class SignalLink : System.IDisposable
    {
        public class Binder
        {
            public Binder(bridge.f.CommonSignalLinkHelper.ErrorDelegate errorFn)
            {
                errorFn_ = errorFn;
            }

            /// <summary>
            /// Converts the native exception through Module1 and hands the managed result to the
            /// stored error delegate; KeepAlive holds this Binder until that call returns.
            /// </summary>
            public unsafe void OnError(std.exception_ptr* eptr)
            {
                System.Exception exc = Module1.ConvertExceptionPtrToException(eptr);
                this.errorFn_(exc);
                System.GC.KeepAlive(this);
            }

            public bridge.f.CommonSignalLinkHelper.ErrorDelegate errorFn_;
        }

        public SignalLink.CompleteDelegate m_compDeleg;

        public bridge.f.SignalSource.Delegate m_delegate;

        public bridge.f.CommonSignalLinkHelper.NativeErrorDelegate m_errorDeleg;

        public delegate void CompleteDelegate();

        public unsafe bridge.f.NativeLinkHandle* m_nativeLink;

        /// <summary>
        /// Holds this link, and so its delegates, for the native link that calls them, until the
        /// native link is released.
        /// </summary>
        protected GCHandle m_root;

        private void delete_dtor()
        {
            ReleaseNativeLink();
        }

        /// <summary>
        /// Clearing m_nativeLink after the native unlink leaves a null pointer rather than one to
        /// freed memory.
        /// </summary>
        private unsafe void ReleaseNativeLink()
        {
            Module1.unlink_and_delete(m_nativeLink);
            m_nativeLink = null;
            if (m_root.IsAllocated)
            {
                m_root.Free();
            }
            System.GC.KeepAlive(this);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]  bool disposing)
        {
            // Either value of disposing leads to the same release of the native link.
            if (disposing)
            {
                ReleaseNativeLink();
            }
            else
            {
                ReleaseNativeLink();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Adds the UI-state OnNext callback shape to SignalLink, and its Binder pairs that callback
    /// with exactly one observer.
    /// </summary>
    internal class UIStateSignalLink : SignalLink
    {
        /// <summary>
        /// Links the observer to the native provider: new states go through the Binder to deleg,
        /// completion and errors to the observer. The delegates live as long as this link.
        /// </summary>
        public unsafe UIStateSignalLink(System.IObserver<Galsafen.Doc.Drawings.IUIState> observer, std.ge* provider, OnNextDelegate deleg)
        {
            Binder binder = new Binder(deleg, observer);
            m_delegate = binder.OnNext;
            m_compDeleg = binder.OnCompleted;
            m_errorDeleg = new SignalLink.Binder(binder.OnError).OnError;
            m_root = GCHandle.Alloc(this);
            m_nativeLink = Module1.link_ui_state(provider, Marshal.GetFunctionPointerForDelegate(m_delegate), Marshal.GetFunctionPointerForDelegate(m_compDeleg), Marshal.GetFunctionPointerForDelegate(m_errorDeleg));
        }

        private class Binder
        {
            public Binder(OnNextDelegate onNext, System.IObserver<Galsafen.Doc.Drawings.IUIState> observer)
            {
                m_onNext = onNext;
                m_observer = observer;
            }

            public unsafe void OnNext(std.UIStateEvent* state)
            {
                this.m_onNext(this.m_observer, state);
            }

            /// <summary>
            /// Completion and errors go straight to the single observer given at construction.
            /// </summary>
            public void OnCompleted()
            {
                this.m_observer.OnCompleted();
            }

            public void OnError(System.Exception exc)
            {
                this.m_observer.OnError(exc);
            }

            private OnNextDelegate m_onNext;

            private System.IObserver<Galsafen.Doc.Drawings.IUIState> m_observer;
        }

        public unsafe delegate void OnNextDelegate(System.IObserver<Galsafen.Doc.Drawings.IUIState> observer, std.UIStateEvent* state);
    }
}

namespace bridge.g
{
    /// <summary>
    /// ErrorDelegate takes a managed exception and NativeErrorDelegate takes the raw exception_ptr
    /// pointer; these are the two ends that Binder.OnError connects.
    /// </summary>
    internal class CommonSignalLinkHelper
    {
        public delegate void ErrorDelegate(System.Exception ex);

        public unsafe delegate void NativeErrorDelegate(std.exception_ptr* eptr);
    }
}

namespace bridge
{
    /// <summary>
    /// Follows the same pattern as SignalLink for selection signals, but holds a NativeSignalLink
    /// pointer and frees it through a selection-specific Module1 call.
    /// </summary>
    internal class SelectionSignalLink : System.IDisposable
    {
        public SelectionSignalLink.CompleteDelegate m_compDeleg;

        public bridge.g.SignalTarget.Delegate m_delegate;

        public bridge.g.CommonSignalLinkHelper.NativeErrorDelegate m_errorDeleg;

        public class Binder
        {
            public Binder(bridge.g.CommonSignalLinkHelper.ErrorDelegate errorFn)
            {
                errorFn_ = errorFn;
            }

            public unsafe void OnError(std.exception_ptr* eptr)
            {
                System.Exception exc = Module1.ConvertExceptionPtrToException(eptr);
                this.errorFn_(exc);
                System.GC.KeepAlive(this);
            }

            public bridge.g.CommonSignalLinkHelper.ErrorDelegate errorFn_;
        }

        public delegate void CompleteDelegate();

        public unsafe bridge.g.NativeSignalLink* m_nativeLink;

        protected GCHandle m_root;

        private void delete_dtor()
        {
            ReleaseNativeLink();
        }

        private unsafe void ReleaseNativeLink()
        {
            // The pointer is nulled after the unlink so it does not keep pointing at freed memory.
            Module1.unlink_and_delete_selection(m_nativeLink);
            m_nativeLink = null;
            if (m_root.IsAllocated)
            {
                m_root.Free();
            }
            System.GC.KeepAlive(this);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]  bool disposing)
        {
            if (disposing)
            {
                ReleaseNativeLink();
            }
            else
            {
                ReleaseNativeLink();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Selection counterpart of UIStateSignalLink: its Binder pairs an OnNext callback with one
    /// ISelection observer.
    /// </summary>
    internal class SelectionObserverLink : SelectionSignalLink
    {
        /// <summary>
        /// Each selection arrives as a pointer to the 32-byte native Selection struct declared
        /// above.
        /// </summary>
        public unsafe delegate void OnNextDelegate(System.IObserver<Galsafen.Doc.Drawings.ISelection> observer, img.vector.Selection* sbuf);

        public unsafe SelectionObserverLink(System.IObserver<Galsafen.Doc.Drawings.ISelection> observer, std.hw* provider, OnNextDelegate deleg)
        {
            Binder binder = new Binder(deleg, observer);
            m_delegate = binder.OnNext;
            m_compDeleg = binder.OnCompleted;
            m_errorDeleg = new SelectionSignalLink.Binder(binder.OnError).OnError;
            m_root = GCHandle.Alloc(this);
            m_nativeLink = Module1.link_selection(provider, Marshal.GetFunctionPointerForDelegate(m_delegate), Marshal.GetFunctionPointerForDelegate(m_compDeleg), Marshal.GetFunctionPointerForDelegate(m_errorDeleg));
        }

        private class Binder
        {
            public Binder(OnNextDelegate onNext, System.IObserver<Galsafen.Doc.Drawings.ISelection> observer)
            {
                m_onNext = onNext;
                m_observer = observer;
            }

            public unsafe void OnNext(img.vector.Selection* selection)
            {
                this.m_onNext(this.m_observer, selection);
            }

            /// <summary>
            /// Completion and errors go straight to the single observer given at construction.
            /// </summary>
            public void OnCompleted()
            {
                this.m_observer.OnCompleted();
            }

            public void OnError(System.Exception exc)
            {
                this.m_observer.OnError(exc);
            }

            private OnNextDelegate m_onNext;

            private System.IObserver<Galsafen.Doc.Drawings.ISelection> m_observer;
        }
    }
}

namespace CrtImplementationDetails
{
    /// <summary>
    /// The protected serialization constructor lets this Serializable exception be rebuilt from
    /// SerializationInfo when deserialized.
    /// </summary>
    [System.Serializable]
    internal class ModuleLoadException : System.Exception
    {
        public ModuleLoadException(string message)
            : base(message)
        {
        }

        public ModuleLoadException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        protected ModuleLoadException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";
    }
}
