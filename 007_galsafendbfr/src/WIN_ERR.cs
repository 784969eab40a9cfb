namespace galsafen.db.fr
{
    public enum WIN_ERR
    {
        SUCCESS          = WinError.ERROR_SUCCESS,  //  0 - The operation completed successfully.
        INVALID_HANDLE   = WinError.ERROR_INVALID_HANDLE,  //  6 - The handle is invalid.

        NOT_SUPPORTED    = WinError.ERROR_NOT_SUPPORTED,  // 50 - The request is not supported.

        UNEXP_NET_ERR = WinError.ERROR_UNEXP_NET_ERR,  // 59 - An unexpected network error occurred.

        INVALID_PARAMETER = WinError.ERROR_INVALID_PARAMETER,  // 87 - The parameter is incorrect. 

        CALL_NOT_IMPLEMENTED = WinError.ERROR_CALL_NOT_IMPLEMENTED,  // 120 - This function is not supported on this system.
        INVALID_NAME = WinError.ERROR_INVALID_NAME,  // 123 - The filename, directory name, or volume label syntax is incorrect.

        UNHANDLED_EXCEPTION = WinError.ERROR_UNHANDLED_EXCEPTION,  // 574

        MULTIPLE_FAULT_VIOLATION = WinError.ERROR_MULTIPLE_FAULT_VIOLATION,  // 640

        ASSERTION_FAILURE = WinError.ERROR_ASSERTION_FAILURE,  // 668 - An assertion failure has occurred.
        SERVICE_NOTIFICATION = WinError.ERROR_SERVICE_NOTIFICATION,  // 716

        ERRORS_ENCOUNTERED = WinError.ERROR_ERRORS_ENCOUNTERED,  // 774

        EXCEPTION_IN_SERVICE = WinError.ERROR_EXCEPTION_IN_SERVICE,  // 1064 - An exception occurred in the service when handling the control request.

        CANCELLED = WinError.ERROR_CANCELLED,  // 1223 - The operation was canceled by the user.
        INTERNAL_ERROR = WinError.ERROR_INTERNAL_ERROR,  // 1359 - An internal error occurred.

        RPC_S_CALL_FAILED = WinError.RPC_S_CALL_FAILED,  // 1726 - The remote procedure call failed.
        RPC_S_INTERNAL_ERROR = WinError.RPC_S_INTERNAL_ERROR,  // 1766

        RPC_S_COMM_FAILURE = WinError.RPC_S_COMM_FAILURE,  // 1820
    }
}
