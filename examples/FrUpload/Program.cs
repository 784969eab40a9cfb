// Uploads a file to a new entry through 007's RemoteRegistry and RemoteFileTransfer and downloads it back.
// Usage: FrUpload.exe <server url, e.g. http://127.0.0.1:8731> <file>
using System;
using System.IO;
using System.Linq;
using galsafen.db.fr;
using galsafen.fw;
using galsafen.fw.comm;

namespace FrUpload
{
    public static class Program
    {
        /// <summary>
        /// Writes one line per progress report; the same instance serves both the upload and the
        /// download.
        /// </summary>
        private class ConsoleProgress : IProgressObserver
        {
            public void OnProgressReported(long current, long total)
            {
                Console.WriteLine("  {0} of {1} bytes", current, total);
            }
        }

        public static int Main(string[] args)
        {
            // Exit codes are 2 for a wrong argument count, 1 when the downloaded copy differs and
            // 0 when it matches.
            if (args.Length != 2)
            {
                Console.WriteLine("usage: FrUpload.exe <server url> <file>");
                return 2;
            }

            string url = args[0], file = args[1], name = Path.GetFileName(file);
            // This must be set before the channels are created, because both read fr.config by
            // name.
            ConfigurationHelper.ApplicationDataDirectory = AppDomain.CurrentDomain.BaseDirectory; // fr.config lies beside the program
            var version = new galsafen.db.fr.ServiceVersion(30, 0);
            using (var registry = new RemoteRegistry(ConfigurableChannelCreator<IRegistryService>.CreateChannelFromServerUrl("fr.config", url, "RegistryService"), version))
            using (var fileTransfer = new RemoteFileTransfer(ConfigurableChannelCreator<IFileTransferService>.CreateChannelFromServerUrl("fr.config", url, "FileTransferService"), version))
            {
                // A fresh GUID database name gives each run its own database; entry starts as null
                // and CreateEntry fills it through ref.
                string database = Guid.NewGuid().ToString(), entry = null;
                registry.RegisterDatabase(database);
                registry.CreateEntry(database, ref entry, name, "file");
                Console.WriteLine("entry {0} in database {1}", entry, database);

                var progress = new ConsoleProgress();
                // Observers are registered before the transfers so their progress is printed; each
                // is keyed by method and entry, and the returned ids are what unregisters them.
                long uploadId = RemoteFileTransfer.ProgressManager.RegisterProgressObserver(RemoteFileTransfer.Method.UploadFile, entry, progress);
                long downloadId = RemoteFileTransfer.ProgressManager.RegisterProgressObserver(RemoteFileTransfer.Method.DownloadFile, entry, progress);
                Console.WriteLine("upload: result {0}", fileTransfer.UploadFile(database, entry, file, name));
                // The copy goes under a temp folder named after the entry, so it never overwrites
                // the source file.
                string copy = Path.Combine(Path.GetTempPath(), entry, name);
                Console.WriteLine("download to {0}: result {1}", copy, fileTransfer.DownloadFile(database, entry, name, copy));
                RemoteFileTransfer.ProgressManager.UnregisterProgressObserver(uploadId);
                RemoteFileTransfer.ProgressManager.UnregisterProgressObserver(downloadId);

                // Both files are read whole into memory and compared byte by byte; the result
                // decides the exit code.
                bool same = File.ReadAllBytes(file).SequenceEqual(File.ReadAllBytes(copy));
                Console.WriteLine(same ? "the copy is identical" : "the copy differs");
                return same ? 0 : 1;
            }
        }
    }
}
