/*
 * Links the native wizard-steps signal to managed observers. WizardStepsLink keeps the delegates
 * handed to native code and the native link pointer, and destroys the link on dispose. Its Binder
 * converts a native exception_ptr to a managed Exception for an error callback.
 * WizardStepsObserverLink's Binder forwards completion and errors to an IObserver of step lists.
 * Its OnNextDelegate receives the observer together with a pointer to the native steps block to
 * convert.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using bridge.u;

namespace bridge {
#pragma warning disable 1591
internal class WizardStepsLink : System.IDisposable
{

  /// <summary>
  /// Fields hold these delegates so they stay reachable for as long as the link object does.
  /// </summary>
  public bridge.u.CommonSignalLinkHelper.NativeErrorDelegate m_errorDeleg;
  public WizardStepsLink.CompleteDelegate m_compDeleg;
  public bridge.u.WizardStepsSignal.Delegate m_delegate;
  unsafe public bridge.u.WizardStepsNativeLink* m_nativeLink;
  // Construction and Cleanup

  unsafe void DisposeNativeInstance()
  {
    PrtRoot.WizardStepsSignal___Destroy(m_nativeLink);
    // Zeroed after destroy so the field no longer holds the freed native link.
    m_nativeLink = (global::bridge.u.WizardStepsNativeLink*) 0;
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
      // Conversion happens first, so the error callback sees a managed Exception built from the
      // native pointer.
      System.Exception exception = PrtRoot.std_exceptions_converter_convert(eptr);
      errorFn(exception);
      System.GC.KeepAlive(this);
    }
  }

  public delegate void CompleteDelegate();

} // WizardStepsLink
internal class WizardStepsObserverLink : WizardStepsLink
{
  /// <summary>
  /// Step lists arrive through OnNextDelegate, which takes a pointer to the native vector rather
  /// than a value.
  /// </summary>
  private class Binder
  {
    private OnNextDelegate m_onNext;
    private System.IObserver<System.Collections.Generic.IReadOnlyList<Galsafen.Part.IWizardStep>> m_observer;

    public Binder(bridge.WizardStepsObserverLink.OnNextDelegate onNext, IObserver<System.Collections.Generic.IReadOnlyList<Galsafen.Part.IWizardStep>> observer)
    {
      m_onNext = onNext;
      m_observer = observer;
    }

    unsafe public void OnNext(global::std.NativeBlock24H* steps)
    {
      m_onNext(m_observer, steps);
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

  unsafe public WizardStepsObserverLink(IObserver<System.Collections.Generic.IReadOnlyList<Galsafen.Part.IWizardStep>> observer, std.Record64Slot18* provider, OnNextDelegate deleg)
  {
    Binder binder = new Binder(deleg, observer);
    m_delegate = binder.OnNext;
    m_compDeleg = binder.OnCompleted;
    m_errorDeleg = new WizardStepsLink.Binder(binder.OnError).OnError;
    m_nativeLink = PrtRoot.WizardStepsSignal___Create(provider, m_delegate, m_compDeleg, m_errorDeleg);
    System.GC.KeepAlive(this);
  }

  // Handles converting native events to the delegate
  unsafe public delegate void OnNextDelegate(IObserver<System.Collections.Generic.IReadOnlyList<Galsafen.Part.IWizardStep>> observer, global::std.NativeBlock24H* steps);
}


} // namespace bridge
