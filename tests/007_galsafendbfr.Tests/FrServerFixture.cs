/*
 * Starts one FrServer for a test collection on a free loopback port and gives test classes client
 * factories bound to it. The constructor copies the shipped FrServer.config into a fresh temporary
 * folder with the port rewritten, then starts the server over a store inside that folder. Dispose
 * stops the server and deletes the folder. Registry and FileTransfer open channels to the same Url
 * through fr.config, and NewEntry uses a registry client to give each test its own database.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using galsafen.db.fr;
using galsafen.fw;
using galsafen.fw.comm;
using Xunit;

namespace galsafen.db.fr.Tests
{
    // Starts the stand-in registry and file-transfer services on 127.0.0.1 and a free port, with a fresh store.
    public sealed class FrServerFixture : IDisposable
    {
        public string Url { get; }
        public string Folder { get; }

        public FrServerFixture()
        {
            int port = FreePort();
            Folder = Path.Combine(Path.GetTempPath(), "fr-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string serverConfig = Path.Combine(Folder, "server.config");
            // Every ":8731/" in the shipped file is replaced, so each endpoint in the copy listens
            // on the chosen port.
            File.WriteAllText(serverConfig, File.ReadAllText(Path.Combine(baseDirectory, "FrServer.config")).Replace(":8731/", ":" + port + "/"));
            // Points the configuration helper at the test output directory, where FrServer.config
            // is read from.
            ConfigurationHelper.ApplicationDataDirectory = baseDirectory;
            FrServer.Program.Start(serverConfig, Path.Combine(Folder, "store"));
            Url = "http://127.0.0.1:" + port;
        }

        /// <summary>
        /// expectedMajor lets a test expect a major version other than the server's 30, so the
        /// client's version check sees a mismatch; the minor is always 0.
        /// </summary>
        public RemoteRegistry Registry(ushort expectedMajor = 30)
        {
            return new RemoteRegistry(ConfigurableChannelCreator<IRegistryService>.CreateChannelFromServerUrl("fr.config", Url, "RegistryService"),
                new ServiceVersion(expectedMajor, 0));
        }

        public RemoteFileTransfer FileTransfer()
        {
            return new RemoteFileTransfer(ConfigurableChannelCreator<IFileTransferService>.CreateChannelFromServerUrl("fr.config", Url, "FileTransferService"),
                new ServiceVersion(30, 0));
        }

        // a registered database with one entry
        public (string database, string entry) NewEntry(RemoteRegistry registry)
        {
            // A fresh Guid name keeps tests that share this server out of each other's databases;
            // both calls answer 1 when they succeed.
            string database = Guid.NewGuid().ToString();
            string entry = null;
            Assert.Equal(1, registry.RegisterDatabase(database));
            Assert.Equal(1, registry.CreateEntry(database, ref entry, "entry", "slide"));
            return (database, entry);
        }

        public void Dispose()
        {
            FrServer.Program.Stop();
            Directory.Delete(Folder, true);
        }

        private static int FreePort()
        {
            // Port 0 makes the OS pick a free port, and the listener is stopped at once so the
            // server can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    /// <summary>
    /// xUnit creates one FrServerFixture for all classes tagged [Collection("fr server")] and runs
    /// those classes one after another, so they share a single server.
    /// </summary>
    [CollectionDefinition("fr server")]
    public class FrServerCollection : ICollectionFixture<FrServerFixture>
    {
    }
}
