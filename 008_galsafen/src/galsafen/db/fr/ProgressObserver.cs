/*
 * Holds the id and entry for one transfer's progress observer: it registers itself with the shared
 * progress manager when created, keeps the progress last reported, and unregisters that id when
 * Unregister or Dispose is called.
 */
using System;

namespace galsafen.db.fr
{
  public class ProgressObserver : IProgressObserver, IDisposable
  {
    private Int64 m_id = 0;
    private RemoteFileTransfer.Method m_method;

    // whether upload or download
    private string m_entry; // file to be transferred or entry to observe

    public ProgressObserver(RemoteFileTransfer.Method method, string entry)
    {
      m_method = method;
      m_entry = entry;
      SetId(RemoteFileTransfer.ProgressManager.RegisterProgressObserver(method, entry, this));
    }

    /// <summary>
    /// The bytes transferred and the bytes to transfer, as last reported.
    /// </summary>
    public Int64 Current { get; private set; }

    public Int64 Total { get; private set; }

    public void OnProgressReported(Int64 current, Int64 total)
    {
      Current = current;
      Total = total;
    }

    /// <summary>
    /// Only the first nonzero id sticks: SetId(5) then SetId(7) keeps 5, while SetId(0) leaves the
    /// slot open for a later id.
    /// </summary>
    public void SetId(Int64 observerId) { if (m_id == 0) m_id = observerId; }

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
