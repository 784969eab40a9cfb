/*
 * Owns a native idle callback and a WPF DispatcherTimer. Cleanup invokes the native callback each
 * time it is raised, and Dispose stops and releases the timer before it cleans up and deletes the
 * native callback.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace bridge {
internal class IdleConnect : System.IDisposable
{

  unsafe private std.Record64Slot16* m_callback;
  System.Windows.Threading.DispatcherTimer m_timer;
  // Construction and Cleanup

  unsafe void DisposeNativeInstance()
  {
    if(m_timer != null)
      m_timer.Stop();
    if(m_timer is IDisposable)
    {
      (m_timer as IDisposable).Dispose();
    }
    m_timer = null;
    var connect = m_callback;
    if( connect != null )
    {
      // Cleanup must run before delete, which frees the callback; m_callback is then set to null.
      PrtRoot.std_idle_connect_Cleanup(connect);
      PrtRoot.std_idle_connect_delete(connect);
    }
    m_callback = null;
    System.GC.KeepAlive(this);
  }


  unsafe void Cleanup(object sender, EventArgs args)
  {
    PrtRoot.idle_callback_invoke(m_callback);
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

}



} // namespace bridge
