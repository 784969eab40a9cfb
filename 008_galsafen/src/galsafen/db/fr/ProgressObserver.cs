/*
 * Holds the id and entry for one transfer's progress observer, and unregisters that id from the
 * shared progress manager when Unregister or Dispose is called.
 */
using System;

namespace galsafen.db.fr
{
  public class ProgressObserver : IProgressObserver, IDisposable
  {
    private Int32 m_id = 0;
    private RemoteFileTransfer.Method m_method;

    // whether upload or download
    private string m_entry; // file to be transferred or entry to observe

    public ProgressObserver(RemoteFileTransfer.Method method, string entry)
    {
      m_method = method;
      m_entry = entry;
    }

    /// <summary>
    /// Only the first nonzero id sticks: SetId(5) then SetId(7) keeps 5, while SetId(0) leaves the
    /// slot open for a later id.
    /// </summary>
    public void SetId(Int32 observerId) { if (m_id == 0) m_id = observerId; }

    public void Unregister()
    {
      RemoteFileTransfer.ProgressManager.UnregisterProgressObserver(m_id);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        RemoteFileTransfer.ProgressManager.UnregisterProgressObserver(m_id);
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
