/*
 * Drives the native CRebuildDatabase rebuild over volumes added through the hosted volume service.
 * Progress returns the four counters as entry, entries, volume and volume total, failing if the
 * query itself does not return 1. WaitFor polls every 20 ms until its condition holds or 30
 * seconds pass, and returns the last snapshot either way.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace db.data.sfr.Tests
{
	[Collection("service host")]
	public class RebuildTests
	{
		private readonly ServiceHostFixture host;
		private readonly IVolumeService volumes;

		public RebuildTests(ServiceHostFixture host)
		{
			this.host = host;
			volumes = host.Channel<IVolumeService>("VolumeService");
		}

		private static int[] Progress()
		{
			int entry = 0, entries = 0, volume = 0, volumesTotal = 0;
			Assert.Equal(1, CRebuildDatabase.GetRebuildProgress(ref entry, ref entries, ref volume, ref volumesTotal));
			return new[] { entry, entries, volume, volumesTotal };
		}

		private static int[] WaitFor(Func<int[], bool> condition)
		{
			var watch = Stopwatch.StartNew();
			int[] progress;
			while (!condition(progress = Progress()) && watch.Elapsed < TimeSpan.FromSeconds(30))
				Thread.Sleep(20);
			return progress;
		}

		[Fact]
		public void RebuildRunsInTheBackgroundReportsProgressAndIndexesTheDocuments()
		{
			host.AddVolume(volumes, out string guid, out string dir);
			string db = Guid.NewGuid().ToString("B"), doc = ServiceHostFixture.PutDocument(dir, db);

			Assert.Equal(1, CRebuildDatabase.StartRebuild());
			// The rebuild counts as done once at least one volume is known and the volume counter
			// has reached the total.
			int[] progress = WaitFor(p => p[3] > 0 && p[2] == p[3]);
			int[] ids = null;
			volumes.GetVolumeIDs(ref ids);
			Assert.Equal(ids.Length, progress[3]);
			Assert.Equal(progress[1], progress[0]);
			Assert.Equal(1, CRebuildDatabase.StopRebuild()); // waits for the finished rebuild's thread
			Assert.Contains($"{db}\t{doc}\t{guid}\t10", File.ReadAllText(Path.Combine(host.BaseDirectory, "documents.txt")));
		}

		[Fact]
		public void RebuildStopsWhenAskedAndASecondOneWaitsForTheFirst()
		{
			host.AddVolume(volumes, out _, out string dir);
			string db = Guid.NewGuid().ToString("B");
			for (int i = 0; i < 200; i++)
				ServiceHostFixture.PutDocument(dir, db);

			Assert.Equal(1, CRebuildDatabase.StartRebuild());
			// A start while a rebuild is already running is refused with 0.
			Assert.Equal(0, CRebuildDatabase.StartRebuild());
			WaitFor(p => p[0] > 0);
			Assert.Equal(1, CRebuildDatabase.StopRebuild());
			int[] stopped = Progress();
			// The counters taken right after StopRebuild must not change over the next 100 ms, and
			// fewer volumes than the total were processed.
			Thread.Sleep(100);
			Assert.Equal(stopped, Progress());
			Assert.True(stopped[2] < stopped[3]);
			// Once the first rebuild has stopped, a new one can start again.
			Assert.Equal(1, CRebuildDatabase.StartRebuild());
			CRebuildDatabase.StopRebuild();
		}
	}
}
