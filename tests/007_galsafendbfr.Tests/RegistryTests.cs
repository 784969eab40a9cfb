/*
 * Exercises the registry client against the FrServer shared through the "fr server" collection.
 * Each test makes its own Guid-named database and works on entries and images in it. The tests
 * check the int result, which is 1 on success or an IWS_ERR code, together with the ref values the
 * calls fill in. One test subscribes to LogSubject to see the client log a service fault before
 * the fault reaches the caller. Another opens clients expecting majors 30 and 31 and compares each
 * expected version with what the server reports.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using galsafen.fw.comm;
using Xunit;

namespace galsafen.db.fr.Tests
{
    [Collection("fr server")]
    public class RegistryTests
    {
        private readonly FrServerFixture server;

        public RegistryTests(FrServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void DatabaseIsRegisteredQueriedAndUnregistered()
        {
            using (var registry = server.Registry())
            {
                string database = Guid.NewGuid().ToString();
                // isRegistered starts true, so a false result shows that the call wrote it.
                bool isRegistered = true;
                Assert.Equal(1, registry.IsDatabaseRegistered(database, ref isRegistered));
                Assert.False(isRegistered);

                Assert.Equal(1, registry.RegisterDatabase(database));
                Assert.Equal(1, registry.IsDatabaseRegistered(database, ref isRegistered));
                Assert.True(isRegistered);

                Assert.Equal(1, registry.UnregisterDatabase(database));
                Assert.Equal(1, registry.IsDatabaseRegistered(database, ref isRegistered));
                Assert.False(isRegistered);
            }
        }

        [Fact]
        public void EntriesAndImagesAreRegisteredAndRemoved()
        {
            using (var registry = server.Registry())
            using (var fileTransfer = server.FileTransfer())
            {
                var (database, entry) = server.NewEntry(registry);
                // With entry passed in as null, CreateEntry makes up the entry id itself, as a
                // Guid string.
                Assert.True(Guid.TryParse(entry, out _));

                // Unlike CreateEntry, CreateEntryForVolume keeps a non-null entry id from the
                // caller and answers it back unchanged.
                string volumeEntry = "given-entry";
                Assert.Equal(1, registry.CreateEntryForVolume(database, Guid.NewGuid().ToString(), ref volumeEntry, "volume entry", "volume"));
                Assert.Equal("given-entry", volumeEntry);
                // A new entry has no files yet, so its file list comes back empty rather than
                // faulting.
                Assert.Empty(fileTransfer.GetFileList(database, volumeEntry));

                string image = Guid.NewGuid().ToString();
                Assert.Equal(1, registry.RegisterImage(database, image, "<image name=\"a.tif\" />"));
                bool isWellKnown = false;
                // The extension check ignores case: ".TIF" counts as well known and ".txt" does
                // not.
                Assert.Equal(1, registry.IsWellKnownImageType("a.TIF", ref isWellKnown));
                Assert.True(isWellKnown);
                Assert.Equal(1, registry.IsWellKnownImageType("a.txt", ref isWellKnown));
                Assert.False(isWellKnown);
                Assert.Equal(1, registry.RemoveImage(database, image));
                // Removing the same image a second time fails with DB_ENTRY_INVALID instead of
                // answering 1.
                Assert.Equal((int)IWS_ERR.DB_ENTRY_INVALID, registry.RemoveImage(database, image));

                Assert.Equal(1, registry.RemoveAllEntriesFromDatabase(database));
                // Once all entries are removed, the file-transfer service faults for the old
                // entry. The IWS code travels inside ErrorCode.Specific and is read by casting it
                // to IwsErrorCode.
                var fault = Assert.Throws<FaultException<FileTransferServiceFault>>(() => fileTransfer.GetFileList(database, entry));
                Assert.Equal((int)IWS_ERR.DB_ENTRY_INVALID, ((IwsErrorCode)fault.Detail.ErrorCode.Specific).Value);
            }
        }

        [Fact]
        public void FaultOfTheServiceReachesTheCallerAndIsLogged()
        {
            var logged = new List<LogItem>();
            // The lock serializes Add in case log notifications arrive on several threads.
            LogSubject.Callback collect = item => { lock (logged) logged.Add(item); };
            LogSubject.Instance.Notify += collect;
            try
            {
                using (var registry = server.Registry())
                {
                    string entry = null;
                    // The random database was never registered, so CreateEntry faults with
                    // DB_ENTRY_INVALID and a message naming the cause.
                    var fault = Assert.Throws<FaultException<RegistryServiceFault>>(() =>
                        registry.CreateEntry(Guid.NewGuid().ToString(), ref entry, "entry", "slide"));
                    Assert.Equal((int)IWS_ERR.DB_ENTRY_INVALID, fault.Detail.IWS_Code);
                    Assert.Contains("not registered", fault.Detail.Message);
                }
            }
            finally
            {
                // Unsubscribing in finally stops the shared LogSubject.Instance from feeding this
                // list after the test, even when an assert inside throws.
                LogSubject.Instance.Notify -= collect;
            }

            // The client's error line carries its type name, the method and the numeric IWS code;
            // -104 is the DB_ENTRY_INVALID code asserted above.
            Assert.Contains(logged, item => item.Level == LogLevel.Error
                && item.Message.Contains("galsafen.db.fr.RemoteRegistry")
                && item.Message.Contains("CreateEntry - Caught fault exception")
                && item.Message.Contains("IWS-Code: -104"));
        }

        [Fact]
        public void VersionCheckSeesAServiceOfAnotherVersion()
        {
            using (var matching = server.Registry(30))
            using (var newer = server.Registry(31))
            {
                Assert.Equal(matching.GetExpectedServiceVersion().Full, matching.GetServiceInfo().FullServiceVersion);
                // Asking for service info does not throw on a mismatch: the client expecting 31.0
                // still gets the server's answer, which differs from 31.0.
                Assert.NotEqual(newer.GetExpectedServiceVersion().Full, newer.GetServiceInfo().FullServiceVersion);
            }
        }
    }
}
