using System.Linq;

namespace dbapi.dni
{
	public enum RemoteSqlErrorCodes
	{
		Success = 0,

		/* ***** 'General client' errors ***** */

		Err_UnspecifiedFailure = -1000, //!< This is catch all error code. As soon as the meaning of a remote failure code is proven ambiguous during development, a dedicated failure code shall be introduced. Circumvent usage in any case. (Pehaps only as exception is if any failure code is used in the server object's GetLastError() method for an error returned from cfw_GetLastError().)

		Err_ClientIdentificationMismatch = -1001, //!< If a client ID is delivered as parameter value in a function call, which is not known to the server.

		Err_RemCallExceededPresetTimeout = -1002, //!< The remote method called did not respond within the given time frame.

		Err_URLListedInInvalidURLList = -1003, //!< The URL had been tried before and has been definitely proven to be invalid.

		Err_InvalidURLListExceedsMaximum = -1004,

		Err_ServerNotFound = -1005, //!< The server was not retrievable via all of the given URLs.

		// A server other than the given one would have been found to exist but has been definitely proven to expose an incompatible interface.
		Err_InterfaceVersionMismatch = -1006,

		// In the normal case if an exception was thrown in the communication chain the exception is transformed into a defined error code and passed to the remote callee. If a retry fails as well, this error code is returned instead of a Err_ServerNotFound.
		Err_MultipleSubsequentWebExceptions = -1007,

		Err_ServerVersionWithoutWinAuth = -1008,

		Err_ConnectionRefused = -1009
	}
}
