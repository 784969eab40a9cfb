/*
 * Holds fixed error texts and builds failure messages for remote client or server functions.
 */
using System;

namespace dbapi.dni
{
	public class ErrMsg
	{
		public const string ConcatReason = "Reason:";
		public const string ConcatException = "Exception:";
		public const string Unknown = "Unknown.";
		public const string ClientNotInitialized = "Client not initialized.";
		public const string InvalidConnectionHandle = "Invalid connection handle.";

		/// <summary>
		/// Adds the joiner and cause only when strCause is non-empty, so ("Connect", "timeout",
		/// ConcatReason) gives "Remote client function Connect failed. Reason: timeout". A null
		/// strCause throws.
		/// </summary>
		public static string FormatClientFnFailMsg(string strFnName, string strCause, string strConcatBy)
		{
			string strMsg;
			strMsg = "Remote client function " + strFnName + " failed.";
			if (strCause.Length > 0)
			{
				strMsg = strMsg + " " + strConcatBy + " " + strCause;
			}
			return strMsg;
		}

		/// <summary>
		/// Works like FormatClientFnFailMsg, with "server" in place of "client".
		/// </summary>
		public static string FormatServerFnFailMsg(string strFnName, string strCause, string strConcatBy)
		{
			string strMsg;
			strMsg = "Remote server function " + strFnName + " failed.";
			if (strCause.Length > 0)
			{
				strMsg = strMsg + " " + strConcatBy + " " + strCause;
			}
			return strMsg;
		}
	}
}
