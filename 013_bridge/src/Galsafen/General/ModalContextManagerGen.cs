/*
 * Exposes native modal-context changes to managed code as an observable of EModalContext values,
 * and wraps native modal-context scopes. ModalContextManager holds a native manager pointer and a
 * ModalContextManager_SignalHandler, reused from ModalContextRootBridge when one exists. Its
 * ModalContexts property subscribes through that handler. The handler casts each native context
 * value to the managed enum for observers and tracks observer adapters and a link count under a
 * lock. It detaches from the root bridge when the last link goes and reattaches when the manager
 * is unwrapped into native code. ModalContextScope only owns and wraps a native pointer.
 * Per-AppDomain bridge singletons are freed on domain unload, and SignalLinkAlt owns a native link
 * and converts native errors to exceptions.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Galsafen.General {
  public class ModalContextManager : IModalContextManager, IDisposable
  {
    /// <summary>
    /// Comes from Module1.bhr. It is handed to a newly built signal handler and released by Dispose
    /// through Module1.bht.
    /// </summary>
    private unsafe std.NativeBlock16_97* m_spNativeInstance;
    
    private ModalContextManager_SignalHandler m_signalHandler;
    public unsafe ModalContextManager(std.NativeBlock16_97* A_0)
    {
      this.m_spNativeInstance = Module1.bhr(A_0);
      bridge.ModalContextRootBridgeNative* __proxy_provider = global::bridge.ModalContextRootBridge.Get();
      // Reuses the handler the root bridge already holds for this native object and builds one
      // only when the result is null. The cast throws if the returned object is not a
      // ModalContextManager_SignalHandler.
      this.m_signalHandler = ((ModalContextManager_SignalHandler)(Module1.FindModalContextManagerSignalHandler(__proxy_provider, A_0)));
      if ((this.m_signalHandler is null)) {
        this.m_signalHandler = new ModalContextManager_SignalHandler(this.m_spNativeInstance);
      }
      GC.KeepAlive(this);
    }
    
    private void gen__Dtor()
    {
      gen__Dtor_outline();
    }
    
    private unsafe void gen__Dtor_outline()
    {
      // Drops the handler reference first, then releases the native manager and clears the
      // pointer.
      this.m_signalHandler = null; Module1.bht(this.m_spNativeInstance); this.m_spNativeInstance = null; GC.KeepAlive(this);
    }
    public static unsafe IModalContextManager typemap__GetWrapper(System.IntPtr A_0)
    {
      std.NativeBlock16_97* p_this = ((std.NativeBlock16_97*)(A_0.ToPointer()));
      // An empty block, with zero in its first 8 bytes, returns null. Any other block is wrapped
      // by Module1.GetModalContextManagerWrapper with the ModalContextManagerBridge singleton.
      return ((byte)(((*((long*)p_this) != 0) ? 1 : 0)) != 0 ? Module1.GetModalContextManagerWrapper(global::bridge.ModalContextManagerBridge.Get(), p_this) : null);
    }
    public static unsafe IModalContextManager typemap__Wrap(System.IntPtr A_0)
    {
      std.NativeBlock16_97* instance = ((std.NativeBlock16_97*)(A_0.ToPointer()));
      return ((byte)(((*((long*)instance) != 0) ? 1 : 0)) != 0 ? Module1.WrapModalContextManager(global::bridge.ModalContextManagerBridge.Get(), instance) : null);
    }
    public static unsafe void typemap__Unwrap(IModalContextManager A_0, System.IntPtr A_1)
    {
      // A_0 must be a ModalContextManager or null. Other implementations throw
      // InvalidCastException, and null skips the copy and the hook.
      ModalContextManager instance = (ModalContextManager)(object)A_0;
      if (instance != null)
      {
        Module1.bha(((std.NativeBlock16_97*)(A_1.ToPointer())), instance.m_spNativeInstance);
        // Reconnects this manager's signal handler to the root bridge, which takes effect only
        // when the handler still has links.
        instance.bridge__PassIntoNativeCode();
      }
    }
    
    public virtual System.IObservable<EModalContext> ModalContexts
    {
      get
      {
        // Each read returns a new adapter over the same handler's Subscribe, so subscriptions from
        // separate reads are counted by one handler.
        return new bridge.ObservablePropertyAdapter<EModalContext>(m_signalHandler.Subscribe);
      }
    }
    public virtual unsafe IModalContextScope EnterModalContext(EModalContext modalContext)
    {
      // The native manager hands the new scope over as a shared_ptr, which the wrapper copies.
      std.NativeBlock16_94* scope = Module1.ModalContextManager_EnterModalContext(this.m_spNativeInstance, (int)modalContext);
      IModalContextScope wrapper = ModalContextScope.typemap__Wrap((System.IntPtr)scope);
      Module1.bnp(scope);
      GC.KeepAlive(this);
      return wrapper;
    }
    protected virtual void bridge__PassIntoNativeCode()
    {
      this.m_signalHandler.ConnectInstanceToRoot();
    }
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
    {
      if (A_0)
      {
        this.gen__Dtor_outline();
      }
      else
      {
        this.gen__Dtor_outline();
      }
    }
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
  internal partial class ModalContextManager_SignalHandler : IDisposable
  {
    /// <summary>
    /// Comes from Module1.bkp. It is passed to the root bridge on connect and on the last
    /// disconnect, then released by Dispose.
    /// </summary>
    private unsafe std.NativeBlock16_117* m_instance;
    /// <summary>
    /// Starts at zero. It is tested by ConnectInstanceToRoot and lowered by OnLinkRemoved.
    /// </summary>
    private uint m_links;
    /// <summary>
    /// Lock object that Unsubscribe holds while it changes the adapter set and the link count.
    /// </summary>
    private System.Object m_signalSync;
    /// <summary>
    /// Holds one adapter per active subscription. Its count drives IsConnected and the last-link
    /// check.
    /// </summary>
    private System.Collections.Generic.HashSet<ModalContextsObservableAdapter> m_ModalContextsObserverAdapter;
    public unsafe ModalContextManager_SignalHandler(std.NativeBlock16_97* A_0)
    {
      this.m_instance = Module1.bkp(A_0);
      this.m_links = 0u;
      this.m_signalSync = new object();
      this.m_ModalContextsObserverAdapter = new System.Collections.Generic.HashSet<ModalContextsObservableAdapter>(); GC.KeepAlive(this);
    }
    
    private void gen__Dtor()
    {
      gen__Dtor_outline();
    }
    
    private unsafe void gen__Dtor_outline()
    {
      Module1.bkr(this.m_instance); this.m_instance = null; GC.KeepAlive(this);
    }
    public unsafe void ConnectInstanceToRoot()
    {
      // Registers with ModalContextRootBridge only while the link count is above zero.
      using (msclr.@lock sync_ = new msclr.@lock(this.m_signalSync))
      {
        if ((this.m_links > 0)) {
          Module1.ConnectModalContextManagerSignalHandler(global::bridge.ModalContextRootBridge.Get(), this.m_instance, this);
        }
      }
      GC.KeepAlive(this);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsConnected()
    {
      // Depends only on the adapter count, not on m_links.
      return (this.m_ModalContextsObserverAdapter.Count != 0);
    }
    public unsafe System.IDisposable Subscribe(System.IObserver<EModalContext> A_0)
    {
      ModalContextsObservableAdapter adapter = new ModalContextsObservableAdapter(A_0, Module1.ModalContextManager_SignalHandler_ModalContexts(this.m_instance), this.OnModalContextsNext);
      using (msclr.@lock sync_ = new msclr.@lock(this.m_signalSync))
      {
        // The first adapter raises the link count and connects the handler to the root bridge.
        if ((this.m_ModalContextsObserverAdapter.Count == 0))
        {
          this.m_links += 1;
          this.ConnectInstanceToRoot();
        }
        this.m_ModalContextsObserverAdapter.Add(adapter);
      }
      GC.KeepAlive(this);
      return new bridge.Unsubscriber(() => this.Unsubscribe(adapter));
    }
    private void Unsubscribe(ModalContextsObservableAdapter A_0)
    {
      using (msclr.@lock sync_ = new msclr.@lock(this.m_signalSync))
      {
        // OnLinkRemoved runs only when this removal leaves the set empty. A non-null adapter is
        // disposed whether or not it was found.
        if (this.m_ModalContextsObserverAdapter.Remove(A_0))
        {
          if ((this.m_ModalContextsObserverAdapter.Count == 0))
          {
            this.OnLinkRemoved();
          }
        } if (A_0 is not null) A_0.Dispose();
      }
    }
    private void OnModalContextsNext(System.IObserver<EModalContext> A_0, xv.general.EModalContext A_1)
    {
      // The enum cast keeps the numeric value, so a native context with no matching managed member
      // still reaches the observer as that number.
      A_0.OnNext((EModalContext)A_1); GC.KeepAlive(this);
    }
    private unsafe void OnLinkRemoved()
    {
      // Decrements, and at zero removes the handler from the root bridge through Module1.DisconnectModalContextManagerSignalHandler. For
      // example, 1 becomes 0 and the removal runs, while 3 becomes 2 and it does not.
      uint __ref = (this.m_links - 1);
      this.m_links = __ref;
      if ((__ref == 0)) {
        Module1.DisconnectModalContextManagerSignalHandler(global::bridge.ModalContextRootBridge.Get(), this.m_instance);
      }
      GC.KeepAlive(this);
    }
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
    {
      if (A_0)
      {
        this.gen__Dtor_outline();
      }
      else
      {
        this.gen__Dtor_outline();
      }
    }
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
    
    /// <summary>
    /// Passes the observer, the native provider block and the OnNext delegate unchanged to
    /// ObserverAdapter.
    /// </summary>
    private class ModalContextsObservableAdapter : bridge.ObserverAdapter
    {
      public unsafe ModalContextsObservableAdapter(System.IObserver<EModalContext> observer, std.NativeBlock64_57* provider, OnNextDelegate deleg) : 
              base(observer, provider, deleg)
      {
      }
    }
  }
  public class ModalContextScope : IModalContextScope
  {
    /// <summary>
    /// Comes from Module1.bnn and is released by Module1.bnp when disposed.
    /// </summary>
    private unsafe std.NativeBlock16_94* m_spNativeInstance;
    public unsafe ModalContextScope(std.NativeBlock16_94* A_0)
    {
      // Stores the result of Module1.bnn rather than A_0. GC.KeepAlive keeps the wrapper reachable
      // until that call returns.
      this.m_spNativeInstance = Module1.bnn(A_0); GC.KeepAlive(this);
    }
    
    private void gen__Dtor()
    {
      gen__Dtor_outline();
    }
    
    private unsafe void gen__Dtor_outline()
    {
      Module1.bnp(this.m_spNativeInstance); this.m_spNativeInstance = null; GC.KeepAlive(this);
    }
    public static unsafe IModalContextScope typemap__GetWrapper(System.IntPtr A_0)
    {
      std.NativeBlock16_94* p_this = ((std.NativeBlock16_94*)(A_0.ToPointer()));
      // Returns null for a block whose first 8 bytes are zero. Otherwise it wraps the block
      // through Module1.GetModalContextScopeWrapper with the NativeRootHolder instance.
      return ((byte)(((*((long*)p_this) != 0) ? 1 : 0)) != 0 ? Module1.GetModalContextScopeWrapper(global::bridge.NativeRootHolder.Get(), p_this) : null);
    }
    public static unsafe IModalContextScope typemap__Wrap(System.IntPtr A_0)
    {
      std.NativeBlock16_94* instance = ((std.NativeBlock16_94*)(A_0.ToPointer()));
      return ((byte)(((*((long*)instance) != 0) ? 1 : 0)) != 0 ? Module1.WrapModalContextScope(global::bridge.NativeRootHolder.Get(), instance) : null);
    }
    public static unsafe void typemap__Unwrap(IModalContextScope A_0, System.IntPtr A_1)
    {
      // Any IModalContextScope that is not a ModalContextScope throws InvalidCastException here;
      // null does nothing.
      ModalContextScope instance = (ModalContextScope)(object)A_0;
      if (instance != null)
      {
        Module1.bne(((std.NativeBlock16_94*)(A_1.ToPointer())), instance.m_spNativeInstance);
        instance.bridge__PassIntoNativeCode();
      }
    }
    /// <summary>
    /// Empty because a scope has no signal handler to reconnect after unwrapping.
    /// </summary>
    protected virtual void bridge__PassIntoNativeCode()
    {
    }
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
    {
      if (A_0)
      {
        this.gen__Dtor_outline();
      }
      else
      {
        this.gen__Dtor_outline();
      }
    }
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
namespace bridge {
  /// <summary>Provides a singleton bridge for Galsafen::General::ModalContextManager::SharedPtr implementation.</summary>
  internal class ModalContextManagerBridge
  {
    private static unsafe types.ModalContextManagerBridgeNative* s_instance;
    static unsafe ModalContextManagerBridge()
    {
      // Created once per AppDomain and freed by StaticClass_Dtor on domain unload.
      s_instance = Module1.bhx(); AppDomain.CurrentDomain.DomainUnload += StaticClass_Dtor;
    }
    
    private static unsafe void StaticClass_Dtor(System.Object sender, EventArgs e)
    {
      // Releases the pointer only when it is non-null and then clears it, so Get returns null
      // after unload.
      types.ModalContextManagerBridgeNative* __cmp_instance = s_instance; if (__cmp_instance != null) { Module1.bhz(((std.NativeBlock16_42*)(__cmp_instance)), ((std.ic*)(__cmp_instance))); Module1.delete(((void*)(__cmp_instance)), 16UL); } s_instance = null;
    }
    /// <returns>Galsafen::General::ModalContextManager::SharedPtr -> Galsafen::General::ModalContextManager bridge class.</returns>
    public static unsafe types.ModalContextManagerBridgeNative* Get()
    {
      return s_instance;
    }
  }
  /// <summary>Provides a singleton bridge for xv::ModalContextManager implementation.</summary>
  internal class ModalContextRootBridge
  {
    /// <summary>
    /// Singleton that modal-context handlers register with and are removed from as their link count
    /// rises above and falls to zero.
    /// </summary>
    private static unsafe ModalContextRootBridgeNative* s_instance;
    static unsafe ModalContextRootBridge()
    {
      s_instance = Module1.bhv(); AppDomain.CurrentDomain.DomainUnload += StaticClass_Dtor;
    }
    
    private static unsafe void StaticClass_Dtor(System.Object sender, EventArgs e)
    {
      // A single Module1.bhj call precedes delete, and the pointer is cleared even when it was
      // already null.
      ModalContextRootBridgeNative* __cmp_instance = s_instance; if (__cmp_instance != null) { Module1.bhj(__cmp_instance); Module1.delete(((void*)(__cmp_instance)), 32UL); } s_instance = null;
    }
    /// <returns>xv::ModalContextManager -> Galsafen::General::ModalContextManager bridge class.</returns>
    public static unsafe ModalContextRootBridgeNative* Get()
    {
      return s_instance;
    }
  }
  namespace aj {
    /// <summary>Helper class for CommonSignalLink implementation.</summary>
    internal class CommonSignalLinkHelper
    {
      unsafe public delegate void NativeErrorDelegate(std.exception_ptr* A_0);
      public delegate void ErrorDelegate(System.Exception A_0);
    }
  }
  internal class SignalLinkAlt : IDisposable
  {
    public aj.SignalLinkAltDelegateHolder.Delegate m_delegate;
    public CompleteDelegate m_compDeleg;
    public aj.CommonSignalLinkHelper.NativeErrorDelegate m_errorDeleg;
    /// <summary>
    /// Released through Module1.bkv by Dispose, which then sets it to null.
    /// </summary>
    public unsafe aj.SignalLinkAltNative* m_nativeLink;
    private void gen__Dtor()
    {
      gen__Dtor_outline();
    }
    
    private unsafe void gen__Dtor_outline()
    {
      Module1.bkv(this.m_nativeLink); this.m_nativeLink = null; GC.KeepAlive(this);
    }
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
    {
      if (A_0)
      {
        this.gen__Dtor_outline();
      }
      else
      {
        this.gen__Dtor_outline();
      }
    }
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
    public delegate void CompleteDelegate();
    
    public class Binder
    {
      public aj.CommonSignalLinkHelper.ErrorDelegate errorFn_;
      public Binder(aj.CommonSignalLinkHelper.ErrorDelegate errorFn)
      {
        this.errorFn_ = errorFn;
      }
      public unsafe void OnError(std.exception_ptr* eptr)
      {
        // Copies the delegate to a local and converts the native exception pointer with
        // Module1.ConvertExceptionPtrToException before calling it. A null errorFn_ throws NullReferenceException at the
        // call.
        aj.CommonSignalLinkHelper.ErrorDelegate __proxy_errorFn_ = this.errorFn_;
        System.Exception __proxy_eptr = Module1.ConvertExceptionPtrToException(eptr);
        __proxy_errorFn_(__proxy_eptr); GC.KeepAlive(this);
      }
    }
  }
}
