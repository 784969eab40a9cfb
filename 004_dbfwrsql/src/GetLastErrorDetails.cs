/*
 * Fetches detailed last-error information (code, group and message) from the remote SQL service
 * through ref arguments, under two flag words, within a wait limit. Invoke returns -1003 for a URL
 * on the invalid list; otherwise it runs AsyncGetLastErrorDetails on a pool thread and waits up to
 * m_nTimeout. The worker retries CommunicationException up to five times, records timing and
 * clears the invalid mark. On an overrun Invoke returns -1002, marks the URL invalid, and queues a
 * work item that ends the pending call and traces any failure.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.ServiceModel;
using System.Threading;
using dbapi.dnutil;

namespace db.fw.rsql
{
	public class GetLastErrorDetails : CAsyncCallWithAbortDlg
	{
        private IRemoteSqlService m_pServer;
        private String m_strServerURL;
        private int m_nTimeout = 2000;

        public GetLastErrorDetails(IRemoteSqlService pServer, string strServerURL, int nTimeOut)
		{
            m_pServer = pServer;
            m_strServerURL = strServerURL;
            m_nTimeout = nTimeOut;
		}

        /// <summary>
        /// Static, so concurrent GetLastErrorDetails calls, including late ones, run the closing
        /// bookkeeping one at a time.
        /// </summary>
        static Mutex mut = new Mutex();

        public int AsyncGetLastErrorDetails(UInt32 uFlags, ref int nErrCode, ref int nErrGroup, ref string strErrMsg, UInt32 uMsgFlags)
        {
            DateTime dtStartTime = RemoteCallProfiler.Start();
            int ret = CDBAPIInteropConstants.LLDB_SRV_DATA_LOST;  //default value

            // A null proxy skips both the request and the answer-time record, and ret keeps its
            // default.
            if (m_pServer != null)
            {
                int nCount = 0;

                for (int x = 0; x < 5; x++)
                {
                    try
                    {
                        ret = m_pServer.GetLastErrorDetails(uFlags, ref nErrCode, ref nErrGroup, ref strErrMsg, uMsgFlags);
                    }
                    catch (FaultException)
                    {
                        // Caught ahead of CommunicationException, its WCF base class, so server
                        // faults propagate at once.
                        throw;
                    }
                    catch (CommunicationException)
                    {
                        nCount++;
                        //Simply retry
                        Trace.WriteLine("Caught CommunicationException in AsyncGetLastErrorDetails => Retrying " + nCount + " of " + 5);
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
            // This also runs for calls that Invoke already abandoned, clearing the mark Invoke set
            // when they finally end.
            InvalidURLList.Instance.RemoveInvalidURL(m_strServerURL);
              RemoteCallProfiler.Stop("GetLastErrorDetails", dtStartTime);
            mut.ReleaseMutex();

            return ret;
        }


        public delegate int GetLastErrorDetailsDelegate(UInt32 uFlags,ref int nErrCode, ref int nErrGroup, ref string strErrMsg, UInt32 uMsgFlags);

        public int Invoke(UInt32 uFlags,ref int nErrCode, ref int nErrGroup, ref string strErrMsg, UInt32 uMsgFlags)
		{
			int nRetVal = CDBAPIInteropConstants.LLDB_SRV_DATA_LOST;  //default value

            if (InvalidURLList.Instance.IsInvalidServerURL(m_strServerURL))
            {
                return -1003;
            }

            GetLastErrorDetailsDelegate methodToCall = new GetLastErrorDetailsDelegate(AsyncGetLastErrorDetails);
            IAsyncResult handle = methodToCall.BeginInvoke(uFlags, ref nErrCode, ref nErrGroup, ref strErrMsg, uMsgFlags, null, null);

			// wait until completion or user abortion
			if(!WaitForCompletionOrUserAbort(m_nTimeout, handle))
			{
				// The error values set by the server reach the caller's variables only through
				// this EndInvoke.
				nRetVal = methodToCall.EndInvoke(ref nErrCode, ref nErrGroup, ref strErrMsg, handle);
			}
			else
			{
				// only on timeout!
				IsCompleted();
				nRetVal = -1002;	
			    InvalidURLList.Instance.AddInvalidURL(m_strServerURL);
			    // The work item waits in EndInvoke on a pool thread until the abandoned call ends;
			    // its locals take the late outputs, which nothing reads.
			    ThreadPool.QueueUserWorkItem(delegate
			    {
			        int nLateErrCode = 0, nLateErrGroup = 0;
			        string strLateErrMsg = null;
			        try
			        {
			            methodToCall.EndInvoke(ref nLateErrCode, ref nLateErrGroup, ref strLateErrMsg, handle);
			        }
			        catch (Exception ex)
			        {
			            Trace.WriteLine("Late GetLastErrorDetails call failed: " + ex.Message);
			        }
			        // Reached on both outcomes because the catch does not rethrow.
			        handle.AsyncWaitHandle.Close();
			    });
			}

			return nRetVal;
		}
	}
}
