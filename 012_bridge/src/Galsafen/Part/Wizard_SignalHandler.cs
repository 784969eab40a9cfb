/*
 * Exposes a native wizard's step list to managed code as an observable of
 * IReadOnlyList<IWizardStep>. Wizard owns a native instance and shares the signal handler that the
 * wizard signal table already holds for the same native object, creating one only when the lookup
 * returns null. The handler keeps its observer adapters in a set and a link count guarded by one
 * lock object. It joins the wizard signal table only while links exist and leaves it when the last
 * adapter goes. Wrappers are found or created from native pointers through the wizard wrapper
 * table, and Unwrap reattaches one to a new native target.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using bridge;
using msclr;

namespace Galsafen.Part {
#pragma warning disable 1591
internal class Wizard_SignalHandler : System.IDisposable
{

  #region Internal State

  unsafe private std.NativeBlock16F* m_instance;
  /// <summary>
  /// Link count that decides connection: ConnectInstanceToRoot needs it above zero, and
  /// OnLinkRemoved disconnects when it reaches zero.
  /// </summary>
  private uint m_links;
  private readonly Object m_signalSync;
  private System.Collections.Generic.HashSet<WizardStepsObservableAdapter> m_WizardStepsObserverAdapter;

#pragma warning restore 1591

  #endregion

  #region Delegates

  #endregion

  #region Construction and Cleanup

  unsafe public Wizard_SignalHandler(global::std.PublicBlock16B* nativeInstance)
  {
    m_instance = PrtRoot.Wizard_SignalHandler__Create(nativeInstance);
    m_links = 0;
    m_signalSync = new Object();
    m_WizardStepsObserverAdapter = new System.Collections.Generic.HashSet<WizardStepsObservableAdapter>();
    System.GC.KeepAlive(this);
  }




  unsafe private void DisposeNativeInstance()
  {
    PrtRoot.Wizard_SignalHandler__Destroy(m_instance);
    m_instance = (std.NativeBlock16F*)0;
    GC.KeepAlive(this);
  }

  #endregion

  #region Communication
  //------------------------------------------------------------------------
  // Observable/Observer handling
  //------------------------------------------------------------------------

  unsafe public void ConnectInstanceToRoot()
  {
    // Skipped when no links exist, so reattaching a wrapper that has no observers does not join
    // the signal table.
    using (var lck = new @lock(m_signalSync))
    {
      if( m_links > 0 )
      {
        PrtRoot.Wizard_SignalHandler__ConnectToBridge(bridge.WizardSignalRoot.Get(), m_instance, this);
      }
    }
    System.GC.KeepAlive(this);
  }




  [return: MarshalAs(UnmanagedType.U1)]
  unsafe public System.Boolean IsConnected()
  {
    // Based on the adapter set alone; m_links is not consulted.
    var bUseNewConnector = m_WizardStepsObserverAdapter.Count > 0;
    return bUseNewConnector;

  }

  unsafe public IDisposable Subscribe(IObserver<System.Collections.Generic.IReadOnlyList<IWizardStep>> observer)
  {
    WizardStepsObservableAdapter adapter = new WizardStepsObservableAdapter(observer, PrtRoot.Wizard_SignalHandler__WizardSteps(m_instance), OnWizardStepsNext);
    using (var lck = new @lock(m_signalSync))
    {
      // The first adapter raises the link count and connects the handler to the signal table.
      if (m_WizardStepsObserverAdapter.Count == 0)
      {
        m_links += 1;
        ConnectInstanceToRoot();
      }
      m_WizardStepsObserverAdapter.Add(adapter);
    }
    System.GC.KeepAlive(this);
    return new Unsubscriber(() => Unsubscribe(adapter));
  }

  unsafe void OnWizardStepsNext(IObserver<System.Collections.Generic.IReadOnlyList<IWizardStep>> observer, std.NativeBlock24H* steps)
  {
    // A std::vector starts with its begin and end pointers; each element is a step's shared_ptr.
    byte* begin = ((byte**)steps)[0];
    byte* end = ((byte**)steps)[1];
    var list = new List<IWizardStep>();
    for (byte* step = begin; step < end; step += sizeof(std.PublicBlock16C))
    {
      list.Add(WizardStep.typemap__GetWrapper((System.IntPtr)step));
    }
    observer.OnNext(list.AsReadOnly());
    System.GC.KeepAlive(this);
  }

  void Unsubscribe(WizardStepsObservableAdapter observableAdapter)
  {
    // The set update, the change to the link count and the adapter's disposal all happen while
    // m_signalSync is held.
    using (var lck = new @lock(m_signalSync))
    {
      bool bRemovedNewAdapter = m_WizardStepsObserverAdapter.Remove(observableAdapter);
      // Only the unsubscribe that empties the set costs a link. With three adapters, the third
      // unsubscribe is the one that calls OnLinkRemoved.
      if (bRemovedNewAdapter && m_WizardStepsObserverAdapter.Count == 0 )
      {
        OnLinkRemoved();
      }
      if (observableAdapter != null)
      {
        // Disposed whether or not it was found in the set, which releases its native link.
        observableAdapter.Dispose();
      }
    }
  }

  class WizardStepsObservableAdapter : bridge.WizardStepsObserverLink
  {
    unsafe public WizardStepsObservableAdapter(IObserver<System.Collections.Generic.IReadOnlyList<IWizardStep>> observer, std.Record64Slot18* provider, bridge.WizardStepsObserverLink.OnNextDelegate deleg) : base( observer, provider, deleg )
    {

    }

    
  }

  unsafe void OnLinkRemoved()
  {
    m_links -= 1;
    if( m_links == 0 )
    {
      // Reached only when the count falls to zero; the call passes the handler's own native
      // instance.
      PrtRoot.Wizard_SignalHandler__DisconnectFromBridge(bridge.WizardSignalRoot.Get(), m_instance);
    }
    System.GC.KeepAlive(this);
  }

  #endregion
  #region Interface Dispose Implementation

  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    DisposeNativeInstance();
  }



  public void Dispose()
  {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }
  #endregion

} // Wizard_SignalHandler
//-----------------------------------------------------------------------------
// Interface Wrapper
//-----------------------------------------------------------------------------
public class Wizard : IWizard, System.IDisposable
{
  #region Internal State

  unsafe private global::std.PublicBlock16B* m_spNativeInstance;
  private Wizard_SignalHandler m_signalHandler;

#pragma warning restore 1591

  #endregion

  #region Delegates

  #endregion

  #region Construction and Cleanup

  unsafe public Wizard(global::std.PublicBlock16B* nativeInstance)
  {
    m_spNativeInstance = PrtRoot.Wizard__Create(nativeInstance);
    global::bridge.WizardSignalTable* bridgeInstance = global::bridge.WizardSignalRoot.Get();
    // Looked up by the caller's pointer, not by the copy just created, so several wrappers of one
    // native wizard can share a handler.
    m_signalHandler = PrtRoot.Wizard___GetSignalHandler(bridgeInstance, nativeInstance);
    if (m_signalHandler == null)
    {
      m_signalHandler = new Wizard_SignalHandler(m_spNativeInstance);
    }
    System.GC.KeepAlive(this);
  }



  unsafe private void DisposeNativeInstance()
  {
    // The handler reference is dropped without calling Dispose, since the handler may be held by
    // the signal table.
    m_signalHandler = null;
    PrtRoot.Wizard__Destroy(m_spNativeInstance);
    m_spNativeInstance = (global::std.PublicBlock16B*)0;
    GC.KeepAlive(this);
  }

  #endregion

  #region Type Constraint/Mapping Support

  #region Constraint/Mapping
  unsafe public static IWizard typemap__GetWrapper(IntPtr nativePtr)
  {
    global::std.PublicBlock16B* pNativeInstance = (global::std.PublicBlock16B*)nativePtr;
    // If the first eight bytes are zero there is no native object, and null is returned without
    // touching the wrapper table.
    IWizard typemap__result = (*(long*)pNativeInstance != 0L) ? PrtRoot.Wizard___GetWrapper(global::bridge.WizardWrapperRoot.Get(), pNativeInstance) : null;
    return typemap__result;
  }

  unsafe public static IWizard typemap__Wrap(IntPtr nativePtr)
  {
    global::std.PublicBlock16B* pNativeInstance = (global::std.PublicBlock16B*)nativePtr;
    IWizard typemap__result = (*(long*)pNativeInstance != 0L) ? PrtRoot.Wizard___Wrap(global::bridge.WizardWrapperRoot.Get(), pNativeInstance) : null;
    return typemap__result;

  }

  unsafe public static void typemap__Unwrap(IWizard wrapper, IntPtr target)
  {
    // A non-Wizard implementation throws InvalidCastException here, and null does nothing.
    Wizard __wrap0 = (Galsafen.Part.Wizard)wrapper;
    if (__wrap0 != null)
    {
      Wizard this_0 = __wrap0;
      PrtRoot.Wizard___Reattach((global::std.PublicBlock16B*)target, this_0.m_spNativeInstance);
      this_0.bridge__PassIntoNativeCode();


    }
  }
  #endregion

  #endregion
  #region IWizard Implementation
  #region Observables

  virtual public IObservable<System.Collections.Generic.IReadOnlyList<IWizardStep>> WizardSteps
  {
    get
    {
      // Returns a new adapter on each read, and each one delegates subscription to the same
      // handler.
      return new bridge.ObservablePropertyAdapter<System.Collections.Generic.IReadOnlyList<IWizardStep>>(m_signalHandler.Subscribe);
    }
  }
  #endregion
  #endregion
  #region Internal Class Extension

  virtual protected void bridge__PassIntoNativeCode()
  {
    m_signalHandler.ConnectInstanceToRoot();




  }
  #endregion
  #region Interface Dispose Implementation

  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    DisposeNativeInstance();
  }



  public void Dispose()
  {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }
  #endregion


} // Wizard


} // Galsafen.Part
