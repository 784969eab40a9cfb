/*
 * Covers the life of a RemoteSqlClient proxy: a ping, creation with an interface version check, a
 * keep-alive timer, and destruction. It also covers failures against extra servers hosted on free
 * ports from configs written into the fixture's folder: one that reports another interface
 * version, one stopped while a connection exists, and a URL where nothing listens. The last test
 * points the client at a folder without a config file and must point it back at the test folder in
 * finally, or later tests would fail.
 */
using System;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using db.fw.rsql;
using galsafen.fw.comm;
using ServiceInfo = db.fw.rsql.ServiceInfo;
using RemoteSqlServer;
using Xunit;

namespace dbfwrsql.Tests
{
    [Collection("RemoteSql")]
    public class ProxyTests
    {
        private readonly ServerFixture server;

        public ProxyTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void ProxyIsCreatedAfterPingAndVersionCheckKeptAliveAndDestroyed()
        {
            var client = new RemoteSqlClient();
            Assert.Equal(0, client.IsServerResponding(server.Url));
            Assert.Equal(0, client.CreateProxy(server.Url));
            // The private KeepAliveTimer field is read by reflection, and it must be set once a
            // proxy exists.
            Assert.NotNull(typeof(RemoteSqlClient).GetField("KeepAliveTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(client));
            // A second CreateProxy on a client that already has a proxy is refused.
            Assert.Equal(-1000, client.CreateProxy(server.Url));

            int major = 0, minor = 0, micro = 0;
            Assert.Equal(0, client.GetInterfaceVersion(2, ref major, ref minor, ref micro));
            Assert.Equal(new[] { 2, 19, 113 }, new[] { major, minor, micro });
            // interface 1 is the client's own: the server, which knows interface 2 only, is not asked
            major = minor = micro = 0;
            Assert.Equal(0, client.GetInterfaceVersion(1, ref major, ref minor, ref micro));
            Assert.Equal(new[] { 2, 19, 113 }, new[] { major, minor, micro });

            // After DestroyProxy, calls fail as "Client not initialized" and a second destroy
            // fails too. A new CreateProxy on the same client still works.
            Assert.Equal(0, client.DestroyProxy());
            Assert.Equal(-1000, client.CreateRemoteConnectionObject());
            Assert.Equal("Remote client function CreateRemoteConnectionObject() failed. Reason: Client not initialized.", client.GetLastErrorMessage());
            Assert.Equal(-1000, client.DestroyProxy());
            Assert.Equal(0, client.CreateProxy(server.Url));
            Assert.Equal(0, client.DestroyProxy());
        }

        /// <summary>
        /// A single service instance answers all calls concurrently. It changes only the reported
        /// minor version to 18, so the version check fails.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
        public class OlderServer : RemoteSqlService
        {
            public override int GetInterfaceVersion(uint InterfaceId, ref int Major, ref int Minor, ref int Micro)
            {
                int rc = base.GetInterfaceVersion(InterfaceId, ref Major, ref Minor, ref Micro);
                Minor = 18;
                return rc;
            }
        }

        [Fact]
        public void CreateProxyRefusesAServerOfAnotherInterfaceVersion()
        {
            int port = ServerFixture.FreePort();
            // WriteServiceConfig is given the folder, the service type, the port used here, and a
            // second free port.
            ServiceHost host = ConfigurableServiceHost.CreateFromConfigFile(typeof(OlderServer), ServiceInfo.FullContractName,
                ServerFixture.WriteServiceConfig(server.Folder, typeof(OlderServer), port, ServerFixture.FreePort()));
            host.Open();
            try
            {
                var client = new RemoteSqlClient();
                // The version mismatch yields -1006. DestroyProxy afterwards still answers 0, and
                // the same client can then connect to the fixture's server.
                Assert.Equal(-1006, client.CreateProxy("http://127.0.0.1:" + port));
                Assert.Equal(0, client.DestroyProxy());
                Assert.Equal(0, client.CreateProxy(server.Url));
                Assert.Equal(0, client.DestroyProxy());
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void ACallWhileTheServerIsDownIsRetriedAndAnswersMinus1007()
        {
            int port = ServerFixture.FreePort();
            ServiceHost host = ConfigurableServiceHost.CreateFromConfigFile(typeof(RemoteSqlService), ServiceInfo.FullContractName,
                ServerFixture.WriteServiceConfig(server.Folder, typeof(RemoteSqlService), port, ServerFixture.FreePort()));
            host.Open();
            var client = new RemoteSqlClient();
            Assert.Equal(0, client.CreateProxy("http://127.0.0.1:" + port));
            int connection = client.CreateRemoteConnectionObject();
            // The server is closed after the connection object exists, so the next call meets a
            // server that is down.
            host.Close();
            Assert.Equal(-1007, client.RemoteBeginTran(connection));
            Assert.Equal(0, client.DestroyProxy());
        }

        [Fact]
        public void AServerUrlWhereNothingListensAnswersMinus1000()
        {
            string url = "http://127.0.0.1:" + ServerFixture.FreePort();
            var client = new RemoteSqlClient();
            // With nothing listening on the port, both the ping and CreateProxy answer -1000.
            Assert.Equal(-1000, client.IsServerResponding(url));
            Assert.Equal(-1000, client.CreateProxy(url));
        }

        [Fact]
        public void InitializeClientPointsTheClientAtTheFolderOfItsConfigFile()
        {
            string error = "";
            string empty = Path.Combine(server.Folder, "no-config");
            Directory.CreateDirectory(empty);
            try
            {
                // Initialization succeeds on a folder without a config, but the next client call
                // throws.
                Assert.True(new RemoteSqlClientInitialization().InitializeClient(ref error, empty));
                Assert.ThrowsAny<Exception>(() => new RemoteSqlClient().IsServerResponding(server.Url));
            }
            finally
            {
                // This points the client back at the folder of the test binaries even if the
                // assertions above fail.
                Assert.True(new RemoteSqlClientInitialization().InitializeClient(ref error, AppDomain.CurrentDomain.BaseDirectory));
            }
            Assert.Equal(0, new RemoteSqlClient().IsServerResponding(server.Url));
            Assert.Equal("", error);
        }
    }
}
