/*
 * Stands in for the file transfer service with calls that touch no file and report success.
 * GetServiceInfo reports the version given to the constructor and the build number read from the
 * executing assembly. Every other method is virtual and returns ERROR_SUCCESS, an empty array or
 * zero, so a subclass can override just the calls a test needs to behave differently.
 */
using System;
using galsafen.fw;
using galsafen.fw.comm;

namespace galsafen.db.fr
{
  public class FileTransferMock : IFileTransfer
  {
    /// <summary>
    /// The version that GetServiceInfo reports, fixed at construction.
    /// </summary>
    private ServiceVersion expectedServiceVersion;

    public FileTransferMock(ServiceVersion expectedServiceVersion)
    {
      this.expectedServiceVersion = expectedServiceVersion;
    }

    public ServiceInfo GetServiceInfo()
    {
      // Return all versions calculated from current settings
      ServiceInfo serviceInfo = new ServiceInfo();
      serviceInfo.FullServiceVersion = expectedServiceVersion.Full;
      // Convert.ToUInt16 throws if the build number does not fit in 0 to 65535.
      serviceInfo.ServiceHostBuildNo = Convert.ToUInt16(ConfigurationHelper.GetBuildNoFromAssembly(System.Reflection.Assembly.GetExecutingAssembly()));

      return serviceInfo;
    }

    public virtual uint OpenFile(string databaseGuid, string entryGuid, string fileName, uint accessMode)
    {
      return (uint)WindowsError.ERROR_SUCCESS;
    }

    public virtual uint OpenFileAsZip(string databaseGuid, string entryGuid)
    {
      return (uint)WindowsError.ERROR_SUCCESS;
    }

    public virtual uint CloseFile(string databaseGuid, string entryGuid, string fileName)
    {
      return (uint)WindowsError.ERROR_SUCCESS;
    }

    public virtual uint CloseFileAsZip(string databaseGuid, string entryGuid)
    {
      return (uint)WindowsError.ERROR_SUCCESS;
    }

    public virtual uint ReadFile(string databaseGuid, string entryGuid, string fileName, long filePos, ref byte[] data, uint count)
    {
      // Replaces data with a new zero-filled array of count bytes whatever the file position, so a
      // count of 0 gives an empty array and a count of 4096 gives 4096 zero bytes.
      data = new byte[count];
      return (uint)WindowsError.ERROR_SUCCESS;
    }

    public virtual uint ReadFileAsZip(string databaseGuid, string entryGuid, long filePos, ref byte[] data, uint count)
    {
      // Zipped reads behave the same way: count zero bytes, with the position ignored.
      data = new byte[count];
      return (uint)WindowsError.ERROR_SUCCESS;
    }

    public virtual uint WriteFile(string databaseGuid, string entryGuid, string fileName, long filePos, byte[] data)
    {
      return (uint)WindowsError.ERROR_SUCCESS;
    }

    public virtual uint DeleteFile(string databaseGuid, string entryGuid, string fileName)
    {
      return (uint)WindowsError.ERROR_SUCCESS;
    }

    public virtual uint DeleteAllFiles(string databaseGuid, string entryGuid)
    {
      return (uint)WindowsError.ERROR_SUCCESS;
    }

    public virtual string[] GetFileList(string databaseGuid, string entryGuid)
    {
      // An empty array rather than null, so callers can loop over the result without a null check.
      return new string[0];
    }

    public virtual long GetFileSize(string databaseGuid, string entryGuid, string fileName)
    {
      // Every file reports a size of zero, which fits the empty list from GetFileList.
      return 0;
    }

    public virtual long GetFileSizeAsZip(string databaseGuid, string entryGuid)
    {
      return 0;
    }

    public virtual uint DownloadFile(string databaseGuid, string entryGuid, string srcFileName, string dstFilePath)
    {
      return (uint)WindowsError.ERROR_SUCCESS;
    }

    public virtual uint DownloadFileAsZip(string databaseGuid, string entryGuid, string dstFilePath)
    {
      return (uint)WindowsError.ERROR_SUCCESS;
    }

    public virtual uint UploadFile(string databaseGuid, string entryGuid, string srcFilePath, string dstFileName)
    {
      return (uint)WindowsError.ERROR_SUCCESS;
    }
  }
}
