/*
 * Runs statements through RemoteSqlClient with parameter and result lists encoded by ValueLists.
 * It loads buffered rows from a query result object starting at a given row, cancels a query, and
 * creates and destroys many query result handles. Row 0 of every result list holds the column
 * names. The handle test relies on the client sending destroys to the server in blocks of a
 * hundred, so a failure only shows when a block is completed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using db.fw.rsql;
using RemoteSqlServer;
using Xunit;

namespace dbfwrsql.Tests
{
    [Collection("RemoteSql")]
    public class QueryTests
    {
        private readonly ServerFixture server;

        public QueryTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void InsertAndSelectRunAndRowsAreLoadedInBatchesFromAFirstRow()
        {
            int connection;
            RemoteSqlClient client = server.Connect(out connection);
            int queryResult = client.CreateRemoteQueryResultObject();
            Assert.True(queryResult >= 1);
            List<string[]> rows;
            Assert.Equal(0, ServerFixture.Execute(client, connection, queryResult, "create table query_t(n integer, s text)", out rows));

            // Each inner array is one parameter row, and the null is carried through as a null
            // column value.
            object paramsIn = ValueLists.Write(new[] { new[] { "1", "one" }, new[] { "2", null }, new[] { "3", "three" } });
            byte[] paramsOut = null, results = null;
            string insert = "insert into query_t values (?, ?)";
            // Three statements run in one call, each taking the next parameter row. paramsOut
            // comes back as a single list holding "3".
            Assert.Equal(0, client.RemoteExecute(connection, new[] { insert, insert, insert }, 0, 0, queryResult, ref paramsIn, ref paramsOut, ref results));
            Assert.Equal("3", ValueLists.Read(paramsOut).Single().Single());

            Assert.Equal(0, ServerFixture.Execute(client, connection, queryResult, "select n, s from query_t where n > ? order by n", out rows, "0"));
            Assert.Equal(new[] { "n", "s" }, rows[0]);
            Assert.Equal(new[] { new[] { "1", "one" }, new[] { "2", null }, new[] { "3", "three" } }, rows.Skip(1));

            uint maxRows = 0;
            Assert.Equal(0, client.SetRemoteMaxBufferedRows(queryResult, 1));
            Assert.Equal(0, client.GetRemoteMaxBufferedRowCount(queryResult, ref maxRows));
            Assert.Equal(1u, maxRows);
            object loaded = null;
            // With at most one buffered row, loading from row index 2 returns the header plus only
            // the third data row (n = 3).
            Assert.Equal(0, client.LoadRemoteQueryResults(queryResult, ref loaded, 2));
            Assert.Equal(new[] { new[] { "n", "s" }, new[] { "3", "three" } }, ValueLists.Read((byte[])loaded));

            Assert.Equal(0, client.DestroyRemoteQueryResultObject(queryResult));
            client.DestroyProxy();
        }

        [Fact]
        public void CancelledQueryKeepsNoRowsToLoad()
        {
            int connection;
            RemoteSqlClient client = server.Connect(out connection);
            int queryResult = client.CreateRemoteQueryResultObject();
            List<string[]> rows;
            // With argument 300000 the data rows are 100000, 200000 and 300000, under the column
            // name x.
            Assert.Equal(0, ServerFixture.Execute(client, connection, queryResult, ServerFixture.SlowQuery, out rows, "300000"));
            Assert.Equal(new[] { "100000" }, rows[1]);
            object loaded = null;
            Assert.Equal(0, client.LoadRemoteQueryResults(queryResult, ref loaded, 1));
            Assert.Equal(new[] { new[] { "x" }, new[] { "200000" }, new[] { "300000" } }, ValueLists.Read((byte[])loaded));

            Assert.Equal(0, client.RemoteCancelQuery(queryResult));
            // After cancelling, nothing is left to load but the header row.
            Assert.Equal(0, client.LoadRemoteQueryResults(queryResult, ref loaded, 1));
            Assert.Equal(new[] { new[] { "x" } }, ValueLists.Read((byte[])loaded));
            client.DestroyProxy();
        }

        [Fact]
        public void QueryResultHandlesAreFetchedAndDestroyedInBlocksOfAHundred()
        {
            int connection;
            RemoteSqlClient client = server.Connect(out connection);
            // One hundred handles are created, all distinct and all at least 1.
            int[] handles = Enumerable.Range(0, 100).Select(i => client.CreateRemoteQueryResultObject()).ToArray();
            Assert.Equal(100, handles.Distinct().Count(h => h >= 1));
            object loaded = null;
            Assert.Equal(0, client.LoadRemoteQueryResults(handles[0], ref loaded, 0));
            foreach (int handle in handles)
            {
                Assert.Equal(0, client.DestroyRemoteQueryResultObject(handle));
            }
            // Once destroyed, a handle can no longer load results.
            Assert.True(client.LoadRemoteQueryResults(handles[0], ref loaded, 0) < 0);

            // a block the server cannot destroy is reported
            for (int i = 1; i < 100; i++)
            {
                Assert.Equal(0, client.DestroyRemoteQueryResultObject(handles[0]));
            }
            Assert.True(client.DestroyRemoteQueryResultObject(handles[0]) < 0);
            Assert.Equal("Remote server function DestroyQueryResultObject() failed. Reason: Unknown.", client.GetLastErrorMessage());
            client.DestroyProxy();
        }
    }
}
