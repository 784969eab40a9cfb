/*
 * Fetches a block of query results from the remote service, starting at FirstRow, on a delegate
 * worker thread, while Invoke waits up to m_nTimeout or until WaitForCompletionOrUserAbort reports
 * an abort. The Results object travels by ref through the delegate and comes back only through
 * EndInvoke. A CommunicationException triggers up to HandleWebException.Retries attempts with
 * -1007 if all fail, and a FaultException is rethrown. Invoke returns -1003 for a URL already
 * marked invalid, and -1002 after an abort, when it also marks the URL.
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
	/// <summary>
	/// Puts the received data into the object Results.
	/// </summary>
	public class LoadQueryResults : CAsyncCallWithAbortDlg
	{
		private static Mutex mut = new Mutex();

		private IRemoteSqlService m_pServer;
		private string m_strServerURL;
		private int m_nTimeout = 2000;

		public LoadQueryResults(IRemoteSqlService pServer, string strServerURL, int nTimeOut)
		{
			m_pServer = pServer;
			m_strServerURL = strServerURL;
			m_nTimeout = nTimeOut;

		}

		public delegate int LoadQueryResultsDelegate(int Client, int QueryResult, ref object Results, int FirstRow);

		public int AsyncLoadQueryResults(int Client, int QueryResult, ref System.Object Results, int FirstRow)
		{
			DateTime dtInvoke = RemoteCallProfiler.Start();
			int res = -1000;
			if (m_pServer != null)
			{
				int iRetryCounter = 0;
				for(int iRetryLoop=0; iRetryLoop<HandleWebException.Retries; iRetryLoop++ ) {
					try
					{
						res = m_pServer.LoadQueryResults(Client, QueryResult, ref Results, FirstRow);
						//the LoadQueryResults was succesfull -> break loop
						break;
					}
					catch( FaultException ) {
						throw;
					}
					catch( CommunicationException ) {
						iRetryCounter++;
						Trace.WriteLine("Caught CommunicationException in AsyncLoadQueryResults => Retrying " + iRetryCounter + " of " + HandleWebException.Retries);
						Thread.Sleep(500);
					}
				}
				if( iRetryCounter == HandleWebException.Retries ) {
					//no retry was successfull -> set Service not available error code;
					res = -1007;
				}
				TimeoutManager.Instance.SetAnswerTimeForServer(m_strServerURL, dtInvoke);
			}
			SetCompleted();
			mut.WaitOne();
			InvalidURLList.Instance.RemoveInvalidURL(m_strServerURL);
			RemoteCallProfiler.Stop("LoadQueryResults", dtInvoke);
			mut.ReleaseMutex();

			return(res);
		}

		public int Invoke(int Client, int QueryResult, ref System.Object Results, int FirstRow)
		{
			int res = -1000;

			if (InvalidURLList.Instance.IsInvalidServerURL(m_strServerURL))
			{	// we know this already. really
				return -1003;
			}

			LoadQueryResultsDelegate del = new LoadQueryResultsDelegate(AsyncLoadQueryResults);
			IAsyncResult t = del.BeginInvoke(Client, QueryResult, ref Results, FirstRow, null, null);
			bool bAborted = WaitForCompletionOrUserAbort(m_nTimeout, t);
			if(!bAborted) 
			{
				// EndInvoke with ref copies the Results value produced on the worker back into the
				// caller's variable; BeginInvoke alone does not.
				res = del.EndInvoke(ref Results, t);
			} 
			else 
			{
				// user Aborted, stop waiting for execution end !!
				IsCompleted();	
				// Cleanup runs on the thread pool so Invoke returns -1002 at once; EndInvoke needs
				// a ref slot, so oIgnored receives the late Results, which the caller never sees.
				ThreadPool.QueueUserWorkItem(delegate(object state)
				{
					object oIgnored = null;
					try
					{
						del.EndInvoke(ref oIgnored, t);
					}
					catch (Exception)
					{
					}
					// Closes the wait handle once the abandoned call has been ended; exceptions
					// from EndInvoke are swallowed first so this step still runs.
					t.AsyncWaitHandle.Close();
				});

				res = -1002;	
				InvalidURLList.Instance.AddInvalidURL(m_strServerURL);
			}
			return res;
		}
	}
}
