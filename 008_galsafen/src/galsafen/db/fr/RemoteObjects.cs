/*
 * The object behind a native CRemoteObjects (Module1.GetRemoteObjects): for one server URL and a client config file
 * it creates 007's image, registry, file-transfer and recovery clients with 003's
 * ConfigurableChannelCreator, and hands each one out once its service has answered the version that
 * the clients were built for.
 */
using System;
using galsafen.fw.comm;

namespace galsafen.db.fr
{
  /// <summary>
  /// Each service's version is checked lazily, on the first call of its getter, and only a passing
  /// check is remembered.
  /// </summary>
  public class RemoteObjects : IDisposable
  {
    // the client endpoints of the fr services, in the application data directory
    public const string DefaultConfigFile = "fr.config";

    /// <summary>
    /// Handed to all four clients as the version they were built for; one change here moves all of
    /// them.
    /// </summary>
    private static readonly ServiceVersion expectedServiceVersion = new ServiceVersion(30, 0);
    private readonly RemoteImage image;
    private readonly RemoteRegistry registry;
    private readonly RemoteFileTransfer fileTransfer;
    private readonly RemoteRecovery recovery;
    /// <summary>
    /// A flag becomes true only when CheckVersion returns; a mismatch throws before the assignment,
    /// so the next getter call queries the service again.
    /// </summary>
    private bool imageChecked, registryChecked, fileTransferChecked, recoveryChecked;

    public RemoteObjects(string serverUrl) : this(serverUrl, DefaultConfigFile)
    {
    }

    public RemoteObjects(string serverUrl, string configFile)
    {
      // Each client gets its own channel from configFile and serverUrl, chosen by the endpoint
      // name in the third argument.
      image = new RemoteImage(ConfigurableChannelCreator<IImageService>.CreateChannelFromServerUrl(configFile, serverUrl, "ImageService"), expectedServiceVersion);
      registry = new RemoteRegistry(ConfigurableChannelCreator<IRegistryService>.CreateChannelFromServerUrl(configFile, serverUrl, "RegistryService"), expectedServiceVersion);
      fileTransfer = new RemoteFileTransfer(ConfigurableChannelCreator<IFileTransferService>.CreateChannelFromServerUrl(configFile, serverUrl, "FileTransferService"), expectedServiceVersion);
      recovery = new RemoteRecovery(ConfigurableChannelCreator<IRecoveryService>.CreateChannelFromServerUrl(configFile, serverUrl, "RecoveryService"), expectedServiceVersion);
    }

    public RemoteImage GetImage()
    {
      // Nothing locks this check, so concurrent first calls may each query the service; all of
      // them end up setting the flag to true.
      if (!imageChecked)
        imageChecked = CheckVersion("ImageService", image.GetServiceInfo(), image.GetExpectedServiceVersion());
      return image;
    }

    public RemoteRegistry GetRegistry()
    {
      if (!registryChecked)
        registryChecked = CheckVersion("RegistryService", registry.GetServiceInfo(), registry.GetExpectedServiceVersion());
      return registry;
    }

    public RemoteFileTransfer GetFileTransfer()
    {
      if (!fileTransferChecked)
        fileTransferChecked = CheckVersion("FileTransferService", fileTransfer.GetServiceInfo(), fileTransfer.GetExpectedServiceVersion());
      return fileTransfer;
    }

    public RemoteRecovery GetRecovery()
    {
      if (!recoveryChecked)
        recoveryChecked = CheckVersion("RecoveryService", recovery.GetServiceInfo(), recovery.GetExpectedServiceVersion());
      return recovery;
    }

    /// <summary>
    /// Returns true or throws, never false. For the message the reported version splits as high 16
    /// bits major, low 16 bits minor: 0x1E0001 prints as 30.1.
    /// </summary>
    private static bool CheckVersion(string service, ServiceInfo serviceInfo, ServiceVersion expected)
    {
      if (serviceInfo.FullServiceVersion != expected.Full)
        throw new InvalidOperationException(string.Format("{0} answers version {1}.{2}, the client was built for {3}.{4}.", service,
          serviceInfo.FullServiceVersion >> 16, serviceInfo.FullServiceVersion & 0xffff, expected.Major, expected.Minor));
      return true;
    }

    /// <summary>
    /// Disposes in construction order; if one Dispose throws, the clients after it are not
    /// disposed.
    /// </summary>
    public void Dispose()
    {
      image.Dispose();
      registry.Dispose();
      fileTransfer.Dispose();
      recovery.Dispose();
    }
  }
}
