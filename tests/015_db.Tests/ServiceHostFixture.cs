using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Xunit;

namespace db.data.sfr.Tests
{
	/// <summary>
	/// Starts the service host's services from its shipped Services.config (on a free port) over a fresh base
	/// directory of the native database layer, and gives channels to them as a client builds them.
	/// </summary>
	public sealed class ServiceHostFixture : IDisposable
	{
		public readonly string BaseDirectory = Path.Combine(Path.GetTempPath(), "dbsfr-" + Guid.NewGuid().ToString("N"));
		private readonly int port;
		private readonly string config;

		public ServiceHostFixture()
		{
			Environment.SetEnvironmentVariable("DBSFR_BASE_DIR", BaseDirectory);
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			config = Path.Combine(Path.GetTempPath(), "dbsfr-services-" + port + ".config");
			File.WriteAllText(config, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Services.config")).Replace(":8731/", ":" + port + "/"));
			ServiceHost.Program.Start(config);
		}

		public T Channel<T>(string service)
		{
			return new ChannelFactory<T>(new BasicHttpBinding(), $"http://127.0.0.1:{port}/{service}").CreateChannel();
		}

		/// <summary>A new volume in a new directory under the base directory; returns its id.</summary>
		public int AddVolume(IVolumeService volumes, out string guid, out string directory)
		{
			directory = Path.Combine(BaseDirectory, "vol-" + Guid.NewGuid().ToString("N"));
			guid = "";
			Assert.Equal(1, volumes.AddVolume(ref guid, "test volume", directory, 0));
			int[] ids = null;
			volumes.GetVolumeIDs(ref ids);
			foreach (int id in ids)
			{
				string path = null;
				volumes.GetVolumePath(id, ref path);
				if (path == directory)
					return id;
			}
			throw new InvalidOperationException("added volume not listed");
		}

		/// <summary>Puts a document folder with one file on a volume's directory, as the document's producer does.</summary>
		public static string PutDocument(string volumeDirectory, string database, string content = "image data")
		{
			string document = Guid.NewGuid().ToString("B").ToUpperInvariant();
			Directory.CreateDirectory(Path.Combine(volumeDirectory, database, document));
			File.WriteAllText(Path.Combine(volumeDirectory, database, document, "image.bin"), content);
			return document;
		}

		public void Dispose()
		{
			ServiceHost.Program.Stop();
			CRebuildDatabase.StopRebuild();
			File.Delete(config);
			Directory.Delete(BaseDirectory, true);
		}
	}

	[CollectionDefinition("service host")]
	public class ServiceHostCollection : ICollectionFixture<ServiceHostFixture>
	{
	}
}
