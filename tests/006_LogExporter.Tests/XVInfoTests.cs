/*
 * Checks what XVInfo reads from a root folder and its common folder: the install paths, the
 * executable name, values from the viewer's ini and Log.ini, and the defaults that hold when those
 * files are absent or unreadable. The last test checks that appProps.ini in the root switches the
 * settings subfolder.
 */
using System.IO;
using Galsafen.CorporateIdentity;
using Galsafen.Util;
using LogExporter.Util.XVInfo;
using Xunit;

namespace LogExporter.Tests
{
    public class XVInfoTests : System.IDisposable
    {
        private readonly TempRoot _root = new TempRoot();

        public void Dispose() => _root.Dispose();

        [Fact]
        public void ReadsTheViewerSettingsOfTheRootFolder()
        {
            // Both executables exist here, and ExeName comes out as sisXV; the sisXV.ini in the
            // common folder is then the IniFile that gets read.
            _root.Write("xvViewer.exe", "");
            _root.Write("sisXV.exe", "");
            _root.Write("sisXV.ini", "[GUI]\nAppLanguage = 1031\n[System]\nApplication-Name=Viewer App\nLogo-Name=logo.dll\n", _root.CommonFolder);
            _root.Write("Log.ini", "[General]\nLevel=3\n[Log]\nMaximumStoragePeriodInDays=14\n", _root.CommonFolder);

            // The trailing slash is given here so that the test can check InstallDir comes back
            // without it.
            var info = new XVInfo(_root.Dir + "/");

            Assert.Equal(_root.Dir, info.InstallDir);
            Assert.Equal(Path.GetFileName(_root.Dir), info.FolderName);
            // %ProgramData%\<settings subfolder>\<root name>, /usr/share on Mono
            Assert.Equal(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
                SettingsSubfolder.Subfolder, Path.GetFileName(_root.Dir)), info.CommonFolder);
            Assert.Equal("sisXV", info.ExeName);
            Assert.Equal(Path.Combine(_root.CommonFolder, "sisXV.ini"), info.IniFile);
            // AppLanguage is read even with spaces around the '='.
            Assert.Equal(1031, info.ApplicationLanguage);
            Assert.Equal(1031, info.ApplicationCulture.LCID);
            Assert.Equal("Viewer App", info.ApplicationName);
            Assert.Equal("logo.dll", info.LogoDll);
            Assert.Equal(14, info.LogStoragePeriod);
        }

        [Fact]
        public void WithoutViewerOrIniFilesTheDefaultsHold()
        {
            // A period that is not a number falls back to 28 days.
            _root.Write("Log.ini", "[Log]\nMaximumStoragePeriodInDays=two weeks\n", _root.CommonFolder);

            var info = new XVInfo(_root.Dir);

            // Without the executables and sisXV.ini, ExeName and ApplicationName stay null and the
            // language stays 1033.
            Assert.Null(info.ExeName);
            Assert.Equal(1033, info.ApplicationLanguage);
            Assert.Null(info.ApplicationName);
            Assert.Equal(28, info.LogStoragePeriod);
        }

        [Fact]
        public void SettingsSubfolderFollowsUseOldCompanyName()
        {
            // Without appProps.ini the current settings folder is used; UseOldCompanyName=1 under
            // ResistantSettings switches to the old-name folder.
            Assert.Equal(Company.SettingsFolder, SettingsSubfolder.GetSubFolder(_root.Dir));
            _root.Write("appProps.ini", "[ResistantSettings]\nUseOldCompanyName=1\n");
            Assert.Equal(Company.SettingsFolderCalrefen, SettingsSubfolder.GetSubFolder(_root.Dir));
        }
    }
}
