/*
 * Keeps one static, lock-guarded table from entry name to cancellation source; each instance
 * registers a fresh source for its entry, reads its token, and removes it on Clear or Dispose,
 * while Source lets other code fetch it to cancel.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace galsafen.db.fr
{
  internal class Cancellation : IDisposable
  {
    private static Dictionary<string, CancellationTokenSource> tokenSources = new Dictionary<string, CancellationTokenSource>();
    private string m_entry;
    private CancellationTokenSource m_cts;

    public Cancellation(string entry)
    {
      m_entry = entry;
      CancellationTokenSource cts = new CancellationTokenSource();
      m_cts = cts;
      lock (tokenSources)
      {
        // Overwrites any source already stored for this entry, so the newest instance's source
        // wins.
        tokenSources[entry] = cts;
      }
    }

    public void Clear()
    {
      lock (tokenSources)
      {
        if (tokenSources.ContainsKey(m_entry) && tokenSources[m_entry] == m_cts)
          tokenSources.Remove(m_entry);
      }
    }

    public CancellationToken Token
    {
      get
      {
        lock (tokenSources)
        {
          // After Clear, falls back to a default token, which can never be cancelled.
          if (tokenSources.ContainsKey(m_entry))
            return tokenSources[m_entry].Token;
          else
            return new CancellationToken();
        }
      }
    }

    public static CancellationTokenSource Source(string entry)
    {
      lock (tokenSources)
      {
        if (tokenSources.ContainsKey(entry))
          return tokenSources[entry];
        else
          return null;
      }
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        Clear();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
