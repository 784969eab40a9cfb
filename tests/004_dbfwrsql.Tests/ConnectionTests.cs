/*
 * Exercises RemoteSqlClient against the server of the shared ServerFixture. The client is used to
 * list and resolve database aliases, to run the life cycle of a connection handle, and to begin,
 * roll back and commit transactions. Most calls return 0 on success and a negative code on
 * failure, and GetLastErrorMessage then tells which side failed and why. Each test ends with
 * DestroyProxy, because a client holds one proxy at a time.
 */
using System.Collections.Generic;
using System.Linq;
using db.fw.rsql;
using Xunit;

namespace dbfwrsql.Tests
{
    /// <summary>
    /// Tests in one xUnit collection run one after another and get the collection's fixture
    /// instance, so they share one server and its folder.
    /// </summary>
    [Collection("RemoteSql")]
    public class ConnectionTests
    {
        private readonly ServerFixture server;

        public ConnectionTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void DatabasesAreListedAndAliasesDissolved()
        {
            var client = new RemoteSqlClient();
            Assert.Equal(0, client.CreateProxy(server.Url));
            string[] aliases = null;
            Assert.Equal(0, client.GetRemoteDatabasesList(ref aliases));
            Assert.Contains("demo", aliases);

            string name = "", location = "";
            int dbmsType = -1;
            // "demo" resolves to file name demo.db in the fixture's folder. The dbmsType output is
            // not checked.
            Assert.Equal(0, client.RemoteDissolveAlias("demo", ref name, ref location, ref dbmsType));
            Assert.Equal("demo.db", name);
            Assert.Equal(server.Folder, location);
            // An unknown alias fails on the server side, and the message reports the server
            // function and the reason Unknown.
            Assert.True(client.RemoteDissolveAlias("missing", ref name, ref location, ref dbmsType) < 0);
            Assert.Equal("Remote server function DissolveAlias() failed. Reason: Unknown.", client.GetLastErrorMessage());
            client.DestroyProxy();
        }

        [Fact]
        public void ConnectionObjectIsConnectedReportsVersionsAndIsDisconnectedAndDestroyed()
        {
            var client = new RemoteSqlClient();
            // The same server is reached through its TCP URL here, and the calls below are
            // expected to behave as over the first URL.
            Assert.Equal(0, client.CreateProxy(server.TcpUrl));
            int connection = client.CreateRemoteConnectionObject();
            Assert.True(connection >= 1);
            // IsRemoteConnectionValid answers 1 or 0. A new connection object is valid but not yet
            // connected.
            Assert.Equal(1, client.IsRemoteConnectionValid(connection));
            Assert.Equal(0, client.RemoteIsConnected(connection));

            Assert.Equal(0, client.RemoteConnect(connection, "demo.db", server.Folder, 0, "user", "password", ""));
            Assert.Equal(1, client.RemoteIsConnected(connection));
            string version = "";
            Assert.Equal(0, client.RemoteGetServerVersionString(connection, ref version));
            int[] parts = version.Split('.').Select(int.Parse).ToArray();
            // The version is packed as major*1000000 + minor*1000 + micro. For example, "3.45.1"
            // gives 3045001.
            Assert.Equal(parts[0] * 1000000 + parts[1] * 1000 + parts[2], client.RemoteGetServerVersion(connection));
            Assert.Equal(client.RemoteGetServerVersion(connection), client.RemoteGetClientVersion(connection));

            Assert.Equal(0, client.RemoteDisconnect(connection));
            Assert.Equal(0, client.RemoteIsConnected(connection));
            // After disconnecting, the handle is still valid, but version queries fail.
            Assert.True(client.RemoteGetServerVersion(connection) < 0);
            Assert.Equal(0, client.DestroyRemoteConnectionObject(connection));
            Assert.Equal(0, client.IsRemoteConnectionValid(connection));
            // Once destroyed, the handle is no longer valid, and calls on it fail with a negative
            // code.
            Assert.True(client.RemoteIsConnected(connection) < 0);
            // handles below 1 are refused by the client itself
            Assert.Equal(-1000, client.RemoteIsConnected(0));
            Assert.Equal("Remote client function RemoteIsConnected() failed. Reason: Invalid connection handle.", client.GetLastErrorMessage());
            client.DestroyProxy();
        }

        [Fact]
        public void TransactionsAreCommittedAndRolledBack()
        {
            int connection;
            // The fixture hands back a client whose connection is already open.
            RemoteSqlClient client = server.Connect(out connection);
            List<string[]> rows;
            Assert.Equal(0, ServerFixture.Execute(client, connection, 0, "create table tran_t(n integer)", out rows));

            Assert.Equal(0, client.RemoteInTran(connection));
            Assert.Equal(0, client.RemoteBeginTran(connection));
            Assert.Equal(1, client.RemoteInTran(connection));
            Assert.Equal(0, ServerFixture.Execute(client, connection, 0, "insert into tran_t values (?)", out rows, "1"));
            Assert.Equal(0, client.RemoteRollbackTran(connection));
            Assert.Equal(0, client.RemoteInTran(connection));

            Assert.Equal(0, client.RemoteBeginTran(connection));
            // A second begin while a transaction is open is refused, just as a second commit is
            // below.
            Assert.True(client.RemoteBeginTran(connection) < 0);
            Assert.Equal(0, ServerFixture.Execute(client, connection, 0, "insert into tran_t values (?)", out rows, "2"));
            Assert.Equal(0, client.RemoteCommitTran(connection));
            Assert.True(client.RemoteCommitTran(connection) < 0);

            Assert.Equal(0, ServerFixture.Execute(client, connection, 0, "select n from tran_t", out rows));
            // Row 0 holds the column names. Only "2" remains, because the insert of "1" was rolled
            // back.
            Assert.Equal(new[] { "2" }, rows.Skip(1).Select(r => r[0]));
            client.DestroyProxy();
        }
    }
}
