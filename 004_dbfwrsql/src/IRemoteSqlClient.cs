/*
 * Declares the COM-visible contract of a remote SQL client: resolving database aliases, creating
 * and destroying connection and query-result objects, connecting, running transactions and
 * queries, buffering and loading result rows, reading error details, managing a server proxy by
 * URL and setting client timeouts. Objects are referred to by int handles: the create methods
 * return an int, and later members take an int named Connection, QueryResult or QueryHandle. Most
 * members report status through an int return and pass data back through ref parameters.
 */
using System;
using System.Runtime.InteropServices;

namespace db.fw.rsql
{
	 /// <summary>
	 /// The Guid fixes the interface identity seen by COM clients, so changing it, or reordering or
	 /// changing the members below, breaks clients built against the current layout.
	 /// </summary>
	 [Guid( "5A20DD6D-7F9E-4CBB-9D10-76FE6A322045" )]
	 [ComVisible( true )]
	 public interface IRemoteSqlClient
	 {
		  int GetRemoteDatabasesList( ref string[] arrDatabaseAliases );
		  int RemoteDissolveAlias( string strAlias, ref string strDatabaseName, ref string strDatabaseLocation, ref int nDBMSType );
		  int CreateRemoteConnectionObject();
		  int DestroyRemoteConnectionObject( int Connection );
		  int RemoteConnect( int Connection, string strDatabaseName, string strDatabaseLocation, int nDBMSType, string strUser, string strPassword, string strDomain );
		  int RemoteDisconnect( int Connection );
		  int RemoteIsConnected( int Connection );
		  int RemoteGetClientVersion( int Connection );
		  int RemoteGetServerVersion( int Connection );
		  int RemoteGetServerVersionString( int Connection, ref string strVersion );
		  int RemoteInTran( int Connection );
		  int RemoteBeginTran( int Connection );
		  int RemoteCommitTran( int Connection );
		  int RemoteRollbackTran( int Connection );
		  int IsRemoteConnectionValid( int Connection );
		  int CreateRemoteQueryResultObject();
		  int DestroyRemoteQueryResultObject( int QueryResult );
		  int LoadRemoteQueryResults( int QueryHandle, ref Object Results, int FirstRow );
		  int GetRemoteMaxBufferedRowCount( int QueryHandle, ref uint uMaxBufferedRows );
		  int SetRemoteMaxBufferedRows( int QueryHandle, uint uMaxBufferedRows );
		  int RemoteCancelQuery( int QueryHandle );
		  int RemoteExecute( int Connection, string[] SqlCommandTexts, int SqlCommandType, int SqlCommandSubType, int QueryResult, ref Object ParamsIn, ref byte[] pParamsOut, ref byte[] Results );
		  int GetRemoteLastError( ref int nErrCode, ref int nErrGroup, ref string strErrMsg, uint uFlags );
		  int GetRemoteLastErrorDetails( uint uFlags, ref int nErrCode, ref int nErrGroup, ref string strErrMsg, uint uMsgFlags );
		  int IsServerResponding( string strServerURL );
		  int CreateProxy( string strServerURL );
		  int DestroyProxy();
		  int GetInterfaceVersion( uint InterfaceId, ref int Major, ref int Minor, ref int Micro );
		  string GetLastErrorMessage();
		  void ConfigureClientTimeouts( int nShortTimeout, int nLongTimeout, bool bEnableTimeoutDynamics );
		  void ConfigureInvalidURLList( bool bEnableBlocking, int nCleanupInterval );
	 };

}
