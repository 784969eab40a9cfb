/*
 * Exposes a native UI context to managed code and streams its InteractiveSelection as
 * IObservable<IUIState>. UIContext stores the native pointer and reuses a signal handler returned
 * by Module1.FindUIContextSignalHandler for the shared SignalRegistry context or builds a new UIContext_SignalHandler.
 * The handler keeps a lock-guarded adapter set and a link count; it joins the registry through
 * ConnectInstanceToRoot only while links exist and leaves when the count drops to zero.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Galsafen.Doc.Drawings
{
    internal class UIContext_SignalHandler : IDisposable
    {
        private unsafe std.eh* m_instance;
        /// <summary>
        /// Live signal link count; OnLinkRemoved unregisters from the registry when it falls to
        /// zero.
        /// </summary>
        private uint m_links;
        private object m_signalSync;
        /// <summary>
        /// Current observer adapters; removing the last one triggers OnLinkRemoved and makes
        /// IsConnected false.
        /// </summary>
        private HashSet<InteractiveSelectionObservableAdapter> m_InteractiveSelectionObserverAdapter;

        public unsafe UIContext_SignalHandler(std.eg* A_0)
        {
            m_instance = global::Module1.aqk(A_0);
            m_links = 0u;
            m_signalSync = new object();
            m_InteractiveSelectionObserverAdapter = new HashSet<InteractiveSelectionObservableAdapter>();
            GC.KeepAlive(this);
        }

        ~UIContext_SignalHandler()
        {
            Dispose(false);
        }

        //! Called on disposal.
        private void Destroy()
        {
            ReleaseNativeInstance();
        }

        //! Releases the native instance.
        private unsafe void ReleaseNativeInstance()
        {
            global::Module1.aqm(m_instance);
            m_instance = null;
            GC.KeepAlive(this);
        }

        public unsafe void ConnectInstanceToRoot()
        {
            // With zero links the handler stays out of the registry, even when the context is
            // passed into native code.
            using (new msclr.@lock(m_signalSync))
            {
                if (m_links > 0u)
                {
                    global::Module1.ConnectUIContextSignalHandler(bridge.SignalRegistry.Get(), m_instance, this);
                }
            }
            GC.KeepAlive(this);
        }

        public unsafe IDisposable Subscribe(IObserver<IUIState> observer)
        {
            using (new msclr.@lock(m_signalSync))
            {
                // The first observer raises the link count, which puts the handler in the registry.
                if (m_InteractiveSelectionObserverAdapter.Count == 0)
                {
                    OnLinkAdded();
                }
                InteractiveSelectionObservableAdapter adapter = new InteractiveSelectionObservableAdapter(observer, (std.ge*)m_instance, OnInteractiveSelectionNext);
                m_InteractiveSelectionObserverAdapter.Add(adapter);
                GC.KeepAlive(this);
                return new bridge.Unsubscriber(() => Unsubscribe(adapter));
            }
        }

        private unsafe void OnInteractiveSelectionNext(IObserver<IUIState> A_0, std.UIStateEvent* A_1)
        {
            A_0.OnNext(new UIState(new IntPtr(A_1)));
            GC.KeepAlive(this);
        }

        private void OnLinkAdded()
        {
            m_links++;
            ConnectInstanceToRoot();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsConnected()
        {
            return m_InteractiveSelectionObserverAdapter.Count != 0;
        }

        private void Unsubscribe(InteractiveSelectionObservableAdapter A_0)
        {
            using (new msclr.@lock(m_signalSync))
            {
                // OnLinkRemoved runs only if this call removed the adapter and left the set empty:
                // with two adapters, the first removal skips it.
                if (m_InteractiveSelectionObserverAdapter.Remove(A_0) && m_InteractiveSelectionObserverAdapter.Count == 0)
                {
                    OnLinkRemoved();
                }
                // Disposed even if it was not in the set, still under the lock.
                if (A_0 != null)
                {
                    A_0.Dispose();
                }
            }
        }

        private unsafe void OnLinkRemoved()
        {
            m_links--;
            // Only reaching zero unregisters: from 2, one removal only decrements to 1.
            if (m_links == 0u)
            {
                global::Module1.DisconnectUIContextSignalHandler(bridge.SignalRegistry.Get(), m_instance);
            }
            GC.KeepAlive(this);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                Destroy();
            }
            else
            {
                ReleaseNativeInstance();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private class InteractiveSelectionObservableAdapter : bridge.UIStateSignalLink
        {
            public unsafe InteractiveSelectionObservableAdapter(IObserver<IUIState> observer, std.ge* provider, bridge.UIStateSignalLink.OnNextDelegate deleg)
                : base(observer, provider, deleg)
            {
            }
        }
    }

    public class UIContext : IUIContext, IDisposable
    {
        private unsafe std.eg* m_spNativeInstance;
        private UIContext_SignalHandler m_signalHandler;

        public unsafe UIContext(std.eg* A_0)
        {
            m_spNativeInstance = global::Module1.amq(A_0);
            // FindUIContextSignalHandler receives the shared signal context and the original pointer; a null result means
            // a fresh handler wraps the stored pointer.
            bridge.SignalLinkContext* signalContext = bridge.SignalRegistry.Get();
            m_signalHandler = global::Module1.FindUIContextSignalHandler(signalContext, A_0);
            if (m_signalHandler == null)
            {
                m_signalHandler = new UIContext_SignalHandler(m_spNativeInstance);
            }
            GC.KeepAlive(this);
        }

        ~UIContext()
        {
            Dispose(false);
        }

        //! Releases the signal handler and the native instance.
        private unsafe void ReleaseNativeInstance()
        {
            // After this, InteractiveSelection and bridge__PassIntoNativeCode dereference a null
            // handler, so neither may be used on a disposed context.
            m_signalHandler = null;
            global::Module1.ams(m_spNativeInstance);
            m_spNativeInstance = null;
            GC.KeepAlive(this);
        }

        public static unsafe IUIContext typemap__GetWrapper(IntPtr A_0)
        {
            std.eg* nativeContext = (std.eg*)A_0.ToPointer();
            // A zero first 64-bit word yields null instead of a registry wrapper.
            if (*(long*)nativeContext != 0L)
            {
                return global::Module1.GetUIContextWrapper(bridge.ContextRegistry.Get(), nativeContext);
            }
            return null;
        }

        public static unsafe IUIContext typemap__Wrap(IntPtr A_0)
        {
            std.eg* nativeContext = (std.eg*)A_0.ToPointer();
            if (*(long*)nativeContext != 0L)
            {
                return global::Module1.WrapUIContext(bridge.ContextRegistry.Get(), nativeContext);
            }
            return null;
        }

        public static unsafe void typemap__Unwrap(IUIContext A_0, IntPtr A_1)
        {
            // Accepts only UIContext instances: another IUIContext implementation makes the cast
            // throw, and null does nothing.
            UIContext wrapper = (UIContext)A_0;
            if (wrapper != null)
            {
                global::Module1.alt((std.eg*)A_1.ToPointer(), wrapper.m_spNativeInstance);
                wrapper.bridge__PassIntoNativeCode();
            }
        }

        public virtual IObservable<IUIState> InteractiveSelection
        {
            get
            {
                // Each read builds a new adapter that holds m_signalHandler.Subscribe as its
                // callback, bound to the handler present at that moment.
                return new bridge.ObservablePropertyAdapter<IUIState>(new bridge.ObservablePropertyAdapter<IUIState>.SubscribeToObservable(m_signalHandler.Subscribe));
            }
        }

        protected virtual void bridge__PassIntoNativeCode()
        {
            // Runs after Unwrap has passed the pointer to native code, so a handler with links
            // joins the registry then.
            m_signalHandler.ConnectInstanceToRoot();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            ReleaseNativeInstance();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
