/*
 * Fetches the server version as a string through a ref argument, for a client and connection, from
 * the remote SQL service within a wait limit. Invoke returns -1003 for a URL on the invalid list;
 * otherwise it runs AsyncGetServerVersionString on a pool thread and waits up to m_nTimeout. The
 * worker makes up to five attempts, pausing 0.5 s after each CommunicationException, then records
 * timing and clears the invalid mark. On an overrun Invoke returns -1002, leaves strVersion as
 * passed, marks the URL invalid and queues a work item that ends the pending call.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.ServiceModel;
using System.Threading;
using dbapi.dnutil;

namespace db.fw.rsql
{
    public class GetServerVersionString : CAsyncCallWithAbortDlg
    {
        private IRemoteSqlService m_pServer;
        private String m_strServerURL;
        private int m_nTimeout = 2000;

        public GetServerVersionString(IRemoteSqlService pServer, string strServerURL, int nTimeOut)
        {
            m_pServer = pServer;
            m_strServerURL = strServerURL;
            m_nTimeout = nTimeOut;
        }

        /// <summary>
        /// One unnamed mutex for the class, shared by every instance.
        /// </summary>
        static Mutex mut = new Mutex();

        public int AsyncGetServerVersionString(int Client, int Connection, ref string strVersion)
        {
            DateTime dtStartTime = RemoteCallProfiler.Start();
            int ret = CDBAPIInteropConstants.LLDB_SRV_DATA_LOST;  //default value

            if (m_pServer != null)
            {
                int nCount = 0;

                // Example: three CommunicationExceptions and then a success give nCount 3, so the
                // server's status stands; only five failures turn it into -1007.
                for (int x = 0; x < 5; x++)
                {
                    try
                    {
                        ret = m_pServer.GetServerVersionString(Client, Connection, ref strVersion);
                    }
                    catch (FaultException)
                    {
                        // Caught before the CommunicationException handler, which would otherwise
                        // match it as a subclass and retry it.
                        throw;
                    }
                    catch (CommunicationException)
                    {
                        nCount++;
                        //Simply retry
                        Trace.WriteLine("Caught CommunicationException in AsyncGetServerVersionString => Retrying " + nCount + " of " + 5);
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

            // Skipped if a FaultException is rethrown above.
            SetCompleted();    // no result expected

            mut.WaitOne();
            InvalidURLList.Instance.RemoveInvalidURL(m_strServerURL);
            RemoteCallProfiler.Stop("GetServerVersionString", dtStartTime);
            mut.ReleaseMutex();

            return ret;
        }

        public delegate int GetServerVersionStringDelegate(int Client, int Connection, ref string strVersion);

        public int Invoke(int Client, int Connection, ref string strVersion)
        {
            int nRetVal = CDBAPIInteropConstants.LLDB_SRV_DATA_LOST;  //default value

            if (InvalidURLList.Instance.IsInvalidServerURL(m_strServerURL))
            {
                return -1003;
            }

            GetServerVersionStringDelegate methodToCall = new GetServerVersionStringDelegate(AsyncGetServerVersionString);
            // strVersion is copied to the worker; its server-set value returns to the caller only
            // through EndInvoke.
            IAsyncResult handle = methodToCall.BeginInvoke(Client, Connection, ref strVersion, null, null);

            // wait until completion or user abortion
            if (!WaitForCompletionOrUserAbort(m_nTimeout, handle))
            {
                nRetVal = methodToCall.EndInvoke(ref strVersion, handle);
            }
            else
            {
                // only on timeout!
                IsCompleted();
                nRetVal = -1002;
                InvalidURLList.Instance.AddInvalidURL(m_strServerURL);
                // The work item blocks a pool thread in EndInvoke until the abandoned call ends;
                // strLate absorbs the late string, and a failure is traced rather than thrown.
                ThreadPool.QueueUserWorkItem(delegate(object state)
                {
                    string strLate = null;
                    try
                    {
                        methodToCall.EndInvoke(ref strLate, handle);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine("Late GetServerVersionString call failed: " + ex.Message);
                    }
                    handle.AsyncWaitHandle.Close();
                });
            }

            return nRetVal;
        }
    }
}
