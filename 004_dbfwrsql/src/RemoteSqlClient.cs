/*
 * Exposes a COM-callable client that forwards database work to a remote SQL service over a WCF
 * channel and returns Int32 status codes, where negative values mean failure. CreateProxy must run
 * first: it probes the URL, obtains the proxy, channel factory and client id, checks the server's
 * interface version and starts a periodic keepalive timer. DestroyProxy stops the timer, closes
 * the channel and forgets the cached server version. Every other remote method checks that a proxy
 * exists and usually validates its handle. It then builds a fresh call object from the proxy, the
 * URL and a per-server timeout, invokes it with the client id, and records a formatted message
 * when the call fails. Query result handles are fetched and released in blocks through two locked
 * queues, so most create and destroy calls need no round trip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Threading;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace db.fw.rsql
{
    /// <summary>
    /// The fixed Guid gives native COM callers a stable identifier for creating this class. Most
    /// public methods report status as Int32, with -1000 as the general failure code.
    /// </summary>
    [ComVisible(true)]
    [Guid("03EF016C-F021-432D-805D-5C0FB9CB3250")]
    public class RemoteSqlClient : IRemoteSqlClient
    {
        /// <summary>
        /// A null value here means no proxy is open, and IsInit tests exactly that before remote
        /// calls. The proxy object is also the lock that Ping and DestroyProxy share.
        /// </summary>
        private IRemoteSqlService m_pServer = null;

        /// <summary>
        /// Filled by reference in CreateProxy; DestroyProxy closes it and sets it back to null.
        /// </summary>
        private ConfigurationChannelFactory<IRemoteSqlService> m_channelFactory = null;
        /// <summary>
        /// Assigned by the CreateProxy call object and sent through GetID with each per-client
        /// server call, keepalives included.
        /// </summary>
        private int m_ClientId;
        /// <summary>
        /// Set by CreateProxy even when the proxy could not be created. Each call uses it as the
        /// key for TimeoutManager's per-server timeout.
        /// </summary>
        private string m_strServerURL = "";
        /// <summary>
        /// Written only on failure and never cleared on success, so it can hold the message of an
        /// earlier failure; check the return code first.
        /// </summary>
        private string m_strLastError = "";
        /// <summary>
        /// Cached version of interface 2, where -1 means not yet fetched. GetInterfaceVersion fills
        /// it, DestroyProxy resets it, and RemoteConnect reads it to choose secure mode.
        /// </summary>
        private int m_nServerVersionMajor = -1;
        private int m_nServerVersionMinor = -1;
        private int m_nServerVersionMicro = -1;
        /// <summary>
        /// Serves two limits: how many query result handles are requested from the server at once,
        /// and how many released handles pile up before they are destroyed in one call.
        /// </summary>
        private const int m_nQueryResultsBlockSize = 100;
        /// <summary>
        /// Handles already created on the server but not yet given to a caller. Access is guarded
        /// by its SyncRoot lock.
        /// </summary>
        System.Collections.Queue m_AvailableQueryResults = new System.Collections.Queue();
        /// <summary>
        /// Released handles waiting for the next batch destroy, also guarded by their own SyncRoot
        /// lock.
        /// </summary>
        System.Collections.Queue m_RemovableQueryResults = new System.Collections.Queue();

        private int GetID()
        {
            return m_ClientId;
        }

        /// <summary>
        /// Both are kept in fields so the timer stays referenced while the proxy is open and
        /// StopKeepAlive can dispose it.
        /// </summary>
        TimerCallback KeepAliveDelegate = null;
        Timer KeepAliveTimer = null;

        private void KeepClientAliveOnServer()
        {
            KeepAliveDelegate = new TimerCallback(Ping);

            // Pings run at half the configured keepalive interval, so at least one should arrive
            // within each interval. For example, a 5-minute interval gives 300000 / 2 = 150000 ms;
            // any interval under 2 ms truncates to 0.
            int nInterval = (int)(dbapi.dni.KeepAliveTiming.GetInterval().TotalMilliseconds / 2);
            if (nInterval == 0)
            {
                // A zero result would stop the timer from repeating, so it falls back to one
                // minute.
                nInterval = 60000;
            }
            // The due time and the period are both nInterval, so the first ping waits a full
            // period after CreateProxy.
            KeepAliveTimer = new Timer(KeepAliveDelegate, null, nInterval, nInterval);
        }

        private void StopKeepAlive()
        {
            // The null-conditional makes this harmless when no timer was ever started, for example
            // after a failed version check.
            KeepAliveTimer?.Dispose();
        }

        private void Ping(Object stateInfo)
        {
            // Taking a local copy means a DestroyProxy that nulls the field mid-tick cannot make
            // the null check and the lock see different values.
            IRemoteSqlService pServer = m_pServer;
            if (pServer != null)
            {
                // DestroyProxy locks the same proxy object, so a keepalive and a teardown never
                // run at the same time.
                lock (pServer)
                {
                    Trace.WriteLine("KEEPALIVE: Sending keepalive client " + GetID().ToString() + " to server");
                    KeepAlive keepAlive = new KeepAlive(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
                    keepAlive.Invoke(GetID());
                }
            }
        }

        /// <summary>
        /// The values are stored in TimeoutManager.Instance, which every call here reads when it
        /// builds its call object. New values therefore apply from the next call onward.
        /// </summary>
        public void ConfigureClientTimeouts(Int32 nShortTimeout, Int32 nLongTimeout, bool bEnableTimeoutDynamics)
        {
            TimeoutManager.Instance.SetShortTimeout(nShortTimeout);
            TimeoutManager.Instance.SetLongTimeout(nLongTimeout);
            TimeoutManager.Instance.EnableTimeoutDynamics(bEnableTimeoutDynamics);
        }

        /// <summary>
        /// Only switches URL blocking on or off in InvalidURLList.Instance.
        /// </summary>
        public void ConfigureInvalidURLList(bool bEnableBlocking, Int32 nCleanupInterval)
        {
            InvalidURLList.Instance.SetEnabled(bEnableBlocking);
        }

        /// <summary>
        /// Needs no open proxy, so it can run before CreateProxy; it returns the probe's own code,
        /// or -1000 on failure.
        /// </summary>
        public Int32 IsServerResponding(String strServerURL)
        {
            Int32 nRet = -1000;
            Boolean bServerReachable = false;

            GetSvrResponse getSvrResponseHandler = new GetSvrResponse(strServerURL, TimeoutManager.Instance.GetTimeoutForServer(strServerURL));
            nRet = getSvrResponseHandler.Invoke(ref bServerReachable);

            // A probe that returns 0 but reports the server unreachable would otherwise look like
            // success. It is turned into -1000; negative codes pass through unchanged.
            if (bServerReachable == false && nRet == 0)
            {
                nRet = -1000;
            }

            return nRet;
        }


        private Boolean IsInit()
        {
            return m_pServer == null ? false : true;
        }

        /// <summary>
        /// Passes only when the server reports interface 2 at exactly major version 2, minor
        /// version 19.
        /// </summary>
        private Boolean CheckVersion()
        {
            Int32 Major = -1;
            Int32 Minor = -1;
            Int32 Micro = -1;
            // This calls GetInterfaceVersion, which requires an open proxy, so CheckVersion can
            // run only after the proxy exists. A successful call also fills the version cache that
            // RemoteConnect reads.
            if (GetInterfaceVersion(2, ref Major, ref Minor, ref Micro) < 0) return false;
            if (Major == -1 || Minor == -1 || Micro == -1) return false;

            int iServerVersionHardcoded_Major = 2;
            int iServerVersionHardcoded_Minor = 19;

            // The micro version is not compared. For example, 2.19.5 and 2.19.113 pass, while
            // 2.18.113 and 3.19.0 fail.
            if (Major != iServerVersionHardcoded_Major || Minor != iServerVersionHardcoded_Minor) return false;

            return true;
        }

        private void SetLastErrorMessage(String Message)
        {
            m_strLastError = Message;
        }
        public String GetLastErrorMessage()
        {
            Trace.WriteLine(m_strLastError);
            return m_strLastError;
        }
        /// <summary>
        /// Returns -1000 if a proxy is already open, the probe's negative code if the server does
        /// not respond, -1006 on a version mismatch, and otherwise the result of the proxy-creation
        /// call.
        /// </summary>
        public Int32 CreateProxy(String strServerURL)
        {
            Int32 nRet = -1000;
            // A second CreateProxy without a DestroyProxy in between is refused, so the open proxy
            // and client id are not overwritten.
            if (IsInit())
            {
                return -1000;
            }

            // Probing first lets an unreachable URL fail with its own code before any channel is
            // built.
            nRet = IsServerResponding(strServerURL);
            if (nRet < 0)
            {
                return nRet;
            }

            CreateProxy createProxy = new CreateProxy(strServerURL, TimeoutManager.Instance.GetTimeoutForServer(strServerURL));
            // The proxy, the channel factory and the client id all come back by reference from
            // this one call.
            nRet = createProxy.Invoke(ref m_pServer, ref m_channelFactory, ref m_ClientId);

            m_strServerURL = strServerURL;
            // If no proxy came back, a generic server-failure message is recorded and the creation
            // call's code is returned.
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("CreateServerInstance()", "Unknown.", "Reason:"));
                return nRet;
            }

            // On a mismatch the proxy stays open and no keepalive runs, so DestroyProxy is needed
            // before CreateProxy can be tried again.
            if (!CheckVersion())
            {
                return -1006;
            }

            // The keepalive starts only once the server has passed the version check.
            KeepClientAliveOnServer();
            return nRet;
        }

        /// <summary>
        /// Returns -1000 when no proxy is open and 0 otherwise; the client id and URL keep their
        /// values.
        /// </summary>
        public Int32 DestroyProxy()
        {
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("DestroyProxy()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            // Holding the proxy's lock means a running Ping finishes before the timer is disposed
            // and the proxy is dropped.
            lock (m_pServer) //using lock to enable safe thread access
            {
                StopKeepAlive();

                if (m_channelFactory != null)
                {
                    m_channelFactory.Close();
                    m_channelFactory = null;
                }

                m_pServer = null;
                // Resetting the cache makes the next proxy fetch the version of whatever server it
                // connects to.
                m_nServerVersionMajor = m_nServerVersionMinor = m_nServerVersionMicro = -1;
            }

            return 0;
        }

        /// <summary>
        /// Returns 0 on success and -1000 with no proxy; for other failures it returns the server
        /// call's code.
        /// </summary>
        public Int32 GetInterfaceVersion(UInt32 InterfaceId, ref Int32 Major, ref Int32 Minor, ref Int32 Micro)
        {
            Int32 nRet = -1000;

            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("GetInterfaceVersion()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            // Interface 1 is answered locally as 2.19.113 without a server call, but only while a
            // proxy is open.
            if (InterfaceId == 1)
            {
                Major = 2;
                Minor = 19;
                Micro = 113;
                return 0;
            }

            // Interface 2 is served from the cache once all three parts are known; any other id
            // always asks the server.
            if (InterfaceId == 2 && m_nServerVersionMajor != -1 && m_nServerVersionMinor != -1 && m_nServerVersionMicro != -1)
            {
                Major = m_nServerVersionMajor;
                Minor = m_nServerVersionMinor;
                Micro = m_nServerVersionMicro;
                return 0;
            }

            GetInterfaceVersion getInterfaceVersion = new GetInterfaceVersion(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
            nRet = getInterfaceVersion.Invoke(InterfaceId, ref Major, ref Minor, ref Micro);

            // Only a successful interface 2 answer is cached. A failed call leaves the cache
            // unset, so the next request asks the server again.
            if (nRet == 0 && InterfaceId == 2)
            {
                m_nServerVersionMajor = Major;
                m_nServerVersionMinor = Minor;
                m_nServerVersionMicro = Micro;
            }
            else if (nRet < 0)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("GetInterfaceVersion()", "Unknown.", "Reason:"));
            }

            return nRet;
        }

        /// <summary>
        /// Follows the shape used by most remote methods below: refuse with -1000 when no proxy is
        /// open, run one call object, and on a negative result record a generic server-failure
        /// message. The call's code is returned unchanged.
        /// </summary>
        public Int32 GetRemoteDatabasesList(ref String[] arrDatabaseAliases)
        {
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("GetRemoteDatabasesList()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            // Each call builds a new call object and looks up the timeout again, so timeout
            // settings changed between calls take effect.
            GetDatabasesList getDatabasesList = new GetDatabasesList(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
            Int32 nRet = getDatabasesList.Invoke(ref arrDatabaseAliases);

            if (nRet < 0)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("GetDatabasesList()", "Unknown.", "Reason:"));
            }

            return nRet;
        }

        /// <summary>
        /// Resolves an alias into a database name, location and DBMS type, all returned by
        /// reference.
        /// </summary>
        public Int32 RemoteDissolveAlias(String strAlias, ref String strDatabaseName, ref String strDatabaseLocation, ref Int32 nDBMSType)
        {
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("RemoteDissolveAlias()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            DissolveAlias dissolveAlias = new DissolveAlias(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
            Int32 nRet = dissolveAlias.Invoke(strAlias, ref strDatabaseName, ref strDatabaseLocation, ref nDBMSType);

            if (nRet < 0)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("DissolveAlias()", "Unknown.", "Reason:"));
            }

            return nRet;
        }

        /// <summary>
        /// Returns the new connection handle. Handles must be at least 1, which the connection
        /// methods below check.
        /// </summary>
        public Int32 CreateRemoteConnectionObject()
        {
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("CreateRemoteConnectionObject()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            CreateConnectionObject createConnectionObject = new CreateConnectionObject(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
            Int32 nRet = createConnectionObject.Invoke(GetID());

            // Unlike most methods, this one treats 0 as a failure too, because 0 is not a usable
            // handle.
            if (nRet < 1)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("CreateConnectionObject()", "Unknown.", "Reason:"));
            }

            return nRet;
        }

        public Int32 DestroyRemoteConnectionObject(Int32 Connection)
        {
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("DestroyRemoteConnectionObject()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            // Handles below 1 are refused locally with -1000, without a server call.
            if (Connection < 1)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("DestroyRemoteConnectionObject()", "Invalid connection handle.", "Reason:"));
                return -1000;
            }

            DestroyConnectionObject destroyConnectionObject = new DestroyConnectionObject(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
            Int32 nRet = destroyConnectionObject.Invoke(GetID(), Connection);

            if (nRet < 0)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("DestroyConnectionObject()", "Unknown.", "Reason:"));
            }

            return nRet;
        }

        /// <summary>
        /// Credentials are passed through to the Connect call together with a secure flag derived
        /// from the cached server version.
        /// </summary>
        public Int32 RemoteConnect(Int32 Connection, String strDatabaseName, String strDatabaseLocation, Int32 nDBMSType, String strUser, String strPassword, String strDomain)
        {
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("RemoteConnect()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            bool bIsSecure = false;
            // Secure mode applies from server version 1.10.111 upward. For example, 2.0.0 is
            // secure, 1.10.111 is secure, and 1.10.110 is not. While the cache still holds -1, the
            // flag stays false.
            if ((m_nServerVersionMajor > 1) || ((m_nServerVersionMajor == 1) && (m_nServerVersionMinor > 10)) || ((m_nServerVersionMajor == 1) && (m_nServerVersionMinor == 10) && (m_nServerVersionMicro >= 111)))
            {
                bIsSecure = true;
            }
            Connect connect = new Connect(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
            Int32 nRet = connect.Invoke(GetID(), Connection, strDatabaseName, strDatabaseLocation, nDBMSType, strUser, strPassword, strDomain, bIsSecure);

            if (nRet < 0)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("Connect()", "Unknown.", "Reason:"));
            }

            return nRet;
        }

        /// <summary>
        /// No local handle check here; the handle goes straight to the server.
        /// </summary>
        public Int32 RemoteDisconnect(Int32 Connection)
        {
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("RemoteDisconnect()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            Disconnect disconnect = new Disconnect(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
            Int32 nRet = disconnect.Invoke(GetID(), Connection);

            if (nRet < 0)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("Disconnect()", "Unknown.", "Reason:"));
            }

            return nRet;
        }

        /// <summary>
        /// The non-negative result comes from the server as is; negative values mean the query
        /// itself failed.
        /// </summary>
        public Int32 RemoteIsConnected(Int32 Connection)
        {
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("RemoteIsConnected()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            if (Connection < 1)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("RemoteIsConnected()", "Invalid connection handle.", "Reason:"));
                return -1000;
            }

            IsConnected isConnected = new IsConnected(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
            Int32 nRetConnected = isConnected.Invoke(GetID(), Connection);

            if (nRetConnected < 0)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("IsConnected()", "Unknown.", "Reason:"));
            }

            return nRetConnected;
        }

        /// <summary>
        /// Returns the version number from the server, or a negative code on failure.
        /// </summary>
        public Int32 RemoteGetClientVersion(Int32 Connection)
        {
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("RemoteGetClientVersion()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            if (Connection < 1)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("RemoteGetClientVersion()", "Invalid connection handle.", "Reason:"));
                return -1000;
            }

            GetClientVersion getClientVersion = new GetClientVersion(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
            Int32 nVersion = getClientVersion.Invoke(GetID(), Connection);

            if (nVersion < 0)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("GetClientVersion()", "Unknown.", "Reason:"));
            }

            return nVersion;
        }

        /// <summary>
        /// Returns the server's numeric version for this connection, or a negative code on failure.
        /// </summary>
        public Int32 RemoteGetServerVersion(Int32 Connection)
        {
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("RemoteGetServerVersion()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            if (Connection < 1)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("RemoteGetServerVersion()", "Invalid connection handle.", "Reason:"));
                return -1000;
            }

            GetServerVersion getServerVersion = new GetServerVersion(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
            Int32 nVersion = getServerVersion.Invoke(GetID(), Connection);

            if (nVersion < 0)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("GetServerVersion()", "Unknown.", "Reason:"));
            }

            return nVersion;
        }

        /// <summary>
        /// The version text comes back by reference, and the return value is the status code.
        /// </summary>
        public Int32 RemoteGetServerVersionString(Int32 Connection, ref String strVersion)
        {
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("RemoteGetServerVersionString()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            if (Connection < 1)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("RemoteGetServerVersionString()", "Invalid connection handle.", "Reason:"));
                return -1000;
            }

            GetServerVersionString getServerVersionString = new GetServerVersionString(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
            Int32 nVersionString = getServerVersionString.Invoke(GetID(), Connection, ref strVersion);

            if (nVersionString < 0)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("GetServerVersionString()", "Unknown.", "Reason:"));
            }

            return nVersionString;
        }

        /// <summary>
        /// The server reports the transaction state for this connection; negative values are
        /// failures.
        /// </summary>
        public Int32 RemoteInTran(Int32 Connection)
        {
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("RemoteInTran()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            if (Connection < 1)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("RemoteInTran()", "Invalid connection handle.", "Reason:"));
                return -1000;
            }

            InTran inTran = new InTran(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
            Int32 nRet = inTran.Invoke(GetID(), Connection);

            if (nRet < 0)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("InTran()", "Unknown.", "Reason:"));
            }

            return nRet;
        }

        /// <summary>
        /// Begin, commit and rollback share one pattern, each keyed by client id and connection
        /// handle.
        /// </summary>
        public Int32 RemoteBeginTran(Int32 Connection)
        {
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("RemoteBeginTran()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            if (Connection < 1)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("RemoteBeginTran()", "Invalid connection handle.", "Reason:"));
                return -1000;
            }

            BeginTran beginTran = new BeginTran(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
            Int32 nRet = beginTran.Invoke(GetID(), Connection);

            if (nRet < 0)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("BeginTran()", "Unknown.", "Reason:"));
            }

            return nRet;
        }

        /// <summary>
        /// Commits the transaction on the given connection; returns the server's code.
        /// </summary>
        public Int32 RemoteCommitTran(Int32 Connection)
        {
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("RemoteCommitTran()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            if (Connection < 1)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("RemoteCommitTran()", "Invalid connection handle.", "Reason:"));
                return -1000;
            }

            CommitTran commitTran = new CommitTran(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
            Int32 nRet = commitTran.Invoke(GetID(), Connection);

            if (nRet < 0)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("CommitTran()", "Unknown.", "Reason:"));
            }

            return nRet;
        }

        /// <summary>
        /// Rolls back the transaction on the given connection; returns the server's code.
        /// </summary>
        public Int32 RemoteRollbackTran(Int32 Connection)
        {
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("RemoteRollbackTran()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            if (Connection < 1)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("RemoteRollbackTran()", "Invalid connection handle.", "Reason:"));
                return -1000;
            }

            RollbackTran rollbackTran = new RollbackTran(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
            Int32 nRet = rollbackTran.Invoke(GetID(), Connection);

            if (nRet < 0)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("RollbackTran()", "Unknown.", "Reason:"));
            }

            return nRet;
        }

        /// <summary>
        /// Returns the server's validity code for the handle; negative values mean the check itself
        /// failed.
        /// </summary>
        public Int32 IsRemoteConnectionValid(Int32 Connection)
        {
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("IsRemoteConnectionValid()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            if (Connection < 1)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("IsRemoteConnectionValid()", "Invalid connection handle.", "Reason:"));
                return -1000;
            }

            IsConnectionValid isConnectionValid = new IsConnectionValid(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
            Int32 nRetIsConnectionValid = isConnectionValid.Invoke(GetID(), Connection);
            if (nRetIsConnectionValid < 0)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("IsConnectionValid()", "Unknown.", "Reason:"));
            }

            return nRetIsConnectionValid;
        }

        /// <summary>
        /// Hands out a query result handle from the local pool. The server is asked only when the
        /// pool is empty, and then for a whole block of handles.
        /// </summary>
        public Int32 CreateRemoteQueryResultObject()
        {
            Int32 nQueryResult = -1000;
            // Holding the pool's lock across the refill stops two callers from taking the same
            // handle or both refilling at once.
            lock (m_AvailableQueryResults.SyncRoot)
            {
                if (m_AvailableQueryResults.Count > 0)
                {
                    nQueryResult = (int)m_AvailableQueryResults.Dequeue();
                }
                else
                {
                    // A fresh queue receives the new handles by reference before they are moved
                    // into the shared pool.
                    Queue availableQueryResults = new Queue();
                    CreateQueryResultObjects createQueryResultObjects = new CreateQueryResultObjects(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
                    // The call's return value stays the result if no handles come back, so a
                    // failure code from the server reaches the caller.
                    nQueryResult = createQueryResultObjects.Invoke(GetID(), m_nQueryResultsBlockSize, ref availableQueryResults);

                    if (availableQueryResults.Count > 0)
                    {
                        foreach (object queryResult in availableQueryResults)
                            m_AvailableQueryResults.Enqueue(queryResult);
                        // When a block arrives, the first handle is returned at once and the rest
                        // stay pooled. For example, a block of 100 leaves 99 for later calls.
                        if (m_AvailableQueryResults.Count > 0)
                            nQueryResult = (int)m_AvailableQueryResults.Dequeue();
                    }
                }
            }

            // The message is set outside the lock, so a failure here does not hold up other
            // callers.
            if (nQueryResult < 0)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("CreateQueryResultObject()", "Unknown.", "Reason:"));
            }

            return nQueryResult;
        }

        /// <summary>
        /// Release is deferred: the handle is queued and 0 is returned until a full block is
        /// waiting, and then all of them are destroyed in one call.
        /// </summary>
        public Int32 DestroyRemoteQueryResultObject(Int32 QueryResult)
        {
            int nRet = 0;
            lock (m_RemovableQueryResults.SyncRoot)
            {
                m_RemovableQueryResults.Enqueue(QueryResult);
                // For example, the first 99 releases return 0 with no server traffic, and the
                // 100th sends all 100 handles.
                if (m_RemovableQueryResults.Count >= m_nQueryResultsBlockSize)
                {
                    DestroyQueryResultObjects destroyQueryResultObjects = new DestroyQueryResultObjects(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
                    nRet = destroyQueryResultObjects.Invoke(GetID(), m_RemovableQueryResults);
                    // On failure the queue is kept, so every later release retries with the larger
                    // queue until one batch succeeds.
                    if (nRet >= 0)
                    {
                        m_RemovableQueryResults.Clear();
                    }
                }
            }

            // A negative code here comes only from the batch destroy call.
            if (nRet < 0)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("DestroyQueryResultObject()", "Unknown.", "Reason:"));
            }

            return nRet;
        }

        /// <summary>
        /// The row limit comes back by reference, and the return value is the status code.
        /// </summary>
        public Int32 GetRemoteMaxBufferedRowCount(Int32 QueryResult, ref UInt32 uMaxBufferedRows)
        {
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("GetRemoteMaxBufferedRowCount()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            // Query result handles follow the same rule as connections: values below 1 are refused
            // locally.
            if (QueryResult < 1)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("GetRemoteMaxBufferedRowCount()", "Invalid connection handle.", "Reason:"));
                return -1000;
            }

            GetMaxBufferedRowCount getMaxBufferedRowCount = new GetMaxBufferedRowCount(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
            Int32 nRet = getMaxBufferedRowCount.Invoke(GetID(), QueryResult, ref uMaxBufferedRows);

            if (nRet < 0)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("GetMaxBufferedRowCount()", "Unknown.", "Reason:"));
            }

            return nRet;
        }

        /// <summary>
        /// Sends the new row limit for one query result handle to the server.
        /// </summary>
        public Int32 SetRemoteMaxBufferedRows(Int32 QueryResult, UInt32 uMaxBufferedRows)
        {
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("SetRemoteMaxBufferedRows()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            if (QueryResult < 1)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("SetRemoteMaxBufferedRows()", "Invalid connection handle.", "Reason:"));
                return -1000;
            }

            SetMaxBufferedRows setMaxBufferedRows = new SetMaxBufferedRows(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
            Int32 nRet = setMaxBufferedRows.Invoke(GetID(), QueryResult, uMaxBufferedRows);

            if (nRet < 0)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("SetMaxBufferedRows()", "Unknown.", "Reason:"));
            }

            return nRet;
        }

        /// <summary>
        /// Cancels the query on the given query result handle; returns the server's code.
        /// </summary>
        public Int32 RemoteCancelQuery(Int32 QueryResult)
        {
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("RemoteCancelQuery()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            if (QueryResult < 1)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("RemoteCancelQuery()", "Invalid connection handle.", "Reason:"));
                return -1000;
            }

            CancelQuery cancelQuery = new CancelQuery(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
            Int32 nRet = cancelQuery.Invoke(GetID(), QueryResult);
            if (nRet < 0)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("CancelQuery()", "Unknown.", "Reason:"));
            }

            return nRet;
        }

        /// <summary>
        /// Loads rows starting at FirstRow into Results by reference; their layout is decided by
        /// the call object.
        /// </summary>
        public Int32 LoadRemoteQueryResults(Int32 QueryResult, ref Object Results, Int32 FirstRow)
        {
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("LoadRemoteQueryResults()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            if (QueryResult < 1)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("LoadRemoteQueryResults()", "Invalid connection handle.", "Reason:"));
                return -1000;
            }

            LoadQueryResults loadQueryResults = new LoadQueryResults(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
            Int32 nRet = loadQueryResults.Invoke(GetID(), QueryResult, ref Results, FirstRow);

            if (nRet < 0)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("LoadQueryResults()", "Unknown.", "Reason:"));
            }

            return nRet;
        }

        /// <summary>
        /// Sends the command texts, type codes and input parameters. Output parameters and results
        /// come back by reference as byte arrays.
        /// </summary>
        public Int32 RemoteExecute(Int32 Connection, String[] SqlCommandTexts, Int32 SqlCommandType, Int32 SqlCommandSubType, Int32 QueryResult, ref Object ParamsIn, ref Byte[] pParamsOut, ref Byte[] Results)
        {
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("RemoteExecute()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            if (Connection < 1)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("RemoteExecute()", "Invalid connection handle.", "Reason:"));
                return -1000;
            }

            Execute execute = new Execute(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
            Int32 nRet = execute.Invoke(GetID(), Connection, SqlCommandTexts, SqlCommandType, SqlCommandSubType, QueryResult, ref ParamsIn, ref pParamsOut, ref Results);

            if (nRet < 0)
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatServerFnFailMsg("Execute()", "Unknown.", "Reason:"));
            }

            return nRet;
        }

        /// <summary>
        /// No local message is recorded on failure here; the server's error code, group and text
        /// come back by reference together with the call's own code.
        /// </summary>
        public Int32 GetRemoteLastError(ref Int32 nErrCode, ref Int32 nErrGroup, ref String strErrMsg, UInt32 uFlags)
        {
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("GetRemoteLastError()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            GetLastError getLastError = new GetLastError(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
            return getLastError.Invoke(ref nErrCode, ref nErrGroup, ref strErrMsg, uFlags);
        }

        /// <summary>
        /// Like GetRemoteLastError, but with an extra flags argument, and the result is again
        /// passed through without setting a local message.
        /// </summary>
        public Int32 GetRemoteLastErrorDetails(UInt32 uFlags, ref Int32 nErrCode, ref Int32 nErrGroup, ref String strErrMsg, UInt32 uMsgFlags)
        {
            if (!IsInit())
            {
                SetLastErrorMessage(dbapi.dni.ErrMsg.FormatClientFnFailMsg("GetRemoteLastErrorDetails()", "Client not initialized.", "Reason:"));
                return -1000;
            }

            GetLastErrorDetails getLastErrorDetails = new GetLastErrorDetails(m_pServer, m_strServerURL, TimeoutManager.Instance.GetTimeoutForServer(m_strServerURL));
            return getLastErrorDetails.Invoke(uFlags, ref nErrCode, ref nErrGroup, ref strErrMsg, uMsgFlags);
        }
    }
}
