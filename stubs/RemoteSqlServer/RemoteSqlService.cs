// Stand-in for the remote SQL server's service (not in the tree): db.fw.rsql.IRemoteSqlService on SQLite
// databases through Mono.Data.Sqlite. It keeps clients (dropped when not kept alive for KeepAliveTiming's
// interval), their connections and query-result handles, runs the SQL it is given, keeps the last error
// (server-wide: the contract's GetLastError names no client) and supports transactions. Every *.db file of the
// database folder is an alias. SqlCommandType and SqlCommandSubType are not read, their codes belong to the
// absent native caller: a statement that returns columns is a query. User, password and domain are not read:
// SQLite has no log-in. Failures answer dbapi.dni.RemoteSqlErrorCodes; the byte layouts are in ValueLists.
// A query reads all its rows at once and keeps them with its query-result handle until they are loaded;
// CancelQuery drops the rows not loaded yet. (Mono's WCF serves the calls of one channel one after the other,
// so a client's cancel reaches the server only once that client's Execute has returned.)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Transactions;
using db.fw.rsql;
using dbapi.dni;
using Mono.Data.Sqlite;

namespace RemoteSqlServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class RemoteSqlService : IRemoteSqlService
    {
        public static string DatabaseFolder;

        // DBMS type reported for every alias: SQLite is the one DBMS this stand-in serves.
        private const int DbmsTypeSqlite = 0;
        // Error groups of GetLastError: errors of this server, and SQLite's own result codes.
        private const int ServerErrorGroup = 0;
        private const int DatabaseErrorGroup = 1;
        private const int Failure = (int)RemoteSqlErrorCodes.Err_UnspecifiedFailure;

        private class Client
        {
            public DateTime LastSeen = DateTime.Now;
            public readonly Dictionary<int, Connection> Connections = new Dictionary<int, Connection>();
            public readonly Dictionary<int, QueryResult> QueryResults = new Dictionary<int, QueryResult>();
        }

        private class Connection
        {
            public SqliteConnection Db;
            public SqliteTransaction Transaction;
        }

        private class QueryResult
        {
            public string[] Columns = new string[0];
            public List<string[]> Rows = new List<string[]>();
            public uint MaxBufferedRows = 100;
        }

        private readonly Dictionary<int, Client> clients = new Dictionary<int, Client>();
        private int lastHandle;
        private int lastErrCode;
        private int lastErrGroup;
        private string lastErrMsg = "";
        private string lastErrDetails = "";

        public int Create()
        {
            lock (clients)
            {
                foreach (int idle in clients.Where(c => DateTime.Now - c.Value.LastSeen > KeepAliveTiming.GetInterval()).Select(c => c.Key).ToList())
                {
                    Destroy(idle);
                }
                clients.Add(++lastHandle, new Client());
                return lastHandle;
            }
        }

        public void Destroy(int Client)
        {
            lock (clients)
            {
                Client client;
                if (clients.TryGetValue(Client, out client))
                {
                    clients.Remove(Client);
                    foreach (Connection connection in client.Connections.Values)
                    {
                        connection.Db?.Dispose();
                    }
                }
            }
        }

        public void KeepAlive(int Client)
        {
            lock (clients)
            {
                Client client;
                if (clients.TryGetValue(Client, out client))
                {
                    client.LastSeen = DateTime.Now;
                }
            }
        }

        public bool Ping()
        {
            return true;
        }

        public virtual int GetInterfaceVersion(uint InterfaceId, ref int Major, ref int Minor, ref int Micro)
        {
            if (InterfaceId != (uint)RemoteSqlInterfaces.RemoteSqlServerInterface)
            {
                return Fail(Failure, "Unknown interface " + InterfaceId + ".");
            }
            Major = VersionInfo.CurrentServerVersion.Major;
            Minor = VersionInfo.CurrentServerVersion.Minor;
            Micro = VersionInfo.CurrentServerVersion.Micro;
            return 0;
        }

        public int GetDatabasesList(ref string[] arrDatabaseAliases)
        {
            arrDatabaseAliases = Directory.GetFiles(DatabaseFolder, "*.db").Select(Path.GetFileNameWithoutExtension).OrderBy(a => a).ToArray();
            return 0;
        }

        public int DissolveAlias(string strAlias, ref string strDatabaseName, ref string strDatabaseLocation, ref int nDBMSType)
        {
            if (!File.Exists(Path.Combine(DatabaseFolder, strAlias + ".db")))
            {
                return Fail(Failure, "Unknown alias " + strAlias + ".");
            }
            strDatabaseName = strAlias + ".db";
            strDatabaseLocation = DatabaseFolder;
            nDBMSType = DbmsTypeSqlite;
            return 0;
        }

        public int CreateConnectionObject(int Client)
        {
            return Add(Client, c => c.Connections, new Connection());
        }

        public int DestroyConnectionObject(int Client, int Connection)
        {
            return Run(Client, Connection, c =>
            {
                c.Db?.Dispose();
                lock (clients)
                {
                    clients[Client].Connections.Remove(Connection);
                }
                return 0;
            });
        }

        public int Connect(int Client, int Connection, string DatabaseName, string DatabaseLocation, int DBMSType, string User, string Password)
        {
            return ConnectEx(Client, Connection, DatabaseName, DatabaseLocation, DBMSType, User, Password, null);
        }

        public int ConnectEx(int Client, int Connection, string DatabaseName, string DatabaseLocation, int DBMSType, string User, string Password, string Domain)
        {
            return Run(Client, Connection, c =>
            {
                c.Db?.Dispose();
                c.Transaction = null;
                c.Db = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = Path.Combine(DatabaseLocation, DatabaseName) }.ConnectionString);
                // Open asks for the ambient transaction, which throws on the threads where Mono's net.tcp channels
                // left a completed transaction scope; transactions here are BeginTran's.
                using (new TransactionScope(TransactionScopeOption.Suppress))
                {
                    c.Db.Open();
                }
                return 0;
            });
        }

        public int Disconnect(int Client, int Connection)
        {
            return Run(Client, Connection, c =>
            {
                c.Transaction = null;
                c.Db?.Close();
                return 0;
            });
        }

        public int IsConnected(int Client, int Connection)
        {
            return Run(Client, Connection, c => c.Db != null && c.Db.State == System.Data.ConnectionState.Open ? 1 : 0);
        }

        public int IsConnectionValid(int Client, int Connection)
        {
            lock (clients)
            {
                Client client;
                return clients.TryGetValue(Client, out client) && client.Connections.ContainsKey(Connection) ? 1 : 0;
            }
        }

        public int GetClientVersion(int Client, int Connection)
        {
            return Run(Client, Connection, c => VersionNumber(SqliteConnection.SQLiteVersion));
        }

        public int GetServerVersion(int Client, int Connection)
        {
            return Run(Client, Connection, c => VersionNumber(c.Db.ServerVersion));
        }

        public int GetServerVersionString(int Client, int Connection, ref string strVersion)
        {
            string version = null;
            int rc = Run(Client, Connection, c =>
            {
                version = c.Db.ServerVersion;
                return 0;
            });
            strVersion = version ?? strVersion;
            return rc;
        }

        public int InTran(int Client, int Connection)
        {
            return Run(Client, Connection, c => c.Transaction != null ? 1 : 0);
        }

        public int BeginTran(int Client, int Connection)
        {
            return Run(Client, Connection, c =>
            {
                if (c.Transaction != null)
                {
                    throw new InvalidOperationException("A transaction is already active.");
                }
                c.Transaction = c.Db.BeginTransaction();
                return 0;
            });
        }

        public int CommitTran(int Client, int Connection)
        {
            return EndTran(Client, Connection, t => t.Commit());
        }

        public int RollbackTran(int Client, int Connection)
        {
            return EndTran(Client, Connection, t => t.Rollback());
        }

        public int CreateQueryResultObject(int Client)
        {
            return Add(Client, c => c.QueryResults, new QueryResult());
        }

        public int CreateQueryResultObjects(int Client, int nCount, ref Queue QueryResultObjects)
        {
            var handles = new Queue();
            for (int i = 0; i < nCount; i++)
            {
                int handle = CreateQueryResultObject(Client);
                if (handle < 0)
                {
                    return handle;
                }
                handles.Enqueue(handle);
            }
            QueryResultObjects = handles;
            return 0;
        }

        public int DestroyQueryResultObject(int Client, int QueryResult)
        {
            int rc;
            if (Find(Client, QueryResult, c => c.QueryResults, out rc) != null)
            {
                lock (clients)
                {
                    clients[Client].QueryResults.Remove(QueryResult);
                }
            }
            return rc;
        }

        public int DestroyQueryResultObjects(int Client, Queue QueryResultObjects)
        {
            int rc = 0;
            foreach (object handle in QueryResultObjects)
            {
                rc = Math.Min(rc, DestroyQueryResultObject(Client, (int)handle));
            }
            return rc;
        }

        public int LoadQueryResults(int Client, int QueryResult, ref object Results, int FirstRow)
        {
            int rc;
            QueryResult query = Find(Client, QueryResult, c => c.QueryResults, out rc);
            if (query != null)
            {
                Results = Batch(query, FirstRow);
            }
            return rc;
        }

        public int GetMaxBufferedRowCount(int Client, int QueryHandle, ref uint uMaxBufferedRows)
        {
            int rc;
            QueryResult query = Find(Client, QueryHandle, c => c.QueryResults, out rc);
            if (query != null)
            {
                uMaxBufferedRows = query.MaxBufferedRows;
            }
            return rc;
        }

        public int SetMaxBufferedRows(int Client, int QueryHandle, uint uMaxBufferedRows)
        {
            int rc;
            QueryResult query = Find(Client, QueryHandle, c => c.QueryResults, out rc);
            if (query != null)
            {
                query.MaxBufferedRows = uMaxBufferedRows;
            }
            return rc;
        }

        public int CancelQuery(int Client, int QueryHandle)
        {
            int rc;
            QueryResult query = Find(Client, QueryHandle, c => c.QueryResults, out rc);
            if (query != null)
            {
                query.Rows = new List<string[]>();
            }
            return rc;
        }

        // Runs the statements in order on the connection (inside its transaction, if any), binding the i-th list
        // of ParamsIn to the i-th statement. The rows of the last query go to the query-result handle (when one is
        // given) and its first batch to Results; ParamsOut gets the number of rows changed.
        public int Execute(int Client, int Connection, string[] SqlCommandTexts, int SqlCommandType, int SqlCommandSubType, int QueryResult, ref object ParamsIn, ref byte[] ParamsOut, ref byte[] Results)
        {
            int rc = 0;
            QueryResult query = QueryResult > 0 ? Find(Client, QueryResult, c => c.QueryResults, out rc) : new QueryResult();
            if (query == null)
            {
                return rc;
            }
            List<string[]> parameters = ValueLists.Read(ParamsIn as byte[]);
            int changed = 0;
            bool queried = false;
            rc = Run(Client, Connection, c =>
            {
                string statement = "";
                try
                {
                    for (int i = 0; i < SqlCommandTexts.Length; i++)
                    {
                        statement = SqlCommandTexts[i];
                        using (var command = new SqliteCommand(statement, c.Db, c.Transaction))
                        {
                            foreach (string value in i < parameters.Count ? parameters[i] : new string[0])
                            {
                                command.Parameters.Add(new SqliteParameter { Value = (object)value ?? DBNull.Value });
                            }
                            using (SqliteDataReader reader = command.ExecuteReader())
                            {
                                if (reader.FieldCount > 0)
                                {
                                    ReadRows(reader, query);
                                    queried = true;
                                }
                                changed += Math.Max(reader.RecordsAffected, 0);
                            }
                        }
                    }
                    return 0;
                }
                catch (Exception e)
                {
                    return Fail(e, statement);
                }
            });
            if (rc >= 0)
            {
                ParamsOut = ValueLists.Write(new[] { new[] { changed.ToString(CultureInfo.InvariantCulture) } });
                Results = queried ? Batch(query, 0) : new byte[0];
            }
            return rc;
        }

        public int GetLastError(ref int nErrCode, ref int nErrGroup, ref string strErrMsg, uint uMsgFlags)
        {
            lock (clients)
            {
                nErrCode = lastErrCode;
                nErrGroup = lastErrGroup;
                strErrMsg = lastErrMsg;
                return 0;
            }
        }

        public int GetLastErrorDetails(uint uFlags, ref int nErrCode, ref int nErrGroup, ref string strErrMsg, uint uMsgFlags)
        {
            lock (clients)
            {
                nErrCode = lastErrCode;
                nErrGroup = lastErrGroup;
                strErrMsg = lastErrDetails;
                return 0;
            }
        }

        private static void ReadRows(SqliteDataReader reader, QueryResult query)
        {
            var columns = new string[reader.FieldCount];
            for (int i = 0; i < columns.Length; i++)
            {
                columns[i] = reader.GetName(i);
            }
            var rows = new List<string[]>();
            while (reader.Read())
            {
                var row = new string[columns.Length];
                for (int i = 0; i < row.Length; i++)
                {
                    row[i] = reader.IsDBNull(i) ? null : Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
                }
                rows.Add(row);
            }
            query.Columns = columns;
            query.Rows = rows;
        }

        private static byte[] Batch(QueryResult query, int firstRow)
        {
            var lists = new List<string[]> { query.Columns };
            lists.AddRange(query.Rows.Skip(firstRow).Take((int)Math.Min(query.MaxBufferedRows, int.MaxValue)));
            return ValueLists.Write(lists);
        }

        // "3.40.1" -> 3040001
        private static int VersionNumber(string version)
        {
            int[] parts = version.Split('.').Select(p => int.Parse(p, CultureInfo.InvariantCulture)).Concat(new[] { 0, 0, 0 }).ToArray();
            return parts[0] * 1000000 + parts[1] * 1000 + parts[2];
        }

        private int Add<T>(int Client, Func<Client, Dictionary<int, T>> table, T item)
        {
            lock (clients)
            {
                Client client;
                if (!clients.TryGetValue(Client, out client))
                {
                    return Fail((int)RemoteSqlErrorCodes.Err_ClientIdentificationMismatch, "Unknown client " + Client + ".");
                }
                table(client).Add(++lastHandle, item);
                return lastHandle;
            }
        }

        private T Find<T>(int Client, int handle, Func<Client, Dictionary<int, T>> table, out int rc) where T : class
        {
            lock (clients)
            {
                Client client;
                T item = null;
                if (!clients.TryGetValue(Client, out client))
                {
                    rc = Fail((int)RemoteSqlErrorCodes.Err_ClientIdentificationMismatch, "Unknown client " + Client + ".");
                }
                else if (!table(client).TryGetValue(handle, out item))
                {
                    rc = Fail(Failure, "Unknown handle " + handle + ".");
                }
                else
                {
                    rc = 0;
                }
                return item;
            }
        }

        // Runs an action on a connection of a client, one action at a time per connection.
        private int Run(int Client, int Connection, Func<Connection, int> action)
        {
            int rc;
            Connection connection = Find(Client, Connection, c => c.Connections, out rc);
            if (connection == null)
            {
                return rc;
            }
            try
            {
                lock (connection)
                {
                    return action(connection);
                }
            }
            catch (Exception e)
            {
                return Fail(e, "");
            }
        }

        private int EndTran(int Client, int Connection, Action<SqliteTransaction> end)
        {
            return Run(Client, Connection, c =>
            {
                if (c.Transaction == null)
                {
                    throw new InvalidOperationException("No transaction is active.");
                }
                end(c.Transaction);
                c.Transaction = null;
                return 0;
            });
        }

        private int Fail(int code, string message)
        {
            return Fail(code, ServerErrorGroup, code, message, message);
        }

        private int Fail(Exception e, string statement)
        {
            var sqlite = e as SqliteException;
            string details = statement.Length > 0 ? e.Message + " Statement: " + statement : e.Message;
            return sqlite != null
                ? Fail(Failure, DatabaseErrorGroup, (int)sqlite.ErrorCode, e.Message, details)
                : Fail(Failure, ServerErrorGroup, Failure, e.Message, details);
        }

        private int Fail(int rc, int group, int code, string message, string details)
        {
            lock (clients)
            {
                lastErrCode = code;
                lastErrGroup = group;
                lastErrMsg = message;
                lastErrDetails = details;
            }
            return rc;
        }
    }
}
