/*
 * Runs the export path end to end against the LogExporter.config found beside the LogArchive
 * assembly. Files written into the TempRoot's common folder are collected, turned into
 * LogFileEntry objects and zipped with ZipFileCreator. A second test checks the return codes for a
 * size estimate larger than the free space and for a selected entry whose file does not exist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;

namespace LogExporter.Tests
{
    /// <summary>
    /// Silent mode as App.Main runs it: the default config next to the program, the collected files
    /// as App.GetAllLogFiles turns them into entries, and ZipFileCreator.CreateZipArchive.
    /// </summary>
    public class SilentExportTests : IDisposable
    {
        private readonly TempRoot _root = new TempRoot();

        public void Dispose() => _root.Dispose();

        /// <summary>
        /// Time and length are read from disk, so every source file must exist when the entries are
        /// built.
        /// </summary>
        private static List<LogFileEntry> Entries(List<Tuple<string, string>> files) =>
            files.Select(f => new LogFileEntry(f.Item1, f.Item2, File.GetLastWriteTime(f.Item1), new FileInfo(f.Item1).Length, 0)).ToList();

        [Fact]
        public void DefaultConfigCollectsTheCommonFolderAndTheZipHoldsTheSelectedEntries()
        {
            // The files go into the common folder rather than the root, because that is where the
            // default config collects from.
            foreach (string name in new[] { "a.log", "Trace/b.log", "settings.ini", "crash.dmp", "notes.txt" })
                _root.Write(name, name, _root.CommonFolder);
            string config = Path.Combine(Path.GetDirectoryName(typeof(LogArchive).Assembly.Location), "LogExporter.config");

            var archive = new LogArchive(_root.Dir, config);
            archive.ConfigureLogArchive();
            archive.CreateFileList(out List<Tuple<string, string>> files);
            string folder = Path.GetFileName(_root.CommonFolder);
            // Common-folder files are named under the folder's name, settings.ini gets the
            // ignore-date suffix, Trace/b.log keeps only its Trace folder, and notes.txt is not
            // collected. Ordinal ordering makes the comparison independent of culture and list
            // order.
            Assert.Equal(new[] { Path.Combine(folder, "a.log"), Path.Combine(folder, "crash.dmp"), Path.Combine(folder, "settings.ini") + LogArchive.ignore_date_postfix, Path.Combine("Trace", "b.log") }.OrderBy(n => n, StringComparer.Ordinal),
                files.Select(f => f.Item2).OrderBy(n => n, StringComparer.Ordinal));
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), Path.GetDirectoryName(archive.GetZipFileName()));

            var entries = Entries(files);
            // Unselected entries are skipped when zipping, so crash.dmp is missing from the
            // archive below.
            entries.Single(e => e.Name.EndsWith(".dmp")).Selected = false;
            string zip = Path.Combine(_root.Dir, "out.zip");
            Assert.Equal(0, ZipFileCreator.CreateZipArchive(entries, zip));

            using (var read = ZipFile.OpenRead(zip))
            {
                // Inside the zip, settings.ini appears under its plain name without the
                // ignore-date suffix.
                Assert.Equal(new[] { Path.Combine(folder, "a.log"), Path.Combine(folder, "settings.ini"), Path.Combine("Trace", "b.log") }.OrderBy(n => n, StringComparer.Ordinal),
                    read.Entries.Select(e => e.FullName).OrderBy(n => n, StringComparer.Ordinal));
                // b.log holds its own relative path, which proves its bytes came from the right
                // source file.
                using (var reader = new StreamReader(read.Entries.Single(e => e.Name == "b.log").Open()))
                    Assert.Equal("Trace/b.log", reader.ReadToEnd());
            }
        }

        [Fact]
        public void ExportIsRefusedWhenTheEstimateExceedsTheFreeSpaceAndFailsOnAMissingFile()
        {
            string zip = Path.Combine(_root.Dir, "out.zip");
            // A length of half of long.MaxValue makes the size estimate exceed any free space; the
            // call returns -1 without creating the zip.
            var huge = new LogFileEntry(Path.Combine(_root.Dir, "huge.bin"), "huge.bin", DateTime.Now, long.MaxValue / 2, 0);
            Assert.Equal(-1, ZipFileCreator.CreateZipArchive(new List<LogFileEntry> { huge }, zip));
            Assert.False(File.Exists(zip));

            // Deselecting huge takes it out of the estimate, so the next call passes the space
            // check and returns 1 on gone.log, which was never written.
            huge.Selected = false;
            var missing = new LogFileEntry(Path.Combine(_root.Dir, "gone.log"), "gone.log", DateTime.Now, 10, 0);
            Assert.Equal(1, ZipFileCreator.CreateZipArchive(new List<LogFileEntry> { huge, missing }, zip));
        }
    }
}
