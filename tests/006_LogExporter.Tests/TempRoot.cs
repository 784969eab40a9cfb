using System;
using System.IO;

namespace LogExporter.Tests
{
    /// <summary>
    /// A root folder of the program under the temp folder, and its common folder as its XVInfo gives it, both
    /// removed afterwards.
    /// </summary>
    public sealed class TempRoot : IDisposable
    {
        public TempRoot()
        {
            Dir = Path.Combine(Path.GetTempPath(), "logexp-" + Guid.NewGuid().ToString("N"), "Viewer" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            // As in the program's start-up, XVInfo comes before anything else that reaches kernel32.
            CommonFolder = new LogExporter.Util.XVInfo.XVInfo(Dir).CommonFolder;
        }

        public string Dir { get; }

        public string CommonFolder { get; }

        public string Write(string relativePath, string text, string dir = null)
        {
            string path = Path.Combine(dir ?? Dir, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        public void Dispose()
        {
            Directory.Delete(Path.GetDirectoryName(Dir), true);
            if (Directory.Exists(CommonFolder))
                Directory.Delete(CommonFolder, true);
            try
            {
                Directory.Delete(Path.GetDirectoryName(CommonFolder));
            }
            catch (IOException)
            {
                // Another test still uses the settings subfolder.
            }
        }
    }
}
