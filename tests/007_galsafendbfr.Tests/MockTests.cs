/*
 * Runs each remote client against the mock service of its kind, with no server, and checks that
 * calls pass through and that the mock's answers come back unchanged. The registry mock answers a
 * canned entry id. The file-transfer mock is subclassed so its two downloads return distinct
 * codes. The recovery and image mocks give zero totals and empty results. Mocks and clients share
 * version 30.2, so each GetServiceInfo answers the version its client expects.
 */
using System;
using System.Threading;
using Xunit;

namespace galsafen.db.fr.Tests
{
    public class MockTests
    {
        private static readonly ServiceVersion Version = new ServiceVersion(30, 2);

        // tells which of the mock's downloads was called
        private class DownloadMock : FileTransferMock
        {
            public DownloadMock() : base(Version) { }
            public override uint DownloadFile(string databaseGuid, string entryGuid, string srcFileName, string dstFilePath) { return 1; }
            public override uint DownloadFileAsZip(string databaseGuid, string entryGuid, string dstFilePath) { return 2; }
        }

        [Fact]
        public void ClientsRunOnTheirMocks()
        {
            using (var registry = new RemoteRegistry(new RegistryMock(Version), Version))
            {
                string entry = null;
                Assert.Equal(Version.Full, registry.GetServiceInfo().FullServiceVersion);
                Assert.Equal(1, registry.CreateEntry("db", ref entry, "entry", "slide"));
                Assert.Equal("<entry guid>", entry);
            }

            using (var fileTransfer = new RemoteFileTransfer(new DownloadMock(), Version))
            {
                Assert.Equal(Version.Full, fileTransfer.GetServiceInfo().FullServiceVersion);
                // Although the source path does not exist, the upload answers 0, as the mock gives
                // it.
                Assert.Equal(0u, fileTransfer.UploadFile("db", "entry", "/nonexistent/source", "a.bin"));
                Assert.Equal(1u, fileTransfer.DownloadFile("db", "entry", "a.bin", "/nonexistent/a.bin"));
                Assert.Equal(2u, fileTransfer.DownloadFileAsZip("db", "entry", "/nonexistent/entry.zip"));
                byte[] data = null;
                // ReadFile asked for 4 bytes fills data, which started as null, with a 4-byte
                // buffer.
                Assert.Equal(0u, fileTransfer.ReadFile("db", "entry", "a.bin", 0, ref data, 4));
                Assert.Equal(4, data.Length);

                // A token cancelled before the call turns the same upload, which answered 0 above,
                // into ERROR_CANCELLED.
                var cancelled = new CancellationTokenSource();
                cancelled.Cancel();
                fileTransfer.SetCancellationToken(cancelled.Token);
                Assert.Equal((uint)WindowsError.ERROR_CANCELLED, fileTransfer.UploadFile("db", "entry", "/nonexistent/source", "a.bin"));
            }

            using (var recovery = new RemoteRecovery(new RecoveryMock(Version), Version))
            {
                // The values start at -1, so the 0 read back for totalEntries must have been
                // written by GetRebuildProgress.
                int entryProgress = -1, totalEntries = -1, volumeProgress = -1, totalVolumes = -1;
                Assert.Equal(Version.Full, recovery.GetServiceInfo().FullServiceVersion);
                Assert.Equal(1, recovery.StartRebuild());
                Assert.Equal(1, recovery.GetRebuildProgress(ref entryProgress, ref totalEntries, ref volumeProgress, ref totalVolumes));
                Assert.Equal(0, totalEntries);
                Assert.Equal(1, recovery.StopRebuild());
            }

            using (var image = new RemoteImage(new ImageMock(Version), Version))
            {
                Assert.Equal(Version.Full, image.GetServiceInfo().FullServiceVersion);
                image.Load("image", "db");
                // The image mock answers empty arrays for stack ids and for tiles.
                Assert.Empty(image.GetStackIds("image", "db"));
                Assert.Empty(image.GetTile("image", "db", 0, 0, new[] { 0, 0 }, 0));
            }
        }
    }
}
