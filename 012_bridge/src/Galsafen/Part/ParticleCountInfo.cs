/*
 * Wraps one native particle-count record for managed callers. The constructor passes the given
 * native pointer to PrtRoot to create the instance this wrapper owns, totalCount reads the count
 * straight from that memory, and Dispose destroys the instance through PrtRoot and zeroes the
 * pointer.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace Galsafen.Part {
#pragma warning disable 1591
public class ParticleCountInfo : IParticleCountInfo, System.IDisposable
{
  #region Internal State

  unsafe private part.ParticleCountInfo* m_pNativeInstance;

#pragma warning restore 1591

  #endregion

  #region Delegates

  #endregion

  #region Construction and Cleanup

  unsafe public ParticleCountInfo(System.IntPtr __instance)
  {
    m_pNativeInstance = PrtRoot.ParticleCountInfo__Create((part.ParticleCountInfo*)__instance);
    // The GC.KeepAlive calls throughout keep the wrapper reachable until each native call has
    // returned.
    GC.KeepAlive(this);
  }



  unsafe private void DisposeNativeInstance()
  {
    PrtRoot.ParticleCountInfo__Destroy(m_pNativeInstance);
    m_pNativeInstance = (part.ParticleCountInfo*)0;
    GC.KeepAlive(this);
  }

  #endregion

  #region IParticleCountInfo Implementation
  #region Properties

  unsafe public System.IntPtr gen__get_native_object()
  {
    return (System.IntPtr)m_pNativeInstance;
  }

  virtual unsafe public uint totalCount
  {
    get
    {
      global::part.ParticleCountInfo* pNative = (global::part.ParticleCountInfo*)m_pNativeInstance;
      // Reads the first four bytes at the native address as an int and reinterprets them as uint,
      // so the count must sit at offset zero of the native record.
      return (uint)(*(int*)pNative);
    }
  }

  #endregion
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


} // ParticleCountInfo


} // Galsafen.Part
