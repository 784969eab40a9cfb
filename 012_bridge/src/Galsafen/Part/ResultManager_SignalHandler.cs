/*
 * Gives managed code an observable view of a native result manager's particle counts.
 * ResultManager wraps a native instance and reuses the signal handler that the bridge signal table
 * already holds for that instance, or makes a new one. Its ParticleCountInfo property hands the
 * handler's Subscribe to an ObservablePropertyAdapter. The handler keeps a set of observer
 * adapters and a link count under one lock object; it connects to the signal table only while
 * links exist and disconnects when the last adapter is removed. The static typemap methods move
 * between native pointers and wrappers, and Unwrap reattaches a wrapper and reconnects its
 * handler.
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
internal class ResultManager_SignalHandler : System.IDisposable
{

  #region Internal State

  unsafe private std.NativeBlock16E* m_instance;
  /// <summary>
  /// Count of active links. ConnectInstanceToRoot connects to the bridge only while it is above
  /// zero, and OnLinkRemoved disconnects when it drops back to zero.
  /// </summary>
  private uint m_links;
  /// <summary>
  /// Guards the adapter set so that removing an adapter and changing the link count happen as one
  /// step.
  /// </summary>
  private readonly Object m_signalSync;
  private System.Collections.Generic.HashSet<ParticleCountInfoObservableAdapter> m_ParticleCountInfoObserverAdapter;

#pragma warning restore 1591

  #endregion

  #region Delegates

  #endregion

  #region Construction and Cleanup

  unsafe public ResultManager_SignalHandler(global::std.PublicBlock16A* nativeInstance)
  {
    m_instance = PrtRoot.ResultManager_SignalHandler__Create(nativeInstance);
    m_links = 0;
    m_signalSync = new Object();
    m_ParticleCountInfoObserverAdapter = new System.Collections.Generic.HashSet<ParticleCountInfoObservableAdapter>();
    System.GC.KeepAlive(this);
  }




  unsafe private void DisposeNativeInstance()
  {
    PrtRoot.ResultManager_SignalHandler__Destroy(m_instance);
    m_instance = (std.NativeBlock16E*)0;
    GC.KeepAlive(this);
  }

  #endregion

  #region Communication
  //------------------------------------------------------------------------
  // Observable/Observer handling
  //------------------------------------------------------------------------

  unsafe public void ConnectInstanceToRoot()
  {
    // With no links there is nothing to deliver, so a handler without observers stays off the
    // bridge.
    using (var lck = new @lock(m_signalSync))
    {
      if( m_links > 0 )
      {
        PrtRoot.ResultManager_SignalHandler__ConnectToBridge(ResultManagerSignalRoot.Get(), m_instance, this);
      }
    }
    System.GC.KeepAlive(this);
  }




  [return: MarshalAs(UnmanagedType.U1)]
  unsafe public System.Boolean IsConnected()
  {
    // True as soon as one adapter is registered; m_links is not consulted.
    var bUseNewConnector = m_ParticleCountInfoObserverAdapter.Count > 0;
    return bUseNewConnector;

  }

  unsafe public IDisposable Subscribe(IObserver<IParticleCountInfo> observer)
  {
    ParticleCountInfoObservableAdapter adapter = new ParticleCountInfoObservableAdapter(observer, PrtRoot.ResultManager_SignalHandler__ParticleCountInfo(m_instance), OnParticleCountInfoNext);
    using (var lck = new @lock(m_signalSync))
    {
      // The first adapter raises the link count and connects the handler to the signal table.
      if (m_ParticleCountInfoObserverAdapter.Count == 0)
      {
        m_links += 1;
        ConnectInstanceToRoot();
      }
      m_ParticleCountInfoObserverAdapter.Add(adapter);
    }
    System.GC.KeepAlive(this);
    return new Unsubscriber(() => Unsubscribe(adapter));
  }

  unsafe void OnParticleCountInfoNext(IObserver<IParticleCountInfo> observer, part.ParticleCountInfo value)
  {
    // The wrapper copies the native record, so the value may go once this call returns.
    observer.OnNext(new ParticleCountInfo((System.IntPtr)(&value)));
    System.GC.KeepAlive(this);
  }

  void Unsubscribe(ParticleCountInfoObservableAdapter observableAdapter)
  {
    // Holds m_signalSync for the whole block, so the removal, the link bookkeeping and the
    // adapter's disposal are not interleaved with another unsubscribe.
    using (var lck = new @lock(m_signalSync))
    {
      bool bRemovedNewAdapter = m_ParticleCountInfoObserverAdapter.Remove(observableAdapter);
      // Only the removal that empties the set drops a link, and removing an adapter that was not
      // registered changes nothing. Example: with two adapters, the first unsubscribe leaves one
      // and keeps the connection; the second empties the set and calls OnLinkRemoved.
      if (bRemovedNewAdapter && m_ParticleCountInfoObserverAdapter.Count == 0 )
      {
        OnLinkRemoved();
      }
      // The adapter is disposed even when it was not in the set, which releases its native link;
      // null is skipped.
      if (observableAdapter != null)
      {
        observableAdapter.Dispose();
      }
    }
  }

  /// <summary>
  /// Ties one observer to a native signal provider through the base link class. It adds no members
  /// and serves as the element type of the handler's adapter set.
  /// </summary>
  class ParticleCountInfoObservableAdapter : ParticleCountInfoObserverLink
  {
    unsafe public ParticleCountInfoObservableAdapter(IObserver<IParticleCountInfo> observer, std.Record64Slot17* provider, bridge.ParticleCountInfoObserverLink.OnNextDelegate deleg) : base( observer, provider, deleg )
    {

    }

    
  }

  unsafe void OnLinkRemoved()
  {
    m_links -= 1;
    if( m_links == 0 )
    {
      // Disconnects only on the transition to zero, so the bridge connection stays up while other
      // links remain.
      PrtRoot.ResultManager_SignalHandler__DisconnectFromBridge(ResultManagerSignalRoot.Get(), m_instance);
    }
    System.GC.KeepAlive(this);
  }

  #endregion
  #region Interface Dispose Implementation

  [HandleProcessCorruptedStateExceptions]
  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    // Always releases the native handler, whatever the value of disposing; the adapter set is left
    // as it is.
    DisposeNativeInstance();
  }



  public void Dispose()
  {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }
  #endregion

} // ResultManager_SignalHandler
//-----------------------------------------------------------------------------
// Interface Wrapper
//-----------------------------------------------------------------------------
public class ResultManager : IResultManager, System.IDisposable
{
  #region Internal State

  unsafe private global::std.PublicBlock16A* m_spNativeInstance;
  private ResultManager_SignalHandler m_signalHandler;

#pragma warning restore 1591

  #endregion

  #region Delegates

  #endregion

  #region Construction and Cleanup

  unsafe public ResultManager(global::std.PublicBlock16A* nativeInstance)
  {
    // Creates the native instance this wrapper owns from the given pointer.
    m_spNativeInstance = PrtRoot.ResultManager__Create(nativeInstance);
    global::bridge.ResultManagerSignalTable* bridgeInstance = global::bridge.ResultManagerSignalRoot.Get();
    // The lookup uses the caller's pointer, so wrappers of the same native object can share a
    // handler held by the signal table. A new handler is built from the owned instance only when
    // the lookup finds none.
    m_signalHandler = PrtRoot.ResultManager___GetSignalHandler(bridgeInstance, nativeInstance);
    if (m_signalHandler == null)
    {
      m_signalHandler = new ResultManager_SignalHandler(m_spNativeInstance);
    }
    System.GC.KeepAlive(this);
  }



  unsafe private void DisposeNativeInstance()
  {
    // Drops the handler reference without disposing it, because the handler may come from the
    // shared signal table.
    m_signalHandler = null;
    PrtRoot.ResultManager__Destroy(m_spNativeInstance);
    m_spNativeInstance = (global::std.PublicBlock16A*)0;
    GC.KeepAlive(this);
  }

  #endregion

  #region Type Constraint/Mapping Support

  #region Constraint/Mapping
  unsafe public static IResultManager typemap__GetWrapper(IntPtr nativePtr)
  {
    global::std.PublicBlock16A* pNativeInstance = (global::std.PublicBlock16A*)nativePtr;
    // Reads the first eight bytes of the native block as a long. Zero yields null without calling
    // into the wrapper root, so the block must be readable at that address.
    IResultManager typemap__result = (*(long*)pNativeInstance != 0L) ? PrtRoot.ResultManager___GetWrapper(global::bridge.ResultManagerWrapperRoot.Get(), pNativeInstance) : null;
    return typemap__result;
  }

  unsafe public static IResultManager typemap__Wrap(IntPtr nativePtr)
  {
    global::std.PublicBlock16A* pNativeInstance = (global::std.PublicBlock16A*)nativePtr;
    IResultManager typemap__result = (*(long*)pNativeInstance != 0L) ? PrtRoot.ResultManager___Wrap(global::bridge.ResultManagerWrapperRoot.Get(), pNativeInstance) : null;
    return typemap__result;

  }

  unsafe public static void typemap__Unwrap(IResultManager wrapper, IntPtr target)
  {
    // This is an explicit cast: a non-null IResultManager of another class throws
    // InvalidCastException, and null makes the call a no-op.
    ResultManager __wrap0 = (Galsafen.Part.ResultManager)wrapper;
    if (__wrap0 != null)
    {
      ResultManager this_0 = __wrap0;
      // Attaches the wrapper's owned native instance to target, then asks the handler to reconnect
      // to the signal root if it has links.
      PrtRoot.ResultManager___Reattach((global::std.PublicBlock16A*)target, this_0.m_spNativeInstance);
      this_0.bridge__PassIntoNativeCode();


    }
  }
  #endregion

  #endregion
  #region IResultManager Implementation
  #region Observables

  virtual public IObservable<IParticleCountInfo> ParticleCountInfo
  {
    get
    {
      // Each read returns a new adapter bound to the handler's Subscribe, so all subscriptions
      // land on the one handler.
      return new bridge.ObservablePropertyAdapter<IParticleCountInfo>(m_signalHandler.Subscribe);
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


} // ResultManager


} // Galsafen.Part
