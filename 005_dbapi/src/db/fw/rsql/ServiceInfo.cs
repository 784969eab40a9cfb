/*
 * Supplies two fixed strings: the full name of the IRemoteSqlService contract and a config file
 * name.
 */
using System.ServiceModel;

namespace db.fw.rsql
{
	public class ServiceInfo
	{
		public static string FullContractName
		{
			get { return "db.fw.rsql.IRemoteSqlService"; }
		}
		public static string ConfigFilename
		{
			get { return "RemoteSql.config"; }
		}
	}
}
