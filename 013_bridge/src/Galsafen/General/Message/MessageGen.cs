/*
 * Wraps native message objects and message data for managed callers. Message and MessageData each
 * hold one native pointer, taken in the constructor through a Module1 call and handed back to
 * Module1 on Dispose, after which the field is null. The static typemap functions on MessageData
 * convert between native blocks and IMessageData. Wrapping yields null for a block whose first 8
 * bytes are zero, and unwrapping writes the wrapper's native instance into a destination block.
 * MessageDataBridge holds one native bridge pointer per AppDomain, which both wrap functions pass
 * to Module1, and frees it when the domain unloads.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Galsafen.General.Message {
  public class Message : IMessage, IDisposable
  {
    /// <summary>
    /// Set by the constructor and cleared to null by Dispose, so MessageId must only be read before
    /// Dispose.
    /// </summary>
    private unsafe xv.general.message.Message* m_pNativeInstance;
    /// <param name="A_0">xv::general::message::Message*</param>
    public unsafe Message(System.IntPtr A_0)
    {
      // The result of Module1.axc is stored, not A_0 itself, and that result is what Dispose
      // passes to Module1.axe. GC.KeepAlive keeps this object reachable until the native call
      // returns.
      this.m_pNativeInstance = Module1.axc(((xv.general.message.Message*)(A_0.ToPointer()))); GC.KeepAlive(this);
    }
    
    private void gen__Dtor()
    {
      gen__Dtor_outline();
    }
    
    private unsafe void gen__Dtor_outline()
    {
      Module1.axe(this.m_pNativeInstance); this.m_pNativeInstance = null; GC.KeepAlive(this);
    }
    /// <returns>void*</returns>
    public unsafe nint gen__get_native_object()
    {
      nint ret = new System.IntPtr(this.m_pNativeInstance); return ret;
    }
    public virtual unsafe MessageId MessageId
    {
      get
      {
        // Reads the first 4 bytes of the native object as an int and casts it to MessageId. The
        // cast keeps the number, so a value with no named member comes back unchanged.
        return (MessageId)(*((int*)this.m_pNativeInstance));
      }
    }
    public virtual unsafe IMessageData MessageData
    {
      get
      {
        // The message data is the shared_ptr that the native message holds.
        IMessageData data = global::Galsafen.General.Message.MessageData.typemap__GetWrapper((System.IntPtr)Module1.Message_MessageData(this.m_pNativeInstance));
        GC.KeepAlive(this);
        return data;
      }
    }
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
    {
      // Either value of the flag leads to the same release.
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
  public class MessageData : IMessageData, IDisposable
  {
    private unsafe std.NativeBlock16_101* m_spNativeInstance;
    public unsafe MessageData(std.NativeBlock16_101* A_0)
    {
      this.m_spNativeInstance = Module1.axz(A_0); GC.KeepAlive(this);
    }
    
    private void gen__Dtor()
    {
      gen__Dtor_outline();
    }
    
    private unsafe void gen__Dtor_outline()
    {
      Module1.ayb(this.m_spNativeInstance); this.m_spNativeInstance = null; GC.KeepAlive(this);
    }
    public static unsafe IMessageData typemap__GetWrapper(System.IntPtr A_0)
    {
      std.NativeBlock16_101* p_this = ((std.NativeBlock16_101*)(A_0.ToPointer()));
      // A zero in the block's first 8 bytes returns null without calling Module1. Any other value
      // is wrapped by Module1.GetMessageDataWrapper with the MessageDataBridge singleton.
      return ((byte)(((*((long*)p_this) != 0) ? 1 : 0)) != 0 ? Module1.GetMessageDataWrapper(global::bridge.MessageDataBridge.Get(), p_this) : null);
    }
    public static unsafe IMessageData typemap__Wrap(System.IntPtr A_0)
    {
      std.NativeBlock16_101* instance = ((std.NativeBlock16_101*)(A_0.ToPointer()));
      return ((byte)(((*((long*)instance) != 0) ? 1 : 0)) != 0 ? Module1.WrapMessageData(global::bridge.MessageDataBridge.Get(), instance) : null);
    }
    public static unsafe void typemap__Unwrap(IMessageData A_0, System.IntPtr A_1)
    {
      // A_0 must be a MessageData or null, because any other IMessageData implementation throws
      // InvalidCastException here. Null skips both steps.
      MessageData instance = (MessageData)(object)A_0;
      if (instance != null)
      {
        // Writes this wrapper's native instance into the destination block, then runs the
        // overridable hook.
        Module1.axt(((std.NativeBlock16_101*)(A_1.ToPointer())), instance.m_spNativeInstance);
        instance.bridge__PassIntoNativeCode();
      }
    }
    /// <summary>
    /// Runs after every unwrap of a non-null instance and does nothing for plain message data.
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
  /// <summary>Provides a singleton bridge for xv::general::message::messageData implementation.</summary>
  internal class MessageDataBridge
  {
    private static unsafe types.MessageDataBridgeNative* s_instance;
    static unsafe MessageDataBridge()
    {
      // Runs once per AppDomain before the first Get. The DomainUnload handler ties the native
      // bridge's lifetime to the domain.
      s_instance = Module1.ayc(); AppDomain.CurrentDomain.DomainUnload += StaticClass_Dtor;
    }
    
    private static unsafe void StaticClass_Dtor(System.Object sender, EventArgs e)
    {
      // Releases the pointer only when it is non-null, then clears it, so Get returns null after
      // unload.
      types.MessageDataBridgeNative* __cmp_instance = s_instance; if (__cmp_instance != null) { Module1.aye(((std.NativeBlock16_45*)(__cmp_instance)), ((std.de*)(__cmp_instance))); Module1.delete(((void*)(__cmp_instance)), 16UL); } s_instance = null;
    }
    /// <returns>xv::general::message::messageData -> Galsafen::General::Message::MessageData bridge class.</returns>
    public static unsafe types.MessageDataBridgeNative* Get()
    {
      return s_instance;
    }
  }
}
