// Stand-in for the fr server's registry and file-transfer services, which have no class in the tree (their
// native halves are only declared in 009). It hosts both with 003's ConfigurableServiceHost on the http
// endpoints of FrServer.config and keeps their data in a store folder.
// Usage: FrServer.exe [store folder] [config file]
using System;
using System.IO;
using System.Threading;
using galsafen.db.fr;
using galsafen.fw.comm;

namespace FrServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string storeFolder = args.Length > 0 ? args[0] : "fr-store";
            string configFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FrServer.config");
            Start(configFile, storeFolder);
            Console.WriteLine("registry and file-transfer services running, store " + RegistryService.StoreFolder + "; stop with Ctrl+C");
            Thread.Sleep(Timeout.Infinite);
        }

        public static void Start(string configFile, string storeFolder)
        {
            RegistryService.StoreFolder = Path.GetFullPath(storeFolder);
            Directory.CreateDirectory(RegistryService.StoreFolder);
            ConfigurableServiceHost.ConfigureAndStartService(typeof(RegistryService), typeof(IRegistryService).FullName, configFile);
            ConfigurableServiceHost.ConfigureAndStartService(typeof(FileTransferService), typeof(IFileTransferService).FullName, configFile);
        }

        public static void Stop()
        {
            ServiceHostStateManager.Instance.Close(typeof(IRegistryService).FullName);
            ServiceHostStateManager.Instance.Close(typeof(IFileTransferService).FullName);
        }
    }
}
