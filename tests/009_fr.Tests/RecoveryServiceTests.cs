/*
 * Exercises the recovery service of the host from the shared fixture through a SOAP channel. A
 * volume is registered through the volume service, and one database folder is placed inside it. A
 * rebuild is then started, polled until it reports every volume done, and stopped.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Threading;
using db.data.sfr;
using Xunit;

namespace galsafen.db.fr.Tests
{
    /// <summary>
    /// xUnit gives every class in this collection the same ImageHostFixture and runs them one after
    /// another.
    /// </summary>
    [Collection("image host")]
    public class RecoveryServiceTests
    {
        private readonly ImageHostFixture host;

        public RecoveryServiceTests(ImageHostFixture host)
        {
            this.host = host;
        }

        [Fact]
        public void RebuildStartsReportsProgressAndStops()
        {
            var volumes = new ChannelFactory<IVolumeService>(new BasicHttpBinding(), host.Url + "/VolumeService").CreateChannel();
            string guid = "", directory = Path.Combine(host.Folder, "volume");
            Assert.Equal(1, volumes.AddVolume(ref guid, "rebuild volume", directory, 0));
            // One folder named by a braced GUID under the database folder gives the rebuild
            // exactly one entry to find, which is why (1, 1, 1, 1) is expected below.
            Directory.CreateDirectory(Path.Combine(directory, host.Database, Guid.NewGuid().ToString("B")));

            using (var recovery = host.RemoteRecovery())
            {
                Assert.Equal(new ServiceVersion(30, 0).Full, recovery.GetServiceInfo().FullServiceVersion);
                Assert.Equal(1, recovery.StartRebuild());
                int entry = 0, entries = 0, volume = 0, volumesTotal = 0;
                var watch = Stopwatch.StartNew();
                do
                {
                    Thread.Sleep(20);
                    Assert.Equal(1, recovery.GetRebuildProgress(ref entry, ref entries, ref volume, ref volumesTotal));
                }
                while ((volumesTotal == 0 || volume < volumesTotal) && watch.Elapsed < TimeSpan.FromSeconds(30));
                Assert.Equal((1, 1, 1, 1), (entry, entries, volume, volumesTotal));
                Assert.Equal(1, recovery.StopRebuild());
            }
        }
    }
}
