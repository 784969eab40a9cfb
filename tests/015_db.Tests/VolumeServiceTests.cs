/*
 * Exercises the volume service through a channel built by the shared fixture. Volumes added by
 * other tests in the collection stay registered, so each assertion looks only at the volumes its
 * own test added. The tests cover the version reported by both services, the base directory, and
 * adding, changing, listing and removing volumes. They also cover the XML summary, the active
 * volume per database, probing whether a directory is writable, and the two-step document move in
 * which a copy is either rolled back or committed.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace db.data.sfr.Tests
{
	[Collection("service host")]
	public class VolumeServiceTests
	{
		private readonly ServiceHostFixture host;
		private readonly IVolumeService volumes;

		public VolumeServiceTests(ServiceHostFixture host)
		{
			this.host = host;
			volumes = host.Channel<IVolumeService>("VolumeService");
		}

		[Fact]
		public void ServiceInfoOfBothServicesGivesTheVersion()
		{
			Assert.Equal(1966080u, volumes.GetServiceInfo().FullServiceVersion);
			Assert.Equal(1966080u, host.Channel<ILogFileService>("LogFileService").GetServiceInfo().FullServiceVersion);
		}

		[Fact]
		public void BaseDirectoryIsTheStoresDirectory()
		{
			string dir = null;
			Assert.Equal(1, volumes.GetBaseDirectory(ref dir));
			Assert.Equal(host.BaseDirectory, dir);
		}

		[Fact]
		public void VolumeIsAddedChangedListedQueriedAndRemoved()
		{
			int id = host.AddVolume(volumes, out string guid, out string dir);
			// The new volume's GUID comes back uppercase and wrapped in braces.
			Assert.Matches("^{[0-9A-F-]{36}}$", guid);
			Assert.True(Directory.Exists(dir));

			string moved = dir + "-moved";
			Assert.Equal(1, volumes.ChangeVolumeInfo(guid, "changed", moved, 2));
			string path = null;
			Assert.Equal(1, volumes.GetVolumePath(id, ref path));
			Assert.Equal(moved, path);
			// Starting at true proves the call set the flag to false rather than leaving it
			// unchanged.
			bool used = true;
			Assert.Equal(1, volumes.IsVolumeUsed(id, ref used));
			Assert.False(used);

			Assert.Equal(1, volumes.RemoveVolume(id));
			int[] ids = null;
			volumes.GetVolumeIDs(ref ids);
			Assert.DoesNotContain(id, ids);
			// After removal, both lookup by id and change by GUID return 0.
			Assert.Equal(0, volumes.GetVolumePath(id, ref path));
			Assert.Equal(0, volumes.ChangeVolumeInfo(guid, "gone", moved, 0));
		}

		[Fact]
		public void VolumesInfoXmlDescribesEachVolume()
		{
			host.AddVolume(volumes, out string guid, out string dir);
			string xml = null;
			Assert.Equal(1, volumes.GetVolumesInfoXML(ref xml));
			var volume = XDocument.Parse(xml).Root.Elements("Volume").Single(v => (string)v.Attribute("GUID") == guid);
			Assert.Equal(dir, (string)volume.Attribute("Directory"));
			Assert.Equal("test volume", (string)volume.Attribute("Description"));
			Assert.Equal("0", (string)volume.Attribute("Use"));
			Assert.Equal("1", (string)volume.Attribute("Availability"));
			Assert.True((long)volume.Attribute("DiskFree") > 0);
		}

		[Fact]
		public void ActiveVolumeIsKeptPerDatabaseAndListsTheDatabase()
		{
			int first = host.AddVolume(volumes, out _, out _), second = host.AddVolume(volumes, out _, out _);
			string db1 = Guid.NewGuid().ToString("B"), db2 = Guid.NewGuid().ToString("B");
			Assert.Equal(1, volumes.SetActiveVolume(db1, first));
			Assert.Equal(1, volumes.SetActiveVolume(db2, second));
			// Moving db1 to the second volume leaves both databases active on it, as the next two
			// reads show.
			Assert.Equal(1, volumes.SetActiveVolume(db1, second));
			int active = 0;
			Assert.Equal(1, volumes.GetActiveVolume(db1, ref active));
			Assert.Equal(second, active);
			Assert.Equal(1, volumes.GetActiveVolume(db2, ref active));
			Assert.Equal(second, active);

			bool used = false;
			volumes.IsVolumeUsed(second, ref used);
			Assert.True(used);
			// A volume that is active for some database cannot be removed.
			Assert.Equal(0, volumes.RemoveVolume(second));
			Assert.Equal(0, volumes.GetActiveVolume(Guid.NewGuid().ToString("B"), ref active));
			// -1 is rejected as a volume id.
			Assert.Equal(0, volumes.SetActiveVolume(db1, -1));

			string[] databases = null;
			Assert.Equal(1, volumes.GetDatabaseGUIDs(ref databases));
			Assert.Contains(db1, databases);
			Assert.Contains(db2, databases);
		}

		[Fact]
		public void DirectoryWritableForExistingAndNewButNotForAPathUnderAFile()
		{
			string existing = Directory.CreateDirectory(Path.Combine(host.BaseDirectory, "existing-" + Guid.NewGuid().ToString("N"))).FullName;
			Assert.Equal(1, volumes.IsDirectoryWritable(existing));
			// The probe of an existing directory leaves no files behind in it.
			Assert.Empty(Directory.GetFiles(existing));

			string fresh = Path.Combine(host.BaseDirectory, "new-" + Guid.NewGuid().ToString("N"));
			Assert.Equal(1, volumes.IsDirectoryWritable(fresh));
			// A missing directory counts as writable, but the probe does not create it.
			Assert.False(Directory.Exists(fresh));

			string file = Path.Combine(host.BaseDirectory, "a-file");
			File.WriteAllText(file, "");
			// A path below a regular file can never be created, so it is reported as not writable.
			Assert.Equal(0, volumes.IsDirectoryWritable(Path.Combine(file, "sub")));
		}

		[Fact]
		public void DocumentsAreCopiedThenRolledBackOrCommitted()
		{
			host.AddVolume(volumes, out _, out string from);
			host.AddVolume(volumes, out string toGuid, out string to);
			string db = Guid.NewGuid().ToString("B");
			string[] docs = { ServiceHostFixture.PutDocument(from, db, "one"), ServiceHostFixture.PutDocument(from, db, "two") };
			// Path of document i's image file on the given volume directory.
			string Image(string volume, int i) => Path.Combine(volume, db, docs[i], "image.bin");

			Assert.Equal(1, volumes.MoveDocumentsStepCopy(db, docs, toGuid));
			Assert.Equal("two", File.ReadAllText(Image(to, 1)));
			// The copy step leaves the source in place.
			Assert.True(File.Exists(Image(from, 1)));

			Assert.Equal(1, volumes.MoveDocumentsRollback(db, docs, toGuid));
			Assert.False(Directory.Exists(Path.Combine(to, db, docs[0])));
			Assert.True(File.Exists(Image(from, 0)));
			// After a rollback there is nothing to commit, so commit returns 0 and the source
			// stays.
			Assert.Equal(0, volumes.MoveDocumentsCommit(db, docs, toGuid));
			Assert.True(File.Exists(Image(from, 0)));

			Assert.Equal(1, volumes.MoveDocumentsStepCopy(db, docs, toGuid));
			// Committing a fresh copy removes the document folder from the source volume.
			Assert.Equal(1, volumes.MoveDocumentsCommit(db, docs, toGuid));
			Assert.Equal("one", File.ReadAllText(Image(to, 0)));
			Assert.False(Directory.Exists(Path.Combine(from, db, docs[0])));
		}
	}
}
