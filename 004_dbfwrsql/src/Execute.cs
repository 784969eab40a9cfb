/*
 * Runs one or more SQL command texts for a client connection on the remote SQL service within a
 * wait limit. Parameters go in, and parameter and result byte buffers come back, through ref
 * arguments. Invoke turns away URLs on the shared invalid list with -1003, starts AsyncExecute on
 * a pool thread and waits up to m_nTimeout. The worker sends the request, retries
 * CommunicationException up to five times, then records timing and clears the invalid mark under a
 * class-wide mutex. An overrun yields -1002, marks the URL invalid and leaves the buffers as the
 * caller passed them, while a pool callback ends the call later.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.ServiceModel;
using System.Threading;
using dbapi.dnutil;

namespace db.fw.rsql
{
	
    public class Execute : CAsyncCallWithAbortDlg
    {
        private IRemoteSqlService m_pServer;
        private String m_strServerURL;
        private int m_nTimeout = 2000;

        public Execute(IRemoteSqlService pServer, string strServerURL, int nTimeOut)
        {
            m_pServer = pServer;
            m_strServerURL = strServerURL;
            m_nTimeout = nTimeOut;
        }

        /// <summary>
        /// Static and unnamed: it orders the cleanup steps of concurrent Execute calls, including
        /// abandoned ones still finishing in the background.
        /// </summary>
        static Mutex mut = new Mutex();

        public int AsyncExecute(int Client,
                                        int Connection,
                                        string[] SqlCommandTexts,
                                        int SqlCommandType,
                                        int SqlCommandSubType,
                                        int QueryResult,
                                        ref object ParamsIn,
                                        ref byte[] ParamsOut,
                                        ref byte[] Results)
        {

            DateTime dtStartTime = RemoteCallProfiler.Start();
            // Unlike Invoke, this default is -1000, and it is what comes back when there is no
            // proxy.
            int ret = -1000;  //default value

            if(m_pServer != null)
            {
                int nCount = 0;

                // Each retry resends the same command texts and parameters; after five
                // CommunicationExceptions about 2.5 s has gone to sleeping alone.
                for(int x=0; x<5; x++)
                {
                    try
                    {
                        ret = m_pServer.Execute(Client,
                            Connection,
                            SqlCommandTexts,
                            SqlCommandType,
                            SqlCommandSubType,
                            QueryResult,
                            ref ParamsIn,
                            ref ParamsOut,
                            ref Results);

                    }
                    catch (FaultException)
                    {
                        // FaultException is a CommunicationException subtype in WCF, so catching
                        // it first keeps server faults from being retried; the rethrow bypasses
                        // SetCompleted and the cleanup below.
                        throw;
                    }
                    catch (CommunicationException)
                    {
                        nCount++;
                        //Simply retry
                        Trace.WriteLine("Caught CommunicationException in AsynExecute => Retrying " + nCount + " of " + 5);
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

                TimeoutManager.Instance.SetAnswerTimeForServer(m_strServerURL,dtStartTime);
            }

            SetCompleted();    // no result expected

            mut.WaitOne();
            // Even a call that Invoke gave up on clears the mark here once it ends, so the URL is
            // tried again afterwards.
            InvalidURLList.Instance.RemoveInvalidURL(m_strServerURL);
            RemoteCallProfiler.Stop("RemoteExecute", dtStartTime);
            mut.ReleaseMutex();

            return ret;
        }

        public delegate int ExecuteDelegate(int Client,
                                                int Connection,
                                                string[] SqlCommandTexts,
                                                int SqlCommandType,
                                                int SqlCommandSubType,
                                                int QueryResult,
                                                ref object ParamsIn,
                                                ref byte[] ParamsOut,
                                                ref byte[] Results);

        public int Invoke(int Client,
                              int Connection,
                              string[] SqlCommandTexts,
                              int SqlCommandType,
                              int SqlCommandSubType,
                              int QueryResult,
                              ref object ParamsIn,
                              ref byte[] ParamsOut,
                              ref byte[] Results)
		{
			int nRetVal = CDBAPIInteropConstants.LLDB_SRV_DATA_LOST;  //default value

            if (InvalidURLList.Instance.IsInvalidServerURL(m_strServerURL))
            {
                return -1003;
            }

            ExecuteDelegate methodToCall = new ExecuteDelegate(AsyncExecute);
            IAsyncResult handle = methodToCall.BeginInvoke(Client,
                Connection,
                SqlCommandTexts,
                SqlCommandType,
                SqlCommandSubType,
                QueryResult,
                ref ParamsIn,
                ref ParamsOut,
                ref Results, null, null);


			// wait until completion or user abortion
			if(!WaitForCompletionOrUserAbort(m_nTimeout, handle))
			{
				// ParamsIn is ref as well, so a replacement object from the server also reaches
				// the caller; a rethrown fault surfaces here.
				nRetVal = methodToCall.EndInvoke(ref ParamsIn, ref ParamsOut, ref Results, handle);
			}
			else
			{
				// only on timeout!
				IsCompleted();
				nRetVal = -1002;
				InvalidURLList.Instance.AddInvalidURL(m_strServerURL);
				// The callback runs once on a pool thread when the abandoned call completes; its
				// own locals absorb the late outputs, and any exception is swallowed.
				ThreadPool.RegisterWaitForSingleObject(handle.AsyncWaitHandle, delegate(object state, bool timedOut)
				{
					object lateParamsIn = null;
					byte[] lateParamsOut = null;
					byte[] lateResults = null;
					try
					{
						methodToCall.EndInvoke(ref lateParamsIn, ref lateParamsOut, ref lateResults, handle);
					}
					catch (Exception)
					{
					}
				}, null, Timeout.Infinite, true);
			}

			return nRetVal;
		}
	}
}
