/*
 * Holds a native callback block and a WPF DispatcherTimer and tears both down together.
 * ActualCleanup stops and disposes the timer. Then, if the callback block is non-null, it passes
 * the block to Module1.cit before freeing its 64 bytes with Module1.delete. The Cleanup(object,
 * EventArgs) overload has the EventHandler signature and passes the callback block to Module1.cio.
 */
using System;
using NativeLayouts;
using System.Runtime;
using System.Runtime.InteropServices;
using msclr;

namespace bridge
{
    internal class IdleConnect : IDisposable
    {
        private unsafe NativeBlock64_13* m_callback;
        System.Windows.Threading.DispatcherTimer m_timer;

        private void Cleanup()
        {
            try
            {
                ActualCleanup();
            }
            finally
            {
            }
        }

        private unsafe void ActualCleanup()
        {
            try
            {
                // Stopping first means no further ticks are raised while the native block below is
                // being freed.
                if (m_timer != null)
                    m_timer.Stop();
                {
                    // The as-cast disposes the timer only if it implements IDisposable; otherwise
                    // this step is skipped.
                    System.IDisposable __dispose = m_timer as System.IDisposable;
                    if (__dispose != null)
                        __dispose.Dispose();
                }
                m_timer = null;
                {
                    NativeBlock64_13* __ptr = m_callback;
                    if (__ptr != null)
                    {
                        // Module1.cit is called on the block before its memory is released, and
                        // the 64-byte size passed to delete must match the size the block was
                        // allocated with.
                        global::Module1.cit((global::NativeLayouts.Block64Slot71*)__ptr);
                        global::Module1.delete((void*)__ptr, 64UL);
                    }
                }
                m_callback = null;
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        private unsafe void Cleanup(object sender, System.EventArgs args)
        {
            try
            {
                global::Module1.cio((global::NativeLayouts.Block64Slot71*)m_callback);
            }
            finally
            {
                GC.KeepAlive(this);
            }
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // Both branches go straight to ActualCleanup, so explicit disposal and the
            // non-disposing path do the same work.
            if (disposing)
            {
                ActualCleanup();
            }
            else
            {
                ActualCleanup();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
