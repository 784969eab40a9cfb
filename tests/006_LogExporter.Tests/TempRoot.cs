using System;
using System.IO;

namespace LogExporter.Tests
{
    /// <summary>
    /// A root folder of the program under the temp folder, and its common folder
    /// (%ProgramData%\&lt;settings subfolder&gt;\&lt;root name&gt;, /usr/share on Mono), both removed afterwards.
    /// </summary>
    public sealed class TempRoot : IDisposable
    {
        public TempRoot()
        {
            Dir = Path.Combine(Path.GetTempPath(), "logexp-" + Guid.NewGuid().ToString("N"), "Viewer" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            CommonFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                Galsafen.Util.SettingsSubfolder.Subfolder, Path.GetFileName(Dir));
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
