/*
 * Checks how failures are reported. A bad statement leaves a short error and a detailed error on
 * the server, which the client can fetch. A call that runs past the client timeouts shows an abort
 * dialog; pressing abort makes the call return -1002, and its URL is then refused with -1003 until
 * the server call has ended. Timeout and URL-list settings live in the client, so the test sets
 * them back in a finally block for the other tests on the shared server.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using db.fw.rsql;
using Xunit;

namespace dbfwrsql.Tests
{
    [Collection("RemoteSql")]
    public class ErrorTests
    {
        private readonly ServerFixture server;

        public ErrorTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void BadStatementLeavesItsErrorOnServerAndClient()
        {
            int connection;
            RemoteSqlClient client = server.Connect(out connection);
            List<string[]> rows;
            // -1000 marks a failure inside the server function, and the message gives the reason
            // Unknown.
            Assert.Equal(-1000, ServerFixture.Execute(client, connection, 0, "selec 1", out rows));
            Assert.Equal("Remote server function Execute() failed. Reason: Unknown.", client.GetLastErrorMessage());

            int code = 0, group = 0;
            string message = "";
            // The short error leaves out the statement text, while the detailed one includes it.
            Assert.Equal(0, client.GetRemoteLastError(ref code, ref group, ref message, 0));
            Assert.Equal(1, code); // SQLite's SQLITE_ERROR
            Assert.Contains("syntax error", message);
            Assert.DoesNotContain("selec 1", message);
            Assert.Equal(0, client.GetRemoteLastErrorDetails(0, ref code, ref group, ref message, 0));
            Assert.Contains("syntax error", message);
            Assert.Contains("selec 1", message);
            client.DestroyProxy();
        }

        [Fact]
        public void CallOutlivingItsTimeoutIsAbortedAndItsUrlBlockedUntilTheCallEnds()
        {
            int connection;
            RemoteSqlClient client = server.Connect(out connection);
            int queryResult = client.CreateRemoteQueryResultObject();
            client.ConfigureInvalidURLList(true, 0);
            client.ConfigureClientTimeouts(300, 300, false);
            try
            {
                // a call that ends while the dialog is up answers as usual and hides the dialog
                List<string[]> rows;
                // This run ends while the dialog is up, so it returns 0 with all its rows and the
                // dialog is hidden again.
                Assert.Equal(0, ServerFixture.Execute(client, connection, queryResult, ServerFixture.SlowQuery, out rows, "3000000"));
                Assert.Equal(new[] { "3000000" }, rows[30]);
                Assert.Equal(0, llrcWrapper.llrcIsAbortDlg());

                // The background task polls every 20 ms until the dialog appears, then presses
                // abort, standing in for the user.
                Task presser = Task.Run(() =>
                {
                    while (llrcWrapper.llrcIsAbortDlg() == 0)
                    {
                        Thread.Sleep(20);
                    }
                    ServerFixture.llrcPressAbort();
                });
                var started = DateTime.Now;
                // This longer run is aborted and returns -1002.
                Assert.Equal(-1002, ServerFixture.Execute(client, connection, queryResult, ServerFixture.SlowQuery, out rows, "6000000"));
                Assert.True(presser.Wait(1000));
                // Abort cannot come before the client timeout has elapsed, so at least 300 ms must
                // pass.
                Assert.True(DateTime.Now - started >= TimeSpan.FromMilliseconds(300));
                Assert.Equal(0, llrcWrapper.llrcIsAbortDlg());

                Assert.Equal(-1003, client.RemoteInTran(connection));
                // once the aborted call has ended, the URL is taken off the list
                var deadline = DateTime.Now.AddSeconds(30);
                int rc;
                // The loop polls until the URL is released or 30 seconds pass. The assertion below
                // then requires a normal 0 answer.
                while ((rc = client.RemoteInTran(connection)) == -1003 && DateTime.Now < deadline)
                {
                    Thread.Sleep(100);
                }
                Assert.Equal(0, rc);
            }
            finally
            {
                // The values are set back even if an assertion failed, because the client is
                // shared through the fixture.
                client.ConfigureClientTimeouts(5000, 10000, true);
                client.ConfigureInvalidURLList(false, 0);
            }
            client.DestroyProxy();
        }
    }
}
