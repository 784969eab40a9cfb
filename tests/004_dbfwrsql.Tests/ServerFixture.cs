using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using db.fw.rsql;
using galsafen.fw.comm;
using ServiceInfo = db.fw.rsql.ServiceInfo;
using RemoteSqlServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace dbfwrsql.Tests
{
    // The remote SQL server stand-in, started on 127.0.0.1 for all tests and stopped after them, with one
    // empty SQLite database (alias "demo") in a fresh folder. The client reads RemoteSql.config from the
    // test's own folder, as InitializeClient tells it.
    public sealed class ServerFixture : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "rsql-" + Guid.NewGuid().ToString("N"));
        public readonly string Url;
        public readonly string TcpUrl;

        public ServerFixture()
        {
            string error = "";
            Assert.True(new RemoteSqlClientInitialization().InitializeClient(ref error, AppDomain.CurrentDomain.BaseDirectory));
            Directory.CreateDirectory(Folder);
            File.WriteAllBytes(Path.Combine(Folder, "demo.db"), new byte[0]);
            int port = FreePort(), tcpPort = FreePort();
            Url = "http://127.0.0.1:" + port;
            TcpUrl = "tcp://127.0.0.1:" + tcpPort;
            Program.Start(Folder, WriteServiceConfig(Folder, typeof(RemoteSqlService), port, tcpPort));
        }

        public void Dispose()
        {
            ServiceHostStateManager.Instance.Close(ServiceInfo.FullContractName);
            Directory.Delete(Folder, true);
        }

        public static string WriteServiceConfig(string folder, Type service, int port, int tcpPort)
        {
            string path = Path.Combine(folder, service.Name + ".config");
            File.WriteAllText(path, $@"<configuration><system.serviceModel><services><service name=""{service.FullName}"">
  <endpoint address=""http://127.0.0.1:{port}/RemoteSqlService"" binding=""basicHttpBinding"" contract=""{ServiceInfo.FullContractName}"" />
  <endpoint address=""net.tcp://127.0.0.1:{tcpPort}/RemoteSqlService"" binding=""netTcpBinding"" contract=""{ServiceInfo.FullContractName}"" />
  </service></services></system.serviceModel></configuration>");
            return path;
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // A client with a proxy to the server and a connection to the "demo" database.
        public RemoteSqlClient Connect(out int connection)
        {
            var client = new RemoteSqlClient();
            Assert.Equal(0, client.CreateProxy(Url));
            connection = client.CreateRemoteConnectionObject();
            string name = "", location = "";
            int dbmsType = -1;
            Assert.Equal(0, client.RemoteDissolveAlias("demo", ref name, ref location, ref dbmsType));
            Assert.Equal(0, client.RemoteConnect(connection, name, location, dbmsType, "user", "password", ""));
            return client;
        }

        // Runs one statement with its parameter values; rows gets the column names and the first batch of rows.
        public static int Execute(RemoteSqlClient client, int connection, int queryResult, string sql, out List<string[]> rows, params string[] values)
        {
            object paramsIn = values.Length > 0 ? ValueLists.Write(new[] { values }) : null;
            byte[] paramsOut = null, results = null;
            int rc = client.RemoteExecute(connection, new[] { sql }, 0, 0, queryResult, ref paramsIn, ref paramsOut, ref results);
            rows = rc < 0 ? null : ValueLists.Read(results);
            return rc;
        }

        // A query that takes seconds for millions: it walks a long recursive series and returns every 100000th number.
        public const string SlowQuery = "with recursive c(x) as (select 1 union all select x + 1 from c where x < cast(? as integer)) select x from c where x % 100000 = 0";

        // The abort button of the SDBase stand-in.
        [DllImport("SDBase.dll")]
        public static extern int llrcPressAbort();
    }

    [CollectionDefinition("RemoteSql")]
    public class RemoteSqlCollection : ICollectionFixture<ServerFixture>
    {
    }
}
