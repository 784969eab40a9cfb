/*
 * WCF service contract for remote SQL access, where each method is an operation a remote client
 * invokes on the server. Calls are keyed by int handles. Create yields a client ID, and
 * CreateConnectionObject and CreateQueryResultObject take that ID and return ints of the kind
 * later passed as Connection and QueryResult. Values returned besides the result travel in ref
 * parameters, which WCF carries in both the request and the reply. Apart from Create, Destroy,
 * KeepAlive and Ping, each operation returns an int.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;

namespace db.fw.rsql
{
	/// <summary>
	/// Interface to be implemented on the server similar to the _RemoteSql interface to be
	/// implemented on the client.
	/// </summary>
	[ServiceContract()]
	public interface IRemoteSqlService
	{
		#region IRemoteSqlServer members

		/// <summary>
		/// Takes no arguments and returns an int client ID, used as the Client parameter of the
		/// other operations.
		/// </summary>
		[OperationContract]
		int Create();

		[OperationContract]
		void Destroy(int Client);

		[OperationContract]
		void KeepAlive(int Client);

		/// <summary>
		/// Needs no client ID, so it can be called before Create.
		/// </summary>
		[OperationContract]
		bool Ping();

		#endregion

		#region RemoteSql members

		/// <summary>
		/// The three version parts come back through the ref parameters.
		/// </summary>
		[OperationContract]
		int GetInterfaceVersion(uint InterfaceId, ref int Major, ref int Minor, ref int Micro);

		[OperationContract]
		int GetDatabasesList(ref string[] arrDatabaseAliases);

		[OperationContract]
		int DissolveAlias(string strAlias, ref string strDatabaseName, ref string strDatabaseLocation, ref int nDBMSType);

		[OperationContract]
		int CreateConnectionObject(int Client);

		[OperationContract]
		int DestroyConnectionObject(int Client, int Connection);

		[OperationContract]
		int Connect(int Client, int Connection, string DatabaseName, string DatabaseLocation, int DBMSType, string User, string Password);

		/// <summary>
		/// Takes the same parameters as Connect plus a Domain string.
		/// </summary>
		[OperationContract]
		int ConnectEx(int Client, int Connection, string DatabaseName, string DatabaseLocation, int DBMSType, string User, string Password, string Domain);

		[OperationContract]
		int Disconnect(int Client, int Connection);

		[OperationContract]
		int IsConnected(int Client, int Connection);

		[OperationContract]
		int GetClientVersion(int Client, int Connection);

		[OperationContract]
		int GetServerVersion(int Client, int Connection);

		[OperationContract]
		int GetServerVersionString(int Client, int Connection, ref string strVersion);

		[OperationContract]
		int InTran(int Client, int Connection);

		[OperationContract]
		int BeginTran(int Client, int Connection);

		[OperationContract]
		int CommitTran(int Client, int Connection);

		[OperationContract]
		int RollbackTran(int Client, int Connection);

		[OperationContract]
		int IsConnectionValid(int Client, int Connection);

		[OperationContract]
		int CreateQueryResultObject(int Client);

		/// <summary>
		/// Queue and Object parameters are untyped, so the serializer can only carry element types
		/// it knows.
		/// </summary>
		[OperationContract]
		int CreateQueryResultObjects(int Client, int nCount, ref Queue QueryResultObjects);
	
		[OperationContract]
		int DestroyQueryResultObject(int Client, int QueryResult);

		[OperationContract]
		int DestroyQueryResultObjects(int Client, Queue QueryResultObjects);

		[OperationContract]
		int LoadQueryResults(int Client, int QueryResult, ref Object Results, int FirstRow);

		[OperationContract]
		int GetMaxBufferedRowCount(int Client, int QueryHandle, ref uint uMaxBufferedRows);	

		[OperationContract]
		int SetMaxBufferedRows(int Client, int QueryHandle, uint uMaxBufferedRows);	

		[OperationContract]
		int CancelQuery(int Client, int QueryHandle);	

		[OperationContract]
		int Execute(int Client, int Connection, string[] SqlCommandTexts, int SqlCommandType, int SqlCommandSubType, int QueryResult, ref Object ParamsIn, ref byte[] ParamsOut, ref byte[] Results);

		/// <summary>
		/// Neither this nor GetLastErrorDetails takes a Client or Connection argument.
		/// </summary>
		[OperationContract]
		int GetLastError(ref int nErrCode, ref int nErrGroup, ref string strErrMsg, uint uMsgFlags);	

		[OperationContract]
		int GetLastErrorDetails(uint uFlags, ref int nErrCode, ref int nErrGroup, ref string strErrMsg, uint uMsgFlags);	

		#endregion
	}
}
