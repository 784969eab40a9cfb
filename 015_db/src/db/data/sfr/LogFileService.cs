/*
 * Builds a ServiceInfo from a fixed full version and a build number read from the executing
 * assembly; Convert.ToUInt16 throws if that number lies outside 0 to 65535.
 */
using System;
using galsafen.fw;
using galsafen.fw.comm;

namespace db.data.sfr {
	public partial class LogFileService : ILogFileService
	{
		public virtual ServiceInfo GetServiceInfo() {
			ServiceInfo serviceInfo = new ServiceInfo();
			serviceInfo.FullServiceVersion = Convert.ToUInt32(1966080);
			System.Reflection.Assembly Me = System.Reflection.Assembly.GetExecutingAssembly();
			serviceInfo.ServiceHostBuildNo = System.Convert.ToUInt16(ConfigurationHelper.GetBuildNoFromAssembly(Me));
			return serviceInfo;
		}
	}
}
