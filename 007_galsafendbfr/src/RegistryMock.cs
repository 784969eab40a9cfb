/*
 * Stands in for the registry interface without any backing store: every operation other than
 * GetServiceInfo returns 1 and fills its ref outputs with fixed values. Callers therefore always
 * see databases as registered, image files as well-known types, and new entries as receiving the
 * same placeholder guid. GetServiceInfo is the only method that computes anything, building its
 * result from the constructor's expected version and the executing assembly. The operations are
 * virtual, so a subclass can override individual ones.
 */
using System;
using galsafen.fw;
using galsafen.fw.comm;
using System.Reflection;

namespace galsafen.db.fr
{
  public class RegistryMock : IRegistry
  {
    private ServiceVersion expectedServiceVersion;

    public RegistryMock(ServiceVersion expectedServiceVersion)
    {
      this.expectedServiceVersion = expectedServiceVersion;
    }

    public ServiceInfo GetServiceInfo()
    {
      ServiceVersion expectedFullServiceVersion = expectedServiceVersion;
      ushort expectedMajorVersion = expectedFullServiceVersion.Major;
      ushort expectedMinorVersion = expectedFullServiceVersion.Minor;
      var assembly = System.Reflection.Assembly.GetExecutingAssembly();

      // Return all versions calculated from current settings
      ServiceInfo serviceInfo = new ServiceInfo();
      // Major fills the upper 16 bits and minor the lower 16; for example, major 2 and minor 5
      // give 0x00020005, which is 131077.
      serviceInfo.FullServiceVersion = Convert.ToUInt32(((uint)expectedMajorVersion << 16) + expectedMinorVersion);
      // The build number is read from the assembly that contains this class; Convert.ToUInt16
      // throws if the value does not fit in 16 bits.
      serviceInfo.ServiceHostBuildNo = Convert.ToUInt16(ConfigurationHelper.GetBuildNoFromAssembly(assembly));

      return serviceInfo;
    }

    public virtual int RegisterDatabase(string databaseGuid)
    {
      return 1;
    }

    public virtual int IsDatabaseRegistered(string databaseGuid, ref bool isRegistered)
    {
      isRegistered = true;
      return 1;
    }

    public virtual int UnregisterDatabase(string databaseGuid)
    {
      return 1;
    }

    public virtual int RemoveAllEntriesFromDatabase(string databaseGuid)
    {
      return 1;
    }

    public virtual int CreateEntry(string databaseGuid, ref string entryGuid, string entryName, string entryType)
    {
      entryGuid = "<entry guid>";
      return 1;
    }

    public virtual int CreateEntryForVolume(string databaseGuid, string volumeGuid, ref string entryGuid, string entryName, string entryType)
    {
      entryGuid = "<entry guid>";
      return 1;
    }

    public virtual int RegisterImage(string databaseGuid, string imageGuid, string registrationData)
    {
      return 1;
    }

    public virtual int IsWellKnownImageType(string imageFileName, ref bool isWellKnownType)
    {
      isWellKnownType = true;
      return 1;
    }

    public virtual int RemoveImage(string databaseGuid, string imageGuid)
    {
      return 1;
    }

    public virtual int RegisterFile(string databaseGuid, string referenceGuid, string fileGuid, string fileName, string registrationData)
    {
      return 1;
    }

    public virtual int RemoveFile(string databaseGuid, string referenceGuid, string fileGuid)
    {
      return 1;
    }
  }
}
