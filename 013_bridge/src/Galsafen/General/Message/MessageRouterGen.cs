/*
 * Carries native message signals to managed IObservable subscribers. A MessageRouter wraps a
 * native router pointer and holds a MessageRouter_SignalHandler. It reuses the handler Module1.FindMessageRouterSignalHandler
 * returns for the native object or creates one, and its Messages property subscribes through that
 * handler. The handler keeps a set of observer adapters and a link count. Unsubscribing removes an
 * adapter under a lock; when the set empties the count drops, and at zero the handler is detached
 * from the MessageRootBridge singleton. Unwrapping a router into native code reattaches its
 * handler while links remain. SignalLink owns one native link, and its Binder turns a native
 * exception_ptr into a System.Exception for an error delegate.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Galsafen.General.Message {
  internal partial class MessageRouter_SignalHandler : IDisposable
  {
    /// <summary>
    /// Comes from Module1.bdv. It is passed to the root bridge on connect and disconnect, and
    /// Dispose releases it.
    /// </summary>
    private unsafe std.NativeBlock16_119* m_instance;
    /// <summary>
    /// Starts at zero. ConnectInstanceToRoot acts only while it is above zero, and OnLinkRemoved
    /// detaches from the root when it falls to zero.
    /// </summary>
    private uint m_links;
    /// <summary>
    /// Lock object that Unsubscribe holds while it changes the adapter set and the link count.
    /// </summary>
    private System.Object m_signalSync;
    /// <summary>
    /// Holds one entry per active subscription. Its size decides IsConnected and when the last link
    /// is removed.
    /// </summary>
    private System.Collections.Generic.HashSet<MessagesObservableAdapter> m_MessagesObserverAdapter;
    public unsafe MessageRouter_SignalHandler(std.NativeBlock16_100* A_0)
    {
      this.m_instance = Module1.bdv(A_0);
      this.m_links = 0u;
      this.m_signalSync = new object();
      this.m_MessagesObserverAdapter = new System.Collections.Generic.HashSet<MessagesObservableAdapter>(); GC.KeepAlive(this);
    }
    
    private void gen__Dtor()
    {
      gen__Dtor_outline();
    }
    
    private unsafe void gen__Dtor_outline()
    {
      Module1.bdx(this.m_instance); this.m_instance = null; GC.KeepAlive(this);
    }
    /// <summary>
    /// Registers this handler and its native pointer with the MessageRootBridge singleton, but only
    /// while links exist, so a handler with no links stays unregistered.
    /// </summary>
    public unsafe void ConnectInstanceToRoot()
    {
      using (msclr.@lock sync_ = new msclr.@lock(this.m_signalSync))
      {
        if ((this.m_links > 0)) {
          Module1.ConnectMessageRouterSignalHandler(global::bridge.MessageRootBridge.Get(), this.m_instance, this);
        }
      }
      GC.KeepAlive(this);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsConnected()
    {
      // Depends only on the adapter set, not on m_links.
      return (this.m_MessagesObserverAdapter.Count != 0);
    }
    public unsafe System.IDisposable Subscribe(System.IObserver<Galsafen.General.Message.IMessage> A_0)
    {
      MessagesObservableAdapter adapter = new MessagesObservableAdapter(A_0, Module1.MessageRouter_SignalHandler_Messages(this.m_instance), this.OnMessagesNext);
      using (msclr.@lock sync_ = new msclr.@lock(this.m_signalSync))
      {
        // The first adapter raises the link count and connects the handler to the root bridge.
        if ((this.m_MessagesObserverAdapter.Count == 0))
        {
          this.m_links += 1;
          this.ConnectInstanceToRoot();
        }
        this.m_MessagesObserverAdapter.Add(adapter);
      }
      GC.KeepAlive(this);
      return new bridge.Unsubscriber(() => this.Unsubscribe(adapter));
    }
    private unsafe void OnMessagesNext(System.IObserver<Galsafen.General.Message.IMessage> A_0, xv.general.message.Message* A_1)
    {
      A_0.OnNext(new Message((System.IntPtr)A_1)); GC.KeepAlive(this);
    }
    private void Unsubscribe(MessagesObservableAdapter A_0)
    {
      // The removal, the empty check, the link decrement and the disposal all run inside this
      // using block over m_signalSync.
      using (msclr.@lock sync_ = new msclr.@lock(this.m_signalSync))
      {
        // OnLinkRemoved runs only when this removal empties the set. With two adapters, removing
        // one leaves Count at 1 and the link stays. The adapter is disposed whenever it is
        // non-null, even if it was not in the set.
        if (this.m_MessagesObserverAdapter.Remove(A_0))
        {
          if ((this.m_MessagesObserverAdapter.Count == 0))
          {
            this.OnLinkRemoved();
          }
        } if (A_0 is not null) A_0.Dispose();
      }
    }
    private unsafe void OnLinkRemoved()
    {
      // Decrements and detaches through Module1.DisconnectMessageRouterSignalHandler at zero. From 1 the count becomes 0 and the
      // detach runs; from 2 it becomes 1 and nothing more happens.
      uint __ref = (this.m_links - 1);
      this.m_links = __ref;
      if ((__ref == 0)) {
        Module1.DisconnectMessageRouterSignalHandler(global::bridge.MessageRootBridge.Get(), this.m_instance);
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
    /// MessagesObservableLink.
    /// </summary>
    private class MessagesObservableAdapter : bridge.MessagesObservableLink
    {
      public unsafe MessagesObservableAdapter(System.IObserver<Galsafen.General.Message.IMessage> observer, std.NativeBlock64_59* provider, OnNextDelegate deleg) : 
              base(observer, provider, deleg)
      {
      }
    }
  }
  public class MessageRouter : IMessageRouter, IDisposable
  {
    /// <summary>
    /// Comes from Module1.ban. Dispose releases it after dropping the handler reference.
    /// </summary>
    private unsafe std.NativeBlock16_100* m_spNativeInstance;
    
    private MessageRouter_SignalHandler m_signalHandler;
    public unsafe MessageRouter(std.NativeBlock16_100* A_0)
    {
      this.m_spNativeInstance = Module1.ban(A_0);
      bridge.MessageRootBridgeNative* __proxy_provider = global::bridge.MessageRootBridge.Get();
      // Asks the root bridge for a handler already tied to the caller's native object, and the
      // cast throws if anything else comes back. A new handler is built only when the result is
      // null, and it receives the stored pointer rather than A_0.
      this.m_signalHandler = ((MessageRouter_SignalHandler)(Module1.FindMessageRouterSignalHandler(__proxy_provider, A_0)));
      if ((this.m_signalHandler is null)) {
        this.m_signalHandler = new MessageRouter_SignalHandler(this.m_spNativeInstance);
      }
      GC.KeepAlive(this);
    }
    
    private void gen__Dtor()
    {
      gen__Dtor_outline();
    }
    
    private unsafe void gen__Dtor_outline()
    {
      // Only the handler reference is dropped before the native router is released through
      // Module1.bap.
      this.m_signalHandler = null; Module1.bap(this.m_spNativeInstance); this.m_spNativeInstance = null; GC.KeepAlive(this);
    }
    public static unsafe IMessageRouter typemap__GetWrapper(System.IntPtr A_0)
    {
      std.NativeBlock16_100* p_this = ((std.NativeBlock16_100*)(A_0.ToPointer()));
      // A zero first 8 bytes gives null. Otherwise Module1.GetMessageRouterWrapper wraps the block with the
      // MessageRouterBridge singleton.
      return ((byte)(((*((long*)p_this) != 0) ? 1 : 0)) != 0 ? Module1.GetMessageRouterWrapper(global::bridge.MessageRouterBridge.Get(), p_this) : null);
    }
    public static unsafe IMessageRouter typemap__Wrap(System.IntPtr A_0)
    {
      std.NativeBlock16_100* instance = ((std.NativeBlock16_100*)(A_0.ToPointer()));
      return ((byte)(((*((long*)instance) != 0) ? 1 : 0)) != 0 ? Module1.WrapMessageRouter(global::bridge.MessageRouterBridge.Get(), instance) : null);
    }
    public static unsafe void typemap__Unwrap(IMessageRouter A_0, System.IntPtr A_1)
    {
      // Any IMessageRouter that is not a MessageRouter throws InvalidCastException here; null
      // skips both steps.
      MessageRouter instance = (MessageRouter)(object)A_0;
      if (instance != null)
      {
        Module1.azq(((std.NativeBlock16_100*)(A_1.ToPointer())), instance.m_spNativeInstance);
        // Reconnects the router's signal handler to the root, so a subscribed router handed to
        // native code keeps receiving signals.
        instance.bridge__PassIntoNativeCode();
      }
    }
    
    public virtual System.IObservable<Galsafen.General.Message.IMessage> Messages
    {
      get
      {
        // Each read builds a new adapter, but all adapters bind to the same handler's Subscribe,
        // so subscriptions made through separate reads share one handler.
        return new bridge.ObservablePropertyAdapter<Galsafen.General.Message.IMessage>(m_signalHandler.Subscribe);
      }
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
}
namespace bridge {
  /// <summary>Provides a singleton bridge for Galsafen::General::Message::MessageRouter::SharedPtr implementation.</summary>
  internal class MessageRouterBridge
  {
    private static unsafe types.MessageRouterBridgeNative* s_instance;
    static unsafe MessageRouterBridge()
    {
      // Created once per AppDomain and released by StaticClass_Dtor when the domain unloads.
      s_instance = Module1.bau(); AppDomain.CurrentDomain.DomainUnload += StaticClass_Dtor;
    }
    
    private static unsafe void StaticClass_Dtor(System.Object sender, EventArgs e)
    {
      // Releases the pointer only when it is non-null and clears it afterwards, so Get returns
      // null once the domain unloads.
      types.MessageRouterBridgeNative* __cmp_instance = s_instance; if (__cmp_instance != null) { Module1.baw(((std.NativeBlock16_44*)(__cmp_instance)), ((std.en*)(__cmp_instance))); Module1.delete(((void*)(__cmp_instance)), 16UL); } s_instance = null;
    }
    /// <returns>Galsafen::General::Message::MessageRouter::SharedPtr -> Galsafen::General::Message::MessageRouter bridge class.</returns>
    public static unsafe types.MessageRouterBridgeNative* Get()
    {
      return s_instance;
    }
  }
  /// <summary>Provides a singleton bridge for xv::general::message::MessageRouter implementation.</summary>
  internal class MessageRootBridge
  {
    /// <summary>
    /// Singleton that signal handlers register with in ConnectInstanceToRoot and are removed from
    /// in OnLinkRemoved.
    /// </summary>
    private static unsafe MessageRootBridgeNative* s_instance;
    static unsafe MessageRootBridge()
    {
      s_instance = Module1.bas(); AppDomain.CurrentDomain.DomainUnload += StaticClass_Dtor;
    }
    
    private static unsafe void StaticClass_Dtor(System.Object sender, EventArgs e)
    {
      // Same release order as the other bridges, with a single Module1.bac call before delete.
      MessageRootBridgeNative* __cmp_instance = s_instance; if (__cmp_instance != null) { Module1.bac(__cmp_instance); Module1.delete(((void*)(__cmp_instance)), 32UL); } s_instance = null;
    }
    /// <returns>xv::general::message::MessageRouter -> Galsafen::General::Message::MessageRouter bridge class.</returns>
    public static unsafe MessageRootBridgeNative* Get()
    {
      return s_instance;
    }
  }
  namespace ak {
    /// <summary>Helper class for CommonSignalLink implementation.</summary>
    internal class CommonSignalLinkHelper
    {
      unsafe public delegate void NativeErrorDelegate(std.exception_ptr* A_0);
      public delegate void ErrorDelegate(System.Exception A_0);
    }
  }
  internal class SignalLink : IDisposable
  {
    public ak.SignalLinkDelegateHolder.Delegate m_delegate;
    public CompleteDelegate m_compDeleg;
    public ak.CommonSignalLinkHelper.NativeErrorDelegate m_errorDeleg;
    /// <summary>
    /// Dispose releases it through Module1.beb and then sets it to null.
    /// </summary>
    public unsafe ak.SignalLinkNative* m_nativeLink;
    private void gen__Dtor()
    {
      gen__Dtor_outline();
    }
    
    private unsafe void gen__Dtor_outline()
    {
      Module1.beb(this.m_nativeLink); this.m_nativeLink = null; GC.KeepAlive(this);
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
      public ak.CommonSignalLinkHelper.ErrorDelegate errorFn_;
      public Binder(ak.CommonSignalLinkHelper.ErrorDelegate errorFn)
      {
        this.errorFn_ = errorFn;
      }
      public unsafe void OnError(std.exception_ptr* eptr)
      {
        // Copies the delegate to a local, then converts the native exception pointer with
        // Module1.ConvertExceptionPtrToException before calling it. A null errorFn_ throws NullReferenceException at the
        // call.
        ak.CommonSignalLinkHelper.ErrorDelegate __proxy_errorFn_ = this.errorFn_;
        System.Exception __proxy_eptr = Module1.ConvertExceptionPtrToException(eptr);
        __proxy_errorFn_(__proxy_eptr); GC.KeepAlive(this);
      }
    }
  }
  internal partial class MessagesObservableLink : SignalLink
  {
    public unsafe delegate void OnNextDelegate(System.IObserver<Galsafen.General.Message.IMessage> A_0, xv.general.message.Message* A_1);
    public unsafe MessagesObservableLink(System.IObserver<Galsafen.General.Message.IMessage> observer, std.NativeBlock64_59* provider, OnNextDelegate deleg)
    {
      Binder binder = new Binder(deleg, observer);
      this.m_delegate = binder.OnNext;
      this.m_compDeleg = binder.OnCompleted;
      this.m_errorDeleg = new SignalLink.Binder(binder.OnError).OnError;
      this.m_nativeLink = Module1.Messages_Connect(provider, this.m_delegate, this.m_compDeleg, this.m_errorDeleg);
      GC.KeepAlive(this);
    }
    /// <summary>
    /// Forwards OnCompleted and OnError unchanged to the stored observer.
    /// </summary>
    private class Binder
    {
      private OnNextDelegate m_onNext;
      private System.IObserver<Galsafen.General.Message.IMessage> m_observer;
      public Binder(OnNextDelegate onNext, System.IObserver<Galsafen.General.Message.IMessage> observer)
      {
        this.m_onNext = onNext;
        this.m_observer = observer;
      }
      public unsafe void OnNext(xv.general.message.Message* param)
      {
        this.m_onNext(this.m_observer, param);
      }
      public void OnCompleted()
      {
        this.m_observer.OnCompleted();
      }
      public void OnError(System.Exception exc)
      {
        this.m_observer.OnError(exc);
      }
    }
  }
}
