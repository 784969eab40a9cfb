/*
 * Declares one interop status constant, a negative code for lost server data.
 */
namespace dbapi.dnutil
{
	public class CDBAPIInteropConstants
	{
		public const int LLDB_SRV_DATA_LOST = -1000;
	}
}
