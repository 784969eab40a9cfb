/*
 * MinInterface and DefaultInterface share 0, and MaxInterface aliases 4, bounding the interface
 * IDs.
 */
namespace dbapi.dni
{
	public enum RemoteSqlInterfaces
	{
		MinInterface				= 0,
		DefaultInterface			= 0,
		RemoteClientImplementation	= 1,
		RemoteSqlServerInterface	= 2,
		RemoteSqlClientInterface	= 3,
		RemoteServerImplementation	= 4,
		MaxInterface				= 4
	}
}
