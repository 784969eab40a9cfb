/*
 * Checks upload progress reporting and cancellation through RemoteObjects built from the fixture's
 * server URL. Each test registers a fresh database with one entry, writes a zero-filled source
 * file of a chosen length into the fixture folder and uploads it. Progress observers are keyed by
 * transfer method and entry id. Cancellation is keyed by entry id too, so an observer can look up
 * and cancel the very token the upload was given.
 */
using System;
using System.IO;
using Xunit;

namespace galsafen.db.fr.Tests
{
    [Collection("fr services")]
    public class TransferTests
    {
        /// <summary>
        /// 1223 is the Win32 ERROR_CANCELLED code, which an upload returns when its token is
        /// cancelled.
        /// </summary>
        private const uint Cancelled = 1223;
        private readonly FrServicesFixture services;

        public TransferTests(FrServicesFixture services)
        {
            this.services = services;
        }

        private string NewEntry(RemoteObjects objects, out string database)
        {
            string entry = null;
            database = Guid.NewGuid().ToString();
            Assert.Equal(1, objects.GetRegistry().RegisterDatabase(database));
            Assert.Equal(1, objects.GetRegistry().CreateEntry(database, ref entry, "entry", "slide"));
            return entry;
        }

        private string SourceFile(int length)
        {
            string path = Path.Combine(services.Folder, Guid.NewGuid().ToString("N"));
            // Only the length matters, not the content; the file sits in the fixture folder, so
            // Dispose removes it.
            File.WriteAllBytes(path, new byte[length]);
            return path;
        }

        [Fact]
        public void ProgressObserverReceivesUploadProgressUntilDisposed()
        {
            using (var objects = new RemoteObjects(services.Url))
            {
                string entry = NewEntry(objects, out string database);
                var observer = new ProgressObserver(RemoteFileTransfer.Method.UploadFile, entry);
                using (observer)
                {
                    Assert.Equal(0u, objects.GetFileTransfer().UploadFile(database, entry, SourceFile(2500000), "a.bin"));
                    // At the end both counters equal the file size of 2,500,000 bytes.
                    Assert.Equal((2500000L, 2500000L), (observer.Current, observer.Total));
                }
                Assert.Equal(0u, objects.GetFileTransfer().UploadFile(database, entry, SourceFile(100), "b.bin"));
                // After Dispose the observer no longer hears this entry's uploads, so the 100-byte
                // upload leaves Current at 2,500,000.
                Assert.Equal(2500000L, observer.Current);
            }
        }

        private class CancelOnProgress : IProgressObserver
        {
            public string Entry;

            public void OnProgressReported(long current, long total)
            {
                // Cancels on the first progress report, using the source that the Cancellation
                // created for this entry.
                Cancellation.Source(Entry).Cancel();
            }
        }

        [Fact]
        public void CancellationStopsATransferAfterTheChunkInProgress()
        {
            using (var objects = new RemoteObjects(services.Url))
            {
                string entry = NewEntry(objects, out string database);
                RemoteFileTransfer fileTransfer = objects.GetFileTransfer();
                // The observer is registered by method and entry before the upload starts; the
                // returned id is needed to unregister it.
                long id = RemoteFileTransfer.ProgressManager.RegisterProgressObserver(RemoteFileTransfer.Method.UploadFile, entry, new CancelOnProgress { Entry = entry });
                using (var cancellation = new Cancellation(entry))
                {
                    fileTransfer.SetCancellationToken(cancellation.Token);
                    Assert.Equal(Cancelled, fileTransfer.UploadFile(database, entry, SourceFile(2500000), "a.bin"));
                    // Only the chunk in progress when the token was cancelled reached the server:
                    // 1,048,576 of the 2,500,000 bytes.
                    Assert.Equal(1048576L, fileTransfer.GetFileSize(database, entry, "a.bin"));
                }
                RemoteFileTransfer.ProgressManager.UnregisterProgressObserver(id);
                // Disposing the Cancellation removes its source from the lookup, so Source answers
                // null.
                Assert.Null(Cancellation.Source(entry));
            }
        }
    }
}
