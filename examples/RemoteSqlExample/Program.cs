// Example host of the remote SQL client: does what the absent native caller does. It points the client at its
// RemoteSql.config, creates the proxy to the server, connects to a database alias, runs one statement with
// its parameter values (bound to the "?" placeholders) and prints the rows.
// Usage: RemoteSqlExample.exe <server URL> <alias> <statement> [values...]
// A call that outlives its timeout shows the abort dialog of the SDBase stand-in; Enter presses its abort button.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using db.fw.rsql;
using RemoteSqlServer;

namespace RemoteSqlExample
{
    public static class Program
    {
        [DllImport("SDBase.dll")]
        private static extern int llrcPressAbort();

        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: RemoteSqlExample.exe <server URL> <alias> <statement> [values...]");
                return 2;
            }
            new Thread(() =>
            {
                while (Console.ReadLine() != null)
                {
                    llrcPressAbort();
                }
            }) { IsBackground = true }.Start();

            string error = "";
            new RemoteSqlClientInitialization().InitializeClient(ref error, AppDomain.CurrentDomain.BaseDirectory);
            var client = new RemoteSqlClient();
            string name = "", location = "";
            int dbmsType = 0;
            if (Failed(client, client.CreateProxy(args[0])) || Failed(client, client.RemoteDissolveAlias(args[1], ref name, ref location, ref dbmsType)))
            {
                return 1;
            }
            int connection = client.CreateRemoteConnectionObject();
            int queryResult = client.CreateRemoteQueryResultObject();
            object paramsIn = ValueLists.Write(new[] { args.Skip(3).ToArray() });
            byte[] paramsOut = null, results = null;
            if (Failed(client, client.RemoteConnect(connection, name, location, dbmsType, "", "", ""))
                || Failed(client, client.RemoteExecute(connection, new[] { args[2] }, 0, 0, queryResult, ref paramsIn, ref paramsOut, ref results)))
            {
                return 1;
            }
            // Results: the column names and the first batch of rows; the query-result handle keeps the rest.
            List<string[]> batch = ValueLists.Read(results);
            if (batch.Count > 0)
            {
                Console.WriteLine(string.Join("\t", batch[0]));
            }
            for (int row = 0; batch.Count > 1; )
            {
                foreach (string[] values in batch.Skip(1))
                {
                    Console.WriteLine(string.Join("\t", values.Select(v => v ?? "NULL")));
                }
                row += batch.Count - 1;
                object more = null;
                if (Failed(client, client.LoadRemoteQueryResults(queryResult, ref more, row)))
                {
                    return 1;
                }
                batch = ValueLists.Read((byte[])more);
            }
            Console.WriteLine("rows changed: " + ValueLists.Read(paramsOut)[0][0]);
            client.RemoteDisconnect(connection);
            client.DestroyRemoteConnectionObject(connection);
            client.DestroyRemoteQueryResultObject(queryResult);
            client.DestroyProxy();
            return 0;
        }

        private static bool Failed(RemoteSqlClient client, int rc)
        {
            if (rc >= 0)
            {
                return false;
            }
            int code = 0, group = 0;
            string message = "";
            Console.Error.WriteLine("error " + rc + ": " + client.GetLastErrorMessage());
            if (client.GetRemoteLastError(ref code, ref group, ref message, 0) == 0)
            {
                Console.Error.WriteLine("last error of the server: " + message);
            }
            return true;
        }
    }
}
