/*
 * Fetches the list of database aliases from the remote SQL service into a ref string array within
 * a wait limit. Invoke rejects a URL on the invalid list with -1003; otherwise it runs
 * AsyncGetDatabasesList on a pool thread and waits up to m_nTimeout. The worker retries
 * CommunicationException up to five times, giving -1007 when all attempts fail, then records
 * timing and clears the URL's invalid mark. When the wait is overrun, Invoke returns -1002 with
 * the caller's array unchanged and leaves it to EndAbandonedCall to end the pending call.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.ServiceModel;
using System.Threading;
using dbapi.dnutil;

namespace db.fw.rsql
{
	public class GetDatabasesList : CAsyncCallWithAbortDlg
	{
        private IRemoteSqlService m_pServer;
        private String m_strServerURL;
        private int m_nTimeout = 2000;

        public GetDatabasesList(IRemoteSqlService pServer, string strServerURL, int nTimeOut)
		{
            m_pServer = pServer;
            m_strServerURL = strServerURL;
            m_nTimeout = nTimeOut;
		}

        static Mutex mut = new Mutex();

        public int AsyncGetDatabasesList(ref string[] arrDatabaseAliases)  
        {
            DateTime dtStartTime = RemoteCallProfiler.Start();
            int ret = CDBAPIInteropConstants.LLDB_SRV_DATA_LOST;  //default value

            if (m_pServer != null)
            {
                int nCount = 0;

                for (int x = 0; x < 5; x++)
                {
                    try
                    {
                        ret = m_pServer.GetDatabasesList(ref arrDatabaseAliases);
                    }
                    catch (FaultException)
                    {
                        // Caught ahead of CommunicationException, its WCF base class, so a server
                        // fault propagates at once instead of being retried.
                        throw;
                    }
                    catch (CommunicationException)
                    {
                        nCount++;
                        //Simply retry
                        Trace.WriteLine("Caught CommunicationException in AsyncGetDatabasesList => Retrying " + nCount + " of " + 5);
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

                // Skipped when there is no proxy, so only calls that went through the retry loop
                // report an answer time.
                TimeoutManager.Instance.SetAnswerTimeForServer(m_strServerURL, dtStartTime);
            }

            SetCompleted();    // no result expected

            mut.WaitOne();
            InvalidURLList.Instance.RemoveInvalidURL(m_strServerURL);
              RemoteCallProfiler.Stop("GetDatabasesList", dtStartTime);
            mut.ReleaseMutex();

            return ret;
        }


        public delegate int GetDatabasesListDelegate(ref string[] arrDatabaseAliases);

		public int Invoke(ref string[] arrDatabaseAliases)
		{
			int nRetVal = CDBAPIInteropConstants.LLDB_SRV_DATA_LOST;  //default value

            if (InvalidURLList.Instance.IsInvalidServerURL(m_strServerURL))
            {
                return -1003;
            }

            GetDatabasesListDelegate methodToCall = new GetDatabasesListDelegate(AsyncGetDatabasesList);
            IAsyncResult handle = methodToCall.BeginInvoke(ref arrDatabaseAliases, null, null);

			// wait until completion or user abortion
			if(!WaitForCompletionOrUserAbort(m_nTimeout, handle))
			{
				// Only here does the array filled by the worker replace the caller's reference.
				nRetVal = methodToCall.EndInvoke(ref arrDatabaseAliases, handle);
			}
			else
			{
				// only on timeout!
				IsCompleted();
				nRetVal = -1002;	
			    InvalidURLList.Instance.AddInvalidURL(m_strServerURL);
				// The late EndInvoke needs a ref target, and a lambda cannot capture the ref
				// parameter, so the late array lands in this captured local and is dropped.
				string[] arrIgnored = null;
				EndAbandonedCall(handle, a => methodToCall.EndInvoke(ref arrIgnored, a));
			}

			return nRetVal;
		}
	}
}
