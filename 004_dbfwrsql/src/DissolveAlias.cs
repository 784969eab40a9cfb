/*
 * Resolves an alias through the remote SQL service into a database name, location and DBMS type,
 * returned through ref parameters, within a wait limit. Invoke rejects a URL already on the
 * invalid list with -1003, then runs AsyncDissolveAlias on a pool thread and waits up to
 * m_nTimeout. The worker retries communication failures up to five times. When it finishes it
 * records timing and clears the URL's invalid mark under a class-wide mutex. On an overrun Invoke
 * returns -1002 with the caller's ref values untouched and ends the pending call when its wait
 * handle signals.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.ServiceModel;
using System.Threading;
using dbapi.dnutil;

namespace db.fw.rsql
{
	public class DissolveAlias : CAsyncCallWithAbortDlg
	{
        private IRemoteSqlService m_pServer;
        private String m_strServerURL;
        private int m_nTimeout = 2000;

        public DissolveAlias(IRemoteSqlService pServer, string strServerURL, int nTimeOut)
		{
            m_pServer = pServer;
            m_strServerURL = strServerURL;
            m_nTimeout = nTimeOut;
		}

        static Mutex mut = new Mutex();

        public int AsyncDissolveAlias(string strAlias,
                                               ref string strDatabaseName, 
                                               ref string strDatabaseLocation, 
                                               ref int nDBMSType)
        {
            DateTime dtStartTime = RemoteCallProfiler.Start();
            int ret = CDBAPIInteropConstants.LLDB_SRV_DATA_LOST;  //default value

            // With no proxy nothing is sent and the default status is returned, yet the call is
            // still flagged complete and the URL mark cleared.
            if (m_pServer != null)
            {
                int nCount = 0;

                for (int x = 0; x < 5; x++)
                {
                    try
                    {
                        ret = m_pServer.DissolveAlias(strAlias, ref strDatabaseName, ref strDatabaseLocation, ref nDBMSType);
                    }
                    catch (FaultException)
                    {
                        // Rethrown without a retry because FaultException is a
                        // CommunicationException subtype, caught here before its base class.
                        throw;
                    }
                    catch (CommunicationException)
                    {
                        nCount++;
                        //Simply retry
                        Trace.WriteLine("Caught CommunicationException in AsyncDissolveAlias => Retrying " + nCount + " of " + 5);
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
            RemoteCallProfiler.Stop("RemoteDissolveAlias", dtStartTime);
            mut.ReleaseMutex();

            return ret;
        }


        public delegate int DissolveAliasDelegate(string strAlias, ref string strDatabaseName, ref string strDatabaseLocation, ref int nDBMSType);

		public int Invoke(string strAlias, ref  string strDatabaseName, ref string strDatabaseLocation, ref int nDBMSType)
		{
			int nRetVal = CDBAPIInteropConstants.LLDB_SRV_DATA_LOST;  //default value

            if (InvalidURLList.Instance.IsInvalidServerURL(m_strServerURL))
            {
                return -1003;
            }

            DissolveAliasDelegate methodToCall = new DissolveAliasDelegate(AsyncDissolveAlias);
            // The ref arguments are handed over as copies; the worker's outputs reach the caller's
            // variables only through the EndInvoke below.
            IAsyncResult handle = methodToCall.BeginInvoke(strAlias, ref strDatabaseName, ref strDatabaseLocation, ref nDBMSType, null, null);

			// wait until completion or user abortion
			if(!WaitForCompletionOrUserAbort(m_nTimeout, handle))
			{
                nRetVal = methodToCall.EndInvoke(ref strDatabaseName, ref strDatabaseLocation, ref nDBMSType, handle);	
			}
			else
			{
				// only on timeout!
				IsCompleted();
				nRetVal = -1002;
				InvalidURLList.Instance.AddInvalidURL(m_strServerURL);

				// end the pending call once it finishes
				string strNameLate = strDatabaseName, strLocationLate = strDatabaseLocation;
				// Anonymous methods cannot capture ref parameters, so the current values go into
				// locals that the late EndInvoke can write; those results are dropped.
				int nTypeLate = nDBMSType;
				// Runs the callback once on a pool thread when the call's wait handle signals.
				// With Timeout.Infinite it never fires for a timeout, and the returned
				// registration is not kept.
				ThreadPool.RegisterWaitForSingleObject(handle.AsyncWaitHandle, delegate
				{
					try { methodToCall.EndInvoke(ref strNameLate, ref strLocationLate, ref nTypeLate, handle); }
					catch (Exception) { }
					handle.AsyncWaitHandle.Close();
				}, null, Timeout.Infinite, true);
			}

			return nRetVal;
		}
	}
}
