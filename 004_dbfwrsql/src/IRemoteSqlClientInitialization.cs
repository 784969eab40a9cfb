/*
 * Declares COM-visible client setup and teardown calls, each returning a bool and passing an error
 * message back by ref.
 */
using System;
using System.Runtime.InteropServices;

namespace db.fw.rsql
{
	 [Guid("8B62D849-5DBD-4FFE-9384-CBF2E9F9EA18"),
	 System.Runtime.InteropServices.ComVisible(true)]
	 public interface IRemoteSqlClientInitialization
	 {
		  bool InitializeClient( ref string errorLogMessage, string applicationDataDirectory );
		  bool DeinitializeClient( ref string errorLogMessage );
	 }
}
