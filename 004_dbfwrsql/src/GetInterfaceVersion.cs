/*
 * Queries the remote SQL service for the major, minor and micro version numbers of an interface
 * id, returned through ref ints, within a wait limit. Invoke answers -1003 for a URL on the
 * invalid list; otherwise it runs AsyncGetInterfaceVersion on a pool thread and waits up to
 * m_nTimeout. The worker makes up to five attempts, records timing and clears the invalid mark
 * under a class-wide mutex. An overrun returns -1002 and leaves Major, Minor and Micro as the
 * caller passed them.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.ServiceModel;
using System.Threading;
using dbapi.dnutil;

namespace db.fw.rsql
{
	public class GetInterfaceVersion : CAsyncCallWithAbortDlg
	{
        private IRemoteSqlService m_pServer;
        private String m_strServerURL;
        private int m_nTimeout = 2000;

        public GetInterfaceVersion(IRemoteSqlService pServer, string strServerURL, int nTimeOut)
		{
            m_pServer = pServer;
            m_strServerURL = strServerURL;
            m_nTimeout = nTimeOut;
		}
        /// <summary>
        /// Serializes the closing invalid-list and profiler steps among all GetInterfaceVersion
        /// instances.
        /// </summary>
        static Mutex mut = new Mutex();

        public int AsyncGetInterfaceVersion(UInt32 InterfaceId, ref int Major, ref int Minor, ref int Micro)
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
                        // Example: two CommunicationExceptions and then a success leave nCount at
                        // 2, so ret keeps the server's answer rather than becoming -1007.
                        ret = m_pServer.GetInterfaceVersion(InterfaceId, ref Major, ref Minor, ref Micro);
                    }
                    catch (FaultException)
                    {
                        throw;
                    }
                    catch (CommunicationException)
                    {
                        nCount++;
                        //Simply retry
                        Trace.WriteLine("Caught CommunicationException in AsyncGetInterfaceVersion => Retrying " + nCount + " of " + 5);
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

            // Runs after the retries finish and before the mutex section; a rethrown fault never
            // reaches it.
            SetCompleted();    // no result expected

            mut.WaitOne();
            InvalidURLList.Instance.RemoveInvalidURL(m_strServerURL);
            RemoteCallProfiler.Stop("GetInterfaceVersion", dtStartTime);
            mut.ReleaseMutex();

            return ret;
        }

        public delegate int GetInterfaceVersionDelegate(UInt32 InterfaceId, ref int Major, ref int Minor, ref int Micro);

        public int Invoke(UInt32 InterfaceId, ref int Major, ref int Minor, ref int Micro)
        {
            int nRetVal = CDBAPIInteropConstants.LLDB_SRV_DATA_LOST;  //default value

            if (InvalidURLList.Instance.IsInvalidServerURL(m_strServerURL))
            {
                return -1003;
            }

            GetInterfaceVersionDelegate methodToCall = new GetInterfaceVersionDelegate(AsyncGetInterfaceVersion);
            IAsyncResult handle = methodToCall.BeginInvoke(InterfaceId, ref Major, ref Minor, ref Micro, null, null);

            // wait until completion or user abortion
            if(!WaitForCompletionOrUserAbort(m_nTimeout, handle))
            {
                // Copies the three version numbers from the worker back into the caller's
                // variables.
                nRetVal = methodToCall.EndInvoke(ref Major, ref Minor, ref Micro, handle);
            }
            else
            {
                // only on timeout!
                IsCompleted();
                nRetVal = -1002;
                InvalidURLList.Instance.AddInvalidURL(m_strServerURL);
                // Captured locals give the late EndInvoke somewhere to write, since a lambda
                // cannot capture ref parameters; their values are never read.
                int nMajor = 0, nMinor = 0, nMicro = 0;
                EndAbandonedCall(handle, a => methodToCall.EndInvoke(ref nMajor, ref nMinor, ref nMicro, a));
            }

            return nRetVal;
        }
    }
}
