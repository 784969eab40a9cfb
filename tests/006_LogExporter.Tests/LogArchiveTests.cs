/*
 * Exercises LogArchive against a throwaway install folder. The constructor writes sixteen files
 * and a LogExporter.config whose entries cover plain names, categories, wildcards, a
 * recovery-ignored file, date-ignored files and one missing file. Each test configures an archive
 * from that folder and then checks one of two results: the list of (source path, archive name)
 * pairs, or the zip file name produced from placeholders. Every test instance gets its own
 * TempRoot, which Dispose deletes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace LogExporter.Tests
{
    public class LogArchiveTests : IDisposable
    {
        /// <summary>
        /// Inside this class the name shadows System.Guid; it is the suffix that IgnoreDate entries
        /// get on their archive names.
        /// </summary>
        private const string Guid = LogArchive.ignore_date_postfix;
        private readonly TempRoot _root = new TempRoot();

        public LogArchiveTests()
        {
            // Each file's content is its own relative path. {EXENAME}.ini resolves to xvViewer.ini
            // here, matching xvViewer.exe in the root.
            foreach (string file in new[] { "xvViewer.exe", "plain.txt", "xvViewer.ini", "recovery.dat", "dated.log", "old/dated.log",
                "logs/a.log", "logs/sub/b.log", "logs/c.txt", "spaced/my_file1.txt", "spaced/other.txt", "extra/plain.txt",
                "vendor/MITALIA_20240101.log", "vendor/x/MITALIA_20240102.log1", "vendor/MITALIA_notes.log", "vendor/CALREFEN_20240103.log" })
                _root.Write(file, file);
            _root.Write("LogExporter.config", @"<?xml version=""1.0"" encoding=""utf-8""?>
<LogLibrary>
  <LogFiles>
    <LogFile><Path>{INSTALLDIR}</Path><FileName>plain.txt</FileName></LogFile>
    <LogFile Category=""setup""><Path>{INSTALLDIR}</Path><FileName>{EXENAME}.ini</FileName></LogFile>
    <LogFile Category=""multiple""><Path>{INSTALLDIR}/logs</Path><FileName>*.log</FileName></LogFile>
    <LogFile Category=""multiple_""><Path>{INSTALLDIR}/spaced</Path><FileName>my file*.txt</FileName></LogFile>
    <LogFile Category=""etcelog""><Path>{INSTALLDIR}/vendor</Path><FileName>MITALIA.log</FileName></LogFile>
    <LogFile Category=""osislog""><Path>{INSTALLDIR}/vendor</Path><FileName>CALREFEN.log</FileName></LogFile>
    <LogFile Recovery=""ignore""><Path>{INSTALLDIR}</Path><FileName>recovery.dat</FileName></LogFile>
    <LogFile IgnoreDate=""true""><Path>{INSTALLDIR}</Path><FileName>dated.log</FileName></LogFile>
    <LogFile IgnoreDate=""TRUE""><Path>{INSTALLDIR}/old</Path><FileName>dated.log</FileName></LogFile>
    <LogFile><Path>{INSTALLDIR}</Path><FileName>missing.txt</FileName></LogFile>
  </LogFiles>
  <ZipFileName>L_{USERNAMEUNIQUEID}_{TIMESTAMP}.zip</ZipFileName>
  <ZipFilePath>{TEMPDIR}</ZipFilePath>
</LogLibrary>");
        }

        public void Dispose() => _root.Dispose();

        private string P(string relative) => Path.Combine(_root.Dir, relative);

        private LogArchive Configure()
        {
            var archive = new LogArchive(_root.Dir, P("LogExporter.config"));
            Assert.Equal(LogArchive.ERROR_SUCCESS, archive.ConfigureLogArchive());
            return archive;
        }

        /// <summary>
        /// Item1 is the source path and Item2 the name inside the archive. The first assert
        /// requires the archive names to be unique before they become dictionary keys.
        /// </summary>
        private static Dictionary<string, string> NamesToSources(List<Tuple<string, string>> list)
        {
            Assert.Equal(list.Count, list.Select(t => t.Item2).Distinct().Count());
            return list.ToDictionary(t => t.Item2, t => t.Item1);
        }

        [Fact]
        public void EveryCategoryIsCollectedUnderItsNameInTheArchive()
        {
            Configure().CreateFileList(out List<Tuple<string, string>> list);

            // Read against the config, the expected names show these rules: wildcard and dated
            // matches are named by parent folder plus file name, and subfolders are searched
            // (logs/sub/b.log becomes sub/b.log). "my file*.txt" matches my_file1.txt but not
            // other.txt. MITALIA.log matches the dated names, including .log1 in a subfolder, but
            // not MITALIA_notes.log. The second dated.log is renamed dated_old.log after its
            // folder. missing.txt and logs/c.txt do not appear.
            var expected = new Dictionary<string, string>
            {
                ["plain.txt"] = P("plain.txt"),
                ["xvViewer_setup.ini"] = P("xvViewer.ini"),
                [Path.Combine("logs", "a.log")] = P("logs/a.log"),
                [Path.Combine("sub", "b.log")] = P("logs/sub/b.log"),
                [Path.Combine("spaced", "my_file1.txt")] = P("spaced/my_file1.txt"),
                [Path.Combine("vendor", "MITALIA_20240101.log")] = P("vendor/MITALIA_20240101.log"),
                [Path.Combine("x", "MITALIA_20240102.log1")] = P("vendor/x/MITALIA_20240102.log1"),
                [Path.Combine("vendor", "CALREFEN_20240103.log")] = P("vendor/CALREFEN_20240103.log"),
                ["recovery.dat"] = P("recovery.dat"),
                ["dated.log" + Guid] = P("dated.log"),
                ["dated_old.log" + Guid] = P("old/dated.log"),
            };
            // Ordering both sides by archive name keeps the comparison independent of the order
            // CreateFileList yields.
            Assert.Equal(expected.OrderBy(e => e.Key), NamesToSources(list).OrderBy(e => e.Key));
        }

        [Fact]
        public void RecoveryModeLeavesOutTheIgnoredEntries()
        {
            // Arguments: no file list, not list-only, recovery mode on. Recovery drops only the
            // entry marked Recovery="ignore".
            Configure().CreateFileList(out List<Tuple<string, string>> list, null, false, true);
            Assert.DoesNotContain(list, t => t.Item1 == P("recovery.dat"));
            Assert.Contains(list, t => t.Item1 == P("plain.txt"));
        }

        [Fact]
        public void PlaceholdersAreReplacedInTheZipFileName()
        {
            string zip = Configure().GetZipFileName();
            // {TEMPDIR} becomes the temp folder without a trailing separator. The pattern requires
            // {USERNAMEUNIQUEID} to give the user name and {TIMESTAMP} to give a four-digit year,
            // month, day, a T and six time digits.
            Assert.Equal(Path.GetTempPath().TrimEnd('/', '\\'), Path.GetDirectoryName(zip));
            Assert.Matches("^L_" + Regex.Escape(Environment.UserName) + @"_\d{4}-\d\d-\d\dT\d{6}\.zip$", Path.GetFileName(zip));

            // A UNC share given as ZipFilePath must come through with its doubled leading
            // backslashes intact.
            _root.Write("share.config", @"<LogLibrary><LogFiles /><ZipFileName>{APPNAME}.zip</ZipFileName><ZipFilePath>\\server\logs\</ZipFilePath></LogLibrary>");
            var archive = new LogArchive(_root.Dir, P("share.config"));
            Assert.Equal(LogArchive.ERROR_SUCCESS, archive.ConfigureLogArchive());
            Assert.StartsWith(@"\\server\logs\", archive.GetZipFileName());
        }

        [Fact]
        public void FileListAddsRenamedEntriesDropsKnownSourcesAndRenamesClashes()
        {
            // One path per line; "~~°-°~~" separates a source path from the name it gets in the
            // archive.
            string fileList = _root.Write("list.txt", string.Join("\n",
                P("logs/c.txt") + "~~°-°~~renamed.txt", P("logs/a.log"), P("extra/plain.txt"), P("nothing.txt")));
            var archive = Configure();

            archive.CreateFileList(out List<Tuple<string, string>> list, fileList);
            var names = NamesToSources(list);
            Assert.Equal(P("logs/c.txt"), names["renamed.txt"]);
            Assert.Equal(P("extra/plain.txt"), names["plain_extra.txt"]);
            // logs/a.log is already collected by the *.log entry, so its list line adds nothing.
            // extra/plain.txt clashes with plain.txt and gets its folder appended.
            Assert.Single(list, t => t.Item1 == P("logs/a.log"));
            // nothing.txt does not exist and is skipped: the eleven configured entries plus
            // renamed.txt and plain_extra.txt make 13.
            Assert.Equal(13, list.Count);

            archive.CreateFileList(out list, fileList, true);
            // With list-only on, the config entries are left out, so plain.txt no longer clashes
            // and the three existing files keep their names in list order.
            Assert.Equal(new[] { "renamed.txt", "a.log", "plain.txt" }, list.Select(t => t.Item2));
        }

        [Fact]
        public void MissingConfigFileStopsTheConfiguration()
        {
            // A missing config file surfaces as a FieldAccessException from ConfigureLogArchive,
            // not as an error code.
            Assert.Throws<FieldAccessException>(() => new LogArchive(_root.Dir, P("none.config")).ConfigureLogArchive());
        }
    }
}
