/*
 * Checks whether a server answers at a URL by pinging the remote SQL service over a channel built
 * for this one call, within a wait limit. Invoke returns -1003 for a URL on the invalid list;
 * otherwise it runs AsyncGetSvrResponse on a pool thread and waits up to m_nTimeout. The worker
 * retries the ping and maps refused-connection and unknown-host socket errors to status codes. It
 * then closes the channel factory, records timing and clears the invalid mark. On an overrun
 * Invoke returns -1002, marks the URL invalid and hands the pending call to EndAbandonedCall.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.ServiceModel;
using System.Threading;
using dbapi.dnutil;

namespace db.fw.rsql
{
	/// <summary>
	/// Ping
	/// 
	/// use this method to find out if a server is available at the given url
	/// </summary>

    public class GetSvrResponse : CAsyncCallWithAbortDlg
    {
        private String m_strServerURL;
        private int m_nTimeout = 2000;

        public GetSvrResponse(string strServerUrl, int nTimeOut)
        {
            m_strServerURL = strServerUrl;
            m_nTimeout = nTimeOut;
        }
        static Mutex mut = new Mutex();

        public int AsyncGetSvrResponse(ref bool bResponse)
        {
            DateTime dtStartTime = RemoteCallProfiler.Start();
            int ret = -1000;  //default value

            // A new factory and channel are made from the URL on every call, and the finally below
            // closes the factory however the loop ends.
            var factory = ChannelFactoryCreator.CreateChannelFactoryFromServerUrl(m_strServerURL);
            IRemoteSqlService m_pServer = factory.CreateChannel();

            if (m_pServer != null)
            {
                int nCount = 0;

                try
                {
                    for(int x=0; x < 5; x++)
                    {
                        try
                        {
                            // The ping result goes into bResponse; a successful ping does not set
                            // ret.
                            bResponse = m_pServer.Ping();
                            break;
                        }
                        catch(WebException )
                        {
                            // Only WebException failures are counted and slept on; socket errors
                            // and other errors retry immediately without touching nCount.
                            nCount++;
                            //Simply retry
                            Trace.WriteLine("Caught WebException in AsyncGetSvrResponse => Retrying " + nCount + " of " + 5);
                            Thread.Sleep(500); //sleep 0.5 seconds

                            continue;
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            System.Net.Sockets.SocketError socketErrorCode = e.SocketErrorCode;

                            // Example: a refused connection sets ret to -1009, and the switch's
                            // break only leaves the switch, so continue retries. An unknown host
                            // gives -1005, and any other socket error is rethrown after the
                            // finally closes the factory.
                            switch (socketErrorCode)
                            {
                                case System.Net.Sockets.SocketError.ConnectionRefused: /* TCP/IP Connection-Code: REFUSED */
                                    ret = -1009;
                                    break;

                                case System.Net.Sockets.SocketError.HostNotFound: /* TCP/IP Connection-Code: HOSTUNREACHABLE */
                                    ret = -1005;
                                    break;
                                default:
                                    throw;
                            }

                            continue; // retry

                        }
                        catch(Exception) // other exceptions should cause a retry
                        {
                            // Any other exception, a FaultException included, is retried at once
                            // without counting or sleeping.
                            continue; //retry
                        }
                    }
                }
                finally
                {
                    factory.Close();
                }
                //We gave up - invalid connection/ Int
                if(ret == CDBAPIInteropConstants.LLDB_SRV_DATA_LOST)
                {
                    // Runs only while ret equals LLDB_SRV_DATA_LOST; then five counted
                    // WebExceptions give -1007 and anything else gives 0.
                    if (nCount == 5)
                    {
                        ret = -1007;
                    }
                    else
                    {
                        ret = 0; 
                    }
                }

                TimeoutManager.Instance.SetAnswerTimeForServer(m_strServerURL,dtStartTime);
            }
            else
            {
                // A null channel is reported the same way as an unknown host.
                ret = -1005;
            }

            SetCompleted();    // no result expected

            mut.WaitOne();
            InvalidURLList.Instance.RemoveInvalidURL(m_strServerURL);
            RemoteCallProfiler.Stop("GetSvrResponse", dtStartTime);
            mut.ReleaseMutex();

            return ret;
        }

        public delegate int GetSvrResponseDelegate(ref bool bResponse);

        public int Invoke(ref bool bResponse)
        {
            int nRetVal = CDBAPIInteropConstants.LLDB_SRV_DATA_LOST;  //default value

            if (InvalidURLList.Instance.IsInvalidServerURL(m_strServerURL))
            {
                return -1003;
            }

            GetSvrResponseDelegate methodToCall = new GetSvrResponseDelegate(AsyncGetSvrResponse);
            IAsyncResult handle = methodToCall.BeginInvoke(ref bResponse, null, null);

            // wait until completion or user abortion
            if (!WaitForCompletionOrUserAbort(m_nTimeout, handle))
            {
                nRetVal = methodToCall.EndInvoke(ref bResponse, handle);
            }
            else
            {
                // only on timeout!
                IsCompleted();
                nRetVal = -1002;
                InvalidURLList.Instance.AddInvalidURL(m_strServerURL);
                bool bLate = false;
                // bLate gives the late EndInvoke a ref target, since the lambda cannot capture
                // bResponse; the caller's flag stays as passed.
                EndAbandonedCall(handle, a => methodToCall.EndInvoke(ref bLate, a));
            }

            return nRetVal;
        }
    }
}
