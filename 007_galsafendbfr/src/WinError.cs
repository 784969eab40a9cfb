/*
 * Names Windows error codes as int constants in WinError, and two of them as members of the uint
 * enum WindowsError.
 */
namespace galsafen.db.fr
{
    // Windows error codes (winerror.h) that WIN_ERR and the clients use
    public static class WinError
    {
        public const int ERROR_SUCCESS = 0;
        public const int ERROR_INVALID_HANDLE = 6;
        public const int ERROR_NOT_SUPPORTED = 50;
        public const int ERROR_UNEXP_NET_ERR = 59;
        public const int ERROR_INVALID_PARAMETER = 87;
        public const int ERROR_CALL_NOT_IMPLEMENTED = 120;
        public const int ERROR_INVALID_NAME = 123;
        public const int ERROR_UNHANDLED_EXCEPTION = 574;
        public const int ERROR_MULTIPLE_FAULT_VIOLATION = 640;
        public const int ERROR_ASSERTION_FAILURE = 668;
        public const int ERROR_SERVICE_NOTIFICATION = 716;
        public const int ERROR_ERRORS_ENCOUNTERED = 774;
        public const int ERROR_EXCEPTION_IN_SERVICE = 1064;
        public const int ERROR_CANCELLED = 1223;
        public const int ERROR_INTERNAL_ERROR = 1359;
        public const int RPC_S_CALL_FAILED = 1726;
        public const int RPC_S_INTERNAL_ERROR = 1766;
        public const int RPC_S_COMM_FAILURE = 1820;
    }

    /// <summary>
    /// A uint base lets the mocks cast a member straight to their uint results; both members keep
    /// the same values as the WinError constants of the same names.
    /// </summary>
    public enum WindowsError : uint
    {
        ERROR_SUCCESS = 0,
        ERROR_CANCELLED = 1223,
    }
}
