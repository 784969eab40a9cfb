/*
 * Checks the galsafen.fw configuration helpers: how the settings subfolder follows appProps.ini,
 * how the default application data directory is composed, how the build number is read from an
 * assembly, and how Logger calls reach observers registered on LogSubject.
 * ApplicationDataDirectory is static and other tests assign it. The default-directory test
 * therefore clears its backing field through reflection and puts the old value back afterwards.
 */
using System;
using System.IO;
using galsafen.fw;
using galsafen.fw.comm;
using Galsafen.CorporateIdentity;
using Galsafen.Util;
using Xunit;

namespace Galsafen.Fw.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void SettingsSubfolderFollowsUseOldCompanyNameInAppPropsIni()
        {
            // A fresh GUID-named folder means no appProps.ini can be present before the first
            // assertion.
            string dir = Path.Combine(Path.GetTempPath(), "fw-ini-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Assert.Equal(Company.SettingsFolder, SettingsSubfolder.GetSubFolder(dir));

            // GetSubFolder is called again after the file exists and must then return the other
            // folder. The test thus expects the ini to be read on each call rather than
            // remembered.
            File.WriteAllText(Path.Combine(dir, "appProps.ini"), "[ResistantSettings]\r\nUseOldCompanyName=1\r\n");
            Assert.Equal(Company.SettingsFolderCalrefen, SettingsSubfolder.GetSubFolder(dir));
        }

        [Fact]
        public void ApplicationDataDirectoryIsCommonAppDataSubfolderAndApplicationFolder()
        {
            // The trailing separator is trimmed so that GetFileName yields the last folder name.
            // For example, "C:\app\bin\" becomes "C:\app\bin", which gives "bin"; without trimming
            // it would give an empty name.
            string baseDir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            string expected = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), SettingsSubfolder.Subfolder),
                Path.GetFileName(baseDir));
            Assert.Equal(expected, ConfigurationHelperDefault());
        }

        [Fact]
        public void GetBuildNoFromAssemblyReadsTheFileBuildPart()
        {
            var xunitAssembly = typeof(FactAttribute).Assembly;
            // Any assembly with a file version serves here; the xunit assembly is used because it
            // is always loaded. The constant 3 in the next assertion is tied to that assembly's
            // file build part, and a null assembly yields 0.
            Assert.Equal(System.Diagnostics.FileVersionInfo.GetVersionInfo(xunitAssembly.Location).FileBuildPart, ConfigurationHelper.GetBuildNoFromAssembly(xunitAssembly));
            Assert.Equal(3, ConfigurationHelper.GetBuildNoFromAssembly(xunitAssembly));
            Assert.Equal(0, ConfigurationHelper.GetBuildNoFromAssembly(null));
        }

        [Fact]
        public void LoggerReachesLogObserversWithLevel()
        {
            // The base constructor is given LogSubject.Instance; after that the recorder sees
            // every item the logger publishes.
            var observer = new Recorder(LogSubject.Instance);
            Logger.ErrorFormat("failed {0}", 42);
            Assert.Equal(LogLevel.Error, observer.Last.Level);
            Assert.Equal("failed 42", observer.Last.Message);
            Logger.Debug("step");
            Assert.Equal(LogLevel.Debug, observer.Last.Level);
        }

        private static string ConfigurationHelperDefault()
        {
            // Clearing the private field makes the getter compute its default. The finally block
            // restores the saved value even if the getter throws.
            var field = typeof(ConfigurationHelper).GetField("applicationDataDirectory", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            var saved = field.GetValue(null);
            try
            {
                field.SetValue(null, null);
                return ConfigurationHelper.ApplicationDataDirectory;
            }
            finally
            {
                field.SetValue(null, saved);
            }
        }

        /// <summary>
        /// Keeps only the most recent item, so each assertion checks the call just made.
        /// </summary>
        private sealed class Recorder : LogObserver
        {
            public Recorder(LogSubject subject) : base(subject) { }
            public LogItem Last { get; private set; }
            public override void Update(LogItem subjectState) => Last = subjectState;
        }
    }
}
