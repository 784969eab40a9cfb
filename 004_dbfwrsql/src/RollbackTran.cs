/*
 * Rolls back the transaction on a client's connection through the remote service, running the call
 * on a delegate worker thread while Invoke waits up to m_nTimeout or until
 * WaitForCompletionOrUserAbort reports an abort. AsyncRollbackTran retries after a
 * CommunicationException, up to HandleWebException.Retries attempts, returns -1007 if all fail,
 * and rethrows a FaultException. Invoke skips the call and returns -1003 for a URL on the invalid
 * list, and returns -1002 after an abort, which also puts the URL on that list.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.ServiceModel;
using System.Net;
using dbapi.dnutil;
using LLDbRemoting;

namespace db.fw.rsql

{
	public class RollbackTran : CAsyncCallWithAbortDlg
	{
		private static Mutex mut = new Mutex();

		private IRemoteSqlService m_pServer;
		private string m_strServerURL;
		private int m_nTimeout = 2000;

		public RollbackTran(IRemoteSqlService pServer, string strServerURL, int nTimeOut)
		{
			m_pServer = pServer;
			m_strServerURL = strServerURL;
			m_nTimeout = nTimeOut;
		}

		public delegate int RollbackTranDelegate(int Client, int Connection);

		public int AsyncRollbackTran(int Client, int Connection)
		{
			DateTime dtInvoke = RemoteCallProfiler.Start();
			int res = -1000;
			if( m_pServer != null ) {
				int iRetryCounter = 0;
				// The loop runs at most HandleWebException.Retries times; a break after a
				// successful call ends it early with the server's result in res.
				for( int iRetryLoop=0; iRetryLoop<HandleWebException.Retries; iRetryLoop++ ) {
					try {
						res = m_pServer.RollbackTran(Client, Connection);
						//the RollbackTran was succesfull -> break loop
						break;
					}
					catch( FaultException ) {
						throw;
					}
					catch( CommunicationException ) {
						iRetryCounter++;
						Trace.WriteLine("Caught CommunicationException in AsyncRollbackTran => Retrying " + iRetryCounter + " of " + HandleWebException.Retries);
						Thread.Sleep(500);
					}
				}
				if( iRetryCounter == HandleWebException.Retries ) {
					//no retry was successfull -> set Service not available error code;
					res = -1007;
				}
				// Reached whenever m_pServer is set, including after all attempts failed, so
				// failed rounds are reported to TimeoutManager too.
				TimeoutManager.Instance.SetAnswerTimeForServer(m_strServerURL, dtInvoke);
			}
			SetCompleted();
			mut.WaitOne();
			InvalidURLList.Instance.RemoveInvalidURL(m_strServerURL);
			RemoteCallProfiler.Stop("RollbackTran", dtInvoke);
			mut.ReleaseMutex();

			return(res);
		}

		public int Invoke(int Client, int Connection)
		{
			int res = -1000;

			if (InvalidURLList.Instance.IsInvalidServerURL(m_strServerURL))
			{	// we know this already. really
				return -1003;
			}

			RollbackTranDelegate del = new RollbackTranDelegate(AsyncRollbackTran);
			IAsyncResult t = del.BeginInvoke(Client, Connection, null, null);
			bool bAborted = WaitForCompletionOrUserAbort(m_nTimeout, t);
			if(!bAborted) 
			{
				res = del.EndInvoke(t);
			} 
			else 
			{
				// user Aborted, stop waiting for execution end !!
				IsCompleted();	
				// Passes the call to EndAbandonedCall, whose lambda lets it end this delegate's
				// call after Invoke stops waiting.
				EndAbandonedCall(t, a => del.EndInvoke(a));

				res = -1002;	
				InvalidURLList.Instance.AddInvalidURL(m_strServerURL);
			}
			return res;
		}
	}
}
