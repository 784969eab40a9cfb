/*
 * Wraps one native wizard step. The constructor creates the owned native instance from a given
 * pointer, Dispose destroys it, and the static typemap methods find, create or reattach wrappers
 * through the wizard step wrapper table. Unlike the wizard and result manager wrappers, it has no
 * signal handler, so passing it into native code does nothing beyond the reattach.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Galsafen.Part {
#pragma warning disable 1591
public class WizardStep : IWizardStep, System.IDisposable
{
  #region Internal State

  unsafe private global::std.PublicBlock16C* m_spNativeInstance;

#pragma warning restore 1591

  #endregion

  #region Delegates

  #endregion

  #region Construction and Cleanup

  unsafe public WizardStep(global::std.PublicBlock16C* nativeInstance)
  {
    m_spNativeInstance = PrtRoot.WizardStep__Create(nativeInstance);
    System.GC.KeepAlive(this);
  }



  unsafe private void DisposeNativeInstance()
  {
    PrtRoot.WizardStep__Destroy(m_spNativeInstance);
    m_spNativeInstance = (global::std.PublicBlock16C*)0;
    GC.KeepAlive(this);
  }

  #endregion

  #region Type Constraint/Mapping Support

  #region Constraint/Mapping
  unsafe public static IWizardStep typemap__GetWrapper(IntPtr nativePtr)
  {
    global::std.PublicBlock16C* pNativeInstance = (global::std.PublicBlock16C*)nativePtr;
    // Tests the first eight bytes as a long; zero gives null and skips the lookup in the wrapper
    // table.
    IWizardStep typemap__result = (*(long*)pNativeInstance != 0L) ? PrtRoot.WizardStep___GetWrapper(global::bridge.WizardStepWrapperRoot.Get(), pNativeInstance) : null;
    return typemap__result;
  }

  unsafe public static IWizardStep typemap__Wrap(IntPtr nativePtr)
  {
    global::std.PublicBlock16C* pNativeInstance = (global::std.PublicBlock16C*)nativePtr;
    IWizardStep typemap__result = (*(long*)pNativeInstance != 0L) ? PrtRoot.WizardStep___Wrap(global::bridge.WizardStepWrapperRoot.Get(), pNativeInstance) : null;
    return typemap__result;

  }

  unsafe public static void typemap__Unwrap(IWizardStep wrapper, IntPtr target)
  {
    // This is an explicit cast: other IWizardStep classes throw InvalidCastException, and null
    // leaves target untouched.
    WizardStep __wrap0 = (Galsafen.Part.WizardStep)wrapper;
    if (__wrap0 != null)
    {
      WizardStep this_0 = __wrap0;
      PrtRoot.WizardStep___Reattach((global::std.PublicBlock16C*)target, this_0.m_spNativeInstance);
      this_0.bridge__PassIntoNativeCode();

    }
  }
  #endregion

  #endregion
  #region Internal Class Extension

  /// <summary>
  /// The body is empty, so a reattach only moves the native instance. Because the method is
  /// protected virtual, subclasses may override it to run after each reattach in typemap__Unwrap.
  /// </summary>
  virtual protected void bridge__PassIntoNativeCode()
  {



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


} // WizardStep


} // Galsafen.Part
