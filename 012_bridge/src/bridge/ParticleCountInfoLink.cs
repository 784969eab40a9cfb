/*
 * Links one native particle-count signal to managed code. ParticleCountInfoLink holds the
 * delegates handed to native code and the native link pointer, and destroys that link on dispose.
 * Its Binder turns a native exception_ptr into a managed Exception and passes it on.
 * ParticleCountInfoObserverLink adds a Binder that forwards values, completion and errors to an
 * IObserver, handing each native value to an OnNextDelegate that builds the managed one.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using bridge.v;

namespace bridge {
#pragma warning disable 1591
internal class ParticleCountInfoLink : System.IDisposable
{

  /// <summary>
  /// These delegates are kept as fields so they stay reachable for as long as the link object does.
  /// </summary>
  public bridge.v.CommonSignalLinkHelper.NativeErrorDelegate m_errorDeleg;
  public ParticleCountInfoLink.CompleteDelegate m_compDeleg;
  public bridge.v.ParticleCountInfoSignal.Delegate m_delegate;
  unsafe public bridge.v.ParticleCountInfoNativeLink* m_nativeLink;
  // Construction and Cleanup

  unsafe void DisposeNativeInstance()
  {
    PrtRoot.ParticleCountInfoSignal___Destroy(m_nativeLink);
    // Zeroed after destroy so the field no longer holds the freed native link.
    m_nativeLink = (global::bridge.v.ParticleCountInfoNativeLink*) 0;
    System.GC.KeepAlive(this);
  }

  // Interface Dispose Implementation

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

  // Binder for ErrorDelegate and native code interface
  // This code provides a strongly typed interface to the C# layer without all the noise of explicitly
  // creating the delegate marshalers in each case.
  public class Binder
  {
    public CommonSignalLinkHelper.ErrorDelegate errorFn_;
    public Binder(CommonSignalLinkHelper.ErrorDelegate errorFn)
    {
      errorFn_ = errorFn;

    }
    unsafe public void OnError( global::std.exception_ptr* eptr)
    {
      CommonSignalLinkHelper.ErrorDelegate errorFn = errorFn_;
      // The native exception is converted before the call, so errorFn receives a managed Exception
      // rather than the native pointer.
      System.Exception exception = PrtRoot.std_exceptions_converter_convert(eptr);
      errorFn(exception);
      System.GC.KeepAlive(this);
    }
  }

  public delegate void CompleteDelegate();

} // ParticleCountInfoLink
internal class ParticleCountInfoObserverLink : ParticleCountInfoLink
{
  private class Binder
  {
    private OnNextDelegate m_onNext;
    private System.IObserver<Galsafen.Part.IParticleCountInfo> m_observer;

    public Binder(bridge.ParticleCountInfoObserverLink.OnNextDelegate onNext, IObserver<Galsafen.Part.IParticleCountInfo> observer)
    {
      m_onNext = onNext;
      m_observer = observer;
    }

    public void OnNext(part.ParticleCountInfo param)
    {
      // Converting the native value is left to m_onNext, which also receives the observer to
      // notify.
      m_onNext(m_observer, param);
    }

    public void OnCompleted()
    {
      m_observer.OnCompleted();
    }

    public void OnError(System.Exception exc)
    {
      m_observer.OnError(exc);
    }
  }

#pragma warning restore 1591

  unsafe public ParticleCountInfoObserverLink(IObserver<Galsafen.Part.IParticleCountInfo> observer, std.Record64Slot17* provider, OnNextDelegate deleg)
  {
    Binder binder = new Binder(deleg, observer);
    m_delegate = binder.OnNext;
    m_compDeleg = binder.OnCompleted;
    m_errorDeleg = new ParticleCountInfoLink.Binder(binder.OnError).OnError;
    m_nativeLink = PrtRoot.ParticleCountInfoSignal___Create(provider, m_delegate, m_compDeleg, m_errorDeleg);
    System.GC.KeepAlive(this);
  }

  // Handles converting native events to the delegate
  public delegate void OnNextDelegate(IObserver<Galsafen.Part.IParticleCountInfo> observer, part.ParticleCountInfo value);
}


} // namespace bridge
