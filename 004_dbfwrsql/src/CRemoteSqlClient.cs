using System;
using System.IO;
using System.Net;
using System.Collections;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.ServiceModel.Channels;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading;
using dbapi.dnutil;

namespace db.fw.rsql
{
    [ComVisible(true)]
    [GuidAttribute("83B3C3AC-E252-41B4-A32B-BDBFC716CD18")]
    public class RemoteSqlClientInitialization : IRemoteSqlClientInitialization
    {
        public bool InitializeClient(ref string errorLogMessage, string applicationDataDirectory)
        {
            try
            {
                galsafen.fw.ConfigurationHelper.ApplicationDataDirectory = applicationDataDirectory;
            }
            catch (Exception ex)
            {
                errorLogMessage = string.Format("Database remote sql client initialization failed. Reason: {0}", ex.Message);
                return false;
            }
            return true;
        }
        public bool DeinitializeClient(ref string errorLogMessage)
        {
            return true;
        }
    }

	public sealed class InvalidURLList
	{
		/// hide internal array from the world
		private static System.Collections.ArrayList m_ConnectionArray = new System.Collections.ArrayList();
		// Needed for InvalidURLList
		private static bool m_bEnabled = false;
		private InvalidURLList()
		{
		}
		/// singleton
		private static volatile InvalidURLList instance;
		public static InvalidURLList Instance
		{
			get 
			{
				lock(typeof(InvalidURLList)) 
				{
					if (instance == null)
					{
						instance = new InvalidURLList();
					}
				}
				return instance;
			}
		}

		public void SetEnabled(bool bEnabled)
		{
			m_bEnabled = bEnabled;
		}

		public void AddInvalidURL(string strInvalidServerUrl)
		{
			if (!m_bEnabled)
			{
				// Nothing to do if feature is off
				return;
			}
			// lock array in process
			lock (m_ConnectionArray)
			{
				// add URL if missing
				if (!m_ConnectionArray.Contains(strInvalidServerUrl))
				{
					m_ConnectionArray.Add(strInvalidServerUrl);
				}
			}
		}

		public void RemoveInvalidURL(string strInvalidServerUrl)
		{
			if (!m_bEnabled)
			{
				// Nothing to do if feature is off
				return;
			}
			// lock array in process
			lock (m_ConnectionArray)
			{
				// remove URL if in array
				if (m_ConnectionArray.Contains(strInvalidServerUrl))
				{
					m_ConnectionArray.Remove(strInvalidServerUrl);
				}
			}
		}
		public bool IsInvalidServerURL(string strServerUrl)
		{
			if (!m_bEnabled)
			{
				// InvalidURLList is off so return false
				return false;
			}
			lock (m_ConnectionArray)
			{
				return m_ConnectionArray.Contains(strServerUrl);
			}
		}
		public int GetInvalidServerURLCount()
		{
			if (!m_bEnabled)
			{
				// InvalidURLList is off so return 0
				return 0;
			}
			lock (m_ConnectionArray)
			{
				return m_ConnectionArray.Count;
			}
		}
	}

	public class llrcWrapper
	{
		[DllImport("SDBase.dll", CharSet = CharSet.Auto)]
		public static extern int llrcShowAbortDlg(int bShow);

		[DllImport("SDBase.dll", CharSet = CharSet.Auto)]
		public static extern int llrcIsAbortDlg();

		[DllImport("SDBase.dll", CharSet = CharSet.Auto)]
		public static extern int llrcProcessAbortDlg(int nMilliseconds);

		[DllImport("SDBase.dll", CharSet = CharSet.Auto)]
		public static extern int llrcIsAborted();
	}

	public sealed class OneWaitForCompletionOrAbort
	{
		/// hide internal variable from the world
		private static volatile bool m_bWaiting;

		public OneWaitForCompletionOrAbort()
		{
			m_bWaiting = false;
		}
		/// singleton
		private static volatile OneWaitForCompletionOrAbort instance;
		public static OneWaitForCompletionOrAbort Instance
		{
			get 
			{
				lock(typeof(OneWaitForCompletionOrAbort)) 
				{
					if (instance == null)
					{
						instance = new OneWaitForCompletionOrAbort();
					}
				}
				return instance;
			}
		}
		public void SetWaiting(bool bWaiting)
		{
			lock(typeof(OneWaitForCompletionOrAbort)) 
			{
				m_bWaiting = bWaiting;
			}
		}
		public bool IsWaiting()
		{
			if (m_bWaiting)
			{
				return true;
			}
			return false;
		}
	}

	public class CAsyncCallWithAbortDlg
	{
		// Indicates whether or not the called function completed
		private volatile bool m_bCompleted;

		private static bool TryTakeAbortDlg()
		{
			lock(typeof(OneWaitForCompletionOrAbort))
			{
				if (OneWaitForCompletionOrAbort.Instance.IsWaiting())
				{
					return false;
				}
				OneWaitForCompletionOrAbort.Instance.SetWaiting(true);
				return true;
			}
		}

		// Ends an abandoned call once it finishes, so that its result and wait handle are released.
		protected static void EndAbandonedCall(IAsyncResult ar, Action<IAsyncResult> endInvoke)
		{
			ThreadPool.RegisterWaitForSingleObject(ar.AsyncWaitHandle, delegate
			{
				try { endInvoke(ar); }
				catch (Exception) { }
			}, null, Timeout.Infinite, true);
		}

		protected bool IsCompleted()
		{
			return m_bCompleted;
		}
		protected void SetCompleted()
		{
			// Flag called function completion regardless of fact that Abort was requested or not
			m_bCompleted = true;
		}
		protected bool WaitForCompletionOrUserAbort(int nTimeout, IAsyncResult ar)
		{
			bool bAborted = false;
			bool bOwnsDlg = false;

			try
			{
				// Wait up to timeout milliseconds for the function to 
				// complete
				if (!ar.AsyncWaitHandle.WaitOne(nTimeout, false))
				{
					// Wait until no other call is using the abort dialog
					while (!TryTakeAbortDlg())
					{
						Thread.Sleep(150);
					}
					bOwnsDlg = true;
					// In case of timeout occurrence, show abort dialog and process it
					llrcWrapper.llrcShowAbortDlg(1);
					bool bDlgAbort = llrcWrapper.llrcProcessAbortDlg(100) != 0;
					if (!bDlgAbort)
					{
						bAborted = true;
					}
					else
					{
						bool bKeepWaiting;
						do
						{
							bKeepWaiting = true;
							// check whether or not the callback completed
							if (!ar.AsyncWaitHandle.WaitOne(0, false))
							{
								// Process abort dialog while the call is still running
								bDlgAbort = llrcWrapper.llrcProcessAbortDlg(100) != 0;
								if (bDlgAbort)
								{
									// Dialog still active, poll again
									bKeepWaiting = false;
								}
								else
								{
									bAborted = true;
								}
							}
						} while (! bKeepWaiting);
						// Hide the abort dialog box once outside the loop above
						if (bDlgAbort)
						{
							llrcWrapper.llrcShowAbortDlg(0);
						}
					}
				}
				if (bAborted)
				{
					// Confirm the abort with the final status
					bAborted = llrcWrapper.llrcIsAborted() != 0;
					if (bAborted)
					{
						Trace.WriteLine("Function aborted = yes");
						return true;
					}
					Trace.WriteLine("Function aborted = no");
				}
			}
			finally
			{
				if (bOwnsDlg)
				{
					OneWaitForCompletionOrAbort.Instance.SetWaiting(false);
				}
			}
			return bAborted;
		}
	}

	public class BeginTran : CAsyncCallWithAbortDlg
	{
		public delegate int BeginTranDelegate(//in
			int Client
			//in
			, int Connection
			);
		/// remote service proxy
		private IRemoteSqlService m_pServer;
		// Needed for urls invalidList check
		private string m_strServerURL;
		private int m_nTimeout = 2000;
		private static Mutex mut = new Mutex();
		/// constructor
		public BeginTran(IRemoteSqlService pServer, string strServerURL, int nTimeOut)
		{
			m_pServer = pServer;
			m_strServerURL = strServerURL;
			m_nTimeout = nTimeOut;
		}
		public int AsyncBeginTran(//in
			int Client
			//in
			, int Connection
			)
		{
			DateTime nStart = RemoteCallProfiler.Start();
			int hRetVal = -1000; // aka RC_UNKNOWN
			if (m_pServer != null)
			{
				// BeginTran within a retry loop
				int retryCounter = 0;
				for ( int retry = 0; retry < 5; retry++)
				{
					try
					{
						hRetVal = m_pServer.BeginTran(Client, Connection);
					}
					catch (FaultException)
					{
						throw;
					}
					catch (CommunicationException)
					{
						retryCounter++;
						Trace.WriteLine("Caught CommunicationException in AsyncBeginTran => Retrying "+retryCounter.ToString() + " of 5");
						// Wait for half a second till we try again...
						Thread.Sleep(500);
						continue;
					}
					break;
				}
				if(retryCounter == 5)
				{
					// Server could not be reached within the maximum number of retries
					hRetVal = -1007; // RC_CONNECTION_BROKEN
				}

				TimeoutManager.Instance.SetAnswerTimeForServer(m_strServerURL, nStart);
			}
			SetCompleted();
			mut.WaitOne();
			// Call finished, so remove the URL from the invalid list
			InvalidURLList.Instance.RemoveInvalidURL(m_strServerURL);
			RemoteCallProfiler.Stop( "BeginTran", nStart );
			mut.ReleaseMutex();
			return hRetVal;
		}
		public int Invoke(//in
			int Client
			//in
			, int Connection
			)
		{
			int hRetVal = -1000; // aka RC_UNKNOWN
			// Check whether or not server is unreachable
			if (InvalidURLList.Instance.IsInvalidServerURL(m_strServerURL))
			{
				return -1003; // RC_SERVER_UNREACHABLE;
			}
			BeginTranDelegate bt = new BeginTranDelegate(AsyncBeginTran);
			IAsyncResult ar = bt.BeginInvoke(Client
				, Connection
				, null, null);

			if (!WaitForCompletionOrUserAbort(m_nTimeout, ar))
			{
				hRetVal = bt.EndInvoke(ar);
			}
			else
			{
				hRetVal = -1002; // RC_COMMAND_USER_ABORT
				EndAbandonedCall(ar, a => bt.EndInvoke(a));
				// Adding url to list...
				InvalidURLList.Instance.AddInvalidURL(m_strServerURL);
			}
			return hRetVal;
		}
	}

	public class CancelQuery : CAsyncCallWithAbortDlg
	{
		public delegate int CancelQueryDelegate(//in
			int Client
			//in
			, int QueryHandle
			);
		/// remote service proxy
		private IRemoteSqlService m_pServer;
		// Needed for urls invalidList check
		private string m_strServerURL;
		private int m_nTimeout = 2000;
		private static Mutex mut = new Mutex();
		/// constructor
		public CancelQuery(IRemoteSqlService pServer, string strServerURL, int nTimeOut)
		{
			m_pServer = pServer;
			m_strServerURL = strServerURL;
			m_nTimeout = nTimeOut;
		}
		public int AsyncCancelQuery(//in
			int Client
			//in
			, int QueryHandle
			)
		{
			DateTime nStart = RemoteCallProfiler.Start();
			int hRetVal = -1000; // aka RC_UNKNOWN
			if (m_pServer != null)
			{
				// CancelQuery within a retry loop
				int retryCounter = 0;
				for (int retry = 0; retry < 5; retry++)
				{
					try
					{
						hRetVal = m_pServer.CancelQuery(Client, QueryHandle);
					}
					catch (FaultException)
					{
						throw;
					}
					catch (CommunicationException)
					{
						retryCounter++;
						Trace.WriteLine("Caught CommunicationException in AsyncCancelQuery => Retrying " + retryCounter.ToString() + " of 5");
						// Wait for half a second till we try again...
						Thread.Sleep(500);
						continue;
					}
					break;
				}
				if (retryCounter == 5)
				{
					// Server could not be reached within the maximum number of retries
					hRetVal = -1007; // RC_CONNECTION_BROKEN
				}
				TimeoutManager.Instance.SetAnswerTimeForServer(m_strServerURL, nStart);
			}
			SetCompleted();
			mut.WaitOne();
			// Call finished, so remove the URL from the invalid list
			InvalidURLList.Instance.RemoveInvalidURL(m_strServerURL);
			RemoteCallProfiler.Stop("CancelQuery", nStart);
			mut.ReleaseMutex();
			return hRetVal;
		}
		public int Invoke(//in
			int Client
			//in
			, int QueryHandle
			)
		{
			int hRetVal = -1000; // aka RC_UNKNOWN
			// Check whether or not server is unreachable
			if (InvalidURLList.Instance.IsInvalidServerURL(m_strServerURL))
			{
				return -1003; // RC_SERVER_UNREACHABLE;
			}
			CancelQueryDelegate cq = new CancelQueryDelegate(AsyncCancelQuery);
			IAsyncResult ar = cq.BeginInvoke(Client
				, QueryHandle
				, null, null);

			if (!WaitForCompletionOrUserAbort(m_nTimeout, ar))
			{
				hRetVal = cq.EndInvoke(ar);
			}
			else
			{
				hRetVal = -1002; // RC_COMMAND_USER_ABORT
				EndAbandonedCall(ar, a => cq.EndInvoke(a));
				// Adding url to list...
				InvalidURLList.Instance.AddInvalidURL(m_strServerURL);
			}
			return hRetVal;
		}
	}

	public static class ChannelFactoryCreator
	{
		public static ConfigurationChannelFactory<IRemoteSqlService> CreateChannelFactoryFromServerUrl(string serverUrl)
		{
			return galsafen.fw.comm.ConfigurableChannelCreator<IRemoteSqlService>.CreateChannelFactoryFromServerUrl(ServiceInfo.ConfigFilename, serverUrl, "RemoteSqlService");
		}
	}

	public class CommitTran : CAsyncCallWithAbortDlg
	{
		public delegate int CommitTranDelegate(//in
			int Client
			//in
			, int Connection
			);
		/// remote service proxy
		private IRemoteSqlService m_pServer;
		// Needed for urls invalidList check
		private string m_strServerURL;
		private int m_nTimeout = 2000;
		private static Mutex mut = new Mutex();
		/// constructor
		public CommitTran(IRemoteSqlService pServer, string strServerURL, int nTimeOut)
		{
			m_pServer = pServer;
			m_strServerURL = strServerURL;
			m_nTimeout = nTimeOut;
		}
		public int AsyncCommitTran(//in
			int Client
			//in
			, int Connection
			)
		{
			DateTime nStart = RemoteCallProfiler.Start();
			int hRetVal = -1000; // aka RC_UNKNOWN
			if (m_pServer != null)
			{
				// CommitTran within a retry loop
				int retryCounter = 0;
				for (int retry = 0; retry < 5; retry++)
				{
					try
					{
						hRetVal = m_pServer.CommitTran(Client, Connection);
					}
					catch (FaultException)
					{
						throw;
					}
					catch (CommunicationException)
					{
						retryCounter++;
						Trace.WriteLine("Caught CommunicationException in AsyncCommitTran => Retrying " + retryCounter.ToString() + " of 5");
						// Wait for half a second till we try again...
						Thread.Sleep(500);
						continue;
					}
					break;
				}
				if (retryCounter == 5)
				{
					// Server could not be reached within the maximum number of retries
					hRetVal = -1007; // RC_CONNECTION_BROKEN
				}

				TimeoutManager.Instance.SetAnswerTimeForServer(m_strServerURL, nStart);
			}
			SetCompleted();
			mut.WaitOne();
			// Call finished, so remove the URL from the invalid list
			InvalidURLList.Instance.RemoveInvalidURL(m_strServerURL);
			RemoteCallProfiler.Stop("CommitTran", nStart);
			mut.ReleaseMutex();
			return hRetVal;
		}
		public int Invoke(//in
			int Client
			//in
			, int Connection
			)
		{
			int hRetVal = -1000; // aka RC_UNKNOWN
			// Check whether or not server is unreachable
			if (InvalidURLList.Instance.IsInvalidServerURL(m_strServerURL))
			{
				return -1003; // RC_SERVER_UNREACHABLE;
			}
			CommitTranDelegate ct = new CommitTranDelegate(AsyncCommitTran);
			IAsyncResult ar = ct.BeginInvoke(Client
				, Connection
				, null, null);

			if (!WaitForCompletionOrUserAbort(m_nTimeout, ar))
			{
				hRetVal = ct.EndInvoke(ar);
			}
			else
			{
				hRetVal = -1002; // RC_COMMAND_USER_ABORT
				EndAbandonedCall(ar, a => ct.EndInvoke(a));
				// Adding url to list...
				InvalidURLList.Instance.AddInvalidURL(m_strServerURL);
			}
			return hRetVal;
		}
	}

	public class Connect : CAsyncCallWithAbortDlg
	{
		public delegate int ConnectDelegate(//in
			int Client
			//in
			, int Connection
			//in
			, String DatabaseName
			//in
			, String DatabaseLocation
			//in
			, int DBMSType
			//in
			, String User
			//in
			, String Password
			//in
			, String Domain
			//in
			, bool bServerVersionSupportsWinAuth
			);
		/// remote service proxy
		private IRemoteSqlService m_pServer;
		// Needed for urls invalidList check
		private string m_strServerURL;
		private int m_nTimeout = 2000;
		private static Mutex mut = new Mutex();
		/// constructor
		public Connect(IRemoteSqlService pServer, string strServerURL, int nTimeOut)
		{
			m_pServer = pServer;
			m_strServerURL = strServerURL;
			m_nTimeout = nTimeOut;
		}
		public int AsyncConnect(//in
			int Client
			//in
			, int Connection
			//in
			, String DatabaseName
			//in
			, String DatabaseLocation
			//in
			, int DBMSType
			//in
			, String User
			//in
			, String Password
			//in
			, String Domain
			//in
			, bool bServerVersionSupportsWinAuth
			)
		{
			DateTime nStart = RemoteCallProfiler.Start();
			int hRetVal = -1000; // aka RC_UNKNOWN
			if (m_pServer != null)
			{
				// Connect within a retry loop
				int retryCounter = 0;
				for (int retry = 0; retry < 5; retry++)
				{
					try
					{
						if (bServerVersionSupportsWinAuth)
						{
							hRetVal = m_pServer.ConnectEx(Client, Connection, DatabaseName, DatabaseLocation, DBMSType, User, Password, Domain);
						}
						else
						{
							// Call the old server function which doesn't support Windows authentication
							if ((Domain == null) || (Domain.Length == 0))
							{
								hRetVal = m_pServer.Connect(Client, Connection, DatabaseName, DatabaseLocation, DBMSType, User, Password);
							}
							else
							{
								hRetVal = -1008; // aka RC_DYNCONN_INCOMPATIBLE_OBJECT
							}
						}
					}
					catch (FaultException)
					{
						throw;
					}
					catch (CommunicationException)
					{
						retryCounter++;
						Trace.WriteLine("Caught CommunicationException in AsyncConnect => Retrying " + retryCounter.ToString() + " of 5");
						// Wait for half a second till we try again...
						Thread.Sleep(500);
						continue;
					}
					break;
				}
				if (retryCounter == 5)
				{
					// Server could not be reached within the maximum number of retries
					hRetVal = -1007; // RC_CONNECTION_BROKEN
				}
				TimeoutManager.Instance.SetAnswerTimeForServer(m_strServerURL, nStart);
			}
			SetCompleted();
			mut.WaitOne();
			// Call finished, so remove the URL from the invalid list
			InvalidURLList.Instance.RemoveInvalidURL(m_strServerURL);
			RemoteCallProfiler.Stop("Connect", nStart);
			mut.ReleaseMutex();
			return hRetVal;
		}
		public int Invoke(//in
			int Client
			//in
			, int Connection
			//in
			, String DatabaseName
			//in
			, String DatabaseLocation
			//in
			, int DBMSType
			//in
			, String User
			//in
			, String Password
			//in
			, String Domain
			//in
			, bool bServerVersionSupportsWinAuth
			)
		{
			int hRetVal = -1000; // aka RC_UNKNOWN
			// Check whether or not server is unreachable
			if (InvalidURLList.Instance.IsInvalidServerURL(m_strServerURL))
			{
				return -1003; // RC_SERVER_UNREACHABLE;
			}
			ConnectDelegate co = new ConnectDelegate(AsyncConnect);
			IAsyncResult ar = co.BeginInvoke(Client
				, Connection
				, DatabaseName
				, DatabaseLocation
				, DBMSType
				, User
				, Password
				, Domain
				, bServerVersionSupportsWinAuth
				, null, null);

			if (!WaitForCompletionOrUserAbort(m_nTimeout, ar))
			{
				hRetVal = co.EndInvoke(ar);
			}
			else
			{
				hRetVal = -1002; // RC_COMMAND_USER_ABORT
				EndAbandonedCall(ar, a => co.EndInvoke(a));
				// Adding url to list...
				InvalidURLList.Instance.AddInvalidURL(m_strServerURL);
			}
			return hRetVal;
		}
	}

	public class CreateConnectionObject : CAsyncCallWithAbortDlg
	{
		public delegate int CreateConnectionObjectDelegate(int Client);
		/// remote service proxy
		private IRemoteSqlService m_pServer;
		// Needed for urls invalidList check
		private string m_strServerURL;
		private int m_nTimeout = 2000;
		private static Mutex mut = new Mutex();
		/// constructor
		public CreateConnectionObject(IRemoteSqlService pServer, string strServerURL, int nTimeOut)
		{
			m_pServer = pServer;
			m_strServerURL = strServerURL;
			m_nTimeout = nTimeOut;
		}
		public int AsyncCreateConnectionObject(int Client)
		{
			DateTime nStart = RemoteCallProfiler.Start();
			int hRetVal = -1000; // aka RC_UNKNOWN
			if (m_pServer != null)
			{
				// Create within a retry loop
				int retryCounter = 0;
				for (int retry = 0; retry < 5; retry++)
				{
					try
					{
						hRetVal = m_pServer.CreateConnectionObject(Client);
					}
					catch (FaultException)
					{
						throw;
					}
					catch (CommunicationException)
					{
						retryCounter++;
						Trace.WriteLine("Caught CommunicationException in AsyncCreateConnectionObject => Retrying " + retryCounter.ToString() + " of 5");
						// Wait for half a second till we try again...
						Thread.Sleep(500);
						continue;
					}
					break;
				}
				if (retryCounter == 5)
				{
					// Server could not be reached within the maximum number of retries
					hRetVal = -1007; // RC_CONNECTION_BROKEN
				}
				TimeoutManager.Instance.SetAnswerTimeForServer(m_strServerURL, nStart);
			}
			SetCompleted();
			mut.WaitOne();
			// Call finished, so remove the URL from the invalid list
			InvalidURLList.Instance.RemoveInvalidURL(m_strServerURL);
			RemoteCallProfiler.Stop("CreateConnectionObject", nStart);
			mut.ReleaseMutex();
			return hRetVal;
		}
		public int Invoke(//in
			int Client
			)
		{
			int hRetVal = -1000; // aka RC_UNKNOWN
			// Check whether or not server is unreachable
			if (InvalidURLList.Instance.IsInvalidServerURL(m_strServerURL))
			{
				return -1003; // RC_SERVER_UNREACHABLE;
			}
			CreateConnectionObjectDelegate co = new CreateConnectionObjectDelegate(AsyncCreateConnectionObject);
			IAsyncResult ar = co.BeginInvoke(Client, null, null);

			if (!WaitForCompletionOrUserAbort(m_nTimeout, ar))
			{
				hRetVal = co.EndInvoke(ar);
			}
			else
			{
				hRetVal = -1002; // RC_COMMAND_USER_ABORT
				EndAbandonedCall(ar, a => co.EndInvoke(a));
				// Adding url to list...
				InvalidURLList.Instance.AddInvalidURL(m_strServerURL);
			}
			return hRetVal;
		}
	}

	public class CreateProxy : CAsyncCallWithAbortDlg
	{
		public delegate int CreateProxyDelegate(ref IRemoteSqlService pServer, ref ConfigurationChannelFactory<IRemoteSqlService> channelFactory, ref int ClientId);
		// Needed for urls invalidList check
		private string m_strServerURL;
		private int m_nTimeout = 2000;
		private static Mutex mut = new Mutex();
		/// constructor
		public CreateProxy(string strServerUrl, int nTimeOut)
		{
			m_strServerURL = strServerUrl;
			m_nTimeout = nTimeOut;
		}
		public int AsyncCreateProxy(ref IRemoteSqlService pServer, ref ConfigurationChannelFactory<IRemoteSqlService> channelFactory, ref int ClientId)
		{
			DateTime nStart = RemoteCallProfiler.Start();
			int hRetVal = -1000; // aka RC_UNKNOWN

			channelFactory = ChannelFactoryCreator.CreateChannelFactoryFromServerUrl(m_strServerURL);
			pServer = channelFactory.CreateChannel();

			if (pServer != null)
			{
				int retryCounter = 0;
				for (int retry = 0; retry < 5; retry++)
				{
					try
					{
						ClientId = pServer.Create();
					}
					catch (FaultException)
					{
						throw;
					}
					catch (CommunicationException)
					{
						retryCounter++;
						Trace.WriteLine("Caught CommunicationException in AsyncCreateProxy => Retrying " + retryCounter.ToString() + " of 5");
						// Wait for half a second till we try again...
						Thread.Sleep(500);
						continue;
					}
					break;
				}
				if (retryCounter == 5)
				{
					// Server could not be reached within the maximum number of retries
					hRetVal = -1007; // RC_CONNECTION_BROKEN
				}
				else
				{
					hRetVal = 0;
				}
				TimeoutManager.Instance.SetAnswerTimeForServer(m_strServerURL, nStart);
			}
			else
			{
				// We couldn't create a proxy
				hRetVal = -1005;
			}
			SetCompleted();
			mut.WaitOne();
			// Call finished, so remove the URL from the invalid list
			InvalidURLList.Instance.RemoveInvalidURL(m_strServerURL);
			RemoteCallProfiler.Stop("CreateProxy", nStart);
			mut.ReleaseMutex();
			return hRetVal;
		}
		public int Invoke(
			ref IRemoteSqlService pServer
			, ref ConfigurationChannelFactory<IRemoteSqlService> channelFactory
			, ref int ClientId
			)
		{
			int hRetVal = -1000; // aka RC_UNKNOWN
			pServer = null;
			// Check whether or not server is unreachable	
			if (InvalidURLList.Instance.IsInvalidServerURL(m_strServerURL))
			{
				return -1003; // RC_SERVER_UNREACHABLE;
			}
			CreateProxyDelegate cp = new CreateProxyDelegate(AsyncCreateProxy);
			IAsyncResult ar = cp.BeginInvoke(ref pServer, ref channelFactory, ref ClientId, null, null);

			if (!WaitForCompletionOrUserAbort(m_nTimeout, ar))
			{
				hRetVal = cp.EndInvoke(ref pServer, ref channelFactory, ref ClientId, ar);
			}
			else
			{
				hRetVal = -1002; // RC_COMMAND_USER_ABORT
				// Release the proxy once the background call has finished
				ThreadPool.RegisterWaitForSingleObject(ar.AsyncWaitHandle, delegate(object state, bool timedOut)
				{
					IRemoteSqlService pLateServer = null;
					ConfigurationChannelFactory<IRemoteSqlService> lateFactory = null;
					int nLateClientId = 0;
					try
					{
						cp.EndInvoke(ref pLateServer, ref lateFactory, ref nLateClientId, ar);
					}
					catch (Exception)
					{
					}
					if (lateFactory != null)
					{
						lateFactory.Abort();
					}
				}, null, Timeout.Infinite, true);
				// Adding url to list...
				InvalidURLList.Instance.AddInvalidURL(m_strServerURL);
			}
			return hRetVal;
		}
	}

	public class CreateQueryResultObjects : CAsyncCallWithAbortDlg
	{
		public delegate int CreateQueryResultObjectsDelegate(//in
			int Client
			//in
			, int nCount
			//out 
			, ref Queue QueryResultObjects
			);
		/// remote service proxy
		private IRemoteSqlService m_pServer;
		// Needed for urls invalidList check
		private string m_strServerURL;
		private int m_nTimeout = 2000;
		private static Mutex mut = new Mutex();
		/// constructor
		public CreateQueryResultObjects(IRemoteSqlService pServer, string strServerURL, int nTimeOut)
		{
			m_pServer = pServer;
			m_strServerURL = strServerURL;
			m_nTimeout = nTimeOut;
		}
		public int AsyncCreateQueryResultObjects(//in
			int Client
			//in
			, int nCount
			//out 
			, ref Queue QueryResultObjects
			)
		{
			DateTime nStart = RemoteCallProfiler.Start();
			int hRetVal = -1000; // aka RC_UNKNOWN
			if (m_pServer != null)
			{
				// CreateQueryResultObject within a retry loop
				int retryCounter = 0;
				for (int retry = 0; retry < 5; retry++)
				{
					try
					{
						hRetVal = m_pServer.CreateQueryResultObjects(Client, nCount, ref QueryResultObjects);
					}
					catch (FaultException)
					{
						throw;
					}
					catch (CommunicationException)
					{
						retryCounter++;
						Trace.WriteLine("Caught CommunicationException in AsyncCreateQueryResultObjects => Retrying " + retryCounter.ToString() + " of 5");
						// Wait for half a second till we try again...
						Thread.Sleep(500);
						continue;
					}
					break;
				}
				if (retryCounter == 5)
				{
					// Server could not be reached within the maximum number of retries
					hRetVal = -1007; // RC_CONNECTION_BROKEN
				}
				TimeoutManager.Instance.SetAnswerTimeForServer(m_strServerURL, nStart);
			}
			SetCompleted();
			mut.WaitOne();
			// Call finished, so remove the URL from the invalid list
			InvalidURLList.Instance.RemoveInvalidURL(m_strServerURL);
			RemoteCallProfiler.Stop("CreateQueryResultObjects", nStart);
			mut.ReleaseMutex();
			return hRetVal;
		}
		public int Invoke(//in
			int Client
			//in
			, int nCount
			//out 
			, ref Queue QueryResultObjects
			)
		{
			int hRetVal = -1000; // aka RC_UNKNOWN
			// Check whether or not server is unreachable
			if (InvalidURLList.Instance.IsInvalidServerURL(m_strServerURL))
			{
				return -1003; // RC_SERVER_UNREACHABLE;
			}
			CreateQueryResultObjectsDelegate cqro = new CreateQueryResultObjectsDelegate(AsyncCreateQueryResultObjects);
			IAsyncResult ar = cqro.BeginInvoke(Client
				, nCount
				, ref QueryResultObjects
				, null, null);

			if (!WaitForCompletionOrUserAbort(m_nTimeout, ar))
			{
				hRetVal = cqro.EndInvoke(ref QueryResultObjects, ar);
			}
			else
			{
				hRetVal = -1002; // RC_COMMAND_USER_ABORT
				Queue qLate = null;
				EndAbandonedCall(ar, a => cqro.EndInvoke(ref qLate, a));
				// Adding url to list...
				InvalidURLList.Instance.AddInvalidURL(m_strServerURL);
			}
			return hRetVal;
		}
	}

	public class Destroy : CAsyncCallWithAbortDlg
	{
		public delegate int DestroyDelegate(//in
			int Client
			);
		/// remote service proxy
		private IRemoteSqlService m_pServer;
		// Needed for urls invalidList check
		private string m_strServerURL;
		private int m_nTimeout = 2000;
		private static Mutex mut = new Mutex();
		/// constructor
		public Destroy(IRemoteSqlService pServer, string strServerURL, int nTimeOut)
		{
			m_pServer = pServer;
			m_strServerURL = strServerURL;
			m_nTimeout = nTimeOut;
		}
		public int AsyncDestroy(//in
			int Client
			)
		{
			DateTime nStart = RemoteCallProfiler.Start();
			int hRetVal = -1000; // aka RC_UNKNOWN
			if (m_pServer != null)
			{
				m_pServer.Destroy(Client);
				hRetVal = 0;
				TimeoutManager.Instance.SetAnswerTimeForServer(m_strServerURL, nStart);
			}
			SetCompleted();
			mut.WaitOne();
			// Call finished, so remove the URL from the invalid list
			InvalidURLList.Instance.RemoveInvalidURL(m_strServerURL);
			RemoteCallProfiler.Stop("Destroy", nStart);
			mut.ReleaseMutex();
			return hRetVal;
		}
		public int Invoke(//in
			int Client
			)
		{
			int hRetVal = -1000; // aka RC_UNKNOWN
			// Check whether or not server is unreachable
			if (InvalidURLList.Instance.IsInvalidServerURL(m_strServerURL))
			{
				return -1003; // RC_SERVER_UNREACHABLE;
			}
			DestroyDelegate ds = new DestroyDelegate(AsyncDestroy);
			IAsyncResult ar = ds.BeginInvoke(Client, null, null);

			if (!WaitForCompletionOrUserAbort(m_nTimeout, ar))
			{
				hRetVal = ds.EndInvoke(ar);
			}
			else
			{
				hRetVal = -1002; // RC_COMMAND_USER_ABORT
				EndAbandonedCall(ar, a => ds.EndInvoke(a));
				// Adding url to list...
				InvalidURLList.Instance.AddInvalidURL(m_strServerURL);
			}
			return hRetVal;
		}
	}

	public class DestroyConnectionObject : CAsyncCallWithAbortDlg
	{
		public delegate int DestroyConnectionObjectDelegate(//in
			int Client
			//in
			, int Connection
			);
		/// remote service proxy
		private IRemoteSqlService m_pServer;
		// Needed for urls invalidList check
		private string m_strServerURL;
		private int m_nTimeout = 2000;
		private static Mutex mut = new Mutex();
		/// constructor
		public DestroyConnectionObject(IRemoteSqlService pServer, string strServerURL, int nTimeOut)
		{
			m_pServer = pServer;
			m_strServerURL = strServerURL;
			m_nTimeout = nTimeOut;
		}
		public int AsyncDestroyConnectionObject(//in
			int Client
			//in
			, int Connection
			)
		{
			DateTime nStart = RemoteCallProfiler.Start();
			int hRetVal = -1000; // aka RC_UNKNOWN
			if (m_pServer != null)
			{
				// DestroyConnectionObject within a retry loop
				int retryCounter = 0;
				for (int retry = 0; retry < 5; retry++)
				{
					try
					{
						hRetVal = m_pServer.DestroyConnectionObject(Client, Connection);
					}
					catch (FaultException)
					{
						throw;
					}
					catch (CommunicationException)
					{
						retryCounter++;
						Trace.WriteLine("Caught CommunicationException in AsyncDestroyConnectionObject => Retrying " + retryCounter.ToString() + " of 5");
						// Wait for half a second till we try again...
						Thread.Sleep(500);
						continue;
					}
					break;
				}
				if (retryCounter == 5)
				{
					// Server could not be reached within the maximum number of retries
					hRetVal = -1007; // RC_CONNECTION_BROKEN
				}
				TimeoutManager.Instance.SetAnswerTimeForServer(m_strServerURL, nStart);
			}
			SetCompleted();
			mut.WaitOne();
			// Call finished, so remove the URL from the invalid list
			InvalidURLList.Instance.RemoveInvalidURL(m_strServerURL);
			RemoteCallProfiler.Stop("DestroyConnectionObject", nStart);
			mut.ReleaseMutex();
			return hRetVal;
		}
		public int Invoke(//in
			int Client
			//in
			, int Connection
			)
		{
			int hRetVal = -1000; // aka RC_UNKNOWN
			// Check whether or not server is unreachable
			if (InvalidURLList.Instance.IsInvalidServerURL(m_strServerURL))
			{
				return -1003; // RC_SERVER_UNREACHABLE;
			}
			DestroyConnectionObjectDelegate co = new DestroyConnectionObjectDelegate(AsyncDestroyConnectionObject);
			IAsyncResult ar = co.BeginInvoke(Client
				, Connection
				, null, null);

			if (!WaitForCompletionOrUserAbort(m_nTimeout, ar))
			{
				hRetVal = co.EndInvoke(ar);
			}
			else
			{
				hRetVal = -1002; // RC_COMMAND_USER_ABORT
				EndAbandonedCall(ar, a => co.EndInvoke(a));
				// Adding url to list...
				InvalidURLList.Instance.AddInvalidURL(m_strServerURL);
			}
			return hRetVal;
		}
	}

	public class DestroyQueryResultObjects : CAsyncCallWithAbortDlg
	{
		public delegate int DestroyQueryResultObjectsDelegate(//in
			int Client
			//in
			, Queue QueryResultObjects
			);
		/// remote service proxy
		private IRemoteSqlService m_pServer;
		// Needed for urls invalidList check
		private string m_strServerURL;
		private int m_nTimeout = 2000;
		private static Mutex mut = new Mutex();
		/// constructor
		public DestroyQueryResultObjects(IRemoteSqlService pServer, string strServerURL, int nTimeOut)
		{
			m_pServer = pServer;
			m_strServerURL = strServerURL;
			m_nTimeout = nTimeOut;
		}
		public int AsyncDestroyQueryResultObjects(//in
			int Client
			//in
			, Queue QueryResultObjects
			)
		{
			DateTime nStart = RemoteCallProfiler.Start();
			int hRetVal = -1000; // aka RC_UNKNOWN
			if (m_pServer != null)
			{
				// DestroyQueryResultObjects within a retry loop
				int retryCounter = 0;
				for (int retry = 0; retry < 5; retry++)
				{
					try
					{
						hRetVal = m_pServer.DestroyQueryResultObjects(Client, QueryResultObjects);
					}
					catch (FaultException)
					{
						throw;
					}
					catch (CommunicationException)
					{
						retryCounter++;
						Trace.WriteLine("Caught CommunicationException in AsyncDestroyQueryResultObjects => Retrying " + retryCounter.ToString() + " of 5");
						// Wait for half a second till we try again...
						Thread.Sleep(500);
						continue;
					}
					break;
				}
				if (retryCounter == 5)
				{
					// Server could not be reached within the maximum number of retries
					hRetVal = -1007; // RC_CONNECTION_BROKEN
				}
				TimeoutManager.Instance.SetAnswerTimeForServer(m_strServerURL, nStart);
			}
			SetCompleted();
			mut.WaitOne();
			// Call finished, so remove the URL from the invalid list
			InvalidURLList.Instance.RemoveInvalidURL(m_strServerURL);
			RemoteCallProfiler.Stop("DestroyQueryResultObjects", nStart);
			mut.ReleaseMutex();
			return hRetVal;
		}
		public int Invoke(//in
			int Client
			//in
			, Queue QueryResultObjects
			)
		{
			int hRetVal = -1000; // aka RC_UNKNOWN
			// Check whether or not server is unreachable
			if (InvalidURLList.Instance.IsInvalidServerURL(m_strServerURL))
			{
				return -1003; // RC_SERVER_UNREACHABLE;
			}
			DestroyQueryResultObjectsDelegate dqro = new DestroyQueryResultObjectsDelegate(AsyncDestroyQueryResultObjects);
			IAsyncResult ar = dqro.BeginInvoke(Client
				, QueryResultObjects
				, null, null);

			if (!WaitForCompletionOrUserAbort(m_nTimeout, ar))
			{
				hRetVal = dqro.EndInvoke(ar);
			}
			else
			{
				hRetVal = -1002; // RC_COMMAND_USER_ABORT
				EndAbandonedCall(ar, a => dqro.EndInvoke(a));
				// Adding url to list...
				InvalidURLList.Instance.AddInvalidURL(m_strServerURL);
			}
			return hRetVal;
		}
	}
}
