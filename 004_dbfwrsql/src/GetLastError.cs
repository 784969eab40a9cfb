/*
 * Retrieves the last error code, group and message from the remote SQL service through ref
 * arguments, passing uFlags, within a wait limit. Invoke gives -1003 for a URL already on the
 * invalid list; otherwise it runs AsyncGetLastError on a pool thread and waits up to m_nTimeout.
 * The worker retries communication failures up to five times with half-second pauses and then
 * clears the invalid mark. On an overrun the pending call is handed to EndAbandonedCall, -1002 is
 * returned and the URL is marked invalid, with the caller's error values left as passed.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.ServiceModel;
using System.Threading;
using dbapi.dnutil;

namespace db.fw.rsql
{
	public class GetLastError : CAsyncCallWithAbortDlg
	{
        private IRemoteSqlService m_pServer;
        private String m_strServerURL;
        private int m_nTimeout = 2000;

        public GetLastError(IRemoteSqlService pServer, string strServerURL, int nTimeOut)
		{
            m_pServer = pServer;
            m_strServerURL = strServerURL;
            m_nTimeout = nTimeOut;
		}

        /// <summary>
        /// One mutex per class, shared by all GetLastError instances.
        /// </summary>
        static Mutex mut = new Mutex();

        public int AsyncGetLastError(ref int nErrCode, ref int nErrGroup, ref string strErrMsg, UInt32 uFlags)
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
                        ret = m_pServer.GetLastError(ref nErrCode, ref nErrGroup, ref strErrMsg, uFlags);
                    }
                    catch (FaultException)
                    {
                        // Rethrown without a retry: in WCF FaultException is a
                        // CommunicationException, which is why it is caught first.
                        throw;
                    }
                    catch (CommunicationException)
                    {
                        nCount++;
                        //Simply retry
                        Trace.WriteLine("Caught CommunicationException in AsyncGetLastError => Retrying " + nCount + " of " + 5);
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
            // The timing covers everything from the start, including retries and sleeps.
            RemoteCallProfiler.Stop("GetLastError", dtStartTime);
            mut.ReleaseMutex();

            return ret;
        }


        public delegate int GetLastErrorDelegate(ref int nErrCode, ref int nErrGroup, ref string strErrMsg, UInt32 uFlags);

        public int Invoke(ref int nErrCode, ref int nErrGroup, ref string strErrMsg, UInt32 uFlags)
		{
			int nRetVal = CDBAPIInteropConstants.LLDB_SRV_DATA_LOST;  //default value

            if (InvalidURLList.Instance.IsInvalidServerURL(m_strServerURL))
            {
                return -1003;
            }

            GetLastErrorDelegate methodToCall = new GetLastErrorDelegate(AsyncGetLastError);
            // uFlags is passed by value; the three ref values are copied to the worker and come
            // back only through EndInvoke.
            IAsyncResult handle = methodToCall.BeginInvoke(ref nErrCode, ref nErrGroup, ref strErrMsg, uFlags, null, null);

			// wait until completion or user abortion
			if(!WaitForCompletionOrUserAbort(m_nTimeout, handle))
			{
				nRetVal = methodToCall.EndInvoke(ref nErrCode, ref nErrGroup, ref strErrMsg, handle);
			}
			else
			{
				// only on timeout!
				IsCompleted();
				// Locals for the late EndInvoke to write into, since the lambda cannot capture the
				// ref parameters; their contents are discarded.
				int nLateCode = 0, nLateGroup = 0;
				string strLateMsg = null;
				EndAbandonedCall(handle, a => methodToCall.EndInvoke(ref nLateCode, ref nLateGroup, ref strLateMsg, a));
				nRetVal = -1002;	
			    InvalidURLList.Instance.AddInvalidURL(m_strServerURL);
			}

			return nRetVal;
		}
	}
}
