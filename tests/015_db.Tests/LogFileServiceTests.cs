/*
 * Tests the hosted log-file service. A backdated file placed in the log directory must be listed
 * next to dbsfr.log. Reading the current log must return dbsfr.log's text, including the entry the
 * host writes when a volume is added.
 */
using System;
using System.IO;
using Xunit;

namespace db.data.sfr.Tests
{
	[Collection("service host")]
	public class LogFileServiceTests
	{
		private readonly ServiceHostFixture host;

		public LogFileServiceTests(ServiceHostFixture host)
		{
			this.host = host;
		}

		[Fact]
		public void LogFilesAreListedAndTheCurrentOneIsRead()
		{
			string logDir = Path.Combine(host.BaseDirectory, "log");
			Directory.CreateDirectory(logDir);
			string older = Path.Combine(logDir, "older.log");
			File.WriteAllText(older, "older entries");
			// A write time one day old makes this file older than dbsfr.log, so the current-log
			// read must not return its text.
			File.SetLastWriteTime(older, DateTime.Now.AddDays(-1));
			host.AddVolume(host.Channel<IVolumeService>("VolumeService"), out string guid, out _);

			var logs = host.Channel<ILogFileService>("LogFileService");
			string[] files = logs.GetXVLogFiles();
			Assert.Contains(older, files);
			Assert.Contains(Path.Combine(logDir, "dbsfr.log"), files);
			string content = logs.ReadCurrentLogFileContent();
			Assert.Contains(guid + " added", content);
			Assert.DoesNotContain("older entries", content);
		}
	}
}
