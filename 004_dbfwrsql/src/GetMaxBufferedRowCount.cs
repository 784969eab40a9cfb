/*
 * Reads the maximum buffered row count for a client's query handle from the remote SQL service
 * into a ref UInt32, within a wait limit. Invoke returns -1003 for a URL on the invalid list;
 * otherwise it runs AsyncGetMaxBufferedRowCount on a pool thread and waits up to m_nTimeout. The
 * worker retries communication failures up to five times, records timing and clears the invalid
 * mark under a class-wide mutex. On an overrun Invoke returns -1002, marks the URL invalid and
 * registers a one-shot wait that ends the pending call when it completes.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.ServiceModel;
using System.Threading;
using dbapi.dnutil;

namespace db.fw.rsql
{
	public class GetMaxBufferedRowCount : CAsyncCallWithAbortDlg
	{
        private IRemoteSqlService m_pServer;
        private String m_strServerURL;
        private int m_nTimeout = 2000;

        public GetMaxBufferedRowCount(IRemoteSqlService pServer, string strServerURL, int nTimeOut)
		{
            m_pServer = pServer;
            m_strServerURL = strServerURL;
            m_nTimeout = nTimeOut;
		}
        /// <summary>
        /// Class-wide, so all instances take turns on the closing invalid-list and profiler steps.
        /// </summary>
        static Mutex mut = new Mutex();

        public int AsyncGetMaxBufferedRowCount(int Client, int QueryHandle, ref UInt32 uMaxBufferedRows)
        {
            DateTime dtStartTime = RemoteCallProfiler.Start();
            int ret = CDBAPIInteropConstants.LLDB_SRV_DATA_LOST;  //default value

            if (m_pServer != null)
            {
                int nCount = 0;

                // Five failing attempts include 2.5 s of sleep, so a shorter wait limit makes
                // Invoke report -1002 before this loop can yield -1007.
                for (int x = 0; x < 5; x++)
                {
                    try
                    {
                        ret = m_pServer.GetMaxBufferedRowCount(Client, QueryHandle, ref uMaxBufferedRows);
                    }
                    catch (FaultException)
                    {
                        // A server fault is not retried: it is rethrown here ahead of the
                        // CommunicationException handler it would otherwise match.
                        throw;
                    }
                    catch (CommunicationException)
                    {
                        nCount++;
                        //Simply retry
                        Trace.WriteLine("Caught CommunicationException in AsyncGetMaxBufferedRowCount => Retrying " + nCount + " of " + 5);
                        Thread.Sleep(500); //sleep 0.5 seconds

                        continue;
                    }
                    break;
                }

                //We gave up - invalid connection/ Int
                if (nCount == 5)
                {
                    ret = -1007;
                }

                TimeoutManager.Instance.SetAnswerTimeForServer(m_strServerURL, dtStartTime);
            }

            SetCompleted();    // no result expected

            mut.WaitOne();
            InvalidURLList.Instance.RemoveInvalidURL(m_strServerURL);
            RemoteCallProfiler.Stop("GetMaxBufferedRowCount", dtStartTime);
            mut.ReleaseMutex();

            return ret;
        }

        public delegate int GetMaxBufferedRowCountDelegate(int Client, int QueryHandle, ref UInt32 uMaxBufferedRows);

        public int Invoke(int Client, int QueryHandle, ref UInt32 uMaxBufferedRows)
        {
            int nRetVal = CDBAPIInteropConstants.LLDB_SRV_DATA_LOST;  //default value

            if (InvalidURLList.Instance.IsInvalidServerURL(m_strServerURL))
            {
                return -1003;
            }

            GetMaxBufferedRowCountDelegate methodToCall = new GetMaxBufferedRowCountDelegate(AsyncGetMaxBufferedRowCount);
            IAsyncResult handle = methodToCall.BeginInvoke(Client, QueryHandle, ref uMaxBufferedRows, null, null);

            // wait until completion or user abortion
            if(!WaitForCompletionOrUserAbort(m_nTimeout, handle))
            {
                // uMaxBufferedRows reaches the caller only through this EndInvoke; on the other
                // branch it stays as passed.
                nRetVal = methodToCall.EndInvoke(ref uMaxBufferedRows, handle);
            }
            else
            {
                // only on timeout!
                IsCompleted();
                nRetVal = -1002;
                InvalidURLList.Instance.AddInvalidURL(m_strServerURL);
                // With Timeout.Infinite and executeOnlyOnce set, the callback runs once when the
                // call's wait handle signals, so timedOut is always false.
                ThreadPool.RegisterWaitForSingleObject(handle.AsyncWaitHandle, (state, timedOut) =>
                {
                    // A fresh local receives the late row count because a lambda cannot capture
                    // the ref parameter; the value is discarded.
                    UInt32 uIgnored = 0;
                    try
                    {
                        methodToCall.EndInvoke(ref uIgnored, handle);
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine("GetMaxBufferedRowCount completed after timeout with exception: " + e.Message);
                    }
                    // Closed after EndInvoke, on the success path and the exception path alike.
                    handle.AsyncWaitHandle.Close();
                }, null, Timeout.Infinite, true);
            }

            return nRetVal;
        }
    }
}
