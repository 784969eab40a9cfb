// Stand-in for msclr::lock of the C++/CLI support library: a scoped Monitor lock, taken when it is
// created and released when it is disposed.
using System;
using System.Threading;

namespace msclr
{
    public sealed class @lock : IDisposable
    {
        private readonly object m_object;
        private bool m_locked;

        public @lock(object obj)
        {
            m_object = obj;
            Monitor.Enter(m_object);
            m_locked = true;
        }

        public void Dispose()
        {
            if (m_locked)
            {
                m_locked = false;
                Monitor.Exit(m_object);
            }
        }
    }
}
