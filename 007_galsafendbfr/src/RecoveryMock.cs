/*
 * Stands in for the recovery service with calls that do nothing and return 1. GetServiceInfo
 * reports the constructor's version with the executing assembly's build number. Every call is
 * virtual, so a test can override it.
 */
using System;
using galsafen.fw;
using galsafen.fw.comm;

namespace galsafen.db.fr
{
  public class RecoveryMock : IRecovery
  {
    private ServiceVersion expectedServiceVersion;

    public RecoveryMock(ServiceVersion expectedServiceVersion)
    {
      this.expectedServiceVersion = expectedServiceVersion;
    }

    public ServiceInfo GetServiceInfo()
    {
      // Return all versions calculated from current settings
      ServiceInfo serviceInfo = new ServiceInfo();
      serviceInfo.FullServiceVersion = expectedServiceVersion.Full;
      serviceInfo.ServiceHostBuildNo = Convert.ToUInt16(ConfigurationHelper.GetBuildNoFromAssembly(System.Reflection.Assembly.GetExecutingAssembly()));

      return serviceInfo;
    }

    public virtual int StartRebuild()
    {
      return 1;
    }

    public virtual int StopRebuild()
    {
      return 1;
    }

    /// <summary>
    /// All four progress counters become zero, so a caller sees no entries and no volumes; the
    /// method returns 1.
    /// </summary>
    public virtual int GetRebuildProgress(ref Int32 entryProgress, ref Int32 totalEntries, ref Int32 volumeProgress, ref Int32 totalVolumes)
    {
      entryProgress = 0;
      totalEntries = 0;
      volumeProgress = 0;
      totalVolumes = 0;
      return 1;
    }
  }
}
