/*
 * Runs the service host and FrServer side by side on one free loopback port, each started from its
 * shipped config rewritten to that port, over a fresh temporary folder. The image data and
 * database base directories are pointed into that folder before either server starts. All classes
 * in the "fr services" collection share one instance. Dispose stops FrServer, then the service
 * host, then deletes the folder.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using galsafen.fw;
using Xunit;

namespace galsafen.db.fr.Tests
{
    /// <summary>
    /// Serves all four fr services on one free port of 127.0.0.1, as a client's server URL expects them: image and
    /// recovery from the service host, registry and file transfer from the stand-in FrServer, over fresh folders.
    /// </summary>
    public sealed class FrServicesFixture : IDisposable
    {
        /// <summary>
        /// The field initializer runs before the constructor body, so the environment variables
        /// below can already use Folder.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "fr-native-" + Guid.NewGuid().ToString("N"));
        public readonly string Url;

        public FrServicesFixture()
        {
            // Both variables point below Folder and are set before either server starts, so
            // Dispose removes those folders with Folder.
            Environment.SetEnvironmentVariable("IMGWEBSVC_DATA_DIR", Path.Combine(Folder, "images"));
            Environment.SetEnvironmentVariable("DBSFR_BASE_DIR", Path.Combine(Folder, "db"));
            Directory.CreateDirectory(Folder);
            int port = FreePort();
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            ConfigurationHelper.ApplicationDataDirectory = baseDirectory;
            ServiceHost.Program.Start(Config(baseDirectory, "Services.config", port));
            FrServer.Program.Start(Config(baseDirectory, "FrServer.config", port), Path.Combine(Folder, "store"));
            Url = "http://127.0.0.1:" + port;
        }

        private string Config(string baseDirectory, string name, int port)
        {
            string config = Path.Combine(Folder, name);
            // Every ":8731/" in the shipped file is replaced, so both configs bind the same free
            // port.
            File.WriteAllText(config, File.ReadAllText(Path.Combine(baseDirectory, name)).Replace(":8731/", ":" + port + "/"));
            return config;
        }

        /// <summary>
        /// FreePort is public so tests can take another free port for servers of their own; port 0
        /// lets the OS choose, and the listener is released at once.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            FrServer.Program.Stop();
            ServiceHost.Program.Stop();
            Directory.Delete(Folder, true);
        }
    }

    [CollectionDefinition("fr services")]
    public class FrServicesCollection : ICollectionFixture<FrServicesFixture>
    {
    }
}
