/*
 * Tests the remote file transfer client against the server of the shared "fr server" fixture. Each
 * test creates a new database entry through a registry client and works on that entry's files. The
 * tests cover the open, write, read and close calls and their zip forms, chunked upload and
 * download with progress observers registered on the static ProgressManager, cancellation through
 * a token, and how the service's Windows error codes reach the caller as return values or as
 * faults. Observers are unregistered in finally blocks because ProgressManager is static and so
 * outlives each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using Xunit;

namespace galsafen.db.fr.Tests
{
    [Collection("fr server")]
    public class FileTransferTests
    {
        /// <summary>
        /// Access modes passed to OpenFile as plain uint values.
        /// </summary>
        private const uint Read = (uint)FileAccessModeEnum.GenericRead;
        private const uint Write = (uint)FileAccessModeEnum.GenericWrite;
        private readonly FrServerFixture server;

        public FileTransferTests(FrServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Records each reported byte count. OnReport runs after the count is recorded, which lets
        /// CancelledUploadStops cancel from inside the first report.
        /// </summary>
        private class Observer : IProgressObserver
        {
            public readonly List<long> Current = new List<long>();
            public Action OnReport = () => { };

            public void OnProgressReported(long current, long total)
            {
                Current.Add(current);
                OnReport();
            }
        }

        private string SourceFile(int length)
        {
            var bytes = new byte[length];
            // Seeding Random with the length gives the same bytes for the same size, and the
            // random name keeps each test's files apart.
            new Random(length).NextBytes(bytes);
            string path = Path.Combine(server.Folder, Guid.NewGuid().ToString("N") + ".bin");
            File.WriteAllBytes(path, bytes);
            return path;
        }

        [Fact]
        public void EntryFilesAreWrittenReadListedZippedAndDeleted()
        {
            using (var registry = server.Registry())
            using (var fileTransfer = server.FileTransfer())
            {
                var (database, entry) = server.NewEntry(registry);
                Assert.Equal(0u, fileTransfer.OpenFile(database, entry, "a.txt", Write));
                Assert.Equal(0u, fileTransfer.WriteFile(database, entry, "a.txt", 0, Encoding.ASCII.GetBytes("hello world")));
                // Writing WORLD at offset 6 overwrites "world" in place, so a.txt stays 11 bytes
                // and reads "hello WORLD".
                Assert.Equal(0u, fileTransfer.WriteFile(database, entry, "a.txt", 6, Encoding.ASCII.GetBytes("WORLD")));
                Assert.Equal(0u, fileTransfer.CloseFile(database, entry, "a.txt"));
                // Opening for write and closing at once leaves an empty b.txt, which still shows
                // up in the list and in the zip.
                Assert.Equal(0u, fileTransfer.OpenFile(database, entry, "b.txt", Write));
                Assert.Equal(0u, fileTransfer.CloseFile(database, entry, "b.txt"));

                Assert.Equal(new[] { "a.txt", "b.txt" }, fileTransfer.GetFileList(database, entry));
                Assert.Equal(11, fileTransfer.GetFileSize(database, entry, "a.txt"));

                byte[] data = null;
                Assert.Equal(0u, fileTransfer.OpenFile(database, entry, "a.txt", Read));
                // Five bytes from offset 4 of "hello WORLD" are "o WOR", bytes 4 to 8.
                Assert.Equal(0u, fileTransfer.ReadFile(database, entry, "a.txt", 4, ref data, 5));
                Assert.Equal("o WOR", Encoding.ASCII.GetString(data));
                // From offset 8 only 3 bytes remain, so a request for 5 is rejected with
                // INVALID_PARAMETER rather than answered with a short read.
                Assert.Equal((uint)WIN_ERR.INVALID_PARAMETER, fileTransfer.ReadFile(database, entry, "a.txt", 8, ref data, 5));
                Assert.Equal(0u, fileTransfer.CloseFile(database, entry, "a.txt"));

                // The zip size is asked for first, and the zip is then read in one piece from
                // offset 0, so data holds the whole archive.
                long zipSize = fileTransfer.GetFileSizeAsZip(database, entry);
                Assert.Equal(0u, fileTransfer.OpenFileAsZip(database, entry));
                Assert.Equal(0u, fileTransfer.ReadFileAsZip(database, entry, 0, ref data, (uint)zipSize));
                Assert.Equal(0u, fileTransfer.CloseFileAsZip(database, entry));
                using (var zip = new ZipArchive(new MemoryStream(data)))
                {
                    Assert.Equal(new[] { "a.txt", "b.txt" }, zip.Entries.Select(e => e.FullName));
                    Assert.Equal("hello WORLD", new StreamReader(zip.GetEntry("a.txt").Open()).ReadToEnd());
                }

                Assert.Equal(0u, fileTransfer.DeleteFile(database, entry, "a.txt"));
                Assert.Equal(new[] { "b.txt" }, fileTransfer.GetFileList(database, entry));
                Assert.Equal(0u, fileTransfer.DeleteAllFiles(database, entry));
                Assert.Empty(fileTransfer.GetFileList(database, entry));
            }
        }

        [Fact]
        public void LargeFileIsUploadedAndDownloadedInChunksWithProgress()
        {
            // 2 MiB plus 12345 bytes; with 1 MiB steps the progress reports come at 1048576,
            // 2097152 and 2109497.
            const int length = 2 * 1048576 + 12345;
            string source = SourceFile(length);
            using (var registry = server.Registry())
            using (var fileTransfer = server.FileTransfer())
            {
                var (database, entry) = server.NewEntry(registry);
                var upload = new Observer();
                var download = new Observer();
                // Observers are keyed by method and entry, so upload and download reports for this
                // entry go to separate observers.
                long uploadId = RemoteFileTransfer.ProgressManager.RegisterProgressObserver(RemoteFileTransfer.Method.UploadFile, entry, upload);
                long downloadId = RemoteFileTransfer.ProgressManager.RegisterProgressObserver(RemoteFileTransfer.Method.DownloadFile, entry, download);
                try
                {
                    Assert.Equal(0u, fileTransfer.UploadFile(database, entry, source, "big.bin"));
                    string copy = Path.Combine(server.Folder, "copy", "big.bin");
                    Assert.Equal(0u, fileTransfer.DownloadFile(database, entry, "big.bin", copy));
                    Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(copy));

                    // The zip download of the whole entry must hold big.bin, which is unpacked and
                    // compared with the source bytes.
                    string zipCopy = Path.Combine(server.Folder, "copy", entry + ".zip");
                    Assert.Equal(0u, fileTransfer.DownloadFileAsZip(database, entry, zipCopy));
                    using (var zip = ZipFile.OpenRead(zipCopy))
                    using (var unpacked = new MemoryStream())
                    {
                        zip.GetEntry("big.bin").Open().CopyTo(unpacked);
                        Assert.Equal(File.ReadAllBytes(source), unpacked.ToArray());
                    }
                }
                finally
                {
                    RemoteFileTransfer.ProgressManager.UnregisterProgressObserver(uploadId);
                    RemoteFileTransfer.ProgressManager.UnregisterProgressObserver(downloadId);
                }

                Assert.Equal(new long[] { 1048576, 2 * 1048576, length }, upload.Current);
                // Only the first three reports are compared; these belong to the plain download,
                // which ran first.
                Assert.Equal(new long[] { 1048576, 2 * 1048576, length }, download.Current.Take(3));
            }
        }

        [Fact]
        public void CancelledUploadStops()
        {
            string source = SourceFile(3 * 1048576);
            using (var registry = server.Registry())
            using (var fileTransfer = server.FileTransfer())
            using (var cancellation = new CancellationTokenSource())
            {
                var (database, entry) = server.NewEntry(registry);
                // Cancel is called from inside the first progress report, after the first 1 MiB
                // has gone over.
                var upload = new Observer { OnReport = cancellation.Cancel };
                long id = RemoteFileTransfer.ProgressManager.RegisterProgressObserver(RemoteFileTransfer.Method.UploadFile, entry, upload);
                fileTransfer.SetCancellationToken(cancellation.Token);
                try
                {
                    // The upload stops with ERROR_CANCELLED after one report, and the partial
                    // big.bin of 1048576 bytes stays on the server.
                    Assert.Equal((uint)WindowsError.ERROR_CANCELLED, fileTransfer.UploadFile(database, entry, source, "big.bin"));
                    Assert.Equal(new long[] { 1048576 }, upload.Current);
                    Assert.Equal(1048576, fileTransfer.GetFileSize(database, entry, "big.bin"));

                    // The token stays cancelled, so the next upload fails as well, and other.bin
                    // never appears in the list.
                    Assert.Equal((uint)WindowsError.ERROR_CANCELLED, fileTransfer.UploadFile(database, entry, source, "other.bin"));
                    Assert.Equal(new[] { "big.bin" }, fileTransfer.GetFileList(database, entry));
                }
                finally
                {
                    RemoteFileTransfer.ProgressManager.UnregisterProgressObserver(id);
                }
            }
        }

        [Fact]
        public void WindowsErrorCodesOfTheServiceReachTheCaller()
        {
            using (var registry = server.Registry())
            using (var fileTransfer = server.FileTransfer())
            {
                var (database, entry) = server.NewEntry(registry);
                byte[] data = null;
                // Reading or closing a file that was never opened returns INVALID_HANDLE, and
                // opening with access mode 0 returns INVALID_PARAMETER.
                Assert.Equal((uint)WIN_ERR.INVALID_HANDLE, fileTransfer.ReadFile(database, entry, "missing.bin", 0, ref data, 1));
                Assert.Equal((uint)WIN_ERR.INVALID_HANDLE, fileTransfer.CloseFile(database, entry, "missing.bin"));
                Assert.Equal((uint)WIN_ERR.INVALID_PARAMETER, fileTransfer.OpenFile(database, entry, "missing.bin", 0));

                // Whole-file operations report errors as a FaultException instead; 2 is the
                // Windows code for a file that cannot be found.
                var download = Assert.Throws<FaultException<FileTransferServiceFault>>(() =>
                    fileTransfer.DownloadFile(database, entry, "missing.bin", Path.Combine(server.Folder, "missing.bin")));
                Assert.Equal(2u, ((WindowsErrorCode)download.Detail.ErrorCode.Specific).Value);

                var size = Assert.Throws<FaultException<FileTransferServiceFault>>(() => fileTransfer.GetFileSize(database, entry, "missing.bin"));
                Assert.Equal(ErrorCodeMethod.e_windows, size.Detail.ErrorCode.Specific.Method);
                Assert.Equal(2u, ((WindowsErrorCode)size.Detail.ErrorCode.Specific).Value);
                Assert.Contains("missing.bin", size.Detail.Message);

                // An unknown entry raises a fault from a different error source, e_imgwebsvr, even
                // on OpenFile, which otherwise returns codes.
                var unknownEntry = Assert.Throws<FaultException<FileTransferServiceFault>>(() => fileTransfer.OpenFile(database, "no-entry", "a.bin", Write));
                Assert.Equal(ErrorCodeMethod.e_imgwebsvr, unknownEntry.Detail.ErrorCode.Specific.Method);
            }
        }
    }
}
